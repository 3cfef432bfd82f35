/*
 * Undoable editor commands that find level items by string ID instead of holding references. This
 * lets a command still reach an item that was disposed and then placed again. BaseCommand reaches
 * the current scene through the engine and casts it to LevelBase. Move commands swap between two
 * positions, and new-item commands place an item and later dispose it. Delete commands record
 * type, position, rotation and direction so Undo can rebuild the item.
 */
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Commands;
using Weldebex.Lib.Vrtc.Core;

namespace Weldebex.App.CartoonPhysics
{
    public class BaseCommand : vxCommand
    {
        public vxEngine Engine;

        public string Tag = "";

        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }

        public BaseCommand(vxEngine Engine)
        {
            this.Engine = Engine;
        }

        /// <summary>
        /// Linear scan of the level's items. Returns null when no item has the ID, and every caller
        /// here checks for that.
        /// </summary>
        public ItemBase GetItemFromID(string id)
        {
            foreach (ItemBase item in CurrentLevel.List_ItemBase)
            {
                if (item.ID == id)
                {
                    return item;
                }
            }
            return null;
        }

        // Places an item as the toolbox does; outside the editing mode the item takes itself from the level's allowed items
        public ItemBase PlaceItem(ItemTypes key, Vector2 position)
        {
            return CurrentLevel.AddNewItem(key, position);
        }
    }

    public class cmdOnItemMove : BaseCommand
    {
        string id;
        Vector2 InitPosition;
        Vector2 NewPosition;

        public cmdOnItemMove(vxEngine Engine, string id, Vector2 InitPosition, Vector2 NewPosition) : base(Engine)
        {
            this.id = id;
            this.InitPosition = InitPosition;
            this.NewPosition = NewPosition;
            Tag = "Move: " + id;
        }

        public override void Do()
        {
            base.Do();
            ItemBase item = GetItemFromID(id);

            if (item != null)
            {
                item.Position = NewPosition;
            }
        }

        public override void Undo()
        {
            base.Undo();
            ItemBase item = GetItemFromID(id);

            if (item != null)
            {
                item.Position = InitPosition;
            }
        }
    }

    public class cmdOnNewItem : BaseCommand
    {
        ItemTypes key;
        Vector2 position;
        string id;

        public cmdOnNewItem(vxEngine Engine, ItemTypes key, Vector2 position) : base(Engine)
        {
            this.key = key;
            this.position = position;
            Tag = "New: " + key;
        }

        public override void Do()
        {
            base.Do();
            ItemBase item = PlaceItem(key, position);

            if (item != null)
            {
                // The ID is known only once the item exists, so Undo depends on an earlier Do. If
                // placement returned null, id keeps whatever value it last held.
                id = item.ID;
            }
        }

        public override void Undo()
        {
            base.Undo();
            ItemBase item = GetItemFromID(id);

            if (item != null)
            {
                item.DisposeEntity();
            }
        }
    }

    public class cmdOnItemDelete : BaseCommand
    {
        string id;
        ItemTypes key;
        Vector2 position;
        float rotation;
        ItemDirection direction;

        public cmdOnItemDelete(vxEngine Engine, ItemBase item) : base(Engine)
        {
            id = item.ID;
            key = item.ItemType;
            position = item.Position;
            rotation = item.Rotation;
            direction = item.ItemDirection;
            Tag = "Delete: " + id;
        }

        public override void Do()
        {
            base.Do();
            ItemBase item = GetItemFromID(id);

            if (item != null)
            {
                item.DisposeEntity();
            }
        }

        public override void Undo()
        {
            base.Undo();
            ItemBase item = PlaceItem(key, position);

            if (item != null)
            {
                item.Rotation = rotation;
                // A recorded left direction is restored by one flip of the newly placed item.
                if (direction == ItemDirection.Left)
                {
                    item.FlipDirection();
                }
                // Keep the re-created item's ID so a later Do disposes this item rather than
                // looking for the one removed earlier.
                id = item.ID;
            }
        }
    }
}
