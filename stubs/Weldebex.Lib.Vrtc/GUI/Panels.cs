// Stand-in for the maker's engine Weldebex.Lib.Vrtc: scroll panels, their items and scroll bar, tab controls and slide-out tabs.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;

namespace Weldebex.Lib.Vrtc.GUI.Controls
{
    public class vxScrollPanelItem : vxGUIBaseItem
    {
        public Texture2D ButtonImage;
        public bool IsSelected;

        public vxScrollPanelItem(vxEngine engine, string text, Vector2 position, Texture2D buttonImage, int index) : base(engine)
        {
            Text = text;
            Position = OriginalPosition = position;
            ButtonImage = buttonImage;
            Index = index;
            Height = 64;
        }

        public virtual void ThisSelect() { IsSelected = true; }

        public virtual void UnSelect() { IsSelected = false; }

        public override void Draw()
        {
            DrawBox(Bounds, (HasFocus || IsSelected ? Color_Highlight : Color_Normal) * Alpha);
            if (ButtonImage != null) Engine.SpriteBatch.Draw(ButtonImage, new Rectangle(Bounds.X, Bounds.Y, Height, Height), Color.White * Alpha);
            if (Text != "") DrawText(Text, Position + new Vector2(Height + 32, 5), Colour_Text, 1);
            DrawBorder();
        }
    }

    public class vxScrollPanelSpliter : vxScrollPanelItem
    {
        public static Color BackgrounColour = Color.DarkOrange;
        public static bool DoUnderline = true;

        public vxScrollPanelSpliter(vxEngine engine, string text) : base(engine, text, Vector2.Zero, null, 0)
        {
            Color_Normal = BackgrounColour;
            Height = Font.LineSpacing + 2 * (int)Padding.Y;
        }

        public override void Draw()
        {
            DrawBox(Bounds, Color_Normal * Alpha);
            DrawText(Text, Position + Padding, Colour_Text, 1);
            if (DoUnderline) DrawBox(new Rectangle(Bounds.X, Bounds.Bottom - 2, Bounds.Width, 2), Colour_Text * Alpha);
        }
    }

    public class vxScrollBar : vxGUIBaseItem
    {
        public static Texture2D Texture;
        public static Color NormalColor = Color.Gray;
        public vxScrollPanel Panel;
        public float TravelPosition, ContentHeight;
        bool dragging;

        public vxScrollBar(vxScrollPanel panel) : base(panel.Engine)
        {
            Panel = panel;
            Width = 24;
        }

        int ThumbHeight { get { return ContentHeight <= Height ? Height : Math.Max(Width, (int)(Height * Height / ContentHeight)); } }

        public float MaxTravel { get { return Math.Max(0, ContentHeight - Height); } }

        public override void Update()
        {
            var input = Engine.InputManager;
            Height = Panel.Height;
            Position = Panel.Position + new Vector2(Panel.Width - Width, 0);
            UpdateBounds();
            HasFocus = IsUnderCursor(Bounds);
            if (HasFocus && input.IsNewMouseButtonPress(MouseButtons.Left)) dragging = true;
            if (input.IsNewMouseButtonRelease(MouseButtons.Left)) dragging = false;
            if (dragging && Height > ThumbHeight)
                TravelPosition = (input.Cursor.Y - Position.Y - ThumbHeight / 2) / (Height - ThumbHeight) * MaxTravel;
            TravelPosition = MathHelper.Clamp(TravelPosition, 0, MaxTravel);
        }

        public override void Draw()
        {
            DrawBox(Bounds, Color.Black * 0.3f * Alpha);
            int y = MaxTravel > 0 ? (int)(TravelPosition / MaxTravel * (Height - ThumbHeight)) : 0;
            Engine.SpriteBatch.Draw(Texture ?? DefaultTexture, new Rectangle(Bounds.X + 2, Bounds.Y + y, Width - 4, ThumbHeight), (HasFocus ? Color_Highlight : NormalColor) * Alpha);
        }
    }

    public class vxScrollPanel : vxGUIBaseItem
    {
        static readonly RasterizerState Scissor = new RasterizerState { ScissorTestEnable = true };
        public vxScrollPanelArtProvider ArtProvider;
        public List<vxGUIBaseItem> Items = new List<vxGUIBaseItem>();
        public vxScrollBar ScrollBar;
        public bool AutoArrangeItems = true;

        public vxScrollPanel(vxEngine engine, Vector2 position, int width, int height) : this(engine, position, width, height, 24) { }

        public vxScrollPanel(vxEngine engine, Vector2 position, int width, int height, int scrollBarWidth) : base(engine)
        {
            ArtProvider = engine.GUITheme.ArtProviderForScrollPanel;
            Position = OriginalPosition = position;
            Width = width;
            Height = height;
            ScrollBar = new vxScrollBar(this) { Width = scrollBarWidth };
        }

