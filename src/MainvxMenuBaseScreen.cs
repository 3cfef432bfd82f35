/*
 * Builds the game's main menu and turns each entry's selection into a screen change. LoadContent
 * creates the entries, wires their Selected events to the private handlers and adds them to
 * MenuEntries in display order. Each handler then pushes a new screen onto the engine or starts a
 * load. The Play Game and Solutions handlers differ only in the static LevelPlayable.LoadSolution
 * flag they set before opening the same level-select screen, so that flag is the state they pass
 * on. Cancelling the menu opens a confirmation box, and accepting it ends the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Graphics.Levels;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Graphics;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.GUI.Screens;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Screens.Async;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Screens.Windows;

namespace Weldebex.App.CartoonPhysics
{
        public class MainvxMenuBaseScreen : CustomvxMenuBaseScreen
        {
            /// <summary>
            /// The base constructor receives the title shown on this menu.
            /// </summary>
            public MainvxMenuBaseScreen()
                : base("The Chaotic Workshop")
            {
            }

            /// <summary>
            /// Load graphics content for the game.
            /// </summary>
            public override void LoadContent()
            {
                // Base content loads before any entries are built. Only the Play Game entry then
                // gets its own background texture, set by casting its art provider to
                // vxMenuEntry_GUIArtProvider; that explicit cast throws InvalidCastException if
                // the provider is of another type.
                base.LoadContent();

                // Create our menu entries.
                vxMenuEntry playGameMenuEntry = new vxMenuEntry(this, "Play Game");
                ((vxMenuEntry_GUIArtProvider)playGameMenuEntry.ArtProvider).BackgroundImage = Engine.Game.Content.Load<Texture2D>("Gui/vxGUITheme/vxMenuEntry/Bckgrnd_Lrg");
                vxMenuEntry mySolutionsMenuEntry = new vxMenuEntry(this, "Solutions");
                vxMenuEntry sandboxMenuEntry = new vxMenuEntry(this, "Sandbox");
                vxMenuEntry optionsMenuEntry = new vxMenuEntry(this, "Options");
                vxMenuEntry exitMenuEntry = new vxMenuEntry(this, "Exit");

                // Hook up menu event handlers.
                playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
                mySolutionsMenuEntry.Selected += SolutionsMenuEntry_Selected;
                sandboxMenuEntry.Selected += SandboxMenuEntry_Selected;
                optionsMenuEntry.Selected += OptionsMenuEntrySelected;
                exitMenuEntry.Selected += OnCancel;

                // Add entries to the menu.
                MenuEntries.Add(playGameMenuEntry);
                // Entries appear in the order they are added: Play Game, Sandbox, Options, then
                // Exit where the platform allows it.
                MenuEntries.Add(sandboxMenuEntry);
                MenuEntries.Add(optionsMenuEntry);

                // Exit is added only off WinCE and Android, so on those platforms the menu shows
                // three entries.
                if ((Engine.PlatformType != Lib.Vrtc.Core.vxPlatformType.WinCE)
                    && (Engine.PlatformType != Lib.Vrtc.Core.vxPlatformType.Android))
                {
                    MenuEntries.Add(exitMenuEntry);
                }
            }

            void PlayGameMenuEntrySelected(object sender, Lib.Vrtc.Core.Input.Events.PlayerIndexEventArgs e)
            {
                // The flag is static, so it stays set for whatever reads it later until another
                // handler changes it.
                LevelPlayable.LoadSolution = false;
                Engine.AddScreen(
                    new LevelSelectScreen(1, true), e.PlayerIndex);
            }

            void SolutionsMenuEntry_Selected(object sender, Lib.Vrtc.Core.Input.Events.PlayerIndexEventArgs e)
            {
                LevelPlayable.LoadSolution = true;
                Engine.AddScreen(
                    new LevelSelectScreen(1, true), e.PlayerIndex);
            }

            void SandboxMenuEntry_Selected(object sender, Lib.Vrtc.Core.Input.Events.PlayerIndexEventArgs e)
            {
                // Sandbox skips level selection and goes through the loading screen with a new
                // LevelBase in Editor mode, always for PlayerIndex.One rather than the player who
                // made the selection.
                vxLoadingScreen.Load(Engine, true, PlayerIndex.One,
                    new LevelBase("", GamePlayType.Editor));
            }

            void OptionsMenuEntrySelected(object sender, Lib.Vrtc.Core.Input.Events.PlayerIndexEventArgs e)
            {
                Engine.AddScreen(new vxSettingsMenuScreen(), e.PlayerIndex);
            }


            /// <summary>
            /// When the user cancels the main menu, ask if they want to exit the game.
            /// </summary>
            public override void OnCancel(PlayerIndex playerIndex)
            {
                // Only Accepted is subscribed, so nothing in this screen runs when the box is
                // declined.
                vxMessageBox confirmExitMessageBox = new vxMessageBox(
                    "Are you sure you want to exit?\n", "quit");

                confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

                Engine.AddScreen(
                    confirmExitMessageBox,
                    playerIndex);
            }

            void ConfirmExitMessageBoxAccepted(object sender, Lib.Vrtc.Core.Input.Events.PlayerIndexEventArgs e)
            {
                // Exits the whole game, not just this screen.
                Engine.Game.Exit();
            }
        }
}
