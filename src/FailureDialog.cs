/*
 * Shows a modal "Try Again!" panel for the item type that caused a failure, centred in the
 * viewport. LoadContent builds the GUI from the current level's texture and item registers: a
 * close button, a heading naming the item, the item image under a shared X overlay, and a caption.
 * Update passes the screen's transition alpha to the GUI so everything fades with the screen, and
 * closes the dialog itself after enough updates. Draw paints the panel background first and the
 * GUI over it.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.Lib.Vrtc.Scene;
using Weldebex.Lib.Vrtc.Localisation;
using vxl = Weldebex.Lib.Vrtc.Localisation.vxCultureManager;
using LocStrings = Weldebex.App.CartoonPhysics.LocalisedStrings;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.AssetLoaders;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Weldebex.App.CartoonPhysics
{
	public class FailureDialog : CustomvxMenuBaseScreen
	{
		vxGuiManager GUIManager;

		Rectangle backgroundBounds;

		LevelInfo LevelInfo;

		//add the failure cause, so it can apear in FailureDialog
		public Texture2D ItemTexture;
		/// <summary>
		/// Casts the engine's current scene on every access, so the dialog has to be opened while a
		/// LevelBase scene is current or the cast throws.
		/// </summary>
		public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }
		Color textColor = Color.Black;
		/// <summary>
		/// Shared X overlay drawn over the failed item; it must be assigned before any dialog
		/// loads, because LoadContent reads its Bounds.
		/// </summary>
		public static Texture2D Texture;

		public FailureDialog(ItemTypes ItemType)
			: base("Try Again!")
		{
			// Kept for LoadContent, which uses it as a key into both TextureRegister and
			// ItemRegister, so the current level needs entries for it in each.
			this.ItemType = ItemType;
			TransitionOnTime = TimeSpan.FromSeconds(0.2);
			TransitionOffTime = TimeSpan.FromSeconds(0.2);
		}
		Viewport viewport;
		ItemTypes ItemType;
		public static SoundEffect SndFx_Fail;

		public override void LoadContent()
		{
			base.LoadContent();

			GUIManager = new vxGuiManager(Engine);

			ItemTexture = CurrentLevel.TextureRegister[ItemType];

			viewport = Engine.GraphicsDevice.Viewport;
			int backgroundsize = vxEngine.GetScaledSize(512);
			int backgroundsizeh = vxEngine.GetScaledSize(350);
			// Centres the panel, e.g. if scaling leaves 512 x 350, a 1280 x 720 viewport gives X =
			// (1280 - 512) / 2 = 384 and Y = (720 - 350) / 2 = 185.
			backgroundBounds = new Rectangle((viewport.Bounds.Width - backgroundsize) / 2,
						(viewport.Bounds.Height - backgroundsizeh) / 2,
						backgroundsize,
						backgroundsizeh);

			// X is the panel's right edge minus half the scaled button width, so the button
			// straddles the top-right corner.
			vxButtonImage closeButton = new vxButtonImage(Engine, new Vector2(backgroundBounds.Right - vxEngine.GetScaledSize(48) / 2, backgroundBounds.Top), LevelBase.Texture_btn_X, LevelBase.Texture_btn_X_hover)
			{
				DrawHoverBackground = false,
				Width = vxEngine.GetScaledSize(48),
				Height = vxEngine.GetScaledSize(48),
			};
			closeButton.Clicked += delegate(object sender, vxGuiItemClickEventArgs e)
			{
				OnCancel(PlayerIndex.One);
			};
			GUIManager.Add(closeButton);

			// Plurals are made by appending "s" to the registered item name.
			string noText = "No " + CurrentLevel.ItemRegister[ItemType].Name + "s Here!!!";
			vxLabel whatsGoingOn = new vxLabel(Engine, noText, new Vector2(
				backgroundBounds.X + backgroundBounds.Width / 2 - vxEngine.GetScaledSize(Engine.GUITheme.Font.MeasureString(noText).X) / 2,
				backgroundBounds.Top + vxEngine.GetScaledSize(48)))
			{
				DoShadow = true,
			};
			whatsGoingOn.Colour_Text = Color.Black;
			// Math.Max keeps labels at least full size when the screen scaler drops below 1.
			whatsGoingOn.Scale = Math.Max(vxEngine.ScreenSizeScaler, 1);
			GUIManager.Add(whatsGoingOn);

					//...then the failed item rendered, partly obscured by X
			vxImage failItemImage = new vxImage(Engine, ItemTexture,
				ItemTexture.Bounds.Center(backgroundBounds, vxEngine.ScreenSizeScaler))
			{
				DoShadow = true,
			};
			failItemImage.DoBorder = true;
			failItemImage.BorderSize = 2;
			GUIManager.Add(failItemImage);

			// Added after the item image, so the X is laid over it; both are centred in the panel
			// by the same Center call.
			vxImage failXImage = new vxImage(Engine, Texture,
				Texture.Bounds.Center(backgroundBounds, vxEngine.ScreenSizeScaler))
			{
				DoShadow = true,
			};
			GUIManager.Add(failXImage);

			string whatsHappening = "Try Again!";
			// Positioned from failXImage's bottom edge, so the X image has to be created first;
			// the caption overlaps the X's lower 24 scaled pixels.
			vxLabel tryAgainLabel = new vxLabel(Engine, whatsHappening, new Vector2(backgroundBounds.X + backgroundBounds.Width / 2 - vxEngine.GetScaledSize(Engine.GUITheme.Font.MeasureString(whatsHappening).X) / 2, failXImage.Bounds.Bottom-vxEngine.GetScaledSize(24)))
			{
				DoShadow = true,
			};
			tryAgainLabel.Colour_Text = Color.Black;
			tryAgainLabel.Scale = Math.Max(vxEngine.ScreenSizeScaler, 1);
			GUIManager.Add(tryAgainLabel);

			PlaySound(this, SndFx_Fail, 1.0f, 0f);
		}
		int count = 0;

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			GUIManager.Alpha = TransitionAlpha;

			GUIManager.Update();

			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
			// Counts Update calls, not time; the dialog cancels itself on exactly the 150000th
			// call.
			count++;

			if(count==150000)
			{
				OnCancel(PlayerIndex.One);
			}
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
			Engine.SpriteBatch.Begin();


			int shiftAmount = 2;

			// Black copy grown by shiftAmount on every side gives a 2-pixel outline.
			Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, new Rectangle(backgroundBounds.X - shiftAmount, backgroundBounds.Y - shiftAmount,
				backgroundBounds.Width + 2 * shiftAmount, backgroundBounds.Height + 2 * shiftAmount), Color.Black * TransitionAlpha);
			// Offset copy at 75% black acts as a drop shadow down and to the right.
			Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, new Rectangle(backgroundBounds.X + 10, backgroundBounds.Y + 10, backgroundBounds.Width, backgroundBounds.Height), Color.Black * 0.75f * TransitionAlpha);
			Engine.SpriteBatch.Draw(LevelBase.Texture_lvl_slct_bckgrnd, backgroundBounds, Color.White * TransitionAlpha);

			Engine.SpriteBatch.End();
			// Drawn after the batch ends so the GUI lies on top of the panel.
			GUIManager.Draw();
		}
	}
}
