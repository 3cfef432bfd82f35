/*
 * A heavy square block that is static and rotation-locked while editing and becomes dynamic when
 * simulation starts. Each contact advances a counter that picks one of three impact sounds. Every
 * impact plays two samples together, from the bowling ball and boulder sets, at a volume that
 * scales with the block's acceleration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Core.Object.Solid;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types.Can;

namespace Weldebex.App.CartoonPhysics
{
	public class Crate_Cncrt : ItemBase
	{
		public static CrtnTexturePack Textures = new CrtnTexturePack();
		public Crate_Cncrt(Weldebex.Lib.Vrtc.Core.vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position)
		{
			ItemType = ItemTypes.Crate_Cncrt;
			// 64 by 64 pixel box with density 10; the Mass set on the next line overrides the mass
			// derived from that density.
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(64), 10f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.Mass = 100000;
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.Restitution = 0.25F;
			PhysicsBody.FixedRotation = true;

			Texture = Textures.Main;
			Texture_Dia = Textures.Diagram;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
			PhysicsBody.OnCollision += BaseOnCollision;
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
			// Re-locks rotation so the block stays put while being edited.
			PhysicsBody.FixedRotation = true;
			base.StopSimulation();
		}
		public override void PlaySound(bool PlayStartSound)
		{
			base.PlaySound(PlayStartSound);

			
		}

		/// <summary>
		/// The counter grows on every contact, even when no sound plays. The sound slot is
		/// BounceCount % 3: 1 gives SndFx1, 2 gives SndFx2, and 0 falls to the default and gives
		/// SndFx3. For example, the third contact gives 3 % 3 = 0 and plays SndFx3.
		/// </summary>
		public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
		{
			BounceCount++;
			// With zero acceleration no sound plays. Volume is the acceleration length divided by
			// 10, so a length of 5 gives 0.5.
			if (Acceleration.Length() > 0)
			{
				switch (BounceCount % 3)
				{
					case 1:
						PlaySound(this, Ball_BowlingBall.SndFx1, (Acceleration.Length() / 10), -.75f);
						PlaySound(this, Ball_Boulder.SndFx1, (Acceleration.Length() / 10), -.75f);
						break;
					case 2:
						PlaySound(this, Ball_BowlingBall.SndFx2, (Acceleration.Length() / 10), -.75f);
						PlaySound(this, Ball_Boulder.SndFx2, (Acceleration.Length() / 10), -.75f);
						break;
					default:
						PlaySound(this, Ball_BowlingBall.SndFx3, (Acceleration.Length() / 10), -.75f);
						PlaySound(this, Ball_Boulder.SndFx3, (Acceleration.Length() / 10), -.75f);
						break;
				}
			}
			// Returning true lets the physics engine keep and resolve the contact.
			return true;
			
		}
		
	}

}
