// Stand-in for the maker's engine Weldebex.Lib.Vrtc: content that gives blank placeholders for the missing art and sound.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using StbTrueTypeSharp;

namespace Weldebex.Lib.Vrtc.Core
{
    public class vxContentManager : ContentManager
    {
        private const int Block = 96, SheetBlocks = 16;
        private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public vxContentManager(IServiceProvider services) : base(services, "Content") { }

        private GraphicsDevice Device => ((IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;

        /// <summary>
        /// Makes a placeholder in code instead of reading compiled content from the content root,
        /// as MonoGame's ContentManager.Load does. Results are cached by asset name alone, so the
        /// first Load of a name decides that asset's type.
        /// </summary>
        public override T Load<T>(string assetName)
        {
            if (!loaded.TryGetValue(assetName, out object asset))
                loaded[assetName] = asset = Make(typeof(T), assetName);
            return (T)asset;
        }

        private object Make(Type type, string name)
        {
            if (type == typeof(Texture2D))
                return name.EndsWith("SpriteSheet") ? MakeTexture(SheetBlocks, name) : MakeTexture(1, name);
            if (type == typeof(SoundEffect))
                return new SoundEffect(new byte[4410], 22050, AudioChannels.Mono);
            if (type == typeof(Song))
                return Song.FromUri(name, new Uri(Path.Combine(AppContext.BaseDirectory, "silence.ogg")));
            if (type == typeof(SpriteFont))
                return BakeFont(28);
            throw new ContentLoadException("No placeholder for " + type.Name + " '" + name + "'");
        }

        private static Color ColourOf(string key)
        {
            int hash = 17;
            foreach (char c in key)
                hash = hash * 31 + c;
            var random = new Random(hash);
            return new Color(random.Next(96, 240), random.Next(96, 240), random.Next(96, 240));
        }

        private Texture2D MakeTexture(int blocks, string name)
        {
            int size = blocks * Block;
            var data = new Color[size * size];
            for (int b = 0; b < blocks * blocks; b++)
            {
                Color colour = ColourOf(blocks == 1 ? name : b.ToString());
                for (int y = b / blocks * Block; y < (b / blocks + 1) * Block; y++)
                    Array.Fill(data, colour, y * size + b % blocks * Block, Block);
            }
            var texture = new Texture2D(Device, size, size);
            texture.SetData(data);
            return texture;
        }

        private unsafe SpriteFont BakeFont(float pixelHeight)
        {
            const int size = 512, first = 32, count = 224;
            byte[] ttf = File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
            var pixels = new byte[size * size];
            var baked = new StbTrueType.stbtt_bakedchar[count];
            StbTrueType.stbtt_BakeFontBitmap(ttf, 0, pixelHeight, pixels, size, size, first, count, baked);
            float ascent, descent, lineGap;
            fixed (byte* font = ttf)
                StbTrueType.stbtt_GetScaledFontVMetrics(font, 0, pixelHeight, &ascent, &descent, &lineGap);

            var colours = new Color[size * size];
            for (int i = 0; i < colours.Length; i++)
                colours[i] = new Color(pixels[i], pixels[i], pixels[i], pixels[i]);
            var texture = new Texture2D(Device, size, size);
            texture.SetData(colours);

            var glyphs = new List<Rectangle>();
            var cropping = new List<Rectangle>();
            var characters = new List<char>();
            var kerning = new List<Vector3>();
            for (int i = 0; i < count; i++)
            {
                var c = baked[i];
                glyphs.Add(new Rectangle(c.x0, c.y0, c.x1 - c.x0, c.y1 - c.y0));
                cropping.Add(new Rectangle((int)Math.Round(c.xoff), (int)Math.Round(ascent + c.yoff), c.x1 - c.x0, c.y1 - c.y0));
                characters.Add((char)(first + i));
                kerning.Add(new Vector3(0, c.xadvance, 0));
            }
            return new SpriteFont(texture, glyphs, cropping, characters, (int)Math.Ceiling(ascent - descent + lineGap), 0, kerning, '?');
        }
    }
}
