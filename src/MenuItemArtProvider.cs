/*
 * Styles menu entries with black text that turns white on hover and a background that turns
 * orange. On each Draw it recomputes the entry's Bounds from its measured text and padding, draws
 * a translucent shadow there, and then lets the base provider draw the entry.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Screens.Menus;


namespace Weldebex.App.CartoonPhysics
{
    public class MenuItemArtProvider : vxMenuItemArtProvider
    {
        public MenuItemArtProvider(vxEngine Engine) : base(Engine)
        {
            BackgroundColour = Color.White;
            BackgroundHoverColour = Color.Orange;

            TextColour = Color.Black;
            TextHoverColour = Color.White;

            // Padding is scaled once, when the provider is built, so a later change to
            // ScreenSizeScaler does not affect it.
            Padding = new Vector2(70, 25) * vxEngine.ScreenSizeScaler;

            BackgroundImage = Engine.Game.Content.Load<Texture2D>("Gui/vxGUITheme/vxMenuEntry/Bckgrnd_Nrml");

        }

        public override void Draw(object guiItem)
        {
            vxMenuEntry menuEntry = (vxMenuEntry)guiItem;
            // Bounds is stored on the entry itself, so whatever reads menuEntry.Bounds after this
            // gets the shifted, padded rectangle. Width is the scaled text width plus twice
            // Padding.X, while the left edge moves back by only half of Padding.X.
            int padding = 15;
            //Calculate the position of the menu entry on screen
            menuEntry.Bounds = new Rectangle(
                 (int)(menuEntry.Position.X - (Padding.X / 2)) + padding,
                 (int)(menuEntry.Position.Y - (Padding.Y / 2)) + padding, 
                 (int)((menuEntry.Font.MeasureString(menuEntry.Text).X * vxEngine.ScreenSizeScaler) + 2 * Padding.X),
                 (int)((menuEntry.Font.MeasureString(menuEntry.Text).Y * vxEngine.ScreenSizeScaler) + 2 * Padding.Y)
                 );
              
             // A black tint at half strength makes this a shadow, and it fades with the entry's
             // Opacity.
             Engine.SpriteBatch.Draw(BackgroundImage, menuEntry.Bounds, Color.Black * 0.5f * menuEntry.Opacity);
          
             base.Draw(guiItem);
        }


    }
}
