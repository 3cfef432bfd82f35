// Stand-in for the maker's engine Weldebex.Lib.Vrtc: console, zip IO, extensions, maths, localisation and serialisation helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;

namespace Weldebex.Lib.Vrtc.Utilities
{
    public static class vxConsole
    {
        public static readonly List<string> InGameDebugLines = new List<string>();

        public static void WriteLine(object text)
        {
            Console.WriteLine(text);
        }

        public static void WriteError(Exception e)
        {
            Console.WriteLine("Error: " + e);
        }

        public static void WriteToInGameDebug(params object[] items)
        {
            InGameDebugLines.Add(string.Join(" ", items));
        }
    }

    public static class vxIO
    {
        public static void CompressDirectory(string directory, string zipFile, Action<int> onProgress)
        {
            string tempZip = Path.GetTempFileName();
            File.Delete(tempZip);
            ZipFile.CreateFromDirectory(directory, tempZip);
            File.Move(tempZip, zipFile, true);
            onProgress?.Invoke(100);
        }

        public static void DecompressToDirectory(string zipFile, string directory, Action<int> onProgress, bool IsContentFile)
        {
            using (Stream stream = IsContentFile ? TitleContainer.OpenStream(zipFile) : File.OpenRead(zipFile))
                ZipFile.ExtractToDirectory(stream, directory, true);
            onProgress?.Invoke(100);
        }
    }
}

namespace Weldebex.Lib.Vrtc.Core
{
    public static class vxExtensions
    {
        public enum ImageType { PNG, JPG }

        public static void SaveToDisk(this Texture2D texture, string path, ImageType type)
        {
            using (var stream = File.Create(path))
            {
                if (type == ImageType.PNG)
                    texture.SaveAsPng(stream, texture.Width, texture.Height);
                else
                    texture.SaveAsJpeg(stream, texture.Width, texture.Height);
            }
        }

        public static Texture2D Resize(this Texture2D texture, vxEngine engine, int width, int height)
        {
            var device = engine.GraphicsDevice;
            var previous = device.GetRenderTargets();
            var data = new Color[width * height];
            using (var target = new RenderTarget2D(device, width, height))
            using (var batch = new SpriteBatch(device))
            {
                device.SetRenderTargets(target);
                device.Clear(Color.Transparent);
                batch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.LinearClamp);
                batch.Draw(texture, new Rectangle(0, 0, width, height), Color.White);
                batch.End();
                device.SetRenderTargets(previous);
                target.GetData(data);
            }
            var result = new Texture2D(device, width, height);
            result.SetData(data);
            return result;
        }

        public static Texture2D ToTexture2D(this Color[] colors, GraphicsDevice device)
        {
            int side = (int)Math.Sqrt(colors.Length);
            var texture = new Texture2D(device, side, side);
            texture.SetData(colors, 0, side * side);
            return texture;
        }

        // Where a rectangle of this size, scaled, stands centred in the other one.
        public static Vector2 Center(this Rectangle rectangle, Rectangle within, float scale)
        {
            return within.Center.ToVector2() - rectangle.Size.ToVector2() * scale / 2;
        }

        public static Rectangle GetBorder(this Rectangle rectangle, int size)
        {
            return new Rectangle(rectangle.X - size, rectangle.Y - size, rectangle.Width + 2 * size, rectangle.Height + 2 * size);
        }

        public static string WrapString(SpriteFont font, string text, int maxWidth)
        {
            var result = new StringBuilder();
            foreach (string paragraph in text.Replace("\r", "").Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string tryLine = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && font.MeasureString(tryLine).X > maxWidth)
                    {
                        result.Append(line).Append('\n');
                        line = word;
                    }
                    else
                        line = tryLine;
                }
                result.Append(line).Append('\n');
            }
            return result.ToString().TrimEnd('\n');
        }
    }
}

namespace Weldebex.Lib.Vrtc.Mathematics
{
    public static class vxMathHelper
    {
        public static float Smooth(float current, float target, float steps)
        {
            return current + (target - current) / steps;
        }

        public static Vector2 Smooth(Vector2 current, Vector2 target, float steps)
        {
            return current + (target - current) / steps;
        }

        public static Vector2 RoundVector2(Vector2 vector, float step)
        {
            return new Vector2((float)Math.Round(vector.X / step) * step, (float)Math.Round(vector.Y / step) * step);
        }

        public static string GetVector2String(Vector2 vector, float step)
        {
            Vector2 rounded = RoundVector2(vector, step);
            return string.Format("{0}, {1}", rounded.X, rounded.Y);
        }
    }
}

namespace Weldebex.Lib.Vrtc.Core.Mathematics
{
    public static class vxMath { }
}

namespace Weldebex.Lib.Vrtc.Localisation
{
    public static class vxCultureManager { }
}

namespace Weldebex.Lib.Vrtc.Localization
{
    public static class vxLocalization
    {
        public const string PauseTitle = "PauseTitle";
        public const string GameMenuEntrySelected = "GameMenuEntrySelected";
        public const string MenuEntry_Graphics = "MenuEntry_Graphics";
        public const string ExitGameMenuEntrySelected = "ExitGameMenuEntrySelected";
        public const string ConfirmExitMsg = "ConfirmExitMsg";
    }

    public class vxLanguagePack
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { vxLocalization.PauseTitle, "Paused" },
            { vxLocalization.GameMenuEntrySelected, "Resume" },
            { vxLocalization.MenuEntry_Graphics, "Settings" },
            { vxLocalization.ExitGameMenuEntrySelected, "Exit" },
            { vxLocalization.ConfirmExitMsg, "Are you sure you want to exit?" },
        };

        public string Get(string key)
        {
            return texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}

namespace Weldebex.Lib.Vrtc.Serilization
{
    public class vxFileInfo
    {
        public int Version;
        public string GameVersion;
        public DateTime Saved;

        public void Initialise(vxEngine engine)
        {
            GameVersion = engine.GameVersion;
            Saved = DateTime.Now;
        }

        public void Save(string directory)
        {
            using (var writer = new StreamWriter(Path.Combine(directory, "fileinfo.xml")))
                new XmlSerializer(typeof(vxFileInfo)).Serialize(writer, this);
        }

        public void Load(string directory)
        {
            vxFileInfo info;
            using (var reader = new StreamReader(Path.Combine(directory, "fileinfo.xml")))
                info = (vxFileInfo)new XmlSerializer(typeof(vxFileInfo)).Deserialize(reader);
            Version = info.Version;
            GameVersion = info.GameVersion;
            Saved = info.Saved;
        }
    }

    public class vxSerializableTexture2D
    {
        public int Width;
        public int Height;
        public byte[] Pixels;

        public vxSerializableTexture2D() { }

        public vxSerializableTexture2D(Texture2D texture)
        {
            Width = texture.Width;
            Height = texture.Height;
            Pixels = new byte[Width * Height * 4];
            texture.GetData(Pixels);
        }

        public Texture2D ToTexture2D(GraphicsDevice device)
        {
            var texture = new Texture2D(device, Width, Height);
            texture.SetData(Pixels);
            return texture;
        }

        public static implicit operator Color[](vxSerializableTexture2D texture)
        {
            var colors = new Color[texture.Width * texture.Height];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = new Color(texture.Pixels[i * 4], texture.Pixels[i * 4 + 1], texture.Pixels[i * 4 + 2], texture.Pixels[i * 4 + 3]);
            return colors;
        }
    }
}
