/*
 * A thrusting rocket body that pushes itself along its facing and trails smoke. While the level
 * runs, Update applies a constant force along the body's current rotation, and it spawns a smoke
 * particle every second frame. Instances marked as particles remove themselves once the level is
 * no longer running. Sci_Rocket creates one of these when it is turned on.
 */
using System;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Screens;

using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Particles;
using Weldebex.Lib.Vrtc.Screens.Windows;
using Weldebex.Lib.Vrtc.Graphics.Levels;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Screens;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_Rocket : ItemBase
    {
        public static Texture2D texture;

        public Prjtl_Rocket(vxEngine Engine, World world, Vector2 position)
            : this(Engine, world, position, true) { }

        /// <summary>
        /// The three-argument constructor also passes true, so a rocket is a particle unless a
        /// caller says otherwise.
        /// </summary>
        bool isParticle = true;
        public Prjtl_Rocket(vxEngine Engine, World world, Vector2 position, bool isParticle)
            : base(Engine, texture, world, position, true)
        {
            this.isParticle = isParticle;

            ItemType = ItemTypes.Sci_Rocket;

            this.PhysicsBody =
                Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(world,
                ConvertUnits.ToSimUnits(46),
                ConvertUnits.ToSimUnits(72), 10f,
                ConvertUnits.ToSimUnits(Position));

            // Set the physics properties
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
            this.PhysicsBody.UserData = this;
            this.PhysicsBody.FixedRotation = false;
            this.PhysicsBody.Restitution = 0.05f;

            Origin = new Vector2(
                base.Texture.Width / 2f, base.Texture.Height / 2f);
        }

        public override void Update(GameTime gameTime)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                // The direction (-sin r, cos r) scaled by -3500 gives (sin r, -cos r)·3500. At
                // rotation 0 the force is (0, -3500), and at π/2 it is (3500, 0), so the thrust
                // turns with the body.
                PhysicsBody.ApplyForce(new Vector2(
                    -(float)Math.Sin(PhysicsBody.Rotation),
                    (float)Math.Cos(PhysicsBody.Rotation)) * -3500);

            }

            // count runs 1, then 2 and resets at 2, so smoke spawns on every second Update. off
            // flips sign on each spawn, giving -1, 1, -1 and so on to the particle.
            count++;
            if (count % 2 == 0)
            {
                count = 0;
                off *= -1;
                new Particle_Rocket_Smoke(Engine, PhysicsSimulation,
                    this.Position, off);
            }

            // Particle rockets dispose here whenever the level is not running, not only through
            // StopSimulation.
            if (CurrentLevel.SimulationStatus != SimulationStatus.Running && isParticle)
                Dispose(true);
            base.Update(gameTime);
        }

        int count = 0;
        int off = 1;

        /// <summary>
        /// Prepares the object for level building
        /// </summary>
        public override void StopSimulation()
        {
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            base.StopSimulation();
            if (isParticle)
                Dispose(true);
        }

    }
}
