using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Common.Enums;
using Weldebex.Lib.Vrtc.GUI.Controls;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// Art provider for sliders.
    /// </summary>
    public class SliderArtProvider : vxSliderArtProvider
    {
        /// <summary>
        /// Constructs a new instance of the vxSliderArtProvider
        /// </summary>
        /// <param name="Engine">An instance of the vxEngine object.</param>
        public SliderArtProvider(vxEngine Engine)
            : base(Engine)
        {
            SliderTexture = Engine.Game.Content.Load<Texture2D>("Textures/Editor/tlbr/test/test_run");
        }

        /// <summary>
        /// Draws the specified GUI slider.
        /// </summary>
        /// <param name="guiItem">Slider to draw. (Type must be vxSilder).</param>
        public override void Draw(object guiItem)
        {
            // Any object that is not a vxSlider throws InvalidCastException here.
            vxSlider slider = (vxSlider)guiItem;

            // The handle is a square with side slider.Height, placed at SliderPosition.
            slider.Bounds = new Rectangle(
                (int)slider.SliderPosition.X,
                (int)slider.SliderPosition.Y, slider.Height,
                slider.Height);

            // The track is centred vertically on the handle. For example, Height 20 and
            // TotalHeight 4 put its top 8 px below Position.Y.
            slider.MarkerRec = 
                new Rectangle(
                (int)slider.Position.X, 
                (int)slider.Position.Y + slider.Height / 2 - (int)slider.TotalHeight / 2, 
                (int)slider.TotalWidth, 
                (int)slider.TotalHeight);

            Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, slider.MarkerRec, Color.Black);

            // Drawn after the track so the handle sits on top.
            Engine.SpriteBatch.Draw(SliderTexture, slider.Bounds, slider.Color_Normal);
        }
    }
}
