/*
 * Popup announcing a newly unlocked chapter. It draws a framed panel with a title image, two
 * counter-rotating glow sprites and a star icon that slides into place showing the chapter number,
 * plus one image button on the panel's right edge. Draw reads the static Texture and BckgrndSnShne
 * directly, so they have to be assigned before the dialog is drawn. Clicking the button steps the
 * current level's number back by one, then either loads the next level or reloads the current one,
 * depending on the flag given to the constructor. Update also closes the dialog itself after a
 * fixed count of updates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core.Interfaces;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.vxGUIItems;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics.vxEffects;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Core.Input;

namespace Weldebex.App.CartoonPhysics
{
    public class ChapterUnlockedDialog : CustomvxMenuBaseScreen
    {
        #region Enrinsic
        /// <summary>
        /// This is an explicit cast, so it throws if the engine's current 2D scene is not a
        /// LevelBase.
        /// </summary>
        public LevelBase CurrentLevel
        {
            get { return (LevelBase)Engine.Current2DSceneBase; }
        }
        

        #endregion


        /// <summary>
        /// Static, so every dialog instance shares one title image.
        /// </summary>
        public static Texture2D Texture;
        public static SoundEffect Sndfx;
        public Texture2D ItemTexture;
        public static Texture2D BckgrndSnShne;

        #region Extrinsic
        vxGuiManager GUIManager;
        Color textColor = Color.Black;
        /// <summary>
        /// Chooses between LoadNextLevel and ReloadCurrentLevel when the button is clicked.
        /// </summary>
        bool DoNextLevel= true;
        Microsoft.Xna.Framework.Rectangle backgroundBounds;
        LevelInfo LevelInfo;
        Viewport viewport;
        int NewChapterNumber;
        #endregion
        /// <summary>
        /// This overload always picks the next-level path.
        /// </summary>
        public ChapterUnlockedDialog(string Title, int NewChapterNumber)
            : this(Title,NewChapterNumber,true)
            {            
            }
        public ChapterUnlockedDialog(string Title, int NewChapterNumber, bool DoNext)
            : base(Title)
        {
            DoNextLevel = DoNext;
            this.NewChapterNumber = NewChapterNumber;
            // The 0.2 s transitions drive TransitionAlpha, which fades both the drawing and the
            // GUI.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        public override void LoadContent()
        {
            base.LoadContent();
            GUIManager = new vxGuiManager(Engine);
            viewport = Engine.GraphicsDevice.Viewport;
            ItemTexture = LevelBase.Texture_btn_star;
            // The panel is 512x350 and centred. On a 1280x720 viewport its left edge is
            // (1280-512)/2 = 384 and its top is (720-350)/2 = 185.
            int width = 512;
            int height = 350;
            backgroundBounds = new Microsoft.Xna.Framework.Rectangle((viewport.Bounds.Width - width) / 2,
                                                 (viewport.Bounds.Height - height) / 2,
                                                 width, height);

            int buttonWidth = 72;
            // The button's left edge is 36 px inside the panel's right edge, so half of it
            // overhangs the panel; it is centred vertically. With the example above, X = 896-36 =
            // 860 and Y = 185+175-36 = 324.
            vxButtonImage MnItmNext = new vxButtonImage(Engine, new Vector2(backgroundBounds.Right-buttonWidth/2, backgroundBounds.Top+ backgroundBounds.Height/2- buttonWidth/2), LevelBase.Texture_btn_next, LevelBase.Texture_btn_next_hover) {DrawHoverBackground=false, Width=buttonWidth, Height=buttonWidth };
            MnItmNext.Clicked += (object sender, Lib.Vrtc.GUI.Events.vxGuiItemClickEventArgs e) =>
            {
                // LevelNumber is decremented before either call, so both calls work from the
                // reduced value.
                CurrentLevel.LevelNumber--;
                if (DoNextLevel) CurrentLevel.LoadNextLevel();
                else CurrentLevel.ReloadCurrentLevel();
            };
            GUIManager.Add(MnItmNext);
            // The unlock sound plays once, at half volume, when content loads.
            this.PlaySound(this, Sndfx, .5f);
        }
        /// <summary>
        /// This counts Update calls, not elapsed time, so the auto-close delay depends on the
        /// update rate.
        /// </summary>
        int count;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The GUI alpha tracks the screen transition, so the button fades in and out with the
            // panel.
            GUIManager.Alpha = TransitionAlpha;
            GUIManager.Update();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            count++;
            // The equality check closes the dialog once, when the counter reaches 150000. At 60
            // updates a second that is 2500 s.
            if (count == 150000)
            {
                OnCancel(PlayerIndex.One);
            }
        }

        /// <summary>
        /// The star's vertical shift starts at 100 px below centre.
        /// </summary>
        float offset = 100;
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // Draw opens its own SpriteBatch pair and ends it before GUIManager.Draw, so the
            // button is drawn outside this batch.
            Engine.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null);
            // The panel is drawn in three passes: a black border 2 px larger on every side, a 75%
            // black shadow offset by 10 px, then the panel itself.
            int padding = 2;
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd,
                new Microsoft.Xna.Framework.Rectangle(
                    backgroundBounds.X - padding,
                    backgroundBounds.Y - padding,
                    backgroundBounds.Width + 2 * padding,
                    backgroundBounds.Height + 2 * padding),
                            Color.Black * TransitionAlpha);

            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd,
                new Microsoft.Xna.Framework.Rectangle(
                    backgroundBounds.X + 10,
                    backgroundBounds.Y + 10,
                    backgroundBounds.Width,
                    backgroundBounds.Height),
                            Color.Black * 0.75f * TransitionAlpha);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, backgroundBounds, Color.White * TransitionAlpha);

            // The title image is centred on the panel at its native size.
            Microsoft.Xna.Framework.Rectangle RctTitle = new Microsoft.Xna.Framework.Rectangle(
                backgroundBounds.X + backgroundBounds.Width / 2 - Texture.Width / 2,
                backgroundBounds.Y + backgroundBounds.Height / 2 - Texture.Height / 2,
                    Texture.Width,
                    Texture.Height);

            // The smoothed value is stored back each Draw, so the shift moves frame by frame from
            // 100 toward -20.
            offset = vxMathHelper.Smooth(offset, -20, 10);

            float ScaleFactor = 1.5f;
            // The star is scaled by 1.5 (a 64 px texture becomes 96 px), centred on the panel,
            // then shifted down by offset.
            Rectangle rct = new Microsoft.Xna.Framework.Rectangle(
                backgroundBounds.X + backgroundBounds.Width / 2 - (int)(ItemTexture.Width * ScaleFactor) / 2,
                backgroundBounds.Y + backgroundBounds.Height / 2 - (int)(ItemTexture.Height * ScaleFactor) / 2 + (int)offset,
                (int)(ItemTexture.Width * ScaleFactor),
                (int)(ItemTexture.Height * ScaleFactor)
                );

            // This rectangle is 2 px larger on every side; the star drawn into it in black forms
            // an outline.
            int pbck = 2;
            Rectangle rctbck = new Microsoft.Xna.Framework.Rectangle(rct.X - pbck, rct.Y - pbck, rct.Width + pbck * 2, rct.Height + pbck * 2);


            // The title is drawn twice: a half-alpha black copy offset by (5,5), then the
            // rectangle is moved back and drawn in white.
            RctTitle.Location += new Point(5);
            Engine.SpriteBatch.Draw(Texture, RctTitle, Color.Black * TransitionAlpha * 0.5f);
            RctTitle.Location -= new Point(5);
            Engine.SpriteBatch.Draw(Texture, RctTitle, Color.White * TransitionAlpha);

            #region Bekakro
            // The glow's rectangle position is the panel centre. With an origin of half its size,
            // each glow layer rotates about that centre.
            Rectangle rct2_s = new Rectangle
                (
                    backgroundBounds.X + backgroundBounds.Width / 2,
                    backgroundBounds.Y + backgroundBounds.Height / 2,
                    BckgrndSnShne.Width,
                    BckgrndSnShne.Height
                );
            // The two angles advance every frame in opposite directions at different rates, so the
            // two glow layers counter-rotate.
            rot += 0.0167f;
            rot2 -= 0.02f;
            Engine.SpriteBatch.Draw(BckgrndSnShne, rct2_s, null, Color.White * TransitionAlpha * 0.5f, rot, new Vector2(rct2_s.Width / 2, rct2_s.Height / 2), SpriteEffects.None, 1f);
            Engine.SpriteBatch.Draw(BckgrndSnShne, rct2_s, null, Color.Yellow * TransitionAlpha, rot2, new Vector2(rct2_s.Width / 2, rct2_s.Height / 2), SpriteEffects.None, 1f);
            #endregion

            Engine.SpriteBatch.Draw(ItemTexture, rctbck, Color.Black * TransitionAlpha);
            Engine.SpriteBatch.Draw(ItemTexture, rct, Color.White * TransitionAlpha);


            // The number is centred on the star using an origin of half its measured size, and
            // scaled to match the star. A 25% black copy offset by 2 px is drawn underneath as a
            // shadow.
            string txt = (NewChapterNumber).ToString();
            Vector2 textCenter = new Vector2(rct.X + rct.Width / 2, rct.Y + rct.Height / 2);
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, txt, textCenter + new Vector2(2), Color.Black * TransitionAlpha * 0.25f, 0, new Vector2(Engine.GUITheme.Font.MeasureString(txt).X / 2, Engine.GUITheme.Font.MeasureString(txt).Y / 2), ScaleFactor, SpriteEffects.None, 1f);
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, txt, textCenter, Color.Black * TransitionAlpha, 0, new Vector2(Engine.GUITheme.Font.MeasureString(txt).X / 2, Engine.GUITheme.Font.MeasureString(txt).Y / 2), ScaleFactor, SpriteEffects.None, 1f);
            Engine.SpriteBatch.End();
            GUIManager.Draw();
        }
        /// <summary>
        /// Rotation angles for the two glow layers, kept across frames.
        /// </summary>
        float rot;
        float rot2;
    }
}
