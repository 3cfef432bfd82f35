/*
 * Draws one GUI row: a square icon as tall as the row, the label 10 pixels right of it and the
 * value flush with the right edge, all in black faded by Alpha. The row is 48 by 420 scaled by the
 * engine's screen scaler, and Bounds is rebuilt from Position on each Draw, so a moved row is
 * drawn where it now is.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;

namespace Weldebex.App.CartoonPhysics
{
    public class SuccessGuiItem : vxGUIBaseItem
    {
        Texture2D Icon;
        string Label;
        string Value;

        public SuccessGuiItem(vxEngine Engine, Texture2D Icon, string Label, string Value, Vector2 Position) : base(Engine)
        {
            this.Icon = Icon;
            this.Label = Label;
            this.Value = Value;
            this.Position = Position;
            OriginalPosition = Position;
            Height = vxEngine.GetScaledSize(48);
            Width = vxEngine.GetScaledSize(420);
        }

        public override void Draw()
        {
            Bounds = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
            Engine.SpriteBatch.Draw(Icon, new Rectangle(Bounds.X, Bounds.Y, Height, Height), Color.White * Alpha);

            // Centres one text line in the row with integer division: Height 48 and LineSpacing 21
            // give an offset of 13.
            float textY = Bounds.Y + (Height - Engine.GUITheme.Font.LineSpacing) / 2;
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, Label, new Vector2(Bounds.X + Height + 10, textY), Color.Black * Alpha);

            Vector2 valueSize = Engine.GUITheme.Font.MeasureString(Value);
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, Value, new Vector2(Bounds.Right - valueSize.X, textY), Color.Black * Alpha);
        }
    }
}
