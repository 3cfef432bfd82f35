/*
 * Each step of the run is its own scene. A level screen without GUI takes the 'Start' screenshot
 * after 30 frames, then loads a solution screen for the same level, which starts the simulation.
 * Success, or a timeout of 3600 frames, loads a fresh generator for the next level until End is
 * reached. Screenshots go to the sandbox's lvlref folder.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Screens.Async;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.App.CartoonPhysics
{
    // Loads the levels from Start to End in turn: each level file for its 'Start' screenshot,
    // then its solution, run until its success criteria are met, for its 'Success' screenshot.
    public class LevelContentGen : LevelBase
    {
        int End;
        /// <summary>
        /// Whether this screen loaded the solution file rather than the plain level file.
        /// </summary>
        bool IsSolution;
        int FrameCount;
        /// <summary>
        /// Set once this screen has handed over to the next one. Later frames and success callbacks
        /// then do nothing.
        /// </summary>
        bool IsDone;

        public LevelContentGen(int Start, int End, bool CloseAtEnd)
            : this(Start, End, CloseAtEnd, false)
        {
        }

        LevelContentGen(int Start, int End, bool CloseAtEnd, bool IsSolution)
            : base(GetLevelPath(Start, IsSolution), GamePlayType.GamePlay)
        {
            LevelNumber = Start;
            this.End = End;
            this.CloseAtEnd = CloseAtEnd;
            this.IsSolution = IsSolution;
            ShowGUI = false;
        }

        static string GetLevelPath(int levelNumber, bool solution)
        {
            // Levels are grouped ten to a folder and named with at least two digits. Level 7 maps
            // to "Content/Level Files/1/level07" plus the extension. The solution for level 23
            // maps to "Content/Level Solutions/3/level23" plus the extension.
            return (solution ? "Content/Level Solutions/" : "Content/Level Files/") + (int)Math.Ceiling(levelNumber / 10.0)
                + "/" + (levelNumber < 10 ? "level0" : "level") + levelNumber + "." + FILE_EXT;
        }

        public override void UpdateScene(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.UpdateScene(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            FrameCount++;
            // Nothing happens during the first 30 updates of each screen.
            if (IsDone || FrameCount < 30)
                return;

            if (!IsSolution)
            {
                SaveScreenshot("Start");
                IsDone = true;
                vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelContentGen(LevelNumber, End, CloseAtEnd, true));
            }
            else if (SimulationStatus != SimulationStatus.Running)
            {
                // Starts the simulation on the first frame after the wait. Later frames fall
                // through to the timeout check.
                ToggleSimulation();
            }
            else if (FrameCount > 60 * 60)
            {
                vxConsole.WriteLine(string.Format("Level {0}: the solution met no success criteria", LevelNumber));
                LoadNextLevel();
            }
        }

        public override void AddSuccessScreen()
        {
            if (IsDone)
                return;

            SaveScreenshot("Success");
            LoadNextLevel();
        }

        public override void AddFailureScreen(ItemTypes ItemType)
        {
            // A failure is only logged. The run continues until success or the timeout.
            vxConsole.WriteLine(string.Format("Level {0}: the solution met a failure criterion ({1})", LevelNumber, ItemType));
        }

        public override void LoadNextLevel()
        {
            IsDone = true;
            base.LoadNextLevel();

            // The next generator starts again from the plain level file for the following level.
            if (LevelNumber < End)
            {
                vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelContentGen(LevelNumber + 1, End, CloseAtEnd));
            }
            else if (CloseAtEnd)
            {
                vxConsole.WriteLine("Level Data Generator: done");
                vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelStart(), new MainvxMenuBaseScreen());
            }
        }

        void SaveScreenshot(string name)
        {
            Texture2D shot = Engine.TakeScreenshot();

            string folder = Path.Combine(Engine.PathToSandbox, "lvlref");
            Directory.CreateDirectory(folder);
            // {0:00} pads the number to two digits, so level 5 gives level05_Start.png.
            string path = Path.Combine(folder, string.Format("level{0:00}_{1}.png", LevelNumber, name));
            using (FileStream stream = File.Create(path))
            {
                shot.SaveAsPng(stream, shot.Width, shot.Height);
            }
            vxConsole.WriteLine("Saved " + path);
        }
    }
}
