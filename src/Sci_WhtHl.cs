/*
 * Places a static circular sensor body that a Farseer gravity controller uses as its source, and
 * keeps a spinning distortion sprite centred on it. The constructor builds the body, registers it
 * with the controller and adds the controller to the world, so the field exists from construction
 * on. StartSimulation and StopSimulation then switch its strength between -30 and 0. DisposeEntity
 * takes the controller back out of the physics simulation after the base teardown.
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
    public class Sci_WhtHl : ItemBase
    {
        /// <summary>
        /// Shared by every instance, so Main and Diagram must be loaded before the first
        /// constructor call, which reads their sizes.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();


        GravityController GravityController;

        vxDistortionEntity2D dist;

        public Sci_WhtHl(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Sci_WhtHl;
            PhysicsBody = BodyFactory.CreateCircle(world, 1, 1, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            // As a sensor the body reports overlaps but does not collide, so other bodies pass
            // through it.
            PhysicsBody.IsSensor = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            // The reach is 150 display units converted to simulation units, the space the body
            // positions live in.
            GravityController = new GravityController(-30, ConvertUnits.ToSimUnits(150), 0);

            GravityController.AddBody(PhysicsBody);

            world.AddController(GravityController);

            dist = new vxDistortionEntity2D(Engine, Sci_BlckHl.DistortionMap, world, position);
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = false;
            GravityController.Strength = -30;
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
            // Spins the distortion by a fixed 0.1336 per update, not scaled by gameTime, so its
            // speed follows the update rate.
            dist.Rotation -= 0.1336f;
        }
    }
}
