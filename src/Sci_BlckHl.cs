/*
 * A black hole that attracts nearby bodies while the simulation runs and teleports any non-static
 * body that touches it to a linked white hole. A gravity controller added to the world at
 * construction does the attracting. Its strength is zero while editing, is raised in
 * StartSimulation, and DisposeEntity removes the controller from the world again. A distortion
 * entity follows the item and spins on each update to draw the warp effect.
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
    public class Sci_BlckHl : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D DistortionMap;

        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;

        /// <summary>
        /// Exit for teleported bodies; while it is null, touching bodies are left where they are.
        /// </summary>
        public Sci_WhtHl WormholeExit;

        GravityController GravityController;

        vxDistortionEntity2D dist;

        public Sci_BlckHl(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Sci_BlckHl;
            // The radius 0.5 is in simulation units.
            PhysicsBody = BodyFactory.CreateCircle(world, 0.5f, 10000, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            // As a sensor, bodies pass into it rather than bouncing off, and ignoring gravity
            // keeps world gravity off it.
            PhysicsBody.IsSensor = true;
            PhysicsBody.IgnoreGravity = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            // Reach is 150 pixels converted to simulation units; strength starts at zero so
            // nothing is pulled while the level is being edited.
            GravityController = new GravityController(1.0f, ConvertUnits.ToSimUnits(150), 0);

            GravityController.Strength = 0f;
            // This body is the source that others are drawn toward.
            GravityController.AddBody(PhysicsBody);

            // The controller belongs to the world, which is why DisposeEntity removes it again.
            world.AddController(GravityController);

            PhysicsBody.OnCollision += CharacterOnCollision;

            dist = new vxDistortionEntity2D(Engine, DistortionMap, world, position);
        }

        public override void StartSimulation()
        {
            // The body stays static during a run; only the gravity strength changes.
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = false;
            GravityController.Strength = 0.5f;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            GravityController.Strength = 0f;
            base.StopSimulation();
        }

        public override void DisposeEntity()
        {
            base.DisposeEntity();
            PhysicsSimulation.RemoveController(GravityController);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            dist.Position = Position;
            // Spins the distortion by a fixed 0.2004 radians per update.
            dist.Rotation += 0.2004f;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            // Acts only during a run and only on movable bodies; static scenery touching the
            // sensor is ignored.
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                if (WormholeExit != null)
                {
                    // Moves the body without touching its velocity, so it leaves the exit still
                    // moving as it entered.
                    fixtureB.Body.Position = WormholeExit.PhysicsBody.Position;
                    BounceCount++;

                    // The sound cycles per teleport: remainders 1, 2 and 0 pick SndFx1, SndFx2 and
                    // SndFx3.
                    switch (BounceCount % 3)
                    {
                        case 1: PlaySound(this, SndFx1, 1.0f, 0); break;
                        case 2: PlaySound(this, SndFx2, 1.0f, 0); break;
                        default: PlaySound(this, SndFx3, 1.0f, 0); break;
                    }
                }
            }
            

            // Returning true keeps the contact active.
            return true;
        }
    }
}
