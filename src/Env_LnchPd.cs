/*
 * Models a launch pad: a static 64 by 32 pixel body plus a sensor box, which pushes along the
 * dynamic bodies touching it. Collision callbacks play cycling sounds, record each non-static body
 * that touches during a run and start the pad animation, and separation drops the body again. Each
 * Update applies a fixed force to every recorded body along the pad's rotated axis. StopSimulation
 * clears the list and the animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Containers;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.InputManager;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Graphics.Effects;
using Weldebex.Lib.Vrtc.Graphics.Lighting;
using Weldebex.Lib.Vrtc.Graphics.Particles;
using Weldebex.Lib.Vrtc.Graphics.Primitive;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Storage;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.App.CartoonPhysics
{
    public class Env_LnchPd : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        vxAnimationSprite2D mainAnimation;
        /// <summary>
        /// Sensor body 64 pixels wide and twice detectorOffset tall; it reports overlaps without
        /// pushing bodies, and Update repositions it each frame.
        /// </summary>
        Body detector;

        public static Texture2D AnimationSprite;
        public static Texture2D AnimationBase;

        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;

        int detectorOffset = 64;

        /// <summary>
        /// Items touching the pad during a run; an entry is null when the touching body's UserData
        /// is not an ItemBase, and Update skips those.
        /// </summary>
        List<vxEntity2D> entities = new List<vxEntity2D>();

        public Env_LnchPd(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Env_LnchPd;

            PhysicsBody = BodyFactory.CreateRectangle(world,
                   ConvertUnits.ToSimUnits(64),
                   ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(base.Position), null);
            detector = BodyFactory.CreateRectangle(world,
                  ConvertUnits.ToSimUnits(64),
                  ConvertUnits.ToSimUnits(detectorOffset * 2), 1, ConvertUnits.ToSimUnits(base.Position), null);
            detector.IsSensor = true;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.OnCollision += BaseOnCollision;


            
            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);
            mainAnimation = new vxAnimationSprite2D(AnimationSprite, 5, 1, 5, new Vector2(0, 0), 0.051f, false);
            

            PhysicsBody.OnCollision += CharacterOnCollision;

            PhysicsBody.OnSeparation += HandleOnSeparation;

            // While the animation plays, the texture switches to AnimationBase and goes back to
            // the main texture when it ends.
            OnAnimationBegin += (sender, e) => { base.Texture = AnimationBase; };
            OnAnimationEnd+= (sender, e) => { base.Texture = Textures.Main; };



        }

        /// <summary>
        /// Increments BounceCount and picks by (BounceCount + scene entity count) mod 4: 1 plays
        /// SndFx1 and 2 plays SndFx2, each with the spring's third sound, while 0 and 3 play
        /// nothing; BounceCount 5 with 10 entities gives 3, so it is silent.
        /// </summary>
        public override void PlaySound(bool PlayStartSound)
        {

            if (PlayStartSound)
            {
                base.PlaySound(PlayStartSound);
            }
            BounceCount++;

            // Full volume for a start sound, otherwise acceleration length over 20 capped at 1,
            // then times the level's transition alpha and divided by 5; acceleration 30 with alpha
            // 1 gives 0.2.
            float volume = (PlayStartSound ? 1 : MathHelper.Min(Acceleration.Length() / 20, 1)) * CurrentLevel.TransitionAlpha / 5;

            switch ((BounceCount + (Engine.Current2DSceneBase.Entities.Count)) % 4)
            {
                case 1:
                    PlaySound(this, SndFx1, volume, 0f);
                    PlaySound(this, Env_Sprng.SndFx3, volume, 0f);

                    break;
                case 2:
                    PlaySound(this, SndFx2, volume, 0f);
                    PlaySound(this, Env_Sprng.SndFx3, volume, 0f);
                    break;
                default: break;

            }
        }

        /// <summary>
        /// Cycles three sound pairs by BounceCount mod 3, with 1, 2 and 0 picking the first, second
        /// and third pair. Returning true lets the collision proceed.
        /// </summary>
        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            BounceCount++;

            switch (BounceCount % 3)
            {
                case 1:
                    PlaySound(this, SndFx1, 1, 0f);
                    PlaySound(this, Env_Sprng.SndFx1, 1, 0f);
                    break;
                case 2:
                    PlaySound(this, SndFx2, 1, 0f);
                    PlaySound(this, Env_Sprng.SndFx2, 1, 0f);
                    break;
                default:
                    PlaySound(this, SndFx3, 1, 0f);
                    PlaySound(this, Env_Sprng.SndFx3, 1, 0f);
                    break;
            }
            return true;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {

            // Only non-static bodies touching during a running simulation are tracked, so
            // edit-time overlaps and fixed scenery are ignored.
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
                if (fixtureB.Body.BodyType != BodyType.Static)
                {
                    entities.Add(fixtureB.Body.UserData as ItemBase);
                    PlayAnimation(mainAnimation);
                }
            return true;
        }

        private void HandleOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
                if (fixtureB.Body.BodyType != BodyType.Static)
                {
                    entities.Remove(fixtureB.Body.UserData as ItemBase);

                }
        }


        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i] != null)
                {
                    // Pushes each tracked body with a force of 20000 against the direction a
                    // quarter turn from the pad's rotation, on every frame it stays listed.
                    entities[i].PhysicsBody.ApplyForce(this.GetRotatedVector(this.Rotation + MathHelper.PiOver2) * -20000);
                  
                }
            }

            // When stopped, the detector follows the pad; while running it moves to the origin and
            // only its rotation tracks the pad.
            if (SimulationStatus == SimulationStatus.Stopped)
            {
                detector.Position = PhysicsBody.Position;
                detector.Rotation = PhysicsBody.Rotation;

            }
            else
            {
                detector.Position = new Vector2(0, 0);
                detector.Rotation = PhysicsBody.Rotation;

            }
        }

        public override void StartSimulation()
        {
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Clearing before base.StopSimulation drops the bodies recorded during the run, so no
            // force carries into the next start.
            entities.Clear();
            base.StopSimulation();

            StopAnimation();
        }

    }
}
