/*
 * Renders one credit entry in a scroll panel: a square thumbnail on the left and, to its right,
 * three small-font lines for author, license and link. The constructor adds a label to each of the
 * three strings once. Draw lays them out relative to Position every frame, after the base item has
 * drawn itself.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Core.Interfaces;
using Weldebex.Lib.Vrtc.Database;

namespace Weldebex.App.CartoonPhysics
{
    public class AssetsCreditsScreenItem : vxScrollPanelItem
    {
        public LevelBase CurrentLevel
        {
            get { return (LevelBase)Engine.Current2DSceneBase; }
        }
        Texture2D Texture;
        string SourceTitle = "";
        string License = "";
        string Source = "";
        public AssetsCreditsScreenItem(vxEngine Engine, Texture2D Texture, string Name, string SourceTitle, string License, string Source)
            : base(Engine, "", Vector2.Zero, null, 0)
        {
            // Height 96 also sets the thumbnail's size, because Draw uses Height as both the width
            // and the height of the image square.
            Height = 96;
            this.Texture = Texture;
            Text = Name;
            this.SourceTitle = "By: " + SourceTitle;
            this.License = "License: "+ License;
            this.Source = "Link:"+Source;
            this.Engine = Engine;
            Bounds = new Rectangle(0, 0, 64, Height);
        }
        public override void Draw()
        {
            base.Draw();
            // The default texture is drawn first, in the same square, as a backing under the
            // credited texture.
            Engine.SpriteBatch.Draw(DefaultTexture, new Rectangle((int)Position.X, (int)Position.Y, Height, Height), Color.White);
            Engine.SpriteBatch.Draw(Texture, new Rectangle((int)Position.X, (int)Position.Y, Height, Height), Color.White);

            // The text column starts 32 px right of the thumbnail. The first line sits one
            // large-font line plus 5 px below the top, which leaves that first line free.
            Engine.SpriteBatch.DrawString(Engine.GUITheme.FontSmall, SourceTitle, new Vector2((int)Position.X + Height + 32, (int)Position.Y +
                                5 + Engine.GUITheme.Font.LineSpacing), Colour_Text);

            // Each later line moves down by one more FontSmall.LineSpacing.
            Engine.SpriteBatch.DrawString(Engine.GUITheme.FontSmall, License, new Vector2((int)Position.X + Height + 32, (int)Position.Y +
                                5 + Engine.GUITheme.Font.LineSpacing + Engine.GUITheme.FontSmall.LineSpacing), Colour_Text);

            Engine.SpriteBatch.DrawString(Engine.GUITheme.FontSmall, Source, new Vector2((int)Position.X + Height + 32, (int)Position.Y +
                                5 + Engine.GUITheme.Font.LineSpacing+2*Engine.GUITheme.FontSmall.LineSpacing), Colour_Text);
            
        }
    }
}
