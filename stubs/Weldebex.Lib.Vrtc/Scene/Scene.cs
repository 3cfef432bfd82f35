// Stand-in for the maker's engine Weldebex.Lib.Vrtc: 2D scenes, entities, camera, animation and particles.
using System;
using Microsoft.Xna.Framework;

namespace Weldebex.Lib.Vrtc.Core.Scenes
{
    public class vxScene2D : Weldebex.Lib.Vrtc.Screens.vxGameBaseScreen
    {
        public virtual void UpdateScene(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) { }
        public virtual void DrawScene(GameTime gameTime) { }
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
namespace Weldebex.Lib.Vrtc.Core.Cameras { public class vxCamera2D { } }
namespace Weldebex.Lib.Vrtc.Core.Entities
{
    public class vxEntity { }
    public class vxEntity2D : vxEntity
    {
        public virtual void Update(GameTime gameTime) { }
        public virtual void Draw() { }
        public virtual void DisposeEntity() { }
    }
    public class vxDistortionEntity2D : vxEntity2D { }
}
namespace Weldebex.Lib.Vrtc.Core.Entities.Particles
{
    public class vxParticle2D : Weldebex.Lib.Vrtc.Core.Entities.vxEntity2D { }
    public enum vxEnumParticleLayer { BackgroundObjects, ForegroundObjects }
}
namespace Weldebex.Lib.Vrtc.Graphics.Animation
{
    public class vxAnimationSprite2D { }
    public class vxAnimationPlayer2D { }
}
namespace Weldebex.Lib.Vrtc.Graphics
{
    public enum MaterialType { Squares }
}
namespace Weldebex.Lib.Vrtc.Commands
{
    public abstract class vxCommand
    {
        public virtual void Do() { }
        public virtual void Undo() { }
    }
    public class vxCommandManager { }
}
