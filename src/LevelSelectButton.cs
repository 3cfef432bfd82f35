/*
 * A level-select button that reads its level's lock state and score from the player's profile.
 * Setting Locked swaps the button's images and disables it. When unlocked, Draw overlays stars for
 * a score above zero and centres the level number on the button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Controls;

namespace Weldebex.App.CartoonPhysics
{
    public class LevelSelectButton : vxButtonImage
    {
        public int LevelNumber;

        public CartoonSandboxGame CrtnGame { get { return (CartoonSandboxGame)Engine.Game; } }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                Enabled = !value;
                // A locked button uses the locked image for both normal and hover states, so
                // hovering shows no change.
                ButtonImage = value ? LevelBase.Texture_lvl_slct_btn_locked : LevelBase.Texture_lvl_slct_btn_base;
                HoverButtonImage = value ? LevelBase.Texture_lvl_slct_btn_locked : LevelBase.Texture_lvl_slct_btn_base_hover;
            }
        }
        bool _locked;

        public LevelSelectButton(vxEngine Engine, int LevelNumber, Vector2 Position)
            : base(Engine, Position, LevelBase.Texture_lvl_slct_btn_base, LevelBase.Texture_lvl_slct_btn_base_hover,
                  (int)(96 * vxEngine.ScreenSizeScaler), (int)(96 * vxEngine.ScreenSizeScaler))
        {
            this.LevelNumber = LevelNumber;
            // LevelNumber indexes LevelStats directly, so the profile must already hold an entry
            // for this level. Load pads the list through LevelCount.
            Locked = CrtnGame.CrtnProfile.CrtnLevelProfile.LevelStats[LevelNumber].Locked;
        }

        public override void Draw()
        {
            base.Draw();

            if (Locked)
                return;

            int score = MathHelper.Clamp(CrtnGame.CrtnProfile.CrtnLevelProfile.LevelStats[LevelNumber].LevelScore, 0, 3);
            // Scores are clamped to 0..3. A score of 3 or 2 picks the matching texture, and
            // anything lower picks the one-star texture. A score of 0 draws nothing.
            Texture2D stars = score == 3 ? LevelBase.Texture_lvl_slct_btn_star_3 : score == 2 ? LevelBase.Texture_lvl_slct_btn_star_2 : LevelBase.Texture_lvl_slct_btn_star_1;
            if (score > 0)
            {
                Engine.SpriteBatch.Draw(stars, Bounds, Color.White * Alpha);
            }

            string text = LevelNumber.ToString();
            Vector2 size = Engine.GUITheme.Font.MeasureString(text);
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, text, Bounds.Center.ToVector2() - size / 2, Color.Black * Alpha);
        }
    }
}
