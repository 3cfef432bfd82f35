/*
 * Enumerations shared across the game for item state, facing, selection, simulation phase,
 * toolbox, play versus editor mode, snapping, success criteria, resize direction and joint kind.
 * No member has an explicit value, so each takes its declaration position starting at zero.
 */
namespace Weldebex.App.CartoonPhysics
{
    public enum ItemStatus
    {
        Created,
        Normal,
        OnFire,
        Broken
    }

    public enum ItemDirection
    {
        Left,
        Right
    }

    public enum ItemSelectionState
    {
        UnSelected,
        Selected,
        Rotate
    }

    public enum ItemMaterialType
    {
        Inert,
        Wood,
        Metal
    }

    public enum SimulationStatus
    {
        NotStarted,
        Ready,
        Editing,
        Stopped,
        Running
    }

    public enum ToolboxStatus
    {
        Closed,
        Open
    }

    /// <summary>
    /// Decides which rules the toolbox buttons follow. In the editor, allowed item counts are
    /// ignored.
    /// </summary>
    public enum GamePlayType
    {
        GamePlay,
        Editor
    }

    public enum SelectionMode
    {
        Pan,
        Rotate
    }

    public enum LevelSelectionMode
    {
        MouseSelect
    }

    public enum SnapMode
    {
        Off,
        On
    }

    public enum CriteriaType
    {
        InContact
    }

    public enum ReSizableOrientation
    {
        North,
        East,
        South
    }

    public enum JointType
    {
        Rope,
        Electrical,
        Mount
    }
}
