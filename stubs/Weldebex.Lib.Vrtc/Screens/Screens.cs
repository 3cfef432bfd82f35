// Stand-in for the maker's engine Weldebex.Lib.Vrtc: screens, menus, dialogs, message boxes and loading screens.
using System;
using Microsoft.Xna.Framework;

namespace Weldebex.Lib.Vrtc.Screens
{
    public class vxGameBaseScreen
    {
        public virtual void LoadContent() { }
        public virtual void UnloadContent() { }
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) { }
        public virtual void Draw(GameTime gameTime) { }
    }
}
namespace Weldebex.Lib.Vrtc.Screens.Menus
{
    public class vxMenuBaseScreen : Weldebex.Lib.Vrtc.Screens.vxGameBaseScreen
    {
        public virtual void OnCancel(PlayerIndex playerIndex) { }
    }
    public class vxSettingsMenuScreen : vxMenuBaseScreen { }
    public class vxDebugMenuScreen : vxMenuBaseScreen { }
    public class vxTitleScreen : vxMenuBaseScreen { }
}
namespace Weldebex.Lib.Vrtc.Screens.Async
{
    public class vxLoadingScreen : Weldebex.Lib.Vrtc.Screens.vxGameBaseScreen { }
    public class vxLoadAssetsScreen : Weldebex.Lib.Vrtc.Screens.vxGameBaseScreen { }
}
namespace Weldebex.Lib.Vrtc.GUI.Dialogs
{
    public class vxDialogBase : Weldebex.Lib.Vrtc.Screens.vxGameBaseScreen
    {
        public virtual Vector2 GetBoundarySize() { return Vector2.Zero; }
        public virtual void OnCancelButtonClicked(object sender, Weldebex.Lib.Vrtc.GUI.Events.vxGuiItemClickEventArgs e) { }
    }
    public class vxOpenFileDialog : vxDialogBase { }
    public class vxFileDialogItem : Weldebex.Lib.Vrtc.GUI.vxGUIBaseItem { }
}
namespace Weldebex.Lib.Vrtc.GUI.MessageBoxs
{
    public class vxMessageBox : Weldebex.Lib.Vrtc.Screens.vxGameBaseScreen { }
    public class vxMessageBoxSaveAs : vxMessageBox { }
    public class vxMessageBoxSaveBeforeQuit : vxMessageBox { }
}
