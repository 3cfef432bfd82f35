/*
 * Styles menu screens by centring the title, scaling its position and padding with
 * vxEngine.ScreenSizeScaler, and drawing a translucent backdrop behind it. SetTitlePosition has to
 * run before Draw, because Draw uses TitlePosition and TitlePadding to size that backdrop. Draw
 * also sets MenuStartPosition and then hands off to the base provider, which draws the title and
 * entries over the backdrop.
 */
using System;
using System.Linq;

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
    public class MenuArtProvider : vxMenuScreenArtProvider
    {
        public MenuArtProvider(vxEngine Engine) : base(Engine)
        {
            TextJustification = TextJustification.Center;
            TitleBackground = Engine.Game.Content.Load<Texture2D>( "Gui/vxGUITheme/vxMenuScreen/Bckgrnd_Nrml" );
            DoTitleTextShadow = true;
            TitleShadowAlpha = 0.75f;
        }
        protected override void UpdateMenuEntryLocations(vxMenuBaseScreen MenuScreen) 
        {              
            base.UpdateMenuEntryLocations(MenuScreen);
        }
        public override void SetTitlePosition(vxMenuBaseScreen MenuScreen)
        { 
            // Subtracting half the scaled text size from an anchor centres the text on it. For
            // example, with a 1280-wide viewport, a scaler of 1 and a title 200 wide, X = 640 -
            // 100 = 540.
            TitlePosition = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2, 80 * vxEngine.ScreenSizeScaler) -
                              (Engine.GUITheme.Font.MeasureString(MenuScreen.MenuTitle) / 2 * vxEngine.ScreenSizeScaler);

            TitlePadding = new Vector2(100, 40 ) * vxEngine.ScreenSizeScaler;
        }
        public override void Draw(object guiItem)
        {
             vxMenuBaseScreen screen = (vxMenuBaseScreen)guiItem;
             SpriteFont font = Engine.GUITheme.Font;

             int MenuTotalHeight = 0;
             foreach (vxMenuEntry entry in screen.MenuEntries)
             {
                 MenuTotalHeight += entry.Height + (int)Margin.Y;
             }
          
             // TitleBackground.Bounds is the texture's own rectangle, so Bottom is its height. If
             // the texture is 100 high on a 720 viewport with 350 of entries, Y = min(250, 370) =
             // 250. A longer list moves the menu up so it ends at the bottom edge.
             MenuStartPosition = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2, Math.Min(TitleBackground.Bounds.Bottom + 150, Engine.GraphicsDevice.Viewport.Height - MenuTotalHeight));

            int padding = 15;

            //Draw the title text
            if (screen.MenuTitle != "")
            {
                // The 15-pixel offset moves this half-black rectangle down and right of the title
                // area, so it acts as a drop shadow. It is drawn before base.Draw and fades with
                // TransitionAlpha.
                Rectangle boundingRectangle = new Rectangle((int)(TitlePosition.X - TitlePadding.X) + padding,
                                                             (int)(TitlePosition.Y - TitlePadding.Y) + padding, 
                                                             (int)((font.MeasureString(screen.MenuTitle).X * vxEngine.ScreenSizeScaler) + TitlePadding.X * 2),
                                                             (int)((font.MeasureString(screen.MenuTitle).Y * vxEngine.ScreenSizeScaler) + TitlePadding.Y * 2));

                Engine.SpriteBatch.Draw(TitleBackground, boundingRectangle, Color.Black * 0.5f * screen.TransitionAlpha);
            }

            base.Draw(guiItem);
         }
    }
}
