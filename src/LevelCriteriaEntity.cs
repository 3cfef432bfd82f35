/*
 * Marks an editor-placed region whose criteria are met when matching item types touch it during a
 * running simulation. Criteria are kept in CriteriaList, shown in the properties panel, stored as
 * a delimited string in UserDefinedData01 by PrepForSave and rebuilt by InitisaiseItem. Collision
 * callbacks flag single criteria, Update folds them into EntityCriteriaMet, and StopSimulation
 * clears every flag. LevelCriteriaFailureEntity instead opens a failure screen on the first
 * matching contact.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.GUI.Controls;
using vxl = Weldebex.Lib.Vrtc.Localisation.vxCultureManager;
using Weldebex.App.CartoonPhysics.Serialization;
using Weldebex.App.CartoonPhysics.Collections;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Microsoft.Xna.Framework.Input.Touch;
using Weldebex.Lib.Vrtc.GUI;
using Weldebex.Lib.Vrtc.Scene;
using Microsoft.Xna.Framework.Audio;
using Weldebex.Lib.Vrtc.GUI.Events;
using Weldebex.Lib.Vrtc.Mathematics;

namespace Weldebex.App.CartoonPhysics
{
	public class LevelCriteriaEntity : ReSizableEntity
	{
		/// <summary>
		/// True only after an Update in which every criterion was met; StopSimulation resets it.
		/// </summary>
		public bool EntityCriteriaMet;
		int CollidingBodiesCount = 0;

		public static Texture2D Texture_Editor_Criteria_Pass;

		public static Texture2D Texture_GUI_NewCriteria;
		public static Texture2D Texture_GUI_NewCriteria_Hover;
		public static Texture2D Texture_CriteriaArrow_Dwn;

		public ImageTextGuiItem addCriteriaGuiItem;
		vxScrollPanel CriteriaListScrollPanel;
		public static Texture2D AddCriteriaPropertyTexture;
		public static Texture2D AddCriteriaPropertyTexture_Hover;
		public List<LevelCriteria> CriteriaList = new List<LevelCriteria>();

		public LevelCriteriaEntity(vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position)
		{
			Texture = Texture_Editor_Criteria_Pass;

			// These contact callbacks are attached once, so they last for the lifetime of the
			// body.
			PhysicsBody.OnCollision += CharacterOnCollision;
			PhysicsBody.OnSeparation += CharacterOnSeparation;

			// PropertyCount works as a running Y cursor for the property controls, and each
			// control is placed at it before it is advanced.
			PropertyCount += vxEngine.GetScaledSize(5);

			addCriteriaGuiItem = new ImageTextGuiItem(Engine, AddCriteriaPropertyTexture, AddCriteriaPropertyTexture_Hover, "Add New Criteria", new Vector2(15, PropertyCount));
			addCriteriaGuiItem.Button.Clicked += new EventHandler<vxGuiItemClickEventArgs>(Button_Clicked);

			PropertyCount += PropertyPadding;


			CriteriaListScrollPanel = new vxScrollPanel(
							 Engine,
							 new Vector2(45, PropertyCount),
							 vxEngine.GetScaledSize(405), vxEngine.GetScaledSize(250));
		}

		void Button_Clicked(object sender, vxGuiItemClickEventArgs e)
		{
			// New criteria always start as InContact with Item_None and a count of 1.
			CriteriaList.Add(new LevelCriteria(Engine, CriteriaType.InContact, ItemTypes.Item_None, 1));
			RefreshCriteriaCrollPanel();
		}

		/// <summary>
		/// Rebuilds the panel from CriteriaList, so it has to be called after every change to the
		/// list to keep the panel in sync.
		/// </summary>
		void RefreshCriteriaCrollPanel()
		{
			CriteriaListScrollPanel.Clear();

			foreach (LevelCriteria CriteriaItem in CriteriaList)
			{
				CriteriaListScrollPanel.AddItem(CriteriaItem.ScrollBarItem);
			}
		}

		public override void InitisaiseItem(ItemStruct itemStruct)
		{
			base.InitisaiseItem(itemStruct);

			// Each record ends with ';', so splitting leaves an empty last element, which the loop
			// skips. For example, "ITEMTYPE:Item_None|CRITERIATYPE:InContact|NUM:1;" yields two
			// parts and one criterion.
			string[] strDataCollection = itemStruct.UserDefinedData01.Split(';');

			for (int i = 0; i < strDataCollection.Length - 1; i++)
			{
				ItemTypes iType = ItemTypes.Item_None;

				string[] fields = strDataCollection[i].Split('|');
				foreach (string str2 in fields)
				{
					// Fields are "KEY:value"; only ITEMTYPE changes the criterion built below.
					string[] strTmp = str2.Split(':');
					switch (strTmp[0])
					{
						case "ITEMTYPE":
							iType = SetType(strTmp[1]);
							break;

						case "CRITERIATYPE":
							break;

						case "NUM":
							break;
					}
				}

				CriteriaList.Add(new LevelCriteria(Engine, CriteriaType.InContact, iType, 1));

			}

		}

		/// <summary>
		/// Matches the name against the ToString of each key in the level's ItemRegister, so only
		/// registered types can be restored; an unknown name gives Item_None.
		/// </summary>
		public ItemTypes SetType(string name)
		{
			ItemTypes returnType;
			foreach (KeyValuePair<ItemTypes, LevelItemStats> kvP in CurrentLevel.ItemRegister)
			{
				returnType = kvP.Key;
				if (returnType.ToString() == name)
				{
					returnType = kvP.Key;
					return returnType;
				}
			}
			return ItemTypes.Item_None;
		}

		public override void PrepForSave()
		{
			// Cleared first so that repeated saves do not append duplicate records.
			UserDefinedData01 = "";

			foreach (LevelCriteria CriteriaItem in CriteriaList)
			{
				UserDefinedData01 += "ITEMTYPE:" + CriteriaItem.ItemType.ToString() +
					"|CRITERIATYPE:" + CriteriaItem.CriteriaType.ToString() +
					"|NUM:" + CriteriaItem.NumberOfItemsRequired.ToString() + ";";
			}

			base.PrepForSave();
		}

		public virtual bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
		{
			// Contacts are ignored while editing, so placing items in the editor does not meet
			// criteria.
			if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
			{
				CollidingBodiesCount++;
				// Half alpha while something touches the region; separation restores full alpha.
				Alpha_Req = 0.50f;

				foreach (LevelCriteria CriteriaItem in CriteriaList)
				{
					// Looks up the item for the other fixture's body; bodies with no item are
					// skipped.
					ItemBase item = ItemBase.GetItem(fixtureB.Body);
					if (item != null)
					{
						if (item.ItemType == CriteriaItem.ItemType)
						{
							// The sound plays only when a criterion goes from unmet to met, not on
							// every later contact.
							if (!CriteriaItem.CriteriaMet)
							{
								PlayCriteriaSound();
							}

							CriteriaItem.CriteriaMet = true;
						}
					}
				}

			}

			// Returning true lets Farseer keep the contact.
			return true;
		}

		/// <summary>
		/// Empty hook; subclasses override it to give feedback.
		/// </summary>
		public virtual void PlayCriteriaSound()
		{
		}

		public virtual void CharacterOnSeparation(Fixture fixtureA, Fixture fixtureB)
		{
			Alpha_Req = 1.0f;
			CollidingBodiesCount--;
		}

		public override void StopSimulation()
		{
			EntityCriteriaMet = false;

			foreach (LevelCriteria CriteriaItem in CriteriaList)
			{
				CriteriaItem.CriteriaMet = false;
			}

			base.StopSimulation();
		}

		public override void SetPropertiesData()
		{
			base.SetPropertiesData();

			CurrentLevel.PropertiesTabPage.AddItem(addCriteriaGuiItem);
			CurrentLevel.PropertiesTabPage.AddItem(CriteriaListScrollPanel);

			RefreshCriteriaCrollPanel();
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			// Stops at the first unmet criterion and sets false. With an empty list the flag is
			// left as it was.
			foreach (LevelCriteria CriteriaItem in CriteriaList)
			{
				if (CriteriaItem.CriteriaMet)
				{
					EntityCriteriaMet = true;
				}
				else
				{
					EntityCriteriaMet = false;
					return;
				}
			}



		}
		/// <summary>
		/// Empty so the normal pass draws nothing; the sprite is drawn in PostDraw.
		/// </summary>
		public override void Draw()
		{
		}

		Vector2 scrnPos;
		public override void PostDraw()
		{
			// Caches the screen position that DrawCriteriaDescription uses, so PostDraw must run
			// before it in a frame.
			scrnPos = ConvertUnits.ToDisplayUnits(PhysicsBody.Position);

			base.Draw();
		}

		public void DrawCriteriaDescription()
		{
			SpriteFont Font = Engine.Font;
			string label = "Criteria";
			foreach (LevelCriteria CriteriaItem in CriteriaList)
			{
				label += string.Format("\n{0} x {1}", CriteriaItem.NumberOfItemsRequired, CurrentLevel.ItemRegister[CriteriaItem.ItemType].Name);
			}


			int iWidth = (int)Font.MeasureString(label).X;
			int iHieght = (int)Font.MeasureString(label).Y;

			Vector2 drawpos = scrnPos;
			bobPhase += 0.05f;
			int iOffset = 5;

			// Centres the box above the body by Height, bobbing ±5 px. E.g. a 100 x 40 label at
			// (300, 200), Height 64 and cos = 1 gives X = 245, Y = 200 - 20 - 10 - 64 + 5 = 111,
			// size 110 x 50.
			Rectangle backgroundRect = new Rectangle((int)(drawpos.X - (iWidth / 2) - iOffset), (int)(drawpos.Y - (iHieght / 2) - (iOffset * 2) - (Height) + Math.Cos(bobPhase) * iOffset),
				iWidth + (iOffset * 2), iHieght + (iOffset * 2));

			// Fades the label out while the simulation runs and back in otherwise.
			lablealpha = vxMathHelper.Smooth(lablealpha, CurrentLevel.SimulationStatus == SimulationStatus.Running ? 0 : 1, 8);
			
			Engine.SpriteBatch.Draw(Engine.InternalAssets.Textures.Blank, backgroundRect, Color.Black*0.75f*lablealpha);
			Engine.SpriteBatch.Draw(Texture_CriteriaArrow_Dwn, 
				new Vector2(backgroundRect.Left+backgroundRect.Width/2-Texture_CriteriaArrow_Dwn.Width/2, backgroundRect.Bottom),Color.Black*0.75f*lablealpha);
			Engine.SpriteBatch.DrawString(Font, label, new Vector2(backgroundRect.X + iOffset, backgroundRect.Y + iOffset), Color.White*lablealpha);

		}

		float bobPhase, lablealpha;
	}

	public class LevelCriteriaFailureEntity : LevelCriteriaEntity
	{
		public static CrtnTexturePack Textures = new CrtnTexturePack();

		public LevelCriteriaFailureEntity(vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position)
		{
			ItemType = ItemTypes.FailureCriteriaEntity;
			Texture = Textures.Main;
			Texture_Dia = Textures.Diagram;
		}

		public override bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
		{
			base.CharacterOnCollision(fixtureA, fixtureB, contact);

			if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
			{
				if (EntityCriteriaMet == false)
				{
					foreach (LevelCriteria CriteriaItem in CriteriaList)
					{
						// The null-conditional skips bodies whose UserData is not an ItemBase.
						if ((fixtureB.Body.UserData as ItemBase)?.ItemType == CriteriaItem.ItemType)
						{
							// Set before raising the screen, so later contacts see it as met and
							// do not add another failure screen until StopSimulation clears it.
							EntityCriteriaMet = true;
							CurrentLevel.AddFailureScreen(((ItemBase)fixtureB.Body.UserData).ItemType);

						}
					}

				}
			}
			return true;
		}
	}
}
