/*
 * A triangular pinball bumper whose body GetBodyFromTexture builds from its texture. Like the
 * round bumper, it glows on collision, fades in Update, and uses restitution 3 while running and 0
 * when stopped. FlipDirection swaps the body for one built from the mirrored texture, carrying
 * over position and rotation. It then reapplies restitution, fixed rotation and the collision
 * handler.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Core;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Info;
using Weldebex.Lib.Vrtc.Core.Entities;

namespace Weldebex.App.CartoonPhysics {
	public class PinBall_TriBouncer:ItemBase {
		public static CrtnTexturePack Textures							= new CrtnTexturePack();
		public static Texture2D		Texture_Mirror;
		public static Texture2D		Texture_Glow;
		public PinBall_TriBouncer(vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position) {
			PhysicsBody								= base.GetBodyFromTexture(Textures.Main, world, BodyType.Static);
			ItemType								= ItemTypes.PinBall_TriBouncer;
			Texture									= Textures.Main;
			Texture_Dia								= Textures.Diagram;
			Texture_Alt								= Texture_Glow;
			PhysicsBody.BodyType					= BodyType.Static;
			// Unlike the round bumper, restitution starts at 3 at construction; StopSimulation
			// drops it to 0.
			PhysicsBody.Restitution					= 3.0f;
			PhysicsBody.FixedRotation				=true;
			PhysicsBody.OnCollision					+=CharacterOnCollision;

			SetAdditionalTexture(new Point(13, 9));

			Origin									= new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
			Origin_Dia								= new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);
			Origin_Alt								= new Vector2(Texture_Alt.Width / 2.0f, Texture_Alt.Height / 2.0f);

		}

		public override void FlipDirection() {
			base.FlipDirection();
			// Position and rotation are saved before the old body is disposed, then copied onto
			// the new one.
			Vector2 position						= PhysicsBody.Position;
			float rotation							= PhysicsBody.Rotation;
			PhysicsBody.Dispose();

			// Left uses the mirrored texture's outline; any other direction uses the main texture.
			if (ItemDirection == ItemDirection.Left) {
				PhysicsBody							= base.GetBodyFromTexture(Texture_Mirror,PhysicsSimulation,BodyType.Static);
			} else {
				PhysicsBody							= base.GetBodyFromTexture(Textures.Main,PhysicsSimulation,BodyType.Static);	
			}

			// The new body carries none of the old settings, so restitution, fixed rotation and
			// the handler are set again. Without reattaching the handler, hits would no longer
			// glow or play sound.
			PhysicsBody.Restitution					= 3.0f;
			PhysicsBody.FixedRotation				=true;
			PhysicsBody.OnCollision					+=CharacterOnCollision;
			PhysicsBody.Position					=position;
			PhysicsBody.Rotation					=rotation;

			Origin									= new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
			Origin_Dia								= new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);
			Origin_Alt								= new Vector2(Texture_Alt.Width / 2.0f, Texture_Alt.Height / 2.0f);
		}

		bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact) {
			// Reset on every hit before the sound plays, unlike the round bumper's handler.
			sndfxwait								=0;
			PlaySound(this, PinBall_Bouncer.SndFx_PnBll_Bncr, 1);
			if (CurrentLevel.SimulationStatus == SimulationStatus.Running) {
				Alpha_Alt							=1;
			}
			return true;
		}
		
		public override void StartSimulation() {
			PhysicsBody.Restitution					= 3.0f;
			base.StartSimulation();
		}

		public override void StopSimulation() {
			PhysicsBody.Restitution					= 0.0f;
			base.StopSimulation();
		}

		public override void Update(GameTime gameTime) {
			Alpha_Alt								-= 0.05f;
			// Same fade as the round bumper: 20 updates from full glow to 0, clamped at zero.
			Alpha_Alt								=MathHelper.Max(Alpha_Alt, 0);

			base.Update(gameTime);
		}
	}
}
