using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.App.CartoonPhysics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Xunit;

namespace CartoonPhysics.Tests
{
    // The electrical, science, gun and joint items of the sandbox, placed with LevelBase.AddNewItem, joined as the
    // game joins two items (both bodies, then CreateJoint), run with the editor's test button and then its Run button.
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

        [Fact]
        public void WallSwitchPowersMotorAndFanThroughConnectionsAndCutsThemOff()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                // a connection placed, then undone before its items are picked
                level.CommandManager.Add(new cmdOnNewItem(host.Engine, ItemTypes.Joints_ElectCnctn, new Vector2(200, 0)));
                host.Click(level.toolbar.ToolbarItems[EditorTests.Undo]);
                var wallSwitch = level.AddNewItem(ItemTypes.Elctrcl_WallSwitch, new Vector2(-400, 0));
                level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -60));
                var motor = level.AddNewItem(ItemTypes.Elctrcl_Motor, new Vector2(0, 100));
                var fan = level.AddNewItem(ItemTypes.Blower_Fan, new Vector2(0, 328));
                var blown = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(90, 300));
                var wire = Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, motor);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, fan);
                // a cable from the motor to the fan, deleted as the trash button deletes it: the other cables stay
                level.CommandManager.Add(new cmdOnItemDelete(host.Engine, Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, motor, fan)));
                host.TestAndRun(level);
                Assert.True(host.Until(() => blown.Position.X > 130 && Math.Abs(motor.Wheel.PhysicsBody.Rotation) > 1, 60),
                    "the powered motor turns its wheel and the powered fan blows the ball away: " + blown.Position);
                Assert.True(wallSwitch.IsOn && wire.IsOn && motor.IsOn && fan.IsOn);

                // a second ball through the switch turns it off: the connection and the motor go off with it
                var second = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -60));
                second.StartSimulation();
                Assert.True(host.Until(() => !wallSwitch.IsOn, 40));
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
                host.Click(level.toolbar.ToolbarItems[EditorTests.TestLevel]);
                // the editor's test button leaves the level Stopped, setting up; dragging an item makes it dynamic
                // while the pointer holds it, as the level does: it presses the button
                ball.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
                host.Frames(3);
                ball.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
                Assert.True(button.IsOn && motor.IsOn);

                level.ToggleSimulation(); // the Run button's handler
                Assert.True(host.Until(() => Math.Abs(motor.Wheel.PhysicsBody.Rotation) > 1, 30));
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
                var flareGun = level.AddNewItem(ItemTypes.Prjtl_FlrGn, new Vector2(-100, -250));
                flareGun.FlipDirection();
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, tennisGun);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, pigCannon);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, plungerCannon);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, flareGun);
                host.TestAndRun(level);
                // each shot leaves from the muzzle, on the gun's firing line: the flipped flare gun's to its left
                Prjtl_Flr flare = null;
                Assert.True(host.Until(() => (flare = level.Entities.OfType<Prjtl_Flr>().SingleOrDefault()) != null, 60), "the flare is fired");
                Assert.True(flare.Position.X < -140 && Math.Abs(flare.Position.Y + 250) < 2, "flare at " + flare.Position);
                Ball_TennisBall shot = null;
                Assert.True(host.Until(() => (shot = level.List_ItemBase.OfType<Ball_TennisBall>().FirstOrDefault(b => b.Position.X > -100)) != null, 60), "a tennis ball is fired");
                Assert.True(Math.Abs(shot.Position.Y - 100) < 2, "tennis ball at " + shot.Position);
                Assert.True(host.Until(() => level.List_ItemBase.OfType<Ball_TennisBall>().Count(b => b.Position.X > -100) >= 2, 60), "tennis balls fired");
                Assert.True(host.Until(() => level.List_ItemBase.OfType<Ball_LilPiggy>().Count(p => p.Position.X > 300) == 1, 60), "the pig flies");
                // the plunger flies to the wall and sticks there
                var plunger = level.Entities.OfType<Prjtl_Plunger>().Single();
                Vector2 last = plunger.Position;
                Assert.True(host.Until(() => { bool still = plunger.Position.X > 550 && plunger.Position == last; last = plunger.Position; return still; }, 120),
                    "plunger at " + plunger.Position);
                Vector2 stuck = plunger.Position;
                // what knocks it moves it a little: the weld holds it there
                host.Frames(30);
                Assert.True(host.Until(() => Vector2.Distance(stuck, plunger.Position) < 2, 30), "plunger at " + stuck + " then " + plunger.Position);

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
                // saved while a wormhole and a rope still wait for what they join to be picked
                level.AddNewItem(ItemTypes.Joints_WrmHle, new Vector2(0, 200));
                level.AddNewItem(ItemTypes.Joints_Rope, new Vector2(100, 200));
                level.FileName = "wormhole";
                host.Click(level.toolbar.ToolbarItems[2]);
                Assert.True(host.Until(() => host.Screen<SaveScreen>() == null, 60));
                Assert.True(File.Exists(Path.Combine(host.Engine.PathToSandbox, "wormhole.sbx")));
                var pulled = level.AddNewItem(ItemTypes.Ball_BowlingBall, new Vector2(-420, 100));
                var pushed = level.AddNewItem(ItemTypes.Ball_BowlingBall, new Vector2(420, -100));
                host.TestAndRun(level);
                Assert.True(host.Until(() => pulled.Velocity.X > 1 && pushed.Velocity.X > 1, 5),
                    "the black hole pulls sideways: " + pulled.Velocity + ", the white hole pushes away: " + pushed.Velocity);
                level.ToggleSimulation();
                pulled.DisposeEntity();
                pushed.DisposeEntity();

                var wormhole = (Joints_WrmHle)level.AddNewItem(ItemTypes.Joints_WrmHle, Vector2.Zero);
                wormhole.body1 = blackHole.PhysicsBody;
                wormhole.body2 = whiteHole.PhysicsBody;
                wormhole.CreateJoint();
                var ball = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-300, 0));
                level.ToggleSimulation(); // the Run button's handler, from the Stopped test
                Assert.True(host.Until(() => ball.Position.X > 250, 6), "carried to the white hole: " + ball.Position);

                // the wormhole's rope holds the white hole within its length of the black hole: dragged, it is dynamic
                level.ToggleSimulation();
                float length = (whiteHole.Position - blackHole.Position).Length();
                whiteHole.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
                host.Frames(90);
                Assert.True((whiteHole.Position - blackHole.Position).Length() < length + 2, "held at " + whiteHole.Position);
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
                level.AddNewItem(ItemTypes.Sci_TrctrBm, new Vector2(150, -300));
                var crate = level.AddNewItem(ItemTypes.Crate_Wooden, new Vector2(150, -240));
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, gravity);
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, rocket);
                host.TestAndRun(level);
                Assert.True(host.Until(() => lifted.Velocity.Y < 0, 3), "the tractor beam lifts: " + lifted.Velocity);
                // the crate's broken pieces, no items, fall through the other beam
                crate.BreakItem();
                host.Frames(3);
                Assert.True(host.Until(() => Math.Abs(level.PhysicsSimulation.Gravity.X + 20) < 0.1f, 120), "gravity turns sideways: " + level.PhysicsSimulation.Gravity);
                Assert.True(host.Until(() => level.Entities.OfType<Prjtl_Rocket>().SingleOrDefault()?.Position.Y < 100, 60), "the rocket flies up");
            });
        }

        [Fact]
        public void DeletedMagnetTakesItsFieldWithIt()
        {
            GameHost.Run(host =>
            {
                var level = host.OpenSandbox();
                var magnet = level.AddNewItem(ItemTypes.Misc_Magnet, new Vector2(300, -200));
                host.Frames(2);
                level.CommandManager.Add(new cmdOnItemDelete(host.Engine, magnet)); // as the trash button deletes it
                // two balls fall side by side, one of them where the magnet's field rested while setting up
                var ball = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(0, -200));
                var beside = level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-150, -200));
                host.TestAndRun(level);
                Assert.True(host.Until(() => beside.Position.Y > 150, 120));
                Assert.InRange(ball.Position.Y, beside.Position.Y - 2, beside.Position.Y + 2);
            });
        }

        // A powered motor turns the belt's wheel through the pulley: the belt carries the crate resting on it.
        [Fact]
        public void ConveyorBeltCarriesWhatRestsOnItOnceItsWheelTurns()
        {
            GameHost.Run(host =>
            {
                LevelBase level = host.OpenSandbox();
                var wallSwitch = level.AddNewItem(ItemTypes.Elctrcl_WallSwitch, new Vector2(-400, 0));
                level.AddNewItem(ItemTypes.Ball_TennisBall, new Vector2(-400, -60));
                var motor = level.AddNewItem(ItemTypes.Elctrcl_Motor, new Vector2(-100, 100));
                var belt = level.AddNewItem(ItemTypes.Misc_ConveyorBelt, new Vector2(200, 300));
                var crate = level.AddNewItem(ItemTypes.Crate_Metal, new Vector2(200, 250));
                Join<Joints_ElectCnctn>(level, ItemTypes.Joints_ElectCnctn, wallSwitch, motor);
                Join<Joints_Pulley>(level, ItemTypes.Joints_Pulley, motor, belt);
                host.Frames(2);
                host.TestAndRun(level);
                Assert.True(host.Until(() => Math.Abs(crate.Position.X - 200) > 40, 90), "carried: " + crate.Position);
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
                level.AddNewItem(ItemTypes.Joints_Rope, new Vector2(-200, 0)); // placed, its items not yet picked
                level.AddNewItem(ItemTypes.Joints_Mount, new Vector2(200, 0));
                var cart = level.AddNewItem(ItemTypes.Vehicle_Cart, new Vector2(500, -150));
                host.TestAndRun(level);
                Assert.True(host.Until(() => onRope.Position.X < 150 && Math.Abs(motor1.Wheel.PhysicsBody.Rotation) > 1, 60), "it swings down on the rope and the motor turns");
                Assert.InRange((onRope.Position - platform.Position).Length(), 170, 185);
                Assert.InRange((onMount.Position - platform.Position).Length(), 170, 185);
                Assert.True(motor1.IsOn);
                Assert.Equal(motor1.Wheel.PhysicsBody.Rotation, motor2.Wheel.PhysicsBody.Rotation, 1);
                Assert.InRange(cart.Position.X, 450, 550); // the cart runs where it was placed
            });
        }

        [Fact]
        public void LaserHeatsWhatItsBeamMeetsAndTheLeafBlowerBlows()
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
                host.TestAndRun(level);
                Assert.True(host.Until(() => laser.IsOn && crate.Temperature > 10, 60), "heated: " + crate.Temperature + " laser on " + laser.IsOn + " crate " + crate.Position);
                Assert.True(host.Until(() => ball.Position.X > 300, 60), "blown: " + ball.Position);
            });
        }
    }
}
