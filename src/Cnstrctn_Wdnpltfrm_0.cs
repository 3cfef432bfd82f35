/*
 * Defines the 64-unit-wide wooden platform: the constructor passes that width to the shared
 * platform base, then takes its textures from static fields and centres each drawing origin on its
 * texture. Those static fields must be loaded before any instance is built, because the
 * constructor reads their sizes.
 */
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.App.CartoonPhysics.Particles;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Graphics.Animation;

namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_Wdnpltfrm_0 : Cnstrctn_Wdnpltfrm_0_Base
    {
        /// <summary>
        /// Shared by every instance of this class; only Main and Diagram are read from it.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D CharredTexture;

        public Cnstrctn_Wdnpltfrm_0(vxEngine Engine, World world, Vector2 position)
                    : base(Engine, world, position, 64)
        {
            this.ItemType = ItemTypes.Cnstrctn_Wdnpltfrm_0;

            this.Texture = Textures.Main;

            Texture_Dia = Textures.Diagram;
            Texture_Alt = CharredTexture;
            this.Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            this.Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
            // The charred texture reuses the main origin, so it is drawn as if it had the main
            // texture's size.
            this.Origin_Alt = Origin;
        }
    }
}
