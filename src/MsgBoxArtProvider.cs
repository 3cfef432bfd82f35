/*
 * Draws message boxes completely, without calling the base Draw. It grows the box's background
 * rectangle by Padding to get the form, sizes a title plate around the scaled title text, and
 * draws a shadow and then the face for each. The constructor sets the colours, textures and shadow
 * settings. Draw reads layout values that the message box itself exposes (backgroundRectangle,
 * textPosition, textTitlePosition), so the box must have laid itself out before this runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.Screens.Menus;


namespace Weldebex.App.CartoonPhysics
{
    public class MsgBoxArtProvider:vxMessageBoxArtProvider
    {
        public MsgBoxArtProvider(vxEngine Engine) : base(Engine)
        {
            BackgroundColour = Color.White;
            BackgroundHoverColour = Color.Orange;
            TextColour = Color.Black;
            TitleTextColour = Color.White;
            TitleBackgroundImage = Engine.Game.Content.Load<Texture2D>("Gui/vxGUITheme/vxMenuScreen/Bckgrnd_Nrml");
            BackgroundImage = Engine.Game.Content.Load<Texture2D>("Textures/lvl_slct_bckgrnd/lvl_slct_bckgrnd");
            // Padding and TitlePadding are scaled once, at construction, but TitleShadowPadding is
            // a fixed 6 pixels.
            Padding = new Vector2(30, 30) * vxEngine.ScreenSizeScaler;
            TitlePadding = new Vector2(35, 10) * vxEngine.ScreenSizeScaler;
            DoTitleTextShadow = true;
            TitleShadowAlpha = 1.0f;
            TitleShadowPadding = new Vector2(6);
        }

        public override void Draw(object guiItem)
        {
            // The font is read from the theme on every draw, so a change to the theme's font shows
            // up on the next frame.
            Font = Engine.GUITheme.Font;
            vxMessageBox mBox = (vxMessageBox)guiItem;

            TitlePosition = mBox.textTitlePosition;
            // This grows the box by Padding on every side. With Padding 30, a 400x200 box at
            // (100,100) becomes 460x260 at (70,70).
            FormBoundingRectangle = new Rectangle((int)(mBox.backgroundRectangle.X - Padding.X),
                                                  (int)(mBox.backgroundRectangle.Y - Padding.Y),
                                                  (int)(mBox.backgroundRectangle.Width + 2 * Padding.X),
                                                  (int)(mBox.backgroundRectangle.Height + 2 * Padding.Y));

            Vector2 titleSize = GetTextSize(mBox.Title) * vxEngine.ScreenSizeScaler;
            // The title plate is the title text size plus TitlePadding on each side, placed around
            // TitlePosition.
            TitleBoundingRectangle = new Rectangle((int)(TitlePosition.X - TitlePadding.X) ,
                                                  (int)(TitlePosition.Y - TitlePadding.Y), 
                                                  (int)(titleSize.X + 2 * TitlePadding.X),
                                                  (int)(titleSize.Y + 2 * TitlePadding.Y));

            int padding = 10;
            // This is a copy of the form rectangle moved 10 pixels right and down, used as the
            // form's shadow.
            Rectangle boundingRectangle = new Rectangle(FormBoundingRectangle.X + padding,
                                                       FormBoundingRectangle.Y +padding, 
                                                       FormBoundingRectangle.Width,
                                                       FormBoundingRectangle.Height);

           // The title shadow moves by only half of that offset, 5 pixels.
           Rectangle titleShadowBoundingRectangle = new Rectangle(TitleBoundingRectangle.X + padding/2,
                                                       TitleBoundingRectangle.Y + padding/2,  
                                                       TitleBoundingRectangle.Width,
                                                       TitleBoundingRectangle.Height);

        
           // Each shadow is issued before the shape it sits under. Every layer is multiplied by
           // TransitionAlpha, so the whole box fades in and out together.
           Engine.SpriteBatch.Draw(BackgroundImage, boundingRectangle, Color.Black * 0.5f * mBox.TransitionAlpha);           
           Engine.SpriteBatch.Draw(BackgroundImage, FormBoundingRectangle, BackgroundColour * mBox.TransitionAlpha);
           Engine.SpriteBatch.DrawString(Font, mBox.message, mBox.textPosition, TextColour * Alpha * mBox.TransitionAlpha, 0, Vector2.Zero, vxEngine.ScreenSizeScaler, SpriteEffects.None, 1);

           // The title plate texture is flipped horizontally for both its shadow and its face.
           Engine.SpriteBatch.Draw(TitleBackgroundImage, titleShadowBoundingRectangle, default(Rectangle?), Color.Black * 0.5f * mBox.TransitionAlpha, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
           Engine.SpriteBatch.Draw(TitleBackgroundImage, TitleBoundingRectangle, default(Rectangle?), TitleBackgroundColour * TitleAlpha * mBox.TransitionAlpha, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

           // This text shadow is offset by TitleShadowPadding, not by the rectangle offsets used
           // above.
           if (DoTitleTextShadow) Engine.SpriteBatch.DrawString(Font, mBox.Title, TitlePosition + TitleShadowPadding, Color.Black * mBox.TransitionAlpha * TitleShadowAlpha, 0, Vector2.Zero, vxEngine.ScreenSizeScaler, SpriteEffects.None, 1);
           Engine.SpriteBatch.DrawString(Font, mBox.Title, TitlePosition , TitleTextColour * TitleAlpha * mBox.TransitionAlpha, 0, Vector2.Zero, vxEngine.ScreenSizeScaler, SpriteEffects.None, 1);
        }

    }

}
