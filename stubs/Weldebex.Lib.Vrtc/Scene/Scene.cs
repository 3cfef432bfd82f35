// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the 2D scene (world, camera, entities, commands) and its camera.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Commands;
using Weldebex.Lib.Vrtc.Core.Cameras;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

namespace Weldebex.Lib.Vrtc.Core.Scenes
{
    public class vxScene2D : Weldebex.Lib.Vrtc.Screens.vxGameBaseScreen
    {
        public World PhysicsSimulation;
        public vxCamera2D Camera;
        public List<vxEntity2D> Entities = new List<vxEntity2D>();
        public vxCommandManager CommandManager = new vxCommandManager();
        public ContentManager SceneContent;
        public vxGuiManager GUIManager;
        public Color BackBufferClearColor = Color.CornflowerBlue;
        public bool AllowCameraInput = true;
        public bool ShowGUI = true;
        public bool IsPausable = true;
        public bool DimOnCover = true;

        public override void LoadContent()
        {
            base.LoadContent();
            Engine.Current2DSceneBase = this;
            SceneContent = Engine.Game.Content;
            PhysicsSimulation = new World(new Vector2(0, 20));
            Camera = new vxCamera2D(Engine.GraphicsDevice);
            GUIManager = new vxGuiManager(Engine);
        }

        float pauseAlpha;

        // A scene stays drawn in full under the screens that cover it (menus, pause); it only dims by pauseAlpha.
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
            pauseAlpha = MathHelper.Clamp(pauseAlpha + (coveredByOtherScreen ? 1 : -1) * (float)gameTime.ElapsedGameTime.TotalSeconds * 4, 0, 1);
            if (!IsPausable || !(otherScreenHasFocus || coveredByOtherScreen))
                UpdateScene(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void HandleInput(vxInputManager input)
        {
            if (ShowGUI)
                GUIManager.Update();
            if (AllowCameraInput)
                Camera.HandleInput(input);
            if (IsPausable && input.IsNewKeyPress(Keys.Escape))
                ShowPauseScreen();
        }

        public virtual void UpdateScene(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            PhysicsSimulation.Step(Math.Min((float)gameTime.ElapsedGameTime.TotalSeconds, 1 / 30f));
            foreach (vxEntity2D entity in Entities.ToArray())
            {
                if (!Entities.Contains(entity))
                    continue;
                if (entity.IsAlive)
                    entity.Update(gameTime);
                else
                    entity.DisposeEntity();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = Engine.SpriteBatch;
            Engine.GraphicsDevice.Clear(BackBufferClearColor);

            BeginWorld();
            PreDraw();
            spriteBatch.End();

            DrawScene(gameTime);

            BeginWorld();
            PostDraw();
            spriteBatch.End();

            spriteBatch.Begin();
            if (DimOnCover && Math.Max(TransitionPosition, pauseAlpha) > 0)
                spriteBatch.Draw(Engine.InternalAssets.Textures.Blank, Engine.GraphicsDevice.Viewport.Bounds, Color.Black * 0.5f * Math.Max(TransitionPosition, pauseAlpha));
            if (ShowGUI)
                DrawGUIItems();
            spriteBatch.End();

            if (ShowGUI)
                GUIManager.Draw();
        }

        void BeginWorld()
        {
            Engine.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null, null, Camera.View);
        }

        public virtual void DrawScene(GameTime gameTime)
        {
            vxEntity2D[] entities = Entities.ToArray();
            BeginWorld();
            foreach (vxEntity2D entity in entities)
                if (entity is vxParticle2D particle && particle.ParticleLayer == vxEnumParticleLayer.Background)
                    entity.Draw();
            foreach (vxEntity2D entity in entities)
                if (!(entity is vxParticle2D))
                    entity.Draw();
            foreach (vxEntity2D entity in entities)
                if (entity is vxParticle2D particle && particle.ParticleLayer == vxEnumParticleLayer.Foreground)
                    entity.Draw();
            Engine.SpriteBatch.End();
        }

        public virtual void DrawGUIItems() { }
        public virtual void PreDraw() { }
        public virtual void PostDraw() { }
        public virtual void LoadNextLevel() { }
        public virtual void ReloadCurrentLevel() { }
        public virtual void ShowPauseScreen() { }
    }
}
namespace Weldebex.Lib.Vrtc.Core
{
    public enum vxEnumEntityGroup { Balls, Construction, Criteria, Electrical, Explosives, Joints, Miscelanous, Projectile, Science }
}
namespace Weldebex.Lib.Vrtc.Core.Cameras
{
    public class vxCamera2D
    {
        readonly GraphicsDevice device;
        public Vector2 Position;
        public float Zoom = 1, MinZoom = 0.25f, MaxZoom = 4;

        public vxCamera2D(GraphicsDevice device)
        {
            this.device = device;
        }

        Vector2 ViewSize
        {
            get { return new Vector2(device.Viewport.Width, device.Viewport.Height); }
        }

        static Matrix Transform(Vector2 position, float zoom, Vector2 halfView)
        {
            return Matrix.CreateTranslation(-position.X, -position.Y, 0) * Matrix.CreateScale(zoom, zoom, 1)
                * Matrix.CreateTranslation(halfView.X, halfView.Y, 0);
        }

        public Matrix View
        {
            get { return Transform(Position, Zoom, ViewSize / 2); }
        }

        public Matrix SimView
        {
            get { return Transform(ConvertUnits.ToSimUnits(Position), Zoom, ConvertUnits.ToSimUnits(ViewSize / 2)); }
        }

        public Matrix SimProjection
        {
            get
            {
                Vector2 size = ConvertUnits.ToSimUnits(ViewSize);
                return Matrix.CreateOrthographicOffCenter(0, size.X, size.Y, 0, 0, 1);
            }
        }

        public Vector2 ConvertScreenToWorld(Vector2 screenPosition)
        {
            return ConvertUnits.ToSimUnits(Vector2.Transform(screenPosition, Matrix.Invert(View)));
        }

        public Vector2 ConvertWorldToScreen(Vector2 simPosition)
        {
            return Vector2.Transform(ConvertUnits.ToDisplayUnits(simPosition), View);
        }

        public void HandleInput(vxInputManager input)
        {
            if (input.IsMouseButtonPressed(MouseButtons.Right) || input.IsMouseButtonPressed(MouseButtons.Middle))
                Position -= (input.Cursor - input.PreviousCursor) / Zoom;
            if (input.ScrollWheelDelta != 0)
                Zoom = Math.Max(MinZoom, Math.Min(MaxZoom, Zoom * (1 + input.ScrollWheelDelta / 1200f)));
        }
    }
}
