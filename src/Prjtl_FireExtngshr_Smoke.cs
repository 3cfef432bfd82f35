/*
 * Creates a puff that moves out along a direction while it spins, grows and fades. The constructor
 * gives it a 1×1 static sensor body and records where it started. Each Update lowers the requested
 * alpha by 0.01 and grows the scale by 0.025. It turns the puff by an amount scaled by the current
 * alpha, then places it at the start plus a distance along Dir that grows as alpha falls.
 */
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_FireExtngshr_Smoke:ItemParticle
    {
        /// <summary>
        /// Must be set before any puff is built, because the base constructor receives it and its
        /// size sets Origin.
        /// </summary>
        public static Texture2D SmokeTexture;
        /// <summary>
        /// Sets the spin per update: off × 0.167 × Alpha, so off 1 at full alpha turns 0.167, and
        /// the spin slows as the puff fades.
        /// </summary>
        int off;

        Vector2 OriginalPosition, Dir;
		float count;

        public Prjtl_FireExtngshr_Smoke(vxEngine Engine, World world, Vector2 position, Vector2 dir, int off) : base(Engine, SmokeTexture, world, position) 
        {           
            this.off = off;
            Dir = dir;
			LayerDepth = 0.75f;
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(1), ConvertUnits.ToSimUnits(1), 1f, ConvertUnits.ToSimUnits(Position));
			// As a static sensor the body reports overlaps but is not moved by the physics, so
			// Update places the puff directly.
			PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = BodyType.Static;

            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
          
            // The first angle comes from how far the spawn point is from the world origin.
            Rotation = (this.Position).Length();
            Origin = new Vector2(base.Texture.Width / 2f, base.Texture.Height / 2f);

            ParticleLayer = vxEnumParticleLayer.Foreground;
            OriginalPosition = Position;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            
			count+=0.1f;
			Alpha_Req-= 0.01f;            
 
            Rotation +=off*0.167f*Alpha;
            Scale += 0.025f;
			// Once Alpha_Req has dropped by 0.5, the puff sits 50 units along Dir, plus a further
			// Dir × Scale.
			Position = OriginalPosition + (1f-Alpha_Req) * 100 * Dir + Dir * Scale;
        }
    }
}
