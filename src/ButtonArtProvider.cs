/*
 * Styles buttons with a white background that turns orange on hover, a themed background texture
 * loaded through the content manager, and fixed padding; the base provider does all the drawing.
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
    public class ButtonArtProvider : vxButtonArtProvider
    {
        public ButtonArtProvider(vxEngine Engine) : base(Engine)
        {
             BackgroundColour =  Color.White;
             BackgroundHoverColour = Color.Orange;
             BackgroundImage = Engine.Game.Content.Load<Texture2D>("Gui/vxGUITheme/vxButton/Bckgrnd_Nrml");
             // This padding is not multiplied by vxEngine.ScreenSizeScaler, so it stays the same
             // at any screen size.
             Padding = new Vector2(20, 10);
        }
    }

}
