/*
 * A GUI row holding an image button and a text label. All sizes come from GetScaledSize, so the
 * row scales with the screen. Draw lays out and updates the children against the row's position,
 * then paints a translucent background and the children on top.
 */
using System;
using System.Collections.Generic;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Core;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.GUI.Controls;

namespace Weldebex.App.CartoonPhysics
{
	public class ImageTextGuiItem : vxGUIBaseItem
    {
        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }
        public vxButtonImage Button;
        public vxLabel Label;

        public String Text { get { return Label.Text; } set { Label.Text = value; } }
        /// <summary>
        /// With a single texture, the same image is used for both the normal and hover states.
        /// </summary>
        public ImageTextGuiItem(vxEngine Engine, Texture2D texture, String text, Vector2 Position)
            : this(Engine, texture, texture, text, Position)
        { }
        List<vxGUIBaseItem> GUIItemList = new List<vxGUIBaseItem>(); 
        public ImageTextGuiItem(vxEngine Engine, Texture2D texture, Texture2D hovertexture, String text, Vector2 Position) : base(Engine)
        {
            this.Engine = Engine;
            this.Position = Position;
            this.OriginalPosition = Position;
            Padding = new Vector2(vxEngine.GetScaledSize(5));
            Height = vxEngine.GetScaledSize(48);
            // Width is reduced by the starting X, so the right edge always ends at the scaled 450.
            // For example, an X of 50 gives a width of scaled(450) - 50.
            Width = vxEngine.GetScaledSize(450) - ((int)Position.X);

            // The button is a square that fits inside the row after padding above and below. At a
            // scale of 1 this is 48 - 2 × 5 = 38.
            int buttonSize = Height - (int)(Padding.X * 2);
            
            Button = new vxButtonImage(Engine, new Vector2(Padding.X * 2, Padding.Y), texture, hovertexture, buttonSize, buttonSize);
            Button.Position = Position + Button.OriginalPosition;
            this.GUIItemList.Add(Button);
            // Centres the label vertically, for example 24 - LineSpacing / 2 at a scale of 1.
            int labelOffsetY = (Height / 2) - (Engine.GUITheme.Font.LineSpacing/2);
            // The button starts at 2 × padding, so the label begins three paddings after the
            // button's right edge. At a scale of 1 that is 25 + 38 = 63.
            Label = new vxLabel(Engine, text, new Vector2(Padding.X * 5 + buttonSize, Padding.Y + labelOffsetY));
            Label.Position = Position + Label.OriginalPosition;
            Label.Scale = vxEngine.ScreenSizeScaler;
            this.GUIItemList.Add(Label);

            Label.Font = Engine.GUITheme.Font;

            this.Font = Engine.GUITheme.Font;

            foreach (var guiitem in GUIItemList)
            {
                guiitem.Font = this.Font;
            }

        }



        public override void Draw()
        {
            foreach (var guiitem in GUIItemList)
            {
                guiitem.Position = Position + guiitem.OriginalPosition;
                guiitem.Update();
                guiitem.Alpha = Alpha;
            }

            base.Draw();


            // The background's alpha is multiplied by the row's Alpha, so it fades along with the
            // children.
            Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, Bounds, Color.Black * 0.5f * Alpha);

            foreach (var guiitem in GUIItemList)
            {
                guiitem.Draw();
            }
        }
    }
}
