/*
 * Editor dialog for level settings. It shows the level title, a rename button, step controls for
 * width, height and the three star thresholds, and a button that opens the allowed-items dialog.
 * Every control writes directly into the current level's file object, so changes apply immediately
 * with no accept step. Rows are stacked downward from the dialog's padded top-left, and
 * LoadContent and AddIncrementControl both advance the shared height offset.
 */
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.App.CartoonPhysics.Serialization;

namespace Weldebex.App.CartoonPhysics
{
    public class EditorLevelPropertiesDialog : vxDialogBase
    {
        vxEngine Engine;

        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }

        CartoonPhysicsLevelFile LevelFile { get { return CurrentLevel.LevelFile; } }

        vxLabel TitleLabel;

        vxMessageBoxSaveAs TitleBox;

        /// <summary>
        /// Running vertical offset of the next row below the dialog's padded top-left corner. It
        /// only grows while LoadContent builds the rows.
        /// </summary>
        float height;

        public EditorLevelPropertiesDialog(vxEngine engine) : base("Level Settings")
        {
            Engine = engine;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Rectangle bounds = ArtProvider.BoundingGUIRectangle;
            Vector2 origin = new Vector2(bounds.X + ArtProvider.Padding.X, bounds.Y + ArtProvider.Padding.Y);
            int rowHeight = vxEngine.GetScaledSize(64);

            if (CurrentLevel.fullScreenShot != null)
            {
                // The screenshot, when the level has one, sits at the top row aligned to the right
                // padding.
                InternalvxGUIManager.Add(new vxImage(Engine, CurrentLevel.fullScreenShot, new Vector2(bounds.Right - ArtProvider.Padding.X - CurrentLevel.fullScreenShot.Width, origin.Y)));
            }

            // Rows start one row down. If the scaled row height is 64, the title is at 64 and
            // Rename at 128. Width, Height and the three star controls follow at 192 through 448,
            // and Allowed Items is at 512.
            height = rowHeight;
            TitleLabel = new vxLabel(Engine, "Title: " + LevelFile.Title, origin + new Vector2(0, height)) { Colour_Text = Color.Black };
            InternalvxGUIManager.Add(TitleLabel);
            height += rowHeight;

            vxButton renameButton = new vxButton(Engine, "Rename", origin + new Vector2(0, height));
            renameButton.Clicked += RenameButton_Clicked;
            InternalvxGUIManager.Add(renameButton);
            height += rowHeight;

            // Width and height range from the minimum up to eight times it, in steps of 64, and
            // resize the level border immediately. Star thresholds range 0–99 in steps of 1.
            AddIncrementControl("Width", LevelFile.LevelWidth, LevelBase.MinLevelWidth, LevelBase.MinLevelWidth * 8, 64, (v) => { LevelFile.LevelWidth = v; CurrentLevel.SetBorderSize(); });
            AddIncrementControl("Height", LevelFile.LevelHeight, LevelBase.MinLevelHeight, LevelBase.MinLevelHeight * 8, 64, (v) => { LevelFile.LevelHeight = v; CurrentLevel.SetBorderSize(); });
            AddIncrementControl("1 Star", LevelFile.Star1, 0, 99, 1, (v) => LevelFile.Star1 = v);
            AddIncrementControl("2 Stars", LevelFile.Star2, 0, 99, 1, (v) => LevelFile.Star2 = v);
            AddIncrementControl("3 Stars", LevelFile.Star3, 0, 99, 1, (v) => LevelFile.Star3 = v);

            vxButton itemsButton = new vxButton(Engine, "Allowed Items", origin + new Vector2(0, height));
            itemsButton.Clicked += ItemsButton_Clicked;
            InternalvxGUIManager.Add(itemsButton);
        }

        void AddIncrementControl(string text, int value, int min, int max, int step, System.Action<int> setValue)
        {
            Rectangle bounds = ArtProvider.BoundingGUIRectangle;
            Vector2 position = new Vector2(bounds.X + ArtProvider.Padding.X, bounds.Y + ArtProvider.Padding.Y + height);
            vxIncrementControl control = new vxIncrementControl(Engine, text, position, value, min, max, step,
                vxEngine.GetScaledSize(Engine.GUITheme.Font.MeasureString(text).X / 2 + 10)) { Colour_Text = Color.Black };
            control.ValueChanged += (sender, e) => setValue((int)e.NewValue);
            InternalvxGUIManager.Add(control);
            height += vxEngine.GetScaledSize(64);
        }

        void RenameButton_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            TitleBox = new vxMessageBoxSaveAs("Enter the level's title", "Title", LevelFile.Title);
            TitleBox.Accepted += (s, p) =>
            {
                // The new title goes to the level file, to this dialog's label and to the level's
                // on-screen title, so all three match.
                LevelFile.Title = TitleBox.Textbox.Text;
                TitleLabel.Text = "Title: " + LevelFile.Title;
                CurrentLevel.LevelTitle.Text = LevelFile.Title;
            };
            Engine.AddScreen(TitleBox, PlayerIndex.One);
        }

        void ItemsButton_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            // This dialog closes before the items dialog opens, so only one of them is on screen
            // at a time.
            ExitScreen();
            Engine.AddScreen(new LevelItemPropertiesDialog(Engine), PlayerIndex.One);
        }
    }
}
