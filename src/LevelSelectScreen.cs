/*
 * Defines the chapter screen of the level select menu. LoadContent centres a 640 by 388 panel,
 * scaled by viewport height, and fills it with a 5-by-2 grid of level buttons, plus a close button
 * and arrows for the next and previous chapters. Every button in a chapter is unlocked by the same
 * star threshold. Changing chapter replaces this screen with a new one, and picking a level sends
 * a new playable level to the loading screen. Draw paints the panel with a drop shadow and, when
 * the player is short of stars, overlays a panel showing how many more are needed.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Screens.Async;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// Adds nothing beyond passing the menu title to the base menu screen.
    /// </summary>
    public abstract class CustomvxMenuBaseScreen : vxMenuBaseScreen
    {
        public CustomvxMenuBaseScreen(string menuTitle) : base(menuTitle) { }
    }

    public class LevelSelectScreen : CustomvxMenuBaseScreen
    {
        public CartoonSandboxGame CrtnGame { get { return (CartoonSandboxGame)Engine.Game; } }
        vxGuiManager GUIManager;

        Rectangle backgroundBounds;

        /// <summary>
        /// Chapter n needs this many stars times (n-1): 0 for chapter 1, 12 for chapter 2, and 24
        /// for chapter 3.
        /// </summary>
        public static int chapterRequiredStarIncrememnt = 12;
        int starCount;

        public static int MaxChapterNumber = 5;

        bool ReturnToMainMenu;

        private int ChapterNumber = 1;

        public LevelSelectScreen(int ChapterNumber, bool ReturnToMainMenu) : base("Chapter " + ChapterNumber)
        {
            this.ReturnToMainMenu = ReturnToMainMenu;
            this.ChapterNumber = ChapterNumber;
            TransitionOnTime = System.TimeSpan.FromSeconds(0.2);
            TransitionOffTime = System.TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            GUIManager = new vxGuiManager(Engine);

            // Sets a static value on the engine, so other code reading it sees the scale based on
            // this viewport's height, with 720 pixels as 1.0.
            vxEngine.ScreenSizeScaler = (Engine.GraphicsDevice.Viewport.Height / 720.0f);

            Viewport vp = Engine.GraphicsDevice.Viewport;

            // On a 1280x720 viewport, the scale is 1, so the panel sits at (320,166) with a size
            // of 640x388.
            backgroundBounds = new Rectangle(
                    (vp.Bounds.Width - (int)(640 * vxEngine.ScreenSizeScaler)) / 2,
                    (vp.Bounds.Height - (int)(388 * vxEngine.ScreenSizeScaler)) / 2,
                    (int)(640 * vxEngine.ScreenSizeScaler),
                    (int)(388 * vxEngine.ScreenSizeScaler));

            int buttonSize = (int)(48 * vxEngine.ScreenSizeScaler);
            // Placed on the panel's top edge, half a button width in from the right corner.
            vxButtonImage FinButton = new vxButtonImage(Engine, new Vector2(backgroundBounds.Right - buttonSize / 2, backgroundBounds.Top),
                LevelBase.Texture_btn_X, LevelBase.Texture_btn_X_hover)
            {
                DrawHoverBackground = false,
                Width = buttonSize,
                Height = buttonSize
            };
            FinButton.Alpha = 0;
            // Closing returns to the main menu or the pause screen, depending on how this screen
            // was opened.
            FinButton.Clicked += ((sender, e) => { Engine.RemoveScreen(this); 
                                                   if (ReturnToMainMenu) { Engine.AddScreen(new MainvxMenuBaseScreen()); } 
                                                   else                  { Engine.AddScreen(new PauseScreen()); }});
            GUIManager.Add(FinButton);


            int nextChapterButtonSize = (int)(72 * vxEngine.ScreenSizeScaler);
            // No forward arrow on the last chapter, and no back arrow on chapter 1, so the chapter
            // number stays between 1 and MaxChapterNumber.
            if (ChapterNumber < MaxChapterNumber)
            {
                vxButtonImage NextChapter = new vxButtonImage(Engine,
                new Vector2(backgroundBounds.Right, (backgroundBounds.Top + backgroundBounds.Bottom) / 2) - new Vector2(36),
                LevelBase.Texture_btn_arrow_fwd, LevelBase.Texture_btn_arrow_fwd, nextChapterButtonSize, nextChapterButtonSize)
                {
                    DrawHoverBackground = false,
                };
                NextChapter.Alpha = 0;
                NextChapter.DoBorder = true;
                NextChapter.Clicked += NextChapter_Clicked;
                GUIManager.Add(NextChapter);
            }

            if (ChapterNumber > 1)
            {
                vxButtonImage PrevChapter = new vxButtonImage(Engine,
                    new Vector2(backgroundBounds.Left, (backgroundBounds.Top + backgroundBounds.Bottom) / 2) - new Vector2(36),
                    LevelBase.Texture_btn_arrow_back, LevelBase.Texture_btn_arrow_back, nextChapterButtonSize, nextChapterButtonSize)
                {
                    DrawHoverBackground = false,
                };
                PrevChapter.Alpha = 0;
                PrevChapter.DoBorder = true;
                PrevChapter.BorderSize = 2;
                PrevChapter.Clicked += PrevChapter_Clicked;
                GUIManager.Add(PrevChapter);
            }



            starCount = CrtnGame.CrtnProfile.StarCount;

            // Chapter 3 starts from 20, so its buttons are numbered 21 to 30.
            int levelStartNumber = (ChapterNumber * 10) - 10;

            for (int j = 0; j < 2; j++)
            {
                for (int i = 0; i < 5; i++)
                {
                    // The grid fills row by row, with 5 columns 112 units apart and 2 rows 124
                    // units apart, all multiplied by the screen scale.
                    LevelSelectButton levelButton = new LevelSelectButton(Engine, (levelStartNumber) + 1, new Vector2(backgroundBounds.X + (60 + 112 * i) * vxEngine.ScreenSizeScaler,
                        backgroundBounds.Y + (98 + 124 * j) * vxEngine.ScreenSizeScaler));

                    // Unlocking checks only the chapter's threshold, so every level in a chapter
                    // shares one lock state. When the threshold is not met, Locked keeps the value
                    // the button was created with.
                    if (starCount >= chapterRequiredStarIncrememnt * (ChapterNumber - 1) || ChapterNumber == 1)
                    {
                        levelButton.Locked = false;
                    }
                    if (LevelPlayable.LoadSolution) { levelButton.Locked = false; }

                    levelStartNumber ++;
                    levelButton.Clicked += LvlSlctBtn_Clicked;
                    GUIManager.Add(levelButton);
                }
            }
        }

        public override void OnCancel(Microsoft.Xna.Framework.PlayerIndex playerIndex)
        {
            base.OnCancel(playerIndex);
        }

        /// <summary>
        /// A new screen is built for the new chapter, so its buttons and lock states are worked out
        /// again in its LoadContent.
        /// </summary>
        void NextChapter_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            ChapterNumber++;
            Engine.RemoveScreen(this);
            Engine.AddScreen(new LevelSelectScreen(ChapterNumber, ReturnToMainMenu));
        }

        void PrevChapter_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            ChapterNumber--;
            Engine.RemoveScreen(this);
            Engine.AddScreen(new LevelSelectScreen(ChapterNumber, ReturnToMainMenu));
        }

        void LvlSlctBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            LevelSelectButton thisbutton = (LevelSelectButton)e.GUIitem;

            // Uses the number stored on the clicked button, which came from the grid numbering in
            // LoadContent.
            vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelPlayable(thisbutton.LevelNumber));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The buttons fade in and out with the screen transition.
            GUIManager.Alpha = TransitionAlpha;
            GUIManager.Update();
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Engine.SpriteBatch.Begin();

            // Shifts the bounds by 10 pixels to draw the shadow, then restores them so the panel
            // and the layout keep their original position.
            backgroundBounds.Location += new Point(10);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, backgroundBounds, Color.Black * 0.75f * TransitionAlpha);
            backgroundBounds.Location -= new Point(10);

            // Draws a border around the bounds, which the white panel on the next line then
            // covers, leaving a dark outline.
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, backgroundBounds.GetBorder((int)(2 * vxEngine.ScreenSizeScaler)), Color.Black * TransitionAlpha);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, backgroundBounds, Color.White * TransitionAlpha);

            Engine.SpriteBatch.End();

            GUIManager.Draw();

            // Uses the same threshold as the unlock test. Chapter 1 needs 0 stars, so the overlay
            // never appears there, and solution mode does not hide it.
            if (starCount < chapterRequiredStarIncrememnt * (ChapterNumber - 1))
            {        
                // For example, with 15 stars on chapter 3, this gives 24 - 15 = 9 more stars
                // needed.
                int ReqStars = chapterRequiredStarIncrememnt * (ChapterNumber - 1) - starCount;
                Engine.SpriteBatch.Begin();
                Rectangle LockedBounds = new Rectangle(backgroundBounds.X + (int)(100 * vxEngine.ScreenSizeScaler),
                    backgroundBounds.Y + (int)(125 * vxEngine.ScreenSizeScaler),
                    backgroundBounds.Width - (int)(200 * vxEngine.ScreenSizeScaler),
                    backgroundBounds.Height - (int)(250 * vxEngine.ScreenSizeScaler));
                Engine.SpriteBatch.Draw(ArtProvider.TitleBackground, LockedBounds, Color.Black * 0.5f * TransitionAlpha);
                // The dark copy is drawn first; the white panel then sits 5 pixels up and to the
                // left of it, so the dark copy shows as a shadow.
                LockedBounds.Location -= new Point(5);
                Engine.SpriteBatch.Draw(ArtProvider.TitleBackground, LockedBounds, Color.White * TransitionAlpha);

                Vector2 strLocked = new Vector2(LockedBounds.X + (int)(65 * vxEngine.ScreenSizeScaler), LockedBounds.Y + (int)(42 * vxEngine.ScreenSizeScaler));

                Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, String.Format("You need {0}\nmore Stars", ReqStars), strLocked,
                    Color.Black * 0.75f * TransitionAlpha, 0.0f, Vector2.Zero, vxEngine.ScreenSizeScaler, SpriteEffects.None, 1.0f);

                // The text and the star are drawn twice in the same way: a dark copy first, then a
                // white copy 5 pixels up and left.
                strLocked -= new Vector2(5);

                Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, String.Format("You need {0}\nmore Stars", ReqStars), strLocked,
                    Color.White * TransitionAlpha, 0.0f, Vector2.Zero, vxEngine.ScreenSizeScaler, SpriteEffects.None, 1.0f);



                Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star,
                    new Rectangle(LockedBounds.Right - (int)(123 * vxEngine.ScreenSizeScaler), LockedBounds.Y + (int)(36 * vxEngine.ScreenSizeScaler),
                    (int)(72 * vxEngine.ScreenSizeScaler), (int)(72 * vxEngine.ScreenSizeScaler)),
                    Color.Black * 0.75f * TransitionAlpha);

                Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star,
                    new Rectangle(LockedBounds.Right - (int)(128 * vxEngine.ScreenSizeScaler), LockedBounds.Y + (int)(30 * vxEngine.ScreenSizeScaler),
                    (int)(72 * vxEngine.ScreenSizeScaler), (int)(72 * vxEngine.ScreenSizeScaler)),
                    Color.White * TransitionAlpha);

                Engine.SpriteBatch.End();
            }
        }
    }
}
