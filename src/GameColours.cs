/*
 * Shared editor colours. They stay at the default transparent black until Initialise runs, so it
 * must be called before anything draws with them.
 */
using Microsoft.Xna.Framework;

namespace Weldebex.App.CartoonPhysics
{
    public static class GameColours
    {
        public static Color BlueprintBlue;

        public static Color LightConstructionLine;

        public static Color StrongConstructionLine;

        public static void Initialise()
        {
            BlueprintBlue = new Color(33, 84, 149);
            LightConstructionLine = Color.White * 0.15f;
            StrongConstructionLine = Color.White * 0.35f;
        }
    }
}
