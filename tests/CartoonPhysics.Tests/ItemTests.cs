using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.App.CartoonPhysics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Xunit;

namespace CartoonPhysics.Tests
{
    // The electrical, science, gun and joint items of the sandbox, placed with LevelBase.AddNewItem, joined as the
    // game joins two items (both bodies, then CreateJoint), run with the level's own Run button handler.
    public class ItemTests
    {
        static T Join<T>(LevelBase level, ItemTypes type, ItemBase a, ItemBase b) where T : JointBase
        {
            var joint = (T)level.AddNewItem(type, (a.Position + b.Position) / 2);
            joint.body1 = a.PhysicsBody;
            joint.body2 = b.PhysicsBody;
            joint.CreateJoint();
            return joint;
        }

        // The editor's test button leaves the level Stopped; the Run button then toggles it to Running.
        static void Run(LevelBase level)
        {
            level.SimulationStatus = SimulationStatus.Stopped;
            level.ToggleSimulation();
        }

        [Fact]
        public void WallSwitchPowersMotorAndFanThroughConnectionsAndCutsThemOff()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var wallSwitch = level.AddNewItem(ItemTypes.Elctrcl_WallSwitch, new Vector2(-400, 0));
                level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -60));
                var motor = level.AddNewItem(ItemTypes.Elctrcl_Motor, new Vector2(0, 100));
                var fan = level.AddNewItem(ItemTypes.Blower_Fan, new Vector2(0, 328));
                var blown = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(90, 300));
                var wire = Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, motor);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, fan);
                Run(level);
                host.Frames(60);

                Assert.True(wallSwitch.IsOn && wire.IsOn && motor.IsOn && fan.IsOn);
                Assert.True(Math.Abs(motor.Wheel.PhysicsBody.Rotation) > 1, "the powered motor turns its wheel");
                Assert.True(blown.Position.X > 130, "the powered fan blows the ball away: " + blown.Position);

                // a second ball through the switch turns it off: the connection and the motor go off with it
                var second = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -60));
                second.StartSimulation();
                host.Frames(40);
                Assert.False(wallSwitch.IsOn);
                Assert.False(wire.IsOn);
                Assert.False(motor.IsOn);
                float stopped = motor.Wheel.PhysicsBody.Rotation;
                host.Frames(20);
                Assert.Equal(stopped, motor.Wheel.PhysicsBody.Rotation, 2);
            });
        }

        [Fact]
        public void PushButtonPressedWhileSettingUpPowersTheMotorOnRun()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var button = level.AddNewItem(ItemTypes.Elctrcl_PushButton, new Vector2(-400, 100));
                var motor = level.AddNewItem(ItemTypes.Elctrcl_Motor, new Vector2(0, 100));
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, button, motor);
                var ball = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, 60));
                level.SimulationStatus = SimulationStatus.Stopped;
                // dragging an item makes it dynamic while the pointer holds it, as the level does: it presses the button
                ball.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
                host.Frames(3);
                ball.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
                Assert.True(button.IsOn && motor.IsOn);

                level.ToggleSimulation();
                host.Frames(30);
                Assert.True(Math.Abs(motor.Wheel.PhysicsBody.Rotation) > 1);
            });
        }

        [Fact]
        public void GunsFireWhenPowered()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var wallSwitch = level.AddNewItem(ItemTypes.Elctrcl_WallSwitch, new Vector2(-400, 0));
                level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -60));
                var tennisGun = level.AddNewItem(ItemTypes.Prjtl_TnsBllGn, new Vector2(-100, 100));
                var pigCannon = level.AddNewItem(ItemTypes.Prjtl_PigCannon, new Vector2(100, -100));
                var plungerCannon = level.AddNewItem(ItemTypes.Prjtl_PlungerCannon, new Vector2(300, 200));
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, tennisGun);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, pigCannon);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, plungerCannon);
                Run(level);
                host.Frames(60);

                Assert.True(level.List_ItemBase.OfType<Ball_TennisBall>().Count(b => b.Position.X > -100) >= 2, "tennis balls fired");
                Assert.Single(level.List_ItemBase.OfType<Ball_LilPiggy>(), p => p.Position.X > 300);
                // the plunger flies to the wall and sticks there
                var plunger = level.Entities.OfType<Prjtl_Plunger>().Single();
                Vector2 stuck = plunger.Position;
                host.Frames(30);
                Assert.True(stuck.X > 550 && Vector2.Distance(stuck, plunger.Position) < 2, "plunger at " + stuck + " then " + plunger.Position);

                level.ToggleSimulation();
                host.Frames(3);
                Assert.Empty(level.List_ItemBase.OfType<Ball_LilPiggy>());
            });
        }

        [Fact]
        public void BlackHolePullsAndTheWormholeCarriesToTheWhiteHole()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var blackHole = level.AddNewItem(ItemTypes.Sci_BlckHl, new Vector2(-300, 100));
                var whiteHole = level.AddNewItem(ItemTypes.Sci_WhtHl, new Vector2(300, -100));
                var pulled = level.AddNewItem(ItemTypes.Ball_BowlingBall, new Vector2(-420, 100));
                Run(level);
                host.Frames(5);
                Assert.True(pulled.Velocity.X > 1, "the black hole pulls sideways: " + pulled.Velocity);
                level.ToggleSimulation();
                pulled.DisposeEntity();

                var wormhole = (Joints_WrmHle)level.AddNewItem(ItemTypes.Joints_WrmHle, Vector2.Zero);
                wormhole.body1 = blackHole.PhysicsBody;
                wormhole.body2 = whiteHole.PhysicsBody;
                wormhole.CreateJoint();
                var ball = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-300, 0));
                Run(level);
                host.Frames(6);
                Assert.True(ball.Position.X > 250, "carried to the white hole: " + ball.Position);
            });
        }

        [Fact]
        public void ScienceItemsMoveBodies()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var beam = level.AddNewItem(ItemTypes.Sci_TrctrBm, new Vector2(0, 0));
                var lifted = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(0, 60));
                var wallSwitch = level.AddNewItem(ItemTypes.Elctrcl_WallSwitch, new Vector2(-400, 0));
                level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -250));
                var gravity = level.AddNewItem(ItemTypes.Sci_GravityDir, new Vector2(300, 100));
                gravity.Rotation = MathHelper.PiOver2;
                var rocket = level.AddNewItem(ItemTypes.Sci_Rocket, new Vector2(400, 200));
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, gravity);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, rocket);
                Run(level);
                host.Frames(3);
                Assert.True(lifted.Velocity.Y < 0, "the tractor beam lifts: " + lifted.Velocity);
                host.Frames(30);

                Assert.Equal(-20, level.PhysicsSimulation.Gravity.X, 1);
                var launched = level.Entities.OfType<Prjtl_Rocket>().Single();
                Assert.True(launched.Position.Y < 100, "the rocket flies up: " + launched.Position);
            });
        }

        [Fact]
        public void JointsHoldTwoItemsTogether()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var platform = level.AddNewItem(ItemTypes.Cnstrctn_Stlpltfrm_0, new Vector2(0, -200));
                var onRope = level.AddNewItem(ItemTypes.Ball_BowlingBall, new Vector2(150, -100));
                var onMount = level.AddNewItem(ItemTypes.Ball_BowlingBall, new Vector2(-150, -100));
                var motor1 = level.AddNewItem(ItemTypes.Elctrcl_Motor, new Vector2(-300, 200));
                var motor2 = level.AddNewItem(ItemTypes.Elctrcl_Motor, new Vector2(300, 200));
                var wallSwitch = level.AddNewItem(ItemTypes.Elctrcl_WallSwitch, new Vector2(-500, 0));
                level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-500, -60));
                Join<Joints_Rope>(level, ItemTypes.Joints_Rope, platform, onRope);
                Join<Joints_Mount>(level, ItemTypes.Joints_Mount, platform, onMount);
                Join<Joints_Pulley>(level, ItemTypes.Joints_Pulley, motor1, motor2);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, motor1);
                Run(level);
                host.Frames(60);

                float rope = (onRope.Position - platform.Position).Length();
                Assert.InRange(rope, 170, 185);
                Assert.True(onRope.Position.X < 150, "it swings down on the rope");
                Assert.InRange((onMount.Position - platform.Position).Length(), 170, 185);
                Assert.True(motor1.IsOn && Math.Abs(motor1.Wheel.PhysicsBody.Rotation) > 1);
                Assert.Equal(motor1.Wheel.PhysicsBody.Rotation, motor2.Wheel.PhysicsBody.Rotation, 1);
            });
        }

        // The rules under them: a laser's ray starts on its own housing and must not heat it; a fast body
        // (leaf blower) stops at the level's border instead of passing through it.
        [Fact]
        public void LaserHeatsWhatItsBeamMeetsAndFastBodiesStayInTheLevel()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var wallSwitch = level.AddNewItem(ItemTypes.Elctrcl_WallSwitch, new Vector2(-400, 0));
                level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -60));
                var laser = level.AddNewItem(ItemTypes.Sci_Laser, new Vector2(0, 344));
                var crate = level.AddNewItem(ItemTypes.Crate_Metal, new Vector2(300, 328));
                var blower = level.AddNewItem(ItemTypes.Blower_Leaf, new Vector2(0, 200));
                var ball = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(90, 180));
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, laser);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, blower);
                Run(level);
                host.Frames(60);

                Assert.True(laser.IsOn && crate.Temperature > 10, "heated: " + crate.Temperature + " laser on " + laser.IsOn + " crate " + crate.Position);
                Assert.Equal(0, laser.Temperature);
                Assert.InRange(ball.Position.X, 300, 640);
            });
        }
    }
}
