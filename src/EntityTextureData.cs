/*
 * Converts a sprite-sheet cell position and a cell span into Location and Size by multiplying each
 * by 96; for example, cell (2,1) spanning (1,2) gives Location (192,96) and Size (96,192).
 */
using Microsoft.Xna.Framework;

namespace Weldebex.App.CartoonPhysics
{
    public class EntityTextureData
    {
        public ItemTypes ItemType;

        public Point Location;
        public Point Size;

        public EntityTextureData(ItemTypes ItemType, Point SpriteSheetLocation, Point BlocksTakenUp)
        {
            this.ItemType = ItemType;
            this.Location = new Point(SpriteSheetLocation.X * 96, SpriteSheetLocation.Y * 96);
            this.Size = new Point(BlocksTakenUp.X * 96, BlocksTakenUp.Y * 96);
        }
    }
}
