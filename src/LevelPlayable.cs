/*
 * Defines a playable level that works out its level file path from the level number. It starts the
 * tutorial once, on level 1. Moving to the next level or reloading the current one builds a fresh
 * instance and hands it to the loading screen.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.DebugHelpers;
using Weldebex.Lib.Vrtc.General;
using Weldebex.Lib.Vrtc.Abstracts.Engine;
using Weldebex.Lib.Vrtc.Screens.Async;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;

using System;

namespace Weldebex.App.CartoonPhysics
{
    public class LevelPlayable : LevelBase
    {
        private bool HasShownMainTutorial;

        public LevelPlayable(int levelNumber) : base("", GamePlayType.GamePlay)
        {
            LevelNumber = levelNumber;
            // Ten levels share each folder: levels 1 to 10 map to folder 1, and level 11 maps to
            // folder 2.
            int lvlfilenum = (int)Math.Ceiling(levelNumber / 10.0);

            // Single-digit numbers get a leading zero. For example, level 7 becomes "level07" and
            // level 12 becomes "level12", each followed by FILE_EXT.
            string lvlFileName = ((levelNumber < 10 ? "level0" : "level") 
                + levelNumber + '.' + FILE_EXT);
            string lvlPath = @"Content/Level Files/";
            // Read when the level is constructed, so changing the flag only affects levels created
            // afterwards.
            if (LoadSolution) { lvlPath = @"Content/Level Solutions/"; }
            FilePath = lvlPath + lvlfilenum.ToString() + '/' + lvlFileName;
        }

        /// <summary>
        /// When true, paths point to the solution files, and the level select screen unlocks every
        /// button.
        /// </summary>
        public static bool LoadSolution = false;

        public override void UpdateScene(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The flag belongs to this instance, so a reloaded level 1 shows the tutorial again.
            if (LevelNumber == 1 && !HasShownMainTutorial)
            {
                HasShownMainTutorial = true;
                StartTurtorial();
            }

            base.UpdateScene(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void LoadNextLevel() 
        { 
            base.LoadNextLevel();

            // The base runs first; a new instance is then created for the incremented number,
            // which recomputes the file path.
            LevelNumber++;
            vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelPlayable(LevelNumber));
        }

        public override void ReloadCurrentLevel()
        {
            base.ReloadCurrentLevel();

            vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelPlayable(LevelNumber));
        }
    }
}
