/*
 * A static launcher item that, when switched on during a running simulation, spawns one Prjtl_Flr
 * in front of itself and pushes it away along its facing. A HasFired flag allows a single shot per
 * run and is cleared in StopSimulation. DirectionFactor, negated by FlipDirection, decides whether
 * the shot goes along or against the body's rotation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.AssetManagement;
using Weldebex.Lib.Vrtc.Core.CollisionManagement;
using Weldebex.Lib.Vrtc.Core.Constants;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Inputs;
using Weldebex.Lib.Vrtc.Core.Mathematics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using VellevioMath = Weldebex.Lib.Vrtc.Core.Mathematics.vxMath;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_FlrGn : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        /// <summary>
        /// Either 1 or -1. Each FlipDirection negates it, so two flips restore the original
        /// direction.
        /// </summary>
        private float DirectionFactor = 1;
        /// <summary>
        /// Set on the first shot and cleared only in StopSimulation, so later TurnOn calls in the
        /// same run fire nothing.
        /// </summary>
        bool HasFired = false;

        public Prjtl_FlrGn(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Prjtl_FlrGn;
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(64), 1, ConvertUnits.ToSimUnits(base.Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(base.Texture.Width / 2f, base.Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override void StartSimulation()
        {
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Clearing the flag re-arms the launcher for the next run.
            this.HasFired = false;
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
            // A TurnOn outside a running simulation does only the base work and does not use up
            // the shot.
            if (!HasFired && CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                this.HasFired = true;
                if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
                {
                    // The new item starts at the launcher's own position and is started before it
                    // is moved and pushed.
                    var itm = new Prjtl_Flr(Engine, PhysicsSimulation, base.Position);
                    itm.StartSimulation();
                    // The offset and the force share the unit vector (cos r, sin r). At rotation 0
                    // with DirectionFactor 1, the item moves 50 px to the right and gets a force
                    // of (5000, 0); a DirectionFactor of -1 mirrors both. Only the offset goes
                    // through ConvertUnits.
                    itm.PhysicsBody.Position += ConvertUnits.ToSimUnits(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * 50 * DirectionFactor);
                    itm.PhysicsBody.ApplyForce(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * 5000 * DirectionFactor);
                }
            }
        }

    }
}
