// Stand-in for the maker's engine Weldebex.Lib.Vrtc: GUI items, controls, their events, theme and art providers.
using System;
using Microsoft.Xna.Framework;

namespace Weldebex.Lib.Vrtc.GUI
{
    public class vxGUIBaseItem { public virtual void Draw() { } }
    public class vxGuiManager { }
    public class vxGUITheme { }
    public enum vxGUIItemOrientation { Left, Right, Top, Bottom }
}
namespace Weldebex.Lib.Vrtc.GUI.Events
{
    public class vxGuiItemClickEventArgs : EventArgs { }
    public class vxValueChangedEventArgs : EventArgs { }
}
namespace Weldebex.Lib.Vrtc.GUI.Controls
{
    public class vxMenuEntry : vxGUIBaseItem { }
    public class vxMenuEntry_GUIArtProvider { public virtual void Draw(object guiItem) { } }
    public class vxButton : vxGUIBaseItem { }
    public class vxButtonImage : vxGUIBaseItem { }
    public class vxLabel : vxGUIBaseItem { }
    public class vxImage : vxGUIBaseItem { }
    public class vxScrollPanel : vxGUIBaseItem { }
    public class vxScrollPanelItem : vxGUIBaseItem { }
    public class vxScrollPanelSpliter : vxScrollPanelItem { }
    public class vxScrollBar : vxGUIBaseItem { }
    public class vxIncrementControl : vxGUIBaseItem { }
    public class vxSlider : vxGUIBaseItem { }
    public class vxToolbar : vxGUIBaseItem { }
    public class vxToolbarButton : vxGUIBaseItem { }
    public class vxToolbarSpliter : vxGUIBaseItem { }
    public class vxSlideTabControl : vxGUIBaseItem { }
    public class vxSlideTabPage : vxGUIBaseItem { }
    public class vxTabControl : vxGUIBaseItem { }
    public class vxTabPageControl : vxGUIBaseItem { }
    public class vxTabPageTab : vxGUIBaseItem { }
    public enum vxEnumButtonTypes { Ok, OkCancel, OkApplyCancel }
}
namespace Weldebex.Lib.Vrtc.GUI.ArtProviders
{
    public class vxButtonArtProvider { public virtual void Draw(object guiItem) { } }
    public class vxMenuItemArtProvider : Weldebex.Lib.Vrtc.GUI.Controls.vxMenuEntry_GUIArtProvider { }
    public class vxMessageBoxArtProvider { public virtual void Draw(object guiItem) { } }
    public class vxSliderArtProvider { public virtual void Draw(object guiItem) { } }
    public class vxMenuScreenArtProvider
    {
        public virtual void Draw(object guiItem) { }
        public virtual void SetTitlePosition(Weldebex.Lib.Vrtc.Screens.Menus.vxMenuBaseScreen MenuScreen) { }
        protected virtual void UpdateMenuEntryLocations(Weldebex.Lib.Vrtc.Screens.Menus.vxMenuBaseScreen MenuScreen) { }
    }
    public class vxScrollPanelArtProvider
    {
        public virtual void DrawPanelBackground(Weldebex.Lib.Vrtc.GUI.Controls.vxScrollPanel panel) { }
        public virtual void DrawPanelInternals(Weldebex.Lib.Vrtc.GUI.Controls.vxScrollPanel panel) { }
    }
}
