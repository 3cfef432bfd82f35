// Stand-in for the maker's engine Weldebex.Lib.Vrtc: menu entries, buttons, labels, images, increment control, slider and toolbar.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Screens.Menus;

namespace Weldebex.Lib.Vrtc.GUI.Controls
{
    public enum vxEnumButtonTypes { OK, OkCancel, OkApplyCancel, CancelOnly }

    public class vxMenuEntry_GUIArtProvider : vxArtProviderBase
    {
        public vxMenuEntry_GUIArtProvider(vxEngine engine) : base(engine)
        {
            BackgroundColour = Color.DimGray * 0.8f;
        }

        public override void Draw(object guiItem)
        {
            var entry = (vxMenuEntry)guiItem;
            float a = entry.Opacity;
            Engine.SpriteBatch.Draw(entry.Texture ?? BackgroundImage ?? DefaultTexture, entry.Bounds, (entry.HasFocus ? BackgroundHoverColour : BackgroundColour) * a);
            DrawCentredText(entry.Font, entry.Text, entry.Bounds, (entry.HasFocus ? TextHoverColour : TextColour) * a, vxEngine.ScreenSizeScaler);
        }
    }

    public class vxMenuEntry : vxGUIBaseItem
    {
        public vxMenuBaseScreen Screen;
        public vxMenuEntry_GUIArtProvider ArtProvider;
        public Texture2D Texture;
        public event EventHandler<PlayerIndexEventArgs> Selected;

        public vxMenuEntry(vxMenuBaseScreen screen, string text) : base(screen.Engine)
        {
            Screen = screen;
            Text = text;
            ArtProvider = (vxMenuEntry_GUIArtProvider)Engine.GUITheme.ArtProviderForMenuScreenItems.Clone();
            Vector2 size = Font.MeasureString(text) * vxEngine.ScreenSizeScaler + 2 * ArtProvider.Padding;
            Width = (int)size.X;
            Height = (int)size.Y;
        }

        protected override void UpdateBounds() { }

        public override void Update()
        {
            Opacity = Screen.TransitionAlpha;
            bool had = HasFocus;
            base.Update();
            if (HasFocus && !had && Engine.GUITheme.SE_Menu_Hover != null) Engine.GUITheme.SE_Menu_Hover.Play();
        }

        public override void OnClicked() { OnSelectEntry(PlayerIndex.One); }

