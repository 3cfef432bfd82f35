/*
 * LevelBase is a 2D physics-sandbox scene that runs either as a playable level
 * (GamePlayType.GamePlay) or as a level editor (GamePlayType.Editor), and most branches split on
 * that value. LoadContent builds the on-screen controls, then registers the toolbox item types
 * into ItemRegister, TextureRegister and the item scroll panel through AddButtonItems, and only
 * then calls LoadFile. LoadFile unpacks an .sbx archive, deserializes level.xml and re-creates
 * each item through AddNewItem. Each frame, UpdateScene handles cursor selection and dragging,
 * recomputes gravity from active Sci_GravityDir items, checks LevelCriteriaList for a win and
 * eases the controls toward their target positions. ToggleSimulation, the editor test start/end
 * handlers and AddSuccessScreen/AddFailureScreen move SimulationStatus between Editing, Stopped
 * and Running, while saving captures a screenshot into fullScreenShot and hands the level to
 * SaveScreen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Weldebex.Lib.Vrtc.Core.Scenes;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Serilization;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Commands;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Screens.Async;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Commands.Item;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using System.ComponentModel;
using System.IO;
using Weldebex.App.CartoonPhysics.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.App.CartoonPhysics.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Weldebex.Lib.Vrtc.Screens.Transitions;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// Each instance is created with a file path and a mode. An empty path means a new, empty
    /// level, which RegisterNewItemType treats specially in the editor by allowing 99 of each item
    /// type.
    /// </summary>
    public class LevelBase : vxScene2D
    {
        #region Statics

        /// <summary>
        /// Songs is shared by every level scene, and CurrentSongIndex remembers which entry is
        /// playing. The next level therefore only restarts the music when its block of ten levels
        /// changes. Because the index starts at 0, entering one of levels 1 to 10 first does not
        /// call Play in LoadContent.
        /// </summary>
        public static List<Song> Songs = new List<Song>();
        public static int CurrentSongIndex = 0;

        /// <summary>
        /// MinLevelWidth and MinLevelHeight are static and shared by every instance; no method in
        /// this class reads them.
        /// </summary>
        public static int MinLevelWidth = 640;
        public static int MinLevelHeight = 480;

        /// <summary>
        /// These textures are static and shared by every LevelBase. No method of this class assigns
        /// them. TogglePanRotToolbarItem_Clicked reads the Texture_Editor_Pan and
        /// Texture_Editor_Rot pairs from here to swap the pan/rotate button images.
        /// </summary>
        public static Texture2D Texture_Base_LevelBackground;
        public static Texture2D Texture_Item_Pan;
        public static Texture2D Texture_Item_Rotation;
        public static Texture2D Texture_Item_Locked;
        public static Texture2D Texture_btn_X;
        public static Texture2D Texture_btn_X_hover;
        public static Texture2D Texture_btn_arrow_back;
        public static Texture2D Texture_btn_arrow_fwd;
        public static Texture2D ButtonBlank;
        public static Texture2D ButtonBlank_Hover;
        public static Texture2D LevelInfoBtn;
        public static Texture2D LevelInfoBtn_Hover;
        public static Texture2D Texture_lvl_slct_bckgrnd;
        public static Texture2D Texture_lvl_slct_btn_base;
        public static Texture2D Texture_lvl_slct_btn_base_hover;
        public static Texture2D Texture_lvl_slct_btn_locked;
        public static Texture2D Texture_lvl_slct_btn_star_1;
        public static Texture2D Texture_lvl_slct_btn_star_2;
        public static Texture2D Texture_lvl_slct_btn_star_3;
        public static Texture2D Texture_btn_star;
        public static Texture2D Texture_btn_star_empty;
        public static Texture2D Texture_btn_redo;
        public static Texture2D Texture_btn_redo_hover;
        public static Texture2D Texture_btn_next;
        public static Texture2D Texture_btn_next_hover;
        public static Texture2D Texture_Editor_SelectorBoxes;
        public static Texture2D Texture_Editor_ItmCntAllwd_Add;
        public static Texture2D Texture_Editor_ItmCntAllwd_Add_hover;
        public static Texture2D Texture_Editor_ItmCntAllwd_Min;
        public static Texture2D Texture_Editor_ItmCntAllwd_Min_hover;
        public static Texture2D Texture_Editor_Pan;
        public static Texture2D Texture_Editor_Pan_hover;
        public static Texture2D Texture_Editor_Rot;
        public static Texture2D Texture_Editor_Rot_hover;
        public static Texture2D Texture_SndbxCntr;
        public static Texture2D Texture_SndbxCntr_hover;

        #endregion

        #region Propeties
        /// <summary>
        /// Casts Engine.Game on every read, so any access throws InvalidCastException if the
        /// running game is not a CartoonSandboxGame. The profile, star count and level stats are
        /// all reached through it.
        /// </summary>
        public CartoonSandboxGame CrtnGame { get { return (CartoonSandboxGame)Engine.Game; } }

        public ItemCountButton ItemCountBtn { get { return _itemCountBtn; } }

        public ToolboxStatus ToolboxStatus { get { return _toolboxStatus; } }

        /// <summary>
        /// Set in the constructor and read throughout LoadContent, UpdateScene, AddSuccessScreen,
        /// AddFailureScreen, RegisterNewItemType and the file loaders to choose between player
        /// behaviour and editor behaviour.
        /// </summary>
        public GamePlayType GamePlayType { get; set; }
        #endregion

        #region Fields

        public int TotalCount; 
        /// <summary>
        /// LevelNumber indexes the profile's LevelStats in AddSuccessScreen, where the entry after
        /// it is unlocked. LoadContent uses it to pick the music block, and a value of 0 skips the
        /// music change entirely.
        /// </summary>
        public int LevelNumber;

        /// <summary>
        /// Holds both success and failure criteria entities appended by AddNewItem. UpdateScene
        /// only looks at entries whose ItemType is LevelCriteriaEntity when deciding a win.
        /// PostDraw draws the description of every entry.
        /// </summary>
        public List<LevelCriteriaEntity> LevelCriteriaList = new List<LevelCriteriaEntity>();

        /// <summary>
        /// Read each frame by UpdateScene. The unit direction of every entry that is on is averaged
        /// and scaled to set the world gravity.
        /// </summary>
        public List<Sci_GravityDir> GravityDirections = new List<Sci_GravityDir>();

        /// <summary>
        /// tabControl, SelectionMode and toolbar are public. The toolbar is only created by
        /// AddEditorGUIItems, so it stays null in play mode, and ToggleToolbox checks for that.
        /// </summary>
        public vxSlideTabControl tabControl; 
        public SelectionMode SelectionMode;
        public vxToolbar toolbar;
        private ItemCountButton _itemCountBtn;
        public Texture2D fullScreenShot;
        /// <summary>
        /// _heightOffset is the height given to the item scroll panel: viewport height minus
        /// TBHeight minus 6. _heightOffset_Req is the Y position the panel eases toward. It is
        /// negative to park the panel above the screen and TBHeight + 1 to show it just under the
        /// toolbar.
        /// </summary>
        private int _heightOffset = 0;
        private int _heightOffset_Req = 0;

        public bool IsStartBackground = false;

        /// <summary>
        /// Takes the values Running, Stopped or Editing. HandleCursor ignores every click while it
        /// is Running. ToggleSimulation only switches between Running and Stopped.
        /// </summary>
        public SimulationStatus SimulationStatus;
        private ToolboxStatus _toolboxStatus;

        /// <summary>
        /// IDRegister is public and starts empty; no method in this class adds to it or reads it.
        /// </summary>
        public List<string> IDRegister = new List<string>();
        /// <summary>
        /// Stops AddSuccessScreen from adding more than one dialog per run, since it is called on
        /// every frame in which the win condition holds. ToggleSimulation sets it back to true.
        /// </summary>
        private bool SuccessFirstLoop = true;

        /// <summary>
        /// Set to MouseSelect in LoadContent; no other method here reads it.
        /// </summary>
        public LevelSelectionMode LevelSelectionMode;

        //File
        public static string FILE_EXT = "sbx";
        /// <summary>
        /// StartTime is stamped at the end of LoadContent, once the file and controls are ready.
        /// </summary>
        public DateTime StartTime;
        /// <summary>
        /// Replaced by LoadFileVersion1 with the deserialized file. Its LevelWidth and LevelHeight
        /// size the border, limit the camera's minimum zoom and set the default spawn point in
        /// AddNewItem.
        /// </summary>
        public CartoonPhysicsLevelFile LevelFile;
        /// <summary>
        /// LevelStartImage is filled from img.png when a file loads and replaced by a screen
        /// capture when an editor test ends. LevelSolutionImage comes from soln.png or from the Set
        /// Solution button.
        /// </summary>
        public Texture2D LevelStartImage;
        public Texture2D LevelSolutionImage;

        //Item Selection
        private FixedMouseJoint _fixedMouseJoint;
        /// <summary>
        /// Rebuilt by SetBorderSize. Its PlayArea limits where a click may place a new item, and it
        /// draws the level background, the title block and its own outline.
        /// </summary>
        private Border _border;

        /// <summary>
        /// A one-shot request. The next PreDraw wakes every item body that has a physics body and
        /// then clears the flag.
        /// </summary>
        public bool WakeUpAllItems = false;

        //Controls
        private vxButtonImage _cmdUndoBtn, _cmdRedoBtn;

        /// <summary>
        /// Buttons created in LoadContent in both modes. ToggleToolbox enables and disables them
        /// together, and UpdateScene eases each toward its own target position.
        /// </summary>
        private vxButtonImage _toggleSimBtn, _pauseBtn;
        private vxButtonImage _toolBoxBtn;
        private vxButtonImage _togglePanRot;
        private vxButtonImage _toggleSnap;
        private vxButtonImage _mirrorBtn;
        private vxButtonImage _trashBtn;
        private vxButtonImage _levelInfoBtn;


        /// <summary>
        /// body_moved and IsStatic together record the body being dragged and whether it was static
        /// before the drag began. OnNewMainInputUp uses both to turn the body static again.
        /// </summary>
        public Body body_moved;
        private bool IsStatic = false;

        /// <summary>
        /// An offset shared by the play controls and the editor test buttons in UpdateScene. The
        /// play controls add it, and the test buttons subtract it. The default (-150,-150) keeps
        /// the play controls off-screen while editing. (30,30) brings them in for play or a test
        /// run, and EndTest sets (30,-150).
        /// </summary>
        private Vector2 RequstedSimTglBtnPosition = new Vector2(-150, -150);
        private Vector2 RequstedToolBoxPosition = new Vector2(130, 0);
        /// <summary>
        /// Image pairs that ToggleSimulation swaps onto _toggleSimBtn: the run images while
        /// stopped, the stop images while running.
        /// </summary>
        private Texture2D _runSimTexture, _runSimTexture_Hover;
        private Texture2D _stopSimTexture, _stopSimTexture_Hover;
        private Texture2D _pauseSimTexture, _pauseSimTexture_Hover;
        /// <summary>
        /// Path of the .sbx archive that LoadFile opens; an empty string means a new level.
        /// LoadFileVersion1 overwrites it with the path of the extracted level.xml.
        /// </summary>
        public string FilePath = "";
        private vxScrollPanel _itemPanel;

        /// <summary>
        /// Reset to true at the end of every AddNewItem call. A ToolBoxReturned handler can set it
        /// to false to stop that one call from creating an item, because the event is raised before
        /// this flag is read.
        /// </summary>
        public bool AddItem = true;

        //Toolbox Animations
        public bool DoCreationAnimation = false;
        /// <summary>
        /// Eased in UpdateScene toward (-30,-30) plus RequstedSimTglBtnPosition, the same offset
        /// the play controls follow.
        /// </summary>
        private Vector2 ToggleSimBackgroundPosition = new Vector2(0, -150);

        //Settings
        public vxScrollPanel PropertiesScrollPanel;
        /// <summary>
        /// PropertiesTabPage and PropertiesTabControl exist only in the editor. ToggleToolbox
        /// disables the page while the toolbox is open, and TestLevelEditorButton_Clicked closes
        /// its tabs.
        /// </summary>
        public vxSlideTabPage PropertiesTabPage;
        public vxSlideTabControl PropertiesTabControl;

        /// <summary>
        /// Toggled by ToggleSnapToolbarItem_Clicked, which also keeps the ToggleState of both snap
        /// buttons in step with it.
        /// </summary>
        public SnapMode SnapMode = SnapMode.Off;

        /// <summary>
        /// The live items of the scene. Selection, trash, mirror, lock, simulation start/stop,
        /// editor tests and drawing all walk this list. PreDraw and PostDraw walk it from the last
        /// item to the first.
        /// </summary>
        public List<ItemBase> List_ItemBase = new List<ItemBase>();

        /// <summary>
        /// Started and stopped together with the items by ToggleSimulation.
        /// </summary>
        public List<ItemParticle> AddedParticles = new List<ItemParticle>();

        /// <summary>
        /// Maps each registered type to its display name and TotalAllowed count.
        /// RegisterNewItemType uses Dictionary.Add, which throws on a repeated key, so registration
        /// must run only once per instance. Item_None gets a stats entry here but no icon.
        /// </summary>
        public Dictionary<ItemTypes,LevelItemStats> ItemRegister = new Dictionary<ItemTypes, LevelItemStats>();

        /// <summary>
        /// Holds an icon only for types registered through RegisterNewItemType. DrawGUIItems checks
        /// whether NewItemKey has an entry here to decide whether to show the placement hint and
        /// its icon.
        /// </summary>
        public Dictionary<ItemTypes, Texture2D> TextureRegister = new Dictionary<ItemTypes, Texture2D>();

        public int MaxHintLevelReached = 0;

        /// <summary>
        /// When this is not empty, DrawGUIItems shows it in the hint box in place of the "Click to
        /// place" message, even if no item is pending.
        /// </summary>
        public string MessageToUserText = "";

        //Render targets
        public RenderTarget2D RT_Scene;
        /// <summary>
        /// These three render targets are created at back-buffer size near the end of LoadContent
        /// and disposed in UnloadContent.
        /// </summary>
        public RenderTarget2D RT_DistortedScene;
        public RenderTarget2D RT_DistortionMap;

        /// <summary>
        /// LevelInfo is built from this scene in AddSuccessScreen. Its StarScore becomes the
        /// level's saved score, and it is passed to the success dialog.
        /// </summary>
        public LevelInfo LevelInfo;
        /// <summary>
        /// The profile's star total, read in AddSuccessScreen before the new score is written. It
        /// is compared with the total after saving to detect the crossing of a chapter boundary.
        /// </summary>
        int previousStarCount;

        /// <summary>
        /// A snapshot of List_ItemBase taken when an editor test starts. EndTest disposes anything
        /// that is not in it, and the top-bar trash button skips anything that is in it. EndTest
        /// does not clear it.
        /// </summary>
        private List<ItemBase> LevelStartItems = new List<ItemBase>();

        /// <summary>
        /// The size of the editor toolbar buttons and of the gap the item panel leaves at the top.
        /// AddEditorGUIItems rescales it by viewport width over 1280, so 80 becomes 120 on a
        /// viewport 1920 pixels wide.
        /// </summary>
        private int TBHeight = 80;
        private int TBDefaultHeight = 80;

        /// <summary>
        /// Added to the toolbar's original position in UpdateScene. (0,-TBHeight) slides the editor
        /// toolbar up out of view during play or a test, and (0,0) brings it back.
        /// </summary>
        private Vector2 EditorButtonOffset = Vector2.Zero;

        bool CanAddOnMobile = false;

        /// <summary>
        /// The item picked by the last click on an item body. OnItemSelected and OnItemUnSelected
        /// keep it in step with the editor's item-specific buttons.
        /// </summary>
        public ItemBase SelectedItem;

        /// <summary>
        /// newItemAlpha eases toward newItemAlphaReq, which is 1 or 0. The result fades the
        /// placement hint box in and out and slides it down in DrawGUIItems.
        /// </summary>
        float newItemAlpha = 0;
        float newItemAlphaReq = 0;

        vxButtonImage EndTestEditorButton, SetSolnEditorButton;
        public vxLabel LevelTitle;

        /// <summary>
        /// These toolbar buttons exist only in the editor. OnItemSelected and OnItemUnSelected test
        /// MirrorItemToolbarItem for null before touching the item-specific ones.
        /// </summary>
        vxToolbarButton LockItemToolbarItem, MirrorItemToolbarItem, TrashItemToolbarItem;
        vxToolbarButton AddItemToolbarItem, EditCriteriaToolbarItem;

        vxToolbarButton TogglePanRotToolbarItem, ToggleSnapToolbarItem;
        vxToolbarButton UndoToolbarItem, RedoToolbarItem;

        public bool CloseAtEnd = true;
        #endregion

        #region EnumEntityGroup2

        /// <summary>
        /// The group that RegisterNewItemType stamps onto each new panel button and checks against
        /// the star requirement. AddButtonItems changes it before each block of registrations.
        /// </summary>
        vxEnumEntityGroup EntityGroup;

        #endregion

        #region ItemAdd
        /// <summary>
        /// While true, the next click places an item of type NewItemKey. HandleCursor clears it
        /// only when that click lands inside the border's play area.
        /// </summary>
        public bool AddItemOnNextClick = false;
        public ItemTypes NewItemKey;
        #endregion

        #region Dialogs
        /// <summary>
        /// The open dialog is kept in a field because its background worker and its Accepted
        /// handlers read it after the dialog has closed. The same holds for _saveAsMsgBox and its
        /// textbox.
        /// </summary>
        vxOpenFileDialog _openFileDialog;
        vxMessageBoxSaveAs _saveAsMsgBox;
        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised at the start of every AddNewItem call with the requested key, before any item is
        /// built and before AddItem is checked.
        /// </summary>
        public event EventHandler<ToolBoxReturnedEventArgs> ToolBoxReturned;

        /// <summary>
        /// Event data for ToolBoxReturned. It carries only the requested item type, and the type
        /// cannot change after construction.
        /// </summary>
        public class ToolBoxReturnedEventArgs : EventArgs
        {

            ItemTypes key;

            public ToolBoxReturnedEventArgs(ItemTypes key)
            {
                this.key = key;
            }

            public ItemTypes Key { get { return key; } }
        }
        #endregion

        #region Adding Items

        /// <summary>
        /// Spawns the item at (LevelWidth, LevelHeight), the far corner of the level.
        /// LoadFileVersion1 uses this overload and then passes the stored item data to
        /// InitisaiseItem.
        /// </summary>
        public ItemBase AddNewItem(ItemTypes key)
        {
            return AddNewItem(key, new Vector2(LevelFile.LevelWidth, LevelFile.LevelHeight));
        }

        // Adds a new item to the simulation
        public ItemBase AddNewItem(ItemTypes key, Vector2 AddLocation)
        {
            // Maps an ItemTypes value to a new item built in PhysicsSimulation at AddLocation and
            // returns it. It returns null for Item_None, for a key with no case (which is logged),
            // and when a ToolBoxReturned handler has cleared AddItem. Criteria entities are also
            // appended to LevelCriteriaList so UpdateScene can test them.
            ItemBase newItem = null;

            // C# event handlers run synchronously here, so any change they make to AddItem is
            // already visible to the check that follows.
            if (ToolBoxReturned != null)
            {
                ToolBoxReturned(this, new ToolBoxReturnedEventArgs(key));
            }

            if (AddItem == true)
            {

                switch (key)
                {
                    // Both kinds of criteria entity are kept in LevelCriteriaList as well as being
                    // returned. Every other case only builds and returns the item.
                    case ItemTypes.LevelCriteriaEntity:
                        LevelCriteriaSuccessEntity criteria_entity = new LevelCriteriaSuccessEntity(Engine, PhysicsSimulation, AddLocation);
                        LevelCriteriaList.Add(criteria_entity);
                        newItem = criteria_entity;
                        break;
                    case ItemTypes.FailureCriteriaEntity:
                        LevelCriteriaFailureEntity failure_entity = new LevelCriteriaFailureEntity(Engine, PhysicsSimulation, AddLocation);
                        LevelCriteriaList.Add(failure_entity);
                        newItem = failure_entity;
                        break;
                    case ItemTypes.Ball_BowlingBall:
                        newItem = new Ball_BowlingBall(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_TennisBall:
                        newItem = new Ball_TennisBall(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_Baseball:
                        newItem = new Ball_Baseball(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_Boulder:
                        newItem = new Ball_Boulder(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_Orange:
                        newItem = new Ball_Orange(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_Watermelon:
                        newItem = new Ball_Watermelon(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_LilPiggy:
                        newItem = new Ball_LilPiggy(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_Wrckngbll:
                        newItem = new Ball_Wrckngbll(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Ball_Sumo:
                        newItem = new Ball_Sumo(Engine, PhysicsSimulation, AddLocation); break;
                   case ItemTypes.Blower_Fan:
                        newItem = new Blower_Fan(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Blower_Leaf:
                        newItem = new Blower_Leaf(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Crate_Chkn:
                        newItem = new Crate_Chkn(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Crate_Dymnt:
                        newItem = new Crate_Dynmt(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Crate_Metal:
                        newItem = new Crate_Metal(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Crate_Cncrt:
                        newItem = new Crate_Cncrt(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Crate_Nitro:
                        newItem = new Crate_Nitro(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Crate_Wooden:
                        newItem = new Crate_Wooden(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Plank_Wood64:
                        newItem = new Cnstrctn_Plank_Wood64(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Plank_Wood96:
                        newItem = new Cnstrctn_Plank_Wood96(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Plank_Wood128:
                        newItem = new Cnstrctn_Plank_Wood128(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Truss:
                        newItem = new Cnstrctn_Truss(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Bamboo:
                        newItem = new Cnstrctn_Bamboo(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_TrapDoor:
                        newItem = new Cnstrctn_TrapDoor(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Duct_90:
                        newItem = new Cnstrctn_Duct_90(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Duct_Striaght:
                        newItem = new Cnstrctn_Duct_Striaght(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Elctrcl_Battery:
                        newItem = new Elctrcl_Battery(Engine, PhysicsSimulation, AddLocation); break;
                   case ItemTypes.Elctrcl_Motor:
                        newItem = new Elctrcl_Motor(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Elctrcl_Switch:
                        newItem = new Elctrcl_Switch(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Elctrcl_WallSwitch:
                        newItem = new Elctrcl_WallSwitch(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Elctrcl_PushButton:
                        newItem = new Elctrcl_PushButton(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Elctrcl_ElctroMagnet:
                        newItem = new Elctrcl_ElctroMagnet(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Stlpltfrm_0:
                        newItem = new Cnstrctn_Stlpltfrm_0(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Stlpltfrm_45:
                        newItem = new Cnstrctn_Stlpltfrm_45(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_BrickWall:
                        newItem = new Cnstrctn_BrickWall(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Env_LnchPd:
                        newItem = new Env_LnchPd(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Env_LnchPd_Trgr:
                        newItem = new Env_LnchPd_Trgr(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Env_Sprng:
                        newItem = new Env_Sprng(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Wdnpltfrm_0:
                        newItem = new Cnstrctn_Wdnpltfrm_0(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Wdnpltfrm_0_128:
                        newItem = new Cnstrctn_Wdnpltfrm_0_128(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Wdnpltfrm_0_192:
                        newItem = new Cnstrctn_Wdnpltfrm_0_192(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Cnstrctn_Wdnpltfrm_45:
                        newItem = new Cnstrctn_Wdnpltfrm_45(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Envr_Spikes:
                        newItem = new Envr_Spikes(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Exp_Dynamite:
                        newItem = new Exp_Dynamite(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Exp_ProximityMines:
                        newItem = new Exp_ProximityMines(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Exp_RedBarrel:
                        newItem = new Exp_RedBarrel(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Exp_WoodenBarrel:
                        newItem = new Exp_WoodenBarrel(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Fire_CampFire:
                        newItem = new Fire_CampFire(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Fire_Candle:
                        newItem = new Fire_Candle(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Domino:
                        newItem = new Misc_Domino(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_RubberDuck:
                        newItem = new Misc_RubberDuck(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Balloon:
                        newItem = new Misc_Balloon(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Magnet:
                        newItem = new Misc_Magnet(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Toaster:
                        newItem = new Misc_Toaster(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Anvil:
                        newItem = new Misc_Anvil(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Hydrant:
                        newItem = new Misc_Hydrant(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Cactus:
                        newItem = new Misc_Cactus(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_Gear:
                        newItem = new Misc_Gear(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.PinBall_Bouncer:
                        newItem = new PinBall_Bouncer(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.PinBall_TriBouncer:
                        newItem = new PinBall_TriBouncer(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_KtchnSnk:
                        newItem = new Misc_KtchnSnk(Engine, PhysicsSimulation, AddLocation); break;

                    case ItemTypes.PinBall_Flippers:
                        newItem = new PinBall_Flippers(Engine, PhysicsSimulation, AddLocation); break;

                    case ItemTypes.Vehicle_Cart:
                        newItem = new Vehicle_Cart(Engine, PhysicsSimulation, AddLocation); break;

                    case ItemTypes.Trambopaline:
                        newItem = new Trambopaline(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_TeeTerTotter:
                        newItem = new Misc_TeeTerTotter(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Misc_ConveyorBelt:
                        newItem = new Misc_ConveyorBelt(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Sci_Rocket:
                        newItem = new Sci_Rocket(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Sci_Laser:
                        newItem = new Sci_Laser(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Sci_TrctrBm:
                        newItem = new Sci_TrctrBm(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Sci_BlckHl:
                        newItem = new Sci_BlckHl(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Sci_WhtHl:
                        newItem = new Sci_WhtHl(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Sci_GravityDir:
                        newItem = new Sci_GravityDir(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_TnsBllGn:
                        newItem = new Prjtl_TnsBllGn(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_BRRBRB:
                        newItem = new Prjtl_BRRBRB(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_FireExtngshr:
                        newItem = new Prjtl_FireExtngshr(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_RocketPunch:
                        newItem = new Prjtl_RocketPunch(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_SpearGun:
                        newItem = new Prjtl_SpearGun(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_PlungerCannon:
                        newItem = new Prjtl_PlungerCannon(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_FlrGn:
                        newItem = new Prjtl_FlrGn(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Prjtl_PigCannon:
                        newItem = new Prjtl_PigCannon(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Joints_Rope:
                        newItem = new Joints_Rope(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Joints_ElectCnctn:
                        newItem = new Joints_ElectCnctn(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Joints_Pulley:
                        newItem = new Joints_Pulley(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Joints_Mount:
                        newItem = new Joints_Mount(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Joints_WrmHle:
                        newItem = new Joints_WrmHle(Engine, PhysicsSimulation, AddLocation); break;
                    case ItemTypes.Item_None:
                        newItem = null; break;
                    default:
                        vxConsole.WriteLine("KEY: '" + key + "' Not Found!");
                        newItem = null;
                        break;
                }
            }

            // Re-arms item creation for the next call, whether or not this call was vetoed.
            AddItem = true;
            return newItem;
        }
        #endregion

        #region File
        /// <summary>
        /// DEFAULT_FILE_NAME is a public constant; no method in this class reads it.
        /// </summary>
        public const string DEFAULT_FILE_NAME = "sandbox";
        #endregion

        #region Constructpr

        /// <summary>
        /// Only stores the mode and the path. All content, controls and file loading wait for
        /// LoadContent.
        /// </summary>
        public LevelBase(string Path, GamePlayType GamePlayType)
        {
            this.GamePlayType = GamePlayType;
            FilePath = Path;
        }


        /// <summary>
        /// Removes any existing border before building a new one from LevelFile's current size.
        /// This lets LoadFileVersion1 call it again after the file's dimensions have replaced the
        /// defaults.
        /// </summary>
        public void SetBorderSize()
        {
            if (_border != null)
            {
                _border.Remove();
            }

            _border = new Border(PhysicsSimulation, Engine, Camera, Color.Turquoise, LevelFile.LevelWidth, LevelFile.LevelHeight, new Vector4(0, 0, 64, 0));
        }

        #endregion

        #region Loading
        /// <summary>
        /// The order of these steps matters. LevelFile must exist before SetBorderSize reads its
        /// size, and the item panel must exist before AddButtonItems fills it. AddButtonItems must
        /// fill ItemRegister before LoadFile writes the file's TotalAllowed values into it.
        /// </summary>
        public override void LoadContent()
        {

            base.LoadContent();

            // Sets the colour the back buffer is cleared to each frame, behind everything the
            // scene draws.
            BackBufferClearColor = GameColours.BlueprintBlue;

            //Initiliasise Accelerometer
            Weldebex.Lib.Vrtc.Core.Input.Accelerometer.Initialize();

            //initialise sounds

            if (LevelNumber != 0)
            {
                // Picks one song per block of ten levels. Levels 1 to 10 give 0 and levels 11 to
                // 20 give 1; level 23 gives floor(22 / 10) = 2. Math.Max keeps the index from
                // going negative, and Songs[CurrentSongIndex] throws if Songs has too few entries
                // for that block.
                float songIndex = (LevelNumber - 1) / 10f;
                songIndex = (float)Math.Floor(songIndex);
                songIndex = Math.Max(songIndex, 0);

                // Playback only restarts when the block changes, so the music carries on unchanged
                // between levels of the same block.
                if (CurrentSongIndex != (int)songIndex)
                {
                    CurrentSongIndex = (int)songIndex;
                    // The volume is set from the audio settings before each new song starts, and
                    // the song repeats until a different block replaces it.
                    MediaPlayer.Volume = Engine.Settings.Audio.Double_MUSIC_Volume;
                    MediaPlayer.Play(Songs[CurrentSongIndex]);

                    MediaPlayer.IsRepeating = true;
                }   
            }


            // A fresh, empty file gives the border and camera their default size until LoadFile
            // replaces it.
            LevelFile = new CartoonPhysicsLevelFile();
            _toolboxStatus = ToolboxStatus.Closed;
            this.LevelSelectionMode = LevelSelectionMode.MouseSelect;
            SetBorderSize();
            _itemCountBtn = new ItemCountButton(Engine);

            // The simulation starts as Stopped in play mode and as Editing in the editor.
            if (GamePlayType == GamePlayType.GamePlay)
            {
                SimulationStatus = SimulationStatus.Stopped;
            }
            else if (GamePlayType == GamePlayType.Editor)
            {
                SimulationStatus = SimulationStatus.Editing;
            }

            //Load Button Textures
            _runSimTexture = SceneContent.Load<Texture2D>("Textures/buttons/sim_run_Normal");
            _runSimTexture_Hover = SceneContent.Load<Texture2D>("Textures/buttons/sim_run_Hover");

            _stopSimTexture = SceneContent.Load<Texture2D>("Textures/buttons/sim_stop_Normal");
            _stopSimTexture_Hover = SceneContent.Load<Texture2D>("Textures/buttons/sim_stop_Hover");

            _pauseSimTexture = SceneContent.Load<Texture2D>("Textures/Editor/tlbr/system/sys_pause");
            _pauseSimTexture_Hover = SceneContent.Load<Texture2D>("Textures/Editor/tlbr/system/sys_pause_hover");

            //Adjust for the Screen Size
            vxEngine.ScreenSizeScaler = ((float)Engine.GraphicsDevice.Viewport.Height / 720);
            // ScreenSizeScaler is viewport height over 720 and sizes the main buttons. At 1080
            // pixels high it is 1.5, which gives w = 144 for the large buttons and d = 108 for the
            // small ones.
            vxConsole.WriteLine("ScreenSizeScaler" + vxEngine.ScreenSizeScaler);
            int w = (int)(96 * vxEngine.ScreenSizeScaler); 
            int d = (int) (72 * vxEngine.ScreenSizeScaler);
            Vector2 sep = new Vector2(10, 25);
            // The right-hand buttons are laid out leftward from the viewport's right edge in steps
            // of w and d. At 1280x720 with w = 96 and d = 72, the toolbox button sits at x 1184
            // and the trash button at 1280 - 96 - 72 - 20 - 30 = 1062.
            _toggleSimBtn = new vxButtonImage(Engine, new Vector2(-20, 5), _runSimTexture, _runSimTexture_Hover, w, w);
            _toggleSimBtn.Clicked += ToggleSimBtn_Clicked;
            GUIManager.Add(_toggleSimBtn);

            _pauseBtn = new vxButtonImage(Engine, new Vector2(w + sep.X, 5), _pauseSimTexture, _pauseSimTexture_Hover, d, d);
            _pauseBtn.Clicked += PauseBtn_Clicked;
            GUIManager.Add(_pauseBtn);

            LevelTitle = new vxLabel(Engine, "Level Title", new Vector2((w + sep.X) * 2, 45));
            LevelTitle.DoShadow = true;
            GUIManager.Add(LevelTitle);

            _toolBoxBtn = new vxButtonImage(Engine, new Vector2(Engine.GraphicsDevice.Viewport.Width - w, sep.Y), SceneContent.Load<Texture2D>("Textures/Editor/tlbr/items/editor_Toolbox"), SceneContent.Load<Texture2D>("Textures/Editor/tlbr/items/editor_Toolbox_hover"), w, w);
            _toolBoxBtn.Clicked += ToolBoxBtn_Clicked;
            GUIManager.Add(_toolBoxBtn);

            _trashBtn = new vxButtonImage(Engine, new Vector2(Engine.GraphicsDevice.Viewport.Width - w - d - 2 * sep.X - 30, 25), SceneContent.Load<Texture2D>("Textures/buttons/sim_trash"), SceneContent.Load<Texture2D>("Textures/buttons/sim_trash_hover"), d, d);
            _trashBtn.Clicked += TrashBtn_Clicked;
            GUIManager.Add(_trashBtn);

            _mirrorBtn = new vxButtonImage(Engine, new Vector2(Engine.GraphicsDevice.Viewport.Width - w - d*2 - 2 * sep.X - 5, 5), SceneContent.Load<Texture2D>("Textures/buttons/sim_item_mirror"), SceneContent.Load<Texture2D>("Textures/buttons/sim_item_mirror_Hover"), d, d);
            _mirrorBtn.Clicked += MirrorItemToolbarItem_Clicked;
            GUIManager.Add(_mirrorBtn);            

            _toggleSnap = new vxButtonImage(Engine, new Vector2(Engine.GraphicsDevice.Viewport.Width - w - d * 3 - 1 * sep.X - 1, 25), SceneContent.Load<Texture2D>("Textures/Editor/tlbr/items/editor_snap"), SceneContent.Load<Texture2D>("Textures/Editor/tlbr/items/editor_snap_hover"), d, d);
            // The snap button keeps a pressed state, which ToggleSnapToolbarItem_Clicked sets to
            // match SnapMode.
            _toggleSnap.IsTogglable = true;
            _toggleSnap.Clicked += ToggleSnapToolbarItem_Clicked;
            GUIManager.Add(_toggleSnap);

            _togglePanRot = new vxButtonImage(Engine, new Vector2(Engine.GraphicsDevice.Viewport.Width - w - d * 4 - 1 * sep.X - 5, 25), SceneContent.Load<Texture2D>("Textures/Editor/tlbr/items/editor_pan"), SceneContent.Load<Texture2D>("Textures/Editor/tlbr/items/editor_pan_hover"), d, d);
            _togglePanRot.Clicked += TogglePanRotToolbarItem_Clicked;
            GUIManager.Add(_togglePanRot);

            _levelInfoBtn = new vxButtonImage(Engine, new Vector2(Engine.GraphicsDevice.Viewport.Width - w - d * 5 - 1 * sep.X - 5, 25), SceneContent.Load<Texture2D>("Textures/buttons/btn_hint"), SceneContent.Load<Texture2D>("Textures/buttons/btn_hint_hover"), d, d);
            _levelInfoBtn.Clicked += ShowLevelInfo_Clicked;
            GUIManager.Add(_levelInfoBtn);

             // Computed from the unscaled TBHeight, because AddEditorGUIItems rescales TBHeight
             // afterward. At 720 pixels high this gives 720 - 80 - 6 = 634.
             _heightOffset = Engine.GraphicsDevice.Viewport.Height - TBHeight - 6;

            if (this.GamePlayType == GamePlayType.Editor)
            {
                AddEditorGUIItems();
            }


             // The panel is as tall as _heightOffset and starts shifted above the screen by that
             // same amount. ToggleToolbox changes _heightOffset_Req, and UpdateScene eases the
             // panel toward (6, _heightOffset_Req).
             _itemPanel = new vxScrollPanel(Engine, new Vector2(-6, -_heightOffset), Engine.GraphicsDevice.Viewport.Width-12, _heightOffset, 64);
             _itemPanel.Alpha = 0.75f;
             _heightOffset_Req = -_heightOffset;
            GUIManager.Add(_itemPanel);
            
            // Must run before LoadFile, which writes into the ItemRegister entries created here.
            AddButtonItems();

            // Runs after AddButtonItems, so the TotalAllowed values loaded from the file overwrite
            // the defaults set during registration.
            LoadFile();

            // Play mode shows the play controls at once by using the same offsets that an editor
            // test run uses.
            if (GamePlayType == GamePlayType.GamePlay)
            {
                this.SimulationStatus = SimulationStatus.Stopped;
                EditorButtonOffset = new Vector2(0, -TBHeight);
                RequstedSimTglBtnPosition = new Vector2(30, 30);
            }

            // The cursor is shown in both modes because every interaction with the level is a
            // pointer click.
            Engine.InputManager.ShowCursor = true;

            if (_toolboxStatus == ToolboxStatus.Open)
            {
                ToggleToolbox();
            }

            //UI Scaling for Different Window Sizes
            Camera.Zoom =  Camera.Zoom * (Engine.GraphicsDevice.Viewport.Width/1280f) - 0.075f;
            
            
            // Resets the viewport to the preferred back-buffer size after the controls above were
            // laid out from the previous viewport size.
            Engine.GraphicsDevice.Viewport = new Viewport(0, 0, Engine.Game.GraphicsDeviceManager.PreferredBackBufferWidth, Engine.Game.GraphicsDeviceManager.PreferredBackBufferHeight);


            // Play mode shows a title such as "Level 3 - Title", while the editor shows only the
            // file's title.
            if (GamePlayType == GamePlayType.GamePlay)
            {
                LevelTitle.Text = "Level " + LevelNumber + " - " + LevelFile.Title;
            }
            else if (GamePlayType == GamePlayType.Editor)
            {
                LevelTitle.Text = LevelFile.Title;
            }


            #region Sci Filter Setup
            // All three render targets match the back buffer's width, height, format and depth
            // format.
            PresentationParameters pp = Engine.GraphicsDevice.PresentationParameters;

            RT_Scene = new RenderTarget2D(Engine.GraphicsDevice,
                                          pp.BackBufferWidth, pp.BackBufferHeight,
                                          false, pp.BackBufferFormat,
                                          pp.DepthStencilFormat);

            RT_DistortedScene = new RenderTarget2D(Engine.GraphicsDevice,
                                                   pp.BackBufferWidth, pp.BackBufferHeight,
                                                   false, pp.BackBufferFormat,
                                                   pp.DepthStencilFormat);

            RT_DistortionMap = new RenderTarget2D(Engine.GraphicsDevice,
                                                  pp.BackBufferWidth, pp.BackBufferHeight,
                                                  false, pp.BackBufferFormat,
                                                  pp.DepthStencilFormat);
            #endregion

            // Recorded last, so StartTime marks the moment the level finished loading.
            StartTime = DateTime.Now;

        }


        #region Public Methods
        /// <summary>
        /// PauseBtn_Clicked is wired to both the top-bar pause button and the editor toolbar's
        /// pause button.
        /// </summary>
        void PauseBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            ShowPauseScreen();
        }

        void ShowLevelInfo_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            // Opens the level properties dialog over this scene for player one.
            Engine.AddScreen(new LevelPropertiesDialog(Engine), PlayerIndex.One);
        }

        /// <summary>
        /// Disposes every selected item except those captured in LevelStartItems, so items present
        /// when an editor test began are kept. Stepping i back keeps the item that shifts into slot
        /// i from being skipped once the disposed item leaves List_ItemBase.
        /// </summary>
        void TrashBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            for (int i = 0; i < List_ItemBase.Count; i++)
            {
                if (LevelStartItems.Contains(List_ItemBase[i]))
                    continue;

                if (List_ItemBase[i].ItemSelectionState != ItemSelectionState.UnSelected)
                {
                    List_ItemBase[i].DisposeEntity();
                    i--;
                }
            }
        }

        /// <summary>
        /// Pushes a PauseScreen for the controlling player on top of this scene.
        /// </summary>
        public override void ShowPauseScreen()
        {
            Engine.AddScreen(new PauseScreen(), ControllingPlayer);
        }

        /// <summary>
        /// ToolBoxBtn_Clicked is also wired to the editor toolbar's AddItemToolbarItem, so both
        /// buttons open and close the same panel.
        /// </summary>
        void ToolBoxBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            ToggleToolbox();
        }

        void SettingsBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
        {

        }

        void ToggleSimBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            ToggleSimulation();
        }
        #endregion

        #endregion

        #region Update
        /// <summary>
        /// Each frame this handles cursor input, shows the sandbox tutorial once, sets the zoom
        /// limit, recomputes gravity, checks for a win and eases the controls, then runs the base
        /// update.
        /// </summary>
        public override void UpdateScene(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Any exception while handling the cursor is logged, and the rest of the frame still
            // runs.
            try
            {
                HandleCursor(Engine.InputManager);
            }
            catch (Exception e)
            {
                vxConsole.WriteError(e);
            }

            if (GamePlayType == GamePlayType.Editor)
            {
                // Shows the sandbox tutorial once per profile. The flag is cleared and the profile
                // saved as soon as the tutorial is pushed.
                if (CrtnGame.CrtnProfile.CrtnLevelProfile.ShowSandboxTutorial)
                {
                    CrtnGame.CrtnProfile.CrtnLevelProfile.ShowSandboxTutorial = false;
                    StartSandboxTurtorial();
                    CrtnGame.CrtnProfile.Save();
                }
            }

            // The minimum zoom follows the ratio of viewport to level size. A 1280x720 viewport on
            // a 1280x720 level gives ws = 1 and hs = 1, so MinZoom = min(0.75, 0.9) = 0.75.
            float ws = (float)Engine.GraphicsDevice.Viewport.Width / (float)LevelFile.LevelWidth;
            float hs = (float)Engine.GraphicsDevice.Viewport.Height / (float)LevelFile.LevelHeight;

            Camera.MinZoom = Math.Min(ws - 0.25f, hs - 0.1f);

            #region Gravity
            // Each active gravity item adds the unit vector (-sin r, cos r). A rotation of 0 gives
            // (0, 1) and a rotation of pi/2 gives (-1, 0). The sum is averaged and scaled by 20,
            // so two opposite items cancel each other to zero gravity.
            Vector2 grv = Vector2.Zero;
            float count = 0;
            foreach (Sci_GravityDir gd in GravityDirections)
            {
                if (gd.IsOn)
                {
                    count++;
                    grv += new Vector2(-(float)Math.Sin(gd.Rotation), (float)Math.Cos(gd.Rotation));
                }
            }
            // With no active gravity item, gravity falls back to straight down along +Y at the
            // same strength of 20.
            if (count > 0)
            {
                grv /= count;
                PhysicsSimulation.Gravity = grv * 20;
            }
            else
            {
                PhysicsSimulation.Gravity = Vector2.UnitY * 20;
            }
            #endregion

            // Check if win
            bool DoSuccess = false;
            // A win needs at least one success entity, and every success entity must have
            // EntityCriteriaMet. An empty list, or a list holding only failure entities, never
            // wins. Two success entities with one unmet give false at the break.
            foreach (LevelCriteriaEntity lc in LevelCriteriaList)
            {
                vxConsole.WriteToInGameDebug("Level Criteria Entity: " + lc.EntityCriteriaMet.ToString());
                if (lc.ItemType == ItemTypes.LevelCriteriaEntity)
                {
                    if (lc.EntityCriteriaMet == true)
                    {
                        DoSuccess = true;
                    }
                    else
                    {
                        DoSuccess = false;
                        break;
                    }
                }
            }

            // Called on every frame in which the win condition holds. SuccessFirstLoop inside
            // AddSuccessScreen keeps a second dialog from being added.
            if (DoSuccess == true)
            {
                AddSuccessScreen();
            }

            // Each control moves toward its target every frame through vxMathHelper.Smooth, each
            // with its own rate. Changing a target offset animates the control instead of snapping
            // it.
            _itemPanel.Position = vxMathHelper.Smooth(_itemPanel.Position, new Vector2(6, _heightOffset_Req), 3f);
            // The play controls aim at OriginalPosition plus a per-control offset plus
            // RequstedSimTglBtnPosition. While editing, _toggleSimBtn aims at its original
            // position + (0,-30) + (-150,-150) = original + (-150,-180), which is off the top-left
            // of the screen.
            _toggleSimBtn.Position = vxMathHelper.Smooth(_toggleSimBtn.Position, _toggleSimBtn.OriginalPosition + new Vector2(0, -30) +  RequstedSimTglBtnPosition, 6f);
            ToggleSimBackgroundPosition = vxMathHelper.Smooth(ToggleSimBackgroundPosition, new Vector2(-30) +RequstedSimTglBtnPosition, 8f);
            _trashBtn.Position = vxMathHelper.Smooth(_trashBtn.Position, _trashBtn.OriginalPosition + new Vector2(0, -50) + RequstedSimTglBtnPosition, 7f);
            _toolBoxBtn.Position = vxMathHelper.Smooth(_toolBoxBtn.Position, _toolBoxBtn.OriginalPosition + new Vector2(-50) + RequstedSimTglBtnPosition, 5f);
            _levelInfoBtn.Position = vxMathHelper.Smooth(_levelInfoBtn.Position, _levelInfoBtn.OriginalPosition + new Vector2(-50) + RequstedSimTglBtnPosition, 7f);
            _togglePanRot.Position = vxMathHelper.Smooth(_togglePanRot.Position, _togglePanRot.OriginalPosition + new Vector2(-50) + RequstedSimTglBtnPosition, 5f);
            _toggleSnap.Position = vxMathHelper.Smooth(_toggleSnap.Position, _toggleSnap.OriginalPosition + new Vector2(-50) + RequstedSimTglBtnPosition, 8f);
            LevelTitle.Position = vxMathHelper.Smooth(LevelTitle.Position, LevelTitle.OriginalPosition + new Vector2(-50) + RequstedSimTglBtnPosition, 10f);
            _pauseBtn.Position = vxMathHelper.Smooth(_pauseBtn.Position, _pauseBtn.OriginalPosition + new Vector2(-30) + RequstedSimTglBtnPosition, 8f);
            _mirrorBtn.Position = vxMathHelper.Smooth(_mirrorBtn.Position, _mirrorBtn.OriginalPosition + new Vector2(-30) + RequstedSimTglBtnPosition, 6f);

            //Editor GUI Stuff
            if (GamePlayType == GamePlayType.Editor)
            {

                // Refreshed each frame so the undo and redo buttons follow commands added
                // anywhere, such as item placement and deletion.
                UndoToolbarItem.Enabled = CommandManager.CanUndo;
                RedoToolbarItem.Enabled = CommandManager.CanRedo;

                // Uses EditorButtonOffset with its components swapped and subtracted.
                // (0,-TBHeight) gives original + (TBHeight, 0), so the properties panel slides
                // sideways while the toolbar slides up.
                PropertiesTabControl.Position = vxMathHelper.Smooth(PropertiesTabControl.Position, PropertiesTabControl.OriginalPosition - new Vector2(EditorButtonOffset.Y, EditorButtonOffset.X), 8);

                toolbar.Position = vxMathHelper.Smooth(toolbar.Position, toolbar.OriginalPosition + EditorButtonOffset, 8);

                // These buttons subtract RequstedSimTglBtnPosition, so they move opposite to the
                // play controls: on screen during a test and away while editing.
                EndTestEditorButton.Position = vxMathHelper.Smooth(EndTestEditorButton.Position, EndTestEditorButton.OriginalPosition + new Vector2(0, 28) - RequstedSimTglBtnPosition, 8);
                SetSolnEditorButton.Position = vxMathHelper.Smooth(SetSolnEditorButton.Position, SetSolnEditorButton.OriginalPosition + new Vector2(0, 28) - RequstedSimTglBtnPosition, 10);
            }

            base.UpdateScene(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #endregion

        /// <summary>
        /// Stops every item's simulation before disposing the render targets created in
        /// LoadContent.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            for (int i = 0; i < List_ItemBase.Count; i++)
            {
                List_ItemBase[i].StopSimulation();
            }

            RT_Scene.Dispose();
            RT_DistortedScene.Dispose();
            RT_DistortionMap.Dispose();
        }

        #region Update Functions

        /// <summary>
        /// Switches the simulation between Running and Stopped, swapping the toggle button's images
        /// and calling StopSimulation or StartSimulation on every item and added particle. In
        /// Editing it changes nothing except the success flag. It always returns 0.
        /// </summary>
        public int ToggleSimulation()
        {
            // Every start or stop allows one more success dialog for the next run.
            SuccessFirstLoop = true;

            if (SimulationStatus == SimulationStatus.Running)
            {
                _toggleSimBtn.ButtonImage = _runSimTexture;
                _toggleSimBtn.HoverButtonImage = _runSimTexture_Hover;
                SimulationStatus = SimulationStatus.Stopped;
                RequstedToolBoxPosition = new Vector2(130, 0);

                for (int i = 0; i < List_ItemBase.Count; i++)
                {
                    List_ItemBase[i].StopSimulation();
                }

                for (int i = 0; i < AddedParticles.Count; i++)
                {
                    AddedParticles[i].StopSimulation();
                }

            }
            else if (SimulationStatus == SimulationStatus.Stopped)
            {
                _toggleSimBtn.ButtonImage = _stopSimTexture;
                _toggleSimBtn.HoverButtonImage = _stopSimTexture_Hover;
                SimulationStatus = SimulationStatus.Running;
                RequstedToolBoxPosition = new Vector2(130, -100);

                for (int i = 0; i < List_ItemBase.Count; i++)
                {
                    List_ItemBase[i].StartSimulation();
                }

                for (int i = 0; i < AddedParticles.Count; i++)
                {
                    AddedParticles[i].StartSimulation();
                }
            }
            return 0;
        }

        public int ShowSettings()
        {
            return 0;
        }

        /// <summary>
        /// Opening the toolbox disables the play controls, camera input, the editor toolbar and the
        /// properties page. AddItemToolbarItem alone stays enabled, so it can close the panel
        /// again. Closing restores all of them. The method always returns 0.
        /// </summary>
        public int ToggleToolbox()
        {
            if (_toolboxStatus == ToolboxStatus.Open)
            {
                _toolboxStatus = ToolboxStatus.Closed;
                // A negative target parks the item panel above the screen by its own height.
                _heightOffset_Req = -_heightOffset;
                AllowCameraInput = true;

                _toggleSimBtn.Enabled = true;
                _pauseBtn.Enabled = true;
                _toggleSnap.Enabled = true;
                _mirrorBtn.Enabled = true;
                _togglePanRot.Enabled = true;
                _trashBtn.Enabled = true;
                _levelInfoBtn.Enabled = true;

                // The editor toolbar exists only in editor mode, so play mode skips the toolbar
                // and properties page.
                if (toolbar != null)
                {
                    foreach (vxGUIBaseItem i in toolbar.ToolbarItems)
                    {
                        i.Enabled = true;
                    }
                    PropertiesTabPage.Enabled = true;
                }

            }
            else
            {
                _toolboxStatus = ToolboxStatus.Open;
                // The panel's top eases down to just below the toolbar's height.
                _heightOffset_Req = TBHeight + 1;
                AllowCameraInput = false;

                _toggleSimBtn.Enabled = false;
                _pauseBtn.Enabled = false;
                _toggleSnap.Enabled = false;
                _mirrorBtn.Enabled = false;
                _togglePanRot.Enabled = false;
                _trashBtn.Enabled = false;
                _levelInfoBtn.Enabled = false;

                if (toolbar != null)
                {
                    foreach (vxGUIBaseItem i in toolbar.ToolbarItems)
                    {
                        i.Enabled = false;
                    }
                    PropertiesTabPage.Enabled = false;
                    AddItemToolbarItem.Enabled = true;
                }
            }

            return 0;
        }
        #endregion

        #region Load/Save
        /// <summary>
        /// Runs once per simulation run because of SuccessFirstLoop. In play mode it scores the
        /// level, unlocks the next one, saves the profile and picks a plain or chapter-unlock
        /// success dialog. In the editor it asks whether to end the test.
        /// </summary>
        public virtual void AddSuccessScreen()
        {
            
            if (SuccessFirstLoop == true)
            {
                if (GamePlayType == GamePlayType.GamePlay)
                {
                    LevelInfo = new LevelInfo(this);
                    previousStarCount = CrtnGame.CrtnProfile.StarCount;

                   
                    try
                    {
                        CrtnGame.CrtnProfile.CrtnLevelProfile.LevelStats[LevelNumber+1].Locked  = false;
                    }
                    catch
                    {
                        //this is the last level
                    }

                    // The stored score never decreases. The new score is clamped to 0 through 3
                    // and kept only if it beats the stored one, so a stored 2 with a new 1 stays
                    // 2.
                    CrtnGame.CrtnProfile.CrtnLevelProfile.LevelStats[LevelNumber].LevelScore = Math.Max(MathHelper.Clamp(LevelInfo.StarScore, 0, 3), CrtnGame.CrtnProfile.CrtnLevelProfile.LevelStats[LevelNumber].LevelScore);
                    CrtnGame.CrtnProfile.Save();

                    int starCount = CrtnGame.CrtnProfile.StarCount;
                    int sectionStarIncrememnt = LevelSelectScreen.chapterRequiredStarIncrememnt;

                    // A chapter boundary was crossed if the star count within the current chapter
                    // dropped after saving. With an increment of 10, moving from 18 to 21 stars
                    // gives 21 % 10 = 1 < 8, so chapter 21 / 10 + 1 = 3 is offered. If that
                    // chapter would pass MaxChapterNumber, or the stars did not wrap, the plain
                    // dialog is shown instead.
                    int previousChapterStars = previousStarCount % sectionStarIncrememnt;

                    if ((starCount % sectionStarIncrememnt < previousChapterStars) && starCount / sectionStarIncrememnt + 1 <= LevelSelectScreen.MaxChapterNumber)
                    {
                        int newChapterNumber = starCount / sectionStarIncrememnt + 1;

                        if (newChapterNumber <= LevelSelectScreen.MaxChapterNumber)
                        {
                            SuccessDialog successDialogToChapter = new SuccessDialog(LevelInfo, newChapterNumber);
                            Engine.AddScreen(successDialogToChapter, PlayerIndex.One);
                        }
                    }
                    else
                    {
                        SuccessDialog successDialog = new SuccessDialog(LevelInfo);
                        Engine.AddScreen(successDialog, PlayerIndex.One);
                    }
                }
                else if (GamePlayType == GamePlayType.Editor)
                {

                    // Accepting ends the test through EndTestEditorButton_Clicked. That handler
                    // also captures the current screen as LevelStartImage.
                    vxMessageBox msgBx_Editor = new vxMessageBox("Continue Editing?", "Sucess!");
                    msgBx_Editor.Accepted += msgBx_editor_Accepted;
                    Engine.AddScreen(msgBx_Editor, PlayerIndex.One);

                }

                SuccessFirstLoop = false;
            }
        }

        void msgBx_editor_Accepted(object sender, PlayerIndexEventArgs e)
        {
            EndTestEditorButton_Clicked(sender,null);
        }


        void msgBx_Accepted(object sender, PlayerIndexEventArgs e)
        {
            LoadNextLevel();
        }

        /// <summary>
        /// Shows the failure dialog naming the item type. In play mode ToggleSimulation then stops
        /// the running simulation, and in the editor EndTest restores the test's start state.
        /// </summary>
        public virtual void AddFailureScreen(ItemTypes ItemType)
        {
            Engine.AddScreen(new FailureDialog(ItemType), PlayerIndex.One);

            if (GamePlayType == GamePlayType.GamePlay)
            {
                ToggleSimulation();
            }
            else if (GamePlayType == GamePlayType.Editor)
            {
                EndTest();
            }
        }

        /// <summary>
        /// LoadNextLevel and ReloadCurrentLevel both only stop item simulations here through
        /// CloseLevel, which is virtual.
        /// </summary>
        public override void LoadNextLevel()
        {
            CloseLevel();
        }

        public override void ReloadCurrentLevel()
        {
            CloseLevel();
        }

        public virtual void CloseLevel()
        {
            for (int i = 0; i < List_ItemBase.Count; i++)
            {
                List_ItemBase[i].StopSimulation();
            }
        }
        #endregion

        #region Input Callbacks
        /// <summary>
        /// Does nothing while the GUI has focus or the simulation is running. Otherwise a click
        /// either places a pending item, if AddItemOnNextClick is set, or selects, rotates or
        /// starts dragging an item, and a release ends a drag.
        /// </summary>
        private void HandleCursor(vxInputManager input)
        {
            Vector2 cursorWorldPosition = Camera.ConvertScreenToWorld(input.Cursor);

            vxConsole.WriteToInGameDebug("Camera.Position: ", Camera.Position);

            if (GUIManager.DoesGuiHaveFocus == false)
            {
                if (SimulationStatus != SimulationStatus.Running)
                {
                    if (AddItemOnNextClick == true)
                    {
                        if (input.IsNewMainInputDown())
                        {
                            CanAddOnMobile = false;

                            // Converts the cursor to world space by hand: offset from the viewport
                            // centre, divided by zoom, plus the camera position. On a 1280x720
                            // viewport, cursor (740,360) with zoom 2 and camera (100,50) gives
                            // (100,0) / 2 + (100,50) = (150,50).
                            Vector2 worldPositionSandbox = new Vector2(input.Cursor.X - Engine.GraphicsDevice.Viewport.Width / 2, input.Cursor.Y - Engine.GraphicsDevice.Viewport.Height / 2);

                            //Account for the camera position
                            worldPositionSandbox /= Camera.Zoom;

                            worldPositionSandbox += Camera.Position;

                            // A click outside the play area is logged and AddItemOnNextClick stays
                            // true, so the next click tries again. Both branches return, so a
                            // placement click never also selects an item.
                            if (_border.PlayArea.Contains(worldPositionSandbox))
                            {

                                // Placement goes through CommandManager, so the new item can be
                                // undone and redone.
                                CommandManager.Add(new cmdOnNewItem(Engine, NewItemKey, worldPositionSandbox));

                                AddItemOnNextClick = false;
                            }
                            else
                            {
                                vxConsole.WriteLine("OUTSIDE OF BOUNDS");
                            }

                            
                            return;

                        }


                    }
                    else
                    {

                        if (input.IsNewMainInputDown())
                        {
                            // While a drag joint exists, new presses are ignored until the release
                            // removes it.
                            if (_fixedMouseJoint == null)
                            {
                                
                                //Deslect all items
                                foreach (ItemBase i in List_ItemBase)
                                {
                                    // Every item is deselected before the hit test, so at most the
                                    // clicked item ends up selected.
                                    i.ItemSelectionState = ItemSelectionState.UnSelected;
                                }

                                //See if a new item has been selelcted
                                Fixture fixture = PhysicsSimulation.TestPoint(cursorWorldPosition);

                                // A click on a fixture selects its item, if the body belongs to
                                // one, then OnNewMainInputDown starts a drag of SelectedItem.
                                if (fixture != null)
                                {
                                    ItemBase itm = ItemBase.GetItem(fixture.Body);

                                    if (itm != null)
                                    {
                                        SelectedItem = itm;
                                        OnItemSelected();
                                    }

                                    OnNewMainInputDown(cursorWorldPosition);
                                }
                                else
                                {

                                    if (SelectedItem != null)
                                    {
                                        if (SelectedItem.IsLocked == false)
                                        {

                                            // Clicking empty space within 5 world units of the
                                            // selected, unlocked item's body position puts that
                                            // item into Rotate state; clicking farther away
                                            // unselects it. A locked selected item is left as it
                                            // is.
                                            if (Math.Abs(Vector2.Subtract(SelectedItem.PhysicsBody.Position, cursorWorldPosition).Length()) < 5f)
                                            {
                                                SelectedItem.ItemSelectionState = ItemSelectionState.Rotate;

                                            }
                                            else
                                            {
                                                OnItemUnSelected();
                                            }

                                        }
                                    }

                                }

                            }
                        }
                        else if (input.IsNewMainInputUp())
                        {
                            // Releasing the main input ends any drag that is in progress.
                            OnNewMainInputUp();
                        }

                        if (_fixedMouseJoint != null)
                        {
                            // The drag joint's target follows the cursor each frame, so the
                            // physics solver pulls the body toward it.
                            _fixedMouseJoint.WorldAnchorB = cursorWorldPosition;
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Tells the item it was selected. In the editor it also enables the buttons that act on a
        /// selection; play mode has none of them, so the null check skips them.
        /// </summary>
        public void OnItemSelected()
        {
            SelectedItem.Selected();

            Console.WriteLine(SelectedItem.ID + ".Selected()");

            if (MirrorItemToolbarItem != null)
            {
                EditCriteriaToolbarItem.Enabled = true;
                MirrorItemToolbarItem.Enabled = true;
                LockItemToolbarItem.Enabled = true;
                TrashItemToolbarItem.Enabled = true;
            }
        }
        /// <summary>
        /// Safe to call with nothing selected. SelectedItem is cleared either way, and the editor's
        /// selection buttons are disabled.
        /// </summary>
        public void OnItemUnSelected()
        {
            if (SelectedItem != null)
            {
                SelectedItem.UnSelected();

                Console.WriteLine(SelectedItem.ID + ".UnSelected()");
             }
            
            SelectedItem = null;


            if (MirrorItemToolbarItem != null)
            {
                EditCriteriaToolbarItem.Enabled = false;
                MirrorItemToolbarItem.Enabled = false;
                LockItemToolbarItem.Enabled = false;
                TrashItemToolbarItem.Enabled = false;
            }

        }

        /// <summary>
        /// Starts a drag only for an unlocked SelectedItem in Pan mode. A static body is made
        /// dynamic for the drag, and IsStatic records that. The mouse joint's force limit scales
        /// with mass, so a body of mass 2 gets 2,000,000.
        /// </summary>
        public void OnNewMainInputDown(Vector2 position)
        {

            if (SelectedItem != null)
            {
                body_moved = SelectedItem.PhysicsBody;

                if (SelectedItem.IsLocked == false)
                {
                    if (SelectionMode == SelectionMode.Pan)
                    {
                        SelectedItem.OnMainInputDown();

                        if (SelectedItem.PhysicsBody.BodyType == BodyType.Static)
                        {
                            IsStatic = true;
                            SelectedItem.PhysicsBody.BodyType = BodyType.Dynamic;
                        }

                        _fixedMouseJoint = new FixedMouseJoint(body_moved, position);
                        _fixedMouseJoint.MaxForce = 1000000.0f * body_moved.Mass;
                        PhysicsSimulation.AddJoint(_fixedMouseJoint);

                        body_moved.Awake = true;

                    }
                }



            }
        }

        /// <summary>
        /// Removes the drag joint and, if the dragged body started out static, makes it static
        /// again. It does nothing when no drag is active.
        /// </summary>
        public void OnNewMainInputUp()
        {


            if (_fixedMouseJoint != null)
            {

                if (body_moved != null)
                {
                    SelectedItem.OnMainInputUp();
                    if (IsStatic == true)
                    {
                        IsStatic = false;
                        body_moved.BodyType = BodyType.Static;
                    }

                    body_moved = null;
                }

                PhysicsSimulation.RemoveJoint(_fixedMouseJoint);
                _fixedMouseJoint = null;
            }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Draws the border background, title text and item shadows before the main scene. It also
        /// honours a pending WakeUpAllItems request once and then clears it.
        /// </summary>
        public override void PreDraw()
        {
            base.PreDraw();

            // The background is scaled by the ratio of level size to viewport size. A 2560-wide
            // level on a 1280-wide viewport passes 2.
            _border.DrawBackground((float)LevelFile.LevelWidth / (float)Engine.GraphicsDevice.Viewport.Width, (float)LevelFile.LevelHeight / (float)Engine.GraphicsDevice.Viewport.Height);

            _border.DrawTitleBlockText();

            for (int i = List_ItemBase.Count - 1; i >= 0; i--)
            {
                List_ItemBase[i].DrawShadows();
                
                if (WakeUpAllItems == true)
                {
                    if (List_ItemBase[i].PhysicsBody != null)
                        List_ItemBase[i].PhysicsBody.Awake = true;
                }
            }

            WakeUpAllItems = false;
        }

        public override void PostDraw()
        {
            base.PostDraw();

            for (int i = List_ItemBase.Count - 1; i >= 0; i--)
            {
                List_ItemBase[i].PostDraw();

            }

            foreach (LevelCriteriaEntity e in LevelCriteriaList)
            {
                e.DrawCriteriaDescription();
            }
        }

        /// <summary>
        /// The title box outline is drawn with the simulation camera's projection before the scene,
        /// and the border itself is drawn after the scene so it sits on top of the items.
        /// </summary>
        public override void DrawScene(GameTime gameTime)
        {

            Engine.LineBatch.Begin(Engine.Current2DSceneBase.Camera.SimProjection, Engine.Current2DSceneBase.Camera.SimView);
            _border.DrawTitleBoxBorder();
            Engine.LineBatch.End();

            base.DrawScene(gameTime);

            _border.Draw();
        }

        /// <summary>
        /// Fades in a hint box while an item is waiting to be placed or a user message is set. The
        /// box slides down as it fades in: with TBHeight 80, its Y goes from 46 at alpha 0 to 86 at
        /// alpha 1.
        /// </summary>
        public override void DrawGUIItems()
        {
            if (AddItemOnNextClick == true || MessageToUserText != "")
            {
                newItemAlphaReq = 1;
            }
            else
            {
                newItemAlphaReq = 0;
            }

            newItemAlpha = vxMathHelper.Smooth(newItemAlpha, newItemAlphaReq, 4);

            int pad = 6;
            Vector2 location = new Vector2(pad, TBHeight / 2 + pad + (TBHeight/2) * newItemAlpha);

            if (TextureRegister.ContainsKey(NewItemKey) || MessageToUserText != "")
            {

                string text = MessageToUserText;
                
                if (MessageToUserText == "")
                {
                    // Both registers are filled together in RegisterNewItemType, so a key that has
                    // an icon also has a name here.
                    text = "Click to place a new \n'" + ItemRegister[NewItemKey].Name + "'!";
                }
                
                Vector2 stringSize = Engine.GUITheme.Font.MeasureString(text);
                // The box fits a 64-pixel icon, the padding and the text. Text 200 pixels wide
                // gives a box 64 + 12 + 200 + 12 = 288 wide and 76 tall.
                Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, new Rectangle((int)location.X, (int)location.Y, 64 + pad*2 + (int)stringSize.X + pad * 2, 64 + pad*2), Color.Black * 0.75f * newItemAlpha);

                Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, text, location + new Vector2(64+pad*2, 2*pad), Color.White*newItemAlpha);
                    
                if (TextureRegister.ContainsKey(NewItemKey))
                {
                    Engine.SpriteBatch.Draw(TextureRegister[NewItemKey], new Rectangle((int)location.X+pad, (int)location.Y+pad, 64, 64), Color.White * newItemAlpha);
                }
            }

            _itemCountBtn.Draw();

            base.DrawGUIItems();
        }
        #endregion

        #region Other Functions

        /// <summary>
        /// Builds the editor-only controls: the properties slide panel, the scaled toolbar with its
        /// buttons and splitters, and the Set Solution and End Test buttons. It runs from
        /// LoadContent in editor mode, after _heightOffset is computed and before the item panel is
        /// built.
        /// </summary>
        private void AddEditorGUIItems()
        {

            //Level Settings GUI Items
            PropertiesTabControl = new vxSlideTabControl(Engine, vxEngine.GetScaledSize(600), Engine.GraphicsDevice.Viewport.Height,
            new Vector2(vxEngine.GetScaledSize(50), vxEngine.GetScaledSize(TBHeight)), vxGUIItemOrientation.Left);
            GUIManager.Add(PropertiesTabControl);

            PropertiesTabPage = new vxSlideTabPage(Engine, PropertiesTabControl, "Properties");
            PropertiesTabControl.AddItem(PropertiesTabPage);


            //Level File / Level Properties Buttons

            float scaling = (Engine.GraphicsDevice.Viewport.Width / 1280f);
            // Scales TBHeight by viewport width over 1280 before any toolbar button is sized from
            // it. At 1920 wide, 80 becomes 120.
            TBHeight = (int)(scaling*TBHeight);

            #region Editor Toolbar

            toolbar = new vxToolbar(Engine, new Vector2(0, 0)) { Height = TBHeight };
            toolbar.Padding = new Vector2(0, 0);
            GUIManager.Add(toolbar);

            vxToolbarButton TestLevelEditorButton = new vxToolbarButton(Engine, "Textures/Editor/tlbr/test/test_run") { Width = TBHeight, Height = TBHeight };
            vxToolbarButton NewFileToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/file/file_new") { Width = TBHeight, Height = TBHeight };
            vxToolbarButton OpenFileToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/file/file_open") { Width = TBHeight, Height = TBHeight };
            vxToolbarButton SaveFileToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/file/file_save") { Width = TBHeight, Height = TBHeight };
            vxToolbarButton SaveAsFileToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/file/file_saveas") { Width = TBHeight, Height = TBHeight };
          
            UndoToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/edit/edit_undo") { Width = TBHeight, Height = TBHeight };
            RedoToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/edit/edit_redo") { Width = TBHeight, Height = TBHeight };
            
            AddItemToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/items/editor_Toolbox") { Width = TBHeight, Height = TBHeight };
            EditCriteriaToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/items/editor_criteria_edit") { Width = TBHeight, Height = TBHeight };

            vxToolbarButton LevelSettingsToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/items/editor_settings") { Width = TBHeight, Height = TBHeight };

            TogglePanRotToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/items/editor_pan") { Width = TBHeight, Height = TBHeight };
            ToggleSnapToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/items/editor_snap") { Width = TBHeight, Height = TBHeight, IsTogglable = true };
            
            TrashItemToolbarItem = new vxToolbarButton(Engine, "Textures/buttons/sim_trash") { Width = TBHeight, Height = TBHeight };
            MirrorItemToolbarItem = new vxToolbarButton(Engine, "Textures/buttons/sim_item_mirror") { Width = TBHeight, Height = TBHeight };
            LockItemToolbarItem = new vxToolbarButton(Engine, "Textures/buttons/sim_item_lock") { Width = TBHeight, Height = TBHeight };

            vxToolbarButton PauseButtonToolbarItem = new vxToolbarButton(Engine, "Textures/Editor/tlbr/system/sys_pause") { Width = TBHeight, Height = TBHeight };

            // AddItemToolbarItem shares ToolBoxBtn_Clicked and the pause item shares
            // PauseBtn_Clicked, so the toolbar and top-bar buttons act identically.
            NewFileToolbarItem.Clicked += NewFileToolbarItem_Clicked;
            OpenFileToolbarItem.Clicked += OpenFileToolbarItem_Clicked;
            SaveFileToolbarItem.Clicked += SaveFileToolbarItem_Clicked;
            SaveAsFileToolbarItem.Clicked += SaveAsFileToolbarItem_Clicked;
            UndoToolbarItem.Clicked += UndoToolbarItem_Clicked;
            RedoToolbarItem.Clicked += RedoToolbarItem_Clicked;
            TestLevelEditorButton.Clicked += TestLevelEditorButton_Clicked;
            AddItemToolbarItem.Clicked += ToolBoxBtn_Clicked;
            LevelSettingsToolbarItem.Clicked += LevelSettingsToolbarItem_Clicked;
            EditCriteriaToolbarItem.Clicked += EditCriteriaToolbarItem_Clicked;
            TogglePanRotToolbarItem.Clicked += TogglePanRotToolbarItem_Clicked;
            ToggleSnapToolbarItem.Clicked += ToggleSnapToolbarItem_Clicked;
            MirrorItemToolbarItem.Clicked += MirrorItemToolbarItem_Clicked;
            LockItemToolbarItem.Clicked += LockItemToolbarItem_Clicked;
            TrashItemToolbarItem.Clicked += TrashItemToolbarItem_Clicked;
            PauseButtonToolbarItem.Clicked += PauseBtn_Clicked;

            Texture2D spacer   = Engine.GUITheme.SplitterTexture;

            // Items appear in the order they are added: file actions, undo/redo, test and
            // settings, toolbox and criteria, item tools, then pause, with a splitter between each
            // group.
            toolbar.AddItem(NewFileToolbarItem);
            toolbar.AddItem(OpenFileToolbarItem);
            toolbar.AddItem(SaveFileToolbarItem);
            toolbar.AddItem(SaveAsFileToolbarItem);
            toolbar.AddItem(new vxToolbarSpliter(Engine,10) { Texture = spacer, Height = TBHeight, Color_Normal = Color.White });
            toolbar.AddItem(UndoToolbarItem);
            toolbar.AddItem(RedoToolbarItem);
            toolbar.AddItem(new vxToolbarSpliter(Engine,10) { Texture = spacer, Height = TBHeight, Color_Normal = Color.White});
            toolbar.AddItem(TestLevelEditorButton);
            toolbar.AddItem(LevelSettingsToolbarItem);
            toolbar.AddItem(new vxToolbarSpliter(Engine, 10) { Texture = spacer, Height = TBHeight, Color_Normal = Color.White });
            toolbar.AddItem(AddItemToolbarItem);
            toolbar.AddItem(EditCriteriaToolbarItem);
            toolbar.AddItem(new vxToolbarSpliter(Engine, 10) { Texture = spacer, Height = TBHeight, Color_Normal = Color.White });
            toolbar.AddItem(TogglePanRotToolbarItem);
            toolbar.AddItem(ToggleSnapToolbarItem);
            toolbar.AddItem(MirrorItemToolbarItem);
            toolbar.AddItem(LockItemToolbarItem);
            toolbar.AddItem(TrashItemToolbarItem);
            toolbar.AddItem(new vxToolbarSpliter(Engine, 10) { Texture = spacer, Height = TBHeight, Color_Normal = Color.White });
            toolbar.AddItem(PauseButtonToolbarItem);
            

            #endregion

            SetSolnEditorButton = new vxButtonImage(Engine, new Vector2(115, Engine.GraphicsDevice.Viewport.Height - 75), Engine.Game.Content.Load<Texture2D>("Textures/Editor/editor_setsoln"), Engine.Game.Content.Load<Texture2D>("Textures/Editor/editor_setsoln_hover"));
            GUIManager.Add(SetSolnEditorButton);
            // The screen is captured as soon as the button is clicked, before the dialog appears.
            // Only if the dialog is accepted does a resized copy become LevelSolutionImage.
            // fullScreenShot is shared with save and open, which also overwrite it.
            SetSolnEditorButton.Clicked += (e,s)=>
                {
                    vxMessageBox msgbx_capture_soln = new vxMessageBox("Set this as the Solution\nScreen Shot?", "Set Solution");
                    fullScreenShot = Engine.MainRenderTarget.Resize(Engine, 1200, 720);
                    msgbx_capture_soln.Accepted += (u, p) =>
                        {
                            LevelSolutionImage = fullScreenShot.Resize(Engine, 1200, 720);
                        };

                    Engine.AddScreen(msgbx_capture_soln);
                };

            //EndTest
            EndTestEditorButton = new vxButtonImage(Engine, new Vector2(190, Engine.GraphicsDevice.Viewport.Height - 75), Engine.Game.Content.Load<Texture2D>("Textures/Editor/editor_endtest_Normal"), Engine.Game.Content.Load<Texture2D>("Textures/Editor/editor_endtest_Hover"));
            GUIManager.Add(EndTestEditorButton);
            EndTestEditorButton.Clicked += EndTestEditorButton_Clicked;

            
            // Criteria editing stays disabled until an item is selected.
            EditCriteriaToolbarItem.Enabled = false;
        }

        /// <summary>
        /// Updates both buttons right away instead of waiting for the next UpdateScene, so a second
        /// click cannot hit a stale state.
        /// </summary>
        void UndoToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            CommandManager.Undo();
            UndoToolbarItem.Enabled = CommandManager.CanUndo;
            RedoToolbarItem.Enabled = CommandManager.CanRedo;
        }

        void RedoToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            CommandManager.ReDo();
            UndoToolbarItem.Enabled = CommandManager.CanUndo;
            RedoToolbarItem.Enabled = CommandManager.CanRedo;
        }

        void AddLevelCriteriaEditorButton_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            _toolboxStatus = ToolboxStatus.Open;
            AddNewItem(ItemTypes.LevelCriteriaEntity);
            _toolboxStatus = ToolboxStatus.Closed;
        }

        /// <summary>
        /// Opens the properties slide tab, which is where criteria settings are edited.
        /// </summary>
        void EditCriteriaToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            PropertiesTabPage.Open();
        }

        /// <summary>
        /// The screenshot is taken with ShowGUI cleared and shrunk to 575x323 for the properties
        /// dialog that opens next.
        /// </summary>
        void LevelSettingsToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {

            ShowGUI = false;
            fullScreenShot = Engine.MainRenderTarget.Resize(Engine, 575, 323);
            ShowGUI = true;
            Engine.AddScreen(new EditorLevelPropertiesDialog(Engine), PlayerIndex.One);
        }

        /// <summary>
        /// Flips SelectionMode between Pan and Rotate and swaps the icons on both the top-bar and
        /// toolbar buttons. The toolbar button is null in play mode, and the top-bar button always
        /// exists.
        /// </summary>
        void TogglePanRotToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            if (SelectionMode == SelectionMode.Pan)
            {
                SelectionMode = SelectionMode.Rotate;

                if (TogglePanRotToolbarItem != null)
                {
                    TogglePanRotToolbarItem.ButtonImage = Texture_Editor_Rot;
                    TogglePanRotToolbarItem.HoverButtonImage = Texture_Editor_Rot_hover;
                }

                _togglePanRot.ButtonImage = Texture_Editor_Rot;
                _togglePanRot.HoverButtonImage = Texture_Editor_Rot_hover;

            }
            else if (SelectionMode == SelectionMode.Rotate)
            {
                SelectionMode = SelectionMode.Pan;

                if (TogglePanRotToolbarItem != null)
                {
                    TogglePanRotToolbarItem.ButtonImage = Texture_Editor_Pan;
                    TogglePanRotToolbarItem.HoverButtonImage = Texture_Editor_Pan_hover;
                }

                _togglePanRot.ButtonImage = Texture_Editor_Pan;
                _togglePanRot.HoverButtonImage = Texture_Editor_Pan_hover;
            }
        }

        void ToggleSnapToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            if (SnapMode == SnapMode.Off)
            {
                SnapMode = SnapMode.On;

                if (ToggleSnapToolbarItem != null)
                {
                    ToggleSnapToolbarItem.ToggleState = true;
                }

                _toggleSnap.ToggleState = true;
            }

            else
            {
                SnapMode = SnapMode.Off;

                if (ToggleSnapToolbarItem != null)
                {
                    ToggleSnapToolbarItem.ToggleState = false;
                }

                _toggleSnap.ToggleState = false;
            }
        }

        /// <summary>
        /// Starts an editor test. It snapshots every item into LevelStartItems, stores its start
        /// position and locks it, then sets Stopped so ToggleSimulation can run it. The offsets
        /// hide the toolbar and bring the play controls on screen.
        /// </summary>
        void TestLevelEditorButton_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            PropertiesTabControl.CloseAllTabs();

            LevelStartItems.Clear();

            foreach (ItemBase i in List_ItemBase)
            {
                LevelStartItems.Add(i);
                
                i.SetEditorStartPosition();

                i.IsLocked = true;

            }

            SimulationStatus = SimulationStatus.Stopped;
            EditorButtonOffset = new Vector2(0, -TBHeight);

            RequstedSimTglBtnPosition = new Vector2(30, 30);

            vxConsole.WriteLine("/**************       Starting Level Test       ************/");

        }

        /// <summary>
        /// Ends a test. Items created during the test, those not in LevelStartItems, are disposed,
        /// and a running simulation is stopped. The survivors return to their stored start
        /// positions and are unlocked, and the editor layout offsets come back.
        /// </summary>
        private void EndTest()
        {
            // Stepping i back keeps the item that shifts into slot i from being skipped once the
            // disposed item leaves List_ItemBase.
            for (int i = 0; i < List_ItemBase.Count; i++)
            {
                if (!LevelStartItems.Contains(List_ItemBase[i]))
                {
                    List_ItemBase[i].DisposeEntity();
                    i--;
                }
            }

            if (SimulationStatus == SimulationStatus.Running)
            {
                ToggleSimulation();
            }

            SimulationStatus = SimulationStatus.Editing;
            EditorButtonOffset = new Vector2(0, 0);
            RequstedSimTglBtnPosition = new Vector2(30, -150);

            foreach (ItemBase i in List_ItemBase)
            {

                i.GotoEditorStartPosition();

                i.IsLocked = false;

            }

            vxConsole.WriteLine("/**************       Ending Level Test       ************/");
        }

        /// <summary>
        /// The screen is captured as the level's start image before EndTest moves the items back.
        /// </summary>
        void EndTestEditorButton_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            LevelStartImage = Engine.MainRenderTarget.Resize(Engine,1200,720);

            EndTest();

        }

        /// <summary>
        /// Flips every selected item, not only SelectedItem, so a multi-selection mirrors together.
        /// </summary>
        void MirrorItemToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            for (int i = 0; i < List_ItemBase.Count; i++)
            {
                if (List_ItemBase[i].ItemSelectionState != ItemSelectionState.UnSelected)
                {
                    List_ItemBase[i].FlipDirection();
                }
            }
        }

        /// <summary>
        /// Toggles each selected item's lock on its own, so a mixed selection swaps states item by
        /// item instead of all becoming locked.
        /// </summary>
        void LockItemToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            for (int i = 0; i < List_ItemBase.Count; i++)
            {
                if (List_ItemBase[i].ItemSelectionState != ItemSelectionState.UnSelected)
                {
                    List_ItemBase[i].IsLocked = !List_ItemBase[i].IsLocked;
                }
            }
        }

        void ConnectItemToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            if (SelectedItem.ItemType == ItemTypes.Misc_RedButton)
            {
                Engine.Game.IsMouseVisible = true;
                new Joints_ElectCnctn(Engine, PhysicsSimulation, Vector2.Zero);
            }


        }

        /// <summary>
        /// Unlike TrashBtn_Clicked, which disposes items directly and skips LevelStartItems, this
        /// deletes any selected item through cmdOnItemDelete, so the deletion can be undone.
        /// </summary>
        void TrashItemToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {

            for (int i = 0; i < List_ItemBase.Count; i++)
            {
                if (List_ItemBase[i].ItemSelectionState != ItemSelectionState.UnSelected)
                {
                    CommandManager.Add(new cmdOnItemDelete(Engine, List_ItemBase[i]));

                    i--;
                }
            }
        }


        #region Old
        /// <summary>
        /// Adds one item type to the name and icon registers and a button to the item panel under
        /// the current EntityGroup. In the editor it sets the allowance to 99 for a new file and 0
        /// for a loaded one, where the file supplies the real counts. A group locked by stars has
        /// its button disabled and its allowance forced to 0.
        /// </summary>
        private void RegisterNewItemType(ItemTypes ItemType,string Name, Texture2D ItemIcon)
        {

            ItemRegister.Add(ItemType, new LevelItemStats(Name, ItemType));

            TextureRegister.Add(ItemType, ItemIcon);

            EightBitSandBoxButton itemButton = new EightBitSandBoxButton(Engine, ItemIcon, ItemType, EntityGroup, Vector2.Zero, 160, 160);
            _itemPanel.AddItem(itemButton);

            int currentStarCount = CrtnGame.CrtnProfile.StarCount;

            if (GamePlayType == GamePlayType.Editor)
            {
                if (FilePath == "")
                {
                    ItemRegister[ItemType].TotalAllowed = 99;
                }
                else
                {
                    ItemRegister[ItemType].TotalAllowed = 0;
                }

                // A group locked by stars stays disabled even if a later file load sets
                // TotalAllowed again, because ForceDisable is set on the button.
                if (currentStarCount < EightBitSandBoxButton.GetStarsNeededForGroup(EntityGroup))
                {
                    itemButton.ForceDisable = true;
                    ItemRegister[ItemType].TotalAllowed = 0;
                }

            }

        }

        /// <summary>
        /// Fills the item panel group by group. Each group adds a splitter header first, then its
        /// items, which take the current EntityGroup. Panel order follows call order, and calling
        /// this twice throws from the Dictionary.Add calls in RegisterNewItemType.
        /// </summary>
        private void AddButtonItems()
        {

            // Item_None gets a name but no icon or panel button, so DrawGUIItems shows no
            // placement hint for it.
            ItemRegister.Add(ItemTypes.Item_None, new LevelItemStats("None", ItemTypes.Item_None));

            

            EntityGroup = vxEnumEntityGroup.Balls;
            EightBitSplitter bllSplitter = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(bllSplitter);          

            RegisterNewItemType(ItemTypes.Ball_BowlingBall, "Bowling Ball", Ball_BowlingBall.Textures.Icon);
            RegisterNewItemType(ItemTypes.Ball_TennisBall, "Tennis Ball", Ball_TennisBall.Textures.Icon);
            RegisterNewItemType(ItemTypes.Ball_Baseball, "Baseball", Ball_Baseball.Textures.Icon);
            RegisterNewItemType(ItemTypes.Ball_Boulder, "Boulder", Ball_Boulder.Textures.Icon);
            RegisterNewItemType(ItemTypes.Ball_Orange, "Orange", Ball_Orange.Textures.Icon);
            RegisterNewItemType(ItemTypes.Ball_Watermelon, "Watermelon", Ball_Watermelon.Textures.Icon);
            RegisterNewItemType(ItemTypes.Ball_LilPiggy, "This Lil' Piggy", Ball_LilPiggy.Textures.Icon);
            RegisterNewItemType(ItemTypes.Ball_Wrckngbll, "Wrecking Ball", Ball_Wrckngbll.Textures.Icon);

            RegisterNewItemType(ItemTypes.Crate_Chkn, "Chicken Crate", Crate_Chkn.Textures.Icon);
            RegisterNewItemType(ItemTypes.Crate_Metal, "Metal Crate", Crate_Metal.Textures.Icon);
            RegisterNewItemType(ItemTypes.Crate_Cncrt, "Concrete Barrier", Crate_Cncrt.Textures.Icon);
            RegisterNewItemType(ItemTypes.Crate_Wooden, "Wooden Crate", Crate_Wooden.Textures.Icon);
            RegisterNewItemType(ItemTypes.Crate_Dymnt, "TNT Crate", Crate_Dynmt.Textures.Icon);
            RegisterNewItemType(ItemTypes.Crate_Nitro, "Nitro Crate", Crate_Nitro.Textures.Icon);

            EntityGroup = vxEnumEntityGroup.Miscelanous;
            EightBitSplitter miscSplitter = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(miscSplitter);
            RegisterNewItemType(ItemTypes.Env_LnchPd, "Launch pad", Env_LnchPd.Textures.Icon);
            RegisterNewItemType(ItemTypes.Env_LnchPd_Trgr, "Launch pad", Env_LnchPd_Trgr.Textures.Icon);
            RegisterNewItemType(ItemTypes.Env_Sprng, "Spring Pad", Env_Sprng.Textures.Icon);
            RegisterNewItemType(ItemTypes.Envr_Spikes, "Spikes", Envr_Spikes.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_Domino, "Domino", Misc_Domino.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_Balloon, "Balloon", Misc_Balloon.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_RubberDuck, "Rubber Duck", Misc_RubberDuck.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_Magnet, "Magnet", Misc_Magnet.Textures.Icon);
            RegisterNewItemType(ItemTypes.PinBall_Bouncer, "Pinball Bouncer", PinBall_Bouncer.Textures.Icon);
            RegisterNewItemType(ItemTypes.PinBall_TriBouncer, "Pinball Tri Bouncer", PinBall_TriBouncer.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_KtchnSnk, "Kitchen Sink", Misc_KtchnSnk.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_Anvil, "Anvil", Misc_Anvil.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_Hydrant, "Hydrant", Misc_Hydrant.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_Cactus, "Cactus", Misc_Cactus.Textures.Icon);
            RegisterNewItemType(ItemTypes.Vehicle_Cart, "Rail Cart", Vehicle_Cart.Texture_Vechicle_Cart_Icon);
            

            EntityGroup = vxEnumEntityGroup.Joints;
            EightBitSplitter jntSplitter = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(jntSplitter);

            RegisterNewItemType(ItemTypes.Joints_Rope, "Connection - Rope", Joints_Rope.Textures.Icon);
            RegisterNewItemType(ItemTypes.Joints_ElectCnctn, "Connection", Joints_ElectCnctn.Textures.Icon);
            RegisterNewItemType(ItemTypes.Joints_Pulley, "Pulley Connection", Joints_Pulley.Textures.Icon);
            RegisterNewItemType(ItemTypes.Joints_Mount, "Mount Connection", Joints_Mount.Textures.Icon);
            RegisterNewItemType(ItemTypes.Joints_WrmHle, "Wormhole", Joints_WrmHle.Textures.Icon);


            EntityGroup = vxEnumEntityGroup.Construction;
            EightBitSplitter cnstSplittr = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(cnstSplittr);
            RegisterNewItemType(ItemTypes.Cnstrctn_Plank_Wood64, "Wooden Plank (L = 64)", Cnstrctn_Plank_Wood64.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Plank_Wood96, "Wooden Plank (L = 96)", Cnstrctn_Plank_Wood96.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Plank_Wood128, "Wooden Plank (L = 128)", Cnstrctn_Plank_Wood128.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Bamboo, "Bamboo", Cnstrctn_Bamboo.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Wdnpltfrm_0, "Wooden Platform", Cnstrctn_Wdnpltfrm_0.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Wdnpltfrm_0_128, "Wooden Platform", Cnstrctn_Wdnpltfrm_0_128.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Wdnpltfrm_0_192, "Wooden Platform", Cnstrctn_Wdnpltfrm_0_192.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Wdnpltfrm_45, "Wooden Ramp (45 Degrees)", Cnstrctn_Wdnpltfrm_45.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Stlpltfrm_0, "Steel Platform", Cnstrctn_Stlpltfrm_0.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Stlpltfrm_45, "Steel Ramp", Cnstrctn_Stlpltfrm_45.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_BrickWall, "Brickwall", Cnstrctn_BrickWall.Textures.Icon);

            RegisterNewItemType(ItemTypes.Cnstrctn_Duct_Striaght, "Duct Straight", Cnstrctn_Duct_Striaght.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_Duct_90, "Duct Corner", Cnstrctn_Duct_90.Textures.Icon);

            EntityGroup = vxEnumEntityGroup.Electrical;
            EightBitSplitter elecSplitter = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(elecSplitter);            
            RegisterNewItemType(ItemTypes.Blower_Fan, "Electric Fan", Blower_Fan.Textures.Icon);
            RegisterNewItemType(ItemTypes.Blower_Leaf, "Leaf Blower", Blower_Leaf.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_ConveyorBelt, "Conveyor Belt", Misc_ConveyorBelt.Textures.Icon);
            RegisterNewItemType(ItemTypes.Elctrcl_Motor, "Motor", Elctrcl_Motor.Textures.Icon);
            RegisterNewItemType(ItemTypes.Elctrcl_Switch, "Switch", Elctrcl_Switch.Textures.Icon);
            RegisterNewItemType(ItemTypes.Elctrcl_WallSwitch, "Wall Switch", Elctrcl_WallSwitch.Textures.Icon);
            RegisterNewItemType(ItemTypes.Elctrcl_ElctroMagnet, "Electro Magnet", Elctrcl_ElctroMagnet.Textures.Icon);
            RegisterNewItemType(ItemTypes.Misc_Toaster, "Toaster", Misc_Toaster.Textures.Icon);
            RegisterNewItemType(ItemTypes.Cnstrctn_TrapDoor, "Trap Door", Cnstrctn_TrapDoor.Textures.Icon);
            // The electrical, explosives, projectile and science groups also add an
            // EightBitSplitterBlocker built from their splitter straight to GUIManager; the
            // earlier groups do not.
            GUIManager.Add(new EightBitSplitterBlocker(Engine, elecSplitter));

            EntityGroup = vxEnumEntityGroup.Explosives;
            EightBitSplitter expSplitter = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(expSplitter);
            RegisterNewItemType(ItemTypes.Exp_Dynamite, "Dynamite", Exp_Dynamite.Textures.Icon);
            RegisterNewItemType(ItemTypes.Exp_ProximityMines, "Proximity Mine", Exp_ProximityMines.Textures.Icon);
            RegisterNewItemType(ItemTypes.Exp_RedBarrel, "Red Barrels", Exp_RedBarrel.Textures.Icon);
            RegisterNewItemType(ItemTypes.Exp_WoodenBarrel, "Wooden Barrels", Exp_WoodenBarrel.Textures.Icon);
            RegisterNewItemType(ItemTypes.Fire_CampFire, "Camp Fire", Fire_CampFire.Textures.Icon);
            RegisterNewItemType(ItemTypes.Fire_Candle, "Candle", Fire_Candle.Textures.Icon);

            GUIManager.Add(new EightBitSplitterBlocker(Engine, expSplitter));

            EntityGroup = vxEnumEntityGroup.Projectile;
            EightBitSplitter pjlSplitter = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(pjlSplitter);
            RegisterNewItemType(ItemTypes.Prjtl_TnsBllGn, "Tennis Ball Canon", Prjtl_TnsBllGn.Textures.Icon);
            RegisterNewItemType(ItemTypes.Prjtl_FireExtngshr, "Fire Extuinhuise", Prjtl_FireExtngshr.Icon);
            RegisterNewItemType(ItemTypes.Prjtl_RocketPunch, "Rocket Punch", Prjtl_RocketPunch.Textures.Icon);
            RegisterNewItemType(ItemTypes.Prjtl_FlrGn, "Flare Gun", Prjtl_FlrGn.Textures.Icon);
            RegisterNewItemType(ItemTypes.Prjtl_PigCannon, "Pig Cannon", Prjtl_PigCannon.Textures.Icon);
            RegisterNewItemType(ItemTypes.Prjtl_SpearGun, "Spear Gun", Prjtl_SpearGun.Textures.Icon);
            RegisterNewItemType(ItemTypes.Prjtl_PlungerCannon, "Plunger Cannon", Prjtl_PlungerCannon.Textures.Icon);
            
           

            GUIManager.Add(new EightBitSplitterBlocker(Engine, pjlSplitter));

            EntityGroup = vxEnumEntityGroup.Science;
            EightBitSplitter scnceSplitter = new EightBitSplitter(Engine, EntityGroup);
            _itemPanel.AddItem(scnceSplitter);
            RegisterNewItemType(ItemTypes.Sci_Rocket,"Rocket",Sci_Rocket.Textures.Icon);
            RegisterNewItemType(ItemTypes.Sci_Laser, "Lasers", Sci_Laser.Textures.Icon);
            RegisterNewItemType(ItemTypes.Sci_TrctrBm, "Tactor Beam", Sci_TrctrBm.Textures.Icon);
            RegisterNewItemType(ItemTypes.Sci_BlckHl, "Black Hole", Sci_BlckHl.Textures.Icon);
            RegisterNewItemType(ItemTypes.Sci_WhtHl, "White Hole", Sci_WhtHl.Textures.Icon);
            RegisterNewItemType(ItemTypes.Sci_GravityDir, "Gravity Direction", Sci_GravityDir.Textures.Icon);
            GUIManager.Add(new EightBitSplitterBlocker(Engine, scnceSplitter));


           
            // The criteria types are registered, with panel buttons, in both modes. Only the
            // editor gets their splitter header.
            EntityGroup = vxEnumEntityGroup.Criteria;
            if (GamePlayType == GamePlayType.Editor)
            {
                EightBitSplitter cretiaSpliter = new EightBitSplitter(Engine, EntityGroup);
                _itemPanel.AddItem(cretiaSpliter);
            }

            RegisterNewItemType(ItemTypes.LevelCriteriaEntity, "Level Criteria", LevelCriteriaSuccessEntity.Textures.Icon);
            RegisterNewItemType(ItemTypes.FailureCriteriaEntity, "Failure Criteria", LevelCriteriaFailureEntity.Textures.Icon);


        }

        #endregion

        #region Save/LoadFiles

        //File IO Stuff
        public virtual void NewFileToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            // The handler is attached right after the box is added, before the player can answer,
            // so accepting still reaches NewFile_Accepted.
            vxMessageBox msgBx_NewFileCheck = new vxMessageBox("Are you sure you want to Start a New File,\nAll Unsaved Work will be Lost", "quit?");
            Engine.AddScreen(msgBx_NewFileCheck, ControllingPlayer);
            msgBx_NewFileCheck.Accepted += NewFile_Accepted;
        }

        public virtual void NewFile_Accepted(object sender, PlayerIndexEventArgs e)
        {
            // Loads a fresh editor scene with an empty path. Its RegisterNewItemType calls
            // therefore allow 99 of each unlocked item.
            vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelBase("", GamePlayType.Editor));
        }

        /// <summary>
        /// Captures a screenshot with ShowGUI cleared, then opens a file dialog filtered to *.sbx
        /// in the sandbox folder. The dialog's background worker fills it with the entries that
        /// openFileDialog_BckgrndWrkr_FileOpen_DoWork builds.
        /// </summary>
        private void OpenFileToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            ShowGUI = false;
            fullScreenShot = Engine.TakeScreenshot();
            ShowGUI = true;

            _openFileDialog = new vxOpenFileDialog(Engine, Engine.PathToSandbox, "*."+FILE_EXT);
            Engine.AddScreen(_openFileDialog, ControllingPlayer);
            _openFileDialog.Accepted += openFileDialog_Accepted;

            _openFileDialog.BckgrndWrkr_FileOpen.DoWork += openFileDialog_BckgrndWrkr_FileOpen_DoWork;
            
            _openFileDialog.ScrollPanel.ScrollBarWidth = 64;

        }

        /// <summary>
        /// Runs on the dialog's background worker. Each .sbx in the sandbox folder is unpacked to
        /// the temp folder, its level.xml is deserialized, and a list entry with its thumbnail is
        /// built. The finished list is returned through e.Result.
        /// </summary>
        void openFileDialog_BckgrndWrkr_FileOpen_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] files = Directory.GetFiles(Engine.PathToSandbox, "*."+ FILE_EXT);


            List<vxFileDialogItem> fileDialogItems = new List<vxFileDialogItem>();

            int i = 0;
            foreach (string file in files)
            {
                // The temp folder is cleared before each archive, so only one level's files are
                // present when level.xml is read.
                Engine.ClearTempDirectory();

                vxIO.DecompressToDirectory(file,Engine.PathToSandbox+"/temp", null, GamePlayType == GamePlayType.GamePlay);

                string filePath = Engine.TempDirectory + "/level.xml";


                XmlSerializer serilizer = new XmlSerializer(typeof(CartoonPhysicsLevelFile));
                TextReader textReader = new StreamReader(filePath);
                CartoonPhysicsLevelFile levelFile;
                try
                {
                    // DtdProcessing.Ignore and a null XmlResolver make the reader skip any DTD and
                    // resolve no external resources.
                    XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });

                    //Get the desirilased info
                    levelFile=((CartoonPhysicsLevelFile)serilizer.Deserialize(xmlReader));
                }
                catch (InvalidOperationException)
                {
                    // a file that can't be read is left out of the list
                    continue;
                }
                finally
                {
                    textReader.Close();
                }
                
                // The thumbnail stored in the file is turned back into a texture for the list
                // entry.
                Texture2D thumbnailImg = levelFile.Thumbnail.ToTexture2D(Engine.GraphicsDevice);

                // Entries stack downward by row index. With padding (10,10), y = 10 + (1 + 68) *
                // (i + 1), giving 79 for the first entry and 148 for the second. i only counts
                // files that were added, so a skipped file leaves no gap.
                FileDialogItem fileDialogItem = 
                    new FileDialogItem(Engine, levelFile, file, new Vector2((2 * _openFileDialog.ArtProvider.Padding.X), _openFileDialog.ArtProvider.Padding.Y + (_openFileDialog.ArtProvider.Padding.Y/10 + 68) * (i+1)), thumbnailImg, i);
                fileDialogItem.Clicked += _openFileDialog.GetHighlitedItem;

                fileDialogItem.Width = Engine.GraphicsDevice.Viewport.Width - (int)(4 * _openFileDialog.ArtProvider.Padding.X);
                fileDialogItems.Add(fileDialogItem);
                i++; 

                // Progress is reported as the number of entries built so far.
                _openFileDialog.BckgrndWrkr_FileOpen.ReportProgress(i);
            }
            
            e.Result = fileDialogItems;
        }

        /// <summary>
        /// Asks before replacing the current level. Apply saves first and then opens, while
        /// Accepted opens without saving.
        /// </summary>
        public virtual void openFileDialog_Accepted(object sender, PlayerIndexEventArgs e)
        {

            var saveBeforeCloseCheck = new vxMessageBoxSaveBeforeQuit("Are you sure you want to close without Saving?\nAll un-saved work will be lost", "Close Without Saving?");
            saveBeforeCloseCheck.Apply += saveBeforeCloseCheck_Save;
            saveBeforeCloseCheck.Accepted += saveBeforeCloseCheck_DontSave;
            Engine.AddScreen(saveBeforeCloseCheck, ControllingPlayer);
        }

        public virtual void saveBeforeCloseCheck_DontSave(object sender, PlayerIndexEventArgs e)
        {
            LoadFileFromOpenDialog();
        }

        public virtual void saveBeforeCloseCheck_Save(object sender, PlayerIndexEventArgs e)
        {
            SaveFile();
            LoadFileFromOpenDialog();
        }

        /// <summary>
        /// Builds the archive path from the dialog's folder and chosen name, for example
        /// folder/ramp.sbx, and loads it into a new editor scene.
        /// </summary>
        private void LoadFileFromOpenDialog()
        {
            string filePath = _openFileDialog.Path + "/" + _openFileDialog.FileName + "." +FILE_EXT;
            vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelBase(filePath, GamePlayType.Editor));
        }

        #region Internal Level Editor

        /// <summary>
        /// With a file name already set, this captures the render target into fullScreenShot and
        /// saves directly. Without one, it falls through to Save As.
        /// </summary>
        public virtual void SaveFileToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {

            if (FileName != "")
            {
                ShowGUI = false;
                // The buffer assumes 4 bytes per pixel, so a 1280x720 target needs 1280 * 720 * 4
                // = 3,686,400 bytes.
                byte[] screenShotData = new byte[Engine.MainRenderTarget.Width * Engine.MainRenderTarget.Height * 4];
                Engine.MainRenderTarget.GetData<byte>(screenShotData);
                fullScreenShot = new Texture2D(Engine.GraphicsDevice, Engine.MainRenderTarget.Width, Engine.MainRenderTarget.Height);
                fullScreenShot.SetData<byte>(screenShotData);
                ShowGUI = true;

                SaveFile();
                 

            }
            else
            {
                SaveAsFileToolbarItem_Clicked(sender, e);
            }
            

        }

        /// <summary>
        /// Captures the screenshot first, then asks for a name. The textbox starts with the current
        /// FileName, and saveAsMsg_Accepted reads it back.
        /// </summary>
        void SaveAsFileToolbarItem_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            ShowGUI = false;
            byte[] screenShotData = new byte[Engine.MainRenderTarget.Width * Engine.MainRenderTarget.Height * 4];
            Engine.MainRenderTarget.GetData<byte>(screenShotData);
            fullScreenShot = new Texture2D(Engine.GraphicsDevice, Engine.MainRenderTarget.Width, Engine.MainRenderTarget.Height);
            fullScreenShot.SetData<byte>(screenShotData);
            ShowGUI = true;


            _saveAsMsgBox = new vxMessageBoxSaveAs("Save the current file as...", "Save As", FileName);
            Engine.AddScreen(_saveAsMsgBox, ControllingPlayer);
            _saveAsMsgBox.Accepted += saveAsMsg_Accepted;
        }

        /// <summary>
        /// Adopts the typed name as FileName before saving, so later plain saves reuse it.
        /// </summary>
        public virtual void saveAsMsg_Accepted(object sender, PlayerIndexEventArgs e)
        {
            FileName = _saveAsMsgBox.Textbox.Text;
            SaveFile();
        }


        /// <summary>
        /// Sets DoDumpFile before SaveFile, so the SaveScreen built there can read the flag from
        /// this scene.
        /// </summary>
        public void DumpFile()
        {
            DoDumpFile = true;
            SaveFile();
        }

        /// <summary>
        /// Compresses the sandbox dump folder into FileName.sbx inside that same folder. Any
        /// existing archive of that name is deleted first.
        /// </summary>
        public void PackFile()
        {

            string filePath = Engine.PathToSandbox+"/dump/" + FileName + ".sbx";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            vxConsole.WriteLine(string.Format("Packing Files from '{0}'", Engine.PathToSandbox+"/dump/"));
            vxIO.CompressDirectory(Engine.PathToSandbox+"/dump", filePath, null);

            vxConsole.WriteLine(string.Format("Files packed into '{0}'", filePath));
            
        }

        public bool DoDumpFile = false;

        public string FileName = "";

        public vxFileInfo GeneralFileInfo = new vxFileInfo();

        /// <summary>
        /// Saves to the sandbox folder when no path is given. A missing screenshot falls back to
        /// the engine's blank texture. The thumbnail is stored as a 64x64 copy, and the actual
        /// writing is left to the SaveScreen that is pushed.
        /// </summary>
        public void SaveFile(string path = "")
        {
            if (path == "")
            {
                path = Engine.PathToSandbox;
            }

            if (fullScreenShot == null)
            {
                fullScreenShot = Engine.InternalAssets.Textures.Blank;
            }

            LevelFile.Thumbnail = new vxSerializableTexture2D( fullScreenShot.Resize(Engine,64,64));

            Engine.AddScreen(new SaveScreen(this, path));



        }

        /// <summary>
        /// Does nothing for a new level, when FilePath is empty. Otherwise it sets FileName,
        /// unpacks the archive into the temp folder, reads the file info and loads the level only
        /// if its Version is 1.
        /// </summary>
        public void LoadFile()
        {

            if (FilePath != "")
            {
                vxConsole.WriteLine("");
                vxConsole.WriteLine("=====================================================");
                vxConsole.WriteLine("Loading File: " + FilePath);
                vxConsole.WriteLine("-----------------------------------------------------");
                // FileName is the archive name without its extension, so ".../ramp.sbx" gives
                // "ramp". A name with no dot makes Substring throw.
                FileName = Path.GetFileName(FilePath);
                FileName = FileName.Substring(0, FileName.LastIndexOf('.'));

                Engine.ClearTempDirectory();

                vxIO.DecompressToDirectory(FilePath,Engine.PathToSandbox+"/temp", null, GamePlayType == GamePlayType.GamePlay);

                 GeneralFileInfo.Load(Engine.PathToSandbox+"/temp");

                int FileVerision = GeneralFileInfo.Version;

                // Any version other than 1 shows a message and loads nothing, leaving the default
                // LevelFile and an empty level.
                if (FileVerision == 1)
                {
                    LoadFileVersion1();
                }
                else
                {
                    
                    vxMessageBox _msgBx_UncompatibleFileVersion = new vxMessageBox("This file version is not supported.\nMake sure you have the most up to date version\nand try again!", "Uncompatible File Version.");
                    Engine.AddScreen(_msgBx_UncompatibleFileVersion);
                    Console.WriteLine("File Version is not supported.");
                }

                vxConsole.WriteLine("=====================================================");
            }

        }

        /// <summary>
        /// Deserializes level.xml from the temp folder into LevelFile and re-creates each stored
        /// item. It then copies the per-type allowances into ItemRegister and rebuilds the border
        /// at the file's size. Finally it loads the start and solution images, logging any that are
        /// missing.
        /// </summary>
        private void LoadFileVersion1()
        {
            // From here on, FilePath points at the extracted XML rather than the archive.
            FilePath = Engine.TempDirectory +"/level.xml";

            XmlSerializer serilizer = new XmlSerializer(typeof(CartoonPhysicsLevelFile));
            TextReader textReader = new StreamReader(FilePath);
            try
            {
                XmlReader xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
                LevelFile = ((CartoonPhysicsLevelFile)serilizer.Deserialize(xmlReader));
            }
            finally
            {
                textReader.Close();
            }
            
            // AddItem is re-armed before each item, so a veto raised for one item does not carry
            // over to the next.
            foreach (ItemStruct itemStruc in LevelFile.item)
            {

                AddItem = true;

                ItemTypes itemType = itemStruc.ItemType;

                // In a start background, criteria entities are replaced by chicken crates. The
                // stored item's type is rewritten before it is created.
                if (IsStartBackground)
                {
                    if (itemType == ItemTypes.LevelCriteriaEntity || itemType == ItemTypes.FailureCriteriaEntity)
                    {
                        itemStruc.ItemType = ItemTypes.Crate_Chkn;
                    }
                }

                ItemBase itm = AddNewItem(itemStruc.ItemType);

                if (itm != null)
                {                
                    itm.DoCreationAnimation = false;

                    // Items that come from the file are locked in play mode, so the player cannot
                    // move them.
                    if (GamePlayType == GamePlayType.GamePlay)
                    {
                        itm.IsLocked = true;
                    }

                    if (itm != null)
                    {
                        itm.InitisaiseItem(itemStruc);
                    }

                }
            }

            vxConsole.WriteLine("     GamePlay Type: " + GamePlayType);
            vxConsole.WriteLine(string.Format("     Loaded {0} items",LevelFile.item.Count));

            // Types that have no ItemRegister entry are skipped silently, because the exception
            // from the missing key is swallowed.
            foreach (LevelItemStats levelItem in LevelFile.levelItemStat)
            {
                try
                {
                    ItemRegister[levelItem.ItemType].TotalAllowed = levelItem.TotalAllowed;
                }
                catch
                {
                }

            }

            vxConsole.WriteLine("     Finished Loading File");

            // The item and allowance lists are emptied once they have been applied, leaving only
            // level-wide data in LevelFile.
            LevelFile.item.Clear();
            LevelFile.levelItemStat.Clear();


            // Setup Level Stuff
            SetBorderSize();


            //Level Image
            try
            {
                // Each image is optional. A missing or unreadable file leaves the previous texture
                // and appends a line to ImageErrosLog.txt in the log folder.
                using (FileStream fileStream = new FileStream(Engine.TempDirectory + "/img.png", FileMode.Open))
                {
                    LevelStartImage = Texture2D.FromStream(Engine.GraphicsDevice, fileStream);
                }
            }

            catch
            {
                vxConsole.WriteLine("Error Loading Level Image File");
                
                StreamWriter LogWriter = new StreamWriter(Path.Combine(Engine.LogDirectory, "ImageErrosLog.txt"), true);
                LogWriter.WriteLine("Error Reading Level Image: " + FileName);
                LogWriter.Close();
            }


            //Solution Image
            try
            {
                using (FileStream fileStream = new FileStream(Engine.TempDirectory + "/soln.png", FileMode.Open))
                {
                    LevelSolutionImage = Texture2D.FromStream(Engine.GraphicsDevice, fileStream);
                }
            }

            catch
            {
                vxConsole.WriteLine("Error Loading Soln Image File");
                StreamWriter LogWriter = new StreamWriter(Path.Combine(Engine.LogDirectory, "ImageErrosLog.txt"), true);
                LogWriter.WriteLine("Error Reading Soln Image: " + FileName);
                LogWriter.Close();
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// StartTurtorial and StartSandboxTurtorial each push their tutorial screen at its first
        /// page for player one.
        /// </summary>
        public void StartTurtorial()
        {
            Engine.AddScreen(new LevelTutorialScreen(0), PlayerIndex.One);
        }

        public void StartSandboxTurtorial()
        {
            Engine.AddScreen(new SandboxTutorialScreen(0), PlayerIndex.One);
        }

        #endregion

    }
}
