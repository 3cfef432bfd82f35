/*
 * Each row edits one entry of the current level's item register. Its minus and plus buttons change
 * the allowed count through SetAllowed. The row updates and draws its own buttons inside Draw,
 * placing them from its position and width each frame.
 */
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Controls;

namespace Weldebex.App.CartoonPhysics
{
    // A row of the allowed-items dialog: the item's icon, name and count. An entry with no icon (Item_None) throws here,
    // and the dialog leaves its row out.
    public class LevelPropertiesDialogItem : vxScrollPanelItem
    {
        public ItemTypes ItemType;

        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }

        vxButtonImage AddButton, MinusButton;

        public LevelPropertiesDialogItem(vxEngine Engine, ItemTypes ItemType)
            : base(Engine, "", Vector2.Zero, ((LevelBase)Engine.Current2DSceneBase).TextureRegister[ItemType], 0)
        {
            this.ItemType = ItemType;
            Height = 72;

            MinusButton = new vxButtonImage(Engine, Vector2.Zero, LevelBase.Texture_Editor_ItmCntAllwd_Min, LevelBase.Texture_Editor_ItmCntAllwd_Min_hover, 48, 48);
            MinusButton.Clicked += (sender, e) => SetAllowed(CurrentLevel.ItemRegister[ItemType].TotalAllowed - 1);
            AddButton = new vxButtonImage(Engine, Vector2.Zero, LevelBase.Texture_Editor_ItmCntAllwd_Add, LevelBase.Texture_Editor_ItmCntAllwd_Add_hover, 48, 48);
            AddButton.Clicked += (sender, e) => SetAllowed(CurrentLevel.ItemRegister[ItemType].TotalAllowed + 1);
        }

        void SetAllowed(int count)
        {
            // Keeps the count within 0..99. Pressing minus at 0 asks for -1 and stays at 0, and
            // pressing plus at 99 stays at 99.
            CurrentLevel.ItemRegister[ItemType].TotalAllowed = MathHelper.Clamp(count, 0, 99);
        }

        public override void Draw()
        {
            base.Draw();

            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, CurrentLevel.ItemRegister[ItemType].Name, Position + new Vector2(Height + 6, 20), Color.Black * Alpha);

            MinusButton.Position = Position + new Vector2(Width - 200, 12);
            AddButton.Position = Position + new Vector2(Width - 70, 12);
            // The buttons are updated here, after being placed, so their clicks are tested at this
            // frame's positions.
            MinusButton.Update();
            AddButton.Update();
            MinusButton.Draw();
            AddButton.Draw();

            string count = CurrentLevel.ItemRegister[ItemType].TotalAllowed.ToString();
            // The count is drawn between the buttons: minus at Width-200, count at Width-135, plus
            // at Width-70.
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, count, Position + new Vector2(Width - 135, 20), Color.Black * Alpha);
        }
    }
}
