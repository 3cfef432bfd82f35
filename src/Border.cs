/*
 * Frames a level's play area for both physics and drawing. The constructor reads the current level
 * from the engine. It builds a static loop-shaped body that fences objects in, four pixel
 * rectangles that tile the margin around the play area, and a line-list grid in simulation units.
 * Draw shades the margin with a tint that follows the simulation state and outlines the loop body.
 * SetTitleBoxSize lays out four engineering-style title boxes in the play area's bottom-right
 * corner, and DrawTitleBlockText and DrawTitleBoxBorder then render them. The sprite batch works
 * in pixel space through the camera view, while the line batch and the grid work in simulation
 * units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Cameras;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Mathematics;
using Weldebex.Lib.Vrtc.Physics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.App.CartoonPhysics
{
    public class Border
    {
        private SpriteBatch spriteBatch;
        public Color color;
        /// <summary>
        /// Loop body built from the border vertices; Remove and Reset both take it out of the
        /// world.
        /// </summary>
        private Body _anchor;
        /// <summary>
        /// Vertices taken in pairs as a line list, four per grid index (one vertical and one
        /// horizontal line).
        /// </summary>
        private VertexPositionColor[] _gridLines;
        private vxCamera2D _camera;
        private vxEngine Engine;
        private World _world;

        #region PLAY AREA_RECTANGLES

        /// <summary>
        /// Pixel-space rectangles that tile the frame around PlayArea without overlapping it; they
        /// are sized from the level file plus 250 px, so they reach well past the visible area.
        /// </summary>
        private Rectangle TopRec;
        private Rectangle LeftRec;
        private Rectangle RightRec;
        private Rectangle BottomRec;

        #endregion

        private Texture2D EditTexture;
        private Texture2D PlayTexture;
        private Texture2D SceneBackground;
        private Rectangle SceneRectangle;
        public Rectangle PlayArea;
        private BasicEffect _basicEffect;

        /// <summary>
        /// The cast throws if the engine's current scene is not a LevelBase, and the constructor
        /// already relies on it.
        /// </summary>
        public LevelBase CurrentLevel
        {
            get { return (LevelBase)Engine.Current2DSceneBase; }
        }

        #region Title Box

        private Rectangle TitleBox;
        private Rectangle RevBox;
        private Rectangle LvlNumberBox;
        private Rectangle LvlSizeBox;
        private SpriteFont TtlBlkTinyFont;
        private SpriteFont TtlBlkFont;
        private float Alpha = 1;

        private Vector2 TtlBlkPding = new Vector2(2); // How small down from the title block is the secondary one
        private float TtlBlkScale = 0.75f; // deminish the title box
        private Color TtlBlkColour = Color.White*0.5f; // Colour of the text & lines
        private float TitleBlockAlpha = 1; // to make it flicker in on a level load

        #endregion

        private string[] text = new string[] { "1", "2", "3", "4" };

        #region ~*->   Constructor-Deconstructor   <-*~

        /// <summary>
        /// Overload with no offsets: the loop body matches the given size exactly.
        /// </summary>
        public Border(World world, vxEngine screenManager, vxCamera2D camera, Color color, int Width, int Height)
        : this(world, screenManager, camera, color, Width, Height, Vector4.Zero) { }
        /// <summary>
        /// OffSets are in pixels. X shifts the right edge, Y the top, Z the bottom and W the left;
        /// each is converted to simulation units before it is added to the half extents.
        /// </summary>
        public Border(World world, vxEngine engine, vxCamera2D camera, Color color, int Width, int Height, Vector4 OffSets)
        {
            Engine = engine;
            _camera = camera;
            spriteBatch = Engine.SpriteBatch;
            _world = world;
            this.color = color;

            var halfSimWidth = ConvertUnits.ToSimUnits(Width) / 2f;
            var halfSimHeight = ConvertUnits.ToSimUnits(Height) / 2f;
            var right = ConvertUnits.ToSimUnits(OffSets.X);
            var top = ConvertUnits.ToSimUnits(OffSets.Y);
            var bot = ConvertUnits.ToSimUnits(OffSets.Z);
            var left = ConvertUnits.ToSimUnits(OffSets.W);
            // Example: a 1000x800 level gives rectSize (1250, 1050).
            var rectSize = new Vector2(CurrentLevel.LevelFile.LevelWidth + 250, CurrentLevel.LevelFile.LevelHeight + 250);

            // The play area is centred on the origin with its top 64 px trimmed off; Width 800 and
            // Height 600 give (-400, -236, 800, 536).
            PlayArea = new Rectangle(-(Width / 2), (-(Height / 2) + 64), Width, (Height - 64));

            // With Width 800, Height 600 and rectSize (1250, 1050), TopRec is (-1650, -1350, 3300,
            // 1114). Its bottom edge at -236 meets PlayArea's top, and its width spans both side
            // strips.
            TopRec = new Rectangle((int)(-(Width / 2) - rectSize.X), (int)(-(Height / 2) - rectSize.Y), (int)(Width + (rectSize.X * 2)), (int)(rectSize.Y + 64));
            // The side strips share PlayArea's vertical span (-236 to 300 in the example), so they
            // fill exactly the gap between TopRec and BottomRec.
            LeftRec = new Rectangle((int)(-(Width / 2) - rectSize.X), (-(Height / 2) + 64), (int)rectSize.X, (Height - 64));
            RightRec = new Rectangle((Width / 2), (-(Height / 2) + 64), (int)rectSize.X, (Height - 64));
            // BottomRec starts at Height/2, which equals PlayArea.Bottom (-236 + 536 = 300).
            BottomRec = new Rectangle((int)(-(Width / 2) - rectSize.X), (Height / 2), (int)(Width + (rectSize.X * 2)), (int)rectSize.Y);

            SceneBackground = Engine.Game.Content.Load<Texture2D>("Textures/level_bkgrnds/level1");
            // Covers the union of the four frame rectangles, from TopRec's top to BottomRec's
            // bottom.
            SceneRectangle = new Rectangle(LeftRec.Left, TopRec.Top, TopRec.Width, (BottomRec.Bottom - TopRec.Top));

            EditTexture = engine.Game.Content.Load<Texture2D>("Items/Dia/DiagramBackgroud_Grid");
            PlayTexture = (Engine.InternalAssets.Textures.Blank);

            // The corners run top-left, top-right, bottom-right, bottom-left in simulation units;
            // the loop shape closes the last corner back to the first.
            Vertices borderShape = new Vertices(4);
            borderShape.Add(new Vector2(-halfSimWidth + left, halfSimHeight + top));
            borderShape.Add(new Vector2(halfSimWidth + right, halfSimHeight + top));
            borderShape.Add(new Vector2(halfSimWidth + right, -halfSimHeight + bot));
            borderShape.Add(new Vector2(-halfSimWidth + left, -halfSimHeight + bot));

            // Category.All on both sides lets every item collide with the border.
            _anchor = BodyFactory.CreateLoopShape(world, borderShape, null);
            _anchor.CollisionCategories = Category.All;
            _anchor.CollidesWith = Category.All;

            #region Basic Effect
            _basicEffect = new BasicEffect(Engine.GraphicsDevice);
            _basicEffect.VertexColorEnabled = true;
            #endregion
            #region Grid Lines

            List<VertexPositionColor> strongLines = new List<VertexPositionColor>();
            int maxHalfSimSize = (int)Math.Max(halfSimWidth, halfSimHeight);
            // The grid spans twice the larger half extent in each direction. Multiples of 4 are
            // skipped, even indices get the strong colour and odd ones the light colour. With half
            // extents 4 and 3, i runs from -8 to 8, which skips five values and leaves 12 indices,
            // so 48 vertices and 24 lines.
            for (int i = -maxHalfSimSize * 2; i <= maxHalfSimSize * 2; i++)
            {
                Color col = GameColours.LightConstructionLine;
                if (i % 4 == 0)
                { col = GameColours.LightConstructionLine; continue; }
                if (i % 2 == 0) { col = GameColours.StrongConstructionLine; }
                strongLines.Add(new VertexPositionColor(new Vector3(i, -maxHalfSimSize * 2, 0), col));
                strongLines.Add(new VertexPositionColor(new Vector3(i, maxHalfSimSize * 2, 0), col));

                strongLines.Add(new VertexPositionColor(new Vector3(-maxHalfSimSize * 2, i, 0), col));
                strongLines.Add(new VertexPositionColor(new Vector3(maxHalfSimSize * 2, i, 0), col));
            }
            _gridLines = strongLines.ToArray();

            #endregion
        }
        #endregion
        public void Remove()
        {
            _world.RemoveBody(_anchor);
        }

        public void Reset()
        {
            _world.RemoveBody(_anchor);
        }

        /// <summary>
        /// The grid is drawn in simulation space, so the effect takes the camera's sim matrices.
        /// The pass must be applied before DrawUserPrimitives, and the primitive count is half the
        /// vertex count because a LineList uses two vertices per line.
        /// </summary>
        public void DrawBackground(float WidthFact, float HeighFactor)
        {
            Engine.GraphicsDevice.SamplerStates[0] = SamplerState.AnisotropicClamp;
            _basicEffect.Projection = _camera.SimProjection;
            _basicEffect.View = _camera.SimView;
            _basicEffect.CurrentTechnique.Passes[0].Apply();
            Engine.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, _gridLines, 0, _gridLines.Length / 2);
        }   // Draws the background lines

        public void Draw()
        {
            var linebatch = Engine.LineBatch;
            // Alpha's target is 0 before the simulation starts and 0.35 after. The margin tint is
            // scaled by (1 - Alpha), so it goes from black at 0.75 opacity down to about 0.49
            // (0.75 × 0.65) while running.
            Alpha = vxMathHelper.Smooth(Alpha, CurrentLevel.SimulationStatus == SimulationStatus.NotStarted ? 0f : 0.35f, 5f);

            // LinearWrap matters because DrawBorderBackground uses each rectangle as its own
            // source rectangle, which reaches far outside the texture; wrapping tiles it instead
            // of stretching it.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.LinearWrap, null, null, null, _camera.View);
            DrawBorderBackground(PlayTexture, (Color.Black * 0.75f) * (1 - Alpha)); // Draw border & viewbox
            spriteBatch.End();

            linebatch.Begin(_camera.SimProjection, _camera.SimView);
            // The border outline is drawn from the body's first fixture shape in simulation units,
            // so it follows any offsets given to the constructor.
            linebatch.DrawLineShape(_anchor.FixtureList[0].Shape, Color.White);

            linebatch.End();
        } // Draws the viewing box

        /// <summary>
        /// Width is three paddings plus the text width plus one line spacing, and height is the
        /// title height plus the text height; both are scaled by TtlBlkScale. Example: text 60 px
        /// wide, padding 2 and line spacing 20 give 86, which becomes 64 after scaling. The
        /// location is left at zero for the caller to set.
        /// </summary>
        private Rectangle GetTitleBlockSize(string Title, string Text)
        {
            var width = (int) ((TtlBlkPding.X*2) + TtlBlkFont.MeasureString(Text).X + TtlBlkPding.X) + TtlBlkFont.LineSpacing;
            var height = (int)(TtlBlkTinyFont.MeasureString(Title).Y + TtlBlkFont.MeasureString(Text).Y);
            return new Rectangle(0,0, (int) (width*TtlBlkScale), (int) (height * TtlBlkScale));
        }
        /// <summary>
        /// TitleBlockAlpha is advanced on every call, so each box drawn in a frame steps it again.
        /// TtlBlkColour is recomputed here, and DrawTitleBoxBorder reuses it.
        /// </summary>
        private void DrawBlockText(string Title, string Text, Rectangle rectangle)
        {
            var batch = Engine.SpriteBatch;
            TitleBlockAlpha = vxMathHelper.Smooth( TitleBlockAlpha, CurrentLevel.SimulationStatus == SimulationStatus.NotStarted ? 0f : 0.5f,8f );
            TtlBlkColour = Color.White * TitleBlockAlpha;
            // Title small
            batch.DrawString(Engine.InternalAssets.Fonts.ViewerFont, Title, rectangle.Location.ToVector2() + TtlBlkPding, TtlBlkColour,0f, Vector2.Zero, TtlBlkScale, SpriteEffects.None, 0f);
            // Text
            batch.DrawString(TtlBlkFont, Text, rectangle.Location.ToVector2() + TtlBlkPding + new Vector2(TtlBlkPding.X*5, TtlBlkTinyFont.MeasureString(Title).Y*TtlBlkScale + TtlBlkPding.Y), TtlBlkColour,0f, Vector2.Zero, TtlBlkScale, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// The fonts are assigned only here, so GetTitleBlockSize cannot measure anything before
        /// this runs. The Size box sits in the corner, Level # to its left, Rev above Size, and
        /// Title above Level # and left of Rev.
        /// </summary>
        public void SetTitleBoxSize()
        {
            TtlBlkFont = Engine.GUITheme.Font;
            TtlBlkTinyFont = Engine.InternalAssets.Fonts.ViewerFont;

            // Level Size Box
            LvlSizeBox = GetTitleBlockSize("Size", PlayArea.Width + "x" + PlayArea.Height);
            LvlSizeBox.Location = new Point(PlayArea.Right - LvlSizeBox.Width,
                PlayArea.Bottom - LvlSizeBox.Height);

            // Level Number Box
            LvlNumberBox = GetTitleBlockSize("Level #", "Level " + CurrentLevel.LevelNumber);
            LvlNumberBox.Location = new Point(PlayArea.Right - LvlNumberBox.Width - LvlSizeBox.Width,
                PlayArea.Bottom - LvlNumberBox.Height);

            // Rev Box
            RevBox = GetTitleBlockSize("Rev", "A-1");
            RevBox.Location = new Point(PlayArea.Right - RevBox.Width,
                PlayArea.Bottom - RevBox.Height - LvlSizeBox.Height);

            //Title Box
            TitleBox = GetTitleBlockSize("Title", CurrentLevel.LevelFile.Title);
            TitleBox.Location = new Point(PlayArea.Right - RevBox.Width - TitleBox.Width,
                PlayArea.Bottom - TitleBox.Height - LvlNumberBox.Height);

            // Fixing the position for aesthetic
            if (TitleBox.X < LvlNumberBox.X) LvlNumberBox.Location = new Point(TitleBox.X, LvlNumberBox.Y);
            else TitleBox.Location = new Point(LvlNumberBox.X, TitleBox.Y);
        }
        /// <summary>
        /// The layout is recomputed on every call, so changes to the level title or number show up
        /// without any extra step.
        /// </summary>
        public void DrawTitleBlockText()
        {
            SetTitleBoxSize();
            #region Text
            DrawBlockText("Title", CurrentLevel.LevelFile.Title, TitleBox);
            DrawBlockText("Rev", "A-1", RevBox);
            DrawBlockText("Level #", "Level " + CurrentLevel.LevelNumber, LvlNumberBox);
            DrawBlockText("Size",PlayArea.Width + "x" + PlayArea.Height, LvlSizeBox);
            #endregion
        }
        /// <summary>
        /// Box positions are in pixels and are converted to simulation units to match the line
        /// batch's sim projection. No Begin or End is called here. The lines are the top edge of
        /// the Title row and the Level # row, the left edge of the block, and the dividers to the
        /// left of Rev and Size.
        /// </summary>
        public void DrawTitleBoxBorder()
        {
            var lineBatch = Engine.LineBatch;
            lineBatch.DrawLine(ConvertUnits.ToSimUnits(TitleBox.Location.ToVector2()), ConvertUnits.ToSimUnits(TitleBox.Location.ToVector2() + new Vector2(PlayArea.Right - TitleBox.Left, 0)), TtlBlkColour);
            lineBatch.DrawLine(ConvertUnits.ToSimUnits(TitleBox.Location.ToVector2()), ConvertUnits.ToSimUnits(TitleBox.Location.ToVector2() + new Vector2(0, PlayArea.Bottom - TitleBox.Top)), TtlBlkColour);
            lineBatch.DrawLine(ConvertUnits.ToSimUnits(RevBox.Location.ToVector2()), ConvertUnits.ToSimUnits(RevBox.Location.ToVector2() + new Vector2(0, RevBox.Height)), TtlBlkColour);
            lineBatch.DrawLine(ConvertUnits.ToSimUnits(LvlNumberBox.Location.ToVector2()), ConvertUnits.ToSimUnits(LvlNumberBox.Location.ToVector2() + new Vector2(PlayArea.Right - LvlNumberBox.Left, 0)), TtlBlkColour);
            lineBatch.DrawLine(ConvertUnits.ToSimUnits(LvlSizeBox.Location.ToVector2()), ConvertUnits.ToSimUnits(LvlSizeBox.Location.ToVector2() + new Vector2(0, LvlSizeBox.Height)), TtlBlkColour);
        }

        /// <summary>
        /// Each rectangle is used as both the destination position and the source rectangle, so the
        /// texture is sampled at world pixel coordinates.
        /// </summary>
        private void DrawBorderBackground(Texture2D texture, Color colorToDraw)
        {
            spriteBatch.Draw(texture, new Vector2(TopRec.X, TopRec.Y), TopRec, colorToDraw, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            spriteBatch.Draw(texture, new Vector2(LeftRec.X, LeftRec.Y), LeftRec, colorToDraw, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            spriteBatch.Draw(texture, new Vector2(RightRec.X, RightRec.Y), RightRec, colorToDraw, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            spriteBatch.Draw(texture, new Vector2(BottomRec.X, BottomRec.Y), BottomRec, colorToDraw, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Four 1-px strips drawn along the edges of PlayArea.
        /// </summary>
        private void DrawBorder()
        {
            // Draw the border/Cutout of the level
            spriteBatch.Draw(Engine.InternalAssets.Textures.Blank, new Rectangle(PlayArea.X, PlayArea.Y, PlayArea.Width, 1), Color.White);
            spriteBatch.Draw(Engine.InternalAssets.Textures.Blank, new Rectangle(PlayArea.X, PlayArea.Y, 1, PlayArea.Height), Color.White);
            spriteBatch.Draw(Engine.InternalAssets.Textures.Blank, new Rectangle(PlayArea.Right, PlayArea.Y, 1, PlayArea.Height), Color.White);
            spriteBatch.Draw(Engine.InternalAssets.Textures.Blank, new Rectangle(PlayArea.X, PlayArea.Bottom, PlayArea.Width, 1), Color.White);
        }
    }
}
