/*
 * Creates a small static circular item that registers itself in the current level's
 * GravityDirections list when constructed and removes itself when disposed. While the item is on,
 * its alternate texture alpha pulses smoothly between 0 and 1. Stopping the simulation resets that
 * pulse.
 */
using System;
using Microsoft.Xna.Framework;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;

using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.App.CartoonPhysics
{
	public class Sci_GravityDir : ItemBase
	{
		public static CrtnTexturePack Textures = new CrtnTexturePack();



		private float TotalTime;

		public Sci_GravityDir(vxEngine Engine, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.World world, Vector2 position)
			: base(Engine, Textures.Main, world, position, true)
		{
			this.Texture_Dia = Textures.Diagram;

			ItemType = ItemTypes.Sci_GravityDir;

			// A circle with radius 0.5 in simulation units and density 1.
			PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateCircle(world, .5f, 1f, Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(Position), null);
			PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
			PhysicsBody.FixedRotation = true;
			PhysicsBody.Restitution = 0.65f;


			SetAdditionalTexture(new Point(11, 13));
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);


			// Every instance joins the level's list here, and DisposeEntity takes it out again.
			CurrentLevel.GravityDirections.Add(this);

			Alpha_Alt = 0;
		}

		public override void StopSimulation()
		{
			base.StopSimulation();

			this.Alpha_Alt = 0;
			// Resetting the timer makes the next pulse start from the middle of the wave again.
			this.TotalTime = 0;
		}


		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			if (IsOn)
			{
				TotalTime += ElapsedTime;
				// Sine mapped into 0..1. At TotalTime 0 it gives 0.5, and the wave repeats every
				// 2π/3 units of TotalTime.
				Alpha_Alt =(float) ((1 + Math.Sin(TotalTime * 3)) / 2);

				vxConsole.WriteToInGameDebug(Alpha_Alt);
			}
		}

		public override void DisposeEntity()
		{
			CurrentLevel.GravityDirections.Remove(this);
			base.DisposeEntity();
		}
	}
}
