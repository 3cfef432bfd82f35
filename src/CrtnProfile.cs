/*
 * Stores the player's per-level progress as XML in profile.xml, in the directory that contains the
 * sandbox path. Load reads the file if it exists, then pads the level-stats list so it has entries
 * 0 through LevelCount. Save writes the whole profile back. StarCount sums each level's score
 * clamped to 0..3.
 */
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;

namespace Weldebex.App.CartoonPhysics
{
    public class CrtnProfile
    {
        public static int LevelCount = 50;

        public CrtnLevelProfile CrtnLevelProfile = new CrtnLevelProfile();

        vxEngine Engine;

        string FilePath { get { return Path.Combine(Path.GetDirectoryName(Engine.PathToSandbox), "profile.xml"); } }

        public int StarCount
        {
            get
            {
                int count = 0;
                foreach (CrtnLevelStats stat in CrtnLevelProfile.LevelStats)
                    count += MathHelper.Clamp(stat.LevelScore, 0, 3);
                return count;
            }
        }

        public CrtnProfile(vxEngine Engine)
        {
            this.Engine = Engine;
        }

        public void Load()
        {
            if (File.Exists(FilePath))
            {
                using (StreamReader reader = new StreamReader(FilePath))
                {
                    CrtnLevelProfile = (CrtnLevelProfile)new XmlSerializer(typeof(CrtnLevelProfile)).Deserialize(reader);
                }
            }

            // Example: with no saved file, i runs from 0 to 50 and adds 51 entries. The third
            // argument is true only for levels above 1. A saved list with 10 entries gains entries
            // 10 through 50.
            for (int i = CrtnLevelProfile.LevelStats.Count; i <= LevelCount; i++)
            {
                CrtnLevelProfile.LevelStats.Add(new CrtnLevelStats(i, 0, i > 1));
            }
        }

        public void Save()
        {
            using (StreamWriter writer = new StreamWriter(FilePath))
            {
                new XmlSerializer(typeof(CrtnLevelProfile)).Serialize(writer, CrtnLevelProfile);
            }
        }
    }
}
