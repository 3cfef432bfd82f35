/*
 * A launcher item that sits still as a sensor. When turned on during a running level, it swaps to
 * a launched texture and releases a separate Prjtl_Rocket at its own position and rotation. The
 * EnginesOn flag limits launching to once per run. StopSimulation clears that flag and restores
 * the normal texture, so the next run can launch again.
 */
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

namespace Weldebex.App.CartoonPhysics
{
    public class Sci_Rocket : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D LaunchedTexture;
        private bool enginesOn;
        public bool EnginesOn { get { return enginesOn; } set { enginesOn = value; } }

        public Sci_Rocket(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Textures.Main, world, position, true)
        {
            // These pixel sizes set the body's dimensions through ConvertUnits as well as the
            // item's own Width and Height.
            Width = 110; Height = 128;

            ItemType = ItemTypes.Sci_Rocket;

            base.Texture = Textures.Main;
            this.Texture_Dia = Textures.Diagram;
            this.PhysicsBody =
                Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(world,
                ConvertUnits.ToSimUnits(Width),
                ConvertUnits.ToSimUnits(Height), 10f,
                ConvertUnits.ToSimUnits(Position));

            // Set the physics properties
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;
            // As a sensor, the body reports overlaps but doesn't push other bodies.
            this.PhysicsBody.IsSensor = true;

            Origin = new Vector2(
                base.Texture.Width / 2f, base.Texture.Height / 2f);
            Origin_Dia = new Vector2(
                Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        
        public override void TurnOn()
        {
            base.TurnOn();
            // The guard means that repeated TurnOn calls in one run, or calls while building,
            // launch nothing beyond what base.TurnOn does.
            if (!EnginesOn && CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                EnginesOn = true;
                if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
                {
                    base.Texture = LaunchedTexture;
                    // The spawned rocket uses the three-argument constructor, so it is a particle
                    // and removes itself when the level stops running.
                    new Prjtl_Rocket(
                        Engine, this.PhysicsSimulation, this.Position).Rotation = this.Rotation;
                }
            }
        }

        #region Disable Physics

        /// <summary>
        /// Prepares the object for level playing/testing
        /// </summary>
        public override void StartSimulation()
        {
            // The launcher stays static while running and only its rotation is freed, so physics
            // never moves it.
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            this.PhysicsBody.FixedRotation = false;

            base.StartSimulation();
        }

        /// <summary>
        /// Prepares the object for level building
        /// </summary>
        public override void StopSimulation()
        {
            EnginesOn = false;
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            base.Texture = Textures.Main;
            base.StopSimulation();
        }
        #endregion
    }
}
