/*
 * Models a static 128 by 32 pixel conveyor belt driven by a pulley wheel joined to it. The wheel's
 * angular velocity sets the tangent speed written into every contact the belt holds, so touching
 * bodies are carried along. Collisions during a run add contacts and separations remove them. The
 * whole-number wheel speed reaching 0 or 5 turns the belt animation off or on, and starting or
 * stopping the simulation moves the joint anchor between WheelPosition and OffScreenPosition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Containers;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.InputManager;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Graphics.Primitive;
using Weldebex.Lib.Vrtc.Graphics.Particles;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Storage;

using System.Collections.Generic;

namespace Weldebex.App.CartoonPhysics
{
    public class Misc_ConveyorBelt : ItemBase
    {
        #region Variables
        
        RevoluteJoint _joint;

        /// <summary>
        /// Wheel angular velocity from the previous Update, used to detect a change in its
        /// whole-number part.
        /// </summary>
        private float previousAngularVelocity;

        public static Texture2D AnimatedBackground;

        vxAnimationSprite2D BeltAnimation;


        public static Texture2D Animation;

        public float TangentSpeed { get; set; }

        /// <summary>
        /// Either 1 or -1; FlipDirection toggles it to reverse the belt.
        /// </summary>
        int DirectionFactor = 1;

        /// <summary>
        /// Live contacts whose tangent speed is rewritten on every Update.
        /// </summary>
        List<Contact> contacts = new List<Contact>();

        public static CrtnTexturePack Textures = new CrtnTexturePack();

        #endregion Variables

        #region Initialization

        public Misc_ConveyorBelt(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            PhysicsBody = BodyFactory.CreateRectangle(world,
                    ConvertUnits.ToSimUnits( 128),
                    ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(base.Position), null);
            PhysicsBody.Position = ConvertUnits.ToSimUnits(base.Position);

            ItemType = ItemTypes.Misc_ConveyorBelt;
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Friction = 1.5f;

            HasOnTexture = true;

            // Starting value only; Update recomputes it from the wheel each frame.
            TangentSpeed = -150;

            PhysicsBody.OnCollision += CharacterOnCollision;
            PhysicsBody.OnSeparation += PhysicsBody_OnSeparation;


            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);

            BeltAnimation = new vxAnimationSprite2D(Animation, 4, 4, 1, new Vector2(0, 0), 0.15f, true);

            Wheel = new Misc_PulleyWheel(Engine, world, position, 0.5f);

            // The joint starts anchored at OffScreenPosition on the belt; StartSimulation moves
            // the anchor to WheelPosition.
            _joint = new RevoluteJoint(PhysicsBody, Wheel.PhysicsBody, OffScreenPosition, Vector2.Zero, false);

            world.AddJoint(_joint);

            WheelPosition = Vector2.UnitX;


        }

        public void StartWheel()
        {
            PlayAnimation(BeltAnimation);
            Texture = AnimatedBackground;
            Wheel.PhysicsBody.FixedRotation = false;

            IsOn = true;

        }

        public void StopWheel()
        {
            StopAnimation();
            Texture = Textures.Main;
            IsOn = false;
        }

        #endregion Initialization

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Speeds are truncated to int, so only a change in the whole part counts: the belt
            // stops on reaching 0 and starts on reaching exactly 5, so 4.9 does not start it and 6
            // leaves it as it was.
            if ((int)Wheel.PhysicsBody.AngularVelocity != (int)previousAngularVelocity)
            {
                if ((int)Wheel.PhysicsBody.AngularVelocity == 0)
                {
                    StopWheel();
                }
                else if ((int)Wheel.PhysicsBody.AngularVelocity == 5)
                {
                    StartWheel();
                }


            }
            // A wheel at 5 with DirectionFactor 1 gives 5 × -30 = -150, the constructor's starting
            // value; a flipped belt gives +150.
            TangentSpeed = (Wheel.PhysicsBody.AngularVelocity) * (-30) * DirectionFactor;

            foreach (Contact c in contacts)
            {
                c.TangentSpeed = TangentSpeed;
            }


            previousAngularVelocity = Wheel.PhysicsBody.AngularVelocity;
        }

        public override void FlipDirection()
        {
            DirectionFactor *= -1;
            base.FlipDirection();
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {

            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                contact.TangentSpeed = TangentSpeed;
                // Contacts are tracked only while the simulation runs.
                contacts.Add(contact);
            }

            return true;
        }

        private void PhysicsBody_OnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            // Removes every stored contact joining these two fixtures, in either order, so the
            // belt stops driving that body.
            contacts.RemoveAll(c => (c.FixtureA == fixtureA && c.FixtureB == fixtureB) || (c.FixtureA == fixtureB && c.FixtureB == fixtureA));
        }

        public override void Draw()
        {
            base.Draw();


        }

        public override void StartSimulation()
        {
            base.StartSimulation();
            // The anchor moves in at start and back to OffScreenPosition at stop, so the wheel
            // link only sits on the belt during a run.
            _joint.LocalAnchorA = WheelPosition;
            Wheel.PhysicsBody.FixedRotation = false;

            foreach (Contact c in contacts)
            {

                // Applies the current speed to any stored contacts as the run begins.
                c.TangentSpeed = TangentSpeed;
            }



        }

        public override void StopSimulation()
        {
            _joint.LocalAnchorA = OffScreenPosition;
            base.StopSimulation();

            // StopWheel resets the texture and animation whatever the wheel's speed is.
            StopWheel();



        }

        #endregion Update and Draw
    }
}
