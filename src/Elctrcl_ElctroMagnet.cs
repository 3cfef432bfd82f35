/*
 * Implements an electromagnet: a 96 by 32 pixel static body paired with a separate 128 by 128
 * pixel sensor body, called the detector, that collects nearby metal items. While the level is
 * stopped, metal items entering the detector are added to a list with gravity switched off, and
 * items leaving are removed with gravity restored. While the magnet is on, Update pulls every
 * listed item toward the magnet's centre with a fixed force. Update, TurnOn, TurnOff and
 * StopSimulation keep moving the detector between the magnet's position and the origin.
 * StopSimulation restores gravity on the items, empties the list and turns the magnet off.
 */
#region

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Utilities;
using BodyFactory = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory;

#endregion

namespace Weldebex.App.CartoonPhysics
{
    public class Elctrcl_ElctroMagnet : Elctrcl_BaseItem
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        private Body detector;
        /// <summary>
        /// Half the side of the square detector: 64 * 2 gives a detector 128 pixels square, centred
        /// on the magnet.
        /// </summary>
        private int detectorOffset = 64;
        /// <summary>
        /// Items currently held by the magnet. Filled and emptied only by the detector's collision
        /// and separation handlers, and cleared in StopSimulation.
        /// </summary>
        private List<vxEntity2D> entities = new List<vxEntity2D>();
        private Vector2 Direction = Vector2.UnitY;
        public static Texture2D TextureOn;

        public Elctrcl_ElctroMagnet(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Elctrcl_ElctroMagnet;
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(96),
                                                      ConvertUnits.ToSimUnits(32), 1.0f,
                                                      ConvertUnits.ToSimUnits(Position));
            detector = BodyFactory.CreateRectangle(world, 
                ConvertUnits.ToSimUnits(detectorOffset * 2), ConvertUnits.ToSimUnits(detectorOffset * 2), 1.0f,
                      ConvertUnits.ToSimUnits(Position));
            // As a sensor, the detector reports overlaps but never pushes other bodies.
            detector.IsSensor = true;
            HasOnTexture = true;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width/2.0f, Texture.Height/2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2.0f, Texture_Dia.Height/2.0f);
            detector.OnCollision += CharacterOnCollision;
            detector.OnSeparation += HandleOnSeparation;
        }

        /// <summary>
        /// Runs only while the level is stopped and only for non-static bodies. The other body's
        /// UserData is cast to ItemBase, so that body is expected to belong to an item. Returning
        /// true lets the contact go ahead.
        /// </summary>
        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Stopped)
            {
                if (fixtureB.Body.BodyType != BodyType.Static)
                {
                    if (((ItemBase)fixtureB.Body.UserData).ItemMaterialType == ItemMaterialType.Metal)
                {
                    vxConsole.WriteLine(((ItemBase) fixtureB.Body.UserData).ItemType.ToString());
                    entities.Add((ItemBase) fixtureB.Body.UserData);
                    fixtureB.Body.IgnoreGravity = true;
                }
                }
            }
            return true;
        }

        /// <summary>
        /// Undoes CharacterOnCollision for a metal body leaving the detector, under the same
        /// stopped and non-static conditions.
        /// </summary>
        private void HandleOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Stopped)
            {
            if (fixtureB.Body.BodyType != BodyType.Static)
            {
                if (((ItemBase) fixtureB.Body.UserData).ItemMaterialType == ItemMaterialType.Metal)
                {
                    entities.Remove((ItemBase) fixtureB.Body.UserData);
                    fixtureB.Body.IgnoreGravity = false;
                }
            }
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            Texture = TextureOn;
            // Moves the detector onto the magnet so it can register items straight away.
            detector.Position = PhysicsBody.Position;
        }

        public override void TurnOff()
        {
            base.TurnOff();
            Texture = Textures.Main;
            // Parks the detector at the origin and releases every held item back to normal
            // gravity. The list itself is kept.
            detector.Position = new Vector2(0, 0);
            detector.Rotation = PhysicsBody.Rotation;

            foreach (ItemBase item in entities)
            {
                item.PhysicsBody.IgnoreGravity = false;
            }
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Update(gameTime);
            // A unit vector along the magnet's local negative Y axis, rotated by the body's angle;
            // at rotation 0 it is (0, -1).
            Direction = new Vector2((float)Math.Sin(PhysicsBody.Rotation), -1*(float)Math.Cos(PhysicsBody.Rotation));
            Direction.Normalize();
            if (IsOn)
            {
                for (int i = 0; i < entities.Count; i++)
                {
                    if (entities[i] != null)
                    {
                        // The vector from the item to the magnet, normalised, so the pull is
                        // always 1000 force units whatever the distance.
                        Vector2 direction = PhysicsBody.Position - entities[i].PhysicsBody.Position;
                        direction.Normalize();

                        entities[i].PhysicsBody.ApplyForce(1000f*direction);
                    }
                }
            }
            // The detector follows the magnet while stopped and is parked at the origin while
            // running, so new items are gathered only during editing.
            if (SimulationStatus == SimulationStatus.Stopped)
            {
                detector.Position = PhysicsBody.Position;
                detector.Rotation = PhysicsBody.Rotation;
            }
            else
            {
                detector.Position = new Vector2(0,0);
                detector.Rotation = PhysicsBody.Rotation;
            }
        }

        public override void StartSimulation()
        {
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // ResetGravity runs on each held item before the list is cleared, so no item keeps
            // gravity switched off after the run.
            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i] != null && entities[i] is ItemBase)
                {
                    ((ItemBase)entities[i]).ResetGravity();
                }
            }
            entities.Clear();
            TurnOff();
            detector.Position = new Vector2(0, 0);
            detector.Rotation = PhysicsBody.Rotation;
            base.StopSimulation();
        }
    }
}
