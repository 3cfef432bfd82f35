/*
 * Builds sandbox scenes from item types and positions, starts the simulation as the user does,
 * then calls host.Frames and checks positions, statuses, body types and spawned entities. The Run
 * helper opens the sandbox, adds each item, lets two frames pass and calls TestAndRun. Item picks
 * the n-th item of a type from the level's item list in insertion order, and Count counts entities
 * of a type in the current 2D scene, which is where the broken pieces and roast are counted.
 * Buttons the level keeps in private LevelBase fields are read by reflection. Most waits poll
 * frame by frame up to a cap and then assert, so a slow effect fails instead of hanging.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Weldebex.App.CartoonPhysics;
using Weldebex.App.CartoonPhysics.Particles;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Xunit;

namespace CartoonPhysics.Tests
{
    // Run, Pause and Stop in the sandbox, and what the balls, crates, explosives, fires, construction and misc items do while running.
    // Level coordinates: the play area is centred on (0, 0), its floor at y = 360.
    public class SimulationTests
    {
        static vxButtonImage Button(LevelBase level, string name)
        {
            // GetField returns null for a field name that does not exist on LevelBase, so a
            // misspelt or renamed name throws NullReferenceException at GetValue.
            return (vxButtonImage)typeof(LevelBase).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level);
        }

        // The editor's test button, then the Run button, as the user starts the simulation in the sandbox.
        static LevelBase Run(GameHost host, params (ItemTypes type, float x, float y)[] items)
        {
            LevelBase level = host.OpenSandbox();
            foreach (var i in items)
                level.AddNewItem(i.type, new Vector2(i.x, i.y));
            host.Frames(2);
            host.TestAndRun(level);
            return level;
        }

        /// <summary>
        /// n is zero-based among the items of T in list order; ElementAt throws when fewer than n +
        /// 1 such items exist.
        /// </summary>
        static T Item<T>(LevelBase level, int n = 0) where T : ItemBase { return level.List_ItemBase.OfType<T>().ElementAt(n); }

        /// <summary>
        /// Counts in the scene's Entities, not in the level's item list.
        /// </summary>
        static int Count<T>(GameHost host) { return host.Engine.Current2DSceneBase.Entities.OfType<T>().Count(); }

        [Fact]
        public void RunPauseAndStopPutEveryItemBack()
        {
            GameHost.Run(host =>
            {
                // y grows downward, so both items start above the floor at y = 360 and fall once
                // the simulation runs.
                LevelBase level = Run(host, (ItemTypes.Ball_BowlingBall, -200, 0), (ItemTypes.Crate_Wooden, 200, -100));
                var ball = Item<Ball_BowlingBall>(level);
                var crate = Item<Crate_Wooden>(level);
                Assert.Equal(BodyType.Dynamic, ball.PhysicsBody.BodyType);
                // Up to 100 frames for both to pass y = 250, that is, to get within about 110
                // units of the floor.
                for (int i = 0; i < 100 && !(ball.Position.Y > 250 && crate.Position.Y > 250); i++)
                    host.Frames(1);
                Assert.True(ball.Position.Y > 250 && crate.Position.Y > 250, "both fall to the floor: " + ball.Position + " " + crate.Position);

                host.Click(Button(level, "_pauseBtn"));
                var pause = host.WaitFor<PauseScreen>();
                // A velocity set while paused must not move the ball for 5 frames, which proves
                // the physics does not step; after Resume the same velocity has to move it within
                // 30 frames.
                ball.PhysicsBody.LinearVelocity = new Vector2(5, 0);
                Vector2 held = ball.Position;
                host.Frames(5);
                Assert.Equal(held, ball.Position);
                // Entry 0 is Resume, the first entry of the pause menu.
                host.Click(pause.MenuEntries[0]);
                for (int i = 0; i < 30 && ball.Position == held; i++)
                    host.Frames(1);
                Assert.NotEqual(held, ball.Position);

                // Stop takes effect at once; after 3 frames each item is back at its placed
                // position, the ball's rotation is zero and its body is Static again, as it was
                // before Run.
                host.Click(Button(level, "_toggleSimBtn"));
                Assert.Equal(SimulationStatus.Stopped, level.SimulationStatus);
                host.Frames(3);
                Assert.Equal(new Vector2(-200, 0), ball.Position);
                Assert.Equal(new Vector2(200, -100), crate.Position);
                Assert.Equal(0f, ball.Rotation);
                Assert.Equal(BodyType.Static, ball.PhysicsBody.BodyType);
            });
        }

        [Fact]
        public void BallFallsAndBouncesOffTheFloor()
        {
            GameHost.Run(host =>
            {
                LevelBase level = Run(host, (ItemTypes.Ball_TennisBall, 0, -250));
                var ball = Item<Ball_TennisBall>(level);
                float lowest = float.MinValue;
                // lowest keeps the largest y seen, the deepest point, because y grows downward.
                // The check passes once the ball has gone below y = 300 and is now 100 higher than
                // that point; for example, deepest 340 and current 230 passes.
                Assert.True(host.Until(() => (lowest = Math.Max(lowest, ball.Position.Y)) > 300 && ball.Position.Y < lowest - 100, 100),
                    "falls to the floor and bounces back up: " + lowest + ", " + ball.Position.Y);
            });
        }

        [Fact]
        public void CampfireAndCandleIgniteWhatFallsOnThem()
        {
            GameHost.Run(host =>
            {
                // Wood over the campfire, metal over the candle, and the chicken crate at x = 0
                // with nothing under it; only the wooden crate is expected to catch fire.
                LevelBase level = Run(host, (ItemTypes.Fire_CampFire, -200, 320), (ItemTypes.Crate_Wooden, -200, 200),
                    (ItemTypes.Fire_Candle, 200, 320), (ItemTypes.Crate_Metal, 200, 200), (ItemTypes.Crate_Chkn, 0, 200));
                for (int i = 0; i < 60 && Item<Crate_Wooden>(level).ItemStatus != ItemStatus.OnFire; i++)
                    host.Frames(1);
                // Three more frames after the wooden crate first burns, to check that the status
                // holds rather than flickering back.
                host.Frames(3);
                Assert.Equal(ItemStatus.OnFire, Item<Crate_Wooden>(level).ItemStatus);
                Assert.Equal(ItemStatus.Normal, Item<Crate_Metal>(level).ItemStatus);
                Assert.Equal(ItemStatus.Normal, Item<Crate_Chkn>(level).ItemStatus);
            });
        }

        [Fact]
        public void BurningCratesBreakIntoPiecesTheChickenRoastsAndTheBarrelExplodes()
        {
            GameHost.Run(host =>
            {
                // Three campfires 500 apart, each under one item, so each item's fate is tested on
                // its own.
                LevelBase level = Run(host, (ItemTypes.Fire_CampFire, -500, 320), (ItemTypes.Crate_Wooden, -500, 200),
                    (ItemTypes.Fire_CampFire, 0, 320), (ItemTypes.Crate_Chkn, 0, 200),
                    (ItemTypes.Fire_CampFire, 500, 320), (ItemTypes.Exp_WoodenBarrel, 500, 200));
                var barrel = Item<Exp_WoodenBarrel>(level);
                bool barrelBurnt = false;
                // The barrel's status is sampled every frame because the exit check only sees that
                // it exploded; barrelBurnt records that it was on fire at some frame before that.
                for (int i = 0; i < 900 && !(Item<Crate_Wooden>(level).HasBroken && Item<Crate_Chkn>(level).HasBroken && barrel.HasExploded); i++)
                {
                    host.Frames(1);
                    barrelBurnt |= barrel.ItemStatus == ItemStatus.OnFire;
                }
                Assert.True(barrelBurnt && barrel.HasExploded, "the barrel burns a while, then explodes");
                Assert.Equal(ItemStatus.Broken, Item<Crate_Wooden>(level).ItemStatus);
                Assert.Equal(ItemStatus.Broken, Item<Crate_Chkn>(level).ItemStatus);
                // The broken chicken crate keeps its body but turns it into a sensor.
                Assert.True(Item<Crate_Chkn>(level).PhysicsBody.IsSensor);
                // Exactly one broken wooden crate, one broken chicken crate and one roast must be
                // spawned in the scene.
                Assert.Equal(1, Count<Crate_Wooden_Broken>(host));
                Assert.Equal(1, Count<Crate_Chkn_Broken>(host));
                Assert.Equal(1, Count<Crate_Chkn_Roast>(host));
            });
        }

        [Fact]
        public void NitroExplodesOnLandingBreaksAndPushesWhatIsNearAndSetsOffTheBarrel()
        {
            GameHost.Run(host =>
            {
                // The nitro at the origin falls and explodes on landing; the platform, ball and
                // barrel lie within its reach, and the metal crate 400 to the left lies outside
                // it.
                LevelBase level = Run(host, (ItemTypes.Crate_Nitro, 0, 0), (ItemTypes.Cnstrctn_Wdnpltfrm_0, -100, 250),
                    (ItemTypes.Ball_TennisBall, 120, 330), (ItemTypes.Exp_RedBarrel, 0, 200), (ItemTypes.Crate_Metal, -400, 328));
                var ball = Item<Ball_TennisBall>(level);
                var barrel = Item<Exp_RedBarrel>(level);
                for (int i = 0; i < 200 && !barrel.HasExploded; i++)
                    host.Frames(1);
                Assert.True(Item<Crate_Nitro>(level).HasExploded);
                Assert.True(barrel.HasExploded, "the nitro's blast sets off the barrel in its radius");
                Assert.True(Item<Cnstrctn_Wdnpltfrm_0>(level).HasBroken);
                // The platform breaks into exactly three Cnstrctn_Wdnpltfrm_Pc pieces.
                Assert.Equal(3, Count<Cnstrctn_Wdnpltfrm_Pc>(host));
                Assert.False(Item<Crate_Metal>(level).HasBroken);
                // Within 10 more polls the ball must be over 150 units from (120, 336).
                Assert.True(host.Until(() => Vector2.Distance(ball.Position, new Vector2(120, 336)) > 150, 10), "the blast pushes the ball away: " + ball.Position);
            });
        }

        [Fact]
        public void MineAndDynamiteExplodeEachTheirOwnWay()
        {
            GameHost.Run(host =>
            {
                // A baseball 350 above the mine, dynamite 220 above a candle, and a wooden crate
                // 100 to the right of the dynamite at floor level.
                LevelBase level = Run(host, (ItemTypes.Exp_ProximityMines, -400, 350), (ItemTypes.Ball_Baseball, -400, 0),
                    (ItemTypes.Fire_Candle, 0, 320), (ItemTypes.Exp_Dynamite, 0, 100), (ItemTypes.Crate_Wooden, 100, 328));
                var mine = Item<Exp_ProximityMines>(level);
                var dynamite = Item<Exp_Dynamite>(level);
                for (int i = 0; i < 60 && !(mine.HasExploded && dynamite.HasExploded); i++)
                    host.Frames(1);
                Assert.True(mine.HasExploded, "the ball falling on the mine sets it off");
                Assert.True(dynamite.HasExploded, "the candle sets off the dynamite at once");
                // After exploding, the dynamite's body is a sensor and no Dynamite_Wick item
                // remains in the level list.
                Assert.True(dynamite.PhysicsBody.IsSensor);
                Assert.DoesNotContain(level.List_ItemBase, i => i is Dynamite_Wick);
                Assert.True(Item<Crate_Wooden>(level).HasBroken, "the dynamite breaks the crate beside it");
            });
        }

        [Fact]
        public void SpringLaunchPadBalloonAndCactusDoWhatTheySay()
        {
            GameHost.Run(host =>
            {
                // Four setups side by side: ball on spring, ball over the launch pad trigger,
                // orange over the cactus, and balloon under spikes placed high at y = -250.
                LevelBase level = Run(host, (ItemTypes.Env_Sprng, -500, 344), (ItemTypes.Ball_TennisBall, -500, 250),
                    (ItemTypes.Env_LnchPd_Trgr, -250, 344), (ItemTypes.Ball_Baseball, -250, 100),
                    (ItemTypes.Misc_Cactus, 0, 320), (ItemTypes.Ball_Orange, 0, 100),
                    (ItemTypes.Envr_Spikes, 300, -250), (ItemTypes.Misc_Balloon, 300, 200));
                var sprung = Item<Ball_TennisBall>(level);
                var launched = Item<Ball_Baseball>(level);
                float sprungTop = float.MaxValue, launchedTop = float.MaxValue;
                // A fixed 30 frames while keeping each ball's smallest y, its highest point; a
                // value below 0 means it rose above the centre of the play area.
                for (int i = 0; i < 30; i++)
                {
                    host.Frames(1);
                    sprungTop = Math.Min(sprungTop, sprung.Position.Y);
                    launchedTop = Math.Min(launchedTop, launched.Position.Y);
                }
                Assert.True(sprungTop < 0, "the spring launches the ball: " + sprungTop);
                Assert.True(launchedTop < 0, "the launch pad's detector launches the ball: " + launchedTop);
                // The orange's body turns Static on the cactus and it stays above y = 300, short
                // of the floor.
                Assert.Equal(BodyType.Static, Item<Ball_Orange>(level).PhysicsBody.BodyType);
                Assert.True(Item<Ball_Orange>(level).Position.Y < 300, "the orange sticks on the cactus");
                Assert.True(Item<Misc_Balloon>(level).HasBroken, "the balloon rises and pops on the spikes");
            });
        }

        [Fact]
        public void TemperatureIgnitesOnlyWoodAndCoolsBackWhileRunning()
        {
            GameHost.Run(host =>
            {
                LevelBase level = Run(host, (ItemTypes.Cnstrctn_Plank_Wood64, -200, 0), (ItemTypes.Crate_Metal, 200, 0), (ItemTypes.Ball_TennisBall, 0, 0));
                var plank = Item<Cnstrctn_Plank_Wood64>(level);
                var metal = Item<Crate_Metal>(level);
                var ball = Item<Ball_TennisBall>(level);
                // Temperatures are set directly and checked after one frame: wood at its maximum
                // ignites and rises past the maximum, metal at its maximum stays Normal and cools,
                // and the ball at 40 cools but never below 0.
                metal.Temperature = metal.MaxTemperature;
                ball.Temperature = 40;
                plank.Temperature = plank.MaxTemperature;
                host.Frames(1);
                Assert.Equal(ItemStatus.OnFire, plank.ItemStatus);
                Assert.True(plank.Temperature > plank.MaxTemperature, "burning wood keeps its heat");
                Assert.Equal(ItemStatus.Normal, metal.ItemStatus);
                Assert.True(metal.Temperature < metal.MaxTemperature);
                Assert.True(ball.Temperature < 40 && ball.Temperature >= 0);
                // The ball must reach exactly 0 within 300 frames, so cooling is clamped at zero
                // rather than overshooting.
                for (int i = 0; i < 300 && ball.Temperature > 0; i++)
                    host.Frames(1);
                Assert.Equal(0f, ball.Temperature);
            });
        }

        // A falling metal crate breaks the brick wall it lands on, a tennis ball does not; Stop mends the wall and
        // makes the teeter-totter's plank static again.
        [Fact]
        public void HeavyBlowBreaksTheBrickWallAndStopMendsItAndSettlesTheTeeterTotter()
        {
            GameHost.Run(host =>
            {
                // Item order gives hit = the wall under the metal crate and touched = the wall
                // under the tennis ball.
                LevelBase level = Run(host, (ItemTypes.Cnstrctn_BrickWall, -300, 300), (ItemTypes.Crate_Metal, -300, 0),
                    (ItemTypes.Cnstrctn_BrickWall, 0, 300), (ItemTypes.Ball_TennisBall, 0, 200), (ItemTypes.Misc_TeeTerTotter, 300, 300));
                var hit = Item<Cnstrctn_BrickWall>(level);
                var touched = Item<Cnstrctn_BrickWall>(level, 1);
                var plank = Item<Misc_TeeTerTotter_Plank>(level);
                // Broken and HasBroken are separate members, and both are checked here and after
                // Stop.
                Assert.True(host.Until(() => hit.Broken, 60), "the crate breaks the wall");
                Assert.True(hit.HasBroken);
                Assert.Equal(ItemStatus.Broken, hit.ItemStatus);
                // 30 more frames so the tennis ball has landed on its wall before the check.
                host.Frames(30);
                Assert.False(touched.Broken || touched.HasBroken, "a tennis ball does not");
                Assert.Equal(BodyType.Dynamic, plank.PhysicsBody.BodyType);

                // Stop mends the wall and returns the plank to Static with no frame in between.
                host.Click(Button(level, "_toggleSimBtn"));
                Assert.False(hit.Broken || hit.HasBroken);
                Assert.Equal(BodyType.Static, plank.PhysicsBody.BodyType);
            });
        }

        [Fact]
        public void ItemsBreakOnlyWhileRunningAndStopMendsThem()
        {
            GameHost.Run(host =>
            {
                // Opens the sandbox without Run so breaking can first be tried while still
                // editing.
                LevelBase level = host.OpenSandbox();
                var crate = (Crate_Wooden)level.AddNewItem(ItemTypes.Crate_Wooden, new Vector2(-200, 0));
                var metal = (Crate_Metal)level.AddNewItem(ItemTypes.Crate_Metal, new Vector2(0, 0));
                var nitro = (Crate_Nitro)level.AddNewItem(ItemTypes.Crate_Nitro, new Vector2(200, 0));
                host.Frames(2);
                // BreakItem and Explode must do nothing before TestAndRun.
                crate.BreakItem();
                nitro.Explode(nitro);
                Assert.False(crate.HasBroken || nitro.HasExploded, "nothing breaks while editing");

                host.TestAndRun(level);
                crate.BreakItem();
                // Once running, the wooden crate breaks but the metal crate ignores BreakItem.
                metal.BreakItem();
                nitro.Explode(nitro);
                host.Frames(3);
                // A broken crate turns its body into a sensor and stops drawing; an exploded nitro
                // loses its texture.
                Assert.True(crate.HasBroken && crate.PhysicsBody.IsSensor && !crate.DoDraw);
                Assert.False(metal.HasBroken);
                Assert.True(nitro.HasExploded && nitro.Texture == null);

                // Stop restores position, body, drawing and status, and clears AddedParticles,
                // which the explosion filled.
                host.Click(Button(level, "_toggleSimBtn"));
                host.Frames(3);
                Assert.Equal(new Vector2(-200, 0), crate.Position);
                Assert.Equal(new Vector2(200, 0), nitro.Position);
                Assert.False(crate.HasBroken || crate.PhysicsBody.IsSensor || !crate.DoDraw);
                Assert.Equal(ItemStatus.Normal, crate.ItemStatus);
                Assert.False(nitro.HasExploded || nitro.PhysicsBody.IsSensor);
                Assert.NotNull(nitro.Texture);
                Assert.Empty(level.AddedParticles);
            });
        }
    }
}
