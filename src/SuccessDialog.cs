/*
 * Shows the level-complete screen: a centred panel with the level name, elapsed time, items used
 * and hints used, three stars filled according to LevelInfo.StarScore, and Next and Redo buttons.
 * When it is built with a chapter number, the first click on either button opens a
 * chapter-unlocked dialog, and later clicks load the next level or reload the current one. Panel
 * size and positions scale with ScreenSizeScaler but never go below their base size. Filled stars
 * grow in from hidden scales that are updated every Draw call, and the whole screen fades with
 * TransitionAlpha.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.Lib.Vrtc.Screens.Async;
#endregion

namespace Weldebex.App.CartoonPhysics
{
    public class SuccessDialog : CustomvxMenuBaseScreen
    {
        vxGuiManager GUIManager;
        #region Texture, Resource Variables

        public static Texture2D TimeTexture;
        public static Texture2D ItemsTexture;
        public static Texture2D HintTexture;

        public static SoundEffect SndFx_Success;

        Rectangle backgroundBounds;

        #endregion
        #region Fields

        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }
        Color textColor = Color.Black;
        LevelInfo LevelInfo;
        Viewport viewport;
        /// <summary>
        /// Set only by the chapter constructor; together with hasShownNext, it makes the
        /// chapter-unlocked dialog appear at most once across both buttons.
        /// </summary>
        bool DoNewChapterScreen = false;
        int NewChapterNumber = 0;
        bool hasShownNext = false;


        #endregion

        #region Star Stuff

        /// <summary>
        /// Each filled star starts further below zero than the one before; Draw clamps negative
        /// scales to 0, so a star stays invisible until its smoothed scale rises past zero, which
        /// makes later stars appear later.
        /// </summary>
        float star_scale_1 = -5f;
        float star_scale_2 = -10f;
        float star_scale_3 = -15f;

        #endregion

        #region Constructors

        public SuccessDialog(LevelInfo LevelInfo)
            : base("Success!")
        {
            this.LevelInfo = LevelInfo;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public SuccessDialog(LevelInfo LevelInfo, int NewChapterNumber)
            : base("Success!")
        {
            this.LevelInfo = LevelInfo;
            this.NewChapterNumber = NewChapterNumber;
            this.DoNewChapterScreen = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Uses the sample LevelInfo (fixed name, two stars), but LoadContent still reads time,
        /// item count and hints from the current level.
        /// </summary>
        public SuccessDialog()
            : base("Success!")
        {
            this.LevelInfo = new LevelInfo();
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        #endregion
        #region Loading and Unloading
        public override void LoadContent()
        {
            base.LoadContent();
            GUIManager = new vxGuiManager(Engine);
            viewport = Engine.GraphicsDevice.Viewport;

            // The base 512 by 450 panel is multiplied by the scaler only when the scaler is above
            // 1 and then centred; for example, a scaler of 1.5 gives 768 by 675, while 0.8 keeps
            // 512 by 450.
            var width = (int)(512 * Math.Max(1, vxEngine.ScreenSizeScaler));
            var height = (int)(450 * Math.Max(1, vxEngine.ScreenSizeScaler));
            backgroundBounds = new Rectangle((viewport.Bounds.Width - width) / 2, (viewport.Bounds.Height - height) / 2, width, height);

            GUIManager.Add(
                new vxLabel(Engine, LevelInfo.LevelName,
                    new Vector2(viewport.Bounds.Width / 2 - vxEngine.GetScaledSize(150),
                        backgroundBounds.Y + vxEngine.GetScaledSize(165))) { Colour_Text = textColor, DoShadow = true, ShadowAlpha=0.25f, Scale = vxEngine.ScreenSizeScaler });

            var yOffset = vxEngine.GetScaledSize(225);
            var xOffset = (int)(210 * Math.Max(1, vxEngine.ScreenSizeScaler));

            // Elapsed time runs from the level's StartTime to the moment the dialog loads, not to
            // when the level was actually solved.
            var timeV = DateTime.Now - CurrentLevel.StartTime;

            // Minutes and seconds are zero-padded to two digits; for example, 75 seconds gives
            // "01:15". Hours are not shown.
            string secs = timeV.Seconds < 10 ? "0" + timeV.Seconds.ToString() : timeV.Seconds.ToString();
            string mins = timeV.Minutes < 10 ? "0" + timeV.Minutes.ToString() : timeV.Minutes.ToString();

            GUIManager.Add(
                new SuccessGuiItem(Engine, TimeTexture, "Time:", mins + ":" + secs,
                    new Vector2(viewport.Bounds.Width / 2 - xOffset, backgroundBounds.Y + yOffset)));

            // Each stat row sits 55 scaled units below the previous one, starting 225 scaled units
            // from the panel top.
            yOffset += (int)(55 * Math.Max(1, vxEngine.ScreenSizeScaler));

            GUIManager.Add(
                new SuccessGuiItem(Engine, ItemsTexture, "Items Used:", CurrentLevel.ItemCountBtn.ItemCount.ToString(),
                    new Vector2(viewport.Bounds.Width / 2 - xOffset, backgroundBounds.Y + yOffset)));

            yOffset += (int)(55 * Math.Max(1, vxEngine.ScreenSizeScaler));

            GUIManager.Add(
                new SuccessGuiItem(Engine, HintTexture, "Hints Used:", CurrentLevel.MaxHintLevelReached.ToString(),
                    new Vector2(viewport.Bounds.Width / 2 - xOffset, backgroundBounds.Y + yOffset)));

            var bottomButtonSize = (int)(72 * Math.Max(1, vxEngine.ScreenSizeScaler));

            // Next sits centred on the panel's right edge and Redo on its left edge, both at 45%
            // of the viewport height.
            var btnNext = new vxButtonImage(Engine, new Vector2(backgroundBounds.Right - bottomButtonSize / 2, viewport.Height * 0.45f),
                    LevelBase.Texture_btn_next, LevelBase.Texture_btn_next_hover, bottomButtonSize, bottomButtonSize); 
            
            btnNext.Clicked+=delegate
            {
                // On the first click in chapter mode, the unlocked dialog opens instead of loading
                // a level; the next click loads the next level.
                if (DoNewChapterScreen && !hasShownNext)
                {
                    hasShownNext = true;
                    ChapterUnlockedDialog d = new ChapterUnlockedDialog("New Chapter Unlocked!", NewChapterNumber);
                    Engine.AddScreen(d, PlayerIndex.One);
                }
                else
                {
                    CurrentLevel.LoadNextLevel();
                }
            };

            GUIManager.Add(btnNext);

            var btnRedo = new vxButtonImage(Engine, new Vector2(backgroundBounds.Left - bottomButtonSize / 2, viewport.Height * 0.45f),
                   LevelBase.Texture_btn_redo, LevelBase.Texture_btn_redo_hover, bottomButtonSize, bottomButtonSize);

            btnRedo.Clicked += delegate
            {
                if (DoNewChapterScreen && !hasShownNext)
                {
                    hasShownNext = true;
                    // The extra false argument is passed only on the Redo path; otherwise it
                    // mirrors Next, reloading the current level once the chapter dialog has been
                    // shown.
                    ChapterUnlockedDialog d = new ChapterUnlockedDialog("New Chapter Unlocked!", NewChapterNumber, false);
                    Engine.AddScreen(d, PlayerIndex.One);
                }
                else
                {
                    CurrentLevel.ReloadCurrentLevel();
                }
            };

            GUIManager.Add(btnRedo);

            // Plays at half volume once per load, separately from the full-volume sound the
            // success entity plays.
            PlaySound(this, SndFx_Success, 0.5f, 0);
        }

        /// <summary>
        /// The empty override does not run the base cancel handling, so leaving this screen goes
        /// through the two buttons.
        /// </summary>
        public override void OnCancel(PlayerIndex playerIndex)
        {

        }

        void LvlSlctBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            var btn = (LevelSelectButton)e.GUIitem;
            vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelPlayable(btn.LevelNumber));
        }
        #endregion


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Copying the screen's transition alpha into the GUI manager makes the labels and
            // buttons fade in and out with the panel.
            GUIManager.Alpha = TransitionAlpha;
            GUIManager.Update();


            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Engine.SpriteBatch.Begin();

            // The panel texture is drawn three times: a black frame 2 pixels larger on every side,
            // a 75% black shadow offset by 10, then the panel itself on top.
            var padding = 2;
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, new Rectangle(backgroundBounds.X - padding, backgroundBounds.Y - padding, backgroundBounds.Width + (2 * padding), backgroundBounds.Height + (2 * padding)), Color.Black * TransitionAlpha);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, new Rectangle(backgroundBounds.X + 10, backgroundBounds.Y + 10, backgroundBounds.Width, backgroundBounds.Height), Color.Black * 0.75f * TransitionAlpha);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, backgroundBounds, Color.White * TransitionAlpha);

            var centerXPosition = viewport.Bounds.Width / 2;
            // Side stars sit 110 scaled units left and right of centre and 10 scaled units lower
            // than the middle star.
            var spacing = 110 * vxEngine.ScreenSizeScaler;
            var yPosition = backgroundBounds.Y + 100 * vxEngine.ScreenSizeScaler;

            // Updating the scales in Draw ties the grow-in to the draw rate. Side stars aim for
            // 0.75 times the scaler and the middle star for 1.0 times the scaler, the same sizes
            // as their empty outlines.
            star_scale_1 = vxMathHelper.Smooth(star_scale_1, 0.75f * vxEngine.ScreenSizeScaler, 4);
            star_scale_2 = vxMathHelper.Smooth(star_scale_2, 1.0f * vxEngine.ScreenSizeScaler, 4);
            star_scale_3 = vxMathHelper.Smooth(star_scale_3, 0.75f * vxEngine.ScreenSizeScaler, 4);           
            // Each empty outline is drawn first at its final size, and the filled star is drawn
            // over it; the left star is tilted by -π/8 and the right by +π/8.
            Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star_empty, new Vector2(centerXPosition - spacing, yPosition + 10 * vxEngine.ScreenSizeScaler), null, Color.White, -MathHelper.PiOver4 / 2, new Vector2(45), 0.75f*vxEngine.ScreenSizeScaler, SpriteEffects.None, 1);

            // StarScore 0 or below shows only outlines; 1 fills the left star, 2 adds the middle,
            // and 3 fills all three.
            if (LevelInfo.StarScore > 0)
            {
                Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star, new Vector2(centerXPosition - spacing, yPosition + 10 * vxEngine.ScreenSizeScaler), null, Color.White, -MathHelper.PiOver4 / 2, new Vector2(45), Math.Max(0, star_scale_1), SpriteEffects.None, 1);
            }

            Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star_empty, new Vector2(centerXPosition, yPosition), null, Color.White, 0f, new Vector2(45), 1f*vxEngine.ScreenSizeScaler, SpriteEffects.None, 1);

            if (LevelInfo.StarScore > 1)
            {
                Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star, new Vector2(centerXPosition, yPosition), null, Color.White, 0f, new Vector2(45), Math.Max(0, star_scale_2), SpriteEffects.None, 1);
            }

            Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star_empty, new Vector2(centerXPosition + spacing, yPosition + 10 * vxEngine.ScreenSizeScaler), null, Color.White, MathHelper.PiOver4 / 2, new Vector2(45), 0.75f*vxEngine.ScreenSizeScaler, SpriteEffects.None, 1);
            if (LevelInfo.StarScore > 2)
            {
                Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star, new Vector2(centerXPosition + spacing, yPosition + 10 * vxEngine.ScreenSizeScaler), null, Color.White, MathHelper.PiOver4 / 2, new Vector2(45), Math.Max(0, star_scale_3), SpriteEffects.None, 1);
            }

            Engine.SpriteBatch.End();

            // The GUI is drawn after the sprite batch ends, so labels and buttons appear above the
            // panel and stars.
            GUIManager.Draw();
        }
    }
}