        public int ScrollBarWidth
        {
            get { return ScrollBar.Width; }
            set { ScrollBar.Width = value; }
        }

        public void AddItem(vxGUIBaseItem item) { Items.Add(item); }

        public void Clear()
        {
            Items.Clear();
            ScrollBar.TravelPosition = 0;
        }

        public override void Update()
        {
            base.Update();
            if (HasFocus) ScrollBar.TravelPosition -= Engine.InputManager.ScrollWheelDelta / 4f;
            Arrange();
            ScrollBar.Alpha = Alpha;
            ScrollBar.Update();
            Rectangle visible = new Rectangle(Bounds.X, Bounds.Y, Width - ScrollBarWidth, Height);
            if (ClipBounds != null) visible = Rectangle.Intersect(visible, ClipBounds.Value);
            foreach (var item in Items.ToArray())
            {
                item.ClipBounds = visible;
                item.Update();
            }
        }

        void Arrange()
        {
            float inner = Width - ScrollBarWidth, x = Padding.X, y = Padding.Y, rowHeight = 0, bottom = 0;
            Vector2 offset = Position - new Vector2(0, ScrollBar.TravelPosition);
            foreach (var item in Items)
            {
                if (AutoArrangeItems)
                {
                    if (item.Width <= 0 || item is vxScrollPanelSpliter) item.Width = (int)(inner - 2 * Padding.X);
                    if (x + item.Width > inner && x > Padding.X)
                    {
                        x = Padding.X;
                        y += rowHeight + Padding.Y;
                        rowHeight = 0;
                    }
                    item.Position = offset + new Vector2(x, y);
                    x += item.Width + Padding.X;
                    rowHeight = Math.Max(rowHeight, item.Height);
                    bottom = y + rowHeight;
                }
                else
                {
                    item.Position = offset + item.OriginalPosition;
                    bottom = Math.Max(bottom, item.OriginalPosition.Y + item.Height);
                }
            }
            ScrollBar.ContentHeight = bottom + Padding.Y;
        }

        public override void Draw()
        {
            var batch = Engine.SpriteBatch;
            var device = Engine.GraphicsDevice;
            ArtProvider.Alpha = Alpha;
            ArtProvider.ScissorRectangle = Bounds;
            ArtProvider.DrawPanelBackground(this);
            batch.End();
            Rectangle old = device.ScissorRectangle;
            device.ScissorRectangle = Rectangle.Intersect(Bounds, device.Viewport.Bounds);
            batch.Begin(rasterizerState: Scissor);
            ArtProvider.DrawPanelInternals(this);
            batch.End();
            device.ScissorRectangle = old;
            batch.Begin();
        }
    }

    public class vxTabControl : vxGUIBaseItem
    {
        public List<vxTabPageControl> Pages = new List<vxTabPageControl>();
        public vxTabPageControl SelectedPage;

        public vxTabControl(vxEngine engine, Rectangle bounds) : base(engine)
        {
            Position = OriginalPosition = bounds.Location.ToVector2();
            Width = bounds.Width;
            Height = bounds.Height;
            UpdateBounds();
        }

        public void Add(vxTabPageControl page)
        {
            Pages.Add(page);
            if (SelectedPage == null) SelectedPage = page;
        }

        public override void Update()
        {
            base.Update();
            float x = Position.X;
            foreach (var page in Pages)
            {
                page.Tab.Position = new Vector2(x, Position.Y);
                x += page.Tab.Width + 4;
                page.Tab.Alpha = Alpha;
                page.Tab.Update();
            }
            if (SelectedPage != null)
            {
                SelectedPage.Alpha = Alpha;
                SelectedPage.Update();
            }
        }

        public override void Draw()
        {
            DrawBox(Bounds, Color_Normal * Opacity * Alpha);
            foreach (var page in Pages)
                page.Tab.Draw();
            if (SelectedPage != null) SelectedPage.Draw();
        }
    }

    public class vxTabPageTab : vxGUIBaseItem
    {
        public static int TabHeight = 48;
        public vxTabPageControl Page;

        public vxTabPageTab(vxTabPageControl page) : base(page.Engine)
        {
            Page = page;
            Text = page.Text;
            Width = (int)(Font.MeasureString(Text).X + 4 * Padding.X);
            Height = TabHeight;
            Clicked += (sender, e) => Page.TabControl.SelectedPage = Page;
        }

        public override void Draw()
        {
            bool lit = HasFocus || Page.TabControl.SelectedPage == Page;
            DrawBox(Bounds, (lit ? Color_Highlight : Color_Normal) * Alpha);
            DrawText(Text, Position + new Vector2(2 * Padding.X, (Height - Font.LineSpacing) / 2), Colour_Text, 1);
        }
    }

