/*
 * A cannon that fires a single plunger when switched on during a running simulation, and the
 * plunger, which welds itself to the first body it strikes. The cannon owns its plunger. HasFired
 * limits it to one shot per run, and StopSimulation disposes the plunger and clears the flag so
 * the next run can fire again. The plunger keeps a reference back to its cannon so it never welds
 * to it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_PlungerCannon : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        bool HasFired;
        Prjtl_Plunger Plunger;

        public Prjtl_PlungerCannon(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Prjtl_PlungerCannon;
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(72), ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            HasOnTexture = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Fires once per run and only while running, so switching the cannon on during editing
            // does nothing beyond the base behaviour.
            if (!HasFired && CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                HasFired = true;
                // A unit vector along the body's rotation, reversed by FlipFactor when the item is
                // mirrored.
                Vector2 direction = new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * FlipFactor;
                // Spawned 50 pixels ahead of the cannon's centre along the firing direction.
                Plunger = new Prjtl_Plunger(this, Engine, PhysicsSimulation, Position + direction * 50);
                Plunger.Rotation = Rotation;
                // Without this the plunger would overlap the barrel and collide with it on launch.
                PhysicsBody.IgnoreCollisionWith(Plunger.PhysicsBody);
                // Scaling the force by the plunger's mass gives the same launch acceleration
                // whatever its density.
                Plunger.PhysicsBody.ApplyForce(direction * 5000 * Plunger.PhysicsBody.Mass);
            }
        }

        public override void StopSimulation()
        {
            HasFired = false;
            if (Plunger != null)
            {
                Plunger.DisposeEntity();
                Plunger = null;
            }
            base.StopSimulation();
        }
    }

    public class Prjtl_Plunger : ItemParticle
    {
        /// <summary>
        /// Must be assigned before any plunger is built, because the constructor passes it to the
        /// base.
        /// </summary>
        public static Texture2D Textures_Main;
        Prjtl_PlungerCannon Cannon;
        WeldJoint WeldJoint;

        public Prjtl_Plunger(Prjtl_PlungerCannon Cannon, vxEngine Engine, World world, Vector2 position)
            : base(Engine, Textures_Main, world, position)
        {
            this.Cannon = Cannon;
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(32), ConvertUnits.ToSimUnits(16), 2, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.Restitution = 0f;
            PhysicsBody.OnCollision += PhysicsBody_OnCollision;
            // Copies the cannon's mirroring so the sprite faces the way it was fired.
            SpriteEffect = Cannon.SpriteEffect;
        }

        bool PhysicsBody_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Welds at most once and never to the cannon; the hit body becomes the first joint
            // body and the plunger the second.
            if (WeldJoint == null && fixtureB.Body != Cannon.PhysicsBody)
            {
                WeldJoint = JointFactory.CreateWeldJoint(PhysicsSimulation, fixtureB.Body, fixtureA.Body, Vector2.Zero, fixtureB.Body.Position - fixtureA.Body.Position, false);
            }
            return true;
        }

        public override void DisposeEntity()
        {
            IsAlive = false;
            base.DisposeEntity();
            // A joint exists only if the plunger hit something, so it is removed only in that
            // case.
            if (WeldJoint != null)
            {
                PhysicsSimulation.RemoveJoint(WeldJoint);
            }
        }
    }
}
