/*
 * Shows one slide of a multi-page tutorial as a centered panel with an optional picture,
 * word-wrapped text, a page counter and navigation buttons. Subclasses supply the slide texts and
 * the Next and Back handlers, while this base builds the panel geometry and buttons. LoadContent
 * must run before Update or Draw, since both use the GUI manager and the bounds it sets.
 * SlideIndex selects which entry of GetTutorialText is drawn and also decides which buttons
 * appear.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Screens.Menus;

namespace Weldebex.App.CartoonPhysics
{
    public abstract class LevelTutorialBaseScreen : vxMenuBaseScreen
    {
        public int SlideIndex;

        /// <summary>
        /// Optional picture drawn above the text; when null the text starts at the top of the
        /// panel.
        /// </summary>
        public Texture2D texture;

        vxGuiManager GUIManager;

        Rectangle backgroundBounds;

        public LevelTutorialBaseScreen(string title, int SlideIndex) : base(title)
        {
            this.SlideIndex = SlideIndex;
        }

        public abstract string[] GetTutorialText();

        public abstract void NextSlide_Clicked(object sender, vxGuiItemClickEventArgs e);

        public abstract void PrevSlide_Clicked(object sender, vxGuiItemClickEventArgs e);

        /// <summary>
        /// True on the final entry; with three texts that is SlideIndex 2, and any index past the
        /// end also counts.
        /// </summary>
        bool IsLastSlide { get { return SlideIndex >= GetTutorialText().Length - 1; } }

        public override void LoadContent()
        {
            base.LoadContent();

            GUIManager = new vxGuiManager(Engine);
            Viewport vp = Engine.GraphicsDevice.Viewport;
            // The panel is a fixed 800 by 600 design size scaled for the screen and centered in
            // the viewport; at scaler 1 on a 1280 by 720 viewport it sits at (240, 60).
            int width = (int)(800 * vxEngine.ScreenSizeScaler);
            int height = (int)(600 * vxEngine.ScreenSizeScaler);
            backgroundBounds = new Rectangle((vp.Width - width) / 2, (vp.Height - height) / 2, width, height);

            // On the last slide this button closes the screen instead of advancing, so both its
            // label and its click action follow IsLastSlide.
            vxButton next = new vxButton(Engine, IsLastSlide ? "Close" : "Next",
                new Vector2(backgroundBounds.Right - vxEngine.GetScaledSize(150), backgroundBounds.Bottom - vxEngine.GetScaledSize(60)));
            next.Clicked += (sender, e) =>
            {
                if (IsLastSlide)
                    ExitScreen();
                else
                    NextSlide_Clicked(sender, e);
            };
            GUIManager.Add(next);

            // The first slide gets no Back button.
            if (SlideIndex > 0)
            {
                vxButton prev = new vxButton(Engine, "Back",
                    new Vector2(backgroundBounds.X + vxEngine.GetScaledSize(30), backgroundBounds.Bottom - vxEngine.GetScaledSize(60)));
                prev.Clicked += PrevSlide_Clicked;
                GUIManager.Add(prev);
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Alpha is set before updating so the buttons fade in step with the screen transition.
            GUIManager.Alpha = TransitionAlpha;
            GUIManager.Update();
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteFont font = Engine.GUITheme.Font;
            int pad = vxEngine.GetScaledSize(30);

            Engine.SpriteBatch.Begin();
            // The background is drawn twice: first a black copy shifted 10 pixels right and down
            // at 75 percent opacity as a drop shadow, then the panel itself on top.
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, new Rectangle(backgroundBounds.X + 10, backgroundBounds.Y + 10, backgroundBounds.Width, backgroundBounds.Height), Color.Black * 0.75f * TransitionAlpha);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, backgroundBounds, Color.White * TransitionAlpha);

            int textTop = backgroundBounds.Y + pad;
            if (texture != null)
            {
                // The picture takes half the panel height and keeps its aspect ratio, narrowed if
                // it would exceed the padded panel width; Math.Max keeps a zero-height texture
                // from dividing by zero. With an 800 by 600 panel, pad 30 and a 400 by 200
                // texture: height 300, width min(740, 600) = 600.
                int imgHeight = backgroundBounds.Height / 2;
                int imgWidth = Math.Min(backgroundBounds.Width - pad * 2, imgHeight * texture.Width / Math.Max(1, texture.Height));
                Engine.SpriteBatch.Draw(texture, new Rectangle(backgroundBounds.Center.X - imgWidth / 2, textTop, imgWidth, imgHeight), Color.White * TransitionAlpha);
                textTop += imgHeight + pad / 2;
            }

            // SlideIndex must be a valid index into the texts, or this lookup throws.
            string text = WrapText(font, GetTutorialText()[SlideIndex], backgroundBounds.Width - pad * 2);
            Engine.SpriteBatch.DrawString(font, text, new Vector2(backgroundBounds.X + pad, textTop), Color.Black * TransitionAlpha);

            // The counter is 1-based, for example "2 / 3" on index 1 of three slides, and is
            // centered one text line above the bottom padding.
            string page = string.Format("{0} / {1}", SlideIndex + 1, GetTutorialText().Length);
            Engine.SpriteBatch.DrawString(font, page, new Vector2(backgroundBounds.Center.X - font.MeasureString(page).X / 2, backgroundBounds.Bottom - pad - font.LineSpacing), Color.Black * TransitionAlpha);
            Engine.SpriteBatch.End();

            // Buttons are drawn after the sprite batch ends, so they sit above the panel.
            GUIManager.Draw();
        }

        /// <summary>
        /// Greedy word wrap that adds words to the current line until its measured width would
        /// exceed maxWidth, then emits the line; each '\n' in the text starts a new paragraph.
        /// </summary>
        static string WrapText(SpriteFont font, string text, float maxWidth)
        {
            string result = "";
            foreach (string paragraph in text.Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string attempt = line == "" ? word : line + " " + word;
                    // The line != "" test keeps a single word that is wider than maxWidth whole on
                    // its own line instead of splitting it.
                    if (line != "" && font.MeasureString(attempt).X > maxWidth)
                    {
                        result += line + "\n";
                        line = word;
                    }
                    else
                    {
                        line = attempt;
                    }
                }
                result += line + "\n";
            }
            // Removes trailing newlines, including those produced by empty paragraphs at the end.
            return result.TrimEnd('\n');
        }
    }
}