    public class vxTabPageControl : vxGUIBaseItem
    {
        public vxTabControl TabControl;
        public vxTabPageTab Tab;
        public List<vxGUIBaseItem> Items = new List<vxGUIBaseItem>();

        public vxTabPageControl(vxTabControl tabControl, string text) : base(tabControl.Engine)
        {
            TabControl = tabControl;
            Text = text;
            Position = OriginalPosition = tabControl.Position + new Vector2(0, vxTabPageTab.TabHeight);
            Width = tabControl.Width;
            Height = tabControl.Height - vxTabPageTab.TabHeight;
            UpdateBounds();
            Tab = new vxTabPageTab(this);
        }

        public void Add(vxGUIBaseItem item) { Items.Add(item); }

        public override void Update()
        {
            Position = TabControl.Position + new Vector2(0, vxTabPageTab.TabHeight);
            base.Update();
            foreach (var item in Items.ToArray())
            {
                item.Position = Position + item.OriginalPosition;
                item.Alpha = Alpha;
                item.Update();
            }
        }

        public override void Draw()
        {
            DrawBox(Bounds, Color_Normal * Opacity * Alpha);
            foreach (var item in Items)
                item.Draw();
        }
    }

    public class vxSlideTabControl : vxGUIBaseItem
    {
        public List<vxSlideTabPage> Pages = new List<vxSlideTabPage>();
        public Vector2 Offset;
        public vxGUIItemOrientation Orientation;

        public vxSlideTabControl(vxEngine engine, int width, int height, Vector2 offset, vxGUIItemOrientation orientation) : base(engine)
        {
            Width = width;
            Height = height;
            Offset = offset;
            Orientation = orientation;
        }

        public void AddItem(vxSlideTabPage page)
        {
            page.Index = Pages.Count;
            Pages.Add(page);
        }

        public void CloseAllTabs()
        {
            foreach (var page in Pages)
                page.IsOpen = false;
        }

        public override void Update()
        {
            HasFocus = false;
            foreach (var page in Pages)
            {
                page.Update();
                HasFocus |= page.HasFocus;
            }
        }

        public override void Draw()
        {
            foreach (var page in Pages)
                page.Draw();
        }
    }

    public class vxSlideTabPage : vxGUIBaseItem
    {
        public vxSlideTabControl TabControl;
        public List<vxGUIBaseItem> Items = new List<vxGUIBaseItem>();
        public bool IsOpen;
        float openAmount;
        Rectangle tab;
        bool overTab;

        public vxSlideTabPage(vxEngine engine, vxSlideTabControl tabControl, string text) : base(engine)
        {
            TabControl = tabControl;
            Text = text;
            Color_Normal = Color.Black * 0.75f;
        }

        public void AddItem(vxGUIBaseItem item) { Items.Add(item); }

        public void ClearItems() { Items.Clear(); }

        public void Open()
        {
            TabControl.CloseAllTabs();
            IsOpen = true;
        }

        public override void Update()
        {
            var c = TabControl;
            openAmount += ((IsOpen ? 1 : 0) - openAmount) / 4;
            Width = c.Width;
            Height = c.Height - (int)c.Offset.Y;
            Position = c.Position + new Vector2(-Width * (1 - openAmount), c.Offset.Y);
            UpdateBounds();
            int tabSize = Math.Max(24, (int)c.Offset.X);
            tab = new Rectangle(Bounds.Right, Bounds.Y + Index * tabSize * 3, tabSize, tabSize * 3);
            overTab = IsUnderCursor(tab);
            HasFocus = overTab || (openAmount > 0.05f && IsUnderCursor(Bounds));
            if (CheckClick(overTab))
            {
                if (IsOpen) IsOpen = false;
                else Open();
            }
            foreach (var item in Items.ToArray())
            {
                item.Position = Position + item.OriginalPosition;
                if (IsOpen && Enabled) item.Update();
            }
        }

        public override void Draw()
        {
            float a = Enabled ? 1 : 0.5f;
            DrawBox(tab, (overTab ? Color_Highlight : Color_Normal) * a);
            Engine.SpriteBatch.DrawString(Font, Text, new Vector2(tab.X + (tab.Width - Font.LineSpacing) / 2, tab.Bottom - Padding.Y), Colour_Text * a, -MathHelper.PiOver2, Vector2.Zero, 1, SpriteEffects.None, 0);
            if (openAmount < 0.01f) return;
            DrawBox(Bounds, Color_Normal);
            foreach (var item in Items)
                item.Draw();
        }
    }
}
