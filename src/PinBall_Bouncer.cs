/*
 * A round pinball bumper: a static circle that is bouncy only during simulation, with restitution
 * 3 while running and 0 while editing. Every collision plays the bumper sound. While running, a
 * collision also lights the glow texture at full alpha, and Update fades the glow by 0.05 per
 * update down to zero.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Microsoft.Xna.Framework.Audio;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Info;
using Weldebex.Lib.Vrtc.Core.Entities;

namespace Weldebex.App.CartoonPhysics {
	public class PinBall_Bouncer:ItemBase {
		public static CrtnTexturePack	Textures							= new CrtnTexturePack();


		public static Texture2D			Texture_Glow;

		public static SoundEffect		SndFx_PnBll_Bncr;
		public PinBall_Bouncer(vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position) {

			// A circle of radius 1 sim unit with density 1.
			PhysicsBody				= BodyFactory.CreateCircle(world, 1, 1f, ConvertUnits.ToSimUnits(Position));
			ItemType				= ItemTypes.PinBall_Bouncer;
			Texture					= Textures.Main;
			Texture_Dia				= Textures.Diagram;
			Texture_Alt				= Texture_Glow;
			PhysicsBody.BodyType	= BodyType.Static;
			PhysicsBody.Restitution = 0f;
			PhysicsBody.FixedRotation=true;
			PhysicsBody.OnCollision+=CharacterOnCollision;

			SetAdditionalTexture(new Point(12, 9));

			Origin					= new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
			Origin_Dia				= new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);
			Origin_Alt				= new Vector2(Texture_Alt.Width / 2.0f, Texture_Alt.Height / 2.0f);
		}

		public override void PlaySound(bool PlayStartSound) {
			// The base start sound plays only when requested; the bumper sound plays on every
			// call.
			if (PlayStartSound) {
				base.PlaySound(PlayStartSound);
			}
			PlaySound(this, SndFx_PnBll_Bncr,1);
		}

		bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact) {
			// Passing false plays only the bumper sound, not the start sound.
			PlaySound(false);	
			if (CurrentLevel.SimulationStatus == SimulationStatus.Running) {
				Alpha_Alt=1;
			}
			return true;
		}
		
		public override void StartSimulation() {
			// A restitution above 1 makes bodies rebound faster than they hit.
			PhysicsBody.Restitution					= 3.0f;
			base.StartSimulation();
		}

		public override void StopSimulation() {
			PhysicsBody.Restitution					= 0.0f;
			base.StopSimulation();
		}

		public override void Update(GameTime gameTime) {
			Alpha_Alt								-= 0.05f;
			// Fading from 1 by 0.05 takes 20 updates. The clamp keeps alpha from going negative.
			Alpha_Alt								=MathHelper.Max(Alpha_Alt, 0);

			base.Update(gameTime);
		}
	}
}
