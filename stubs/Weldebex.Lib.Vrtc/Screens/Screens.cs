// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the base screen, menu screens and loading screens.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Controls;

namespace Weldebex.Lib.Vrtc.Screens
{
    public enum vxScreenState { TransitionOn, Active, TransitionOff, Hidden }

    public class vxGameBaseScreen
    {
        public vxEngine Engine { get; set; }
        public vxScreenState ScreenState { get; protected set; } = vxScreenState.TransitionOn;
        public TimeSpan TransitionOnTime { get; set; } = TimeSpan.Zero;
        public TimeSpan TransitionOffTime { get; set; } = TimeSpan.Zero;
        public float TransitionPosition { get; protected set; } = 1;
        public float TransitionAlpha { get { return 1f - TransitionPosition; } }
        public bool IsPopup { get; set; }
        public bool IsExiting { get; internal set; }
        public PlayerIndex? ControllingPlayer { get; internal set; }
        public Weldebex.Lib.Vrtc.Localization.vxLanguagePack LanguagePack { get { return Engine.LanguagePack; } }

        public virtual void LoadContent() { }
        public virtual void UnloadContent() { }
        public virtual void HandleInput(vxInputManager input) { }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (IsExiting)
            {
                ScreenState = vxScreenState.TransitionOff;
                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                    Engine.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
                ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? vxScreenState.TransitionOff : vxScreenState.Hidden;
            else
                ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? vxScreenState.TransitionOn : vxScreenState.Active;
        }

        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero ? 1 : (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            TransitionPosition += delta * direction;
            if ((direction < 0 && TransitionPosition <= 0) || (direction > 0 && TransitionPosition >= 1))
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void Draw(GameTime gameTime) { }

        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                Engine.RemoveScreen(this);
            else
                IsExiting = true;
        }

        public void PlaySound(object sender, SoundEffect soundEffect, float volume = 1, float pan = 0)
        {
            soundEffect?.Play(MathHelper.Clamp(volume, 0, 1), 0, MathHelper.Clamp(pan, -1, 1));
        }

        protected PlayerIndexEventArgs PlayerArgs()
        {
            return new PlayerIndexEventArgs(ControllingPlayer ?? PlayerIndex.One);
        }
    }
}
namespace Weldebex.Lib.Vrtc.Screens.Menus
{
    public class vxMenuBaseScreen : vxGameBaseScreen
    {
        public List<vxMenuEntry> MenuEntries = new List<vxMenuEntry>();
        public string MenuTitle { get; set; }
        public int SelectedEntry;
        public vxMenuScreenArtProvider ArtProvider { get { return Engine.GUITheme.ArtProviderForMenuScreen; } }

        public vxMenuBaseScreen(string menuTitle)
        {
            MenuTitle = menuTitle;
            TransitionOnTime = TimeSpan.FromSeconds(0.3);
            TransitionOffTime = TimeSpan.FromSeconds(0.3);
        }

