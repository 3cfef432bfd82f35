/*
 * A scroll panel row for one level criterion. It shows the criterion's item image as a button and
 * the item's name beside it. Clicking the button closes the property tabs, opens the toolbox and
 * listens for ToolBoxReturned. The returned key then becomes the criterion's item type, replaces
 * the button image and reopens the properties page. Child controls are repositioned relative to
 * the row on every draw, so they follow the row as the panel scrolls.
 */
using Weldebex.Lib.Vrtc.GUI.Dialogs;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Core;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.GUI.Events;

namespace Weldebex.App.CartoonPhysics
{
    public class CriteriaScrollBarGuiItem : vxScrollPanelItem
    {
        /// <summary>
        /// A direct cast, so it throws if the current scene is not a LevelBase.
        /// </summary>
        public LevelBase CurrentLevel { get { return (LevelBase)Engine.Current2DSceneBase; } }
        vxButtonImage guiTriggerType;
        
        LevelCriteria LevelCriteria;

        List<vxGUIBaseItem> GUIItemList = new List<vxGUIBaseItem>(); 
            
        public CriteriaScrollBarGuiItem(vxEngine Engine, LevelCriteria LevelCriteria) : 
            base(Engine, "", Vector2.Zero, null, 0)
        {
            Height = 72;
            this.Engine = Engine;
            this.LevelCriteria = LevelCriteria;
            // A criterion with no item yet (Item_None) shows the add-criteria image; otherwise it
            // shows the image registered for its item type.
            var triggerImage = LevelCriteriaEntity.AddCriteriaPropertyTexture;
            if (LevelCriteria.ItemType != ItemTypes.Item_None)
            {
                triggerImage = CurrentLevel.TextureRegister[LevelCriteria.ItemType];
            }
            // A square button, Height (72) pixels on each side, offset 5 pixels from the row's
            // left edge.
            guiTriggerType = new vxButtonImage(Engine, new Vector2(5,0),
                triggerImage, LevelCriteriaEntity.AddCriteriaPropertyTexture_Hover, Height, Height);
            guiTriggerType.Position = Position + guiTriggerType.OriginalPosition;
            guiTriggerType.Clicked += new EventHandler<vxGuiItemClickEventArgs>(GuiTriggerType_Clicked);
            this.GUIItemList.Add(guiTriggerType);

            Font = Engine.InternalAssets.Fonts.MenuFont;
            foreach (var guiitem in GUIItemList)
            {
                guiitem.Font = this.Font;
            }

        }

        void GuiTriggerType_Clicked(object sender, vxGuiItemClickEventArgs e)
        {
            CurrentLevel.PropertiesTabControl.CloseAllTabs();
            CurrentLevel.AddItem = false;
            CurrentLevel.ToggleToolbox();
            // The handler is attached here and removes itself once it has applied a toolbox
            // result.
            CurrentLevel.ToolBoxReturned += vxEngine_CurrentLevel_ToolBoxReturned;
        }

        void vxEngine_CurrentLevel_ToolBoxReturned(object sender, LevelBase.ToolBoxReturnedEventArgs e)
        {
            if (this.LevelCriteria != null)
            {
                this.LevelCriteria.ItemType = e.Key;
                guiTriggerType.ButtonImage = CurrentLevel.TextureRegister[e.Key];
                guiTriggerType.HoverButtonImage = LevelCriteriaEntity.AddCriteriaPropertyTexture_Hover;
                CurrentLevel.AddItem = false;
                // Detaching the handler keeps later toolbox selections from changing this
                // criterion.
                CurrentLevel.ToolBoxReturned -= vxEngine_CurrentLevel_ToolBoxReturned;
                CurrentLevel.PropertiesTabPage.Open();
            }
            
        }

        public override void Draw()
        {
            foreach (var guiitem in GUIItemList)
            {
                // Children are laid out and updated inside Draw, before base.Draw, so their
                // positions match the row's current scroll position.
                guiitem.Position = Position + guiitem.OriginalPosition;
                guiitem.Update();
                guiitem.Alpha = Alpha;
            }


            base.Draw();


            // A half-transparent black strip starting one pixel above the row's top.
            Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, 
                new Rectangle((int)Position.X, (int)Position.Y - 1, Width, Height), Color.Black * 0.5f);


            // The name is looked up in ItemRegister by the criterion's item type. The text starts
            // 78 pixels in, just past the button, which ends at 5 + 72 = 77.
            Engine.SpriteBatch.DrawString(Engine.GUITheme.Font, CurrentLevel.ItemRegister[LevelCriteria.ItemType].Name,
              new Vector2((int)Position.X +78, (int)Position.Y + 15), Color.White);


            foreach (var guiitem in GUIItemList)
            {
                guiitem.Draw();
            }
        }
    }


    
}
