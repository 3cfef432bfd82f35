/*
 * Summarizes a finished level for the success screen. It takes the level title and a star score
 * found by comparing the item count with the Star3, Star2 and Star1 limits in that order, minus
 * the highest hint level reached. For example, 5 items with Star3 4 and Star2 6 gives 2 stars, and
 * one hint leaves 1. A count above Star1 leaves 0, so subtracting hints can make the score
 * negative. The parameterless constructor gives fixed sample values.
 */
using Microsoft.Xna.Framework;

namespace Weldebex.App.CartoonPhysics
{
    public class LevelInfo
    {
        LevelBase level;
        public string LevelName = "LevelName";
        public int StarScore;

        public LevelInfo(LevelBase level)
        {
            this.level = level;

            LevelName = level.LevelFile.Title;

            if (level.ItemCountBtn.ItemCount <= level.LevelFile.Star3)
            {
                StarScore = 3;
            }
            else if (level.ItemCountBtn.ItemCount <= level.LevelFile.Star2)
            {
                StarScore = 2;
            }
            else if (level.ItemCountBtn.ItemCount <= level.LevelFile.Star1)
            {
                StarScore = 1;
            }

            StarScore -= level.MaxHintLevelReached;
        }

        public LevelInfo()
        {
            LevelName = "Level: Test";
            StarScore = 2;
        }
    }
}
