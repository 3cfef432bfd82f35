/*
 * A button whose label counts the current level's unlocked items, excluding Item_None. It
 * repositions itself every frame to the viewport's bottom-right corner.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Controls;

namespace Weldebex.App.CartoonPhysics.GUI.Controls
{
    public class ItemCountButton : vxButton
    {
        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }

        // The items the player placed: those the level file did not lock in place
        public int ItemCount
        {
            get { return CurrentLevel.List_ItemBase.Count(item => !item.IsLocked && item.ItemType != ItemTypes.Item_None); }
        }

        public ItemCountButton(vxEngine Engine) : base(Engine, "", Vector2.Zero)
        {
        }

        public override void Draw()
        {
            Text = "Items Used: " + ItemCount;
            // Bounds are refreshed after the text changes so Width and Height fit the new label
            // before positioning. They are refreshed again afterwards so the bounds follow the new
            // position.
            UpdateBounds();
            Position = new Vector2(Engine.GraphicsDevice.Viewport.Width - Width - 10, Engine.GraphicsDevice.Viewport.Height - Height - 10);
            UpdateBounds();
            base.Draw();
        }
    }
}
