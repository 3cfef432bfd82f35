/*
 * Drives the game's menus through the GameHost test harness. Each test runs inside GameHost.Run,
 * opens screens by clicking menu entries or buttons, and waits for each new screen with WaitFor
 * before asserting on the stack returned by host.Engine.GetScreens(). Small helpers read entry
 * texts, click an entry by its unique text, reach a screen's private GUIManager by reflection to
 * click its buttons, poll until a screen type has left the stack, and load a playable level
 * through the loading screen. The steps depend on order: a screen must be awaited before its
 * entries are clicked, and a closing screen must be awaited gone before the screen under it is
 * used again.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Weldebex.App.CartoonPhysics;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Screens.Async;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Xunit;

namespace CartoonPhysics.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Entry texts in menu order, so a test can compare the whole menu with one expected array.
        /// </summary>
        static string[] Texts(vxMenuBaseScreen menu) => menu.MenuEntries.Select(e => e.Text).ToArray();

        /// <summary>
        /// Single throws when no entry or more than one entry carries the text, so a renamed or
        /// duplicated entry fails the test here instead of clicking the wrong one.
        /// </summary>
        static void Pick(GameHost host, vxMenuBaseScreen menu, string text) => host.Click(menu.MenuEntries.Single(e => e.Text == text));

        // Clicks the button with this text in a GUI manager the screen keeps to itself.
        static void Press<TScreen>(GameHost host, TScreen screen, string text)
        {
            // The field is looked up on typeof(TScreen), not on the runtime type, and reflection
            // does not see a base class's private fields through a subclass, so TScreen must be
            // the class that declares GUIManager; that is why callers pass LevelTutorialBaseScreen
            // for a SandboxTutorialScreen.
            var gui = (vxGuiManager)typeof(TScreen).GetField("GUIManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            host.Click(gui.Items.OfType<vxButton>().Single(b => b.Text == text));
        }

        /// <summary>
        /// Polls at most 120 times, calling host.Frames(1) between checks, then asserts the screen
        /// is gone, so a screen that lingers longer fails instead of hanging the test.
        /// </summary>
        static void WaitGone<T>(GameHost host) where T : vxGameBaseScreen
        {
            for (int i = 0; i < 120 && host.Screen<T>() != null; i++)
                host.Frames(1);
            Assert.Null(host.Screen<T>());
        }

        /// <summary>
        /// Starts the level with this number through vxLoadingScreen and blocks until the new
        /// LevelPlayable is on the stack.
        /// </summary>
        static LevelPlayable Play(GameHost host, int level)
        {
            vxLoadingScreen.Load(host.Engine, true, PlayerIndex.One, new LevelPlayable(level));
            return host.WaitFor<LevelPlayable>();
        }

        // Steps a tutorial forward page by page until it closes; returns the number of pages seen.
        static int StepToEnd(GameHost host, int pages)
        {
            // seen counts button presses; the check seen <= pages caps the loop at pages + 1
            // passes even if the page never goes away.
            int seen = 0;
            for (LevelTutorialBaseScreen page; (page = host.Screen<LevelTutorialBaseScreen>()) != null && seen <= pages; seen++)
            {
                // Each page must show the slide whose index equals the presses so far and must sit
                // on top of the stack, so a Next that skips a slide or leaves another screen above
                // fails here.
                Assert.Equal(seen, page.SlideIndex);
                Assert.Same(page, host.Engine.GetScreens().Last());
                // For 17 pages: Next is pressed on slides 0 to 15 and Close on slide 16, then no
                // page remains and 17 is returned.
                Press<LevelTutorialBaseScreen>(host, page, seen == pages - 1 ? "Close" : "Next");
                if (seen == pages - 1)
                    WaitGone<LevelTutorialBaseScreen>(host);
            }
            return seen;
        }

        [Fact]
        public void PauseResumesOpensItsEntriesAndExitsToTheTitle()
        {
            GameHost.Run(host =>
            {
                // Level 11 is what makes the level select open on the chapter titled "Chapter 2"
                // below.
                LevelPlayable level = Play(host, 11);
                level.ShowPauseScreen();
                var pause = host.WaitFor<PauseScreen>();
                Assert.Equal(new[] { "Resume", "Level Select", "Tutorials", "Settings", "Exit" }, Texts(pause));

                Pick(host, pause, "Resume");
                WaitGone<PauseScreen>(host);
                // Resume must uncover the same level instance, not a freshly loaded one.
                Assert.Same(level, host.Engine.GetScreens().Last());

                level.ShowPauseScreen();
                pause = host.WaitFor<PauseScreen>();
                Pick(host, pause, "Tutorials");
                Pick(host, host.WaitFor<TutorialSelectScreen>(), "Back");
                WaitGone<TutorialSelectScreen>(host);
                // The same pause object is clicked again because the tutorial list and the
                // settings menu close back onto it.
                Pick(host, pause, "Settings");
                Pick(host, host.WaitFor<vxSettingsMenuScreen>(), "Back");
                WaitGone<vxSettingsMenuScreen>(host);

                // Level Select replaces the pause screen rather than stacking over it.
                Pick(host, pause, "Level Select");
                var chapter = host.WaitFor<LevelSelectScreen>();
                Assert.Equal("Chapter 2", chapter.MenuTitle);
                Assert.Null(host.Screen<PauseScreen>());
                // The chapter screen's buttons live in its private GUIManager; clicking its first
                // item brings back a pause screen and removes the level select.
                host.Click(((vxGuiManager)typeof(LevelSelectScreen).GetField("GUIManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chapter)).Items[0]);
                pause = host.WaitFor<PauseScreen>();
                Assert.Null(host.Screen<LevelSelectScreen>());

                Pick(host, pause, "Exit");
                // The confirmation box is a vxMessageBox whose OK button is reached through its
                // own GUIManager.
                var confirm = host.WaitFor<vxMessageBox>();
                Assert.Equal("Are you sure you want to exit?", confirm.message);
                Press<vxMessageBox>(host, confirm, "OK");
                // After OK the title menu returns with the LevelStart intro level behind it, and
                // the playable level is no longer on the stack.
                host.WaitFor<MainvxMenuBaseScreen>();
                Assert.NotNull(host.Screen<LevelStart>());
                Assert.Null(host.Screen<LevelPlayable>());
            });
        }

        [Fact]
        public void TutorialPagesStepForwardAndClose()
        {
            GameHost.Run(host =>
            {
                LevelPlayable level = Play(host, 1);
                // Level 1 opens the level tutorial by itself, with no click needed.
                host.WaitFor<LevelTutorialScreen>();
                Assert.Equal(17, StepToEnd(host, 17));
                // Closing the last page hands control back to the level on top of the stack.
                Assert.Same(level, host.Engine.GetScreens().Last());

                level.ShowPauseScreen();
                Pick(host, host.WaitFor<PauseScreen>(), "Tutorials");
                Pick(host, host.WaitFor<TutorialSelectScreen>(), "Sandbox Tutorial");
                var sandboxPage = host.WaitFor<SandboxTutorialScreen>();
                // Next followed by Back returns to slide 0, so StepToEnd's index check starts from
                // zero; the screen is fetched again before Back instead of reusing sandboxPage.
                Press<LevelTutorialBaseScreen>(host, sandboxPage, "Next");
                Press<LevelTutorialBaseScreen>(host, host.Screen<SandboxTutorialScreen>(), "Back");
                Assert.Equal(11, StepToEnd(host, 11));
                // A tutorial opened from the pause menu closes back to the pause screen, not to
                // the level.
                Assert.IsType<PauseScreen>(host.Engine.GetScreens().Last());
            });
        }

        [Fact]
        public void OptionsShowsTheCreditsAndBackReturns()
        {
            GameHost.Run(host =>
            {
                Pick(host, host.Screen<MainvxMenuBaseScreen>(), "Options");
                var settings = host.WaitFor<vxSettingsMenuScreen>();
                // Credit must be the second-to-last entry of the settings menu.
                Assert.Equal("Credit", Texts(settings)[Texts(settings).Length - 2]);

                Pick(host, settings, "Credit");
                var credits = host.WaitFor<CreditsScreen>();
                var tabs = credits.InternalvxGUIManager.Items.OfType<vxTabControl>().Single();
                Assert.Equal(new[] { "Studio Nimbus", "Libraries", "Textures", "Sound" }, tabs.Pages.Select(p => p.Text).ToArray());
                // The fourth tab holds a single scroll panel whose items are the sound credits.
                var sounds = (vxScrollPanel)tabs.Pages[3].Items.Single();
                Assert.Contains(sounds.Items, i => i.Text == "Track 1 - School of Quirks");

                // Closing the credits does what its cancel handler says: the level properties dialog comes up.
                host.Click(credits.CancelButton);
                var properties = host.WaitFor<EditorLevelPropertiesDialog>();
                WaitGone<CreditsScreen>(host);
                host.Click(properties.CancelButton);
                WaitGone<EditorLevelPropertiesDialog>(host);

                // The settings screen found earlier is still open beneath and is used again.
                Pick(host, settings, "Back");
                WaitGone<vxSettingsMenuScreen>(host);
                Assert.IsType<MainvxMenuBaseScreen>(host.Engine.GetScreens().Last());
            });
        }

        // The sandbox tutorial shows on the first visit only, and the profile on disk keeps that it was seen.
        [Fact]
        public void SandboxTutorialShowsOnlyOnTheFirstVisit()
        {
            GameHost.Run(host =>
            {
                // Forces the flag on in memory so the tutorial shows whatever earlier runs left in
                // the profile.
                host.Game.CrtnProfile.CrtnLevelProfile.ShowSandboxTutorial = true;
                Pick(host, host.Screen<MainvxMenuBaseScreen>(), "Sandbox");
                host.WaitFor<SandboxTutorialScreen>();
                // A separate profile loaded from disk proves the cleared flag was saved when the
                // tutorial opened, not just changed in memory.
                var saved = new CrtnProfile(host.Engine);
                saved.Load();
                Assert.False(saved.CrtnLevelProfile.ShowSandboxTutorial);

                host.BackToTitle();
                Pick(host, host.Screen<MainvxMenuBaseScreen>(), "Sandbox");
                // Polls up to 300 times for a level in editor mode, then lets 30 more frames pass
                // so a late tutorial would have time to appear before asserting it did not.
                for (int i = 0; i < 300 && !host.Engine.GetScreens().OfType<LevelBase>().Any(l => l.GamePlayType == GamePlayType.Editor); i++)
                    host.Frames(1);
                host.Frames(30);
                Assert.Same(host.Engine.Current2DSceneBase, host.Engine.GetScreens().Last());
                Assert.Null(host.Screen<SandboxTutorialScreen>());
            });
        }

        // Level 1 opens with the level tutorial, other levels do not.
        [Fact]
        public void OnlyLevelOneStartsWithTheTutorial()
        {
            GameHost.Run(host =>
            {
                Play(host, 2);
                // 30 frames give a tutorial time to show before the check that none is on the
                // stack.
                host.Frames(30);
                Assert.Null(host.Screen<LevelTutorialBaseScreen>());
            });
        }
    }
}
