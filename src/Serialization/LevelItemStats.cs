/*
 * Pairs a name and item type with TotalAllowed, which both constructors leave at 0.
 */
namespace Weldebex.App.CartoonPhysics.Serialization
{
    public class LevelItemStats
    {
        public string Name;

        public ItemTypes ItemType;

        public int TotalAllowed;

        public LevelItemStats() { }

        public LevelItemStats(string Name, ItemTypes ItemType)
        {
            this.Name = Name;
            this.ItemType = ItemType;
        }
    }
}
