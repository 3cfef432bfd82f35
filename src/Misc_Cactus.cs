/*
 * A static cactus whose collision shape is built from PhysTexture rather than from a simple
 * primitive. It stays static even during simulation. Any body that touches it is made static, so
 * it sticks where it hit. The contact counter alternates between two pairs of impact sounds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Core.Object.Solid;

namespace Weldebex.App.CartoonPhysics
{
	public class Misc_Cactus : ItemBase
	{
		int cnt = 0;
		public static Texture2D PhysTexture;
		public static CrtnTexturePack Textures = new CrtnTexturePack();
		public Misc_Cactus(Weldebex.Lib.Vrtc.Core.vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position)
		{
			ItemType = ItemTypes.Misc_Cactus;
			PhysicsBody = GetBodyFromTexture(PhysTexture, world, BodyType.Static);
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.Restitution = 0.25F;
			PhysicsBody.FixedRotation = true;

			Texture = Textures.Main;
			Texture_Dia = Textures.Diagram;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
			PhysicsBody.OnCollision += CharacterOnCollision;
		}

		bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
		{
			// Freezes the other body in place at the moment of contact.
			fixtureB.Body.BodyType = BodyType.Static;

			BounceCount++;
			// BounceCount % 3 = 0 has no case, so every third contact is silent. For example,
			// contacts 1, 2 and 3 give SndFx1, SndFx2 and no sound.
			switch (BounceCount % 3)
			{
				case 1:
					PlaySound(this, Ball_Boulder.SndFx1, 1, 0);
					PlaySound(this, Ball_BowlingBall.SndFx1, 1, 0);
					break;
				case 2:
					PlaySound(this, Ball_Boulder.SndFx2, 1, 0);
					PlaySound(this, Ball_BowlingBall.SndFx2, 1, 0);
					break;
			}

			return true;
		}
		public override void StartSimulation()
		{
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = false;
			base.StartSimulation();
		}

		public override void StopSimulation()
		{
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = true;
			base.StopSimulation();
		}
	}

}
