// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the game host, the engine object and its services.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core.Debug;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Localization;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.Lib.Vrtc.Core
{
    public abstract class vxGame : Game
    {
        public vxEngine Engine { get; private set; }
        public GraphicsDeviceManager GraphicsDeviceManager { get; private set; }

        public vxGame(string title, string version, int playerCount)
        {
            GraphicsDeviceManager = new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 1280, PreferredBackBufferHeight = 720 };
            Window.Title = title;
            Content = new vxContentManager(Services);
            Engine = new vxEngine(this, title, version);
        }

        protected override void LoadContent()
        {
            Engine.LoadContent();
            LoadGUITheme();
            LoadGlobalContent();
            MainEntryPoint();
        }

        protected override void Update(GameTime gameTime)
        {
            Engine.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            Engine.Draw(gameTime);
            base.Draw(gameTime);
        }

        public virtual void LoadGUITheme() { }
        public virtual void LoadGlobalContent() { }
        public virtual void MainEntryPoint() { }
        public virtual void AddSettingsScreens(Weldebex.Lib.Vrtc.Screens.Menus.vxSettingsMenuScreen SettingsMenuScreen) { }
    }

    public partial class vxEngine
    {
        public static float ScreenSizeScaler = 1f;

        public static int GetScaledSize(float size)
        {
            return (int)(size * ScreenSizeScaler);
        }

        public vxGame Game { get; }
        public GraphicsDevice GraphicsDevice => Game.GraphicsDevice;
        public SpriteBatch SpriteBatch { get; private set; }
        public RenderTarget2D MainRenderTarget { get; private set; }
        public vxInputManager InputManager { get; }
        public vxGUITheme GUITheme { get; set; }
        public vxInternalAssets InternalAssets { get; } = new vxInternalAssets();
        public SpriteFont Font => InternalAssets.Fonts.MenuFont;
        public vxSettings Settings { get; } = new vxSettings();
        public vxLanguagePack LanguagePack { get; } = new vxLanguagePack();
        public vxDebugSystem DebugSystem { get; }
        public vxPlatformType PlatformType { get; } = OperatingSystem.IsWindows() ? vxPlatformType.Windows : vxPlatformType.Linux;
        public string GameVersion { get; }
        public bool HasContentBeenLoaded { get; set; }
        public string PathToSandbox { get; }
        public string TempDirectory { get; }
        public string LogDirectory { get; }

        public vxEngine(vxGame game, string title, string version)
        {
            Game = game;
            GameVersion = version;
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), title);
            PathToSandbox = Path.Combine(root, "Sandbox");
            TempDirectory = Path.Combine(PathToSandbox, "temp");
            LogDirectory = Path.Combine(root, "Logs");
            Directory.CreateDirectory(TempDirectory);
            Directory.CreateDirectory(LogDirectory);
            InputManager = new vxInputManager(game);
            DebugSystem = new vxDebugSystem(this);
        }

        public void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            InternalAssets.Load(this);
            GUITheme = new vxGUITheme(this);
            ScreenSizeScaler = GraphicsDevice.PresentationParameters.BackBufferHeight / 720f;
        }

        public void Update(GameTime gameTime)
        {
            vxConsole.InGameDebugLines.Clear();
            InputManager.Update();
            DebugSystem.DebugCommandUI.Update();
            UpdateScreens(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            InputManager.BeginDraw();
            var pp = GraphicsDevice.PresentationParameters;
            if (MainRenderTarget == null || MainRenderTarget.Width != pp.BackBufferWidth || MainRenderTarget.Height != pp.BackBufferHeight)
            {
                MainRenderTarget?.Dispose();
                MainRenderTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false,
                    SurfaceFormat.Color, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
            }
            GraphicsDevice.SetRenderTarget(MainRenderTarget);
            GraphicsDevice.Clear(Color.Black);
            DrawScreens(gameTime);
            GraphicsDevice.SetRenderTarget(null);

            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            SpriteBatch.Draw(MainRenderTarget, Vector2.Zero, Color.White);
            SpriteBatch.End();
            SpriteBatch.Begin();
            DebugSystem.DebugCommandUI.Draw();
            InputManager.DrawCursor(SpriteBatch);
            SpriteBatch.End();
            InputManager.EndDraw();
        }

        public Texture2D TakeScreenshot()
        {
            var data = new Color[MainRenderTarget.Width * MainRenderTarget.Height];
            MainRenderTarget.GetData(data);
            var shot = new Texture2D(GraphicsDevice, MainRenderTarget.Width, MainRenderTarget.Height);
            shot.SetData(data);
            return shot;
        }

        public void ClearTempDirectory()
        {
            foreach (string file in Directory.GetFiles(TempDirectory))
                File.Delete(file);
            foreach (string dir in Directory.GetDirectories(TempDirectory))
                Directory.Delete(dir, true);
        }

        public void OpenWebPage(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                vxConsole.WriteLine("Could not open " + url + ": " + e.Message);
            }
        }
    }

    public class vxInternalAssets
    {
        public class TextureAssets { public Texture2D Blank; }
        public class FontAssets { public SpriteFont ViewerFont, MenuFont, DebugFont; }

        public TextureAssets Textures = new TextureAssets();
        public FontAssets Fonts = new FontAssets();

        public void Load(vxEngine engine)
        {
            Textures.Blank = new Texture2D(engine.GraphicsDevice, 1, 1);
            Textures.Blank.SetData(new[] { Color.White });
            Fonts.ViewerFont = Fonts.MenuFont = Fonts.DebugFont = engine.Game.Content.Load<SpriteFont>("Fonts/Engine");
        }
    }

    public class vxSettings
    {
        public class AudioSettings
        {
            public float SoundEffectVolume = 1f;
            public float Double_MUSIC_Volume = 0.5f;
        }

        public AudioSettings Audio = new AudioSettings();
    }

    public enum vxPlatformType { Windows, WinCE, Linux, Android, IOS }

    public static class vxWeldebex
    {
        public static string GetAboutText()
        {
            return "Built on the Vrtc engine by Weldebex: screens, GUI, entities, scenes, input, content and Farseer physics. "
                + "This build runs on MonoGame with a plain stand-in for the engine, blank placeholder art and silent sound.";
        }
    }
}
