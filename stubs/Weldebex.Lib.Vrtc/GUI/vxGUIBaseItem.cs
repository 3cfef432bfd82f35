// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the GUI item base, the GUI manager, the theme and the GUI events.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Events;

namespace Weldebex.Lib.Vrtc.GUI
{
    public enum vxGUIItemOrientation { Left, Right, Top, Bottom }
    public enum TextJustification { Left, Center, Right }

    public class vxGUIBaseItem
    {
        public vxEngine Engine;
        public Vector2 Position, OriginalPosition, Padding = new Vector2(5);
        public int Width, Height, Index, BorderSize = 1;
        public Rectangle Bounds;
        public Rectangle? ClipBounds;
        public string Text = "";
        public SpriteFont Font;
        public float Alpha = 1, Opacity = 1, ShadowAlpha = 0.5f;
        public bool Enabled = true, HasFocus, DoBorder, DoShadow, IsTogglable, ToggleState;
        public Color Color_Normal = Color.Black * 0.4f, Color_Highlight = Color.DarkOrange * 0.8f, Colour_Text = Color.White;
        public event EventHandler<vxGuiItemClickEventArgs> Clicked;
        bool mousePressed, touchPressed;

        public vxGUIBaseItem(vxEngine engine)
        {
            Engine = engine;
            Font = engine.GUITheme.Font;
        }

        public Texture2D DefaultTexture { get { return Engine.InternalAssets.Textures.Blank; } }

        protected virtual void UpdateBounds()
        {
            Bounds = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
        }

        public virtual void Update()
        {
            UpdateBounds();
            HasFocus = IsUnderCursor(Bounds);
            if (CheckClick(HasFocus))
                OnClicked();
        }

        protected bool IsUnderCursor(Rectangle rect)
        {
            Vector2 cursor = Engine.InputManager.Cursor;
            return Enabled && rect.Contains(cursor) && (ClipBounds == null || ClipBounds.Value.Contains(cursor));
        }

        protected bool CheckClick(bool inside)
        {
            var input = Engine.InputManager;
            bool clicked = false;
            if (inside && input.IsNewMouseButtonPress(MouseButtons.Left)) mousePressed = true;
            if (inside && input.IsNewTouchPressed()) touchPressed = true;
            if (mousePressed && input.IsNewMouseButtonRelease(MouseButtons.Left))
            {
                mousePressed = false;
                clicked = inside;
            }
            if (touchPressed && input.IsTouchReleased())
            {
                touchPressed = false;
                clicked = inside;
            }
            return clicked;
        }

        public virtual void OnClicked()
        {
            if (IsTogglable) ToggleState = !ToggleState;
            if (Clicked != null) Clicked(this, new vxGuiItemClickEventArgs(this));
        }

        public virtual void Draw()
        {
            DrawBox(Bounds, (HasFocus || ToggleState ? Color_Highlight : Color_Normal) * Alpha);
            if (Text != "") DrawText(Text, Position + Padding, Colour_Text, 1);
            DrawBorder();
        }

        public void DrawBox(Rectangle rect, Color colour)
        {
            Engine.SpriteBatch.Draw(DefaultTexture, rect, colour);
        }

