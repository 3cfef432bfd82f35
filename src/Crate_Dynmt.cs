/*
 * Defines a dynamite crate: a 64 by 64 explosive box that is static while the level is edited and
 * dynamic during simulation. Contacts count bounces and play the wooden crate's rotating impact
 * sounds, then pass the contact on to the explosive base's own handling. Reaching maximum
 * temperature doubles the temperature. StopSimulation restores the main texture and a static,
 * non-sensor body, so the crate is ready for the next edit.
 */
using System;
using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Elements;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Graphics.Primatives;
using Weldebex.Lib.Vrtc.Graphics.Transition;
using Weldebex.Lib.Vrtc.Graphics.ParticleEffects;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.CustomPhysics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Utilities;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;

namespace Weldebex.App.CartoonPhysics
{
    public class Crate_Dynmt : ExplosiveItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Crate_Dynmt(vxEngine Engine, Farseer.Dynamics.World world, Vector2 position)
            : base(
            Engine,
            Textures.Main,
            world,
            position)
        {
            ItemType = ItemTypes.Crate_Dymnt;
            PhysicsBody = Farseer.Factories.BodyFactory.CreateRectangle(
                                world,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(64)).X,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(64)).Y,
                                1.0f,
                                Farseer.ConvertUnits.ToSimUnits(Position));

            // The body stays static until StartSimulation, so the crate holds its placed position
            // while editing.
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture_Dia = Textures.Diagram;

            Origin =
                        new Vector2((float)Texture.Width / 2f,
                        (float)Texture.Height / 2f);

            Origin_Dia =
                        new Vector2((float)Texture_Dia.Width / 2f,
                        (float)Texture_Dia.Height / 2f);

            // Both this class's override and BaseOnCollision are attached, so each contact runs
            // both handlers.
            PhysicsBody.OnCollision += Body_OnCollision;
            PhysicsBody.OnCollision += BaseOnCollision;
            UseRotation = false;

            MaxTemperatureReached += new EventHandler<EventArgs>(Crate_Wooden_MaxTemperatureReached);
            FireAnimation = new vxAnimationSprite2D(
                ExplosiveItemBase.FireAnimationSprite,
                5,
                1,
                5,
                new Vector2(0, -Texture.Height / 2 + 5),
                0.15f, false);
        }

        void Crate_Wooden_MaxTemperatureReached(object sender, EventArgs e)
        {
            // Doubles past the limit (100 becomes 200). No fire animation is started here.
            Temperature = MaxTemperature * 2;
        }

        public override bool Body_OnCollision(Farseer.Dynamics.Fixture fixtureA, Farseer.Dynamics.Fixture fixtureB, Farseer.Dynamics.Contacts.Contact contact)
        {
            // Counts every contact, including ones with no movement. During movement, BounceCount
            // % 3 picks the sound: remainder 1, 2 and 0 give SndFx1, SndFx2 and SndFx3, at volume
            // acceleration / 10.
            this.BounceCount++;

            if (Acceleration.Length() > 0)
            {
                switch (BounceCount % 3)
                {
                    case 1:
                        PlaySound(this, Crate_Wooden.SndFx1, (Acceleration.Length() / 10f), 0);
                        break;
                    case 2:
                        PlaySound(this, Crate_Wooden.SndFx2, (Acceleration.Length() / 10f), 0);
                        break;
                    default:
                        PlaySound(this, Crate_Wooden.SndFx3, (Acceleration.Length() / 10f), 0);
                        break;
                }
            }

            // The explosive base's handler runs last, and its return value decides whether the
            // contact is kept.
            return base.Body_OnCollision(fixtureA, fixtureB, contact);
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Resets the texture to the main image, so visual changes from a run do not carry over
            // into editing.
            Texture = Textures.Main;
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = true;
            // Makes sure the crate collides normally again after a reset.
            PhysicsBody.IsSensor = false;
            base.StopSimulation();
        }
    }
}
