/*
 * Loads a main texture and its diagram and icon variants from one content path.
 */
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;

namespace Weldebex.App.CartoonPhysics {
    public class CrtnTexturePack {
        public Texture2D Main, Diagram, Icon;

        public void LoadTexture(vxEngine engine, string path) {
            Main = engine.Game.Content.Load<Texture2D>(path);
            // The variants share the base path plus a suffix, and a missing asset makes Load
            // throw.
            Diagram = engine.Game.Content.Load<Texture2D>(path + "_Dia");
            Icon = engine.Game.Content.Load<Texture2D>(path + "_Icon");
        }
    }
}
