/*
 * Defines a battery item as a 64 by 32 pixel static rectangle. It does not bounce, does not rotate
 * and has no simulation overrides of its own. The base constructor is given the engine's blank
 * texture, and the constructor then replaces it with the battery's own texture pack. The origins
 * are computed from those textures.
 */
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer;

using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Core.SceneManagement.Scene2D;
using Weldebex.App.CartoonPhysics.Particles;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.App.CartoonPhysics
{
    public class Elctrcl_Battery : ItemBase
    {
        /// <summary>
        /// The texture pack is shared by every battery and must be loaded before construction,
        /// because the origins read the texture sizes.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Elctrcl_Battery(vxEngine Engine, World world, Vector2 position) : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            this.ItemType = ItemTypes.Elctrcl_Battery;
            // The size is given in pixels as 64 wide by 32 tall, with density 1, and converted to
            // simulation units.
            this.PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(32), 1F, ConvertUnits.ToSimUnits(Position));
           
            this.PhysicsBody.BodyType = BodyType.Static;
            // With a restitution of 0, bodies hitting the battery do not bounce off it.
            this.PhysicsBody.Restitution = 0.0f;
            this.PhysicsBody.FixedRotation = true;
            base.Texture = Textures.Main;
            this.Texture_Dia = Textures.Diagram;
            this.Origin = new Vector2((float)base.Texture.Width / 2, (float)base.Texture.Height / 2);
            this.Origin_Dia = new Vector2((float)Texture_Dia.Width / 2, (float)Texture_Dia.Height / 2);

        }

    }
}
