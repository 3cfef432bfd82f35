/*
 * Shows the in-game pause menu, which offers resume, level select, tutorials, graphics settings
 * and exit. LoadContent builds the entries in display order and hooks each one to a handler. Level
 * select replaces the pause screen with the page that holds the current level. Tutorials and
 * settings are stacked on top of it. Exit asks for confirmation first, and only an accepted
 * confirmation loads the title screen through a loading screen.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.Localization;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Screens.Async;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Assets;


namespace Weldebex.App.CartoonPhysics
{
    public class PauseScreen : vxMenuBaseScreen
    {
        public LevelBase CurrentLevel
        {
            // The cast throws InvalidCastException if the current scene is not a LevelBase, so
            // this is only valid while a level is running.
            get { return (LevelBase)Engine.Current2DSceneBase; }
        }

        public PauseScreen() : base("Paused")
        {         
        }
        /// <summary>
        /// Loads the content and the menu entries for this screen.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // This replaces the "Paused" title passed to the base constructor with the localised
            // pause title.
            MenuTitle = LanguagePack.Get(vxLocalization.PauseTitle);

            // Create our menu entries.
            vxMenuEntry MenuEntry_ResumeGame = new vxMenuEntry(this, LanguagePack.Get(vxLocalization.GameMenuEntrySelected));
            vxMenuEntry MenuEntry_LevelSelect = new vxMenuEntry(this, "Level Select");
            vxMenuEntry MenuEntry_Tutorials = new vxMenuEntry(this, "Tutorials");
            vxMenuEntry MenuEntry_Graphics = new vxMenuEntry(this, LanguagePack.Get(vxLocalization.MenuEntry_Graphics));
            vxMenuEntry MainMenuEntry_Exit = new vxMenuEntry(this, LanguagePack.Get(vxLocalization.ExitGameMenuEntrySelected));

            // Hook up menu event handlers.
            MenuEntry_ResumeGame.Selected += OnCancel;
            MenuEntry_LevelSelect.Selected += LvlSelectGameMenuEntry_Selected;
            MenuEntry_Tutorials.Selected += TutorialGameMenuEntry_Selected;
            MenuEntry_Graphics.Selected += MenuEntry_Graphics_Selected;
            MainMenuEntry_Exit.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu
            MenuEntries.Add(MenuEntry_ResumeGame);
            MenuEntries.Add(MenuEntry_LevelSelect);
            MenuEntries.Add(MenuEntry_Tutorials);
            MenuEntries.Add(MenuEntry_Graphics);
            MenuEntries.Add(MainMenuEntry_Exit);
        
        }
        private void LvlSelectGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // The pause screen is removed before the level select screen is added, so it does not
            // stay underneath.
            Engine.RemoveScreen(this);
            // Integer division already truncates, so this gives pages of ten levels. Level 23
            // gives 22/10 = 2, which is page 3. Level 10 gives 9/10 = 0, which is page 1.
            int pageNum = (int)Math.Floor((double)((CurrentLevel.LevelNumber - 1) / 10)) + 1;
            Engine.AddScreen(new LevelSelectScreen(pageNum, false), e.PlayerIndex);
        }

        private void TutorialGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // The pause screen stays in place underneath, so backing out of tutorials returns
            // here. The graphics settings screen below works the same way.
            Engine.AddScreen(new TutorialSelectScreen(), e.PlayerIndex );
        }

        private void MenuEntry_Graphics_Selected(object sender, PlayerIndexEventArgs e)
        {
           Engine.AddScreen( new vxSettingsMenuScreen(), e.PlayerIndex );
        }

        private void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            vxMessageBox cfmQuitMessageBox = new vxMessageBox(LanguagePack.Get(vxLocalization.ConfirmExitMsg),LanguagePack.Get(vxLocalization.PauseTitle));  
            cfmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            // The box is added for ControllingPlayer, not for the player who chose the entry.
            Engine.AddScreen(cfmQuitMessageBox, ControllingPlayer);
        }

        private void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Nothing happens on this screen when the box is declined. This runs only on
            // acceptance.
            vxLoadingScreen.Load(Engine, false, null, new vxTitleScreen(2));
        }
    }

}
