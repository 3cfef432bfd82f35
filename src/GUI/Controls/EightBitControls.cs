/*
 * Toolbox controls: item buttons, group splitters and an overlay for locked groups. A button
 * either arms the level to place its item on the next click or adds the item at once, and then
 * toggles the toolbox. Each frame the button recomputes whether it is enabled, dims itself when it
 * is not, and in gameplay prints the item's allowed count. In the editor, the overlay covers a
 * group's splitter while the profile holds fewer stars than that group needs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Events;

namespace Weldebex.App.CartoonPhysics.GUI.Controls
{
    public class EightBitSandBoxButton : vxButtonImage
    {
        public ItemTypes ItemType;

        public vxEnumEntityGroup EntityGroup;

        /// <summary>
        /// Disables the button regardless of mode or allowed count.
        /// </summary>
        public bool ForceDisable;

        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }

        public EightBitSandBoxButton(vxEngine Engine, Texture2D ItemIcon, ItemTypes ItemType, vxEnumEntityGroup EntityGroup, Vector2 Position, int Width, int Height)
            : base(Engine, Position, ItemIcon, ItemIcon, Width, Height)
        {
            this.ItemType = ItemType;
            this.EntityGroup = EntityGroup;
            Clicked += EightBitSandBoxButton_Clicked;
        }

        /// <summary>
        /// The star requirement rises in multiples of the level-select chapter increment. With an
        /// increment of 10, Electrical needs 10, Explosives 20, Projectile 30 and Science 40. Any
        /// other group needs 0, so it is never covered.
        /// </summary>
        public static int GetStarsNeededForGroup(vxEnumEntityGroup EntityGroup)
        {
            switch (EntityGroup)
            {
                case vxEnumEntityGroup.Electrical:
                    return LevelSelectScreen.chapterRequiredStarIncrememnt;
                case vxEnumEntityGroup.Explosives:
                    return LevelSelectScreen.chapterRequiredStarIncrememnt * 2;
                case vxEnumEntityGroup.Projectile:
                    return LevelSelectScreen.chapterRequiredStarIncrememnt * 3;
                case vxEnumEntityGroup.Science:
                    return LevelSelectScreen.chapterRequiredStarIncrememnt * 4;
                default:
                    return 0;
            }
        }

        void EightBitSandBoxButton_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            // When the level's AddItem flag is set, only the item type is stored and the level
            // places the item on its next click. Otherwise the level adds the item at once.
            if (CurrentLevel.AddItem)
            {
                CurrentLevel.NewItemKey = ItemType;
                CurrentLevel.AddItemOnNextClick = true;
            }
            else
            {
                CurrentLevel.AddNewItem(ItemType);
            }
            CurrentLevel.ToggleToolbox();
        }

        public override void Draw()
        {
            // Recomputed every frame before drawing. In the editor every button is usable; in
            // gameplay only items with a positive allowed count are. ForceDisable overrides both
            // cases.
            Enabled = !ForceDisable && (CurrentLevel.GamePlayType == GamePlayType.Editor || CurrentLevel.ItemRegister[ItemType].TotalAllowed > 0);

            base.Draw();

            if (!Enabled)
            {
                // A half-transparent black layer over the button marks it as disabled, and it
                // fades with the button's alpha.
                Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, Bounds, Color.Black * 0.5f * Alpha);
            }

            if (CurrentLevel.GamePlayType == GamePlayType.GamePlay)
            {
                string count = "x " + CurrentLevel.ItemRegister[ItemType].TotalAllowed;
                Vector2 size = Engine.GUITheme.Font.MeasureString(count);
                // The count sits at the button's bottom-right corner, inset 4 pixels.
                Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, count, new Vector2(Bounds.Right, Bounds.Bottom) - size - new Vector2(4), Color.Black * Alpha);
            }
        }
    }

    public class EightBitSplitter : vxScrollPanelSpliter
    {
        public vxEnumEntityGroup EntityGroup;

        public EightBitSplitter(vxEngine Engine, vxEnumEntityGroup EntityGroup)
            : base(Engine, EntityGroup.ToString())
        {
            this.EntityGroup = EntityGroup;
        }
    }

    public class EightBitSplitterBlocker : vxGUIBaseItem
    {
        public static Texture2D WoodenBackground;

        EightBitSplitter Splitter;

        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }

        public CartoonSandboxGame CrtnGame { get { return (CartoonSandboxGame)Engine.Game; } }

        public EightBitSplitterBlocker(vxEngine Engine, EightBitSplitter Splitter) : base(Engine)
        {
            this.Splitter = Splitter;
        }

        public override void Draw()
        {
            int starsNeeded = EightBitSandBoxButton.GetStarsNeededForGroup(Splitter.EntityGroup);

            if (CurrentLevel.GamePlayType == GamePlayType.Editor && CrtnGame.CrtnProfile.StarCount < starsNeeded)
            {
                // The overlay copies the splitter's bounds on each draw, so it stays over the
                // splitter wherever the splitter is drawn.
                Bounds = Splitter.Bounds;
                Engine.SpriteBatch.Draw(WoodenBackground, Bounds, Color.White * Splitter.Alpha);
                string text = String.Format("{0} - Locked: you need {1} Stars", Splitter.EntityGroup, starsNeeded);
                Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, text, new Vector2(Bounds.X + 10, Bounds.Y + 4), Color.White * Splitter.Alpha);
            }
        }
    }
}
