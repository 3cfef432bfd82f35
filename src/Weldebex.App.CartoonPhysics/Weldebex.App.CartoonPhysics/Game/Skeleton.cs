using System;
using System.Collections.Generic;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Screens.Menus;

namespace Weldebex.App.CartoonPhysics
{
    public enum ItemStatus { Created, Normal, OnFire, Broken }
    public enum ItemDirection { Left, Right }
    public enum ItemSelectionState { UnSelected, Selected, Rotate }
    public enum ItemMaterialType { Inert, Wood, Metal }
    public enum SimulationStatus { NotStarted, Ready, Editing, LevelBuilding, Running, Stopped, Static }
    public enum ToolboxStatus { Closed, Open }
    public enum GamePlayType { GamePlay, Editor }
    public enum SelectionMode { Pan, Rotate }
    public enum LevelSelectionMode { MouseSelect }
    public enum SnapMode { Off, On }
    public enum CriteriaType { InContact }
    public enum ReSizableOrientation { North, East, South, West }
    public enum JointType { Rope, Electrical, Mount }

    public class CrtnProfile { }
    public class ItemCountButton { }
    public class LevelTutorialBaseScreen : vxMenuBaseScreen
    {
        public virtual string[] GetTutorialText() { return null; }
        public virtual void NextSlide_Clicked(object sender, Weldebex.Lib.Vrtc.GUI.Events.vxGuiItemClickEventArgs e) { }
        public virtual void PrevSlide_Clicked(object sender, Weldebex.Lib.Vrtc.GUI.Events.vxGuiItemClickEventArgs e) { }
    }
    public class BaseCommand : Weldebex.Lib.Vrtc.Commands.vxCommand { }
}
namespace Weldebex.App.CartoonPhysics.Serialization
{
    public class CartoonPhysicsLevelFile { }
    public class ItemStruct { }
    public class LevelItemStats { }
}
namespace Weldebex.App.CartoonPhysics.Particles { }
namespace Weldebex.App.CartoonPhysics.Collections { }
namespace Weldebex.App.CartoonPhysics.GUI.Controls { }
namespace Weldebex.App.CartoonPhysics
{
    public static class LocalisedStrings { }
}
