// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the art providers that draw the GUI controls, menus and message boxes.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.Screens.Menus;

namespace Weldebex.Lib.Vrtc.GUI.ArtProviders
{
    public class vxArtProviderBase
    {
        public vxEngine Engine;
        public float Alpha = 1;
        public Vector2 Padding = new Vector2(10);
        public Color BackgroundColour = Color.DimGray, BackgroundHoverColour = Color.DarkOrange;
        public Color TextColour = Color.White, TextHoverColour = Color.Black;
        public Texture2D BackgroundImage;
        SpriteFont font;

        public vxArtProviderBase(vxEngine engine)
        {
            Engine = engine;
        }

        public SpriteFont Font
        {
            get { return font ?? Engine.GUITheme.Font; }
            set { font = value; }
        }

        public Texture2D DefaultTexture { get { return Engine.InternalAssets.Textures.Blank; } }

        public Vector2 GetTextSize(string text) { return Font.MeasureString(text); }

        public vxArtProviderBase Clone() { return (vxArtProviderBase)MemberwiseClone(); }

        public virtual void Draw(object guiItem) { }

        protected void DrawCentredText(SpriteFont font, string text, Rectangle rect, Color colour, float scale)
        {
            Vector2 size = font.MeasureString(text) * scale;
            Vector2 pos = new Vector2(rect.X + (rect.Width - size.X) / 2, rect.Y + (rect.Height - size.Y) / 2);
            Engine.SpriteBatch.DrawString(font, text, pos, colour, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
    }

    public class vxButtonArtProvider : vxArtProviderBase
    {
        public int DefaultWidth = 150, DefaultHeight = 40;

        public vxButtonArtProvider(vxEngine engine) : base(engine)
        {
            BackgroundColour = Color.LightGray;
            TextColour = Color.Black;
        }

        public override void Draw(object guiItem)
        {
            var item = (vxGUIBaseItem)guiItem;
            bool lit = item.HasFocus || item.ToggleState;
            float a = item.Alpha * (item.Enabled ? 1 : 0.5f);
            Engine.SpriteBatch.Draw(BackgroundImage ?? DefaultTexture, item.Bounds, (lit ? BackgroundHoverColour : BackgroundColour) * a);
            DrawCentredText(item.Font, item.Text, item.Bounds, (lit ? TextHoverColour : TextColour) * a, 1);
        }
    }

    public class vxMenuItemArtProvider : vxMenuEntry_GUIArtProvider
    {
        public vxMenuItemArtProvider(vxEngine engine) : base(engine) { }
    }

    public class vxMenuScreenArtProvider : vxArtProviderBase
    {
        public TextJustification TextJustification = TextJustification.Center;
        public Texture2D TitleBackground;
        public bool DoTitleTextShadow;
        public float TitleShadowAlpha = 0.5f;
        public Vector2 TitlePosition, TitlePadding = new Vector2(20), Margin = new Vector2(0, 10), MenuStartPosition;

        public vxMenuScreenArtProvider(vxEngine engine) : base(engine) { }

        public virtual void SetTitlePosition(vxMenuBaseScreen MenuScreen)
        {
            TitlePosition = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2, 80) - Font.MeasureString(MenuScreen.MenuTitle) * vxEngine.ScreenSizeScaler / 2;
        }

        protected virtual void UpdateMenuEntryLocations(vxMenuBaseScreen MenuScreen)
        {
            Vector2 pos = MenuStartPosition;
            foreach (vxMenuEntry entry in MenuScreen.MenuEntries)
            {
                float w = entry.Font.MeasureString(entry.Text).X * vxEngine.ScreenSizeScaler;
                float x = TextJustification == TextJustification.Center ? pos.X - w / 2 : TextJustification == TextJustification.Right ? pos.X - w : pos.X;
                entry.Position = new Vector2(x, pos.Y);
                pos.Y += entry.Height + Margin.Y;
            }
        }

        public override void Draw(object guiItem)
        {
            var screen = (vxMenuBaseScreen)guiItem;
            if (MenuStartPosition == Vector2.Zero)
                MenuStartPosition = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2, Engine.GraphicsDevice.Viewport.Height / 3);
            SetTitlePosition(screen);
            UpdateMenuEntryLocations(screen);
            float a = screen.TransitionAlpha;
            foreach (vxMenuEntry entry in screen.MenuEntries)
                entry.Draw();
            if (DoTitleTextShadow)
                Engine.SpriteBatch.DrawString(Font, screen.MenuTitle, TitlePosition + new Vector2(4), Color.Black * TitleShadowAlpha * a, 0, Vector2.Zero, vxEngine.ScreenSizeScaler, SpriteEffects.None, 0);
            Engine.SpriteBatch.DrawString(Font, screen.MenuTitle, TitlePosition, TextColour * a, 0, Vector2.Zero, vxEngine.ScreenSizeScaler, SpriteEffects.None, 0);
        }
    }

