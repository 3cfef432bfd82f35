// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the game host, the engine object and its services.
using System;
using Microsoft.Xna.Framework;

namespace Weldebex.Lib.Vrtc.Core
{
    public class vxEngine { }

    public abstract class vxGame : Game
    {
        public virtual void LoadGUITheme() { }
        public virtual void LoadGlobalContent() { }
        public virtual void MainEntryPoint() { }
        public virtual void AddSettingsScreens(Weldebex.Lib.Vrtc.Screens.Menus.vxSettingsMenuScreen SettingsMenuScreen) { }
    }

    public enum vxPlatformType { Windows, Linux, Android }
    public class vxWeldebex { }
}
namespace Weldebex.Lib.Vrtc.Core.Input
{
    public class vxInputManager { }
    public static class Accelerometer { }
    public enum MouseButtons { Left, Right, Middle, LeftButton = Left }
}
namespace Weldebex.Lib.Vrtc.Core.Input.Events { public class PlayerIndexEventArgs : EventArgs { } }
namespace Weldebex.Lib.Vrtc.Core.Mathematics { public static class vxMath { } }
namespace Weldebex.Lib.Vrtc.Mathematics { public static class vxMathHelper { } }
namespace Weldebex.Lib.Vrtc.Localisation { public static class vxCultureManager { } }
namespace Weldebex.Lib.Vrtc.Localization { public static class vxLocalization { } }
namespace Weldebex.Lib.Vrtc.Utilities
{
    public static class vxConsole { }
    public static class vxIO { }
    public static class vxExtensions { }
}
namespace Weldebex.Lib.Vrtc.Serilization
{
    public class vxFileInfo { }
    public class vxSerializableTexture2D { }
}
