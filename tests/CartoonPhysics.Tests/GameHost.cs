using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Weldebex.App.CartoonPhysics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Screens.Async;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CartoonPhysics.Tests
{
    // The game keeps global state, so one game serves all tests of this process, as MainActivity creates it,
    // in a fresh user folder, on one thread of its own; each test runs its body there, frame by frame.
    public sealed class GameHost
    {
        /// <summary>
        /// A new folder for each process, so saves and profiles from earlier runs are never seen.
        /// </summary>
        public static readonly string UserFolder = Path.Combine(Path.GetTempPath(), "crtn-tests-" + Guid.NewGuid().ToString("N"));
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static GameHost instance;

        public readonly CartoonSandboxGame Game;

        GameHost()
        {
            // Set before the game is created, because the fresh user folder has to be in place
            // when the game starts.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", UserFolder);
            Game = new CartoonSandboxGame();
            // One frame runs before any test body uses the game.
            Frames(1);
        }

        static GameHost()
        {
            // A single consumer thread, so every test body and frame runs on it one after another.
            // It is a background thread, so it does not keep the process alive after the tests.
            var thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true };
            thread.Start();
        }

        // Runs a test body on the game's thread, starting from the title: the intro level and the main menu.
        public static void Run(Action<GameHost> body)
        {
            // The exception is captured on the game thread and rethrown on the test's thread with
            // its original stack trace.
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        // The game is created lazily, on the game thread, by the first test to
                        // run.
                        if (instance == null)
                            instance = new GameHost();
                        instance.BackToTitle();
                        body(instance);
                    }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    // Set whether or not the body failed; otherwise the test thread would wait
                    // forever.
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        public vxEngine Engine { get { return Game.Engine; } }

        public void BackToTitle()
        {
            // Reloads only when the main menu is missing or the stack is not just the two title
            // screens, the intro level and the menu.
            if (Screen<MainvxMenuBaseScreen>() == null || Engine.GetScreens().Length != 2)
                vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelStart(), new MainvxMenuBaseScreen());
            WaitFor<MainvxMenuBaseScreen>();
            // Frames for the title to settle before the body starts.
            Frames(30);
        }

        // One game update a frame: with IsFixedTimeStep, RunOneFrame runs an update for every 1/60 s that has passed,
        // so the time since the last frame is forgotten first.
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.ResetElapsedTime();
                Game.RunOneFrame();
            }
        }

        // Runs frames until the condition holds, at most maxFrames of them; returns whether it came to hold.
        public bool Until(Func<bool> condition, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Frames(1);
            // Checked once more, so a condition that comes true on the last frame still counts.
            return condition();
        }

        // The editor's test button, then the Run button: the simulation starts as the user starts it in the sandbox.
        public void TestAndRun(LevelBase level)
        {
            Click(level.toolbar.ToolbarItems[EditorTests.TestLevel]);
            // The private field _toggleSimBtn is read by reflection, so a rename breaks this at
            // run time.
            Click((vxGUIBaseItem)typeof(LevelBase).GetField("_toggleSimBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level));
            Assert.Equal(SimulationStatus.Running, level.SimulationStatus);
        }

        public T Screen<T>() where T : vxGameBaseScreen
        {
            // The last match in GetScreens order, or null if there is none.
            return Engine.GetScreens().OfType<T>().LastOrDefault();
        }

        // Runs frames until the screen is there and has come in.
        public T WaitFor<T>(int maxFrames = 300) where T : vxGameBaseScreen
        {
            for (int i = 0; i < maxFrames && Screen<T>() == null; i++)
                Frames(1);
            T screen = Screen<T>();
            Assert.NotNull(screen);
            Frames(20);
            return screen;
        }

        // The main menu's Sandbox entry: the empty editor level, its first-visit tutorial closed.
        public LevelBase OpenSandbox()
        {
            Click(Screen<MainvxMenuBaseScreen>().MenuEntries.First(e => e.Text == "Sandbox"));
            // A LevelBase that is not the editor's does not end the wait; the wait lasts at most
            // 300 frames.
            for (int i = 0; i < 300 && Screen<LevelBase>()?.GamePlayType != GamePlayType.Editor; i++)
                Frames(1);
            Frames(5);
            // The tutorial shows only on a first visit, so it may be absent.
            Screen<SandboxTutorialScreen>()?.ExitScreen();
            Frames(20);
            return Screen<LevelBase>();
        }

        // A click on a GUI item, as the engine raises it after a press and release inside the item.
        public void Click(vxGUIBaseItem item)
        {
            // OnClicked is raised directly, with no press or release simulated; three frames
            // follow before the caller checks the result.
            item.OnClicked();
            Frames(3);
        }
    }
}
