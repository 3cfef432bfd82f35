/*
 * Builds a scrolling dialog that shows the current level's title, revision, size, start image,
 * star thresholds and an optional solution hint. LoadContent lays items out top to bottom in a
 * single pass, using the shared height field as a running vertical cursor. AddStarTextboxControls
 * reads that cursor and advances it, so the order of the layout calls sets each item's position.
 * The hint button, the hint-level control and Update together fade the solution image and its four
 * cover images in and out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.App.CartoonPhysics.Serialization;

namespace Weldebex.App.CartoonPhysics
{
	public class LevelPropertiesDialog : vxDialogBase
	{
		#region Properties
		private vxEngine Engine;
		/// <summary>
		/// The cast throws InvalidCastException if the engine's current 2D scene is not a
		/// LevelBase, so this dialog only works while a level is active.
		/// </summary>
		public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }
		private CartoonPhysicsLevelFile LevelFile { get { return this.CurrentLevel.LevelFile; } }

		private void AddItem(vxGUIBaseItem item)
		{
			ScrollPanel.AddItem(item);
		}
		#endregion

		#region UI Elements
		List<vxImage> ImageSolnCovers = new List<vxImage>();

		/// <summary>
		/// Running vertical layout cursor. Each row adds two thirds of PARAGRAPH, which is 50
		/// before scaling. Some steps pass through GetScaledSize and some do not.
		/// </summary>
		float height = 10;
		int PARAGRAPH = 75;
		Vector2 Padding = new Vector2(8, 3);
		Vector2 StarPositions;
		Texture2D LevelTexture;
		Texture2D LevelTextureSoln;
		/// <summary>
		/// Smoothing factor handed to vxMathHelper.Smooth in Update when moving the solution
		/// image's alpha toward reqAlpha.
		/// </summary>
		int solnResponse = 8;
		vxImage ImageSoln;
		Rectangle ImageRec;
		vxButton hintBtn;
		vxIncrementControl hintLvl;
		bool UseTwoColumns;
		vxScrollPanel ScrollPanel;
		Color textColor;
		bool ShowSoln = false;
		/// <summary>
		/// Target alpha for ImageSoln: 1 while the hint is toggled on and 0 otherwise. Update eases
		/// the real alpha toward it on every frame.
		/// </summary>
		float reqAlpha = 0;
		#endregion

		#region Initialization
		public LevelPropertiesDialog(vxEngine engine)
			: base("Level Properties")
		{
			this.Engine = engine;
			// Reads CurrentLevel, so the engine's current scene must already be the level when the
			// dialog is constructed.
			this.Title = this.CurrentLevel.LevelFile.Title;
		}

		public override Vector2 GetBoundarySize()
		{
			// The dialog is half the viewport wide and the full viewport high.
			return new Vector2(Engine.GraphicsDevice.Viewport.Width / 2, Engine.GraphicsDevice.Viewport.Height);
		}



		public override void LoadContent()
		{
			base.LoadContent();



			int LevelNumber = this.CurrentLevel.LevelNumber;

			if (CurrentLevel.LevelStartImage != null)
				LevelTexture = CurrentLevel.LevelStartImage;
			else
				LevelTexture = Engine.InternalAssets.Textures.Blank;

			if (CurrentLevel.LevelSolutionImage != null)
				LevelTextureSoln = CurrentLevel.LevelSolutionImage;
			else
				LevelTextureSoln = Engine.InternalAssets.Textures.Blank;


			textColor = Color.WhiteSmoke;



			// Inner area for the scroll panel: the art provider's rectangle inset by its padding
			// on each side, with extra room left at the bottom for the OK button and four vertical
			// paddings.
			Rectangle bounds = new Rectangle(
				(int)(this.ArtProvider.BoundingGUIRectangle.X + this.ArtProvider.Padding.X) , 
				(int)(this.ArtProvider.BoundingGUIRectangle.Y + this.ArtProvider.Padding.Y),
				this.ArtProvider.BoundingGUIRectangle.Width - (int)this.ArtProvider.Padding.X * 2, 
				this.ArtProvider.BoundingGUIRectangle.Height - this.OKButton.Bounds.Height - (int)this.ArtProvider.Padding.Y * 4);


			ScrollPanel = new vxScrollPanel(Engine, bounds.Location.ToVector2(), bounds.Width, bounds.Height);
			this.InternalvxGUIManager.Add(ScrollPanel);
			ScrollPanel.AutoArrangeItems = false;
			ScrollPanel.ScrollBarWidth = 48;

			string name = string.Format("Title: {0}", this.CurrentLevel.LevelFile.Title);
			// Levels in normal gameplay also show their number in the title, for example "Title:
			// Level 3 - Name".
			if (CurrentLevel.GamePlayType == GamePlayType.GamePlay)
				name = string.Format("Title: Level {0} - {1}",this.CurrentLevel.LevelNumber, this.CurrentLevel.LevelFile.Title);
			vxLabel title = new vxLabel(Engine, name, Padding + new Vector2(0f, height))
			{
				Colour_Text = textColor,
				DoShadow = true,
				ShadowAlpha = 0.25f,
			};
			AddItem(title);
			height += vxEngine.GetScaledSize(PARAGRAPH * 2 / 3f);

			vxLabel rev = new vxLabel(Engine, string.Format("Rev: {0}", this.CurrentLevel.LevelFile.Revision), Padding + new Vector2(25f, height))
			{
				Colour_Text = textColor,
				DoShadow = true,
				ShadowAlpha = 0.25f
			};
			AddItem(rev);

			vxLabel size = new vxLabel(Engine, string.Format("Size: {0}x{1}", this.CurrentLevel.LevelFile.LevelWidth, this.CurrentLevel.LevelFile.LevelHeight), Padding + new Vector2(300f, height))
			{
				Colour_Text = textColor,
				DoShadow = true,
				ShadowAlpha = 0.25f
			};
			AddItem(size);
			height += vxEngine.GetScaledSize(PARAGRAPH * 2 / 3f);

			// 576x324 preview box scaled by ScreenSizeScaler and centred horizontally in the
			// panel. The start image, the solution image and every cover share this rectangle so
			// they stack exactly.
			this.ImageRec = new Rectangle(bounds.Width / 2 - (vxEngine.GetScaledSize(576 - 1) / 2), (int)(this.Padding.Y + height), (int)(576 * vxEngine.ScreenSizeScaler), (int)(324 * vxEngine.ScreenSizeScaler));




			vxImage img = new vxImage(Engine, LevelTexture, ImageRec)
			{
				DoBorder = true,
			};
			AddItem(img);

			ImageSoln = new vxImage(Engine, LevelTextureSoln, ImageRec)
			{
			};
			AddItem(ImageSoln);



			// The solution starts fully hidden and only appears once the hint is toggled on.
			ImageSoln.ImageAlpha = 0;

			for (int i = 1; i < 5; i++)
			{
				// Rotates the order of the four cover textures by level number. Each index from 1
				// to 4 is used once. For LevelNumber 2, i = 1..4 gives 4, 1, 2, 3.
				int index = (i + LevelNumber) % 4 + 1;
				string path = "Textures/soln_cover/soln_cover_0" + index;

				vxImage solnImage = new vxImage(Engine, Engine.Game.Content.Load<Texture2D>(path), ImageRec)
				{
					ImageAlpha = 0f,
					ReqAlphaStep = 4
				};
				AddItem(solnImage);
				ImageSolnCovers.Add(solnImage);
			}





			// The star rows sit below the preview image. Their Y is ImageRec.Bottom plus the
			// running height, which is added again in each label position.
			StarPositions = Padding + new Vector2(25f, ImageRec.Bottom);
			vxLabel starLabel = new vxLabel(Engine, "Minimum Items", StarPositions + new Vector2(0f, height))
			{
				Colour_Text = textColor,
				DoShadow = true,
				ShadowAlpha = 0.25f
			};
			AddItem(starLabel);
			// This increment is not scaled, unlike the ones above it.
			height += PARAGRAPH * 2 / 3f;

			AddStarTextboxControls("1 Star", "Textures/stars/stars_1", LevelFile.Star1);
			AddStarTextboxControls("2 Stars", "Textures/stars/stars_2", LevelFile.Star2);
			AddStarTextboxControls("3 Stars", "Textures/stars/stars_3", LevelFile.Star3);



			Vector2 pos = new Vector2(Padding.X + 20, this.ImageRec.Bottom + 3 * Padding.Y + 10);
			hintBtn = new vxButton(Engine, "View Hint", pos)
			{
			};
			hintBtn.Clicked += HintBtn_Clicked;
			hintBtn.IsTogglable = true;
			AddItem(hintBtn);

			// The hint control sits to the right of the button and is disabled until the hint is
			// toggled on.
			hintLvl = new vxIncrementControl(Engine, "Hint Level", pos + new Vector2(hintBtn.Width + 10, -10), 0, 0, 4, 1, 
				vxEngine.GetScaledSize(Engine.GUITheme.Font.MeasureString("Hint Level").X / 2 + 10));
			AddItem(hintLvl);
			hintLvl.Enabled = false;
			hintLvl.ValueChanged += HintLvl_ValueChanged;
		}

		#endregion

		#region Updating

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// Eases the solution image's alpha toward reqAlpha a little on each frame instead of
			// jumping, which gives the fade-in.
			ImageSoln.ImageAlpha = vxMathHelper.Smooth(ImageSoln.ImageAlpha, reqAlpha, solnResponse);
		}
		#endregion

		#region Handlers
		void HintBtn_Clicked(object sender, vxGuiItemClickEventArgs e)
		{
			// Turning the hint on resets the level to 0 and asks every cover to become opaque, so
			// the solution fades in fully covered. Turning it off snaps the solution alpha to 0 at
			// once and fades the covers out.
			if (hintBtn.ToggleState)
			{
				this.hintBtn.Text = "Hide Hint";
				hintLvl.Enabled = true;
				hintLvl.Value = 0;
				ShowSoln = true;
				reqAlpha = 1;
				for (int i = 0; i < ImageSolnCovers.Count; i++)
					ImageSolnCovers[i].ReqImageAlpha = 1;

			}
			else
			{
				this.hintBtn.Text = "View Hint";
				hintLvl.Enabled = false;
				ShowSoln = false;
				reqAlpha = 0;
				ImageSoln.ImageAlpha = 0;

				for (int i = 0; i < ImageSolnCovers.Count; i++)
					ImageSolnCovers[i].ReqImageAlpha = 0;
			}
		}

		void HintLvl_ValueChanged(object sender, vxValueChangedEventArgs e)
		{
			// Covers whose index is below the new value fade out and the rest fade in. A value of
			// 2 reveals covers 0 and 1 and keeps covers 2 and 3 over the solution.
			for (int i = 0; i < ImageSolnCovers.Count; i++)
			{
				if (i < e.NewValue)
					ImageSolnCovers[i].ReqImageAlpha = 0;
				else
					ImageSolnCovers[i].ReqImageAlpha = 1;
			}

			// Records the highest hint level ever shown on the level. It only rises, so lowering
			// the control does not reduce it.
			CurrentLevel.MaxHintLevelReached = Math.Max((int)e.NewValue, CurrentLevel.MaxHintLevelReached);
		}



		/// <summary>
		/// Adds one star row: a label, a star image drawn 10 units higher so it lines up with the
		/// text, and the item count. It then advances height for the next row.
		/// </summary>
		private void AddStarTextboxControls(string text, string path, int amount)
		{
			vxLabel title = new vxLabel(Engine, text, StarPositions + new Vector2(25f, height))
			{
				Colour_Text = textColor,
				DoShadow = true,
				ShadowAlpha = 0.25f,
			};
			AddItem(title);

			AddItem(new vxImage(Engine, Engine.Game.Content.Load<Texture2D>(path),
				StarPositions + new Vector2(150f, height - 10f)));

			vxLabel label = new vxLabel(Engine, amount + " Items", StarPositions + new Vector2(250f, height))
			{
				Colour_Text = textColor,
				DoShadow = true,
				ShadowAlpha = 0.25f,
			};
			AddItem(label);

			height += PARAGRAPH * 2 / 3f;
		}
		#endregion
	}
}