    public class vxDialogArtProvider : vxArtProviderBase
    {
        public Rectangle BoundingGUIRectangle;

        public vxDialogArtProvider(vxEngine engine) : base(engine)
        {
            BackgroundColour = Color.DimGray * 0.9f;
        }

        public override void Draw(object guiItem)
        {
            var dialog = (vxDialogBase)guiItem;
            float a = dialog.TransitionAlpha;
            Engine.SpriteBatch.Draw(BackgroundImage ?? DefaultTexture, BoundingGUIRectangle, BackgroundColour * a);
            Engine.SpriteBatch.DrawString(Font, dialog.Title, BoundingGUIRectangle.Location.ToVector2() + Padding, TextColour * a);
        }
    }

    public class vxMessageBoxArtProvider : vxArtProviderBase
    {
        public Color TitleTextColour = Color.White, TitleBackgroundColour = Color.Black * 0.75f;
        public Texture2D TitleBackgroundImage;
        public Vector2 TitlePadding = new Vector2(10), TitleShadowPadding = new Vector2(4), TitlePosition;
        public bool DoTitleTextShadow;
        public float TitleShadowAlpha = 0.5f, TitleAlpha = 1;
        public Rectangle FormBoundingRectangle, TitleBoundingRectangle;

        public vxMessageBoxArtProvider(vxEngine engine) : base(engine) { }

        public override void Draw(object guiItem)
        {
            var box = (vxMessageBox)guiItem;
            float a = box.TransitionAlpha;
            FormBoundingRectangle = box.backgroundRectangle;
            FormBoundingRectangle.Inflate(Padding.X, Padding.Y);
            Engine.SpriteBatch.Draw(BackgroundImage ?? DefaultTexture, FormBoundingRectangle, BackgroundColour * a);
            Engine.SpriteBatch.DrawString(Font, box.Title, box.textTitlePosition, TitleTextColour * TitleAlpha * a);
            Engine.SpriteBatch.DrawString(Font, box.message, box.textPosition, TextColour * Alpha * a);
        }
    }

    public class vxSliderArtProvider : vxArtProviderBase
    {
        public Texture2D SliderTexture;

        public vxSliderArtProvider(vxEngine engine) : base(engine) { }

        public override void Draw(object guiItem)
        {
            var slider = (vxSlider)guiItem;
            Engine.SpriteBatch.Draw(DefaultTexture, slider.MarkerRec, Color.Black * slider.Alpha);
            Engine.SpriteBatch.Draw(SliderTexture ?? DefaultTexture, slider.Bounds, slider.Color_Normal * slider.Alpha);
        }
    }

    public class vxScrollPanelArtProvider : vxArtProviderBase
    {
        public Rectangle ScissorRectangle;

        public vxScrollPanelArtProvider(vxEngine engine) : base(engine)
        {
            BackgroundColour = Color.Black * 0.5f;
        }

        public virtual void DrawPanelBackground(vxScrollPanel panel)
        {
            Engine.SpriteBatch.Draw(DefaultTexture, ScissorRectangle, BackgroundColour * Alpha);
        }

        public virtual void DrawPanelInternals(vxScrollPanel panel)
        {
            foreach (var item in panel.Items)
                item.Draw();
            panel.ScrollBar.Draw();
        }
    }
}
