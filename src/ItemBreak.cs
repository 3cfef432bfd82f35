/*
 * Spawns a short break effect at a world position as a particle: a 64 x 20 dynamic physics body
 * with no texture, playing a one-shot fire-destroy animation from ExplosiveItemBase. The body is a
 * sensor, so it falls under the simulation without pushing other bodies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.GUI.Controls;
using vxl = Weldebex.Lib.Vrtc.Localisation.vxCultureManager;
using Weldebex.App.CartoonPhysics.Serialization;
using Weldebex.App.CartoonPhysics.Collections;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Graphics.Animation;

namespace Weldebex.App.CartoonPhysics
{
	public class ItemBreak : ItemParticle
	{
		vxAnimationSprite2D BreakAnimation;

		public ItemBreak(vxEngine Engine, World world, Vector2 position)
			:base(Engine, null, world, position)
		{
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(20), 1.0f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.BodyType = BodyType.Dynamic;
			PhysicsBody.Restitution = 0.25f;
			PhysicsBody.FixedRotation = false;
			// As a sensor the body reports contacts but gets no collision response, so the
			// restitution set above has no visible effect.
			PhysicsBody.IsSensor = true;
			// The last argument false keeps the animation from looping.
			BreakAnimation = new vxAnimationSprite2D(ExplosiveItemBase.FireDestroyAnimationSprite, 6, 1, 6, new Vector2(0, -27), 0.05f, false);
			PlayAnimation(BreakAnimation);
		}
	}
}
