/*
 * Tests the sandbox editor by opening it through GameHost and driving it mostly as a user would,
 * clicking toolbar items, toolbox buttons and dialog buttons, then checking the level's items, its
 * command history, its settings and the files it writes. Placement skips the actual mouse click:
 * Place arms the toolbox and then adds the cmdOnNewItem command that the click would add, so
 * positions are exact. Select marks an item as a click would, and it has to be called before any
 * toolbar action that works on the selected item. Message boxes and dialogs keep their buttons in
 * non-public fields, which the helpers read by reflection. host.Frames advances the game, so
 * commands and screen changes take effect before the asserts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Weldebex.App.CartoonPhysics;
using Weldebex.App.CartoonPhysics.GUI.Controls;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Xunit;

namespace CartoonPhysics.Tests
{
    // The sandbox editor as the main menu's Sandbox entry opens it, driven through its toolbar, toolbox and dialogs.
    public class EditorTests
    {
        // The editor toolbar, in the order LevelBase lays it out.
        internal const int New = 0, Open = 1, SaveAs = 3, Undo = 5, Redo = 6, TestLevel = 8, Settings = 9, Toolbox = 11, Snap = 15, Mirror = 16, Lock = 17, Trash = 18;

        static vxGUIBaseItem Tool(LevelBase level, int index) { return level.toolbar.ToolbarItems[index]; }

        static EightBitSandBoxButton ToolboxButton(LevelBase level, ItemTypes type)
        {
            // The toolbox is taken to be the first scroll panel holding any EightBitSandBoxButton.
            // First throws if no such panel exists or if the type has no button in it.
            var panel = level.GUIManager.Items.OfType<vxScrollPanel>().First(p => p.Items.OfType<EightBitSandBoxButton>().Any());
            return panel.Items.OfType<EightBitSandBoxButton>().First(b => b.ItemType == type);
        }

        // Picks an item in the toolbox, then places it where the user clicks (the command HandleCursor adds on that click).
        static ItemBase Place(GameHost host, LevelBase level, ItemTypes type, Vector2 position)
        {
            host.Click(Tool(level, Toolbox));
            host.Click(ToolboxButton(level, type));
            // After a pick, the level is waiting for a placement click and has already closed the
            // toolbox.
            Assert.True(level.AddItemOnNextClick);
            Assert.Equal(ToolboxStatus.Closed, level.ToolboxStatus);
            // Adding the command directly puts the item at this exact world position instead of a
            // position converted from the cursor; the flag is then cleared, as the click would
            // clear it.
            level.CommandManager.Add(new cmdOnNewItem(host.Engine, level.NewItemKey, position));
            level.AddItemOnNextClick = false;
            host.Frames(2);
            // The item that was just placed is taken to be the last one in the list.
            return level.List_ItemBase.Last();
        }

        // Selects an item as a click on it does.
        static void Select(LevelBase level, ItemBase item)
        {
            // Every item is unselected first, so that only the given item ends up selected.
            foreach (ItemBase i in level.List_ItemBase)
                i.ItemSelectionState = ItemSelectionState.UnSelected;
            level.SelectedItem = item;
            level.OnItemSelected();
        }

        static void ClickMessageBoxButton(GameHost host, vxMessageBox box, string text)
        {
            // GUIManager is a non-public field of vxMessageBox. If it is renamed, GetField returns
            // null and GetValue throws a NullReferenceException.
            var gui = (vxGuiManager)typeof(vxMessageBox).GetField("GUIManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            // The text must match exactly, including case and the apostrophe in "Don't Save".
            host.Click(gui.Items.OfType<vxButton>().First(b => b.Text == text));
        }

        [Fact]
        public void PlaceMoveUndoRedoInTheSandbox()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                Assert.Equal(SimulationStatus.Editing, level.SimulationStatus);
                Assert.Empty(level.List_ItemBase);

                ItemBase ball = Place(host, level, ItemTypes.Ball_BowlingBall, new Vector2(64, -64));
                Assert.Equal(ItemTypes.Ball_BowlingBall, ball.ItemType);
                Assert.Equal(new Vector2(64, -64), ball.Position);

                // a drag: press on the item, the body follows the cursor, release
                Select(level, ball);
                // The press is made at the body's own position, so it lands on the ball.
                level.OnNewMainInputDown(ball.PhysicsBody.Position);
                // Setting Position stands in for the cursor moving during the drag; the release
                // then records the move, which the first undo below reverses.
                ball.Position = new Vector2(256, 128);
                level.OnNewMainInputUp();
                host.Frames(2);
                // The position is compared as text rounded to two decimals, so small float error
                // from the body's position does not fail the test.
                Assert.Equal("256.00, 128.00", FormatPosition(ball));

                // The first undo reverses the move and the second reverses the placement. Two
                // redos apply both again, and CanRedo being false shows the history held only
                // those two commands.
                host.Click(Tool(level, Undo));
                Assert.Equal(new Vector2(64, -64), ball.Position);
                host.Click(Tool(level, Undo));
                Assert.Empty(level.List_ItemBase);
                host.Click(Tool(level, Redo));
                host.Click(Tool(level, Redo));
                // The item is read from the list again instead of reusing the ball reference, and
                // Single also shows that redo did not add a duplicate.
                ItemBase again = Assert.Single(level.List_ItemBase);
                Assert.Equal(ItemTypes.Ball_BowlingBall, again.ItemType);
                Assert.Equal(new Vector2(256, 128), again.Position);
                Assert.False(level.CommandManager.CanRedo);
            });
        }

        [Fact]
        public void LockKeepsTheSelectedItemInPlaceUntilUnlocked()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                ItemBase crate = Place(host, level, ItemTypes.Crate_Metal, new Vector2(0, 0));
                host.Click(Tool(level, Lock));
                Assert.False(crate.IsLocked, "Lock with nothing selected does nothing");
                Select(level, crate);
                host.Click(Tool(level, Lock));
                Assert.True(crate.IsLocked);
                // Pressing on a locked item leaves its body Static, so it does not follow the
                // cursor.
                level.OnNewMainInputDown(crate.PhysicsBody.Position);
                host.Frames(2);
                Assert.Equal(Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static, crate.PhysicsBody.BodyType);
                host.Click(Tool(level, Lock));
                Assert.False(crate.IsLocked);
            });
        }

        static string FormatPosition(ItemBase item)
        {
            // Formats X and Y with two decimals each, joined by a comma and a space, as in
            // "256.00, 128.00".
            return string.Format("{0:0.00}, {1:0.00}", item.Position.X, item.Position.Y);
        }

        [Fact]
        public void LevelSettingsRenameTheLevelAndSetTheAllowedItems()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                host.Click(Tool(level, Settings));
                var settings = host.WaitFor<EditorLevelPropertiesDialog>();

                // Buttons in the settings dialog are found by their text in its
                // InternalvxGUIManager.
                host.Click(settings.InternalvxGUIManager.Items.OfType<vxButton>().First(b => b.Text == "Rename"));
                var name = host.WaitFor<vxMessageBoxSaveAs>();
                // The text is set directly on the textbox, with no typing.
                name.Textbox.Text = "Ramp Test";
                ClickMessageBoxButton(host, name, "OK");
                Assert.Equal("Ramp Test", level.LevelFile.Title);
                // Rename updates both the level file's title and the title shown in the editor.
                Assert.Equal("Ramp Test", level.LevelTitle.Text);

                host.Click(settings.InternalvxGUIManager.Items.OfType<vxButton>().First(b => b.Text == "Allowed Items"));
                var items = host.WaitFor<LevelItemPropertiesDialog>();
                // ScrollPanel is a non-public field of the dialog and is read by reflection.
                var rows = ((vxScrollPanel)typeof(LevelItemPropertiesDialog).GetField("ScrollPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(items)).Items;
                // There is one row per registered item type except Item_None, in the register's
                // key order.
                Assert.Equal(level.ItemRegister.Keys.Where(k => k != ItemTypes.Item_None), rows.OfType<LevelPropertiesDialogItem>().Select(r => r.ItemType));
                var buttons = items.InternalvxGUIManager.Items.OfType<vxButton>().ToList();
                host.Click(buttons.First(b => b.Text == "Zero All"));
                // Values is not filtered here, so Zero All and Max All must also set Item_None's
                // entry, to 0 and to 99.
                Assert.All(level.ItemRegister.Values, s => Assert.Equal(0, s.TotalAllowed));
                host.Click(buttons.First(b => b.Text == "Max All"));
                Assert.All(level.ItemRegister.Values, s => Assert.Equal(99, s.TotalAllowed));
                host.Click(items.OKButton);
                host.Frames(30);
                // After OK and 30 frames, the dialog is gone from the screen stack.
                Assert.Null(host.Screen<LevelItemPropertiesDialog>());
            });
        }

        // A success zone asking for a bowling ball, a ball above it: testing the level runs until the criterion is met.
        [Fact]
        public void ACriterionIsMetWhenTheLevelIsTested()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                var zone = (LevelCriteriaEntity)Place(host, level, ItemTypes.LevelCriteriaEntity, new Vector2(0, 192));
                ItemBase ball = Place(host, level, ItemTypes.Ball_BowlingBall, new Vector2(0, 0));

                AddCriterion(host, level, zone, ItemTypes.Ball_BowlingBall);
                // Two items means AddCriterion's pick from the toolbox did not place a third item.
                Assert.Equal(2, level.List_ItemBase.Count);

                host.Click(Tool(level, TestLevel));
                // TestLevel leaves the level Stopped with its items locked; the simulation only
                // runs after ToggleSimulation.
                Assert.Equal(SimulationStatus.Stopped, level.SimulationStatus);
                Assert.True(ball.IsLocked);
                level.ToggleSimulation();
                Assert.Equal(SimulationStatus.Running, level.SimulationStatus);

                vxMessageBox done = null;
                // Polls for up to 300 frames for a box whose title is exactly "Sucess!", spelled
                // as the level spells it.
                for (int i = 0; i < 300 && done == null; i++)
                {
                    host.Frames(1);
                    done = host.Engine.GetScreens().OfType<vxMessageBox>().FirstOrDefault(m => m.Title == "Sucess!");
                }
                Assert.NotNull(done);
                Assert.True(zone.EntityCriteriaMet);
                host.Frames(20);
                ClickMessageBoxButton(host, done, "OK");
                // Closing the success box ends the test run: the level is back to Editing, and the
                // ball is back at its placed position and unlocked.
                Assert.Equal(SimulationStatus.Editing, level.SimulationStatus);
                Assert.Equal(new Vector2(0, 0), ball.Position);
                Assert.False(ball.IsLocked);
            });
        }

        // A failure zone met while testing: the failure dialog, and the editor ends the test.
        [Fact]
        public void AFailureCriterionEndsTheTest()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                var zone = (LevelCriteriaEntity)Place(host, level, ItemTypes.FailureCriteriaEntity, new Vector2(0, 192));
                ItemBase ball = Place(host, level, ItemTypes.Ball_Baseball, new Vector2(0, 0));
                // The crate sits at the zone's own position, and it is broken once the run starts.
                ItemBase crate = Place(host, level, ItemTypes.Crate_Wooden, new Vector2(0, 192));
                AddCriterion(host, level, zone, ItemTypes.Ball_Baseball);
                host.Click(Tool(level, TestLevel));
                level.ToggleSimulation();
                // the broken crate's pieces that fall through the zone are no items: the zone passes them by
                crate.BreakItem();
                for (int i = 0; i < 300 && host.Screen<FailureDialog>() == null; i++)
                    host.Frames(1);
                Assert.NotNull(host.Screen<FailureDialog>());
                // By the time the failure dialog shows, the editor has already returned to Editing
                // and reset the ball, and no success box was raised.
                Assert.Equal(SimulationStatus.Editing, level.SimulationStatus);
                Assert.Equal(new Vector2(0, 0), ball.Position);
                Assert.Null(host.Engine.GetScreens().OfType<vxMessageBox>().FirstOrDefault(m => m.Title == "Sucess!"));
                // The dialog is closed here because nothing else closes it.
                host.Screen<FailureDialog>().ExitScreen();
            });
        }

        // Add New Criteria in the zone's properties, then its item button and the item picked in the toolbox.
        static void AddCriterion(GameHost host, LevelBase level, LevelCriteriaEntity zone, ItemTypes type)
        {
            Select(level, zone);
            host.Click(zone.addCriteriaGuiItem.Button);
            // Add New Criteria appends a criterion with no item (Item_None), which is why Last is
            // the new one.
            LevelCriteria criterion = zone.CriteriaList.Last();
            Assert.Equal(ItemTypes.Item_None, criterion.ItemType);
            // guiTriggerType is a non-public field of the criterion's row. Clicking it opens the
            // toolbox for picking the criterion's item.
            var pick = (vxGUIBaseItem)typeof(CriteriaScrollBarGuiItem).GetField("guiTriggerType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(criterion.ScrollBarItem);
            host.Click(pick);
            Assert.Equal(ToolboxStatus.Open, level.ToolboxStatus);
            host.Click(ToolboxButton(level, type));
            // In this mode a toolbox button sets the criterion's item instead of arming a
            // placement, so AddItemOnNextClick stays false.
            Assert.Equal(type, criterion.ItemType);
            Assert.False(level.AddItemOnNextClick);
        }

        [Fact]
        public void SaveThenOpenGivesTheSameItems()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                Place(host, level, ItemTypes.Cnstrctn_Plank_Wood128, new Vector2(-128, 64));
                ItemBase ball = Place(host, level, ItemTypes.Ball_TennisBall, new Vector2(96, -32));
                Select(level, ball);
                // Mirror flips the selected ball's ItemDirection, so direction is part of what the
                // save and reopen must keep.
                host.Click(Tool(level, Mirror));
                var zone = (LevelCriteriaEntity)Place(host, level, ItemTypes.LevelCriteriaEntity, new Vector2(0, 200));
                AddCriterion(host, level, zone, ItemTypes.Ball_TennisBall);
                // This snapshot of type, position and direction is kept in list order, and the
                // reopened level must list its items in that same order.
                var saved = level.List_ItemBase.Select(i => (i.ItemType, i.Position, i.ItemDirection)).ToList();

                host.Click(Tool(level, SaveAs));
                var saveAs = host.WaitFor<vxMessageBoxSaveAs>();
                saveAs.Textbox.Text = "editor-test";
                ClickMessageBoxButton(host, saveAs, "OK");
                // 80 frames are allowed for the save to write the sbx before its existence is
                // checked.
                host.Frames(80);
                string file = Path.Combine(host.Engine.PathToSandbox, "editor-test.sbx");
                Assert.True(File.Exists(file));

                host.Click(Tool(level, Open));
                var dialog = host.WaitFor<vxOpenFileDialog>();
                // Single requires exactly one list entry for the saved file, and that entry must
                // carry a ButtonImage.
                var entry = dialog.ScrollPanel.Items.OfType<FileDialogItem>().Single(f => f.FilePath == file);
                Assert.NotNull(entry.ButtonImage);
                host.Click(entry);
                host.Click(dialog.OKButton);
                // Opening a file while a level is open first asks about saving; "Don't Save" goes
                // straight on to the load.
                var ask = host.WaitFor<vxMessageBoxSaveBeforeQuit>();
                ClickMessageBoxButton(host, ask, "Don't Save");

                LevelBase opened = null;
                // Polls until the top LevelBase is a different object from the old editor, for at
                // most 300 frames.
                for (int i = 0; i < 300 && (opened == null || opened == level); i++)
                {
                    host.Frames(1);
                    opened = host.Screen<LevelBase>();
                }
                host.Frames(20);
                Assert.Equal("editor-test", opened.FileName);
                Assert.Equal(saved, opened.List_ItemBase.Select(i => (i.ItemType, i.Position, i.ItemDirection)).ToList());
                var criterion = Assert.Single(opened.LevelCriteriaList.Single().CriteriaList);
                Assert.Equal(ItemTypes.Ball_TennisBall, criterion.ItemType);
            });
        }

        // New asks first: Cancel keeps the level, OK starts an empty one.
        [Fact]
        public void NewAsksBeforeStartingAnEmptyLevel()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                Place(host, level, ItemTypes.Crate_Wooden, new Vector2(0, 0));
                host.Click(Tool(level, New));
                // Cancel on the New prompt must leave the same level instance in place, still
                // holding its one item.
                ClickMessageBoxButton(host, host.WaitFor<vxMessageBox>(), "Cancel");
                host.Frames(30);
                Assert.Same(level, host.Screen<LevelBase>());
                Assert.Single(level.List_ItemBase);

                host.Click(Tool(level, New));
                ClickMessageBoxButton(host, host.WaitFor<vxMessageBox>(), "OK");
                LevelBase fresh = null;
                for (int i = 0; i < 300 && (fresh == null || fresh == level); i++)
                {
                    host.Frames(1);
                    fresh = host.Screen<LevelBase>();
                }
                // OK replaces the editor with a new LevelBase instance that has no items.
                Assert.NotSame(level, fresh);
                Assert.Empty(fresh.List_ItemBase);
            });
        }

        // Trash deletes the selected item through a command: undo brings it back as it was, redo deletes it again.
        [Fact]
        public void DeleteUndoesWithRotationAndDirection()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                ItemBase plank = Place(host, level, ItemTypes.Cnstrctn_Plank_Wood96, new Vector2(32, 32));
                // The rotation from 0 to PiOver2 goes through the command history, so undo treats
                // it like a user's rotation.
                level.CommandManager.Add(new cmdOnItemRotate(host.Engine, plank.ID, 0, MathHelper.PiOver2));
                Select(level, plank);
                host.Click(Tool(level, Mirror));
                host.Click(Tool(level, Trash));
                Assert.Empty(level.List_ItemBase);

                // The first undo reverses Trash, bringing the plank back with its position,
                // rotation and mirrored direction. The second undo reverses the rotation, not the
                // mirror, which shows Mirror adds no command. Two redos then apply the rotation
                // and Trash again.
                host.Click(Tool(level, Undo));
                ItemBase back = Assert.Single(level.List_ItemBase);
                Assert.Equal(new Vector2(32, 32), back.Position);
                // The rotation is compared to 4 decimal places because it is a float angle.
                Assert.Equal(MathHelper.PiOver2, back.Rotation, 4);
                Assert.Equal(ItemDirection.Left, back.ItemDirection);
                host.Click(Tool(level, Undo));
                Assert.Equal(0, back.Rotation, 4);
                host.Click(Tool(level, Redo));
                host.Click(Tool(level, Redo));
                Assert.Empty(level.List_ItemBase);
            });
        }

        // Snap on: a selected item is held on the quarter-metre grid while editing; snap off leaves it.
        [Fact]
        public void SnapRoundsTheSelectedItemToTheGrid()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                ItemBase crate = Place(host, level, ItemTypes.Crate_Metal, new Vector2(70, -50));
                Select(level, crate);

                host.Click(Tool(level, Snap));
                Assert.Equal(SnapMode.On, level.SnapMode);
                host.Frames(2);
                // With snap on, the body's position is held on the grid: here (70, -50) becomes
                // (1.0, -0.75). The check is on PhysicsBody.Position, not Position.
                Assert.Equal(new Vector2(1.0f, -0.75f), crate.PhysicsBody.Position);

                host.Click(Tool(level, Snap));
                Assert.Equal(SnapMode.Off, level.SnapMode);
                // With snap off, a position off the grid is set again and stays as set.
                crate.Position = new Vector2(70, -50);
                host.Frames(2);
                Assert.Equal(new Vector2(70, -50), crate.Position);
            });
        }

        // Electrical, Explosives, Projectile and Science need 12, 24, 36 and 48 stars (18 stars: Electrical only); the others are open.
        [Fact]
        public void ToolboxGroupsAreLockedUntilEnoughStars()
        {
            GameHost.Run(host =>
            {
                var stats = host.Game.CrtnProfile.CrtnLevelProfile.LevelStats;
                int[] scores = stats.Select(s => s.LevelScore).ToArray();
                // The original scores are restored in finally, so the changed scores do not
                // outlast this test even when an assert throws.
                try
                {
                    foreach (var s in stats) s.LevelScore = 0;
                    // Six levels (indexes 1 to 6) at 3 stars each give 18 stars: at least 12, so
                    // Electrical opens, but under 24, so Explosives does not. This needs at least
                    // 17 level stats, since index 16 is also used below.
                    for (int i = 1; i <= 6; i++) stats[i].LevelScore = 3;
                    LevelBase level = host.OpenSandbox();
                    Assert.False(ToolboxButton(level, ItemTypes.Ball_Boulder).ForceDisable);
                    Assert.False(ToolboxButton(level, ItemTypes.Elctrcl_Motor).ForceDisable);
                    Assert.True(ToolboxButton(level, ItemTypes.Exp_Dynamite).ForceDisable);
                    Assert.True(ToolboxButton(level, ItemTypes.Sci_Laser).ForceDisable);
                    // The register follows the lock: an open group's items are allowed 99 times,
                    // and a locked group's items 0 times.
                    Assert.Equal(99, level.ItemRegister[ItemTypes.Elctrcl_Motor].TotalAllowed);
                    Assert.Equal(0, level.ItemRegister[ItemTypes.Exp_Dynamite].TotalAllowed);

                    // Ten more levels at 3 stars add 30, making 48 stars, enough for every group.
                    for (int i = 7; i <= 16; i++) stats[i].LevelScore = 3;
                    // The toolbox locks are read when the editor opens, so the test goes back to
                    // the title and opens the sandbox again.
                    host.BackToTitle();
                    level = host.OpenSandbox();
                    Assert.DoesNotContain(level.GUIManager.Items.OfType<vxScrollPanel>().SelectMany(p => p.Items).OfType<EightBitSandBoxButton>(), b => b.ForceDisable);
                }
                finally
                {
                    for (int i = 0; i < scores.Length; i++) stats[i].LevelScore = scores[i];
                }
            });
        }
    }
}
