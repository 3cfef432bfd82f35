/*
 * Implements an electric motor: a 64 by 48 pixel static body that drives a pulley wheel through a
 * motorised revolute joint. The constructor creates the wheel at the motor's position and joins it
 * with the joint anchored at OffScreenPosition. StartSimulation moves the anchor to WheelPosition,
 * sets the motor's torque and speed, and enables the motor if the motor is already on. TurnOn and
 * TurnOff switch the joint's motor and the wheel's rotation lock, so a switch can start or stop
 * the wheel mid-run. StopSimulation moves the anchor back to OffScreenPosition and disables the
 * motor.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

#endregion

namespace Weldebex.App.CartoonPhysics
{
    public class Elctrcl_Motor : Elctrcl_BaseItem
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        private RevoluteJoint _joint;

        public Elctrcl_Motor(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Elctrcl_Motor;
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64),
                                                      ConvertUnits.ToSimUnits(48), 1.0f,
                                                      ConvertUnits.ToSimUnits(Position));

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width/2.0f, Texture.Height/2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2.0f, Texture_Dia.Height/2.0f);

            // The 0.25 is passed straight to BodyFactory.CreateCircle as the radius, so it is in
            // simulation units, unlike the pixel sizes converted elsewhere.
            Wheel = new Misc_PulleyWheel(Engine,world,position,0.25f);
            // With false, the anchors are local: OffScreenPosition on the motor body and the
            // wheel's centre.
            _joint = new RevoluteJoint(PhysicsBody, Wheel.PhysicsBody, OffScreenPosition, Vector2.Zero,false);
            world.AddJoint(_joint);

        }

        public override void TurnOn()
        {
            base.TurnOn();

                // Enabling the motor takes effect on the running joint straight away. Unlocking
                // the wheel's rotation lets the motor turn it.
                _joint.MotorEnabled = true;
            Wheel.PhysicsBody.FixedRotation = false;
        }

        public override void TurnOff()
        {
            base.TurnOff();
            _joint.MotorEnabled = false;
            Wheel.PhysicsBody.FixedRotation = true;
        }

        public override void StartSimulation()
        {
            // Moves the joint's anchor on the motor body to WheelPosition, so the wheel is held
            // there for the run.
            _joint.LocalAnchorA = WheelPosition;
            Wheel.PhysicsBody.Awake = true;
            Wheel.PhysicsBody.FixedRotation = false;

            if (IsOn)
            {
                _joint.MotorEnabled = true;
            }
            // Set on every start. MotorSpeed is in radians per second, and the high torque limit
            // lets the motor keep that speed under load.
            _joint.MaxMotorTorque = 100000;
            _joint.MotorSpeed = 5;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            // Moves the anchor back to OffScreenPosition and disables the motor, undoing
            // StartSimulation.
            _joint.LocalAnchorA = OffScreenPosition;
            Wheel.PhysicsBody.Awake = true;
            _joint.MotorEnabled = false;
            base.StopSimulation();
        }
    }
}
