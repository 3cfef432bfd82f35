/*
 * An explosive wooden barrel built as a 48 by 72 pixel box with a mass of 12. It is static and
 * rotation-locked while editing and dynamic during simulation. Collisions go to Body_OnCollision,
 * which it inherits. StopSimulation restores the normal texture and clears IsSensor, so after a
 * run the barrel is solid and drawn as it was.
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
public class Exp_WoodenBarrel : ExplosiveItemBase
	{
		public static CrtnTexturePack Textures = new CrtnTexturePack();
		public Exp_WoodenBarrel(vxEngine Engine, World world, Vector2 position)
			: base(Engine, Textures.Main, world, position)
		{
			ItemType = ItemTypes.Exp_WoodenBarrel;
			ItemMaterialType = ItemMaterialType.Wood;
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(48), ConvertUnits.ToSimUnits(72), 1, ConvertUnits.ToSimUnits(Position));
			// Set after the body is created, so it replaces the mass derived from the density of
			// 1.
			PhysicsBody.Mass = 12;
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.Restitution = 0.25F;
			PhysicsBody.FixedRotation = true;

			Texture_Dia = Textures.Diagram;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
			
			PhysicsBody.OnCollision += Body_OnCollision;
		}

		public override void StartSimulation()
		{
			PhysicsBody.BodyType = BodyType.Dynamic;
			PhysicsBody.FixedRotation = false;
			base.StartSimulation();
		}

		public override void StopSimulation()
		{
			Texture = Textures.Main;
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = true;
			PhysicsBody.IsSensor = false;
			base.StopSimulation();
		}

	}

}
