/*
 * Checks start-up twice: in process through GameHost, where the main menu sits over a running
 * intro level whose file name starts with "Intro", and as a separate dotnet process whose window
 * is driven with the xdotool command-line tool. The process test reads the child's standard output
 * line by line to learn when the intro level has loaded, gives it its own XDG_DATA_HOME folder,
 * and kills it in a finally block if an assertion fails before it exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Weldebex.App.CartoonPhysics;
using Xunit;

namespace CartoonPhysics.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainMenuOverARunningIntroLevel()
        {
            GameHost.Run(host =>
            {
                var menu = host.WaitFor<MainvxMenuBaseScreen>();
                var intro = host.WaitFor<LevelStart>();
                Assert.Equal(SimulationStatus.Running, intro.SimulationStatus);
                Assert.StartsWith("Intro", intro.FileName);
                Assert.Equal(new[] { "Play Game", "Sandbox", "Options", "Exit" }, menu.MenuEntries.Select(e => e.Text).ToArray());
            });
        }

        // The program as Android starts it, driven by the user's mouse and keyboard: Exit asks first,
        // Escape (Cancel) keeps it running, Enter (OK) ends it.
        [Fact]
        public void ExitAsksFirstThenEndsTheProgram()
        {
            // RedirectStandardOutput requires UseShellExecute = false.
            var start = new ProcessStartInfo("dotnet", "AndroidHost.dll") { WorkingDirectory = AppContext.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true };
            // The "-process" suffix keeps the child's user data apart from GameHost.UserFolder.
            start.Environment["XDG_DATA_HOME"] = GameHost.UserFolder + "-process";
            using (Process game = Process.Start(start))
            {
                // the intro level behind the main menu says when it has loaded; the menu comes in with it
                var introLoaded = new ManualResetEventSlim();
                // e.Data is null once the output stream closes, hence the null check.
                game.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("Finished Loading File")) introLoaded.Set(); };
                game.BeginOutputReadLine();
                try
                {
                    Assert.True(introLoaded.Wait(60000), "the intro level loads");
                    // --sync makes xdotool wait until a window with this title exists.
                    Xdotool("search --sync --name \"The Chaotic Workshop\"");
                    Thread.Sleep(1000);
                    Xdotool("mousemove 0 0");
                    // %1 is the first window the search found; the click point is relative to that
                    // window.
                    Xdotool("search --name \"The Chaotic Workshop\" mousemove --window %1 689 551 click 1");
                    Xdotool("key Escape");
                    // Still running after 2 seconds means Escape cancelled the exit.
                    Assert.False(game.WaitForExit(2000));

                    Xdotool("key Escape");
                    Xdotool("key Return");
                    // The process must end within 10 seconds with exit code 0.
                    Assert.True(game.WaitForExit(10000));
                    Assert.Equal(0, game.ExitCode);
                }
                finally
                {
                    if (!game.HasExited)
                        game.Kill();
                }
            }
        }

        static void Xdotool(string args)
        {
            // Runs one xdotool command and waits for it, then sleeps 500 ms so the game can react
            // before the next command.
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                p.WaitForExit();
            Thread.Sleep(500);
        }
    }
}
