/*
 * Shows a small centred "Saving..." panel and, while it is up, writes the current level to disk.
 * Update counts frames: the panel draws first, Save runs on the 20th update and the screen exits
 * on the 40th. Save collects items and statistics into the level file, then writes the XML, images
 * and file info into a working folder. It then packs that folder into a .sbx archive under the
 * target path, or in dump mode leaves the loose files in a dump subfolder.
 */
using System;
using System.Xml.Serialization;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc;

using Weldebex.Lib.Vrtc.Core;

using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Input.Events;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.Screens;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Screens.Transitions;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.App.CartoonPhysics.Serialization;

using Virt = Weldebex.Lib.Vrtc.Diagnostics;
namespace Weldebex.App.CartoonPhysics
{
    public class SaveScreen : CustomvxMenuBaseScreen
    {
        LevelBase Level;
        public string Text = "";
        SpriteFont font;

        /// <summary>
        /// LoadContent recomputes the width from the icon and text sizes, while the height stays
        /// 120.
        /// </summary>
        int width = 640;
        int height = 120;
        public Vector2 ImgPosition = new Vector2(50);
        Rectangle BackgroundBounds;
        Vector2 TextPosition;
        public static Texture2D SavingTexture;

        public SaveScreen(LevelBase Level, string path)
            : base("")
        {
            this.Level = Level;
            this.path = path;
            this.TransitionOnTime = TimeSpan.FromSeconds(.2f);
            this.TransitionOffTime = TimeSpan.FromSeconds(.2f);
        }
        public override void LoadContent()
        {
            base.LoadContent();
            SavingTexture = Engine.Game.Content.Load<Texture2D>(@"Textures/Editor/tlbr/file/file_save");
            Viewport view = Engine.GraphicsDevice.Viewport;
            font = Engine.GUITheme.Font;
            Text = "Saving...";
            // Adds 50 pixels of margin on each side plus the icon, a 10 pixel gap and the text.
            // For example, a 64 pixel icon and 100 pixel text give 274.
            width = (int)(50 + SavingTexture.Width + 10 + font.MeasureString(Text).X + 50);
            BackgroundBounds = new Rectangle((view.Bounds.Width - width) / 2,
                                              (view.Bounds.Height - height) / 2,
                                              width, height);
            ImgPosition = BackgroundBounds.Location.ToVector2() + new Vector2(35, 25);
            TextPosition = ImgPosition + new Vector2(25 + SavingTexture.Width, 20);
        }

