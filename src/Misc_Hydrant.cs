/*
 * Defines a 44x64-pixel rectangular physics item that is static and cannot rotate while the level
 * is being edited. It becomes a rotating dynamic body while the simulation runs. Each collision
 * plays one of the four shared metal-crate sounds. The choice depends on the bounce count and the
 * scene's entity count, and the volume comes from the item's acceleration.
 */
using Microsoft.Xna.Framework;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Core.Entities;

namespace Weldebex.App.CartoonPhysics
{
	public class Misc_Hydrant : ItemBase
	{
		#region Initialization
		/// <summary>
		/// Static texture pack shared by every hydrant instance.
		/// </summary>
		public static CrtnTexturePack Textures = new CrtnTexturePack();

		public Misc_Hydrant(vxEngine Engine, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.World world, Vector2 position)
			: base(Engine, world, position)
		{
			ItemType = ItemTypes.Misc_Hydrant;

			PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(world,
				ConvertUnits.ToSimUnits(44), ConvertUnits.ToSimUnits(64), 1f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.Restitution = 0f;
			PhysicsBody.FixedRotation = true;
			// Registered here and used to trigger the collision sound.
			PhysicsBody.OnCollision += new OnCollisionEventHandler(BaseOnCollision);

			this.Texture = Textures.Main;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);

			this.Texture_Dia = Textures.Diagram;
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
		}

		public override void StartSimulation()
		{
			PhysicsBody.BodyType = BodyType.Dynamic;
			PhysicsBody.FixedRotation = false;

			base.StartSimulation();
		}

		public override void StopSimulation()
		{
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = true;

			base.StopSimulation();
		}

		#endregion

		public override void PlaySound(bool PlayStartSound)
		{
			// The start sound goes through the base implementation. Every other call picks a
			// metal-crate sound instead.
			if (PlayStartSound)
			{
				base.PlaySound(PlayStartSound);
				return;
			}

			// Example: BounceCount 3 with 10 entities gives 13 % 4 = 1, so SndFx1 plays. A
			// remainder of 0 falls through to SndFx4.
			switch ((BounceCount + Engine.Current2DSceneBase.Entities.Count) % 4)
			{
				case 1: PlaySound(this, Crate_Metal.SndFx1, Acceleration.Length() / 20, 0.25f); break;
				case 2: PlaySound(this, Crate_Metal.SndFx2, Acceleration.Length() / 20, 0.25f); break;
				case 3: PlaySound(this, Crate_Metal.SndFx3, Acceleration.Length() / 20, 0.25f); break;
				default: PlaySound(this, Crate_Metal.SndFx4, Acceleration.Length() / 20, 0.25f); break;
			}
		}

		public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
		{
			PlaySound(false);
			// Returning true lets Farseer keep the contact, so the hydrant still collides
			// physically.
			return true;
		}
	}
}
