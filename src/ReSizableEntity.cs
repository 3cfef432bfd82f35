/*
 * Provides a static, box-shaped editor item (ReSizableEntity) and a small drag handle
 * (ReSizableBox) tied to one side of it. The entity is solid in the editor and becomes a sensor
 * while the simulation runs, so items pass through it but still raise contacts. Each handle copies
 * the entity's rotation, sits at the middle of its side while the entity is selected, and when
 * dragged slides only along the outward axis of that side. Releasing the mouse hands selection
 * back to the entity, which snaps the handle back to its side.
 */
using System;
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
using Weldebex.Lib.Vrtc.Mathematics;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core.Input;
using Microsoft.Xna.Framework.Audio;

namespace Weldebex.App.CartoonPhysics
{
	public class ReSizableEntity : ItemBase
	{

		int offset=0;

		public ReSizableEntity(vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position)
		{
			Width = 64;
			Height = 64;
			
			// The body is built at the 64 x 64 size set just above, so Width and Height must be
			// assigned before this call.
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(Width), ConvertUnits.ToSimUnits(Height), 1.0f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.IsSensor = false;
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = true;

			Texture = LevelCriteriaEntity.Texture_Editor_Criteria_Pass;
			Origin = new Vector2(Width / 2, Height / 2);
			Alpha_Req = 0.75f;
		}

		public override void Update(GameTime gameTime)
		{

			base.Update(gameTime);
		}

		public override void StartSimulation()
		{
			// A sensor during the run so bodies overlap the region rather than bounce off it; it
			// stays static and unrotatable.
			PhysicsBody.IsSensor = true;
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = true;
			base.StartSimulation();
		}

		public override void StopSimulation()
		{
			// Solid again in the editor so the item can be hit and picked.
			PhysicsBody.IsSensor = false;
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.FixedRotation = true;
			base.StopSimulation();
		}

		public override void Draw()
		{
			// Eases Alpha toward Alpha_Req each frame, giving fades such as the 0.5/1.0 contact
			// feedback.
			Alpha = vxMathHelper.Smooth(Alpha, Alpha_Req, AlphaChnageSteps);

			if (PhysicsBody != null)
			{
				// Display position is taken from the physics body, so the body is the source of
				// truth for where it is drawn.
				Position = ConvertUnits.ToDisplayUnits(PhysicsBody.Position);
			}

			if (PhysicsBody != null)
			{
				if (ItemSelectionState == ItemSelectionState.Selected || ItemSelectionState == ItemSelectionState.Rotate)
				{
					Vector2 scrnPos = ConvertUnits.ToDisplayUnits(PhysicsBody.Position);

					if (ModifyTexture != null)
					{
						Engine.SpriteBatch.Draw(
						  ModifyTexture,
						  new Rectangle((int)scrnPos.X, (int)scrnPos.Y, ModifyTexture.Width, ModifyTexture.Height),
						  null,
						  Color.White,
						  PhysicsBody.Rotation,
						  new Vector2(ModifyTexture.Width / 2, ModifyTexture.Height / 2),
						  SpriteEffects.None, 0);
					}
				}
			}

			Vector2 scrnPos2 = ConvertUnits.ToDisplayUnits(PhysicsBody.Position);
			if (Texture != null && PhysicsBody != null)
			{
				Engine.SpriteBatch.Draw(
				  Texture,
				  new Rectangle((int)scrnPos2.X, (int)scrnPos2.Y, Width, Height),
				   new Rectangle(offset,offset,Width,Height),
				  Color.White * Alpha,
				  Rotation,
				  Origin,
				  SpriteEffects.None, 0);
			}
		}
	}

	public class ReSizableBox : ItemBase
	{
		ReSizableEntity resize;
		ReSizableOrientation orientation;

