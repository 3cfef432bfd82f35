/*
 * Defines a heavy anvil: a 96 by 48 pixel box with density 10 that stays static and
 * rotation-locked until a simulation starts, then falls and tumbles as a dynamic body. Each
 * collision reported by its body plays one of four metal impact sounds, picked from a
 * counter-based index.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

// Farseer Physics Engine:
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

// Engine:
using Weldebex.Lib.Vrtc.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Attributes;
using Weldebex.Lib.Vrtc.Core.Maths;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Core.Cameras;

using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Sprites;
using Weldebex.Lib.Vrtc.Graphics.Particles;
using Weldebex.Lib.Vrtc.Core.Scene.Levels;
using Weldebex.Lib.Vrtc.Core.Resources;
using Weldebex.Lib.Vrtc.Core.Resources.AssetEntries;
using Weldebex.Lib.Vrtc.Core.Scene;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;

namespace Weldebex.App.CartoonPhysics {
    public class Misc_Anvil : ItemBase {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Misc_Anvil(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position) {
            ItemType = ItemTypes.Misc_Anvil;

            // Create physics body
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(96), ConvertUnits.ToSimUnits(48), 10f, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            // The handler is the overridden BaseOnCollision below, so each new contact triggers an
            // impact sound.
            PhysicsBody.OnCollision += BaseOnCollision;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override void StartSimulation() {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation() {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }

        public override void PlaySound(bool PlayStartSound) {
            // The start sound is left to the base implementation; only impact sounds take the path
            // below.
            if (PlayStartSound == true) {
                base.PlaySound(PlayStartSound);
                return;
            }

            // Picks one of four sounds by (BounceCount + scene entity count) % 4; for example 5
            // bounces with 10 entities gives 15 % 4 = 3 and SndFx3, while a result of 0 falls to
            // the default and SndFx4.
            int fx = ((BounceCount + Engine.Current2DSceneBase.Entities.Count) % 4);
            switch (fx) {
                case 1:
                    // The third argument is the magnitude of Acceleration divided by 20, so a
                    // harder hit passes a larger value; the last argument is a fixed -0.25 in
                    // every case.
                    PlaySound(this, Crate_Metal.SndFx1, Acceleration.Length() / 20, -0.25f);
                    break;
                case 2:
                    PlaySound(this, Crate_Metal.SndFx2, Acceleration.Length() / 20, -0.25f);
                    break;
                case 3:
                    PlaySound(this, Crate_Metal.SndFx3, Acceleration.Length() / 20, -0.25f);
                    break;
                default:
                    PlaySound(this, Crate_Metal.SndFx4, Acceleration.Length() / 20, -0.25f);
                    break;
            }
        }

        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact) {
            // Returning true lets Farseer keep the contact, so the anvil still collides after the
            // sound is played.
            PlaySound(false);            
            return true;
        }
    }
}
