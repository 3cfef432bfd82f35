/*
 * Describes saved level progress for XML serialization: a profile holds a list of per-level
 * records (number, score, locked state) and a flag for showing the sandbox tutorial.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Weldebex.App.CartoonPhysics {
    [XmlRoot("CrtnLevelProfile")]
    public class CrtnLevelProfile {
        [XmlArray("LevelStats")]
        public List<CrtnLevelStats> LevelStats { get; set; }
        [XmlElement("ShowSandboxTutorial")]
        public bool ShowSandboxTutorial = true;
        public CrtnLevelProfile() {
            // Starts a new profile with an empty list rather than null.
            LevelStats = new List<CrtnLevelStats>();
        }
    }
    public class CrtnLevelStats {
        [XmlElement("LevelNumber")]
        public int LevelNumber { get; set; }
        [XmlElement("LevelScore")]
        public int LevelScore { get; set; }
        [XmlElement("Locked")]
        public bool Locked { get; set; }
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create records when reading.
        /// </summary>
        public CrtnLevelStats() {
            //Default Constructor
        }
        public CrtnLevelStats(int LevelNumber, int LevelScore, bool Locked) {
            this.LevelNumber = LevelNumber;
            this.LevelScore = LevelScore;
            this.Locked = Locked;
        }
    }
}
