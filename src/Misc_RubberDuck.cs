/*
 * Models a rubber duck whose collision shape comes from its main texture; it is static while
 * stopped and dynamic while the simulation runs. Every collision calls PlaySound, which cycles
 * through four squeaks whose volume follows the duck's acceleration and which the sndfxwait
 * counter spaces apart.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Containers;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.InputManager;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Graphics.Primitive;
using Weldebex.Lib.Vrtc.Graphics.Particles;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Storage;
using Weldebex.Lib.Vrtc.Graphics.Lighting;

namespace Weldebex.App.CartoonPhysics
{
    public class Misc_RubberDuck : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static SoundEffect SndFx_RbrDkcy_Sqk1;
        public static SoundEffect SndFx_RbrDkcy_Sqk2;
        public static SoundEffect SndFx_RbrDkcy_Sqk3;
        public static SoundEffect SndFx_RbrDkcy_Sqk4;
        
        public Misc_RubberDuck(vxEngine Engine, World world, Vector2 position) : base(Engine, world, position) 
        {
            ItemType = ItemTypes.Misc_RubberDuck;

            // The body is built from the shape of Textures.Main rather than a fixed rectangle.
            PhysicsBody = GetBodyFromTexture(Textures.Main,
                    world, BodyType.Static); 
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);
            PhysicsBody.OnCollision += CharacterOnCollision;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Each collision asks for a non-start sound; PlaySound decides whether it actually
            // plays.
            PlaySound(false);

            return true;
        }

        /// <summary>
        /// Squeak counter; its value mod 4 picks which of the four sounds plays next.
        /// </summary>
        int cnt = 0;

        //^^^^^^^^^^^^^^^^^^^^^^^^^
        // Play Sound
        //^^^^^^^^^^^^^^^^^^^^^^^^^
        public override void PlaySound(bool PlayStartSound)
        {
            base.PlaySound(PlayStartSound);

            // Plays only when sndfxwait is above 25 or a start sound is asked for; resetting
            // sndfxwait to 0 then holds off the next squeak until it exceeds 25 again.
            if (sndfxwait > 25 || PlayStartSound)
            {
              
                cnt++;

                sndfxwait = 0;

                // cnt values 1, 2 and 3 pick the first three squeaks and each multiple of 4 picks
                // the fourth. Volume is acceleration length over 20, so an acceleration of 10
                // gives 0.5.
                switch (cnt % 4)
                {

                    case 1:
                        PlaySound(this, SndFx_RbrDkcy_Sqk1, Acceleration.Length() / 20 , 0.25f);

                        break;
                    case 2:

                        PlaySound(this, SndFx_RbrDkcy_Sqk2, Acceleration.Length() / 20, 0.25f);

                        break;

                    case 3:
                        PlaySound(this, SndFx_RbrDkcy_Sqk3, Acceleration.Length() / 20, 0.25f);
                        break;
                    default:
                        PlaySound(this, SndFx_RbrDkcy_Sqk4, Acceleration.Length() / 20, 0.25f);
                        break;


                }
                 

               
            }
        }

        public override void StartSimulation()
        {
            // Switched before base.StartSimulation so the duck can fall and tumble during the run;
            // StopSimulation restores static and locked rotation.
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;

            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;

            base.StopSimulation();
        }


    }
}
