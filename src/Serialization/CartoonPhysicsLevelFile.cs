/*
 * Root object of a level saved as XML: title, revision, level size (1280 by 720 unless set), Star1
 * to Star3 at 10, 6 and 3, a thumbnail, the placed items and per-type item stats.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Weldebex.Lib.Vrtc.Serilization;

namespace Weldebex.App.CartoonPhysics.Serialization
{
    [XmlRoot("CartoonPhysicsLevelFile")]
    public class CartoonPhysicsLevelFile
    {
        public string Title = "Sandbox";

        public string Revision = "A-1";

        public int LevelWidth = 1280;

        public int LevelHeight = 720;

        public int Star1 = 10;

        public int Star2 = 6;

        public int Star3 = 3;

        public vxSerializableTexture2D Thumbnail;

        public List<ItemStruct> item = new List<ItemStruct>();

        public List<LevelItemStats> levelItemStat = new List<LevelItemStats>();
    }
}
