/*
 * Builds a pinball flipper from two bodies: a static circular pivot and a dynamic 120 by 32 pixel
 * rectangle joined to it by a motorised revolute joint with angle limits. At rest the motor turns
 * slowly toward the upper limit. Any collision on the flipper reverses the motor at high speed
 * toward the lower limit, and Update counts frames before restoring the rest speed. The Triggered
 * flag and the CountToRest counter carry that state between the collision handler and Update.
 */
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

using Microsoft.Xna.Framework;



namespace Weldebex.App.CartoonPhysics
{
    public class PinBall_Flippers : ItemBase
    {
        RevoluteJoint PinJoint;

        public PinBall_Flippers(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateCircle(world, 0.75f, 1.0f,
                ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0f;
            PhysicsBody.FixedRotation = true;



            this.Texture = Engine.AssetCreator.TextureFromShape(
                PhysicsBody.FixtureList[0].Shape, MaterialType.Leather, Color.SandyBrown);

            Origin = new Vector2(
                base.Texture.Width / 2f, base.Texture.Height / 2f);

            // The flipper's centre sits 60 pixels left of the pivot, so with its 120 pixel length
            // its right end lands on the pivot's centre.
            Vector2 offset = new Vector2(60f, 0.0f);

            PinBall_Flippers_Flipper flipperA =
                new PinBall_Flippers_Flipper(Engine, world, position - offset);

            // The local anchors are 60 pixels right of the flipper's centre, which is its right
            // end, and the pivot's own centre, so the flipper swings about its end.
            PinJoint = JointFactory.CreateRevoluteJoint(world, flipperA.PhysicsBody, 
                PhysicsBody, ConvertUnits.ToSimUnits(offset), 
                    ConvertUnits.ToSimUnits(Vector2.Zero));

            // The torque cap bounds how hard the motor can push. The positive rest speed of 10
            // rad/s drives the flipper to the upper limit and holds it there.
            PinJoint.MaxMotorTorque = 50000;
            PinJoint.MotorEnabled = true;
            PinJoint.MotorSpeed = 10.0f;

            PinJoint.LimitEnabled = true;
            // Degrees are converted to radians: -30° is about -0.524 and 5° about 0.087, so the
            // flipper sweeps 35° in total.
            PinJoint.LowerLimit = -30.0f * ((float)System.Math.PI / 180f);
            PinJoint.UpperLimit = 5.0f * ((float)System.Math.PI / 180f);


            // Only the flipper body's contacts trigger the flick; the pivot has no handler.
            flipperA.PhysicsBody.OnCollision += CharacterOnCollision;
            flipperA.PhysicsBody.OnSeparation += CharacterOnSeparation;

            Origin = new Vector2(
                base.Texture.Width / 2f, base.Texture.Height / 2f);
        }


        bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            // Returning true keeps the contact, so the hitting object still collides normally
            // while the motor reverses.
            PinJoint.MotorSpeed = -2000.0f;
            Triggered = true;
            return true;
        }

        void CharacterOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
        }

        bool Triggered = false;
        int CountToRest = 0;
        /// <summary>
        /// Add per tick functionality
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update.</param>
        public override void Update(GameTime gameTime)
        {
            if (Triggered)
            {
                // Each Update after a trigger adds one, and on the 31st the count passes 30 and
                // the rest speed returns. A new collision during the count sets Triggered again
                // but doesn't reset CountToRest, so the window still ends 31 updates after the
                // first hit.
                CountToRest++;
                if (CountToRest > 30)
                {
                    CountToRest = 0;
                    Triggered = false;
                    PinJoint.MotorSpeed = 10.0f;
                }
            }

            base.Update(gameTime);
        }
    }


    class PinBall_Flippers_Flipper : ItemBase
    {
        public PinBall_Flippers_Flipper(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(world,
                ConvertUnits.ToSimUnits(120), ConvertUnits.ToSimUnits(32), 1.0f,
                ConvertUnits.ToSimUnits(Position));


            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.Restitution = 0.5f;


            this.Texture = Engine.AssetCreator.TextureFromShape(
                PhysicsBody.FixtureList[0].Shape, MaterialType.Leather, Color.LimeGreen);

            Origin = new Vector2(
                base.Texture.Width / 2f, base.Texture.Height / 2f);
        }


        public override void StartSimulation()
        {
            PhysicsBody.FixedRotation = false;
            PhysicsBody.Restitution = 0.5f;
            base.StartSimulation();
        }

        /// <summary>
        /// Prepares the object for level building
        /// </summary>
        public override void StopSimulation()
        {
            // Restitution is 0.5 while running and 0 while building, so the flipper bounces
            // objects only during a simulation.
            PhysicsBody.Restitution = 0.0f;
            base.StopSimulation();
        }

    }
}
