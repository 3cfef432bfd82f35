/*
 * Defines the shared base for items placed in a physics level, covering registration, editor
 * manipulation, heat and burning, and drawing. The constructor ties each item to the current
 * LevelBase: it adds the item to the level list, raises the level count and claims a unique
 * lowercase ID. Setting ItemType takes one unit from the level's allowance outside editing, and
 * DisposeEntity gives it back. Update runs each frame in a fixed order: editor snapping and
 * drag-rotation with undo commands, temperature clamping and decay, wood burn-up, and
 * selection-change events. StartSimulation and StopSimulation save and restore the item's pose,
 * and Draw renders from the shared sprite sheet when the type has texture data, otherwise from the
 * base texture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.App.CartoonPhysics.Serialization;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// Base item entity. Every constructor, property setter and frame method reaches the level
    /// through CurrentLevel, so the active 2D scene must be a LevelBase whenever an item exists.
    /// </summary>
    public class ItemBase : vxEntity2D
    {
        #region Declarations

        #region Main Properties

        /// <summary>
        /// Casts the engine's current 2D scene on every access; a scene that is not a LevelBase
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public LevelBase CurrentLevel
        {
            get
            {
                return (LevelBase)Engine.Current2DSceneBase;
            }
        }

        /// <summary>
        /// Unique lowercase key of the form "&lt;full type name&gt;.&lt;n&gt;", set in the
        /// constructor and held in the level's IDRegister; move and rotate undo commands refer to
        /// the item by it.
        /// </summary>
        public string ID;

        /// <summary>
        /// The setter calls OnEntityActivationChange on every assignment, even when the value does
        /// not change.
        /// </summary>
        public bool Activated
        {
            get
            {
                return _activate;
            }
            set
            {
                _activate = value;
                OnEntityActivationChange();
            }
        }

        /// <summary>
        /// Display name built from the type name and the level's TotalCount, so unlike ID it can
        /// repeat after deletions; InitisaiseItem overwrites it from saved data.
        /// </summary>
        public string Name = "";

        public List<vxAnimationPlayer2D> AnimationList = new List<vxAnimationPlayer2D>();

        private bool _activate = true;

        private ItemTypes _itemType;

        /// <summary>
        /// Records whether setting ItemType used up an allowance, so DisposeEntity returns only
        /// what was taken.
        /// </summary>
        private bool IsTakenFromAllowed;

        /// <summary>
        /// Assigning a type has side effects: outside Editing mode it uses up a level allowance,
        /// and when the type has sprite-sheet data it builds every source and destination rectangle
        /// used by Draw.
        /// </summary>
        public ItemTypes ItemType
        {
            get
            {
                return _itemType;
            }
            set
            {
                _itemType = value;

                //Reduce the number of items available for this type, now that the item has it
                if (CurrentLevel.SimulationStatus != SimulationStatus.Editing && CurrentLevel.ItemRegister.ContainsKey(_itemType))
                {
                    // Example: TotalAllowed 3 gives true and drops to 2; TotalAllowed 0 gives
                    // false, drops to -1 and is clamped back to 0, so nothing is returned on
                    // disposal.
                    IsTakenFromAllowed = CurrentLevel.ItemRegister[_itemType].TotalAllowed > 0;
                    CurrentLevel.ItemRegister[_itemType].TotalAllowed--;
                    CurrentLevel.ItemRegister[_itemType].TotalAllowed = MathHelper.Max(0, CurrentLevel.ItemRegister[_itemType].TotalAllowed);
                }

                // Sprite-sheet layout per type: the main frame sits at Location, the "on" frame
                // one width to the right and the overlay frame one height below. For Location
                // (96,0) and size (96,96) that gives main (96,0), on (192,0) and overlay (96,96).
                if (EntityTextureData.ContainsKey(_itemType))
                {
                    CanUseSpriteSheet = true;
                    TextureSize = EntityTextureData[_itemType].Size;

                    MainDestinationRectangle = new Rectangle(0, 0, TextureSize.X, TextureSize.Y);
                    MainSourceRectangle = new Rectangle(EntityTextureData[_itemType].Location, TextureSize);

                    OnSourceRectangle = new Rectangle(EntityTextureData[_itemType].Location + new Point(TextureSize.X, 0), TextureSize);

                    DiaDestinationRectangle = new Rectangle(0, 0, TextureSize.X, TextureSize.Y);
                    DiaSourceRectangle = new Rectangle(EntityTextureData[_itemType].Location + new Point(0, TextureSize.Y), TextureSize);

                    // Centre origin so rotation pivots on the sprite's middle; integer division
                    // rounds down, so a width of 95 gives 47.
                    TextureSpriteOrigin = new Vector2(TextureSize.X / 2, TextureSize.Y / 2);

                    // The lock overlay is drawn 48x48 from the 96x96 LockSourceRectangle, so it
                    // appears at half size.
                    LockDestinationRectangle = new Rectangle(MainDestinationRectangle.X, MainDestinationRectangle.Y, 48, 48);
                }
            }
        }

        private ItemMaterialType _itemMaterialType;

        public ItemStatus ItemStatus;

        public ItemDirection ItemDirection;

        /// <summary>
        /// Current selection state. Update compares it with PreviousSelectionState to raise
        /// ItemSelected and ItemUnselected.
        /// </summary>
        public ItemSelectionState ItemSelectionState;

        /// <summary>
        /// Overwritten at the end of each Update, so a transition raises its event only once.
        /// </summary>
        public ItemSelectionState PreviousSelectionState;

        public List<ItemBase> ChildrenEntities = new List<ItemBase>();

        /// <summary>
        /// Rotation when a drag-rotate began; it becomes the "from" value of the rotate undo
        /// command.
        /// </summary>
        private float OriginalRotation;

        public bool IsDynamic;

        /// <summary>
        /// Editor pose, paired with EditorStartPosition and restored by GotoEditorStartPosition.
        /// </summary>
        private float EditorStartRotation;

        /// <summary>
        /// Pose captured when the simulation starts and restored when it stops.
        /// </summary>
        private float SimulationStartRotation;

        public SimulationStatus SimulationStatus;

        /// <summary>
        /// Locked items show the locked modify icon while selected and draw the lock overlay.
        /// </summary>
        public bool IsLocked;

        /// <summary>
        /// Seeded in the constructor with the integer length of the spawn position vector.
        /// </summary>
        public int BounceCount;

        public Vector2 PreviousPosition = Vector2.Zero;

        /// <summary>
        /// Cursor position captured when a rotate drag begins.
        /// </summary>
        private Vector2 FirstMouseClick = Vector2.Zero;

        /// <summary>
        /// Position on the last main-input press; OnMainInputUp compares against it to decide
        /// whether to record a move.
        /// </summary>
        private Vector2 PositionOnFirstSelect;

        public int Width = 40;

        public int Height = 32;

        public ImageTextGuiItem PositionPropertyGuiItem;

        public ImageTextGuiItem RotationPropertyGuiItem;

        private Vector2 EditorStartPosition = Vector2.Zero;

        private Vector2 SimulationStartPosition = Vector2.Zero;

        /// <summary>
        /// Running vertical offset for property-panel rows; the constructor rescales it and
        /// advances it once per row.
        /// </summary>
        public float PropertyCount = 50;

        public float PropertyPadding = 50;

        /// <summary>
        /// +1 when facing right and -1 when facing left; FlipDirection keeps it in step with
        /// SpriteEffect.
        /// </summary>
        public float FlipFactor = 1;

        /// <summary>
        /// Shared by all items: each constructor that runs with creation animation enabled replaces
        /// it.
        /// </summary>
        public static vxAnimationSprite2D ItemCreationAnimation;

        /// <summary>
        /// Makes the creation animation, user-data link and creation sound happen only on the first
        /// Update.
        /// </summary>
        private bool FirstLoop = true;

        public bool DoCreationAnimation = false;

        #endregion Main Properties

        #region Draw Properties

        public Texture2D ModifyTexture;

        /// <summary>
        /// Sized once in the constructor from the rotation icon; the pan and locked icons later
        /// drawn into it keep that size.
        /// </summary>
        private Rectangle ModifyTextureBounds;

        private Vector2 ModifyTextureOrigin;

        public Vector2 Origin_Dia = new Vector2(0);

        /// <summary>
        /// Current overlay opacity. Draw eases it toward Alpha_Dia_Req, so the overlay fades rather
        /// than popping.
        /// </summary>
        public float Alpha_Dia = 1;

        /// <summary>
        /// Target overlay opacity: StartSimulation sets 0 and StopSimulation sets 1 for items with
        /// a body.
        /// </summary>
        public float Alpha_Dia_Req = 1;

        public Vector2 Origin_Alt = new Vector2(0);

        /// <summary>
        /// Opacity of the additional texture; wood burn-up raises it while the item is on fire.
        /// </summary>
        public float Alpha_Alt = 1;

        public bool DoShadows = true;

        public bool DoDraw = true;

        /// <summary>
        /// Source of the lock icon within MainSpriteSheet.
        /// </summary>
        private Rectangle LockSourceRectangle = new Rectangle(1248, 384, 96, 96);

        #endregion

        #region Texture Data

        /// <summary>
        /// Per-type sprite-sheet data shared by all items; it must hold the type before ItemType is
        /// assigned, or the item falls back to base texture drawing.
        /// </summary>
        public static Dictionary<ItemTypes, EntityTextureData> EntityTextureData = new Dictionary<ItemTypes, EntityTextureData>();

        /// <summary>
        /// Set only when ItemType is found in EntityTextureData; it selects the sprite-sheet path
        /// in Draw and DrawShadows.
        /// </summary>
        private bool CanUseSpriteSheet;

        public Rectangle OnSourceRectangle;

        public Texture2D Texture_Dia;

        public Texture2D Texture_Alt;

        public bool HasAdditionalTexture;

        public static Texture2D ShockTexture;

        public static Texture2D LockTexture;

        public static Texture2D PosPropertyTexture;

        public static Texture2D RotPropertyTexture;

        public static Texture2D MainSpriteSheet;

        public Point TextureSize;

        private Vector2 TextureSpriteOrigin;

        private Point TextureLocation;

        private Rectangle MainDestinationRectangle;

        private Rectangle MainSourceRectangle;

        private Rectangle DiaDestinationRectangle;

        private Rectangle DiaSourceRectangle;

        /// <summary>
        /// Filled by SetAdditionalTexture in 96-pixel grid cells; its location follows the main
        /// frame at draw time.
        /// </summary>
        private Rectangle AdnlDestinationRectangle;

        private Rectangle AdnlSourceRectangle;

        private Rectangle LockDestinationRectangle;

        #endregion

        #region Electrical

        public bool HasOnTexture;

        /// <summary>
        /// Shadow draw point, recomputed each DrawShadows call from the body position.
        /// </summary>
        private Vector2 ShadowPosition;

        public Misc_PulleyWheel Wheel;

        #endregion Electrical

        #region Status Conditions

        /// <summary>
        /// Returns zero when there is no body, so the Acceleration calculation in Update still
        /// works.
        /// </summary>
        public Vector2 Velocity
        {
            get
            {
                if (PhysicsBody != null)
                {
                    return PhysicsBody.LinearVelocity;
                }
                else
                {
                    return Vector2.Zero;
                }
            }
        }

        public Vector2 PreviousVelocity = Vector2.Zero;

        public Vector2 Acceleration = Vector2.Zero;

        public Vector2 WheelPosition = Vector2.Zero;

        public Vector2 OffScreenPosition = Vector2.UnitY * 100;

        /// <summary>
        /// Decays by 0.5 toward zero each Update. Above zero it tints the sprite red, and at
        /// MaxTemperature it fires MaxTemperatureReached.
        /// </summary>
        public float Temperature;

        /// <summary>
        /// Limits the fire-start sound to once until StopSimulation clears it.
        /// </summary>
        private bool IsEntityOnFire;

        public bool IsOn;

        public bool IsElectricityOn;

        public bool DoElectricShockAnimation;

        public float MaxTemperature = 100;

        public float MinTemperature = -100;

        private int ShockCount = 0;

        public List<ItemBase> ConnectedElectricalItems = new List<ItemBase>();

        public int EffectiveRadius = 200;

        public int ExplosiveRadius;

        public bool HasBroken;

        public bool CanBreak;

        /// <summary>
        /// Wood turns CanBreak on; other materials leave CanBreak as it was instead of clearing it.
        /// </summary>
        public ItemMaterialType ItemMaterialType
        {
            get
            {
                return _itemMaterialType;
            }
            set
            {
                _itemMaterialType = value;
                switch (_itemMaterialType)
                {
                    case ItemMaterialType.Wood:
                        CanBreak = true;
                        break;
                }
            }
        }

        public bool IsExplosive;

        public bool HasExploded;

        public event EventHandler<EventArgs> ItemSelected;

        public event EventHandler<EventArgs> ItemUnselected;

        public event EventHandler<EventArgs> MaxTemperatureReached;

        public event EventHandler<EventArgs> MinTemperatureReached;

        public event EventHandler<EventArgs> ItemBroken;

        #endregion Status Conditions

        #region Sound FX

        public static SoundEffect CreateSndFx1;

        public static SoundEffect CreateSndFx2;

        public static SoundEffect CreateSndFx3;

        public static SoundEffect BaseHit;

        public static SoundEffect SndFxFireStart;

        /// <summary>
        /// Incremented on every Update.
        /// </summary>
        public int sndfxwait = 0;

        #endregion Sound FX

        #region Developer Data Fields

        public string UserDefinedData01 = "";

        public string UserDefinedData02 = "";

        public string UserDefinedData03 = "";

        public string UserDefinedData04 = "";

        public string UserDefinedData05 = "";

        public bool SaveEntity = true;

        public bool IsCollidable = true;

        #endregion  Developer Data Fields

        #endregion

        #region Constructors

        /// <summary>
        /// Convenience constructor with no texture and a static (non-dynamic) body flag.
        /// </summary>
        public ItemBase(vxEngine Engine, World world, Vector2 position)
            : this(Engine, null, world, position, false)
        {

        }

        /// <summary>
        /// The scene must already be a LevelBase, and LevelBase.Texture_Item_Rotation must be
        /// loaded, because its Width and Height are read here.
        /// </summary>
        public ItemBase(vxEngine Engine, Texture2D texture, World world, Vector2 position, bool Dynamic = false)
            : base(Engine, texture, world, position)
        {
            _itemType = ItemTypes.Item_None;
            ItemDirection = ItemDirection.Right;
            // Assigned through the property; Inert leaves CanBreak at its default of false.
            ItemMaterialType = ItemMaterialType.Inert;
            SpriteEffect = SpriteEffects.None;

            ItemStatus = ItemStatus.Normal;

            ItemSelectionState = ItemSelectionState.UnSelected;
            PreviousSelectionState = ItemSelectionState.UnSelected;

            SimulationStatus = SimulationStatus.Stopped;

            // Both start poses begin at the spawn pose, so either Goto method called before any
            // explicit Set returns the item here.
            SetEditorStartPosition();

            SetSimulationStartPosition();

            IsDynamic = Dynamic;

            //Add this item to the base level list
            CurrentLevel.List_ItemBase.Add(this);
            // TotalCount only grows here and feeds the display Name below.
            CurrentLevel.TotalCount += 1;

            // Finds the lowest free number. With "x.item.1" and "x.item.2" registered, the loop
            // tries .1, then .2, then settles on .3.
            int countSinceRestart = 1;
            bool nameisnotunique = true;

            // ToLower is applied to the full namespaced type name, so IDs are lowercase while Name
            // keeps its original casing.
            string s = (GetType() + "." + countSinceRestart).ToLower();

            //Base the item name on # of items in level since simulation last restarted....
            while (nameisnotunique)
            {
                if (CurrentLevel.IDRegister.Contains(s))
                {
                    countSinceRestart++;
                }
                else
                {
                    nameisnotunique = false;
                }
                // Recomputed on every pass; once a free number is found the count is unchanged, so
                // s stays the same.
                s = (GetType()+"."+countSinceRestart).ToLower();
            }

            ID = s;
            // Registering the ID right away makes the next item's loop skip it.
            CurrentLevel.IDRegister.Add(ID);

            Name = GetType().ToString() + "."+ CurrentLevel.TotalCount;


            // Defaults to the rotation icon; Draw swaps in the pan or locked icon while the item
            // is selected.
            ModifyTexture = LevelBase.Texture_Item_Rotation;
            ModifyTextureBounds = new Rectangle(0, 0, ModifyTexture.Width, ModifyTexture.Height);
            ModifyTextureOrigin = new Vector2(ModifyTexture.Width / 2, ModifyTexture.Height / 2);

            // Wires the wood ignition response that Update triggers through MaxTemperatureReached.
            MaxTemperatureReached += ItemBase_MaxTemperatureReached;

            // Rows start at scaled 50 plus padding. At scale 1 the position row sits at y=100, the
            // rotation row at y=150, and PropertyCount ends at 200.
            PropertyCount = vxEngine.GetScaledSize(50);
            PropertyPadding = vxEngine.GetScaledSize(50);

            PropertyCount += PropertyPadding;

            PositionPropertyGuiItem = new ImageTextGuiItem(Engine, PosPropertyTexture, vxMathHelper.GetVector2String(Position, 0.01f), new Vector2(vxEngine.GetScaledSize(45), PropertyCount));
            PropertyCount += PropertyPadding;
            RotationPropertyGuiItem = new ImageTextGuiItem(Engine, RotPropertyTexture, MathHelper.ToDegrees(Rotation).ToString(), new Vector2(vxEngine.GetScaledSize(45), PropertyCount));
            PropertyCount += PropertyPadding;

            BounceCount = (int)Position.Length();

            // Copied from the level at construction, so later changes to the level flag do not
            // affect existing items.
            DoCreationAnimation = CurrentLevel.DoCreationAnimation;

            if (DoCreationAnimation)
            {
                // Rebuilds the shared static creation animation from the explosive item's fire
                // sprite.
                ItemCreationAnimation = new vxAnimationSprite2D(ExplosiveItemBase.FireDestroyAnimationSprite, 6, 1, 6, new Vector2(0, 0), 0.065f, false);
            }
        }

        /// <summary>
        /// Applies saved data. Name takes the struct's ID value while the unique ID field is kept,
        /// and a flip is done only for Left because the constructor defaults to Right.
        /// </summary>
        public virtual void InitisaiseItem(ItemStruct itemStruct)
        {
            Name = itemStruct.ID;
            Position = itemStruct.Position;
            Rotation = itemStruct.Rotation;

            if (itemStruct.ItemDirection == ItemDirection.Left)
            {
                FlipDirection();
            }

            // Links the body back to this item so GetItem can resolve it during collisions.
            SetUserData();
        }

        /// <summary>
        /// Tears down in order: body, level list, ID register, allowance refund, then base
        /// disposal.
        /// </summary>
        public override void DisposeEntity()
        {
            //Dispose of the associated body first so that other entities don't try to use this item before disposal
            try
            {
                // Exceptions from body disposal are logged rather than rethrown, so the level
                // cleanup below still runs.
                if (PhysicsBody != null)
                {
                    PhysicsBody.Dispose();
                }
            }
            catch(Exception e)
            {
                vxConsole.WriteError(e);
            }
           

            //Remove this item to the base level list
            CurrentLevel.List_ItemBase.Remove(this);
            // Freeing the ID lets a later constructor's unique-name loop reuse it.
            CurrentLevel.IDRegister.Remove(ID);

            //Readd item to available item list only if simulation is running or stopped, and it was taken from it
            // Items are not recalculated if the user is editing the currentlevel 
            if (IsTakenFromAllowed && CurrentLevel.SimulationStatus != SimulationStatus.Editing && CurrentLevel.ItemRegister.ContainsKey(ItemType))
            {
                // Refunds only an allowance this item actually took, and never during editing.
                CurrentLevel.ItemRegister[ItemType].TotalAllowed++;
            }

            // Base disposal runs last, after the level no longer lists this item.
            base.DisposeEntity();
        }

        #endregion

        #region Core Methods

        /// <summary>
        /// Captures the current pose as the restart point and fades out the overlay, but only for
        /// items with a body; every item still switches to Running with selection and status reset.
        /// </summary>
        public virtual void StartSimulation()
        {
            if (PhysicsBody != null)
            {
                SetSimulationStartPosition();

                Alpha_Dia_Req = 0;
            }

            SimulationStatus = SimulationStatus.Running;

            ItemSelectionState = ItemSelectionState.UnSelected;

            ItemStatus = ItemStatus.Normal;

            DoDraw = true;
        }

        /// <summary>
        /// Restores the captured start pose and clears runtime effects (heat, breakage, fire) so
        /// the next run begins fresh.
        /// </summary>
        public virtual void StopSimulation()
        {
            if (PhysicsBody != null)
            {
                GotoSimulationStartPosition();
                // Stops the restored body from rotating while the simulation is stopped.
                PhysicsBody.FixedRotation = true;

                Alpha_Dia_Req = 1;
            }

            SimulationStatus = SimulationStatus.Stopped;

            DoDraw = true;

            // Zeroing the temperature removes the red tint and keeps the next Update from firing
            // temperature events.
            Temperature = 0;

            HasBroken = false;

            ItemStatus = ItemStatus.Normal;

            // Lets the fire-start sound play again in the next run.
            IsEntityOnFire = false;
        }

        public virtual void OnEntityActivationChange()
        {

        }

        /// <summary>
        /// Editor pose pair, kept separate from the simulation pair so stopping a run does not
        /// overwrite the editor layout.
        /// </summary>
        public virtual void SetEditorStartPosition()
        {
            EditorStartPosition = Position;     
            EditorStartRotation = Rotation;
        }

        public virtual void GotoEditorStartPosition()
        {
            Position = EditorStartPosition;
            Rotation = EditorStartRotation;
        }

        /// <summary>
        /// Called by the constructor and StartSimulation; GotoSimulationStartPosition restores it.
        /// </summary>
        public virtual void SetSimulationStartPosition()
        {
            SimulationStartPosition = Position;
            SimulationStartRotation = Rotation;
        }

        public virtual void GotoSimulationStartPosition()
        {
            Position = SimulationStartPosition;
            Rotation = SimulationStartRotation;
        }

        /// <summary>
        /// Toggles facing and keeps ItemDirection, SpriteEffect and FlipFactor consistent with one
        /// another.
        /// </summary>
        public virtual void FlipDirection()
        {
            if (ItemDirection == ItemDirection.Left)
            {
                ItemDirection = ItemDirection.Right;
                SpriteEffect = SpriteEffects.None;
                FlipFactor = 1;
            }
            else
            {
                ItemDirection = ItemDirection.Left;
                SpriteEffect = SpriteEffects.FlipHorizontally;
                FlipFactor = -1;
            }
        }

        /// <summary>
        /// Must be called on press before OnMainInputUp on release.
        /// </summary>
        public void OnMainInputDown()
        {
            PositionOnFirstSelect = Position;
        }

        /// <summary>
        /// Records an undoable move only when the item travelled more than 1 unit: a move from
        /// (10,10) to (10.5,10) has length 0.5 and records nothing.
        /// </summary>
        public void OnMainInputUp()
        {
            if ((PositionOnFirstSelect - Position).Length() > 1)
            {
                CurrentLevel.CommandManager.Add(new cmdOnItemMove(Engine, ID, PositionOnFirstSelect, Position));
            }

            // Resetting the stored position means a second release without a new press records no
            // duplicate move.
            PositionOnFirstSelect = Position;
        }

        /// <summary>
        /// SetPropertiesData adds the panel items at Alpha 0; the loop then makes every item fully
        /// visible before refreshing the page.
        /// </summary>
        public virtual void Selected()
        {
            ItemSelectionState = ItemSelectionState.Selected;

            SetPropertiesData();

            if (CurrentLevel.PropertiesTabPage != null)
            {
                foreach(var x in  CurrentLevel.PropertiesTabPage.Items)
                {
                    x.Alpha = 1;
                }

                CurrentLevel.PropertiesTabPage.Update();
            }
        }

        /// <summary>
        /// Only changes the state; ItemUnselected fires on the next Update.
        /// </summary>
        public virtual void UnSelected()
        {
            ItemSelectionState = ItemSelectionState.UnSelected;
        }

        /// <summary>
        /// Hides and clears the shared properties page, then fills it for this item only when it
        /// has a type with a registered texture. ItemRegister must then also contain that type.
        /// </summary>
        public virtual void SetPropertiesData()
        {
            vxSlideTabPage tabPage = CurrentLevel.PropertiesTabPage;

            if (tabPage != null)
            {
                foreach (var x in tabPage.Items)
                {
                    x.Alpha = 0;
                }

                tabPage.ClearItems();

                if(ItemType !=  ItemTypes.Item_None && CurrentLevel.TextureRegister.ContainsKey(ItemType))
                { 
                    tabPage.AddItem(new vxImage(Engine, CurrentLevel.TextureRegister[ItemType], new Vector2(15), vxEngine.GetScaledSize(72), vxEngine.GetScaledSize(72)) { Alpha = 0, DoBorder =true, BorderSize=2 });
                    tabPage.AddItem(new vxLabel(Engine, CurrentLevel.ItemRegister[ItemType].Name, new Vector2(110, 24) * vxEngine.ScreenSizeScaler) { Alpha = 0, Scale = vxEngine.ScreenSizeScaler });
                    // Name must begin with the namespace prefix; its length in characters is cut
                    // off, so "Weldebex.App.CartoonPhysics.Ball_Boulder.3" shows as
                    // "Ball_Boulder.3".
                    tabPage.AddItem(new vxLabel(Engine, "ID Name: " + Name.Substring("Weldebex.App.CartoonPhysics.".Length), new Vector2(110, 48) * vxEngine.ScreenSizeScaler) {Font = Engine.InternalAssets.Fonts.DebugFont, Alpha = 0, Scale = vxEngine.ScreenSizeScaler });
                    // The two property rows are created once per item and reused, and Update keeps
                    // their text current.
                    tabPage.AddItem(PositionPropertyGuiItem);
                    tabPage.AddItem(RotationPropertyGuiItem);
                }
            }
        }

        /// <summary>
        /// Without a body nothing is linked, and GetItem on other bodies is unaffected.
        /// </summary>
        public virtual void SetUserData()
        {
            if (PhysicsBody != null)
            {
                PhysicsBody.UserData = this;
            }
        }

        /// <summary>
        /// Only raises the level-wide flag; the level acts on it.
        /// </summary>
        public void WakeUpAllItems()
        {
            CurrentLevel.WakeUpAllItems = true;
        }

        public virtual void AddChildComponent(ItemBase item)
        {
            ChildrenEntities.Add(item);
        }

        #endregion Core Methods

        #region Physics & Collision Methods

        /// <summary>
        /// Per-frame order: base update, one-time creation effects, acceleration, property text,
        /// editor manipulation, temperature, wood burn-up, selection events, and finally storing
        /// previous values for the next frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (FirstLoop && DoCreationAnimation)
            {
                FirstLoop = false;
                PlayAnimation(ItemCreationAnimation);
                // Re-links the body on the first frame, as the body may have been set up after
                // construction.
                SetUserData();

                try
                {
                    // Sound errors are swallowed so a missing effect does not stop the item
                    // updating.
                    PlaySound(true);
                }
                catch
                {

                }

            }
            // Change in velocity over elapsed time: velocity (2,0), previous velocity (1,0) and
            // elapsed 0.5 give (2,0).
            Acceleration = Vector2.Subtract(this.Velocity, PreviousVelocity)/ElapsedTime;

            PositionPropertyGuiItem.Text = vxMathHelper.GetVector2String(Position, 0.01f);
            RotationPropertyGuiItem.Text = MathHelper.ToDegrees(Rotation).ToString();

            sndfxwait++;

            if (PhysicsBody != null)
            {
                    // Editor manipulation applies only to items with a body that are selected or
                    // in rotate state.
                    if (this.ItemSelectionState == ItemSelectionState.Selected || this.ItemSelectionState == ItemSelectionState.Rotate)
                    {
                        if (CurrentLevel.SimulationStatus != SimulationStatus.Running)
                        {
                            if (CurrentLevel.SnapMode == SnapMode.On)
                            {
                                // Outside a running simulation with snap on, the body position is
                                // snapped to a 0.25 step every frame.
                                PhysicsBody.Position = vxMathHelper.RoundVector2(PhysicsBody.Position, 0.25f);

                            }
                        }
                        if (CurrentLevel.SelectionMode == SelectionMode.Rotate && this.ItemSelectionState == ItemSelectionState.Rotate)
                        {
                            // A new press marks the start of a rotate drag and stores the rotation
                            // for the undo command.
                            if (Engine.InputManager.IsNewMouseButtonPress(MouseButtons.Left) || Engine.InputManager.IsNewTouchPressed())
                            {
                                FirstMouseClick = Engine.InputManager.Cursor;
                                OriginalRotation = Rotation;
                            }
                            else if (Engine.InputManager.MouseState.LeftButton == ButtonState.Pressed || (Engine.InputManager.TouchCollection.Count > 0 && Engine.InputManager.TouchCollection[0].State == TouchLocationState.Moved))
                            {
                                // Vertical cursor motion drives rotation at 100 pixels per radian,
                                // so a 20 pixel move adds 0.2.
                                var xdeltaRotate = Engine.InputManager.Cursor.Y - Engine.InputManager.PreviousCursor.Y;
                                var xTargetRotation = Rotation + (xdeltaRotate / 100);

                                //Snap to the nearest right angle when close to it
                                var xRemainder = Math.Abs(xTargetRotation % MathHelper.PiOver2);
                                // C# % keeps the dividend's sign, hence the absolute remainder
                                // plus a separate sign. For 1.62 the remainder is 0.049, below
                                // 0.1, so it snaps to 1.5708; for -1.50 the remainder is 1.50,
                                // above 1.4708, so it snaps to -1.5708.
                                var xSign = 0f;
                                if (xTargetRotation != 0)
                                {
                                    xSign = xTargetRotation / Math.Abs(xTargetRotation);
                                }

                                if (xRemainder < 0.1f)
                                {
                                    xTargetRotation -= xRemainder * xSign;
                                }
                                else if (xRemainder > MathHelper.PiOver2 - 0.1f)
                                {
                                    xTargetRotation += (MathHelper.PiOver2 - xRemainder) * xSign;
                                }

                                Rotation = xTargetRotation;

                                vxConsole.WriteToInGameDebug(Rotation % MathHelper.PiOver2);
                            }
                            else if (Engine.InputManager.IsNewMouseButtonRelease(MouseButtons.Left) || Engine.InputManager.IsTouchReleased())
                            {
                                // On release, an undo command is added only when the drag actually
                                // changed the rotation.
                                if ((OriginalRotation - Rotation) != 0)
                                {
                                    CurrentLevel.CommandManager.Add(new cmdOnItemRotate(Engine, ID, OriginalRotation, Rotation));
                                }
                            }
                        }
                    }
                }

            

            #region Base Electrical code

            // The event fires on every Update in which the temperature is at or above the limit,
            // and the value is clamped to the limit first.
            if (Temperature >= MaxTemperature)
            {
                Temperature = Math.Min(MaxTemperature, Temperature);
                if (MaxTemperatureReached != null)
                {
                    MaxTemperatureReached(this, new EventArgs());
                }
            }
            else
            if (Temperature <= MinTemperature)
            {
                Temperature = Math.Max(MinTemperature, Temperature);
                if (MinTemperatureReached != null)
                {
                    MinTemperatureReached(this, new EventArgs());
                }
            }
            // Decays 0.5 per Update toward zero, so 3 becomes 2.5.
            if (Temperature > 0)
            {
                Temperature -= 0.5f;
            }
            else
            if (Temperature < 0)
            {
                Temperature += 0.5f;
            }

            #endregion Electrical

            #region Base Item Burn-Up


            #region Wood
            // Wood on fire raises Alpha_Alt by 0.0025 per Update; from 0 it passes 1 after about
            // 400 frames, then the item breaks and the alpha resets. When not on fire the alpha is
            // held at 0.
            if (ItemMaterialType == ItemMaterialType.Wood)
            {
                if (ItemStatus == ItemStatus.OnFire)
                {
                    Alpha_Alt += 0.0025f;

                    if (Alpha_Alt > 1)
                    {
                        BreakItem();
                        Alpha_Alt = 0;
                    }
                }
                else
                {
                    Alpha_Alt = 0;
                }
            }
            #endregion Wood 

            #endregion Base Item Burn-Up

            // Only direct UnSelected and Selected transitions raise events; changes into or out of
            // Rotate raise none.
            if (PreviousSelectionState == ItemSelectionState.UnSelected && ItemSelectionState == ItemSelectionState.Selected)
            {
                if (ItemSelected != null)
                {
                    ItemSelected(this, new EventArgs());
                }
            }
            if (PreviousSelectionState == ItemSelectionState.Selected && ItemSelectionState == ItemSelectionState.UnSelected)
            {
                if (ItemUnselected != null)
                {
                    ItemUnselected(this, new EventArgs());
                }
            }

            // Stored last so the next frame's transition and acceleration checks compare with this
            // frame.
            PreviousSelectionState = ItemSelectionState;
            PreviousPosition = Position;
            PreviousVelocity = Velocity;
        }

        /// <summary>
        /// Default collision response accepts the contact.
        /// </summary>
        public virtual bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            return true;
        }

        /// <summary>
        /// Wood that is not broken catches fire when it hits max temperature; the fire sound plays
        /// only on the first ignition of a run.
        /// </summary>
        private void ItemBase_MaxTemperatureReached(object sender, EventArgs e)
        {
            if (ItemMaterialType == ItemMaterialType.Wood)
            {
                if (ItemStatus != ItemStatus.Broken)
                {
                    ItemStatus = ItemStatus.OnFire;

                    if (IsEntityOnFire == false)
                    {
                        IsEntityOnFire = true;
                        PlaySound(this, SndFxFireStart, 1, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Breaks only while the simulation is running, only breakable items, and once per run
        /// until StopSimulation clears HasBroken. It raises ItemBroken, then spawns the break
        /// effect at the item's position.
        /// </summary>
        public virtual void BreakItem()
        {
            if (this.CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                if (CanBreak)
                {
                    if (!HasBroken)
                    {
                        HasBroken = true;
                        ItemStatus = ItemStatus.Broken;

                        if (ItemBroken != null)
                        {
                            ItemBroken(this, new EventArgs());
                        }

                        new ItemBreak(Engine, this.PhysicsSimulation, Position);
                    }
                }
            }
        }

        public virtual void Explode(ItemBase sender)
        {

        }

        public virtual void Explode(ItemBase sender, int delay)
        {

        }

        /// <summary>
        /// Also starts the shock animation; TurnOff clears only IsOn.
        /// </summary>
        public virtual void TurnOn()
        {
            IsOn = true;
            DoElectricShockAnimation = true;
        }

        public virtual void TurnOff()
        {
            IsOn = false;
        }

        public virtual void ResetGravity()
        {
            if (PhysicsBody != null)
            {
                PhysicsBody.IgnoreGravity = false;
            }
        }

        /// <summary>
        /// Picks one of three sound sets from the scene's entity count modulo 3: 7 entities give
        /// set 1 and 9 give the default set 3. Each set plays the creation sound plus the boulder
        /// and bowling-ball sounds together, and false plays nothing.
        /// </summary>
        public virtual void PlaySound(bool PlayStartSound)
        {
            if (PlayStartSound)
            {
                switch (Engine.Current2DSceneBase.Entities.Count % 3)
                {
                    case 1:
                        PlaySound(this, CreateSndFx1, 1, 0);
                        PlaySound(this, Ball_Boulder.SndFx1, 1, 0);
                        PlaySound(this, Ball_BowlingBall.SndFx1, 1, 0);
                        break;
                    case 2:
                        PlaySound(this, CreateSndFx2, 1, 0);
                        PlaySound(this, Ball_Boulder.SndFx2, 1, 0);
                        PlaySound(this, Ball_BowlingBall.SndFx2, 1, 0);
                        break;
                    default:
                        PlaySound(this, CreateSndFx3, 1, 0);
                        PlaySound(this, Ball_Boulder.SndFx3, 1, 0);
                        PlaySound(this, Ball_BowlingBall.SndFx3, 1, 0);
                        break;
                }
            }
        }

        public virtual void PrepForSave()
        {

        }

        /// <summary>
        /// Returns null when the body's UserData is not an ItemBase, including when it is null.
        /// </summary>
        public static ItemBase GetItem(Body body)
        {
            if (body.UserData is ItemBase)
            {
                return (ItemBase)body.UserData;
            }
            return null;
        }

        #endregion Physics & Collision Methods

        #region Draw Methods

        /// <summary>
        /// Single-cell shorthand for the overload below.
        /// </summary>
        public void SetAdditionalTexture(Point loc)
        {
            SetAdditionalTexture(loc, new Point(1, 1));
        }

        /// <summary>
        /// Sheet coordinates are in 96-pixel cells: loc (3,2) with size (1,1) gives source
        /// (288,192,96,96). It is drawn only on the sprite-sheet path.
        /// </summary>
        public void SetAdditionalTexture(Point loc, Point size)
        {
            HasAdditionalTexture = true;
            AdnlDestinationRectangle = new Rectangle(0, 0, size.X * 96, size.Y * 96);
            AdnlSourceRectangle = new Rectangle(loc.X * 96, loc.Y * 96, size.X * 96, size.Y * 96);
        }

        public virtual void PreDraw()
        {

        }

        public virtual void PostDraw()
        {

        }

        /// <summary>
        /// Draw order: ease the overlay alpha, heat tint, modify icon when selected, then the main,
        /// additional and overlay frames (or the base texture), animation, and the lock icon.
        /// </summary>
        public override void Draw()
        {
            if (DoDraw)
            {

                // Eases the overlay opacity toward its target on each draw.
                Alpha_Dia = vxMathHelper.Smooth(Alpha_Dia, Alpha_Dia_Req, 4);
                Color color = DisplayColor;

                if (Temperature > 0)
                {
                    // Tint scales with heat: 50 out of 100 lands halfway from DisplayColor to red.
                    color = Color.Lerp(DisplayColor, Color.Red, Temperature / MaxTemperature);
                }

                if (PhysicsBody != null)
                {
                    if (ItemSelectionState == ItemSelectionState.Selected || ItemSelectionState == ItemSelectionState.Rotate)
                    {
                        if (IsLocked)
                        { ModifyTexture = LevelBase.Texture_Item_Locked; }
                        else
                        {
                            if (CurrentLevel.SelectionMode == SelectionMode.Pan)
                            { ModifyTexture = LevelBase.Texture_Item_Pan; }
                            else
                            {
                                ModifyTexture = LevelBase.Texture_Item_Rotation;
                            }
                        }

                        // The icon is drawn at the item's position and rotated with the body
                        // around its own centre.
                        ModifyTextureBounds.Location = Position.ToPoint();

                        if (ModifyTexture != null)
                        {
                            Engine.SpriteBatch.Draw(ModifyTexture, ModifyTextureBounds, null, Color.White, PhysicsBody.Rotation, ModifyTextureOrigin, SpriteEffect, LayerDepth);
                        }
                    }
                }

                if (CanUseSpriteSheet)
                {
                    // Destination positions are refreshed each frame from Position because
                    // DrawShadows moves MainDestinationRectangle.
                    MainDestinationRectangle.Location = Position.ToPoint();
                    DiaDestinationRectangle.Location = MainDestinationRectangle.Location;

                    // Shows the "on" frame only when the item is on and has one. This path reads
                    // PhysicsBody.Rotation directly, so sprite-sheet items need a body.
                    Engine.SpriteBatch.Draw(MainSpriteSheet, MainDestinationRectangle, IsOn && HasOnTexture == true ? OnSourceRectangle : MainSourceRectangle, color* Alpha, PhysicsBody.Rotation, TextureSpriteOrigin, SpriteEffect, LayerDepth);

                    if (HasAdditionalTexture)
                    {
                        AdnlDestinationRectangle.Location = MainDestinationRectangle.Location;
                        // The additional texture fades in with Alpha_Alt and shares the main
                        // frame's origin and rotation.
                        Engine.SpriteBatch.Draw(MainSpriteSheet, AdnlDestinationRectangle, AdnlSourceRectangle, color * Alpha_Alt, PhysicsBody.Rotation, TextureSpriteOrigin, SpriteEffect, LayerDepth);
                    }

                    Engine.SpriteBatch.Draw(MainSpriteSheet, DiaDestinationRectangle, DiaSourceRectangle, Color.White * Alpha_Dia, PhysicsBody.Rotation, TextureSpriteOrigin, SpriteEffect, LayerDepth);
                }
                else
                {
                    // Fallback for types without sprite-sheet data; the overlay texture is drawn
                    // only when present and the item has a body.
                    base.Draw();
                    if (PhysicsBody != null && Texture_Dia != null)
                    {
                        Engine.SpriteBatch.Draw(Texture_Dia, Position, null, Color.White * Alpha_Dia, Rotation, Origin_Dia, 1, SpriteEffect, LayerDepth);
                    }
                }

                DrawAnimation();

                if (IsLocked)
                {
                    // The lock icon follows the item and fades with the same opacity as the
                    // overlay.
                    LockDestinationRectangle.Location = Position.ToPoint();
                    Engine.SpriteBatch.Draw(MainSpriteSheet, LockDestinationRectangle, LockSourceRectangle, Color.White * Alpha_Dia, PhysicsBody.Rotation, TextureSpriteOrigin, SpriteEffect, LayerDepth);
                }
            }
        }

        /// <summary>
        /// Draws a 45 percent black copy of the sprite offset by (5,7) display units, only for
        /// visible items with a body and shadows enabled.
        /// </summary>
        public virtual void DrawShadows()
        {
            if (PhysicsBody != null && DoShadows && DoDraw)
            {

                ShadowPosition = ConvertUnits.ToDisplayUnits(PhysicsBody.Position) + new Vector2(5, 7);

                if (CanUseSpriteSheet)
                {
                    // Reuses MainDestinationRectangle; Draw resets its location before using it.
                    MainDestinationRectangle.Location = ShadowPosition.ToPoint();
                    Engine.SpriteBatch.Draw(MainSpriteSheet, MainDestinationRectangle, MainSourceRectangle, Color.Black * 0.45f, PhysicsBody.Rotation, TextureSpriteOrigin, SpriteEffect, LayerDepth);
                }
                else
                {
                    if (Texture != null)
                    {
                        // The fallback shadow uses the texture's full size, centred like the
                        // sprite.
                        Engine.SpriteBatch.Draw(Texture, new Rectangle((int)ShadowPosition.X, (int)ShadowPosition.Y, Texture.Width, Texture.Height), null, Color.Black * 0.45f, PhysicsBody.Rotation, new Vector2(Texture.Width / 2, Texture.Height / 2), SpriteEffect, LayerDepth);
                    }
                }
            }
        }

        #endregion
    }
}