        public override void HandleInput(vxInputManager input)
        {
            PlayerIndex player = ControllingPlayer ?? PlayerIndex.One;
            bool hovered = false;
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].Update();
                if (MenuEntries[i].HasFocus)
                {
                    SelectedEntry = i;
                    hovered = true;
                }
            }
            int count = MenuEntries.Count;
            if (count > 0)
            {
                if (input.IsNewKeyPress(Keys.Up))
                    SelectedEntry = (SelectedEntry + count - 1) % count;
                if (input.IsNewKeyPress(Keys.Down))
                    SelectedEntry = (SelectedEntry + 1) % count;
                SelectedEntry = Math.Min(SelectedEntry, count - 1);
                if (!hovered)
                    MenuEntries[SelectedEntry].HasFocus = true;
            }
            if (count > 0 && input.IsNewKeyPress(Keys.Enter))
                MenuEntries[SelectedEntry].OnSelectEntry(player);
            else if (input.IsNewKeyPress(Keys.Escape))
                OnCancel(player);
        }

        public virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        public void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (vxMenuEntry entry in MenuEntries)
                entry.Opacity = TransitionAlpha;
            Engine.SpriteBatch.Begin();
            ArtProvider.Draw(this);
            Engine.SpriteBatch.End();
        }
    }

    public class vxSettingsMenuScreen : vxMenuBaseScreen
    {
        public static bool HasControlsSettings = true;
        public static bool HasLanguageSettings = true;

        public vxSettingsMenuScreen() : base("Settings") { }

        public override void LoadContent()
        {
            base.LoadContent();
            vxMenuEntry music = new vxMenuEntry(this, MusicText());
            music.Selected += (sender, e) => { MediaPlayer.IsMuted = !MediaPlayer.IsMuted; music.Text = MusicText(); };
            vxMenuEntry sound = new vxMenuEntry(this, SoundText());
            sound.Selected += (sender, e) => { SoundEffect.MasterVolume = SoundEffect.MasterVolume > 0 ? 0 : 1; sound.Text = SoundText(); };
            MenuEntries.Add(music);
            MenuEntries.Add(sound);
            Engine.Game.AddSettingsScreens(this);
            vxMenuEntry back = new vxMenuEntry(this, "Back");
            back.Selected += OnCancel;
            MenuEntries.Add(back);
        }

        static string MusicText() { return "Music: " + (MediaPlayer.IsMuted ? "Off" : "On"); }
        static string SoundText() { return "Sound: " + (SoundEffect.MasterVolume > 0 ? "On" : "Off"); }
    }

    public static class vxDebugMenuScreen
    {
        public static bool UseLibEXP = false;
    }

    public class vxTitleScreen : vxMenuBaseScreen
    {
        double secondsLeft;

        public vxTitleScreen(int seconds) : base("")
        {
            secondsLeft = seconds;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            MenuTitle = Engine.Game.Window.Title;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            secondsLeft -= gameTime.ElapsedGameTime.TotalSeconds;
            if (secondsLeft <= 0 && !IsExiting)
            {
                ExitScreen();
                Engine.Game.MainEntryPoint();
            }
        }
    }
}
namespace Weldebex.Lib.Vrtc.Screens.Async
{
    public class vxLoadingScreen : vxGameBaseScreen
    {
        bool loadingIsSlow;
        bool otherScreensAreGone;
        vxGameBaseScreen[] screensToLoad;

        vxLoadingScreen(bool loadingIsSlow, vxGameBaseScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
        }

        public static void Load(vxEngine engine, bool loadingIsSlow, PlayerIndex? controllingPlayer, params vxGameBaseScreen[] screensToLoad)
        {
            foreach (vxGameBaseScreen screen in engine.GetScreens())
                screen.ExitScreen();
            engine.AddScreen(new vxLoadingScreen(loadingIsSlow, screensToLoad), controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (otherScreensAreGone)
            {
                Engine.RemoveScreen(this);
                foreach (vxGameBaseScreen screen in screensToLoad)
                    Engine.AddScreen(screen, ControllingPlayer);
                Engine.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (ScreenState == vxScreenState.Active && Engine.GetScreens().Length == 1)
                otherScreensAreGone = true;
            if (loadingIsSlow)
            {
                Viewport vp = Engine.GraphicsDevice.Viewport;
                SpriteFont font = Engine.GUITheme.Font;
                Vector2 size = font.MeasureString("Loading...");
                Engine.SpriteBatch.Begin();
                Engine.SpriteBatch.DrawString(font, "Loading...", (new Vector2(vp.Width, vp.Height) - size) / 2, Color.White * TransitionAlpha);
                Engine.SpriteBatch.End();
            }
        }
    }

    public static class vxLoadAssetsScreen
    {
        public static void Load(vxEngine engine, bool loadingIsSlow, PlayerIndex? controllingPlayer, params vxGameBaseScreen[] screensToLoad)
        {
            vxLoadingScreen.Load(engine, loadingIsSlow, controllingPlayer, screensToLoad);
        }
    }
}
