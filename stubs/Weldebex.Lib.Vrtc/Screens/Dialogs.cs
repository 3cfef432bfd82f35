// Stand-in for the maker's engine Weldebex.Lib.Vrtc: dialogs, the open-file dialog and message boxes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Screens;

namespace Weldebex.Lib.Vrtc.GUI.Dialogs
{
    public class vxDialogBase : vxGameBaseScreen
    {
        public string Title;
        public vxGuiManager InternalvxGUIManager;
        public vxButton OKButton, ApplyButton, CancelButton;
        public vxDialogArtProvider ArtProvider { get { return Engine.GUITheme.ArtProviderForDialogs; } }
        vxEnumButtonTypes buttonTypes;
        Rectangle bounds;

        public vxDialogBase(string title, vxEnumButtonTypes buttonTypes = vxEnumButtonTypes.OkApplyCancel)
        {
            Title = title;
            this.buttonTypes = buttonTypes;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public virtual Vector2 GetBoundarySize()
        {
            Viewport vp = Engine.GraphicsDevice.Viewport;
            return new Vector2(vp.Width - 80, vp.Height - 80);
        }

        public override void LoadContent()
        {
            Viewport vp = Engine.GraphicsDevice.Viewport;
            Vector2 size = GetBoundarySize();
            bounds = new Rectangle((vp.Width - (int)size.X) / 2, (vp.Height - (int)size.Y) / 2, (int)size.X, (int)size.Y);
            ArtProvider.BoundingGUIRectangle = bounds;
            InternalvxGUIManager = new vxGuiManager(Engine);
            OKButton = new vxButton(Engine, "OK", Vector2.Zero);
            ApplyButton = new vxButton(Engine, "Apply", Vector2.Zero);
            CancelButton = new vxButton(Engine, "Cancel", Vector2.Zero);
            OKButton.Clicked += OnOKButtonClicked;
            ApplyButton.Clicked += OnApplyButtonClicked;
            CancelButton.Clicked += OnCancelButtonClicked;
            float x = bounds.Right - ArtProvider.Padding.X;
            foreach (vxButton button in new[] { CancelButton, ApplyButton, OKButton })
            {
                if ((button == OKButton && buttonTypes == vxEnumButtonTypes.CancelOnly)
                    || (button == ApplyButton && buttonTypes != vxEnumButtonTypes.OkApplyCancel)
                    || (button == CancelButton && buttonTypes == vxEnumButtonTypes.OK))
                    continue;
                x -= button.Width;
                button.Position = new Vector2(x, bounds.Bottom - button.Height);
                button.Bounds = new Rectangle((int)x, (int)button.Position.Y, button.Width, button.Height);
                x -= 10;
                InternalvxGUIManager.Add(button);
            }
        }

        public virtual void OnOKButtonClicked(object sender, vxGuiItemClickEventArgs e)
        {
            ExitScreen();
        }

        public virtual void OnApplyButtonClicked(object sender, vxGuiItemClickEventArgs e) { }

        public virtual void OnCancelButtonClicked(object sender, vxGuiItemClickEventArgs e)
        {
            ExitScreen();
        }

        public override void HandleInput(vxInputManager input)
        {
            InternalvxGUIManager.Update();
        }

        public override void Draw(GameTime gameTime)
        {
            Engine.SpriteBatch.Begin();
            Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, Engine.GraphicsDevice.Viewport.Bounds, Color.Black * 0.5f * TransitionAlpha);
            ArtProvider.BoundingGUIRectangle = bounds;
            ArtProvider.Draw(this);
            Engine.SpriteBatch.End();
            InternalvxGUIManager.Alpha = TransitionAlpha;
            InternalvxGUIManager.Draw();
        }
    }

    public class vxOpenFileDialog : vxDialogBase
    {
        public string Path;
        public string FileName = "";
        public BackgroundWorker BckgrndWrkr_FileOpen = new FileWorker { WorkerReportsProgress = true };
        public vxScrollPanel ScrollPanel;
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        bool listed;
        vxFileDialogItem selected;