        int Counter;
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            Counter++;
            // Counter is never reset, so each SaveScreen saves exactly once. It then closes 20
            // updates after the save.
            if (Counter == 20) Save();
            if (Counter == 40) this.ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            Engine.SpriteBatch.Begin();
            // The rectangle is shifted 5 pixels to draw the drop shadow, then shifted back so the
            // border and fill use the real bounds.
            BackgroundBounds.Location += new Point(5);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, BackgroundBounds, Color.Black * TransitionAlpha * .75f);
            BackgroundBounds.Location -= new Point(5);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, BackgroundBounds.GetBorder(2), Color.Black * TransitionAlpha);
            Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, BackgroundBounds, Color.White * TransitionAlpha);

            Engine.SpriteBatch.Draw(SavingTexture, (ImgPosition + new Vector2(4)), Color.Black * TransitionAlpha * .75f);
            Engine.SpriteBatch.Draw(SavingTexture, ImgPosition, Color.White * TransitionAlpha);
            Engine.SpriteBatch.DrawString(font, Text, TextPosition, Color.Black * TransitionAlpha);
            Engine.SpriteBatch.End();
        }

        string path = "";
        //Save here
        private void Save()
        {
            vxConsole.WriteLine("============================================");
            vxConsole.WriteLine("Saving File : '" + Level.FileName + "'");
            // PrepForSave runs on every item, but only items with SaveEntity set become entries in
            // the file.
            foreach (ItemBase item in Level.List_ItemBase)
            {
                item.PrepForSave();
                if (item.SaveEntity)
                    Level.LevelFile.item.Add(new ItemStruct(
                        item.Name,
                        item.ItemType,
                        item.Position,
                        item.Rotation,
                        item.ItemDirection,
                        item.UserDefinedData01,
                        item.UserDefinedData02,
                        item.UserDefinedData03,
                        item.UserDefinedData04,
                        item.UserDefinedData05));
            }

            foreach (var item in Level.ItemRegister)
                Level.LevelFile.levelItemStat.Add(item.Value);

            int width = Engine.GraphicsDevice.PresentationParameters.BackBufferWidth;
            int height = Engine.GraphicsDevice.PresentationParameters.BackBufferHeight;
            // Null images are replaced with the blank texture so the two image writes below always
            // have a texture to save.
            if (Level.LevelStartImage == null)
                Level.LevelStartImage = Engine.InternalAssets.Textures.Blank;

            if (Level.LevelSolutionImage == null)
                Level.LevelSolutionImage = Engine.InternalAssets.Textures.Blank;

            string Temporay_Save_Path = Engine.TempDirectory;
            // In dump mode the files go to a dump folder under the target path instead of the
            // engine's temp directory.
            if (Level.DoDumpFile)
            {
                Temporay_Save_Path = path + "/dump";
                vxConsole.WriteLine(string.Format("Dumping Current File to {0}", Temporay_Save_Path));
            }
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            if (!System.IO.Directory.Exists(Temporay_Save_Path))
                System.IO.Directory.CreateDirectory(Temporay_Save_Path);

            //We never like to put the file system in an undestable state
            Engine.ClearTempDirectory();


            XmlSerializer levelWriter = new XmlSerializer(typeof(CartoonPhysicsLevelFile));
            using (System.IO.TextWriter writer = new System.IO.StreamWriter(Temporay_Save_Path + @"/level.xml"))
            {
                levelWriter.Serialize(writer, Level.LevelFile);
            }
            // The item and statistic lists are emptied right after the XML write. They only hold
            // data during a save, so the next save starts empty and does not duplicate entries.
            Level.LevelFile.item.Clear();
            Level.LevelFile.levelItemStat.Clear();
            Level.LevelStartImage.SaveToDisk(Temporay_Save_Path + @"/img.png", vxExtensions.ImageType.PNG);
            Level.LevelSolutionImage.SaveToDisk(Temporay_Save_Path + @"/soln.png", vxExtensions.ImageType.PNG);
            // The thumbnail is stored as a colour array and turned into a texture only for
            // writing, and that texture is disposed straight away.
            Color[] colors = Level.LevelFile.Thumbnail;
            Texture2D thumb = colors.ToTexture2D(Engine.GraphicsDevice);
            thumb.SaveToDisk(Temporay_Save_Path + @"/tumbnail.png", vxExtensions.ImageType.PNG);
            thumb.Dispose();
            Level.GeneralFileInfo.Initialise(Engine);
            // Version is set to 1 before the file info is written into the same folder as the
            // rest.
            Level.GeneralFileInfo.Version = 1;
            Level.GeneralFileInfo.Save(Temporay_Save_Path);

            // Only a normal save produces the archive, while a dump leaves the loose files in
            // place.
            if (!Level.DoDumpFile)
            {
                string Save_Path = path + "/" + Level.FileName + ".sbx";
                // the old file goes only once the new one is written
                vxIO.CompressDirectory(Temporay_Save_Path, Save_Path + ".new", null);
                //If it doesn't exist, don't delete it.
                if (System.IO.File.Exists(Save_Path))
                    new System.IO.FileInfo(Save_Path).Delete(); // delete existing files

                System.IO.File.Move(Save_Path + ".new", Save_Path);
                vxConsole.WriteLine("Finished Save!");
                vxConsole.WriteLine("File Written Too: " + Save_Path);
                vxConsole.WriteLine("============================================");
            }

            // Dump mode lasts for one save only, so the next save writes the archive again.
            Level.DoDumpFile = false;
        }
    }
}
