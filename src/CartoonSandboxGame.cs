/*
 * Sets up the sandbox game on top of vxGame. It builds and loads the player profile, registers
 * three level debug commands, picks the first screens, installs the GUI theme art and sounds, and
 * fills many static texture and sound fields on item, level and dialog types. Those statics are
 * written once here and read by whichever item or screen draws or plays them, so they hold null
 * until the matching loading code has run. LoadGlobalContent also records each item type's
 * sprite-sheet block and span through AddItemTextureLocation, starts looping music, and sets
 * timing, vsync and cursor options. Each stage writes the loading screen's progress value: 20 in
 * LoadGUITheme, then 40, 45 and 80 in LoadGlobalContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Core.Debug;
using System.Reflection;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.App.CartoonPhysics.GUI.Controls;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// Overrides the vxGame hooks for content loading, the GUI theme, the entry screens and the
    /// settings menu. Apart from the profile field, the constructor and the private helper at the
    /// end, every member here is an override.
    /// </summary>
    public class CartoonSandboxGame : vxGame
    {
        /// <summary>
        /// Player profile for this game. It stays null until LoadContent creates it, and the lvlref
        /// command reads its LevelCount each time that command runs.
        /// </summary>
        public CrtnProfile CrtnProfile;

        public CartoonSandboxGame() : base("The Chaotic Workshop",
            Assembly.GetExecutingAssembly().GetName().Version.ToString(), 1) { }

        protected override void  LoadContent()
        {
            // The profile is created and loaded before base.LoadContent runs. Any code reached
            // from that base call therefore already finds a loaded profile, and so do the command
            // handlers registered below.
            CrtnProfile = new CrtnProfile(Engine);
            CrtnProfile.Load();

            base.LoadContent();

            // Registers console commands on the engine's debug UI. Each handler receives the echo
            // host, the command name and the argument list, and its body runs only when the
            // command is typed, not at registration.
            Engine.DebugSystem.DebugCommandUI.RegisterCommand("lvlref",
                "Loads all Levels in Sequential Order generating 'Success' and 'Start' screenshots. Call as lvlref 'start' 'end'. Default is 1 & 10.",
                (host, command, args) =>
                {
                    host.Echo("");
                    host.Echo("Level Data Generator");
                    host.Echo("======================================");

                    // The range defaults to 1 through the profile's LevelCount. That count is read
                    // when the command runs, not when it is registered, so it reflects the
                    // profile's state at that moment.
                    int start = 1;
                    int end = CrtnProfile.LevelCount;
                    
                    // Exactly two arguments replace both bounds; with zero, one, or three or more
                    // arguments both defaults stay. int.Parse throws FormatException on
                    // non-numeric text and OverflowException outside the Int32 range, and nothing
                    // here checks that start is not above end. Example: "lvlref 3 7" gives start 3
                    // and end 7, and the echo reads "Running on Level '3' to '7'".
                    if (args.Count == 2)
                    {
                        start = int.Parse(args[0]);
                        end = int.Parse(args[1]);
                    }

                    host.Echo(string.Format("Running on Level '{0}' to '{1}'", start, end));

                    // The range and a true flag are handed to a new LevelContentGen, which is
                    // shown through the async loading screen for player one. Going through each
                    // level and producing its screenshots is left entirely to that screen.
                    Weldebex.Lib.Vrtc.Screens.Async.vxLoadingScreen.Load(Engine, true, PlayerIndex.One, new LevelContentGen(start, end, true));
                });

            // Both lvldump and lvlpack cast the engine's current 2D scene to LevelBase, so they
            // need a level to be open. Any other scene type throws InvalidCastException. A null
            // scene casts to null and then throws NullReferenceException on the method call.
            Engine.DebugSystem.DebugCommandUI.RegisterCommand("lvldump",
                "Dumps the current file into the 'dump' directory.",
                (host, command, args) =>
                {
                    ((LevelBase)Engine.Current2DSceneBase).DumpFile();
                });

            // This command has the same scene requirement as lvldump. All of the packing work is
            // left to LevelBase.PackFile.
            Engine.DebugSystem.DebugCommandUI.RegisterCommand("lvlpack",
                "Packs the current files from the 'dump' directory into an sbx file.",
                (host, command, args) =>
                {
                    ((LevelBase)Engine.Current2DSceneBase).PackFile();
                });
        }
        /// <summary>
        /// Starts the game by showing the asset-loading screen with new LevelStart and
        /// MainvxMenuBaseScreen instances. No player index is given, so null is passed.
        /// vxLoadAssetsScreen decides when and in what order those screens appear.
        /// </summary>
        public override void MainEntryPoint()
        {
            Weldebex.Lib.Vrtc.Screens.Async.vxLoadAssetsScreen.Load(Engine, true, null, 
                new LevelStart(),
                new MainvxMenuBaseScreen()
                );
        }


        /// <summary>
        /// Builds the GUI look in this order: game colours, theme assets from the Gui/ prefix,
        /// custom art providers, menu sounds, and one shared background texture.
        /// </summary>
        public override void LoadGUITheme()
        {
            // GameColours is initialised before anything else in this method, ahead of the art
            // providers constructed below.
            GameColours.Initialise();

            // Reports 20 percent on the loading screen's progress value.
            Engine.GUITheme.vxLoadingScreen.PercentageComplete = 20f;
            
            // Loads the theme's assets from content paths under the Gui/ prefix.
            Engine.GUITheme.LoadTheme("Gui/");

            //GUI Init
            Engine.GUITheme.ArtProviderForButtons = new ButtonArtProvider(Engine);
            // Each provider is built with the engine and assigned to the theme slot for one
            // control kind: buttons, menu screens, menu items, message boxes, sliders, dialogs,
            // file dialog items, textboxes and scroll panels. All of these assignments come after
            // LoadTheme has run.
            Engine.GUITheme.ArtProviderForMenuScreen = new MenuArtProvider(Engine);
            Engine.GUITheme.ArtProviderForMenuScreenItems = new MenuItemArtProvider(Engine);
            Engine.GUITheme.ArtProviderForMessageBoxes = new MsgBoxArtProvider(Engine);
            Engine.GUITheme.ArtProviderForSlider = new SliderArtProvider(Engine);
            Engine.GUITheme.ArtProviderForDialogs = new DialogArtProvider(Engine);
            Engine.GUITheme.ArtProviderForFileDialogItem = new FileDialoglItemArtProvider(Engine);
            Engine.GUITheme.ArtProviderForTextboxes = new TextboxArtProvider(Engine);
            Engine.GUITheme.ArtProviderForScrollPanel = new ScrollPanelArtProvider(Engine);

            // The menu confirm and hover sounds are loaded through this game's Content manager and
            // stored on the theme.
            Engine.GUITheme.SE_Menu_Confirm = Content.Load<SoundEffect>("SndFx/menu/btn_click/btn_click");
            Engine.GUITheme.SE_Menu_Hover = Content.Load<SoundEffect>("SndFx/menu/btn_hvr/btn_hvr");

            // A static on EightBitSplitterBlocker is pointed at the theme's normal menu background
            // texture. This one is loaded through Engine.Game.Content rather than this.Content.
            EightBitSplitterBlocker.WoodenBackground = Engine.Game.Content.Load<Texture2D>("Gui/vxGUITheme/vxMenuScreen/Bckgrnd_Nrml");
        }

        /// <summary>
        /// Loads all shared game content into static fields and registers the sprite-sheet entries.
        /// It then starts the music and applies the display, menu and cursor settings.
        /// </summary>
        public override void LoadGlobalContent()
        {
            // The local variable holds the same ContentManager as this.Content, and every
            // Content.Load below goes through it. An XNA ContentManager caches assets by name, so
            // loading a name a second time returns the instance it already has.
            ContentManager Content = this.Content;
            // The content flag is set to true at the very start of this method, before any asset
            // below has been loaded.
            Engine.HasContentBeenLoaded = true;

            Engine.GUITheme.vxLoadingScreen.PercentageComplete = 40f;

            // The base class's global content loads between the 40 and 45 percent marks.
            base.LoadGlobalContent();
            Engine.GUITheme.vxLoadingScreen.PercentageComplete += 5f;

            //Console Output
            vxConsole.WriteLine("     Loading Fonts...");
            
            //Populate Fonts
            Engine.GUITheme.Font = Content.Load<SpriteFont>("Fonts/Hud");

            // The texture section assigns statics. Each value is shared by every instance of its
            // owning type and stays null until its line here has run.
            vxConsole.WriteLine("     Loading Textures...");

            // These are ItemBase statics: the main sprite sheet here, and further down the
            // property, lock and shock textures and the shared item sounds.
            ItemBase.MainSpriteSheet = Content.Load<Texture2D>("Items/SpriteSheet/SpriteSheet");
            LevelBase.Texture_Base_LevelBackground = Content.Load<Texture2D>("Items/Dia/DiaBackgroud");

            LevelBase.Texture_Item_Pan = Content.Load<Texture2D>("Textures/buttons/pan");
            LevelBase.Texture_Item_Rotation = Content.Load<Texture2D>("Textures/buttons/rotate");
            LevelBase.Texture_Item_Locked = Content.Load<Texture2D>("Textures/buttons/mvmnt_locked");
            
            LevelBase.ButtonBlank = Content.Load<Texture2D>("Textures/Editor/tlbr/blank");
            LevelBase.ButtonBlank_Hover = Content.Load<Texture2D>("Textures/Editor/tlbr/blank_hover");

            LevelCriteriaEntity.Texture_GUI_NewCriteria = Content.Load<Texture2D>("Gui/Misc/NewCrit/NewCrit");
            LevelCriteriaEntity.Texture_GUI_NewCriteria_Hover = Content.Load<Texture2D>("Gui/Misc/NewCrit/NewCrit_Hover");

            LevelCriteriaEntity.Texture_CriteriaArrow_Dwn = Content.Load<Texture2D>("Textures/Editor/criteria_arrow");

            ItemBase.PosPropertyTexture = Content.Load<Texture2D>("Textures/Editor/properties/pos/pos");
            ItemBase.RotPropertyTexture = Content.Load<Texture2D>("Textures/Editor/properties/rot/rot");
            LevelCriteriaEntity.AddCriteriaPropertyTexture = Content.Load<Texture2D>("Textures/Editor/properties/add/add");
            LevelCriteriaEntity.AddCriteriaPropertyTexture_Hover = Content.Load<Texture2D>("Textures/Editor/properties/add/add_hover");

            //Dialog items
            FailureDialog.Texture = Content.Load<Texture2D>("Textures/failure_screen/failure_screen");

            SuccessDialog.TimeTexture = Content.Load<Texture2D>("Textures/dialog_finish/stime/image");
            SuccessDialog.ItemsTexture = Content.Load<Texture2D>("Textures/dialog_finish/sitems/image");
            SuccessDialog.HintTexture = Content.Load<Texture2D>("Textures/dialog_finish/shint/image");
            LevelBase.Texture_btn_X = Content.Load<Texture2D>("Textures/buttons/btn_X");
            LevelBase.Texture_btn_X_hover = Content.Load<Texture2D>("Textures/buttons/btn_X_hover");
            
            LevelBase.Texture_btn_arrow_back = Content.Load<Texture2D>("Textures/buttons/btn_arrow_back");
            LevelBase.Texture_btn_arrow_fwd = Content.Load<Texture2D>("Textures/buttons/btn_arrow_fwd");

            // The increment control reuses the level's back and forward arrow textures for both
            // its normal and hover states, so its arrows do not change when hovered. Its button
            // square size is fixed at 64.
            vxIncrementControl.LeftArrow = LevelBase.Texture_btn_arrow_back;
            vxIncrementControl.LeftArrowHover = LevelBase.Texture_btn_arrow_back;
            vxIncrementControl.RightArrow = LevelBase.Texture_btn_arrow_fwd;
            vxIncrementControl.RightArrowHover = LevelBase.Texture_btn_arrow_fwd;
            vxIncrementControl.ButtonSqaureSize = 64;

            // The scroll bar's normal colour is White. In XNA sprite tinting, white leaves the
            // texture's own colours unchanged.
            vxScrollBar.Texture = Content.Load<Texture2D>("Gui/ScrollBar/texture");
            vxScrollBar.NormalColor = Color.White;

            //DialogFinish
            LevelBase.Texture_lvl_slct_bckgrnd = Content.Load<Texture2D>("Textures/lvl_slct_bckgrnd/lvl_slct_bckgrnd");
            // Level-select button states: base, hover and locked, plus one texture each for one,
            // two and three stars.
            LevelBase.Texture_lvl_slct_btn_base = Content.Load<Texture2D>("Textures/lvl_slct_btn/lvl_slct_btn_base");
            LevelBase.Texture_lvl_slct_btn_base_hover = Content.Load<Texture2D>("Textures/lvl_slct_btn/lvl_slct_btn_base_hover");
            LevelBase.Texture_lvl_slct_btn_locked = Content.Load<Texture2D>("Textures/lvl_slct_btn/lvl_slct_btn_locked");
            LevelBase.Texture_lvl_slct_btn_star_1 = Content.Load<Texture2D>("Textures/lvl_slct_btn/lvl_slct_btn_star_1");
            LevelBase.Texture_lvl_slct_btn_star_2 = Content.Load<Texture2D>("Textures/lvl_slct_btn/lvl_slct_btn_star_2");
            LevelBase.Texture_lvl_slct_btn_star_3 = Content.Load<Texture2D>("Textures/lvl_slct_btn/lvl_slct_btn_star_3");

            // Filled and empty star textures, stored as a pair on LevelBase.
            LevelBase.Texture_btn_star = Content.Load<Texture2D>("Textures/dialog_finish/stars/stars");
            LevelBase.Texture_btn_star_empty = Content.Load<Texture2D>("Textures/dialog_finish/stars/stars_empty");

            LevelBase.Texture_btn_redo = Content.Load<Texture2D>("Textures/dialog_finish/redo/redo");
            LevelBase.Texture_btn_redo_hover = Content.Load<Texture2D>("Textures/dialog_finish/redo/redo_hover");

            LevelBase.Texture_btn_next = Content.Load<Texture2D>("Textures/dialog_finish/next/next");
            LevelBase.Texture_btn_next_hover = Content.Load<Texture2D>("Textures/dialog_finish/next/next_hover");

            //Editor Buttons
            LevelCriteriaEntity.Texture_Editor_Criteria_Pass = Content.Load<Texture2D>("Textures/Editor/editor_criteria_pass");

            //This texture reflect editor_Font_Selected_Border,
            //editor_criteria_pass_hover and  editor_Font_Selected_Border
            LevelBase.Texture_Editor_SelectorBoxes = Content.Load<Texture2D>("Textures/Editor/editor_criteria_pass_hover");

            //Editor Gun Slider
            LevelBase.Texture_Editor_ItmCntAllwd_Add = Content.Load<Texture2D>("Textures/Editor/btn/alwd/ItmCntAllwd_Add");
            // The add and minus buttons for the allowed item count each have a hover variant,
            // loaded next to it.
            LevelBase.Texture_Editor_ItmCntAllwd_Add_hover = Content.Load<Texture2D>("Textures/Editor/btn/alwd/ItmCntAllwd_Add_hover");

            LevelBase.Texture_Editor_ItmCntAllwd_Min = Content.Load<Texture2D>("Textures/Editor/btn/alwd/ItmCntAllwd_Min");
            LevelBase.Texture_Editor_ItmCntAllwd_Min_hover = Content.Load<Texture2D>("Textures/Editor/btn/alwd/ItmCntAllwd_Min_hover");

            LevelBase.Texture_Editor_Pan = Content.Load<Texture2D>("Textures/Editor/tlbr/items/editor_pan");
            LevelBase.Texture_Editor_Pan_hover = Content.Load<Texture2D>("Textures/Editor/tlbr/items/editor_pan_hover");

            LevelBase.Texture_Editor_Rot = Content.Load<Texture2D>("Textures/Editor/tlbr/items/editor_rotate");
            LevelBase.Texture_Editor_Rot_hover = Content.Load<Texture2D>("Textures/Editor/tlbr/items/editor_rotate_hover");

            LevelBase.Texture_SndbxCntr = Content.Load<Texture2D>("Textures/Editor/btn/sndbxbtn/editor_sndbxbtn");
            LevelBase.Texture_SndbxCntr_hover = Content.Load<Texture2D>("Textures/Editor/btn/sndbxbtn/editor_sndbxbtn_hover");

            ItemBase.LockTexture = Content.Load<Texture2D>("Textures/buttons/lock/lock");
            ItemBase.ShockTexture = Content.Load<Texture2D>("Particles/shock/shock");

            //Load all the avliable textures for the success condition
            LevelCriteriaSuccessEntity.Textures.LoadTexture(Engine, "Textures/Editor/criteria/editor_criteria_pass");
            // Success criteria get a Textures collection plus a separate texture for the met
            // state. The failure criteria below get only a Textures collection.
            LevelCriteriaSuccessEntity.CriteriaMetTexture = Content.Load<Texture2D>("Textures/Editor/criteria/editor_criteria_pass_success");

            //Load all the avliable textures for failure
            LevelCriteriaFailureEntity.Textures.LoadTexture(Engine, "Textures/Editor/criteria/editor_criteria_fail");
            
            //Load all the avliable textures for the balls
            Ball_Boulder.Textures.LoadTexture(Engine, "Items/Balls/boulder/Ball_Boulder");
            // Most item types load through their static Textures collection's LoadTexture, given
            // the engine and a content path without an extension. Types with extra states, such as
            // the sumo ball, charred or broken crates and animated items, also get single textures
            // loaded straight from Content.
            Ball_Wrckngbll.Textures.LoadTexture(Engine, "Items/Balls/wrckngbll/wrckngbll");
            // The sumo ball gets no Textures collection call; its main, physics-body and icon
            // textures are three separate fields.
            Ball_Sumo.Texture_Ball_Sumo = Content.Load<Texture2D>("Items/Balls/sumo/sumo");
            Ball_Sumo.Texture_Ball_Sumo_PhysBody = Content.Load<Texture2D>("Items/Balls/sumo/sumo_base");
            Ball_Sumo.Texture_Ball_Sumo_Icon = Content.Load<Texture2D>("Items/Balls/sumo/sumo_Icon");
            Ball_BowlingBall.Textures.LoadTexture(Engine, "Items/Balls/bowling/Ball_Bowling");
            Ball_TennisBall.Textures.LoadTexture(Engine, "Items/Balls/tennis/Ball_Tennis");
            Ball_Baseball.Textures.LoadTexture(Engine, "Items/Balls/baseball/Ball_Baseball");
            Ball_Orange.Textures.LoadTexture(Engine, "Items/Balls/orng/orng");
            Ball_Watermelon.Textures.LoadTexture(Engine, "Items/Balls/wtrmln/wtrmln");
            Ball_LilPiggy.Textures.LoadTexture(Engine, "Items/Prjtlis/PigCannon/lil_pig");
            
            //Load all the avliable textures for the blowers
            Blower_Fan.Textures.LoadTexture(Engine, "Items/Blwrs/Fan/Fan");
            // The fan's animation sprite is a separate texture, loaded next to its Textures
            // collection.
            Blower_Fan.BlowerAnimationSprite = Content.Load<Texture2D>("Items/Blwrs/Fan/Fan_Anim"); 
            Blower_Leaf.Textures.LoadTexture(Engine, "Items/Blwrs/lfblwr/lfblwr");

            //Load all the avliable textures for the crates
            Crate_Wooden.Textures.LoadTexture(Engine, "Items/Crate/wdn/Crate_Wooden");
            Crate_Wooden.CharredTexture = Content.Load<Texture2D>("Items/Crate/wdn/Crate_Wooden_Charred");
            Crate_Wooden_Broken.BrokenTexture = Content.Load<Texture2D>("Items/Crate/wdn/Crate_Wooden_Broken");
            Crate_Metal.Textures.LoadTexture(Engine, "Items/Crate/mtl/crate_metal");
            Crate_Cncrt.Textures.LoadTexture(Engine, "Items/Crate/cncrt/Crate_Cncrt");
            Crate_Chkn.Textures.LoadTexture(Engine, "Items/Crate/chckn/Crate_Chckn");
            Crate_Chkn.CharredTexture = Content.Load<Texture2D>("Items/Crate/chckn/Crate_Chckn_Charred");
            Crate_Chkn_Broken.BrokenTexture = Content.Load<Texture2D>("Items/Crate/chckn/Crate_Chckn_Broken");
            Crate_Chkn_Roast.BrokenTexture = Content.Load<Texture2D>("Items/Crate/chckn/Crate_Chckn_Roast");
            Crate_Dynmt.Textures.LoadTexture(Engine, "Items/Crate/dynmt/Crate_Dynmt");
            Crate_Nitro.Textures.LoadTexture(Engine, "Items/Crate/nitro/Crate_Nitro");
            
            //Load all the avliable textures for the Misc Entites
            Misc_ConveyorBelt.Textures.LoadTexture(Engine, "Items/CnvyrBlt/CnvyrBlt128");
            // The conveyor belt gets an animated background texture and an animation strip in
            // addition to its Textures collection.
            Misc_ConveyorBelt.AnimatedBackground = Content.Load<Texture2D>("Items/CnvyrBlt/CnvyrBlt128_Body_AniBack");
            Misc_ConveyorBelt.Animation = Content.Load<Texture2D>("Items/CnvyrBlt/CnvyrBlt128_Anm");
            
            //Load all the avliable textures for the constructions
            Cnstrctn_Plank_Wood64.Textures.LoadTexture(Engine, "Items/Cnstrctn/Plank/Wood64/Cnstrctn_Plank_Wood");
            // The 64, 96 and 128 wood planks share the file name Cnstrctn_Plank_Wood but sit in
            // separate folders, so each type loads its own asset.
            Cnstrctn_Plank_Wood96.Textures.LoadTexture(Engine, "Items/Cnstrctn/Plank/Wood96/Cnstrctn_Plank_Wood");
            Cnstrctn_Plank_Wood128.Textures.LoadTexture(Engine, "Items/Cnstrctn/Plank/Wood128/Cnstrctn_Plank_Wood");
            Cnstrctn_Truss.Textures.LoadTexture(Engine, "Items/Cnstrctn/Truss/Cnstrctn_Truss");
            Cnstrctn_Bamboo.Textures.LoadTexture(Engine, "Items/Cnstrctn/Plank/Bamboo/image");
            Cnstrctn_TrapDoor.Textures.LoadTexture(Engine, "Items/Cnstrctn/trpdr/image");
            // The trap door's door has a main texture and a diagram texture.
            Cnstrctn_TrapDoor_Door.TextureMain = Content.Load<Texture2D>("Items/Cnstrctn/trpdr/door");
            Cnstrctn_TrapDoor_Door.TextureDia = Content.Load<Texture2D>("Items/Cnstrctn/trpdr/door_Dia"); 
            Cnstrctn_Duct_Striaght.Textures.LoadTexture(Engine, "Items/Ducts/Duct_Straight");
            Cnstrctn_Duct_90.Textures.LoadTexture(Engine, "Items/Ducts/Duct_Corner_90");
            Cnstrctn_BrickWall.Textures.LoadTexture(Engine, "Items/Cnstrctn/brcks/brcks");
            Cnstrctn_Stlpltfrm_0.Textures.LoadTexture(Engine, "Items/Cnstrctn/Stlpltfrm0/Pltfrm0Deg");
            Cnstrctn_Stlpltfrm_45.Textures.LoadTexture(Engine, "Items/Cnstrctn/Stlpltfrm45/Ramp45Deg");
            // The three wooden platform pieces are statics on Cnstrctn_Wdnpltfrm_0_Base. They are
            // loaded once here and not per platform size.
            Cnstrctn_Wdnpltfrm_0_Base.Pc1 = Content.Load<Texture2D>("Items/Cnstrctn/wdpltfrm0/pc1");
            Cnstrctn_Wdnpltfrm_0_Base.Pc2 = Content.Load<Texture2D>("Items/Cnstrctn/wdpltfrm0/pc2");
            Cnstrctn_Wdnpltfrm_0_Base.Pc3 = Content.Load<Texture2D>("Items/Cnstrctn/wdpltfrm0/pc3");
            Cnstrctn_Wdnpltfrm_0.Textures.LoadTexture(Engine, "Items/Cnstrctn/wdpltfrm0/wdplnk");
            Cnstrctn_Wdnpltfrm_0.CharredTexture = Content.Load<Texture2D>("Items/Cnstrctn/wdpltfrm0/wdplnk_Charred");
            //128
            Cnstrctn_Wdnpltfrm_0_128.Textures.LoadTexture(Engine, "Items/Cnstrctn/wdpltfrm0_128/wdplnk");
            // Each wooden platform size (the base one, 128, 192 and 45) gets its own charred
            // texture, loaded from its own folder.
            Cnstrctn_Wdnpltfrm_0_128.CharredTexture = Content.Load<Texture2D>("Items/Cnstrctn/wdpltfrm0_128/wdplnk_Charred");
            //192
            Cnstrctn_Wdnpltfrm_0_192.Textures.LoadTexture(Engine, "Items/Cnstrctn/wdpltfrm0_192/wdplnk");
            Cnstrctn_Wdnpltfrm_0_192.CharredTexture = Content.Load<Texture2D>("Items/Cnstrctn/wdpltfrm0_192/wdplnk_Charred");
            //45
            Cnstrctn_Wdnpltfrm_45.Textures.LoadTexture(Engine, "Items/Cnstrctn/wdpltfrm45/wdplnk45");
            Cnstrctn_Wdnpltfrm_45.CharredTexture = Content.Load<Texture2D>("Items/Cnstrctn/wdpltfrm45/wdplnk45_Charred");

            //Load all the avliable textures for the exp
            Exp_Dynamite.Textures.LoadTexture(Engine, "Items/exp/dynmt/dynmt");
            // The dynamite wick has a normal texture and a diagram texture, both separate from the
            // stick's Textures collection.
            Exp_Dynamite.WickTexture = Content.Load<Texture2D>("Items/exp/dynmt/dynmt_Wick");
            Exp_Dynamite.WickDiaTexture = Content.Load<Texture2D>("Items/exp/dynmt/dynmt_Wick_Dia");
            Exp_ProximityMines.Textures.LoadTexture(Engine, "Items/exp/mn_pxmt/mn_pxmt");
            Exp_ProximityMines.Texture_Glow = Content.Load<Texture2D>("Items/exp/mn_pxmt/mn_pxmt_Glow");
            Exp_RedBarrel.Textures.LoadTexture(Engine, "Items/exp/rdBrls/rdBrls");
            Exp_WoodenBarrel.Textures.LoadTexture(Engine, "Items/exp/wdnBrls/image");

            // The scorch texture is a static on ExplosiveItemBase, so one instance is used by
            // every type that reads it from there.
            ExplosiveItemBase.ScorchTexture = Content.Load<Texture2D>("Items/exp/scorch/scorch");

            //Load all the avliable textures for the fire
            Fire_CampFire.Textures.LoadTexture(Engine, "Items/Fire/CmpFr/CampFire");
            // The campfire and the candle each get an animation sprite as well as their Textures
            // collection.
            Fire_CampFire.AnimationSprite = Content.Load<Texture2D>("Items/Fire/CmpFr/CampFire_Animation");
            Fire_Candle.Textures.LoadTexture(Engine, "Items/Fire/Cndl/Cndl");
            Fire_Candle.AnimationSprite = Content.Load<Texture2D>("Items/Fire/Cndl/Cndl_Animation");

            //Load all the avliable textures for the Electrical
            Elctrcl_Battery.Textures.LoadTexture(Engine, "Items/Elctrcl/Battery/Elctrcl_Battery");
            Elctrcl_Motor.Textures.LoadTexture(Engine, "Items/Elctrcl/Motor/Motor");
            Elctrcl_Switch.Textures.LoadTexture(Engine, "Items/Elctrcl/switch/switch");
            // The switch, the electromagnet and the wall switch each add a TextureOn field for
            // their on state.
            Elctrcl_Switch.TextureOn = Content.Load<Texture2D>("Items/Elctrcl/switch/switch_on");
            Elctrcl_ElctroMagnet.Textures.LoadTexture(Engine, "Items/Elctrcl/elctromgnt/elctromgnt");
            Elctrcl_ElctroMagnet.TextureOn = Content.Load<Texture2D>("Items/Elctrcl/elctromgnt/elctromgnt_on");
            Elctrcl_WallSwitch.Textures.LoadTexture(Engine, "Items/Elctrcl/switch_wall/switch_wall");
            Elctrcl_WallSwitch.TextureOn = Content.Load<Texture2D>("Items/Elctrcl/switch_wall/switch_wall_on");
            Elctrcl_PushButton.Textures.LoadTexture(Engine, "Items/Elctrcl/rdbtn/rdbtn");

            //Load all the avliable textures for the Joints
            Joints_Rope.Textures.LoadTexture(Engine, "Items/jnts/rope/rope");
            // Joint_Cnctr takes a single lower-case texture field, set directly from Content.
            Joint_Cnctr.texture = Content.Load<Texture2D>("Items/jnts/jnt_cnctr/jnt_cnctr");
            Joints_WrmHle.Textures.LoadTexture(Engine, "Items/jnts/wrmhl/wrmhl");
            Joints_ElectCnctn.Textures.LoadTexture(Engine, "Items/jnts/cnctn/cnctn_btn");
            // The electrical connection keeps its cable texture apart from its button textures.
            Joints_ElectCnctn.CableTexture = Content.Load<Texture2D>("Items/jnts/cnctn/image_cable");
            Joints_Pulley.Textures.LoadTexture(Engine, "Items/jnts/pulley/pulley");
            Joints_Mount.Textures.LoadTexture(Engine, "Items/jnts/mount/image");
            Joints_Mount.BeamTexture = Content.Load<Texture2D>("Items/jnts/mount/image_beam");
            Joints_Mount.MountTexture = Content.Load<Texture2D>("Items/jnts/mount/image_mount");

            //Load all the avliable textures for the Misc
            Misc_RubberDuck.Textures.LoadTexture(Engine, "Items/Misc/rbrDucky/rubber_ducky");
            Misc_Balloon.Textures.LoadTexture(Engine, "Items/Misc/bln/balloon");
            // The popped balloon is a separate static texture.
            Misc_Balloon.BalloonPoppedTexture = Content.Load<Texture2D>("Items/Misc/bln/balloon_popped");
            Misc_Magnet.Textures.LoadTexture(Engine, "Items/Misc/mgnt/mgnt");
            Misc_Anvil.Textures.LoadTexture(Engine, "Items/Misc/anvl/image");
            Misc_Hydrant.Textures.LoadTexture(Engine, "Items/Misc/hydrant/image");
            Misc_Cactus.Textures.LoadTexture(Engine, "Items/Misc/cactus/image");
            Misc_Cactus.PhysTexture = Content.Load<Texture2D>("Items/Misc/cactus/phys");
            // Toast is a single texture. The toaster loads its up and on textures separately from
            // its Textures collection.
            Misc_Toast.Textures_Main = Content.Load<Texture2D>("Items/Misc/tstr/tst");
            Misc_Toaster.Textures.LoadTexture(Engine, "Items/Misc/tstr/tstr");
            Misc_Toaster.TextureUp = Content.Load<Texture2D>("Items/Misc/tstr/tstr_up");
            Misc_Toaster.TextureOn = Content.Load<Texture2D>("Items/Misc/tstr/tstr_on");


            //Load all the avliable textures for the Environment
            Envr_Spikes.Textures.LoadTexture(Engine, "Items/Envr/Spikes/Spikes");
            // The launch pad and its trigger variant each get a base texture and an animation
            // sprite.
            Env_LnchPd.Textures.LoadTexture(Engine, "Items/Cnstrctn/lnchpd/lnchpd");
            Env_LnchPd.AnimationBase = Content.Load<Texture2D>("Items/Cnstrctn/lnchpd/base");
            Env_LnchPd.AnimationSprite = Content.Load<Texture2D>("Items/Cnstrctn/lnchpd/lnchpd_anmtn");
            Env_LnchPd_Trgr.Textures.LoadTexture(Engine, "Items/Cnstrctn/lnchpd_trgr/lnchpd_trgr");
            Env_LnchPd_Trgr.AnimationBase = Content.Load<Texture2D>("Items/Cnstrctn/lnchpd_trgr/base");
            Env_LnchPd_Trgr.AnimationSprite = Content.Load<Texture2D>("Items/Cnstrctn/lnchpd_trgr/lnchpd_trgr_anmtn");
            Env_Sprng.Textures.LoadTexture(Engine, "Items/Misc/sprng/sprng");
            Misc_Domino.Textures.LoadTexture(Engine, "Items/Misc/dmno/domino");
            Misc_KtchnSnk.Textures.LoadTexture(Engine, "Items/Misc/ktchnSnk/ktchnSnk");
            // The seesaw is set up through three plain fields: main, base and icon.
            Misc_TeeTerTotter.Texture_Misc_SeeSaw = Content.Load<Texture2D>("Items/Misc/csw/csw");
            Misc_TeeTerTotter.Texture_Misc_SeeSaw_Base = Content.Load<Texture2D>("Items/Misc/csw/csw_base");
            Misc_TeeTerTotter.Texture_Misc_SeeSaw_Icon = Content.Load<Texture2D>("Items/Misc/csw/csw_Icon");


            //Pinball
            PinBall_Bouncer.Textures.LoadTexture(Engine, "Items/Misc/PnblBncr/bouncer");
            // Both pinball bouncers have a glow texture. The tri-bouncer also has a mirrored
            // texture.
            PinBall_Bouncer.Texture_Glow = Content.Load<Texture2D>("Items/Misc/PnblBncr/bouncer_Alt");

            PinBall_TriBouncer.Textures.LoadTexture(Engine, "Items/Misc/pnblTriBncr/pnblTriBncr");
            PinBall_TriBouncer.Texture_Mirror = Content.Load<Texture2D>("Items/Misc/pnblTriBncr/pnblTriBncr_mirror");
            PinBall_TriBouncer.Texture_Glow = Content.Load<Texture2D>("Items/Misc/pnblTriBncr/pnblTriBncr_Alt");

            // The pulley wheel uses a normal texture and a diagram texture.
            Misc_PulleyWheel.Normal = Content.Load<Texture2D>("Items/Misc/wheel/image");
            Misc_PulleyWheel.Diagram = Content.Load<Texture2D>("Items/Misc/wheel/image_Dia");


            //Load all the avliable textures for the Projectiles
            Prjtl_TnsBllGn.Textures.LoadTexture(Engine, "Items/Prjtlis/TnsBllGn/TnsBllGn");
            // The gun and rocket-punch projectiles each load an animation sprite.
            Prjtl_BRRBRB.Textures.LoadTexture(Engine, "Items/Prjtlis/GtlngGn/GtlngGn");
            Prjtl_BRRBRB.AnimationSprite = Content.Load<Texture2D>("Items/Prjtlis/GtlngGn/GtlngGn_Animation");
            Prjtl_RocketPunch.Textures.LoadTexture(Engine, "Items/Prjtlis/RcktPnch/RcktPnch");
            Prjtl_RocketPunch.AnimationSprite = Content.Load<Texture2D>("Items/Prjtlis/RcktPnch/RcktPnch_Animation");
            Prjtl_FlrGn.Textures.LoadTexture(Engine, "Items/Prjtlis/FlrGn/FlrGn");
            Prjtl_PigCannon.Textures.LoadTexture(Engine, "Items/Prjtlis/PigCannon/PigCannon");
            Prjtl_PigCannon.Empty = Content.Load<Texture2D>("Items/Prjtlis/PigCannon/PigCannon_Empty");
            Prjtl_SpearGun.Textures.LoadTexture(Engine, "Items/Prjtlis/speargun/image");
            // The spear and the plunger are set as single textures on their projectile types,
            // while their launchers use Textures collections.
            Prjtl_Spear.Textures_Main = Content.Load<Texture2D>("Items/Prjtlis/speargun/image_prtcle");
            Prjtl_PlungerCannon.Textures.LoadTexture(Engine, "Items/Prjtlis/plungergun/image");
            Prjtl_Plunger.Textures_Main = Content.Load<Texture2D>("Items/Prjtlis/plungergun/image_prtcl");

            //Load all the avliable textures for the Sci
            Sci_Rocket.Textures.LoadTexture(Engine, "Items/Sci/rocket/image");
            Sci_Rocket.LaunchedTexture = Content.Load<Texture2D>("Items/Sci/rocket/image_Launched");

            // The rocket projectile's texture sits next to the Sci_Rocket item, which has its own
            // launched-state texture.
            Prjtl_Rocket.texture = Content.Load<Texture2D>("Items/Sci/rocket/rocket");
            Sci_Laser.Textures.LoadTexture(Engine, "Items/Sci/laser/laser");
            Sci_Laser.Texture_Glow = Content.Load<Texture2D>("Items/Sci/laser/laser_glow");
            Sci_TrctrBm.Textures.LoadTexture(Engine, "Items/Sci/trctrbm/trctrbm");
            Sci_TrctrBm.AnimationSprite = Content.Load<Texture2D>("Items/Sci/trctrbm/trctrbm_anmtn");
            Sci_BlckHl.Textures.LoadTexture(Engine, "Items/Sci/blckhle/blckhle");
            // The black hole's distortion map is loaded through Engine.Game.Content rather than
            // this method's local Content.
            Sci_BlckHl.DistortionMap = Engine.Game.Content.Load<Texture2D>("Textures/dist/dist");
            
            // The white hole loads from the same folder as the black hole.
            Sci_WhtHl.Textures.LoadTexture(Engine, "Items/Sci/blckhle/whthle");

            Sci_GravityDir.Textures.LoadTexture(Engine, "Items/Sci/gravityDir/image");
            
            // The cart paths use backslash separators; each doubled backslash in these C# literals
            // is one backslash character. The cart fills six fields: body, edge, diagram, icon,
            // wheels and wheel diagram.
            Vehicle_Cart.Texture_Vechicle_Cart = Content.Load<Texture2D>("Items\\Vehicles\\Vehicles_Cart\\Cart");
            Vehicle_Cart.Texture_Vechicle_Cart_verts = Content.Load<Texture2D>("Items\\Vehicles\\Vehicles_Cart\\Cart_Edge");
            Vehicle_Cart.Texture_Vechicle_Cart_Dia = Content.Load<Texture2D>("Items\\Vehicles\\Vehicles_Cart\\Cart_Dia");
            Vehicle_Cart.Texture_Vechicle_Cart_Icon = Content.Load<Texture2D>("Items\\Vehicles\\Vehicles_Cart\\Cart_Icon");
            Vehicle_Cart.Texture_Vechicle_Cart_Wheel = Content.Load<Texture2D>("Items\\Vehicles\\Vehicles_Cart\\Cart_Wheels");
            Vehicle_Cart.Texture_Vechicle_Cart_Wheel_Dia = Content.Load<Texture2D>("Items\\Vehicles\\Vehicles_Cart\\Cart_Wheels_Dia");

            //Particles
            ExplosiveItemBase.ExplosionAnimationSprite = Content.Load<Texture2D>("Particles/exp/exp_dynmt/exp_dynmt");
            // The explosion, fire and fire-destroy animation sprites are statics on
            // ExplosiveItemBase.
            ExplosiveItemBase.FireAnimationSprite = Content.Load<Texture2D>("Particles/fire/fire");
            ExplosiveItemBase.FireDestroyAnimationSprite = Content.Load<Texture2D>("Particles/exp/fire_destroy/fire_destroy");

            Particle_Rocket_Smoke.SmokeTexture = Content.Load<Texture2D>("Particles/Smoke/smoke2");

            Prjtl_FireExtngshr.Icon = Content.Load<Texture2D>("Items/Prjtlis/extngshr/image_Icon");
            // The extinguisher smoke is given the same texture object as the rocket smoke loaded
            // just above, so this line must stay after that load.
            Prjtl_FireExtngshr_Smoke.SmokeTexture = Particle_Rocket_Smoke.SmokeTexture;


            //DialogScreen
            ChapterUnlockedDialog.Texture = Content.Load<Texture2D>("Textures/newchptr_screen/image");
            // The chapter-unlocked dialog gets a main texture and a sunshine background texture.
            ChapterUnlockedDialog.BckgrndSnShne = Content.Load<Texture2D>("Textures/newchptr_screen/image_sunshine");



            vxConsole.WriteLine("     Loading Sound Effects...");

            //Load SFX        
            SuccessDialog.SndFx_Success = Content.Load<SoundEffect>("SndFx/lvl_success/Success");
            // Sound effects follow the same static-field pattern. Several items get numbered
            // variants: SndFx1 to SndFx3, or up to SndFx4 for metal crates, springs and the tennis
            // ball gun.
            ChapterUnlockedDialog.Sndfx = Content.Load<SoundEffect>("SndFx/lvl_newchptr/sndfx");

            FailureDialog.SndFx_Fail = Content.Load<SoundEffect>("SndFx/lvl_failure/lvl_fail");

            ExplosiveItemBase.SndFx_Exp_1 = Content.Load<SoundEffect>("SndFx/explsns/exp1/explode");
            ExplosiveItemBase.SndFx_Exp_2 = Content.Load<SoundEffect>("SndFx/explsns/exp1/explodemini");

            ItemBase.SndFxFireStart = Content.Load<SoundEffect>("SndFx/explsns/fire/sndfx");

            // ItemBase holds three creation sounds, numbered 01 to 03.
            ItemBase.CreateSndFx1 = Content.Load<SoundEffect>("SndFx/entities/create/sndfx-01");
            ItemBase.CreateSndFx2 = Content.Load<SoundEffect>("SndFx/entities/create/sndfx-02");
            ItemBase.CreateSndFx3 = Content.Load<SoundEffect>("SndFx/entities/create/sndfx-03");
            
            Crate_Chkn.SndFx_Chkn_Squak = Content.Load<SoundEffect>("SndFx/entities/chckn/squak/squak");
            Crate_Chkn.SndFx_Chkn_Cluck = Content.Load<SoundEffect>("SndFx/entities/chckn/cluck/cluck");

            PinBall_Bouncer.SndFx_PnBll_Bncr = Content.Load<SoundEffect>("SndFx/entities/pnbll_bncr/pnbll_bncr");

            Misc_RubberDuck.SndFx_RbrDkcy_Sqk1 = Content.Load<SoundEffect>("SndFx/entities/rbbrdcky/squeak1");
            Misc_RubberDuck.SndFx_RbrDkcy_Sqk2 = Content.Load<SoundEffect>("SndFx/entities/rbbrdcky/squeak2");
            Misc_RubberDuck.SndFx_RbrDkcy_Sqk3 = Content.Load<SoundEffect>("SndFx/entities/rbbrdcky/squeak3");
            // The fourth rubber duck slot is filled from the asset named squeak5.
            Misc_RubberDuck.SndFx_RbrDkcy_Sqk4 = Content.Load<SoundEffect>("SndFx/entities/rbbrdcky/squeak5");

            // The folder name "generic hit" contains a space, and the path uses it exactly as
            // written.
            ItemBase.BaseHit = Content.Load<SoundEffect>("SndFx/entities/generic hit/sndfx");

            Ball_BowlingBall.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/ball_bowling/sndfx-01");
            Ball_BowlingBall.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/ball_bowling/sndfx-02");
            Ball_BowlingBall.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/ball_bowling/sndfx-03");

            Ball_Boulder.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/bolder/sndfx-01");
            Ball_Boulder.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/bolder/sndfx-02");
            Ball_Boulder.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/bolder/sndfx-03");

            Elctrcl_Switch.SndFx_On = Content.Load<SoundEffect>("SndFx/entities/switch/on");
            Elctrcl_Switch.SndFx_Off = Content.Load<SoundEffect>("SndFx/entities/switch/off");

            Ball_TennisBall.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/tennis/sndfx-01");
            Ball_TennisBall.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/tennis/sndfx-02");
            Ball_TennisBall.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/tennis/sndfx-03");

            Crate_Wooden.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/crate_wooden/sndfx-01");
            Crate_Wooden.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/crate_wooden/sndfx-02");
            Crate_Wooden.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/crate_wooden/sndfx-03");

            Crate_Metal.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/metal/sndfx-01");
            Crate_Metal.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/metal/sndfx-02");
            Crate_Metal.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/metal/sndfx-03");
            Crate_Metal.SndFx4 = Content.Load<SoundEffect>("SndFx/entities/metal/sndfx-04");

            Env_LnchPd.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/boing/sndfx-01");
            Env_LnchPd.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/boing/sndfx-02");
            Env_LnchPd.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/boing/sndfx-03");

            Env_Sprng.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/spring/sndfx-01");
            Env_Sprng.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/spring/sndfx-02");
            Env_Sprng.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/spring/sndfx-03");
            Env_Sprng.SndFx4 = Content.Load<SoundEffect>("SndFx/entities/spring/sndfx-04");

            Prjtl_TnsBllGn.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/tube/sndfx-01");
            Prjtl_TnsBllGn.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/tube/sndfx-02");
            Prjtl_TnsBllGn.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/tube/sndfx-03");
            Prjtl_TnsBllGn.SndFx4 = Content.Load<SoundEffect>("SndFx/entities/tube/sndfx-04");

            Prjtl_FireExtngshr.Sndfx = Content.Load<SoundEffect>("SndFx/entities/spray/sndfx");

            Sci_Laser.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/laser/sndfx");
            Blower_Fan.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/fan/sndfx");
            Blower_Leaf.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/blower/sndfx");
            Misc_Balloon.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/pop/sndfx");
            Misc_Toaster.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/toaster/sndfx");

            Sci_BlckHl.SndFx1 = Content.Load<SoundEffect>("SndFx/entities/blckhl/SndFx1");
            Sci_BlckHl.SndFx2 = Content.Load<SoundEffect>("SndFx/entities/blckhl/SndFx2");
            Sci_BlckHl.SndFx3 = Content.Load<SoundEffect>("SndFx/entities/blckhl/SndFx3");


            // Registers each item type's sprite-sheet placement: the first Point is passed as
            // Location and the second as SizeInBlocks. Most items take a single (1, 1) block.
            // Larger ones span more, for example Exp_Particle_Blast at (10, 11) with (2, 2). Every
            // Y value used in these entries is odd, from 1 to 13.
            AddItemTextureLocation(ItemTypes.Ball_Baseball, new Point(1, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_Boulder, new Point(2, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_BowlingBall, new Point(3, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_LilPiggy, new Point(4, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_Orange, new Point(5, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_Sumo, new Point(6, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_TennisBall, new Point(7, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_Watermelon, new Point(8, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Ball_Wrckngbll, new Point(9, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Blower_Fan, new Point(10, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Blower_Leaf, new Point(11, 1), new Point(1, 1));
            // The entries are not in sheet order: Bamboo, at X 14 and Y 11 with a (1, 2) span, is
            // listed among items on row 1.
            AddItemTextureLocation(ItemTypes.Cnstrctn_Bamboo, new Point(14, 11), new Point(1, 2));
            AddItemTextureLocation(ItemTypes.Cnstrctn_BrickWall, new Point(12, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Duct_90, new Point(13, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Duct_Striaght, new Point(14, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Plank_Wood128, new Point(13, 11), new Point(1, 2));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Plank_Wood96, new Point(12, 11), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Plank_Wood64, new Point(12, 13), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Stlpltfrm_0, new Point(1, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Stlpltfrm_45, new Point(2, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Wdnpltfrm_0, new Point(3, 3), new Point(1, 1));
            // The two longer wooden platforms each span two blocks in X with (2, 1). Placed at X 1
            // and X 3, the first covers X 1–2 and the second X 3–4, so they sit side by side on
            // row 11.
            AddItemTextureLocation(ItemTypes.Cnstrctn_Wdnpltfrm_0_128, new Point(1, 11), new Point(2, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Wdnpltfrm_0_192, new Point(3, 11), new Point(2, 1));
            AddItemTextureLocation(ItemTypes.Cnstrctn_Wdnpltfrm_45, new Point(4, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Crate_Chkn, new Point(5, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Crate_Cncrt, new Point(6, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Crate_Dymnt, new Point(7, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Crate_Metal, new Point(8, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Crate_Nitro, new Point(9, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Crate_Wooden, new Point(10, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Elctrcl_ElctroMagnet, new Point(11, 3), new Point(2, 1));
            AddItemTextureLocation(ItemTypes.Elctrcl_Motor, new Point(14, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Elctrcl_Switch, new Point(12, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Elctrcl_WallSwitch, new Point(1, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Envr_Spikes, new Point(7, 13), new Point(2, 1));
            AddItemTextureLocation(ItemTypes.Env_LnchPd, new Point(4, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Env_LnchPd_Trgr, new Point(5, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Env_Sprng, new Point(6, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Exp_Dynamite, new Point(7, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Exp_Particle_Blast, new Point(10, 11), new Point(2, 2));
            AddItemTextureLocation(ItemTypes.Exp_ProximityMines, new Point(8, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Exp_RedBarrel, new Point(9, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Exp_WoodenBarrel, new Point(9, 11), new Point(1, 2));
            AddItemTextureLocation(ItemTypes.Fire_CampFire, new Point(10, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Fire_Candle, new Point(11, 5), new Point(1, 1));
            // All the joint entries sit at X 0, on rows 1, 3, 5, 7 and 9.
            AddItemTextureLocation(ItemTypes.Joints_Rope, new Point(0, 1), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Joints_ElectCnctn, new Point(0, 3), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Joints_Pulley, new Point(0, 5), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Joints_Mount, new Point(0, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Joints_WrmHle, new Point(0, 9), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_Anvil, new Point(1, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_Balloon, new Point(2, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_Cactus, new Point(3, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_ConveyorBelt, new Point(1, 13), new Point(2, 1));
            AddItemTextureLocation(ItemTypes.Misc_Domino, new Point(4, 7), new Point(1, 1)); 
            AddItemTextureLocation(ItemTypes.Misc_Hydrant, new Point(6, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_KtchnSnk, new Point(7, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_Magnet, new Point(8, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_RubberDuck, new Point(9, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Misc_Toaster, new Point(10, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.PinBall_Bouncer, new Point(12, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.PinBall_TriBouncer, new Point(13, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_FireExtngshr, new Point(5, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_Flr, new Point(14, 7), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_FlrGn, new Point(1, 9), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_PigCannon, new Point(5, 11), new Point(2, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_RocketPunch, new Point(2, 9), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_TnsBllGn, new Point(5, 13), new Point(2, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_SpearGun, new Point(8, 9), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Prjtl_PlungerCannon, new Point(10, 9), new Point(1, 1));
             
            AddItemTextureLocation(ItemTypes.Sci_BlckHl, new Point(3, 9), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Sci_WhtHl, new Point(4, 9), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Sci_GravityDir, new Point(10,13), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Sci_Laser, new Point(6, 9), new Point(1, 1));
            AddItemTextureLocation(ItemTypes.Sci_TrctrBm, new Point(7, 9), new Point(1, 1));

            vxConsole.WriteLine("     Loading Music...");

            // Loads five songs and appends each to LevelBase.Songs. SongNum runs from 0 to 4 and
            // the path adds 1, so SongNum 0 gives Music/1/file and SongNum 4 gives Music/5/file.
            for (int SongNum = 0; SongNum < 5; SongNum++)
                LevelBase.Songs.Add(Content.Load<Song>("Music/" + (SongNum + 1) + "/file"));

            // Playback starts with the first song, Music/1/file, and repeats it. The volume comes
            // from the music value in the engine's audio settings.
            MediaPlayer.Play(LevelBase.Songs[0]);
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = Engine.Settings.Audio.Double_MUSIC_Volume;

            // Reports 80 percent; this is the last progress value written in this file.
            Engine.GUITheme.vxLoadingScreen.PercentageComplete = 80;
            // A fixed time step makes XNA call Update at the TargetElapsedTime interval. The
            // system mouse cursor is hidden, vertical sync is turned off, and ApplyChanges pushes
            // the vsync change to the graphics device.
            IsFixedTimeStep = true;
            IsMouseVisible = false;
            GraphicsDeviceManager.SynchronizeWithVerticalRetrace = false;
            GraphicsDeviceManager.ApplyChanges();

            // Static menu options: scroll panel splitters draw without an underline, and the
            // settings menu leaves out its controls and language sections.
            vxScrollPanelSpliter.DoUnderline = false;
            Weldebex.Lib.Vrtc.Screens.Menus.vxSettingsMenuScreen.HasControlsSettings = false;
            Weldebex.Lib.Vrtc.Screens.Menus.vxSettingsMenuScreen.HasLanguageSettings = false;

            // The input manager gets a normal and a clicked cursor texture.
            Engine.InputManager.CursorSprite = Content.Load<Texture2D>("Gui/Cursor/Cursor");
            Engine.InputManager.CursorSpriteClicked = Content.Load<Texture2D>("Gui/Cursor/Cursor_Clicked");
        }

        /// <summary>
        /// Adds one Credit entry to the settings menu passed in. Each click constructs a new
        /// CreditsScreen and adds it for player one, so repeated clicks add separate screen
        /// instances.
        /// </summary>
        public override void AddSettingsScreens(Lib.Vrtc.Screens.Menus.vxSettingsMenuScreen SettingsMenuScreen)
        {
            vxMenuEntry CreditMenuEntry = new vxMenuEntry(SettingsMenuScreen, "Credit");
            CreditMenuEntry.Clicked += (sender, e) =>
            {
                Engine.AddScreen(new CreditsScreen(Engine), PlayerIndex.One);
            };

            SettingsMenuScreen.MenuEntries.Add(CreditMenuEntry);
        }

        /// <summary>
        /// Stores a new EntityTextureData under the item type in ItemBase.EntityTextureData. The
        /// type is passed both as the key and into the value, along with the location and the span
        /// in blocks.
        /// </summary>
        private void AddItemTextureLocation(ItemTypes ItemType, Point Location, Point SizeInBlocks)
        {
            ItemBase.EntityTextureData.Add(ItemType, new EntityTextureData(ItemType, Location, SizeInBlocks));
        }
    }
}