        protected void DrawText(string text, Vector2 position, Color colour, float scale)
        {
            if (DoShadow)
                Engine.SpriteBatch.DrawString(Font, text, position + new Vector2(2), Color.Black * ShadowAlpha * Alpha, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            Engine.SpriteBatch.DrawString(Font, text, position, colour * Alpha, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        protected void DrawBorder()
        {
            if (!DoBorder) return;
            Rectangle r = Bounds;
            int b = BorderSize;
            Color c = Color.Black * Alpha;
            DrawBox(new Rectangle(r.X - b, r.Y - b, r.Width + 2 * b, b), c);
            DrawBox(new Rectangle(r.X - b, r.Bottom, r.Width + 2 * b, b), c);
            DrawBox(new Rectangle(r.X - b, r.Y, b, r.Height), c);
            DrawBox(new Rectangle(r.Right, r.Y, b, r.Height), c);
        }
    }

    public class vxGuiManager
    {
        public vxEngine Engine;
        public List<vxGUIBaseItem> Items = new List<vxGUIBaseItem>();
        public float Alpha = 1;
        public vxGUIBaseItem FocusedItem;

        public vxGuiManager(vxEngine engine)
        {
            Engine = engine;
        }

        public bool DoesGuiHaveFocus { get { return FocusedItem != null; } }

        public void Add(vxGUIBaseItem item) { Items.Add(item); }

        public void Remove(vxGUIBaseItem item) { Items.Remove(item); }

        public void Update()
        {
            FocusedItem = null;
            foreach (var item in Items.ToArray())
            {
                item.Alpha = Alpha;
                item.Update();
                if (item.HasFocus) FocusedItem = item;
            }
        }

        public void Draw()
        {
            Engine.SpriteBatch.Begin();
            DrawItems();
            Engine.SpriteBatch.End();
        }

        public void DrawItems()
        {
            foreach (var item in Items)
                item.Draw();
        }
    }

    public class vxGUITheme
    {
        public class vxLoadingScreenTheme { public float PercentageComplete; }

        public vxEngine Engine;
        SpriteFont font, fontSmall;
        public Vector2 Padding = new Vector2(10);
        public Texture2D SplitterTexture;
        public SoundEffect SE_Menu_Confirm, SE_Menu_Hover;
        public vxLoadingScreenTheme vxLoadingScreen = new vxLoadingScreenTheme();
        public vxButtonArtProvider ArtProviderForButtons;
        public vxMenuScreenArtProvider ArtProviderForMenuScreen;
        public vxMenuItemArtProvider ArtProviderForMenuScreenItems;
        public vxMessageBoxArtProvider ArtProviderForMessageBoxes;
        public vxSliderArtProvider ArtProviderForSlider;
        public vxScrollPanelArtProvider ArtProviderForScrollPanel;
        public vxDialogArtProvider ArtProviderForDialogs;
        public vxArtProviderBase ArtProviderForFileDialogItem, ArtProviderForTextboxes;

        public vxGUITheme(vxEngine engine)
        {
            Engine = engine;
            ArtProviderForButtons = new vxButtonArtProvider(engine);
            ArtProviderForMenuScreen = new vxMenuScreenArtProvider(engine);
            ArtProviderForMenuScreenItems = new vxMenuItemArtProvider(engine);
            ArtProviderForMessageBoxes = new vxMessageBoxArtProvider(engine);
            ArtProviderForSlider = new vxSliderArtProvider(engine);
            ArtProviderForScrollPanel = new vxScrollPanelArtProvider(engine);
            ArtProviderForDialogs = new vxDialogArtProvider(engine);
            ArtProviderForFileDialogItem = new vxArtProviderBase(engine);
            ArtProviderForTextboxes = new vxArtProviderBase(engine);
        }

        public SpriteFont Font
        {
            get { return font ?? Engine.InternalAssets.Fonts.MenuFont; }
            set { font = value; }
        }

        public SpriteFont FontSmall
        {
            get { return fontSmall ?? Engine.InternalAssets.Fonts.DebugFont; }
            set { fontSmall = value; }
        }

        public void LoadTheme(string path)
        {
            Font = Engine.InternalAssets.Fonts.MenuFont;
            FontSmall = Engine.InternalAssets.Fonts.DebugFont;
            SplitterTexture = Engine.InternalAssets.Textures.Blank;
        }
    }
}
namespace Weldebex.Lib.Vrtc.GUI.Events
{
    public class vxGuiItemClickEventArgs : EventArgs
    {
        public vxGUIBaseItem GUIitem;
        public vxGuiItemClickEventArgs(vxGUIBaseItem item) { GUIitem = item; }
    }

    public class vxValueChangedEventArgs : EventArgs
    {
        public vxGUIBaseItem GUIitem;
        public float PreviousValue, NewValue;
        public vxValueChangedEventArgs(vxGUIBaseItem item, float previousValue, float newValue)
        {
            GUIitem = item;
            PreviousValue = previousValue;
            NewValue = newValue;
        }
    }
}
