/*
 * Gives scroll panels a blueprint look: a frame of alternating blue and white bands, and a
 * crumpled-paper background that scrolls with the content. The constructor loads the background
 * image and colour that DrawPanelInternals uses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Enumerations;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.Screens.Transitions;
using Weldebex.Lib.Vrtc.Screens;



using Weldebex.Lib.Vrtc.Core;
using Virt = Weldebex.Lib.Vrtc.Diagnostics;
namespace Weldebex.App.CartoonPhysics
{
    public class ScrollPanelArtProvider : vxScrollPanelArtProvider
    {
        public ScrollPanelArtProvider(vxEngine Engine)
            : base(Engine)
        {
            this.BackgroundColour = GameColours.BlueprintBlue;
            this.BackgroundImage = Engine.Game.Content.Load<Texture2D>(@"Textures/paper/crumpled_01/file");
        }

        public override void DrawPanelBackground(vxScrollPanel panel)
        {
            // Drawn from GetBorder(6) down to GetBorder(2), with each later rectangle drawn over
            // the earlier one, so the colours alternate blue, white, blue.
            Engine.SpriteBatch.Draw(this.DefaultTexture, this.ScissorRectangle.GetBorder(6), GameColours.BlueprintBlue);
            Engine.SpriteBatch.Draw(this.DefaultTexture, this.ScissorRectangle.GetBorder(4), Color.White);
            Engine.SpriteBatch.Draw(this.DefaultTexture, this.ScissorRectangle.GetBorder(2), GameColours.BlueprintBlue);
        }
        public override void DrawPanelInternals(vxScrollPanel panel)
        {
            // Offsetting by the scroll bar's travel position moves the paper up as the panel
            // scrolls. It is tinted by the background colour and faded by Alpha, and it is drawn
            // before the base call so the panel's contents appear on top.
            Engine.SpriteBatch.Draw(this.BackgroundImage,
                                   panel.Position - new Vector2(0, panel.ScrollBar.TravelPosition),
                                   this.BackgroundColour * this.Alpha);
            base.DrawPanelInternals(panel);
        }
    }
}
