/*
 * An editor dialog that lists each entry in the current level's ItemRegister as a selectable row
 * in a scroll panel. Two header buttons set TotalAllowed on every register entry at once: Max All
 * sets 99, Zero All sets 0. LoadContent must run before any click handler, because it creates the
 * panel and the rows. Each row carries its position in the panel so a click can be mapped back to
 * the row to highlight. Cancel closes this dialog and opens the level properties dialog in its
 * place.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Graphing;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.Screens.Async;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.App.CartoonPhysics
{
    public class LevelItemPropertiesDialog : vxDialogBase
    {
        #region Variables

        private vxScrollPanel ScrollPanel;
        vxButton Btn_ZeroAll, Btn_MaxAll;

        /// <summary>
        /// Read on every access, so the dialog always works on whichever 2D scene the engine
        /// currently holds; that scene must be a LevelBase or the cast throws.
        /// </summary>
        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }
        vxEngine Engine;
        Texture2D BackgroundImage;

        /// <summary>
        /// Holds the index of the last clicked row, or -1 before any click.
        /// </summary>
        int CurrentlySelected = -1;
        int HighlightedItem_Previous = -1;

        Vector4 Margin = new Vector4(0.0f);

        #endregion

        #region Initializing

        /// <summary>
        /// Constructs a new level select dialog.
        /// </summary>
        /// <param name="engine">Engine for reference.</param>
        public LevelItemPropertiesDialog(vxEngine engine)
            : base("Set Level Item Properties", vxEnumButtonTypes.OK)
        {
            Engine = engine;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The panel starts two OK-button heights below the top of the dialog's bounding
            // rectangle and is three heights shorter, which leaves one button height free at the
            // bottom and the top band for the header buttons.
            ScrollPanel = new vxScrollPanel(Engine, new Vector2(
                ArtProvider.BoundingGUIRectangle.X, 
                ArtProvider.BoundingGUIRectangle.Y + OKButton.Bounds.Height * 2),
                ArtProvider.BoundingGUIRectangle.Width, 
                ArtProvider.BoundingGUIRectangle.Height - OKButton.Bounds.Height*3);

            ScrollPanel.ScrollBarWidth = 72;

            BackgroundImage = Engine.Game.Content.Load<Texture2D>("Textures/lvl_slct_bckgrnd/lvl_slct_bckgrnd");

            InternalvxGUIManager.Add(ScrollPanel);


            Point btnsize = new Point(Engine.GUITheme.ArtProviderForButtons.DefaultWidth, Engine.GUITheme.ArtProviderForButtons.DefaultHeight);

            Rectangle boundingRec = ArtProvider.BoundingGUIRectangle;

            // Zero All is placed against the right edge, inset by its default width plus scaled
            // padding; Max All is then set further left by Zero All's width, so the two sit side
            // by side on the same top row.
            Btn_ZeroAll = new vxButton(Engine, "Zero All", new Vector2(
                boundingRec.Right - btnsize.X - vxEngine.GetScaledSize(Engine.GUITheme.Padding.X * vxEngine.GetScaledSize(2)),
                boundingRec.Top + Engine.GUITheme.Padding.Y * 2));

            Btn_ZeroAll.Clicked += new EventHandler<vxGuiItemClickEventArgs>(Btn_ZeroAll_Clicked);

            InternalvxGUIManager.Add(Btn_ZeroAll);

            Btn_MaxAll = new vxButton(Engine, "Max All", new Vector2(
                boundingRec.Right - btnsize.X - Btn_ZeroAll.Width - vxEngine.GetScaledSize(Engine.GUITheme.Padding.X) * vxEngine.GetScaledSize(3),
                boundingRec.Top + Engine.GUITheme.Padding.Y * 2));

            Btn_MaxAll.Clicked += new EventHandler<vxGuiItemClickEventArgs>(Btn_MaxAll_Clicked);

            InternalvxGUIManager.Add(Btn_MaxAll);

            int j = 0;

            // A row that fails to build is logged and skipped, so one bad item type does not stop
            // the rest of the list from loading.
            foreach (var entry in CurrentLevel.ItemRegister)
            {
                try
                {
                    var item = new LevelPropertiesDialogItem(Engine, entry.Value.ItemType);
                    item.Clicked += new EventHandler<vxGuiItemClickEventArgs>(GetHighlitedItem);
                    // j only advances after the row is built, so each row's Index matches its
                    // position in ScrollPanel.Items; GetHighlitedItem depends on this to find the
                    // clicked row.
                    item.Index = j;
                    j++;
                    ScrollPanel.AddItem(item);
                }
                catch (Exception ex) { vxConsole.WriteLine(ex.Message); }
            }
        }

        void Btn_MaxAll_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            foreach (var entry in CurrentLevel.ItemRegister)
            {
                // This changes the register entries directly, so the new limit takes effect
                // without the dialog being closed.
                entry.Value.TotalAllowed = 99;
            }
        }

        void Btn_ZeroAll_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            foreach (var entry in CurrentLevel.ItemRegister)
            {
                entry.Value.TotalAllowed = 0;
            }
        }

        /// <summary>
        /// Every row is unselected first, so at most one stays highlighted. The cast assumes each
        /// panel item is a LevelPropertiesDialogItem, as LoadContent adds. The clicked row is found
        /// by its Index, not by the sender.
        /// </summary>
        public void GetHighlitedItem(object sender, vxGuiItemClickEventArgs e)
        {
            foreach (var i in ScrollPanel.Items)
            {
                ((LevelPropertiesDialogItem)i).UnSelect();
            }

            int index = e.GUIitem.Index;
            ((vxScrollPanelItem)ScrollPanel.Items[index]).ThisSelect();
            CurrentlySelected = index;
        }

        /// <summary>
        /// Closing and then adding the level properties dialog returns the editor to that screen
        /// instead of to the scene underneath.
        /// </summary>
        public override void OnCancelButtonClicked(object sender, vxGuiItemClickEventArgs e)
        {
            ExitScreen();
            Engine.AddScreen(new EditorLevelPropertiesDialog(Engine), PlayerIndex.One);
        }
        #endregion
    }
}
