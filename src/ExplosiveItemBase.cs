/*
 * Shared behavior for items that can explode. Three paths lead to Explode(ItemBase). Reaching max
 * temperature sets the item OnFire, and Update explodes it once TimeOnFire passes TimerToExplode.
 * Explode(sender, delay) starts a contact countdown that Update completes after delay frames.
 * TurnOn explodes at once. The explosion breaks items within ExplosiveRadius, chains to explosive
 * ones with a delay equal to their list index, and pushes items within EffectiveRadius.
 * StopSimulation resets all of this state so the item can run again.
 */
using System;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common.PhysicsLogic;
using Microsoft.Xna.Framework.Audio;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Interfaces.Components;
using Weldebex.Lib.Vrtc.Info;
using Weldebex.Lib.Vrtc.Core.Entities;
namespace Weldebex.App.CartoonPhysics {
	public class ExplosiveItemBase:ItemBase {
		public vxAnimationSprite2D		FireAnimation;
		public vxAnimationSprite2D		ExplosionAnimation;

		/// <summary>
		/// Static and shared by every instance. The constructor builds the fire and explosion
		/// animations from these sprites.
		/// </summary>
		public  static Texture2D		ExplosionAnimationSprite;
		public static Texture2D			FireAnimationSprite;
		public static Texture2D			FireDestroyAnimationSprite;
			

		public  static Texture2D		ScorchTexture;

		public static SoundEffect		SndFx_Exp_1;
		public static SoundEffect		SndFx_Exp_2;

		public float					TimeOnFire;
		public int						TimerToExplode						= 5;

		/// <summary>
		/// Counts updates after StartContactCountDown is set. Update explodes the item once the
		/// count exceeds ContactTimerMax.
		/// </summary>
		public int						ContactTimer;
		public int						ContactTimerMax						= 10;

		public bool						StartContactCountDown;


		
		public ExplosiveItemBase(vxEngine Engine, Texture2D Texture, World world, Vector2 position)
			: base(Engine, world, position) {
			this.Texture					= Texture;

			// The fire sits above center by half the texture height minus 5. A 72-pixel-tall
			// texture gives -36 + 5 = -31.
			FireAnimation					= new vxAnimationSprite2D(FireAnimationSprite, 5, 1, 5, new Vector2(0, -Texture.Height / 2 + 5), 0.15f, false);
			ExplosionAnimation				= new vxAnimationSprite2D(ExplosionAnimationSprite, 6, 1, 6, new Vector2(0, 0), 0.0751f, false);

			this.MaxTemperatureReached		+=Exp_Base_MaxTemperatureReached;
			this.ItemBroken					+=ExplosiveItemBase_ItemBroken;


			ExplosiveRadius					= 150;
			IsExplosive						=true;
		}

		public virtual void Exp_Base_MaxTemperatureReached(object sender, EventArgs e) {
			// Guarded so an item that has already exploded is not set on fire again.
			if (!HasExploded) {
				Temperature					= MaxTemperature * 2;
				PlayAnimation(FireAnimation);
				ItemStatus= ItemStatus.OnFire;
				
			}
		}	

		void ExplosiveItemBase_ItemBroken(object sender, EventArgs e) {
		}

		public virtual bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact) {
			// A flare projectile sets the temperature to twice the maximum and is disposed on
			// contact.
			if ((fixtureB.Body.UserData as ItemBase)?.ItemType == ItemTypes.Prjtl_Flr) {
				Temperature = MaxTemperature * 2;
				((ItemBase)fixtureB.Body.UserData).DisposeEntity();
			}
			return true;
		}

        public override void TurnOn()
        {
            base.TurnOn();
            this.Explode(this);
        }
		public override void Update(GameTime gameTime) {
            base.Update(gameTime);

			if (this.ItemStatus== ItemStatus.OnFire) {
				// Adds 0.0167 per update. With TimerToExplode at 5, n × 0.0167 > 5 first holds at
				// n = 300.
				TimeOnFire += 0.0167f;
				if (TimeOnFire>TimerToExplode) {
					Explode(this);
				}
			}

			if (StartContactCountDown) {
				ContactTimer++;
			}

			// The item explodes when ContactTimer > ContactTimerMax. A delay of 0 explodes on the
			// first counted update; a delay of 3 explodes on the fourth.
			if (ContactTimer > ContactTimerMax && StartContactCountDown) {
				Explode(this);
				StartContactCountDown=false;
			}
		}

