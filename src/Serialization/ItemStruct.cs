/*
 * Records one placed item of a level file: ID, item type, position, rotation, facing and five text
 * slots that start as empty strings. The ten-argument constructor copies each argument unchanged,
 * so passing null replaces an empty-string default.
 */
using Microsoft.Xna.Framework;

namespace Weldebex.App.CartoonPhysics.Serialization
{
    public class ItemStruct
    {
        public string ID;

        public ItemTypes ItemType;

        public Vector2 Position;

        public float Rotation;

        public ItemDirection ItemDirection;

        public string UserDefinedData01 = "";

        public string UserDefinedData02 = "";

        public string UserDefinedData03 = "";

        public string UserDefinedData04 = "";

        public string UserDefinedData05 = "";

        /// <summary>
        /// XML serialization needs this parameterless constructor to create the item before it
        /// fills the fields.
        /// </summary>
        public ItemStruct() { }

        public ItemStruct(string ID, ItemTypes ItemType, Vector2 Position, float Rotation, ItemDirection ItemDirection,
            string UserDefinedData01, string UserDefinedData02, string UserDefinedData03, string UserDefinedData04, string UserDefinedData05)
        {
            this.ID = ID;
            this.ItemType = ItemType;
            this.Position = Position;
            this.Rotation = Rotation;
            this.ItemDirection = ItemDirection;
            this.UserDefinedData01 = UserDefinedData01;
            this.UserDefinedData02 = UserDefinedData02;
            this.UserDefinedData03 = UserDefinedData03;
            this.UserDefinedData04 = UserDefinedData04;
            this.UserDefinedData05 = UserDefinedData05;
        }
    }
}
