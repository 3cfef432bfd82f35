// Stand-in for the maker's engine Weldebex.Lib.Vrtc: entities, 2D entities with a physics body, particles.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.Lib.Vrtc.Core.Entities
{
    public class vxEntity
    {
        public vxEngine Engine;
        public bool IsAlive = true;

        public vxEntity(vxEngine engine)
        {
            Engine = engine;
        }

        public virtual void Update(GameTime gameTime) { }
        public virtual void Draw() { }

        public virtual void DisposeEntity()
        {
            IsAlive = false;
        }
    }

    public class vxEntity2D : vxEntity
    {
        public World PhysicsSimulation;
        public Texture2D Texture;
        public Vector2 Origin;
        public Vector2 Origin_Animation;
        public Color DisplayColor = Color.White;
        public float Alpha = 1, Alpha_Req = 1, AlphaChnageSteps = 8;
        public float Scale = 1;
        public float LayerDepth;
        public SpriteEffects SpriteEffect = SpriteEffects.None;
        public bool UseRotation = true;
        public float ElapsedTime = 1 / 60f;
        public event EventHandler<EventArgs> OnAnimationBegin, OnAnimationEnd;

        Body body;
        Vector2 position;
        float rotation;
        readonly vxAnimationPlayer2D animationPlayer = new vxAnimationPlayer2D();

        public vxEntity2D(vxEngine engine, Texture2D texture, World world, Vector2 position) : base(engine)
        {
            Texture = texture;
            PhysicsSimulation = world;
            this.position = position;
            if (texture != null)
                Origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            engine.Current2DSceneBase.Entities.Add(this);
        }

        public Body PhysicsBody
        {
            get { return body; }
            set
            {
                body = value;
                if (body != null)
                    body.UserData = this;
            }
        }

        public Vector2 Position
        {
            get { return body != null ? ConvertUnits.ToDisplayUnits(body.Position) : position; }
            set
            {
                position = value;
                if (body != null)
                    body.Position = ConvertUnits.ToSimUnits(value);
            }
        }

        public float Rotation
        {
            get { return body != null ? body.Rotation : rotation; }
            set
            {
                rotation = value;
                if (body != null)
                    body.Rotation = value;
            }
        }

        public Texture2D AnimationSpriteSheet
        {
            get { return animationPlayer.Animation?.Texture; }
        }

        public override void Update(GameTime gameTime)
        {
            ElapsedTime = Math.Max((float)gameTime.ElapsedGameTime.TotalSeconds, 1 / 1000f);
            if (animationPlayer.Animation != null && animationPlayer.Update(ElapsedTime))
                OnAnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public override void Draw()
        {
            if (Texture != null)
                Engine.SpriteBatch.Draw(Texture, Position, null, DisplayColor * Alpha, UseRotation ? Rotation : 0, Origin, Scale, SpriteEffect, LayerDepth);
        }

        public override void DisposeEntity()
        {
            if (body != null)
                PhysicsSimulation.RemoveBody(body);
            Engine.Current2DSceneBase.Entities.Remove(this);
            base.DisposeEntity();
        }

        public void Dispose(bool disposing)
        {
            if (disposing && IsAlive)
                DisposeEntity();
        }

        public bool PlaySound(vxEntity2D sender, SoundEffect soundEffect, float volume = 1, float pitch = 0)
        {
            if (soundEffect == null)
                return false;
            float pan = 0;
            var scene = Engine.Current2DSceneBase;
            if (scene?.Camera != null && sender.PhysicsBody != null)
                pan = (scene.Camera.ConvertWorldToScreen(sender.PhysicsBody.Position).X / Engine.GraphicsDevice.Viewport.Width) * 2 - 1;
            return soundEffect.Play(MathHelper.Clamp(volume * Engine.Settings.Audio.SoundEffectVolume, 0, 1),
                MathHelper.Clamp(pitch, -1, 1), MathHelper.Clamp(pan, -1, 1));
        }

        public void PlayAnimation(vxAnimationSprite2D animation)
        {
            if (animation == null || animationPlayer.Animation == animation)
                return;
            animationPlayer.Play(animation);
            Origin_Animation = new Vector2(animation.FrameWidth / 2f, animation.FrameHeight / 2f);
            OnAnimationBegin?.Invoke(this, EventArgs.Empty);
        }

        public void StopAnimation()
        {
            if (animationPlayer.Animation == null)
                return;
            animationPlayer.Animation = null;
            OnAnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public void DrawAnimation()
        {
            vxAnimationSprite2D animation = animationPlayer.Animation;
            if (animation != null)
                animationPlayer.Draw(Engine.SpriteBatch, Position + Vector2.Transform(animation.Offset, Matrix.CreateRotationZ(Rotation)),
                    Rotation, Origin_Animation, Alpha, SpriteEffect, LayerDepth);
        }

        public Body GetBodyFromTexture(Texture2D texture, World world, BodyType bodyType)
        {
            Body newBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(texture.Width),
                ConvertUnits.ToSimUnits(texture.Height), 1, ConvertUnits.ToSimUnits(Position));
            newBody.BodyType = bodyType;
            return newBody;
        }

        public Vector2 GetRotatedVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }

    public class vxDistortionEntity2D : vxEntity2D
    {
        public vxDistortionEntity2D(vxEngine engine, Texture2D texture, World world, Vector2 position)
            : base(engine, texture, world, position) { }

        // Its texture is a distortion map: the colour pass draws nothing of it.
        public override void Draw() { }
    }
}
namespace Weldebex.Lib.Vrtc.Core.Entities.Particles
{
    public enum vxEnumParticleLayer { Background, Foreground, BackgroundObjects = Background }

    public class vxParticle2D : Weldebex.Lib.Vrtc.Core.Entities.vxEntity2D
    {
        public vxEnumParticleLayer ParticleLayer = vxEnumParticleLayer.Foreground;

        public vxParticle2D(vxEngine engine, Texture2D texture, World world, Vector2 position)
            : base(engine, texture, world, position) { }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            Alpha += (Alpha_Req - Alpha) / AlphaChnageSteps;
            if ((Alpha_Req <= 0 && Alpha < 0.01f) || (Texture == null && AnimationSpriteSheet == null))
                IsAlive = false;
        }

        public override void Draw()
        {
            base.Draw();
            DrawAnimation();
        }
    }
}
