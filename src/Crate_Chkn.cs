/*
 * Models a wooden crate holding a chicken. When broken, the crate is replaced by two loose pieces:
 * a flat broken slat and a round roast. The main class keeps a static body while editing and turns
 * dynamic during simulation. Reaching maximum temperature doubles the temperature and plays a fire
 * animation, and a hit from a Prjtl_Flr item forces that same overheat. The break event hides the
 * crate, turns its body into a sensor and spawns the two pieces. Collisions mix chicken calls,
 * throttled through sndfxwait, with the wooden crate's three impact sounds.
 */
using System;
using System.Linq;
using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Elements;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Graphics.Primatives;
using Weldebex.Lib.Vrtc.Graphics.Transition;
using Weldebex.Lib.Vrtc.Graphics.ParticleEffects;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.CustomPhysics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Utilities;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;

namespace Weldebex.App.CartoonPhysics
{
    public class Crate_Chkn : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        vxAnimationSprite2D FireAnimation;

        /// <summary>
        /// This texture becomes the alternate texture. Its origin reuses the main texture's origin,
        /// so it is centred correctly only if both images are the same size.
        /// </summary>
        public static Texture2D CharredTexture;

        public static SoundEffect SndFx_Chkn_Squak;
        public static SoundEffect SndFx_Chkn_Cluck;

