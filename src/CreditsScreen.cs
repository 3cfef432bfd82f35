/*
 * Builds a tabbed credits dialog, and all of its content is created in LoadContent. A tab control
 * sized to the dialog's GUI rectangle holds four tab pages. Each page carries one scroll panel
 * filled with splitter headers and credit rows. Library rows use CreditsScreenItem, which draws a
 * square icon beside a "From:" line and a "Link:" line. Asset, sound and music rows use
 * AssetsCreditsScreenItem. Three texture rows borrow textures from the current level's
 * TextureRegister, so LoadContent needs Engine.Current2DSceneBase to be a LevelBase holding those
 * entries. The cancel button closes this dialog and opens an EditorLevelPropertiesDialog.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// A dialog with only a cancel button. Nothing is laid out in the constructor; every control is
    /// created when LoadContent runs.
    /// </summary>
    public class CreditsScreen : vxDialogBase
    {
        /// <summary>
        /// Held for content loading, GUI scaling, theme fonts and screen management. It is set in
        /// the constructor, before LoadContent can use it.
        /// </summary>
        vxEngine Engine;

        int CurrentlySelected = -1;
        int HighlightedItem_Previous = -1;
        Vector4 Margin = new Vector4(0, 0, 0, 0);

        /// <summary>
        /// This is a direct cast, so a scene that is not a LevelBase throws InvalidCastException. A
        /// null scene yields null here and then fails on the TextureRegister lookups in
        /// LoadContent.
        /// </summary>
        public LevelBase CurrentLevel
        {
            get { return (LevelBase)Engine.Current2DSceneBase; }
        }

        /// <summary>
        /// Passes the dialog title and the cancel-only button set to the base dialog. Only the
        /// engine reference is kept here.
        /// </summary>
        public CreditsScreen(vxEngine engine) : base("Credits", vxEnumButtonTypes.CancelOnly)
        {
            Engine = engine;
          
        }

        Texture2D BackgroundImage;

        public override void LoadContent()
        {
            // The base call comes first because the layout code below reads
            // ArtProvider.BoundingGUIRectangle and adds controls to InternalvxGUIManager.
            base.LoadContent();

            BackgroundImage = Engine.Game.Content.Load<Texture2D>("Textures/lvl_slct_bckgrnd/lvl_slct_bckgrnd");

            // These three assignments go through the type name, so they change static settings.
            // They affect every splitter and tab created afterwards anywhere in the program, not
            // just in this dialog, and nothing here restores them when the dialog closes.
            vxScrollPanelSpliter.BackgrounColour = Color.DarkOrange;
            vxScrollPanelSpliter.DoUnderline = false;
            vxTabPageTab.TabHeight = 72;
            

            // The tab control takes the full GUI rectangle except a strip at the bottom that is
            // 100 units high after scaling.
            vxTabControl _tabControl = new vxTabControl(Engine,
                new Rectangle(
                    ArtProvider.BoundingGUIRectangle.X,
                    ArtProvider.BoundingGUIRectangle.Y, 
                    ArtProvider.BoundingGUIRectangle.Width,
                    ArtProvider.BoundingGUIRectangle.Height - vxEngine.GetScaledSize(100)));

            // Each tab page below repeats this 0.25 opacity, so the background shows through the
            // whole tab area.
            _tabControl.Opacity = 0.25f;
            InternalvxGUIManager.Add(_tabControl);

            vxTabPageControl _tabEdgie = new vxTabPageControl(_tabControl, "Studio Nimbus");
            _tabEdgie.Opacity = 0.25f;
            _tabControl.Add(_tabEdgie);

            // The panel starts at the page origin and takes the page's full size. Every later item
            // on the first tab is placed in this panel's coordinates.
            vxScrollPanel _CSP1 = new vxScrollPanel(Engine, new Vector2(0), _tabEdgie.Bounds.Width, _tabEdgie.Bounds.Height);
            _CSP1.ScrollBarWidth = 48;
            _tabEdgie.Add(_CSP1);

            Texture2D vrtxTitle = Engine.Game.Content.Load<Texture2D>("credits/team/vrtx/vrtx_title");
            // The title image is drawn at its texture size scaled by the engine. Its unscaled
            // Width is reused below to place the button row and the text.
            vxImage vrtxTitleImg = new vxImage(Engine, vrtxTitle, new Vector2(10, 10), vxEngine.GetScaledSize(vrtxTitle.Width), vxEngine.GetScaledSize(vrtxTitle.Height));
            vrtxTitleImg.Color_Normal = Color.White;
            _CSP1.AddItem(vrtxTitleImg);

            // iconHeight is both the width and the height of every social button. Spacing is one
            // icon plus a scaled 5-unit gap, so button n sits at StartingX + n * Spacing. At a
            // scale of 1 the five buttons start at X = 25, 102, 179, 256 and 333.
            int iconHeight = vxEngine.GetScaledSize(72);
            vxScrollPanelSpliter aboutSpliter = new vxScrollPanelSpliter(Engine, "Aboot us");
            aboutSpliter.Colour_Text = Color.White;
            aboutSpliter.Color_Normal = GameColours.BlueprintBlue;
            _CSP1.AddItem(aboutSpliter);

            float StartingX = vxEngine.GetScaledSize(25);
            float Spacing = iconHeight + vxEngine.GetScaledSize(5);
         
            // Despite its name, TextStart is the Y of the button row: the title image's width plus
            // 20, then scaled. For a title 400 wide at a scale of 1, the buttons sit at Y 420.
            float TextStart = vxEngine.GetScaledSize(20 + vrtxTitle.Width);

            vxButtonImage buttonFB = new vxButtonImage(Engine, new Vector2(StartingX, TextStart),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/fb/btn"),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/fb/btn_hover"), iconHeight, iconHeight);
            // Each handler captures Engine and opens a fixed web page when its button is clicked.
            // The four buttons that follow use the same pattern with their own page.
            buttonFB.Clicked += (sender, e) => { Engine.OpenWebPage("https://www.facebook.com/studionimbus/"); };
            _CSP1.AddItem(buttonFB);

            vxButtonImage buttonTwt = new vxButtonImage(Engine, new Vector2(StartingX + Spacing, TextStart),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/twtr/btn"),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/twtr/btn_hover"), iconHeight, iconHeight);
            buttonTwt.Clicked += (sender, e) => { Engine.OpenWebPage("https://twitter.com/StudioNimbus/"); };
            _CSP1.AddItem(buttonTwt);

            vxButtonImage buttonYTTb = new vxButtonImage(Engine, new Vector2(StartingX + Spacing + Spacing, TextStart),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/yutb/btn"),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/yutb/btn_hover"), iconHeight, iconHeight);
            buttonYTTb.Clicked += (sender, e) => { Engine.OpenWebPage("https://www.youtube.com/channel/YOUR_CHANNEL_ID/"); };
            _CSP1.AddItem(buttonYTTb);

            vxButtonImage buttonGithub = new vxButtonImage(Engine, new Vector2(StartingX + Spacing + Spacing + Spacing, TextStart),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/git/btn"),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/git/btn_hover"), iconHeight, iconHeight);
            buttonGithub.Clicked += (sender, e) => { Engine.OpenWebPage("https://github.com/StudioNimbus"); };
            _CSP1.AddItem(buttonGithub);

            vxButtonImage buttonReddit = new vxButtonImage(Engine, new Vector2(StartingX + Spacing + Spacing + Spacing + Spacing, TextStart),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/rdt/btn"),
                Engine.Game.Content.Load<Texture2D>("credits/team/social/rdt/btn_hover"), iconHeight, iconHeight);
            buttonReddit.Clicked += (sender, e) => { Engine.OpenWebPage("https://www.reddit.com/r/studionimbus/"); };
            _CSP1.AddItem(buttonReddit);

            // The label below is drawn with Scale = ScreenSizeScaler, so the text is wrapped in
            // unscaled font units. The panel width less 100 is divided by the scaler. For a panel
            // 1000 wide and a scaler of 2, it wraps at 450 units, which draw about 900 pixels
            // wide.
            string aboutText = vxWeldebex.GetAboutText();
            aboutText = vxExtensions.WrapString(Engine.GUITheme.Font, aboutText, (int)((_CSP1.Width - 100) / vxEngine.ScreenSizeScaler));

            // The Y value is a scaled 20 plus the unscaled title width plus iconHeight. At a scale
            // of 1 this puts the text directly below the button row.
            vxLabel label1 = new vxLabel(Engine, aboutText, new Vector2(25, vxEngine.GetScaledSize(20) + vrtxTitle.Width + iconHeight));
            // The height is measured from the wrapped text without the label's Scale applied. At
            // scalers other than 1 it therefore differs from the drawn height.
            label1.Height = (int)label1.Font.MeasureString(aboutText).Y;
            label1.Scale = vxEngine.ScreenSizeScaler;
            label1.DoShadow = true;
            _CSP1.AddItem(label1);

            float EndHeight_label = label1.Font.MeasureString(label1.Text).Y;

            vxLabel label2 = new vxLabel(Engine, "(C) Studio Nimbus 2017", new Vector2(15, 20 + vrtxTitle.Width + EndHeight_label + 5));

            //Libraries tab
            vxTabPageControl _tabLibsControl = new vxTabPageControl(_tabControl, "Libraries");
            _tabLibsControl.Opacity = 0.25f;
            _tabControl.Add(_tabLibsControl);

            // The libraries page gets its own scroll panel in the same way as the first tab.
            vxScrollPanel _CSP2_1 = new vxScrollPanel(Engine, new Vector2(0), _tabLibsControl.Bounds.Width, _tabLibsControl.Bounds.Height);
            _CSP2_1.ScrollBarWidth = 48;
            _tabLibsControl.Add(_CSP2_1);


            //Libraries
            _CSP2_1.AddItem(new vxScrollPanelSpliter(Engine, "Game Backend"));
            // Arguments: icon texture, item name, source title and link. CreditsScreenItem adds
            // the "From:" and "Link:" prefixes itself.
            _CSP2_1.AddItem(new CreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/monogame/logo"),
                "MonoGame", "The MonoGame Team", "http://www.monogame.net/"));

            _CSP2_1.AddItem(new vxScrollPanelSpliter(Engine, "Physics"));
            // The source title is empty here, so the row shows "From:" with nothing after it.
            _CSP2_1.AddItem(new CreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/farseer/logo"),
                "Farseer Physics Library", "", "https://farseerphysics.codeplex.com/"));

            vxTabPageControl _tabTexturesControl = new vxTabPageControl(_tabControl, "Textures");
            _tabTexturesControl.Opacity = 0.25f;
            _tabControl.Add(_tabTexturesControl);

            // The textures page's scroll panel, with a 48-wide scroll bar like the others, holding
            // one texture credit per row.
            vxScrollPanel _CSP3_1 = new vxScrollPanel(Engine, new Vector2(0), _tabLibsControl.Bounds.Width, _tabLibsControl.Bounds.Height);
            _CSP3_1.ScrollBarWidth = 48;
            _tabTexturesControl.Add(_CSP3_1);
            _CSP3_1.AddItem(new vxScrollPanelSpliter(Engine, "Textures"));
            // Arguments to AssetsCreditsScreenItem: preview texture, asset name, author, license
            // and link. The same order is used for every asset row below.
            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/cursor/image"),
                "Cursor Hands", "artist_a", "Public Domain", "http://opengameart.org/content/hands-0"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("Textures/paper/crumpled_01/file"),
                "Crumpled Paper", "Created by artist_b - Freepik.com",
                "Freepik License", "http://www.freepik.com/free-photo/white-crumpled-paper-texture-for-background_1189772.htm"));

            // This row and the next two take their preview from the current level's
            // TextureRegister, indexed by ItemTypes, instead of loading a separate content file.
            // They depend on CurrentLevel being valid when LoadContent runs.
            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                CurrentLevel.TextureRegister[ItemTypes.Crate_Chkn],
                "Chicken", "artist_c", "Public Domain",
                "http://opengameart.org/content/8x8-critter-pack"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                CurrentLevel.TextureRegister[ItemTypes.Prjtl_RocketPunch],
                "Boxing Glove", "artist_a", "Public Domain",
                "http://opengameart.org/content/boxing-gloves"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                CurrentLevel.TextureRegister[ItemTypes.Ball_Boulder],
                "Boulder", "artist_d", "Creative Commons - Attribution 3.0 Unported",
                "http://opengameart.org/content/animated-traps-and-obstacles"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/fire/image"),
                "Fire Animation", "artist_d", "Creative Commons - Attribution 3.0 Unported",
                "http://opengameart.org/content/animated-traps-and-obstacles"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/exp/image"),
                "Explosion Animation", "artist_d", "Creative Commons - Attribution 3.0 Unported",
                "http://opengameart.org/content/animated-traps-and-obstacles"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/flt_icn_wrench/image"),
                "Wrench", "artist_e", "Creative Commons - Attribution 3.0 Unported",
                "http://www.flaticon.com/free-icon/open-wrench-tool-silhouette_25371"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/flt_icn_hammer/image"),
                "Hammer", "designed by 'artist_f' from Flaticon", "Flaticon Basic License",
                "http://www.flaticon.com/free-icon/hammer_247968"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/flt_icn_exit/image"),
                "Exit Icon", "designed by 'artist_f' from Flaticon", "Flaticon Basic License",
                "http://www.flaticon.com/free-icon/exit_320140"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/flt_icn_trash/image"),
                "Trash Icon", "designed by 'Freepik' from Flaticon", "Flaticon Basic License",
                "http://www.flaticon.com/free-icon/delete_154371"));

            // A second header on the same textures panel separates GUI assets from the game
            // textures above.
            _CSP3_1.AddItem(new vxScrollPanelSpliter(Engine, "GUI"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/gui/image"),
                "GUI Elements", "Graphic Burger", "GraphicBurger License",
                "http://graphicburger.com/mobile-game-gui/"));

            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/fatcow/fatcow"),
                "GUI Icons", "Farm-Fresh Web Icons",
                "Creative Commons - Attribution 3.0 United States",
                "http://www.fatcow.com/free-icons"));

            // The social-icons row reuses the texture already loaded for the first social button,
            // so it shows that same button image.
            _CSP3_1.AddItem(new AssetsCreditsScreenItem(Engine,
                Engine.Game.Content.Load<Texture2D>("credits/team/social/fb/btn"),
                "Social GUI Icons", "Axialis S.A. (https://www.iconfinder.com/artist_g)",
                "Icon Finder Attribution License",
                "https://www.iconfinder.com/iconsets/free-social-media-set"));


            // One sound credit image is loaded once and shared by every sound and music row on the
            // sound tab.
            Texture2D _soundCreditImg = Engine.Game.Content.Load<Texture2D>("credits/snd/image");
            vxTabPageControl _tabSoundControl = new vxTabPageControl(_tabControl, "Sound");
            _tabSoundControl.Opacity = 0.25f;
            _tabControl.Add(_tabSoundControl);

            // The sound page's scroll panel is filled in two groups, effects and then music, each
            // opened by a splitter header.
            vxScrollPanel _CSP4_1 = new vxScrollPanel(Engine, new Vector2(0), _tabLibsControl.Bounds.Width, _tabLibsControl.Bounds.Height);
            _CSP4_1.ScrollBarWidth = 48;
            _tabSoundControl.Add(_CSP4_1);

            _CSP4_1.AddItem(new vxScrollPanelSpliter(Engine, "Sound FX"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Bowling Ball Bounce", "sound_a", "Public Domain",
                "https://www.freesound.org/people/sound_a/sounds/267882/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Spring Boing", "sound_b", "Public Domain",
                "https://www.freesound.org/people/sound_b/sounds/119518/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Bolder hit", "sound_c", "Public Domain",
                "https://www.freesound.org/people/sound_c/sounds/325268/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Tennis Ball", "sound_d", "Creative Commons - Attribution 3.0 Unported",
                "https://www.freesound.org/people/sound_d/sounds/327907/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Toaster Up Sound", "sound_e", "Creative Commons - Attribution 3.0 Unported",
                "https://www.freesound.org/people/sound_e/sounds/145227/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Crate Hit", "sound_f", "Creative Commons - Attribution 3.0 Unported",
                "https://www.freesound.org/people/sound_f/sounds/138314/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Spring Bounce", "sound_g", "Creative Commons - Attribution 3.0 Unported",
                "https://www.freesound.org/people/sound_g/sounds/89543/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Tube", "sound_h", "Public Domain",
                "https://www.freesound.org/people/sound_h/sounds/369776/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Fire Starting", "sound_i", "Public Domain",
                "https://www.freesound.org/people/sound_i/sounds/186374/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Balloon Pop", "sound_j", "Creative Commons - Attribution 3.0 Unported",
                "https://www.freesound.org/people/sound_j/sounds/260614/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Explosions", "sound_k", "Creative Commons - Attribution 3.0 Unported",
                "http://opengameart.org/content/2-high-quality-explosions"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "New Chapter Sound", "sound_l", "Creative Commons - Attribution 3.0 Unported",
                "http://opengameart.org/content/level-up-sound-effects"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Spray", "sound_m", "Public Domain",
                "https://www.freesound.org/people/sound_m/sounds/119152/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Metal Clank 1", "sound_n", "Creative Commons - Attribution 3.0 Unported",
                "https://www.freesound.org/people/sound_n/sounds/160045/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Metal Clank 2 & 3", "sound_o", "Public Domain",
                "https://www.freesound.org/people/sound_o/sounds/95275/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Metal Clank 4", "sound_p", "Public Domain",
                "https://www.freesound.org/people/sound_p/sounds/3543/"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Blower Sound", "sound_q", "Creative Commons - Attribution 3.0 Unported",
                "https://www.freesound.org/people/sound_q/sounds/28236/"));

            // The music rows below use the same shared image and the same argument order as the
            // sound effect rows.
            _CSP4_1.AddItem(new vxScrollPanelSpliter(Engine, "Music"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Track 1 - School of Quirks", "composer_a", "Creative Commons - Attribution 3.0 Unported",
                "http://opengameart.org/content/school-of-quirks"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Track 2 - Gypslectric", "composer_b", "Public Domain",
                "http://opengameart.org/content/gypselectric-guitar"));

            _CSP4_1.AddItem(new AssetsCreditsScreenItem(Engine, _soundCreditImg,
                "Track 4 - THE MONKEY ISLAND BAND", "composer_c", "CC by Attribution 4.0",
                "http://soundimage.example/funnyquirky/"));
        }

        /// <summary>
        /// The base handler is not called. This override closes the credits screen first and then
        /// pushes the level properties dialog for PlayerIndex.One, so the player goes back to that
        /// dialog instead of to whatever screen was below.
        /// </summary>
        public override void OnCancelButtonClicked(object sender, vxGuiItemClickEventArgs e)
        {
            base.ExitScreen();
            Engine.AddScreen(new EditorLevelPropertiesDialog(Engine), PlayerIndex.One);
        }
    }

    /// <summary>
    /// A scroll panel row for library credits. It draws an icon square of side Height after the
    /// base item, with the prefixed source title and link in small text to the right of it.
    /// </summary>
    public class CreditsScreenItem : vxScrollPanelItem
    {
        /// <summary>
        /// Drawn as a square icon in Draw, stretched to Height by Height whatever the texture's own
        /// size.
        /// </summary>
        Texture2D Texture;

        public LevelBase CurrentLevel
        {
            get { return (LevelBase)Engine.Current2DSceneBase; }
        }

        /// <summary>
        /// Both strings are given their "From:" and "Link:" prefixes in the constructor, so Draw
        /// prints them as they are.
        /// </summary>
        string SourceTitle = "";
        string Source = "";

        /// <summary>
        /// Height is set to 96 before Bounds because Bounds is built from Height. The base is given
        /// empty text, a zero position, null and 0, and the item name is then assigned to Text.
        /// </summary>
        public CreditsScreenItem(vxEngine Engine, Texture2D Texture, string Name, string SourceTitle, string Source) : base(Engine, "", Vector2.Zero, null, 0)
        {
            Height = 96;
            this.Texture = Texture;
            Text = Name;
            this.SourceTitle = "From:" + SourceTitle;
            this.Source = "Link:" + Source;
            // Assigned here so that Draw and CurrentLevel use the engine passed to this row.
            this.Engine = Engine;
            Bounds = new Rectangle(0, 0, 64, Height);
        }

        public override void Draw()
        {
            base.Draw();
            // Drawn after base.Draw, so the icon is painted over whatever the base item draws at
            // the same place.
            Engine.SpriteBatch.Draw(Texture, new Rectangle((int)Position.X, (int)Position.Y, Height, Height), Color.White);
            // The text column starts Height + 32 to the right of the row's X. The first line is
            // offset by 5 plus the main font's line spacing. With the row at (0, 200), Height 96
            // and a line spacing of 30, "From:" is drawn at (128, 235).
            Engine.SpriteBatch.DrawString(Engine.GUITheme.FontSmall, SourceTitle, new Vector2((int)Position.X + Height + 32, (int)Position.Y + 5 + Engine.GUITheme.Font.LineSpacing), Colour_Text);
            // The link line goes one small-font line spacing below the source line. With a
            // small-font spacing of 20 and the same row as above, it lands at (128, 255).
            Engine.SpriteBatch.DrawString(Engine.GUITheme.FontSmall, Source, new Vector2((int)Position.X + Height + 32, (int)Position.Y + 5 + Engine.GUITheme.Font.LineSpacing + Engine.GUITheme.FontSmall.LineSpacing), Colour_Text);
        }
    }
}