		/// <summary>
		/// Vector from the entity's centre to the middle of one side, rotated by the entity's
		/// rotation. At rotation 0 with a 64 x 64 entity, North gives (0, -32), South (0, 32), East
		/// (-32, 0) and any other value (32, 0).
		/// </summary>
		Vector2 Direction
		{
			get
			{
				switch (orientation)
				{
					case ReSizableOrientation.North:
						return new Vector2((float)Math.Sin(resize.Rotation), -1 * (float)Math.Cos(resize.Rotation)) * resize.Height / 2;
					case ReSizableOrientation.South:
						return new Vector2((float)Math.Sin(-resize.Rotation), (float)Math.Cos(resize.Rotation)) * resize.Height / 2;
					case ReSizableOrientation.East:
						return new Vector2(-1 * (float)Math.Cos(resize.Rotation), (float)Math.Sin(-resize.Rotation)) * resize.Width / 2;
					default:
						return new Vector2((float)Math.Cos(resize.Rotation), (float)Math.Sin(resize.Rotation)) * resize.Width / 2;

				}
			}

		}

		Vector2 firstClick = Vector2.Zero;
		Vector2 startPosOfSqaure = Vector2.Zero;


		public ReSizableBox(ReSizableEntity resize, ReSizableOrientation orientation,
			vxEngine Engine, World world, Vector2 position)
			: base(Engine, world, position)
		{
			this.resize = resize;
			this.orientation = orientation;

			Width = 24;
			Height = 24;
			
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(Width), ConvertUnits.ToSimUnits(Height), 1.0f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.IsSensor = true;
			PhysicsBody.BodyType = BodyType.Static;

			Texture = LevelBase.Texture_Editor_SelectorBoxes;
			Origin = new Vector2(Width / 2, Height / 2);

			Alpha_Req = 0.65f;
		}

		public override void StartSimulation()
		{
			PhysicsBody.BodyType = BodyType.Static;
			base.StartSimulation();
		}

		public override void StopSimulation()
		{
			PhysicsBody.BodyType = BodyType.Static;
			base.StopSimulation();
		}

		public override void Update(GameTime gameTime)
		{
			// Follows the entity's rotation even while the handle is not visible.
			Rotation = resize.Rotation;

			if (resize.ItemSelectionState == ItemSelectionState.Selected || resize.ItemSelectionState == ItemSelectionState.Rotate)
			{
				// While the entity is selected, the handle is pinned to its side; this is also
				// what snaps it back after a drag.
				Position = resize.Position + Direction;
			}

			// On the frame the handle becomes selected, records the cursor and the handle's start
			// so the drag is measured from there.
			if (PreviousSelectionState == ItemSelectionState.UnSelected && ItemSelectionState == ItemSelectionState.Selected)
			{
				firstClick = Engine.InputManager.Cursor;
				startPosOfSqaure = Position;
			}

			if (ItemSelectionState == ItemSelectionState.Selected)
			{
				Vector2 dir = Direction;
				// Direction must be non-zero for this to give a unit vector, so the entity needs a
				// non-zero size.
				dir.Normalize();

				// Projects cursor movement onto the side's axis. E.g. dir (0, -1) and a move of
				// (10, -20) gives val = 20, moving the handle 20 px outward and ignoring the
				// sideways 10.
				float val = Vector2.Dot(Engine.InputManager.Cursor - firstClick, dir);

				Position = startPosOfSqaure + dir * val;

				if (Engine.InputManager.IsNewMouseButtonRelease(MouseButtons.LeftButton))
				{
					// On release, selection returns to the entity, so the next Update puts the
					// handle back on its side.
					ItemSelectionState = ItemSelectionState.UnSelected;
					resize.ItemSelectionState = ItemSelectionState.Selected;
				}
			}

			base.Update(gameTime);
		}

		public override void Draw()
		{
			// Handles are drawn only while the entity or the handle itself is selected, and stay
			// hidden otherwise.
			if (resize.ItemSelectionState == ItemSelectionState.Selected || resize.ItemSelectionState == ItemSelectionState.Rotate
				|| ItemSelectionState == ItemSelectionState.Selected)
			{
				Alpha = vxMathHelper.Smooth(Alpha, Alpha_Req, AlphaChnageSteps);
				if (Texture != null && PhysicsBody != null)
				{
					Engine.SpriteBatch.Draw(
					  Texture,
					  new Rectangle((int)Position.X - Width / 2, (int)Position.Y - Height / 2, Width, Height),
					  null,
					  Color.White * Alpha,
					  Rotation,
					  new Vector2(Width / 2, Height / 2),
					  SpriteEffects.None, 0);
				}
			}


		}


	}
}
