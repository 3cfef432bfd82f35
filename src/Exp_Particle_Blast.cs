/*
 * A one-shot blast: a static sensor circle that explodes on its first Update while its status is
 * Normal. The explosion applies a physics explosion within ExplosiveRadius, spawns a scorch
 * particle and plays the explosion animation. Update disposes the entity once IsAlive is false or
 * AnimationSpriteSheet is null. StopSimulation clears IsAlive, so the following update removes the
 * blast.
 */
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common.PhysicsLogic;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Info;
using Weldebex.Lib.Vrtc.Core.Entities;

namespace Weldebex.App.CartoonPhysics {
	public class Exp_Particle_Blast:ItemBase {
		public vxAnimationSprite2D		FireAnimation;
		public vxAnimationSprite2D		ExplosionAnimation;

		public int						TimerToExplode						= 5;
		public float					TimeOnFire;

		public RealExplosion			_realExplosion;

		SimpleExplosion				_SimpleExplosion;

		bool							IsAlive							= true;
		#region constructor


		public Exp_Particle_Blast(vxEngine Engine, World world, Vector2 position, int ExplosiveRadius)
			: base(Engine, world, position) {
			this.ExplosiveRadius						=ExplosiveRadius;

			// A circle of radius 3 sim units with density 1. Its texture is then drawn from this
			// shape.
			PhysicsBody									= BodyFactory.CreateCircle(world, 3, 1f, ConvertUnits.ToSimUnits(Position));
			Texture										= Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, MaterialType.Squares, Color.SandyBrown, 1f);
			ItemType									= ItemTypes.Exp_Particle_Blast;

			// As a static sensor it reports overlaps but gives no collision response.
			PhysicsBody.IsStatic						=true;
			PhysicsBody.IsSensor						=true;

			Origin										= new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);

			_realExplosion								= new RealExplosion(world);

			ExplosionAnimation							= new vxAnimationSprite2D(ExplosiveItemBase.ExplosionAnimationSprite,  6, 1, 6, new Vector2(0, 0), 0.0751f, false);
			_SimpleExplosion							= new SimpleExplosion(PhysicsSimulation);
		}



		#endregion
		public override void Update(GameTime gameTime) {
			base.Update(gameTime);

			// Explode sets the status to Broken, so this branch runs only once per blast.
			if (this.ItemStatus == ItemStatus.Normal) {
				Explode();
			}

			if (!IsAlive || AnimationSpriteSheet == null) {
				DisposeEntity();
			}
		}
		public virtual void Explode() {

			if (ItemStatus == ItemStatus.Normal) {
				ItemStatus							= ItemStatus.Broken;

				// physics simulation
				try {
					_realExplosion.Activate(PhysicsBody.Position, ExplosiveRadius, 20);
				} catch {
					_SimpleExplosion.Activate(PhysicsBody.Position, ExplosiveRadius, 20, float.MaxValue);
					vxConsole.WriteLine("no boom :/");
				}

				Texture								= null;
				PhysicsBody.IsSensor				=true;

				new Particle_Scorch(Engine,PhysicsSimulation,Position);

				PlayAnimation(ExplosionAnimation);
			}
		}

		public override void StopSimulation() {
			// With IsAlive false, the next Update calls DisposeEntity.
			IsAlive			= false;
			base.StopSimulation();
		}
	}
}
