/*
 * A file-dialog row that also carries the parsed level file. After the base row is drawn, it
 * prints the level's title and its width and height near the row's top edge.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.App.CartoonPhysics.Serialization;

namespace Weldebex.App.CartoonPhysics.GUI.Controls
{
    public class FileDialogItem : vxFileDialogItem
    {
        public CartoonPhysicsLevelFile LevelFile;

        public FileDialogItem(vxEngine Engine, CartoonPhysicsLevelFile LevelFile, string FilePath, Vector2 Position, Texture2D Thumbnail, int ElementIndex)
            : base(Engine, FilePath, Position, Thumbnail, ElementIndex)
        {
            this.LevelFile = LevelFile;
        }

        public override void Draw()
        {
            base.Draw();

            string info = string.Format("{0} ({1}x{2})", LevelFile.Title, LevelFile.LevelWidth, LevelFile.LevelHeight);
            Vector2 size = Engine.GUITheme.Font.MeasureString(info);
            // Right-aligned with a 10-pixel margin and placed 4 pixels below the top of the row.
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, info, new Vector2(Bounds.Right - size.X - 10, Bounds.Y + 4), Color.Black * Alpha);
        }
    }
}