        public virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Engine.GUITheme.SE_Menu_Confirm != null) Engine.GUITheme.SE_Menu_Confirm.Play();
            if (Selected != null) Selected(this, new PlayerIndexEventArgs(playerIndex));
            base.OnClicked();
        }

        public override void Draw()
        {
            Vector2 size = Font.MeasureString(Text) * vxEngine.ScreenSizeScaler + 2 * ArtProvider.Padding;
            Bounds = new Rectangle((int)(Position.X - ArtProvider.Padding.X), (int)(Position.Y - ArtProvider.Padding.Y), (int)size.X, (int)size.Y);
            ArtProvider.Draw(this);
            Width = Bounds.Width;
            Height = Bounds.Height;
        }
    }

    public class vxButton : vxGUIBaseItem
    {
        public vxButtonArtProvider ArtProvider;

        public vxButton(vxEngine engine, string text, Vector2 position) : base(engine)
        {
            ArtProvider = engine.GUITheme.ArtProviderForButtons;
            Text = text;
            Position = OriginalPosition = position;
            Height = ArtProvider.DefaultHeight;
            UpdateBounds();
        }

        protected override void UpdateBounds()
        {
            Width = Math.Max(ArtProvider.DefaultWidth, (int)(Font.MeasureString(Text).X + 2 * ArtProvider.Padding.X));
            base.UpdateBounds();
        }

        public override void Draw() { ArtProvider.Draw(this); }
    }

    public class vxButtonImage : vxGUIBaseItem
    {
        public Texture2D ButtonImage, HoverButtonImage;
        public bool DrawHoverBackground = true;

        public vxButtonImage(vxEngine engine, Vector2 position, Texture2D image, Texture2D hoverImage)
            : this(engine, position, image, hoverImage, image.Width, image.Height) { }

        public vxButtonImage(vxEngine engine, Vector2 position, Texture2D image, Texture2D hoverImage, int width, int height) : base(engine)
        {
            Position = OriginalPosition = position;
            ButtonImage = image;
            HoverButtonImage = hoverImage;
            Width = width;
            Height = height;
            Color_Normal = Color.White;
            UpdateBounds();
        }

        public override void Draw()
        {
            float a = Alpha * (Enabled ? 1 : 0.4f);
            if (DrawHoverBackground && (HasFocus || ToggleState)) DrawBox(Bounds, Color_Highlight * 0.5f * a);
            Engine.SpriteBatch.Draw(HasFocus && HoverButtonImage != null ? HoverButtonImage : ButtonImage, Bounds, Color_Normal * a);
            DrawBorder();
        }
    }

    public class vxToolbarButton : vxButtonImage
    {
        public vxToolbarButton(vxEngine engine, string texturePath)
            : base(engine, Vector2.Zero, engine.Game.Content.Load<Texture2D>(texturePath), engine.Game.Content.Load<Texture2D>(texturePath)) { }
    }

    public class vxToolbarSpliter : vxGUIBaseItem
    {
        public Texture2D Texture;

        public vxToolbarSpliter(vxEngine engine, int width) : base(engine)
        {
            Width = width;
            Color_Normal = Color.White;
        }

        public override void Draw()
        {
            Engine.SpriteBatch.Draw(Texture ?? DefaultTexture, new Rectangle(Bounds.Center.X - 1, Bounds.Y + 4, 2, Bounds.Height - 8), Color_Normal * Alpha);
        }
    }

    public class vxToolbar : vxGUIBaseItem
    {
        public List<vxGUIBaseItem> ToolbarItems = new List<vxGUIBaseItem>();

        public vxToolbar(vxEngine engine, Vector2 position) : base(engine)
        {
            Position = OriginalPosition = position;
        }

        public void AddItem(vxGUIBaseItem item) { ToolbarItems.Add(item); }

        public override void Update()
        {
            float x = Position.X + Padding.X;
            foreach (var item in ToolbarItems)
            {
                item.Position = new Vector2(x, Position.Y + Padding.Y);
                x += item.Width + Padding.X;
            }
            Width = (int)(x - Position.X);
            base.Update();
            foreach (var item in ToolbarItems)
            {
                item.Alpha = Alpha;
                item.Update();
            }
        }

        public override void Draw()
        {
            DrawBox(Bounds, Color_Normal * Alpha);
            foreach (var item in ToolbarItems)
                item.Draw();
        }
    }

    public class vxLabel : vxGUIBaseItem
    {
        public float Scale = 1;

        public vxLabel(vxEngine engine, string text, Vector2 position) : base(engine)
        {
            Text = text;
            Position = OriginalPosition = position;
            UpdateBounds();
        }

        protected override void UpdateBounds()
        {
            Vector2 size = Font.MeasureString(Text) * Scale;
            Width = (int)size.X;
            Height = (int)size.Y;
            base.UpdateBounds();
        }

        public override void Draw() { DrawText(Text, Position, Colour_Text, Scale); }
    }

    public class vxImage : vxGUIBaseItem
    {
        public Texture2D Texture;
        public float ReqImageAlpha = 1, ReqAlphaStep;
        float imageAlpha = 1;

        // Setting the alpha sets where it rests; ReqImageAlpha then fades it over ReqAlphaStep updates.
        public float ImageAlpha
        {
            get { return imageAlpha; }
            set { imageAlpha = ReqImageAlpha = value; }
        }

        public vxImage(vxEngine engine, Texture2D texture, Vector2 position)
            : this(engine, texture, position, texture.Width, texture.Height) { }

        public vxImage(vxEngine engine, Texture2D texture, Rectangle rectangle)
            : this(engine, texture, rectangle.Location.ToVector2(), rectangle.Width, rectangle.Height) { }

        public vxImage(vxEngine engine, Texture2D texture, Vector2 position, int width, int height) : base(engine)
        {
            Texture = texture;
            Position = OriginalPosition = position;
            Width = width;
            Height = height;
            Color_Normal = Color.White;
            UpdateBounds();
        }

        public override void Update()
        {
            base.Update();
            if (ReqAlphaStep > 0) imageAlpha += (ReqImageAlpha - imageAlpha) / ReqAlphaStep;
        }

        public override void Draw()
        {
            if (DoShadow) DrawBox(new Rectangle(Bounds.X + 4, Bounds.Y + 4, Width, Height), Color.Black * ShadowAlpha * Alpha * ImageAlpha);
            Engine.SpriteBatch.Draw(Texture, Bounds, Color_Normal * Alpha * ImageAlpha);
            DrawBorder();
        }
    }

    public class vxIncrementControl : vxGUIBaseItem
    {
        public static Texture2D LeftArrow, LeftArrowHover, RightArrow, RightArrowHover;
        public static int ButtonSqaureSize = 32;
        public float Value, Min, Max, Step, HalfWidth;
        public event EventHandler<vxValueChangedEventArgs> ValueChanged;
        vxButtonImage left, right;

        public vxIncrementControl(vxEngine engine, string label, Vector2 position, float value, float min, float max, float step, float halfWidth) : base(engine)
        {
            Text = label;
            Position = OriginalPosition = position;
            Value = value;
            Min = min;
            Max = max;
            Step = step;
            HalfWidth = halfWidth;
            int s = ButtonSqaureSize;
            Width = (int)(2 * halfWidth) + 2 * s;
            Height = Math.Max(s, 2 * Font.LineSpacing);
            left = new vxButtonImage(engine, Vector2.Zero, LeftArrow, LeftArrowHover, s, s);
            right = new vxButtonImage(engine, Vector2.Zero, RightArrow, RightArrowHover, s, s);
            left.Clicked += (sender, e) => ChangeValue(-Step);
            right.Clicked += (sender, e) => ChangeValue(Step);
        }

        void ChangeValue(float delta)
        {
            float old = Value;
            Value = MathHelper.Clamp(Value + delta, Min, Max);
            if (Value != old && ValueChanged != null) ValueChanged(this, new vxValueChangedEventArgs(this, old, Value));
        }

        public override void Update()
        {
            base.Update();
            left.Position = Position + new Vector2(0, (Height - ButtonSqaureSize) / 2);
            right.Position = left.Position + new Vector2(ButtonSqaureSize + 2 * HalfWidth, 0);
            foreach (var b in new[] { left, right })
            {
                b.Enabled = Enabled;
                b.Alpha = Alpha;
                b.ClipBounds = ClipBounds;
                b.Update();
            }
        }

        public override void Draw()
        {
            float a = Enabled ? 1 : 0.5f, centre = Position.X + ButtonSqaureSize + HalfWidth;
            Engine.SpriteBatch.DrawString(Font, Text, new Vector2(centre - Font.MeasureString(Text).X / 2, Position.Y), Colour_Text * Alpha * a);
            string v = Value.ToString();
            Engine.SpriteBatch.DrawString(Font, v, new Vector2(centre - Font.MeasureString(v).X / 2, Position.Y + Font.LineSpacing), Colour_Text * Alpha * a);
            left.Draw();
            right.Draw();
        }
    }

    public class vxSlider : vxGUIBaseItem
    {
        public vxSliderArtProvider ArtProvider;
        public float Value, Min, Max, TotalWidth, TotalHeight = 4;
        public Vector2 SliderPosition;
        public Rectangle MarkerRec;
        public event EventHandler<vxValueChangedEventArgs> ValueChanged;
        bool dragging;

        public vxSlider(vxEngine engine, float min, float max, float value, Vector2 position) : base(engine)
        {
            ArtProvider = engine.GUITheme.ArtProviderForSlider;
            Min = min;
            Max = max;
            Value = value;
            Position = OriginalPosition = position;
            Width = 200;
            Height = 24;
            Color_Normal = Color.White;
        }

        public override void Update()
        {
            var input = Engine.InputManager;
            HasFocus = IsUnderCursor(new Rectangle((int)Position.X, (int)Position.Y, Width, Height));
            if (HasFocus && input.IsNewMouseButtonPress(MouseButtons.Left)) dragging = true;
            if (input.IsNewMouseButtonRelease(MouseButtons.Left)) dragging = false;
            if (dragging)
            {
                float old = Value;
                Value = Min + MathHelper.Clamp((input.Cursor.X - Position.X) / Width, 0, 1) * (Max - Min);
                if (Value != old && ValueChanged != null) ValueChanged(this, new vxValueChangedEventArgs(this, old, Value));
            }
            TotalWidth = Width;
            SliderPosition = Position + new Vector2((Value - Min) / (Max - Min) * Width - Height / 2, 0);
            Bounds = new Rectangle((int)SliderPosition.X, (int)SliderPosition.Y, Height, Height);
            MarkerRec = new Rectangle((int)Position.X, (int)(Position.Y + Height / 2 - TotalHeight / 2), Width, (int)TotalHeight);
        }

        public override void Draw() { ArtProvider.Draw(this); }
    }
}
