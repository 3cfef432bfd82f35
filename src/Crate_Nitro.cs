/*
 * A nitro crate that stays fixed while the level is edited and becomes a free dynamic body when
 * simulation starts. After more than 30 running updates, any update that sees an acceleration
 * length above 21 makes it explode. Reaching maximum temperature also makes it explode at once,
 * instead of starting the base class's fire countdown. Each collision plays one of three
 * wooden-crate sounds in turn, with volume scaled by acceleration.
 */
using System;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Info;
using Weldebex.Lib.Vrtc.Core.Entities;

namespace Weldebex.App.CartoonPhysics {
	public class Crate_Nitro:ExplosiveItemBase {
		public static CrtnTexturePack Textures		= new CrtnTexturePack();
		/// <summary>
		/// Counts Update calls made while the simulation is Running. StartSimulation zeroes it, so
		/// the shock check only arms after more than 30 running updates of each run.
		/// </summary>
		private int									runningUpdates;
		public Crate_Nitro(vxEngine Engine, World world, Vector2 position)
			: base(Engine, Textures.Main, world, position) {
			ItemType									= ItemTypes.Crate_Nitro;

			PhysicsBody									= BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(64), 1.0f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.BodyType						= BodyType.Static;
			PhysicsBody.Restitution						= 0.25f;
			PhysicsBody.FixedRotation					= true;

			Texture_Dia									= Textures.Diagram;
			Origin										= new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
			Origin_Dia									= new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);

			PhysicsBody.OnCollision						+= Body_OnCollision;
			// Both handlers are attached: the base Body_OnCollision ignites the crate when a flare
			// projectile hits it, and BaseOnCollision plays the bounce sound.
			PhysicsBody.OnCollision						+=BaseOnCollision;

			// Seeded with the spawn position so PreviousPosition holds a value before the first
			// Update overwrites it.
			PreviousPosition							=position;
		}

		public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact) {
			BounceCount									++;

			if (Acceleration.Length()>0) {
				// The sound rotates with BounceCount: 1 gives SndFx1, 2 gives SndFx2, and 3 gives
				// 3 % 3 = 0, so SndFx3. Volume is acceleration length / 10, so a length of 5 plays
				// at 0.5.
				switch (BounceCount % 3) {
					case 1: PlaySound(this, Crate_Wooden.SndFx1, Acceleration.Length() / 10); break;
					case 2: PlaySound(this, Crate_Wooden.SndFx2, Acceleration.Length() / 10); break;
					default: PlaySound(this, Crate_Wooden.SndFx3, Acceleration.Length() / 10); break;
				}
			}

			return true;
		}

		public override void Update(GameTime gameTime) {
			base.Update(gameTime);

			if (SimulationStatus== SimulationStatus.Running) {
				runningUpdates++;
			}
			// With acceleration length 25, update 30 does not explode because 30 > 30 is false,
			// but update 31 does.
			if (Acceleration.Length()>21 && SimulationStatus==SimulationStatus.Running && runningUpdates>30) {
				Explode(this);
			}
			// Stored after base.Update so the next frame sees this frame's values.
			PreviousPosition							=Position;
			PreviousVelocity							=Velocity;
		}

		/// <summary>
		/// Replaces the base handler, which would set the item on fire and wait for TimeOnFire.
		/// </summary>
		public override void Exp_Base_MaxTemperatureReached(object sender, EventArgs e) {
			// force simple explosion this way!
			Explode(this);
		}

		public override void StartSimulation() {
			PhysicsBody.BodyType		= BodyType.Dynamic;
			PhysicsBody.FixedRotation	= false;
			runningUpdates							= 0;
			Acceleration				= Vector2.Zero;
			base.StartSimulation();
		}

		public override void StopSimulation() {
			// Restores the texture that Explode cleared to null.
			Texture						= Textures.Main;
			PhysicsBody.BodyType		= BodyType.Static;
			PhysicsBody.FixedRotation	= true;
			PhysicsBody.IsSensor		= false;
			base.StopSimulation();
		}
	}
}