        class FileWorker : BackgroundWorker
        {
            /// <summary>
            /// Raises DoWork synchronously on the calling thread, which is the dialog's Update,
            /// with a null e.Argument, and returns whatever a handler stored in e.Result.
            /// BackgroundWorker.RunWorkerAsync differs in three ways: it runs DoWork on a
            /// thread-pool thread, it raises RunWorkerCompleted afterwards, and it passes an
            /// exception from a handler on through RunWorkerCompleted's Error. This method uses no
            /// other thread and never raises RunWorkerCompleted, and such an exception propagates
            /// straight out of Update.
            /// </summary>
            public object RunHere()
            {
                DoWorkEventArgs e = new DoWorkEventArgs(null);
                OnDoWork(e);
                return e.Result;
            }
        }

        public vxOpenFileDialog(vxEngine engine, string path, string filter) : base("Open File", vxEnumButtonTypes.OkCancel)
        {
            Engine = engine;
            Path = path;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Rectangle r = ArtProvider.BoundingGUIRectangle;
            Vector2 pad = ArtProvider.Padding;
            ScrollPanel = new vxScrollPanel(Engine, new Vector2(r.X + pad.X, r.Y + pad.Y + Engine.GUITheme.Font.LineSpacing),
                (int)(r.Width - 2 * pad.X), (int)(r.Height - 3 * pad.Y - Engine.GUITheme.Font.LineSpacing - OKButton.Height));
            InternalvxGUIManager.Add(ScrollPanel);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (listed)
                return;
            listed = true;
            foreach (vxFileDialogItem item in (IEnumerable<vxFileDialogItem>)((FileWorker)BckgrndWrkr_FileOpen).RunHere())
                ScrollPanel.AddItem(item);
        }

        public void GetHighlitedItem(object sender, vxGuiItemClickEventArgs e)
        {
            selected?.UnSelect();
            selected = (vxFileDialogItem)e.GUIitem;
            selected.ThisSelect();
            FileName = selected.FileName;
        }

        public override void OnOKButtonClicked(object sender, vxGuiItemClickEventArgs e)
        {
            if (selected != null)
                Accepted?.Invoke(this, PlayerArgs());
            ExitScreen();
        }
    }

    public class vxFileDialogItem : vxScrollPanelItem
    {
        public string FilePath;
        public string FileName;

        public vxFileDialogItem(vxEngine engine, string filePath, Vector2 position, Texture2D thumbnail, int index)
            : base(engine, System.IO.Path.GetFileNameWithoutExtension(filePath), position, thumbnail, index)
        {
            FilePath = filePath;
            FileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
        }
    }
}
namespace Weldebex.Lib.Vrtc.GUI.MessageBoxs
{
    public class vxMessageBox : vxGameBaseScreen
    {
        public string message;
        public string Title;
        public Vector2 textPosition, textTitlePosition;
        public Rectangle backgroundRectangle;
        public vxMessageBoxArtProvider ArtProvider { get { return Engine.GUITheme.ArtProviderForMessageBoxes; } }
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        protected vxGuiManager GUIManager;
        protected float ExtraHeight;
        List<vxButton> buttons = new List<vxButton>();

        public vxMessageBox(string message, string title)
        {
            this.message = message;
            Title = title;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            GUIManager = new vxGuiManager(Engine);
            AddButtons();
            SpriteFont font = Engine.GUITheme.Font;
            Viewport vp = Engine.GraphicsDevice.Viewport;
            Vector2 textSize = font.MeasureString(message) * vxEngine.ScreenSizeScaler;
            float buttonsWidth = 0, buttonHeight = 0;
            foreach (vxButton button in buttons)
            {
                buttonsWidth += button.Width + 10;
                buttonHeight = Math.Max(buttonHeight, button.Height);
            }
            int width = (int)Math.Max(textSize.X, buttonsWidth);
            int height = (int)(textSize.Y + ExtraHeight + 20 + buttonHeight);
            textPosition = new Vector2((vp.Width - width) / 2, (vp.Height - height) / 2);
            backgroundRectangle = new Rectangle((int)textPosition.X, (int)textPosition.Y, width, height);
            textTitlePosition = textPosition - new Vector2(0, font.LineSpacing * vxEngine.ScreenSizeScaler + 50);
            float x = backgroundRectangle.Right;
            for (int i = buttons.Count - 1; i >= 0; i--)
            {
                x -= buttons[i].Width;
                buttons[i].Position = new Vector2(x, backgroundRectangle.Bottom - buttons[i].Height);
                buttons[i].Bounds = new Rectangle((int)x, backgroundRectangle.Bottom - buttons[i].Height, buttons[i].Width, buttons[i].Height);
                x -= 10;
            }
        }

