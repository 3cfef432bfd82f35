/*
 * A static cannon, 102 by 64 pixels, that fires one Ball_LilPiggy particle the first time it is
 * turned on during a running simulation. HasFired blocks further shots until StopSimulation resets
 * it and restores the loaded-cannon texture. The cannon switches to the Empty texture once it has
 * fired.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types.Can;
using Weldebex.Lib.Vrtc.Core.Object.Solid;


namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_PigCannon : ItemBase
    {
		public static CrtnTexturePack Textures = new CrtnTexturePack();
     	public static Texture2D Empty;
		public Prjtl_PigCannon(Weldebex.Lib.Vrtc.Core.vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position)
		{
			ItemType = ItemTypes.Prjtl_PigCannon;
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(102), ConvertUnits.ToSimUnits(64), 1F, ConvertUnits.ToSimUnits(Position));
			HasOnTexture = true;

			PhysicsBody.UserData = this;
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.Restitution = 0.25F;
			PhysicsBody.FixedRotation = true;

			Texture = Textures.Main;
			Texture_Dia = Textures.Diagram;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

		}

		public override void StartSimulation()
		{
			base.StartSimulation();

		}

		bool HasFired;
		/// <summary>
		/// Switches between 1 and -1 on each FlipDirection call.
		/// </summary>
		float DirectionFactor = 1;
		public override void StopSimulation()
		{
			HasFired = false;
			Texture = Textures.Main;
			base.StopSimulation();
		}

		public override void FlipDirection()
		{
			DirectionFactor *= -1;
			base.FlipDirection();
		}

		public override void TurnOn()
		{
			base.TurnOn();
			// Turning the cannon on while editing, or after it has fired, does nothing beyond
			// base.TurnOn.
			if (!HasFired && CurrentLevel.SimulationStatus == SimulationStatus.Running)
			{
				
					HasFired = true;
				Texture = Empty;
					// The ball spawns at the cannon's centre as a particle, so it disposes of
					// itself when the run ends. Collisions between the two bodies are ignored so
					// the ball does not hit the barrel it starts inside.
					Ball_LilPiggy ball = new Ball_LilPiggy(Engine, PhysicsSimulation, Position, true);
					PhysicsBody.IgnoreCollisionWith(ball.PhysicsBody);
					ball.StartSimulation();
					// Moves the ball 50 pixels along the barrel's axis, converted to simulation
					// units and signed by FlipFactor. At rotation 0 this is 50 pixels to the
					// right, or to the left when flipped.
					ball.PhysicsBody.Position += (FlipFactor * ConvertUnits.ToSimUnits(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation))) * 50);
					// The force is scaled by the ball's mass, so its acceleration does not depend
					// on the mass. It is applied only once, as a single kick.
					ball.PhysicsBody.ApplyForce(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * 5000 * FlipFactor * ball.PhysicsBody.Mass);

			}
		}
    }
}
