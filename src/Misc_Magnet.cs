/*
 * Defines a magnet item: a 64 by 32 pixel static body together with a separate 32 by 128 pixel
 * sensor body called the detector. While the simulation runs, the detector sits on the side
 * opposite the magnet's facing direction. Non-static bodies entering the detector are recorded and
 * lose gravity, and every Update pushes each recorded body along the facing direction. Bodies
 * leaving the detector, or all of them when the simulation stops, get their gravity back. When the
 * simulation is not running, the detector is moved to the world origin.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Weldebex.App.CartoonPhysics
{
    public class Misc_Magnet : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        /// <summary>
        /// This list holds the items currently inside the detector. A body without an ItemBase in
        /// UserData is stored as null and skipped later.
        /// </summary>
        List<vxEntity2D> entities = new List<vxEntity2D>();

        Body detector;

        /// <summary>
        /// The offset is in pixels. It sets both the detector's distance from the magnet and half
        /// its height, 64 of 128.
        /// </summary>
        int detectorOffset = 64;
        Vector2 Direction = Vector2.UnitY;


        public Misc_Magnet(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            this.ItemType = ItemTypes.Misc_Magnet;
            this.PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(32), 1F, ConvertUnits.ToSimUnits(Position));
            // The detector is a second body in the same world. It is never attached to the magnet,
            // so Update has to move it each frame.
            this.detector = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(32), ConvertUnits.ToSimUnits(detectorOffset * 2), 1F, ConvertUnits.ToSimUnits(Position));
            this.detector.IsSensor = true;

            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.0f;
            this.PhysicsBody.FixedRotation = true;
            base.Texture = Misc_Magnet.Textures.Main;
            this.Texture_Dia = Misc_Magnet.Textures.Diagram;
            this.Origin = new Vector2((float)base.Texture.Width / 2, (float)base.Texture.Height / 2);
            this.Origin_Dia = new Vector2((float)this.Texture_Dia.Width / 2, (float)this.Texture_Dia.Height / 2);
            this.detector.OnCollision += new OnCollisionEventHandler(this.CharacterOnCollision);
            this.detector.OnSeparation += new OnSeparationEventHandler(this.HandleOnSeparation);
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Contacts are only tracked while the level runs, and static bodies are ignored.
            if (this.CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                // The Contains check prevents duplicates when one body touches the detector
                // through more than one fixture.
                if (!this.entities.Contains(fixtureB.Body.UserData as ItemBase))
                    this.entities.Add(fixtureB.Body.UserData as ItemBase);
                fixtureB.Body.IgnoreGravity = true;
            }
            // Returning true lets the contact go ahead; the detector is a sensor, so it still does
            // not push anything.
            return true;
        }

        void HandleOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            if (this.CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                // Removing a body that is not in the list has no effect, but its gravity is still
                // restored.
                this.entities.Remove(fixtureB.Body.UserData as ItemBase);
                fixtureB.Body.IgnoreGravity = false;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The facing direction comes from the rotation. At rotation 0 it is (0, -1), and at
            // π/2 it is (1, 0).
            Direction = new Vector2((float)Math.Sin(this.PhysicsBody.Rotation), -1 * (float)Math.Cos(this.PhysicsBody.Rotation));
            Direction.Normalize();

            for (int i = 0; i < this.entities.Count; i++)
            {
                if (this.entities[i] != null)
                {
                    // A force of 1000 along Direction is applied to every tracked item on each
                    // Update, whatever its distance.
                    this.entities[i].PhysicsBody.ApplyForce(1000F * Direction);
                }
            }

            if (this.SimulationStatus == SimulationStatus.Running)
            {
                // The detector's centre sits 64 pixels behind the magnet, against Direction.
                // Because it is 128 pixels long, it reaches from the magnet's centre to 128 pixels
                // out, and the force pulls items back toward the magnet.
                this.detector.Position = (this.PhysicsBody.Position - ConvertUnits.ToSimUnits(Direction * detectorOffset));
                this.detector.Rotation = this.PhysicsBody.Rotation;
            }
            else
            {
                // While not running, the detector is parked at the world origin, which keeps it
                // away from the magnet during editing.
                this.detector.Position = new Vector2(0, 0);
                this.detector.Rotation = this.PhysicsBody.Rotation;

            }
        }

        public override void StartSimulation()
        {
            base.StartSimulation();

        }
        public override void StopSimulation()
        {
            // Each tracked item gets its gravity back before the list is cleared, so no item stays
            // weightless after a stop.
            for (int i = 0; i < this.entities.Count; i++)
            {
                if (this.entities[i] != null && this.entities[i] is ItemBase)
                {
                    ((ItemBase)this.entities[i]).ResetGravity();
                }
            }

            entities.Clear();

            base.StopSimulation();

        }

        public override void DisposeEntity()
        {
            // The detector is a separate body, so it has to be disposed here as well as the magnet
            // itself.
            this.detector.Dispose();
            base.DisposeEntity();
        }

    }
}
