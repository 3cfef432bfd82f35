/*
 * Runs the debug console's level commands inside a GameHost and checks what they leave under the
 * engine's sandbox path and on the screen stack. Each command goes through Enter as one typed
 * line. PlayAndDump is the shared setup for the dump and pack tests: it clears the dump folder,
 * loads level 2 through the loading screen, runs lvldump and returns the types of the level's
 * saved items. The lvlpack test depends on that dump being in place, since it packs what lvldump
 * wrote.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.App.CartoonPhysics;
using Weldebex.App.CartoonPhysics.Serialization;
using Weldebex.Lib.Vrtc.Screens.Async;
using Xunit;

namespace CartoonPhysics.Tests
{
    // The debug console's level commands (registered in CartoonSandboxGame.LoadContent), each run as the
    // console runs a typed line: the command's name and its arguments.
    public class ConsoleTests
    {
        static void Enter(GameHost host, string line)
        {
            // ExecuteCommand parses the whole line, so its first word picks the command and the
            // remaining words are that command's arguments.
            host.Engine.DebugSystem.DebugCommandUI.ExecuteCommand(line);
        }

        static string Sandbox(GameHost host, string name)
        {
            return Path.Combine(host.Engine.PathToSandbox, name);
        }

        // Plays level 2 (as the level select opens it) and dumps it; returns the types of its saved items.
        static ItemTypes[] PlayAndDump(GameHost host)
        {
            // Clearing the folder first means any file found afterwards was written by this run,
            // not left behind by an earlier one.
            if (Directory.Exists(Sandbox(host, "dump")))
                Directory.Delete(Sandbox(host, "dump"), true);
            vxLoadingScreen.Load(host.Engine, true, PlayerIndex.One, new LevelPlayable(2));
            LevelPlayable level = host.WaitFor<LevelPlayable>();
            Enter(host, "lvldump");
            // The file checks in the callers only pass if lvldump has written everything within
            // these 60 frames.
            host.Frames(60);
            // Only items with SaveEntity set are kept, so this list can be compared with the items
            // read back from level.xml or from the packed sbx.
            return level.List_ItemBase.Where(i => i.SaveEntity).Select(i => i.ItemType).ToArray();
        }

        [Fact]
        public void LvlrefSavesEachLevelsStartAndSuccessShotsInTurnThenReturnsToTheTitle()
        {
            GameHost.Run(host =>
            {
                string folder = Sandbox(host, "lvlref");
                // The folder is cleared so that the existence check on the last shot cannot be
                // satisfied by an older run.
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
                // For the range 1 to 2, level02_Success is the last shot written, so it existing
                // while the main menu is back marks the end of the whole run.
                string last = Path.Combine(folder, "level02_Success.png");

                Enter(host, "lvlref 1 2");
                // well short of the generator's one-minute wait for a solution that never succeeds
                for (int i = 0; i < 3000 && !(File.Exists(last) && host.Screen<MainvxMenuBaseScreen>() != null); i++)
                    host.Frames(1);

                Assert.NotNull(host.Screen<MainvxMenuBaseScreen>());
                // OpenRead throws if a shot is missing, so this also checks that all four were
                // written, and each must be as wide as the back buffer.
                foreach (string shot in new[] { "level01_Start", "level01_Success", "level02_Start", "level02_Success" })
                    using (FileStream stream = File.OpenRead(Path.Combine(folder, shot + ".png")))
                        Assert.Equal(host.Engine.GraphicsDevice.PresentationParameters.BackBufferWidth,
                            Texture2D.FromStream(host.Engine.GraphicsDevice, stream).Width);
                // The two level 1 shots must not be byte-identical, so the success shot is a
                // different image from the start shot.
                Assert.NotEqual(File.ReadAllBytes(Path.Combine(folder, "level01_Start.png")),
                    File.ReadAllBytes(Path.Combine(folder, "level01_Success.png")));
            });
        }

        [Fact]
        public void LvlrefWithOneArgumentFallsBackToStartAtLevelOne()
        {
            GameHost.Run(host =>
            {
                // A single argument is not taken as a range; the generator is expected to start at
                // level 1 instead.
                Enter(host, "lvlref 3");
                LevelContentGen generator = host.WaitFor<LevelContentGen>();
                Assert.Equal(1, generator.LevelNumber);
                Assert.Equal("Tennis Ball Drop", generator.LevelFile.Title);
            });
        }

        [Fact]
        public void LvldumpWritesTheCurrentLevelsFilesIntoDump()
        {
            GameHost.Run(host =>
            {
                ItemTypes[] items = PlayAndDump(host);

                foreach (string file in new[] { "level.xml", "img.png", "soln.png", "tumbnail.png", "fileinfo.xml" })
                    Assert.True(File.Exists(Path.Combine(Sandbox(host, "dump"), file)), file);
                CartoonPhysicsLevelFile level;
                using (StreamReader reader = File.OpenText(Path.Combine(Sandbox(host, "dump"), "level.xml")))
                    level = (CartoonPhysicsLevelFile)new XmlSerializer(typeof(CartoonPhysicsLevelFile)).Deserialize(reader);
                Assert.Equal(items, level.item.Select(i => i.ItemType));
                Assert.Equal("Bowling Ball Drop", level.Title);
                // This path is the sandbox root, not dump: lvldump on its own must not write a
                // packed level02.sbx there.
                Assert.False(File.Exists(Sandbox(host, "level02.sbx")));
            });
        }

        [Fact]
        public void LvlpackPacksDumpIntoAnSbxThatOpensInTheEditor()
        {
            GameHost.Run(host =>
            {
                ItemTypes[] items = PlayAndDump(host);
                Enter(host, "lvlpack");
                // lvlpack writes the packed file inside dump, named after the dumped level as
                // level02.
                string packed = Path.Combine(Sandbox(host, "dump"), "level02.sbx");
                Assert.True(File.Exists(packed));

                // put where Open lists sandbox files, and opened as Open opens the chosen one
                string copy = Sandbox(host, "packed-level02.sbx");
                // Overwrite is true, so a copy left by an earlier failed run does not make Copy
                // throw.
                File.Copy(packed, copy, true);
                var opened = new LevelBase(copy, GamePlayType.Editor);
                vxLoadingScreen.Load(host.Engine, true, PlayerIndex.One, opened);
                // Waits up to 300 frames for the loading screen to put the opened level on the
                // stack; the 20 frames after that pass before its items are compared.
                for (int i = 0; i < 300 && !host.Engine.GetScreens().Contains(opened); i++)
                    host.Frames(1);
                host.Frames(20);
                // The copy is deleted before the asserts, so a failing assert still leaves no
                // extra file in the sandbox.
                File.Delete(copy);

                Assert.Equal(items, opened.List_ItemBase.Where(i => i.SaveEntity).Select(i => i.ItemType));
                Assert.Equal("Bowling Ball Drop", opened.LevelFile.Title);
            });
        }
    }
}
