/*
 * The 192-unit-wide variant of the wooden platform: it passes 192 to the shared base and reads its
 * own static texture pack and charred texture. Both must be set before construction, since the
 * constructor reads their sizes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_Wdnpltfrm_0_192 : Cnstrctn_Wdnpltfrm_0_Base
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D CharredTexture;

        public Cnstrctn_Wdnpltfrm_0_192(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position, 192)
        {
            this.ItemType = ItemTypes.Cnstrctn_Wdnpltfrm_0_192;

            this.Texture = Textures.Main;

            Texture_Dia = Textures.Diagram;
            Texture_Alt = CharredTexture;
            this.Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            this.Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
            // The charred texture shares the main texture's origin.
            this.Origin_Alt = Origin;
        }
    }
}
