/*
 * An invisible sensor circle of radius 0.25 simulation units that the launch pad uses to detect
 * bodies near it. As a sensor it reports contacts without pushing anything. The empty Draw and
 * DrawShadows overrides keep it from rendering.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Core.Object.Solid;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types.Can;

namespace Weldebex.App.CartoonPhysics
{
	public class Env_LnchPd_Detector : ItemBase
	{
		public Env_LnchPd_Detector(vxEngine Engine, World world, Vector2 position)
			: base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
		{
			PhysicsBody = BodyFactory.CreateCircle(world, 0.25F, 1F, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.IsSensor = true;
			PhysicsBody.Restitution = 0.75F;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
		}

		public override void DrawShadows()
		{

		}

		public override void Draw()
		{

		}
	}

}
