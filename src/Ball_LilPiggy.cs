/*
 * A round physics item that sits still and unrotating while a level is edited, then becomes a
 * dynamic, freely rotating body once simulation starts. Instances made with isParticle set to true
 * are throwaway copies: they dispose of themselves when simulation stops or on any update while
 * the level is not running. The cannon item spawns such particles when it fires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Core.Object.Solid;
using Weldebex.Lib.Vrtc.Core;

namespace Weldebex.App.CartoonPhysics
{
	public class Ball_LilPiggy : ItemBase
	{
		public static CrtnTexturePack Textures = new CrtnTexturePack();
		/// <summary>
		/// True for spawned copies that must not outlive a simulation run.
		/// </summary>
		private bool isParticle;
		public Ball_LilPiggy(vxEngine Engine, World world, Vector2 position)
			: this(Engine, world, position, false)
		{
		}
		public Ball_LilPiggy(vxEngine Engine, World world, Vector2 position, bool isParticle)
			: base(Engine, Textures.Main, world, position, true)
		{
			this.isParticle = isParticle;

			Texture_Dia = Textures.Diagram;
			ItemType = ItemTypes.Ball_LilPiggy;
			// Circle of radius 0.5 simulation units and density 7.5, placed at Position converted
			// from pixels to simulation units.
			PhysicsBody = BodyFactory.CreateCircle(world, 0.5F, 7.5F, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = true;
			PhysicsBody.Restitution = 0F;
			PhysicsBody.OnCollision += BaseOnCollision;
			// Lets collision handlers map a body back to this item, as the launch pad does with
			// UserData as ItemBase.
			PhysicsBody.UserData = this;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
		}


		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			// A particle is removed on the first update where the level is not Running, as well as
			// in StopSimulation.
			if (CurrentLevel.SimulationStatus != SimulationStatus.Running)
			{
				if (isParticle)
				{
					DisposeEntity();
				}
			}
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
			base.StopSimulation();

			if (isParticle)
			{
				DisposeEntity();
			}
		}
	}

}
