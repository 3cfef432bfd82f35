/*
 * A heavy rectangular item that stays fixed in place while a level is edited and falls and tumbles
 * freely once the simulation starts. StartSimulation and StopSimulation switch the body between
 * dynamic and static-with-fixed-rotation. The collision handler plays one of three shared
 * bowling-ball sounds per contact, louder at higher acceleration.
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
    public class Misc_KtchnSnk : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();


        public Misc_KtchnSnk(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Misc_KtchnSnk;

            // A 70 by 48 pixel box converted to simulation units at the item's position; the mass
            // of 10000 makes it hard for other items to push.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(70), ConvertUnits.ToSimUnits(48), 1, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.Mass = 10000;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            PhysicsBody.OnCollision += BaseOnCollision;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            // BounceCount rises on every contact, even silent ones, and picks the sound in
            // rotation: remainder 1 gives SndFx1, 2 gives SndFx2, and 0 gives SndFx3.
            BounceCount++;
            if (Acceleration.Length() > 0)
            {
                switch (BounceCount % 3)
                {
                    // Volume is the acceleration length divided by 10, so a length of 5 plays at
                    // 0.5.
                    case 1: PlaySound(this, Ball_BowlingBall.SndFx1, Acceleration.Length()/10, 0); break;
                    case 2: PlaySound(this, Ball_BowlingBall.SndFx2, Acceleration.Length()/10, 0); break;
                    default: PlaySound(this, Ball_BowlingBall.SndFx3, Acceleration.Length()/10, 0); break;
                }
        }

            // Returning true keeps the contact, so the collision still resolves physically.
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
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }
    }
}