        public Crate_Chkn(
            vxEngine Engine,
            Farseer.Dynamics.World world,
            Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Crate_Chkn;
            ItemMaterialType = ItemMaterialType.Wood;

            // Both sides are 64 display units converted to simulation units. Only the X of one
            // conversion and the Y of the other are used.
            PhysicsBody = Farseer.Factories.BodyFactory.CreateRectangle(
                                world,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(64)).X,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(64)).Y,
                                1,
                                Farseer.ConvertUnits.ToSimUnits(Position));

            // The body stays static until StartSimulation, so the crate holds its placed position
            // while editing.
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Texture_Alt = CharredTexture;

            UseRotation = false;

            Origin = new Vector2((float)Texture.Width / 2f, (float)Texture.Height / 2f);
            Origin_Dia = new Vector2((float)Texture_Dia.Width / 2f, (float)Texture_Dia.Height / 2f);
            // The charred sprite is drawn around the same pivot as the main sprite.
            Origin_Alt = Origin;

            MaxTemperatureReached += new EventHandler<EventArgs>(Crate_Wooden_MaxTemperatureReached);
            ItemBroken += new EventHandler<EventArgs>(Crate_Wooden_ItemBroken);
            PhysicsBody.OnCollision += Body_OnCollision;

            // The offset puts the flames near the top edge. For a 64-pixel-tall texture, integer
            // division gives -64/2 + 5 = -27 relative to the centre.
            FireAnimation = new vxAnimationSprite2D(
                ExplosiveItemBase.FireAnimationSprite,
                5,
                1,
                5,
                new Vector2(0, -Texture.Height / 2 + 5),
                0.15f, false);

            FireAnimation.Alpha = 0.65f;
        }

        void Crate_Wooden_MaxTemperatureReached(object sender, EventArgs e)
        {
            // Pushes the temperature to twice the limit (a limit of 100 becomes 200) before
            // starting the flames.
            Temperature = MaxTemperature * 2;
            PlayAnimation(FireAnimation);
        }

        void Crate_Wooden_ItemBroken(object sender, EventArgs e)
        {
            // As a sensor, the body no longer produces collision responses, so the new pieces are
            // not pushed by the hidden crate. StopSimulation clears this flag again.
            PhysicsBody.IsSensor = true;

            DoDraw = false;

            // Both pieces register themselves with the level in the ItemParticle constructor, so
            // the results of new do not need to be kept.
            new Crate_Chkn_Broken(Engine, PhysicsSimulation, Position);
            new Crate_Chkn_Roast(Engine, PhysicsSimulation, Position);

            // This runs last, after the body has become a sensor and the pieces exist.
            WakeUpAllItems();
        }

        public override void PlaySound(bool PlayStartSound)
        {
            // The base start sound plays only when requested; a chicken call always follows it.
            if (PlayStartSound)
                base.PlaySound(PlayStartSound);
            // The call is chosen from the current scene's entity count, not at random. For
            // example, 9 entities give remainder 0 and a squawk, while 10 or 11 give a cluck.
            int sfx = (Engine.Current2DSceneBase.Entities.Count) % 3;
            if (sfx == 0)
            {
                PlaySound(this, SndFx_Chkn_Squak, 1.0f, 0.0f);
            }
            else
            {
                PlaySound(this, SndFx_Chkn_Cluck, 1.0f, 0.0f);
            }
        }

        /// <summary>
        /// Counts collisions that passed the sndfxwait gate and made a chicken sound; every third
        /// one squawks.
        /// </summary>
        int cnt = 0;

        public virtual bool Body_OnCollision(Farseer.Dynamics.Fixture fixtureA, Farseer.Dynamics.Fixture fixtureB, Farseer.Dynamics.Contacts.Contact contact)
        {
            if (Acceleration.Length() > 0)
            {
                // sndfxwait is reset to 0 below, so a chicken call needs it to climb back above
                // 100 between hits. The wooden impact sound further down plays on every moving
                // contact regardless.
                if (sndfxwait > 100)
                {
                    cnt++;
                    // A cnt of 1 or 2 clucks, 3 squawks, and the pattern repeats.
                    int sfx = (cnt) % 3;
                    sndfxwait = 0;
                    if (sfx == 0)
                    {
                        PlaySound(this, SndFx_Chkn_Squak, (Acceleration.Length() / 10f), 0);
                    }
                    else
                    {
                        PlaySound(this, SndFx_Chkn_Cluck, (Acceleration.Length() / 10f), 0);
                    }
                }

                // BounceCount comes from the base item. Remainder 1 plays SndFx1, 2 plays SndFx2
                // and 0 plays SndFx3, all from Crate_Wooden, with volume equal to acceleration
                // length / 10.
                switch (BounceCount % 3)
                {
                    case 1:
                        PlaySound(this, Crate_Wooden.SndFx1, (Acceleration.Length() / 10f), 0);
                        break;
                    case 2:
                        PlaySound(this, Crate_Wooden.SndFx2, (Acceleration.Length() / 10f), 0);
                        break;
                    default:
                        PlaySound(this, Crate_Wooden.SndFx3, (Acceleration.Length() / 10f), 0);
                        break;
                }
            }
            // The null-conditional makes null or non-ItemBase user data compare as null. Only real
            // Prjtl_Flr items match, so the cast below always succeeds.
            if ((fixtureB.Body.UserData as ItemBase)?.ItemType == ItemTypes.Prjtl_Flr)
            {
                // Sets the crate alight at once by doubling past the limit, then removes the
                // projectile that hit it.
                Temperature = MaxTemperature * 2;
                ((ItemBase)fixtureB.Body.UserData).DisposeEntity();
            }

            // Returning true keeps the contact, so the crate still collides physically.
            return true;
        }

        public override void StartSimulation()
        {
            // The crate becomes dynamic and free to rotate only while the simulation runs.
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = true;
            // Undoes the sensor flag set when the crate broke, so a reset crate collides again.
            PhysicsBody.IsSensor = false;
            base.StopSimulation();
        }
    }

    /// <summary>
    /// A thin dynamic slat, 64 by 10 display units, spawned where a chicken crate broke.
    /// BrokenTexture must be assigned before construction, because the origin below reads its size.
    /// </summary>
    public class Crate_Chkn_Broken : ItemParticle
    {

        public static Texture2D BrokenTexture;

        public Crate_Chkn_Broken(
        vxEngine Engine,
        Farseer.Dynamics.World world,
        Vector2 position)
            : base(
            Engine,
            BrokenTexture,
            world,
            position)
        {
            PhysicsBody = Farseer.Factories.BodyFactory.CreateRectangle(
                                world,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(64)).X,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(10)).Y,
                                (1.0f),
                                Farseer.ConvertUnits.ToSimUnits(Position));

            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = false;

            Texture = BrokenTexture;
            Origin = new Vector2((float)Texture.Width / 2f, (float)Texture.Height / 2f);
        }
    }

    /// <summary>
    /// A round dynamic piece whose radius, 50 / 100 = 0.5, is given directly in simulation units.
    /// It has its own static BrokenTexture, separate from the slat's, and that texture is also read
    /// for the origin.
    /// </summary>
    public class Crate_Chkn_Roast : ItemParticle
    {

        public static Texture2D BrokenTexture;

        public Crate_Chkn_Roast(
        vxEngine Engine,
        Farseer.Dynamics.World world,
        Vector2 position)
            : base(
            Engine,
            BrokenTexture,
            world,
            position)
        {
            PhysicsBody = Farseer.Factories.BodyFactory.CreateCircle(
                                world,
                                50.0f / 100.0f,
                                (1.0f),
                                Farseer.ConvertUnits.ToSimUnits(Position));

            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = false;

            Texture = BrokenTexture;
            Origin = new Vector2((float)Texture.Width / 2f, (float)Texture.Height / 2f);
        }
    }

}
