/*
 * Gives physics debris a link to the current level. Each ItemParticle adds itself to the level's
 * AddedParticles list when constructed and removes itself on disposal, so the list holds it from
 * creation to disposal. StartSimulation does nothing, and StopSimulation marks the particle as no
 * longer alive. Particle_Scorch is a background scorch mark held in place by a tiny static sensor
 * body.
 */
using System.Timers;
using System.Collections.Generic;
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
using Weldebex.Lib.Vrtc.Text;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Data;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;


namespace Weldebex.App.CartoonPhysics
{
    public class ItemParticle : vxParticle2D
    {
        public LevelBase CurrentLevel
        {
            get
            {
                // A direct cast rather than as: if the current scene is not a LevelBase, this
                // throws InvalidCastException, and the constructor hits it immediately.
                return (LevelBase)Engine.Current2DSceneBase;
            }
        }

        public ItemParticle(
            vxEngine Engine,
            Texture2D texture,
            Farseer.Dynamics.World physsim,
            Vector2 StartPosition)
            : base(
                Engine,
                texture,
                physsim,
                StartPosition)
        {
            // Reads the Texture property set by the base constructor; a null texture falls back to
            // a top-left origin.
            if (texture != null)
            {
                Origin = new Vector2((float)Texture.Width / 2.0f, (float)Texture.Height / 2.0f);
            }
            else
            {
                Origin = new Vector2(0f);
            }

            // Registration happens here, so callers such as the broken chicken crate can create
            // particles without keeping a reference.
            CurrentLevel.AddedParticles.Add(this);
        }

        public virtual void StartSimulation()
        {

        }
        public virtual void StopSimulation()
        {
            // Stopping the simulation retires particles spawned during the run.
            IsAlive = false;
        }

        public override void DisposeEntity()
        {
            // Removed from the level's list before the base disposal runs.
            CurrentLevel.AddedParticles.Remove(this);
            base.DisposeEntity();
        }
    }

    public class Particle_Scorch : ItemParticle
    {
            
        public Particle_Scorch(vxEngine Engine, Farseer.Dynamics.World world, Vector2 position)
            : base(
            Engine,  
            ExplosiveItemBase.ScorchTexture,
            world,
            position)
        {
            this.LayerDepth = 0.75f;

            // A 1 by 1 display-unit sensor, static and fixed, so the mark has a position but never
            // collides or moves.
            PhysicsBody = Farseer.Factories.BodyFactory.CreateRectangle(
                                world,
                                Farseer.ConvertUnits.ToSimUnits(1),
                                Farseer.ConvertUnits.ToSimUnits(1),
                                (1.0f),
                                Farseer.ConvertUnits.ToSimUnits(Position));

            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            // Derives a repeatable rotation from where the mark lands. At (300, 400) the length is
            // 500, used as radians, so marks at different spots face different ways.
            Rotation = Position.Length();
            Origin = new Vector2((float)Texture.Width / 2.0f, (float)Texture.Height / 2.0f);
            ParticleLayer = Weldebex.Lib.Vrtc.Core.Entities.Particles.vxEnumParticleLayer.BackgroundObjects;
        }
    }

}
