/*
 * A wooden crate item sits as a static, non-rotating 64x64 box while the simulation is stopped and
 * becomes a dynamic, rotating body once it starts. Collisions raise a bounce counter that chooses
 * one of three shared sound effects. A hit from an item of type Prjtl_Flr pushes the crate's
 * temperature to twice its maximum and disposes that item. When the crate breaks, it becomes a
 * hidden sensor and a Crate_Wooden_Broken piece is created at its position. The constructor reads
 * the sizes of the main and diagram textures, so those must be loaded before any crate is created.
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

    public class Crate_Wooden : ItemBase
    {
        /// <summary>
        /// Shared by every crate; the constructor takes Main and Diagram from it.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        /// <summary>
        /// Each crate builds its own fire animation and plays it only once the maximum temperature
        /// is reached.
        /// </summary>
        private vxAnimationSprite2D FireAnimation;

        public static Texture2D CharredTexture;
        /// <summary>
        /// Shared sounds; the bounce counter decides which one plays.
        /// </summary>
        public static SoundEffect SndFx1, SndFx2, SndFx3;

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="Crate_Wooden" /> class.
        /// </summary>
        /// <param name="Engine">The engine.</param>
        /// <param name="world">The world.</param>
        /// <param name="position">The position.</param>
        public Crate_Wooden(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            this.ItemType = ItemTypes.Crate_Wooden;
            this.ItemMaterialType = ItemMaterialType.Wood;
            // The 64-pixel square is converted to simulation units with density 1; it stays static
            // until StartSimulation makes it dynamic.
            this.PhysicsBody = BodyFactory.CreateRectangle(
               world,
               ConvertUnits.ToSimUnits(64),
               ConvertUnits.ToSimUnits(64),
               1f,
               ConvertUnits.ToSimUnits(this.Position));
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            this.Texture_Alt = Crate_Wooden.CharredTexture;
            this.UseRotation = false;
            // Centring the origin draws the texture around the body position; the charred texture
            // reuses this same origin.
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
            this.Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
            this.Origin_Alt = Origin;
            this.MaxTemperatureReached += this.Crate_Wooden_MaxTemperatureReached;
            this.ItemBroken += this.Crate_Wooden_ItemBroken;
            // Both handlers are subscribed, and each one increments BounceCount on a contact.
            this.PhysicsBody.OnCollision += this.Body_OnCollision;
            this.PhysicsBody.OnCollision += this.BaseOnCollision;
            // The vertical offset is -Height / 2 + 5 in integer arithmetic, so a 64-pixel-tall
            // texture places the fire at -27, near the crate's top edge.
            this.FireAnimation = new vxAnimationSprite2D(
               ExplosiveItemBase.FireAnimationSprite,
               5,
               1,
               5,
               new Vector2(0, (float)(-this.Texture.Height / 2 + 5)),
               0.15f);
            this.FireAnimation.Alpha = 0.65f;
        }

        private void Crate_Wooden_MaxTemperatureReached(object sender, EventArgs e)
        {
            this.Temperature = MaxTemperature * 2;
            PlayAnimation(FireAnimation);
        }

        private void Crate_Wooden_ItemBroken(object sender, EventArgs e)
        {
            // As a sensor the body stops blocking other bodies, and DoDraw hides it;
            // StopSimulation clears the sensor flag again.
            PhysicsBody.IsSensor = true;
            DoDraw = false;
            new Crate_Wooden_Broken(Engine, PhysicsSimulation, Position);
            this.WakeUpAllItems();
        }

        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            BounceCount++;
            if (Acceleration.Length() > 0f)
            {
                // A sound plays only when sndfxwait is above 150 and the crate is accelerating.
                if (sndfxwait > 150)
                {
                    // Remainder 1 plays SndFx1, 2 plays SndFx2 and 0 plays SndFx3; the volume here
                    // is Acceleration / 10 without a cap.
                    switch (BounceCount % 3)
                    {
                        case 1:
                            PlaySound(this, SndFx1, Acceleration.Length() / 10f, 0);
                            break;
                        case 2:
                            PlaySound(this, SndFx2, Acceleration.Length() / 10f, 0);
                            break;
                        default:
                            PlaySound(this, SndFx3, Acceleration.Length() / 10f, 0);
                            break;
                    }
                }
            }
            return true;
        }

        public override void PlaySound(bool PlayStartSound)
        {
            if (PlayStartSound)
            {
                base.PlaySound(PlayStartSound);
            }

            BounceCount++;
            // Collision volume is capped at 1 before scaling; an acceleration of 5 with
            // TransitionAlpha 1 gives 0.5 * 1 / 5 = 0.1, while a start sound gives 0.2.
            float soundVol = ((PlayStartSound) ? 1 : Math.Min(Acceleration.Length() / 10f, 1)) * CurrentLevel.TransitionAlpha / 5;
            // Adding the scene's entity count varies the choice between crates, and a remainder of
            // 0 plays nothing; for example, BounceCount 6 with 3 entities gives 9 % 4 = 1, so
            // SndFx1 plays.
            switch ((BounceCount + Engine.Current2DSceneBase.Entities.Count) % 4)
            {
                default: break;
                case 1: PlaySound(this, SndFx1, soundVol, 0);break;
                case 2: PlaySound(this, SndFx2, soundVol, 0);break;
                case 3: PlaySound(this, SndFx3, soundVol, 0);break;
            }
        }


        public virtual bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            BounceCount++;
            if (Acceleration.Length() > 0f)
            {
                this.PlaySound(false);
            }
            // The as-cast yields null for user data that is not an ItemBase, so the comparison is
            // false and nothing is disposed.
            if ((fixtureB.Body.UserData as ItemBase)?.ItemType == ItemTypes.Prjtl_Flr)
            {
                this.Temperature = MaxTemperature * 2f;
                ((ItemBase)fixtureB.Body.UserData).DisposeEntity();
            }

            return true;
        }

        public override void StartSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }


        public override void StopSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.FixedRotation = true;
            // Clearing the sensor flag set by a break lets a reset crate collide again.
            this.PhysicsBody.IsSensor = false;
            base.StopSimulation();
        }

        #endregion
    }

    /// <summary>
    /// A broken crate piece is a flat 64x20 dynamic body that may rotate freely; BrokenTexture is
    /// passed to the base constructor and its size sets the origin, so it must be loaded first.
    /// </summary>
    public class Crate_Wooden_Broken : ItemParticle
    {
        public static Texture2D BrokenTexture;


        public Crate_Wooden_Broken(vxEngine Engine, World world, Vector2 position)
            : base(Engine, BrokenTexture, world, position)
        {
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(64),
                ConvertUnits.ToSimUnits(20),
                1f,
                ConvertUnits.ToSimUnits(this.Position));
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = false;
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
        }
    }
}
