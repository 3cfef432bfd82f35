/*
 * Builds a cart from a chassis, two sprung wheels and an outline body that GetBodyFromTexture
 * makes from Texture_Vechicle_Cart_verts, and switches them between a still editing state and a
 * running physics state. While running, the chassis is dynamic and a sensor and the outline does
 * the colliding; when stopped the roles reverse and the wheels go back to where the last run
 * began. Draw adds both wheel sprites after the base drawing.
 */
namespace Weldebex.App.CartoonPhysics
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    using Weldebex.Lib.Vrtc.Core;
    using Weldebex.Lib.Vrtc.Core.Entities;
    using Weldebex.Lib.Vrtc.Graphics;
    using Weldebex.Lib.Vrtc.Graphics.Animation;
    using Weldebex.Lib.Vrtc.Physics.Farseer;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

    public class Vehicle_Cart : ItemBase
    {
        /// <summary>
        /// Shared by every cart; the constructor reads the sizes of the main and diagram textures,
        /// so these must be loaded before the first cart is built.
        /// </summary>
        public static Texture2D Texture_Vechicle_Cart;
        public static Texture2D Texture_Vechicle_Cart_verts;
        public static Texture2D Texture_Vechicle_Cart_Dia;
        public static Texture2D Texture_Vechicle_Cart_Icon;
        public static Texture2D Texture_Vechicle_Cart_Wheel;
        public static Texture2D Texture_Vechicle_Cart_Wheel_Dia;


        private float _hz;

        private float _speed;

        /// <summary>
        /// Suspension joints: each wheel slides along a vertical axis on a spring of _hz hertz with
        /// _zeta damping.
        /// </summary>
        private WheelJoint _spring1, _spring2;

        private Body _wheel1, _wheel2;

        private float _zeta;


        /// <summary>
        /// Filled by StartSimulation and restored by StopSimulation.
        /// </summary>
        private Vector2 wheel1StrtPos = Vector2.Zero;
        private Vector2 wheel2StrtPos = Vector2.Zero;

        private Texture2D WheelTexture;

        private Body EdgeBody;


        public Vehicle_Cart(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            this.ItemType = ItemTypes.Vehicle_Cart;
            // The chassis starts with a 64 by 64 rectangle fixture; a six-point polygon fixture in
            // simulation units is added to the same body further down.
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(64),
                ConvertUnits.ToSimUnits(64),
                1f,
                ConvertUnits.ToSimUnits(this.Position));
            EdgeBody = GetBodyFromTexture(Texture_Vechicle_Cart_verts, world, BodyType.Static);
            EdgeBody.IsSensor = true;

                this._hz = 4.0f;
                this._zeta = 0.7f;
                this._speed = 50.0f;



            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Texture_Vechicle_Cart;
            Texture_Dia = Texture_Vechicle_Cart_Dia;
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
            this.Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            var csVerts = new Vertices();
            csVerts.Add(new Vector2(-1.5f, -0.5f));
            csVerts.Add(new Vector2(1.5f, -0.5f));
            csVerts.Add(new Vector2(1.5f, 0.0f));
            csVerts.Add(new Vector2(0.0f, 0.9f));
            csVerts.Add(new Vector2(-1.15f, 0.90f));
            csVerts.Add(new Vector2(-1.5f, 0.2f));

            var shape = new PolygonShape(csVerts, 1.0f);


            var circleShape = new CircleShape(0.75f, 1);

            PhysicsBody.Position = ConvertUnits.ToSimUnits(this.Position);
            PhysicsBody.CreateFixture(shape);

            _wheel1 = new Body(world);
            _wheel1.BodyType = BodyType.Dynamic;
            // Wheels sit 1.5 units to either side and 2 units along +y in simulation space: a
            // chassis at (10, 5) puts them at (8.5, 7) and (11.5, 7).
            _wheel1.Position = PhysicsBody.Position + new Vector2(-1.5f, 2.0f);
            _wheel1.CreateFixture(circleShape);
            _wheel1.Friction = 0.9f;
            WheelTexture = Texture_Vechicle_Cart_Wheel_Dia;



                _wheel2 = new Body(world);
                _wheel2.BodyType = BodyType.Dynamic;
                _wheel2.Position = PhysicsBody.Position + new Vector2(1.5f, 2.0f);
                _wheel2.CreateFixture(circleShape);
                _wheel2.Friction = 0.9f;



                Vector2 axis = new Vector2(0.0f, 1.0f);

                // The true flag makes _wheel1.Position a world-space anchor, so the joint attaches
                // at the wheel centre.
                _spring1 = new WheelJoint(PhysicsBody, _wheel1, _wheel1.Position, axis, true);
                _spring1.MotorSpeed = 0.0f;
                _spring1.MaxMotorTorque = 20.0f;
                // With target speed 0, the enabled motor resists wheel 1 turning with up to 20
                // torque, so it acts as a brake.
                _spring1.MotorEnabled = true;
                _spring1.Frequency = _hz;
                _spring1.DampingRatio = _zeta;
                world.AddJoint(_spring1);

                _spring2 = new WheelJoint(PhysicsBody, _wheel2, _wheel2.Position, axis, true);
                _spring2.MotorSpeed = 0.0f;
                _spring2.MaxMotorTorque = 10.0f;
                // Wheel 2's motor stays off, so this wheel rolls freely.
                _spring2.MotorEnabled = false;
                _spring2.Frequency = _hz;
                _spring2.DampingRatio = _zeta;
                world.AddJoint(_spring2);


            // Anchors at both bodies' origins, and the angle joint below locks their relative
            // angle, so the outline moves and turns with the chassis as one piece.
            JointFactory.CreateRevoluteJoint(world, PhysicsBody, EdgeBody, ConvertUnits.ToSimUnits(Vector2.Zero), ConvertUnits.ToSimUnits(Vector2.Zero), false);

            JointFactory.CreateAngleJoint(world, PhysicsBody, EdgeBody);

            // Start then Stop records the build-time wheel positions as start positions and leaves
            // the cart stopped; without it, the first StopSimulation would move both wheels to
            // Vector2.Zero.
            this.StartSimulation();
            this.StopSimulation();
        }


        public override void StartSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.EdgeBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = false;
            // Contacts during a run come from the outline's shape, not the chassis fixtures.
            EdgeBody.IsSensor = false;
            this.PhysicsBody.IsSensor = true;
            wheel1StrtPos = _wheel1.Position;
            wheel2StrtPos = _wheel2.Position;
            this.WheelTexture = Texture_Vechicle_Cart_Wheel;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.FixedRotation = true;
            EdgeBody.IsSensor = true;
            this.PhysicsBody.IsSensor = false;
            base.StopSimulation();
            // Copied after base.StopSimulation, so the outline takes whatever position and
            // rotation that call leaves on the chassis.
            EdgeBody.Position = PhysicsBody.Position;
            EdgeBody.Rotation = PhysicsBody.Rotation;
            _wheel1.Position = wheel1StrtPos;
            _wheel2.Position = wheel2StrtPos;
            _wheel1.AngularVelocity = 0;
            _wheel2.AngularVelocity = 0;
            this.WheelTexture = Texture_Vechicle_Cart_Wheel_Dia;
        }

        /// <summary>
        /// Each wheel is drawn at its simulation position converted to display units and rotated
        /// with its body about the texture centre; WheelTexture is the diagram wheel when stopped
        /// and the normal wheel when running.
        /// </summary>
        public override void Draw()
        {
            base.Draw();

                this.Engine.SpriteBatch.Draw(
                 this.WheelTexture,
                 ConvertUnits.ToDisplayUnits(_wheel1.Position),
                 null,
                 Color.White,
                 _wheel1.Rotation,
                 new Vector2(this.WheelTexture.Width / 2f, this.WheelTexture.Height / 2f),
                 1,
                 SpriteEffects.None,
                 0);






                this.Engine.SpriteBatch.Draw(
                 this.WheelTexture,
                 ConvertUnits.ToDisplayUnits(_wheel2.Position),
                 null,
                 Color.White,
                 _wheel2.Rotation,
                 new Vector2(this.WheelTexture.Width / 2f, this.WheelTexture.Height / 2f),
                 1,
                 SpriteEffects.None,
                 0);

        }
    }
}