		public override void Explode(ItemBase sender, int delay) {
			// Arms the countdown that Update completes, replacing any earlier delay.
			StartContactCountDown	= true;
			ContactTimer			= 0;
			ContactTimerMax			= delay;
			base.Explode(sender, delay);
		}

		public override void Explode(ItemBase sender) {
			base.Explode(sender);

			// Runs only during simulation and only once, because HasExploded is set at the end.
			if (CurrentLevel.SimulationStatus == SimulationStatus.Running && IsExplosive && !HasExploded) {
				StopAnimation();

				this.ItemStatus		=  ItemStatus.Broken;

				sndfxwait			= 0;
				PlaySound(this, SndFx_Exp_1, 0.25f);
				PlayAnimation(ExplosionAnimation);

				new Particle_Scorch(Engine, PhysicsSimulation, Position);
	
				// Read once, so the impulse loop and the library explosion below agree on which
				// path to use.
				bool UseLibEXP = vxDebugMenuScreen.UseLibEXP;

				// remove texture
				Texture			= null;
				PhysicsBody.IsSensor	= true;
				
				// evaluate close bodies!
				for (int i = 0, max  = CurrentLevel.List_ItemBase.Count; i < max; i++) {
					ItemBase item	= CurrentLevel.List_ItemBase[i];
					if (item!=this && item!=sender) {

						Vector2 direction		= Vector2.Subtract(item.Position, this.Position);

						float distance			= direction.Length();

						if (distance<ExplosiveRadius) {
							item.BreakItem();
							if (item.IsExplosive) {
								// The list index becomes the delay, which staggers chain
								// reactions. An explosive of this class at index 7 explodes on its
								// eighth update.
								item.Explode(this, i);
							}
						}

						if (distance<EffectiveRadius) {
							if (!UseLibEXP) {
								// Falloff is linear: distance 0 gives full intensity, half of
								// EffectiveRadius gives 0.5, and the impulse is that value × 10000
								// along the direction.
								float intensity		= 1.0f - distance / EffectiveRadius;
								direction.Normalize();
								if (item.PhysicsBody!=null) {
									if (!item.HasExploded) {
										item.PhysicsBody.ApplyLinearImpulse(direction * intensity * 10000);
									}
								}
							}
						}
					}
				}
				// The library explosion path. Any exception is logged and does not stop the
				// explosion state from being set.
				if (UseLibEXP) {
					try {
						RealExplosion explosion		= new RealExplosion(PhysicsSimulation);
						explosion.Activate(PhysicsBody.Position, 30, 20);
					} catch (Exception ex) {
						vxConsole.WriteError(ex);
					}
				}

				// Set last; from here, the guard above, Draw and DrawShadows all treat the item as
				// gone.
				HasExploded							= true;
				HasBroken							= true;
			}
		}

		public override void StartSimulation() {
			PhysicsBody.FixedRotation				= false;

			base.StartSimulation();
		}

		public override void StopSimulation() {
			// Clears every fire, countdown and exploded flag so the next run starts from a normal,
			// solid item.
			HasExploded		= false;
			ContactTimer	= 0;
			StartContactCountDown = false;
			TimeOnFire = 0.0f;
			ItemStatus		= ItemStatus.Normal;
			PhysicsBody.IsSensor									= false;
			PhysicsBody.FixedRotation				= true;

			base.StopSimulation();
		}

		public override void DrawShadows() {
			if (!HasExploded) {
				base.DrawShadows();
			}
		}

		public override void Draw() {
			// After the explosion only the animation is drawn, and DrawShadows draws nothing.
			if (!HasExploded) {
				base.Draw();
			} else {
				DrawAnimation();
			}
		}
	}
}
