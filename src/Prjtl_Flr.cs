/*
 * A glowing sensor ball that shares the laser's glow texture for both its textures. It stays
 * static while editing and turns dynamic for a run. StopSimulation ends by calling DisposeEntity,
 * so a flare does not carry over past the run it was used in. Its contacts go through
 * Body_OnCollision, which subclasses can override.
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
    public class Prjtl_Flr : ItemBase
    {
        public Prjtl_Flr(vxEngine Engine, World world, Vector2 position) : base(Engine, Sci_Laser.Texture_Glow, world, position, true)
        {
            Texture_Dia = Sci_Laser.Texture_Glow;

            ItemType = ItemTypes.Prjtl_Flr;

            // The radius 0.5 is already in simulation units, unlike the pixel sizes converted
            // elsewhere.
            PhysicsBody = BodyFactory.CreateCircle(world, 0.5f, 1, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Restitution = 0.65f;
            // As a sensor it reports contacts without physically blocking other bodies.
            PhysicsBody.IsSensor = true;
            // UserData points back to this item, so code that reads a body's UserData, such as the
            // laser's ray cast, can resolve it.
            PhysicsBody.UserData = this;

            PhysicsBody.OnCollision += Body_OnCollision;
           
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public virtual bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            return true;
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            base.StopSimulation();

            // Disposal comes after base.StopSimulation, so the base reset runs on a live entity.
            DisposeEntity();
        }
    }
}
