/*
 * Runs an animated intro level as the start-screen background and overlays the game version and
 * the player's total star count. The constructor picks one of ten intro files, shifting the choice
 * with a static counter that grows on each construction. LoadContent starts the simulation
 * straight away so the scene moves without player input. StarCount adds up the stars from the
 * saved profile once, when it is created, and DrawScene draws it inside its own SpriteBatch
 * Begin/End pair.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Scene2D;


namespace Weldebex.App.CartoonPhysics
{
	public class LevelStart : LevelBase
	{
		#region Initialization
		private StarCount StarCount;
		/// <summary>
		/// Shared by all instances and raised after each construction, so the next intro pick is
		/// shifted by one.
		/// </summary>
		public static int LevelStarIndex = 0;

		public LevelStart()
			: base("Content/Level Files/Intros/Intro" + MathHelper.Clamp((new Random().Next(1, 9) + LevelStarIndex) % 10, 1, 10) + ".sbx", GamePlayType.GamePlay)
		{
			IsPausable = false;
			IsStartBackground = true;
			ShowGUI = false;
			DimOnCover = false;

			LevelStarIndex++;
		}


		public override void LoadContent()
		{
			base.LoadContent();

			// Created after base.LoadContent, and only once, so the star total is fixed while this
			// screen exists.
			StarCount = new StarCount(Engine);
			ToggleSimulation();
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}

		public override void DrawScene(GameTime gameTime)
		{
			base.DrawScene(gameTime);

			float ButtonScale = 0.5f;

			string Version = "v. " + Engine.GameVersion;
			Vector2 VersionSize = Engine.GUITheme.Font.MeasureString(Version) * ButtonScale;
			// Bottom-left corner: one half-scale line height plus a 10-pixel margin up from the
			// viewport bottom.
			Vector2 VersionPos = new Vector2(10, Engine.GraphicsDevice.Viewport.Height - Engine.GUITheme.Font.LineSpacing * ButtonScale - 10);
			Vector2 VersionPadding = new Vector2(10, 6);

			// The badge background is the text's bounding box grown by 10 pixels horizontally and
			// 6 pixels vertically on each side.
			Rectangle btnBounding = new Rectangle((int)(VersionPos.X - VersionPadding.X), (int)(VersionPos.Y - VersionPadding.Y), (int)(VersionSize.X + VersionPadding.X * 2), (int)(VersionSize.Y + VersionPadding.Y * 2));



			Engine.SpriteBatch.Begin();

			Engine.SpriteBatch.Draw(Engine.GUITheme.ArtProviderForButtons.BackgroundImage, btnBounding, Color.White * TransitionAlpha);
			Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, Version, VersionPos, Color.Black * TransitionAlpha, 0, Vector2.Zero, ButtonScale, SpriteEffects.None, 1f);



			// StarCount.Draw issues its own SpriteBatch calls, so it has to run between this Begin
			// and End.
			StarCount.Draw();

			Engine.SpriteBatch.End();
		}

		#endregion

		#region Level Navigation
		public override void LoadNextLevel()
		{
		}

		public override void ReloadCurrentLevel()
		{
		}
		#endregion
	}

	public class StarCount
	{
		#region Properties
		private Microsoft.Xna.Framework.Vector2 Position;
		private vxEngine Engine;
		public int Count;

		public CartoonSandboxGame CrtnGame { get { return (CartoonSandboxGame)Engine.Game; } }

		private LevelBase level { get { return (LevelBase)Engine.Current2DSceneBase; } }
		#endregion


		public StarCount(vxEngine Engine)
		{
			this.Engine = Engine;

			// Each level adds at most 3 and never less than 0. Scores of 3, 5 and -1 give 3 + 3 +
			// 0 = 6.
			foreach (CrtnLevelStats stat in CrtnGame.CrtnProfile.CrtnLevelProfile.LevelStats)
				Count += MathHelper.Clamp(stat.LevelScore, 0, 3);

			// Runs after the field initializers, so Size is already 72. At a scaler of 1 the star
			// is 108 pixels, anchored to the bottom-right corner.
			int StarSize = (int)(Size * vxEngine.ScreenSizeScaler * 1.5f);
			StarBounds = new Rectangle(Engine.GraphicsDevice.Viewport.Width - StarSize - Padding.X, Engine.GraphicsDevice.Viewport.Height - StarSize - Padding.Y, StarSize, StarSize);


			int ButtonSize = (int)(48 * vxEngine.ScreenSizeScaler * 1.5f);
			// The count button overlaps the star's lower-left area: it is shifted left by a third
			// of its own size and down by a third of the star's height.
			ButtonBounds = new Rectangle(StarBounds.X - ButtonSize / 3, StarBounds.Y + StarBounds.Height / 3, ButtonSize, ButtonSize);

		}


		public void Draw()
		{
			Position = new Vector2(Padding.X, Engine.GraphicsDevice.Viewport.Height - Size - Padding.Y);

			Engine.SpriteBatch.Draw(LevelBase.Texture_btn_star, StarBounds, Color.White);
			Engine.SpriteBatch.Draw(LevelBase.ButtonBlank, ButtonBounds, Color.White);

			string StatsText = Count.ToString();
			Vector2 StatsSize = Engine.GUITheme.Font.MeasureString(StatsText);
			// Scales the count so it fills about half the button width, capped at 1.5. For a
			// 72-pixel button and text 20 pixels wide, 72 / 20 / 2 = 1.8, which is capped to 1.5.
			float StatScale = Math.Min(1.5f, ButtonBounds.Width / StatsSize.X / 2);

			Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, StatsText,
				(ButtonBounds.Location.ToVector2() + new Vector2(ButtonBounds.Width / 2, ButtonBounds.Height / 2 + 4 * StatScale)) - StatsSize / 2 * StatScale, Color.Black, 0, Vector2.Zero, StatScale, SpriteEffects.None, 1f);
		}


		#region Settings


		private Rectangle StarBounds = new Rectangle(0, 0, 96, 96);

		private Rectangle ButtonBounds = new Rectangle(0, 0, 72, 72);
		private int Size = 72;
		private Point Padding = new Point(5);

		#endregion
	}
}
