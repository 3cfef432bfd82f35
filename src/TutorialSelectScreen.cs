/*
 * A menu that lets the player start the level tutorial or the sandbox tutorial on the level that
 * is loaded, or go back. Each tutorial choice first closes this menu and then calls the matching
 * start method on the current level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Core.Graphics;
using Weldebex.Lib.Vrtc.Screens.Transitions;
using Weldebex.Lib.Vrtc.Screens;

using Virt = Weldebex.Lib.Vrtc.Diagnostics;
namespace Weldebex.App.CartoonPhysics
{
    public class TutorialSelectScreen : vxMenuBaseScreen
    {
        /// <summary>
        /// Casts the engine's current 2D scene. If that scene is not a LevelBase the cast throws,
        /// so this menu needs a level to be the active scene.
        /// </summary>
        public LevelBase CurrentLevel
        {
            get
            {
                return (LevelBase)Engine.Current2DSceneBase;
            }
        }

        public TutorialSelectScreen()
            : base("Tutorials")
        {
        }
        public override void LoadContent()
        {
            base.LoadContent();
            // Entries appear in the order they are added: level tutorial, sandbox tutorial, back.
            vxMenuEntry LvlTutorialMenuEntry = new vxMenuEntry(this, "Level Tutorial");
            vxMenuEntry SndBxTutorialMenuEntry = new vxMenuEntry(this, "Sandbox Tutorial");
            vxMenuEntry BackMenuEntry = new vxMenuEntry(this, "Back");
            LvlTutorialMenuEntry.Selected += LvlTutorialMenuEntry_Selected;
            SndBxTutorialMenuEntry.Selected += SndBxTutorialMenuEntry_Selected;
            // Back uses the base cancel handler directly, closing the menu without starting a
            // tutorial.
            BackMenuEntry.Selected += base.OnCancel;
            MenuEntries.Add(LvlTutorialMenuEntry);
            MenuEntries.Add(SndBxTutorialMenuEntry);
            MenuEntries.Add(BackMenuEntry);
        }

        void LvlTutorialMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Closes this menu first, then starts the level tutorial through the current level.
            OnCancel(PlayerIndex.One);
            CurrentLevel.StartTurtorial();
        }
        void SndBxTutorialMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(PlayerIndex.One);
            CurrentLevel.StartSandboxTurtorial();
        }
    }
}
