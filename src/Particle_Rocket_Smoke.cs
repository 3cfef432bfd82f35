/*
 * Smoke puff particle. It is spawned below a given point and drifts further down while its alpha
 * target drops, spinning in the direction given by the sign of off. Its tiny dynamic body is a
 * sensor. The static SmokeTexture is handed to the base constructor, and the origin is taken from
 * the texture's size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Background;

namespace Weldebex.App.CartoonPhysics
{
    public class Particle_Rocket_Smoke : ItemParticle
    {
        public static Texture2D SmokeTexture;
        int off;
        public Particle_Rocket_Smoke(vxEngine Engine, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.World world, Vector2 position, int off)
            :
            base(Engine, SmokeTexture, world, position+new Vector2(off*5, 50))
        {
            this.off = off;
            LayerDepth = 0.75f;
            PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(
                            world,
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(1),
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(1),
                            1, Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(Position));
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            // The starting angle is the position vector's length, so puffs spawned at different
            // places start at different angles.
            Rotation = Position.Length();
            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            ParticleLayer = vxEnumParticleLayer.Background;
            OriginalPosition = Position;
        }

        Vector2 OriginalPosition;

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            count += 0.1f;
            Alpha_Req -= 0.01f;
            // The spin direction follows the sign of off, and the spin slows as Alpha falls.
            Rotation += off * 0.167f * (Alpha);
            // Position is rebuilt from OriginalPosition each update rather than accumulated. The
            // fade term and count*10 each add 1 px per update, so the puff sinks 2 px per update.
            Position = OriginalPosition + new Vector2(0,(1-Alpha_Req)*100+count*10);
        }
        float count;
    }
}
