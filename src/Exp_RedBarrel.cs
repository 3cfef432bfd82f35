/*
 * A red barrel: a metal 48×72-pixel rectangle that stays static while editing and becomes dynamic
 * with free rotation during simulation. Each collision plays one of four metal-crate sounds and
 * then passes to the base handler, which ignites the barrel when a flare projectile hits it. Fire,
 * the delayed countdown and the explosion itself come from ExplosiveItemBase.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Info;
using Weldebex.Lib.Vrtc.Core.Entities;
namespace Weldebex.App.CartoonPhysics {
	public class Exp_RedBarrel:ExplosiveItemBase {
		public static CrtnTexturePack Textures = new CrtnTexturePack();

		#region constructor


		public Exp_RedBarrel(vxEngine Engine, World world, Vector2 position)
			: base(Engine, Textures.Main, world, position) {
			ItemType = ItemTypes.Exp_RedBarrel;
			ItemMaterialType = ItemMaterialType.Metal;
			// Pixel size is converted to sim units with density 1. The mass is then overridden to
			// 12.
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(48), ConvertUnits.ToSimUnits(72), 1.0f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.Mass			= 12;
			PhysicsBody.BodyType		= Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
			PhysicsBody.Restitution		= 0.25f;
			PhysicsBody.FixedRotation	= true;

			Texture_Dia				= Textures.Diagram;
			Origin					= new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
			Origin_Dia				= new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);

			// Only this handler is attached; the override below runs, and it calls the base
			// version itself.
			PhysicsBody.OnCollision += Body_OnCollision;

		}


		#endregion


		#region methods


		public override bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact) {
			BounceCount++;
			// The sound index mixes the bounce count with the scene's entity count. For example,
			// BounceCount 3 with 10 entities gives 13 % 4 = 1, which plays SndFx1. Volume is
			// acceleration length / 20.
			switch ((this.BounceCount + Engine.Current2DSceneBase.Entities.Count) % 4) {
				case 1: PlaySound(this, Crate_Metal.SndFx1, this.Acceleration.Length() / 20, -1); break;
				case 2: PlaySound(this, Crate_Metal.SndFx2, this.Acceleration.Length() / 20, -1); break;
				case 3: PlaySound(this, Crate_Metal.SndFx3, this.Acceleration.Length() / 20, -1); break;
				default: PlaySound(this, Crate_Metal.SndFx4, this.Acceleration.Length() / 20, -1); break;
			}

			// Delegating keeps the flare-ignition check and returns its true result.
			return base.Body_OnCollision(fixtureA, fixtureB, contact);
		}

		public override void StartSimulation() {
			PhysicsBody.BodyType								= BodyType.Dynamic;
			PhysicsBody.FixedRotation							= false;

			base.StartSimulation();
		}

		public override void StopSimulation() {
			// Restores the texture that Explode set to null.
			Texture												= Textures.Main;

			PhysicsBody.BodyType								= BodyType.Static;
			PhysicsBody.FixedRotation							= true;
			PhysicsBody.IsSensor								= false;

			base.StopSimulation();
		}


		#endregion



	}
}