        protected virtual void AddButtons()
        {
            AddButton("OK", Accept);
            AddButton("Cancel", Cancel);
        }

        protected void AddButton(string text, Action onClick)
        {
            vxButton button = new vxButton(Engine, text, Vector2.Zero);
            button.Clicked += (sender, e) => onClick();
            buttons.Add(button);
            GUIManager.Add(button);
        }

        protected void Accept()
        {
            Accepted?.Invoke(this, PlayerArgs());
            ExitScreen();
        }

        protected void Cancel()
        {
            Cancelled?.Invoke(this, PlayerArgs());
            ExitScreen();
        }

        public override void HandleInput(vxInputManager input)
        {
            GUIManager.Update();
            if (input.IsNewKeyPress(Keys.Enter))
                Accept();
            else if (input.IsNewKeyPress(Keys.Escape))
                Cancel();
        }

        public override void Draw(GameTime gameTime)
        {
            Engine.SpriteBatch.Begin();
            Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, Engine.GraphicsDevice.Viewport.Bounds, Color.Black * 0.5f * TransitionAlpha);
            ArtProvider.Draw(this);
            DrawExtra();
            Engine.SpriteBatch.End();
            GUIManager.Alpha = TransitionAlpha;
            GUIManager.Draw();
        }

        protected virtual void DrawExtra() { }
    }

    public class vxMessageBoxSaveBeforeQuit : vxMessageBox
    {
        public event EventHandler<PlayerIndexEventArgs> Apply;

        public vxMessageBoxSaveBeforeQuit(string message, string title) : base(message, title) { }

        protected override void AddButtons()
        {
            AddButton("Save", () => { Apply?.Invoke(this, PlayerArgs()); ExitScreen(); });
            AddButton("Don't Save", Accept);
            AddButton("Cancel", Cancel);
        }
    }

    public class vxMessageBoxSaveAs : vxMessageBox
    {
        public vxLabel Textbox;
        string defaultName;

        public vxMessageBoxSaveAs(string message, string title, string defaultName) : base(message, title)
        {
            this.defaultName = defaultName;
        }

        public override void LoadContent()
        {
            ExtraHeight = Engine.GUITheme.Font.LineSpacing * vxEngine.ScreenSizeScaler + 20;
            base.LoadContent();
            Vector2 textSize = Engine.GUITheme.Font.MeasureString(message) * vxEngine.ScreenSizeScaler;
            Textbox = new vxLabel(Engine, defaultName, textPosition + new Vector2(5, textSize.Y + 10));
            Textbox.Colour_Text = Color.White;
            GUIManager.Add(Textbox);
        }

        public override void HandleInput(vxInputManager input)
        {
            string text = Textbox.Text;
            foreach (char c in input.TypedText)
                if (!char.IsControl(c) && Array.IndexOf(System.IO.Path.GetInvalidFileNameChars(), c) < 0)
                    text += c;
            if (input.IsNewKeyPress(Keys.Back) && text.Length > 0)
                text = text.Substring(0, text.Length - 1);
            Textbox.Text = text;
            base.HandleInput(input);
        }

        protected override void DrawExtra()
        {
            Rectangle field = new Rectangle((int)textPosition.X, (int)(Textbox.Position.Y - 5), backgroundRectangle.Width, (int)(ExtraHeight - 10));
            Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, field, Color.Black * 0.6f * TransitionAlpha);
        }
    }
}
