/*
 * A tractor beam emitter that pushes movable items along a direction taken from its rotation while
 * they are inside a sensor box beside it. A separate sensor body, detector, records bodies
 * entering and leaving in entities during a run. Each Update applies a force to every listed item
 * and repositions the detector from the current rotation. StartSimulation and StopSimulation start
 * and stop the beam animation, and StopSimulation also empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer.Controllers;


namespace Weldebex.App.CartoonPhysics
{
    public class Sci_TrctrBm : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static Texture2D AnimationSprite;

        vxAnimationSprite2D mainAnimation;
        /// <summary>
        /// A second body, separate from PhysicsBody, so it is moved by hand each update and
        /// disposed alongside the item.
        /// </summary>
        Body detector;
        /// <summary>
        /// Distance in pixels from the emitter's centre to the detector's centre; the detector is
        /// twice this long, 128 pixels.
        /// </summary>
        int detectorOffset = 64;

        /// <summary>
        /// Holds null for bodies whose UserData is not an ItemBase, and one entry per fixture
        /// contact, so a body that touches with two fixtures appears twice.
        /// </summary>
        List<vxEntity2D> entities = new List<vxEntity2D>();

        Vector2 Direction = Vector2.UnitY;

        public Sci_TrctrBm(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Sci_TrctrBm;

            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(Position), null);
            detector = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(detectorOffset * 2), 1, ConvertUnits.ToSimUnits(Position), null);
            detector.IsSensor = true;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.00f;
            PhysicsBody.FixedRotation = true;

            // Replaces the blank texture that was passed to the base.
            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            mainAnimation = new vxAnimationSprite2D(AnimationSprite, 5, 5, 1, new Vector2(0, 0), 0.21f, true);

            detector.OnCollision += CharacterOnCollision;
            detector.OnSeparation += HandleOnSeparation;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                // Entries are added only during a run and only for non-static bodies.
                entities.Add(fixtureB.Body.UserData as ItemBase);
            }

            return true;
        }

        private void HandleOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                // Remove drops a single matching entry per separation, pairing with one add per
                // contact.
                entities.Remove(fixtureB.Body.UserData as ItemBase);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // At rotation 0 this is (0, -1), pointing toward negative Y, and it turns with the
            // body.
            Direction = new Vector2((float)Math.Sin(PhysicsBody.Rotation), -1 * (float)Math.Cos(PhysicsBody.Rotation));
            Direction.Normalize();

            // Every listed item is pushed with a force of 1000 along Direction on each update;
            // null entries are skipped.
            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i] != null)
                {
                    entities[i].PhysicsBody.ApplyForce(1000 * Direction);
                }
            }

            if (SimulationStatus == SimulationStatus.Running)
            {
                // The detector sits 64 pixels on the side opposite Direction. At rotation 0 it
                // spans from the emitter's centre to 128 pixels toward positive Y, so bodies there
                // are pushed back toward the emitter.
                detector.Position = (PhysicsBody.Position - ConvertUnits.ToSimUnits(Direction * detectorOffset));
                detector.Rotation = PhysicsBody.Rotation;
            }
            else
            {
                // Outside a run the detector is parked at the world origin.
                detector.Position = new Vector2(0, 0);
                detector.Rotation = PhysicsBody.Rotation;
            }
        }

        public override void StartSimulation()
        {
            base.StartSimulation();

            PlayAnimation(mainAnimation);
        }

        public override void StopSimulation()
        {
            // Cleared before the base stop, which also discards entries left over because
            // separations are ignored outside a run.
            entities.Clear();

            base.StopSimulation();

            StopAnimation();
        }

        public override void DisposeEntity()
        {
            base.DisposeEntity();
            // The detector is its own body, so it is disposed here on top of the base cleanup.
            detector.Dispose();
        }
    }
}
