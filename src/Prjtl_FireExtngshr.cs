/*
 * Fire-extinguisher item that works as a thruster. While the simulation runs and its companion
 * trigger sensor has been set, it pushes its body, loops a spray sound and spawns smoke puffs on
 * alternating sides. The constructor creates the trigger and excludes it from colliding with the
 * body, and Update moves it to a point 40 px from the body each frame. StartSimulation makes the
 * body dynamic and clears the burst counter and trigger flag; StopSimulation makes it static again
 * and stops the sound. Collisions with most things cycle through four metal clank sounds.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_FireExtngshr : ItemBase
    {
        Prjtl_FireExtngshr_Trigger Trigger;

        public static SoundEffect Sndfx;
        SoundEffectInstance snd_spray;

        public static Texture2D Icon;

        bool DoSound;

        public Prjtl_FireExtngshr(vxEngine Engine, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.World world, Vector2 position)
            : base(Engine, Ball_Baseball.Textures.Main, world, position, true)
        {
            ItemType = ItemTypes.Prjtl_FireExtngshr;
            this.ItemMaterialType = ItemMaterialType.Metal;

            PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(
                            world,
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(38),
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(64),
                            10, Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(Position));
            // The body is static until StartSimulation makes it dynamic.
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Restitution = (0.05f);
                   
            PhysicsBody.OnCollision += new Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.OnCollisionEventHandler(BaseOnCollision);

            Trigger = new Prjtl_FireExtngshr_Trigger(Engine, world, position);
            // The body ignores its own trigger sensor.
            PhysicsBody.IgnoreCollisionWith(Trigger.PhysicsBody);

            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);

            // Each extinguisher has its own sound instance, so its loop can start and stop
            // independently of other extinguishers.
            snd_spray = Sndfx.CreateInstance();
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
            // Restarting sets count to 0, so the first triggered update counts as 1.
            count = 0;
            Trigger.IsTriggered = false;
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
            snd_spray.IsLooped = false;
            snd_spray.Stop();
        }

        int count = 1;
        int off = 1;
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The trigger is repositioned on every update, even when the simulation is not
            // running.
            Trigger.Position = Position + GetRotatedVector(Rotation - MathHelper.PiOver2) * 40;
            if(CurrentLevel.SimulationStatus== SimulationStatus.Running)
            {
                if (Trigger.IsTriggered)
                {
                    count++;
                    // Thrust happens on counted updates 1–149, 176–182 and 206–209: one long
                    // burst, then two short ones. On the other counts the sound is stopped.
                    if (count < 150 ||
                        (count > 175 && count < 183) ||
                         (count > 205 && count < 210))
                    {
                        Vector2 dirn = new Vector2((float)Math.Sin(PhysicsBody.Rotation), -(float)Math.Cos(PhysicsBody.Rotation));
                        dirn.Normalize();
                        // At rotation 0, dirn is (0,-1), so the applied force is (0,3500).
                        PhysicsBody.ApplyForce(dirn * -3500);

                        // Volume follows both the settings and the level's transition alpha.
                        snd_spray.Volume = Engine.Settings.Audio.SoundEffectVolume *
                                            CurrentLevel.TransitionAlpha;

                        // Any exception from Play is swallowed. The state then stays non-playing,
                        // so the next thrusting update tries again.
                        if (snd_spray.State != SoundState.Playing)
                            try
                            {
                                snd_spray.IsLooped = true;
                                snd_spray.Play();
                            }
                            catch { }

                        // A puff spawns every 2nd counted update on desktop and every 4th on
                        // Android or iOS.
                        int factor = 2;
                        switch (Engine.PlatformType)
                        {
                            case Weldebex.Lib.Vrtc.Core.vxPlatformType.Android:
                            case Weldebex.Lib.Vrtc.Core.vxPlatformType.IOS:
                                factor = 4;
                                break;
                        }

                        if(count%factor==0)
                        {
                            // Flipping off makes successive puffs alternate sides and spin
                            // direction.
                            off*=-1;
                            
                            Vector2 CFactor = GetRotatedVector(Rotation+MathHelper.PiOver2)*-50;
                            new Prjtl_FireExtngshr_Smoke(Engine, PhysicsSimulation, Position + CFactor, dirn, off);
                        }
                    }
                    else
                    {
                        snd_spray.Stop();
                    }
                }
            }
            base.Update(gameTime);
        }


        /// <summary>
        /// The trigger, spikes and wormholes return early with no sound. Any other item, or a body
        /// with no item, increments BounceCount and plays a clank. The method always returns true,
        /// so every contact is kept.
        /// </summary>
        public override bool BaseOnCollision(Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Fixture fixtureA, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            ItemBase o = GetItem(fixtureB.Body);
            if (o != null)
            {
                switch (o.ItemType)
                {
                    case ItemTypes.Prjtl_FireExtngshr_Trigger:
                    case ItemTypes.MysticalObjects_Spike1:
                    case ItemTypes.MysticalObjects_Spike2:
                    case ItemTypes.MysticalObjects_Spike3:
                    case ItemTypes.MysticalObjects_Spike4:
                    case ItemTypes.MysticalObjects_Spike5:
                    case ItemTypes.Joints_WrmHle:
                        return true;
                    default:
                        DoSound = true;
                        break;
                }
            }
            BounceCount++;
            // BounceCount values 1, 2, 3 and 4 map to SndFx1–4, then the cycle repeats. Volume is
            // acceleration length / 20, so 10 gives 0.5.
            switch (BounceCount % 4)
            {
                case 1:
                    PlaySound(this, Crate_Metal.SndFx1, this.Acceleration.Length() / 20);
                    break;
                case 2:
                    PlaySound(this, Crate_Metal.SndFx2, this.Acceleration.Length() / 20);
                    break;
                case 3:
                    PlaySound(this, Crate_Metal.SndFx3, this.Acceleration.Length() / 20);
                    break;
                default:
                     PlaySound(this, Crate_Metal.SndFx4, this.Acceleration.Length() / 20);
                    break;
            }
            return true;
        }
    }
}
