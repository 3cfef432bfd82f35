/*
 * A launcher that spits out tennis balls at a fixed update interval while it is switched on during
 * a running simulation, until it has fired twenty. Update drives the timing through ballCount and
 * timeCount. Each ball is placed ahead of the muzzle and pushed along the item's rotation, and one
 * of four sounds plays per ball in rotation. StopSimulation resets both counters, so every run
 * starts with a full supply.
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
    public class Prjtl_TnsBllGn : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;
        public static SoundEffect SndFx4;

        /// <summary>
        /// Balls fired this run, and updates counted since the last shot.
        /// </summary>
        int ballCount = 0;
        int timeCount = 0;

        /// <summary>
        /// With one shot every 10 qualifying updates, twenty balls take 200 updates.
        /// </summary>
        int MaxBallCount = 20;

        public Prjtl_TnsBllGn(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(100), ConvertUnits.ToSimUnits(64), 1, ConvertUnits.ToSimUnits(Position), null);

            ItemType = ItemTypes.Prjtl_TnsBllGn;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (IsOn && ballCount < MaxBallCount && CurrentLevel.SimulationStatus == SimulationStatus.Running)
                {
                timeCount++;
                // The timer advances only while the item is on, running and under the cap, so
                // switching it off holds the timer where it is.
                if (timeCount == 10)
                    {
                    ballCount++;
                    timeCount = 0;
                    // DoCreationAnimation is turned off so that each ball appears at once.
                    Ball_TennisBall ball = new Ball_TennisBall(Engine, PhysicsSimulation, Position, true) { DoCreationAnimation = false };
        
                        // Each ball starts inside the launcher body, so collisions between the two
                        // are switched off.
                        PhysicsBody.IgnoreCollisionWith(ball.PhysicsBody);
                        ball.StartSimulation();
                        // Moves the ball 50 pixels out along the firing direction, mirrored by
                        // FlipFactor.
                        ball.PhysicsBody.Position += FlipFactor * ConvertUnits.ToSimUnits(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * 50);
                        // A force of 2500 along the same direction, not scaled by the ball's mass.
                        ball.PhysicsBody.ApplyForce(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * 2500 * FlipFactor);

                    // Here BounceCount only cycles the sounds: remainders 1, 2, 3 and 0 pick
                    // SndFx1 through SndFx4.
                    BounceCount++;
                    switch (BounceCount % 4)
                        {
                        case 1: PlaySound(this, SndFx1, 1.0f, 0); break;
                        case 2: PlaySound(this, SndFx2, 1.0f, 0); break;
                        case 3: PlaySound(this, SndFx3, 1.0f, 0); break;
                        default: PlaySound(this, SndFx4, 1.0f, 0); break;
                        }
                    }
            }          
        }

        public override void FlipDirection()
        {
            base.FlipDirection();
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
            ballCount = 0;
            timeCount = 0;
        }
    }
}
