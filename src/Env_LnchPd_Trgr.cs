/*
 * A launch pad made of a static 64 by 32 pixel body and a separate detector sensor. While
 * simulation runs, non-static bodies that touch the detector are added to a list and trigger an
 * animation and sounds, and they leave the list when they separate. Each update applies a constant
 * push to every listed body and moves the detector so it stays offset from the pad. StopSimulation
 * empties the list and stops the animation.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Core.Object.Solid;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types;
using Weldebex.Lib.Vrtc.Core.Object.Solid.Types.Can;

namespace Weldebex.App.CartoonPhysics
{
public class Env_LnchPd_Trgr : ItemBase
	{
		/// <summary>
		/// Static textures assigned outside this class: AnimationBase replaces the pad texture
		/// while the animation plays, and Main returns when it ends.
		/// </summary>
		public static Texture2D AnimationSprite;
		public static Texture2D AnimationBase;
		vxAnimationSprite2D mainAnimation;
		public static CrtnTexturePack Textures = new CrtnTexturePack();

		Env_LnchPd_Detector Detector;
		/// <summary>
		/// Distance in pixels between the pad and its detector.
		/// </summary>
		int detectorOffset = 64;

		/// <summary>
		/// Bodies currently inside the detector. An entry can be null when a body's UserData is not
		/// an ItemBase; Update skips those.
		/// </summary>
		List<vxEntity2D> entities = new List<vxEntity2D>();

		public Env_LnchPd_Trgr(vxEngine Engine, World world, Vector2 position)
			: base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
		{
			ItemType = ItemTypes.Env_LnchPd_Trgr;
			PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(32), 1f, ConvertUnits.ToSimUnits(Position));
			PhysicsBody.BodyType = BodyType.Static;
			PhysicsBody.Restitution = 0;
			
			PhysicsBody.FixedRotation = true;
			
			Texture = Textures.Main;
			Texture_Dia = Textures.Diagram;
			Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
			Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
			Detector = new Env_LnchPd_Detector(Engine, world, Position);
			mainAnimation = new vxAnimationSprite2D(AnimationSprite, 5, 1, 5, new Vector2(0, 0), 0.051f, false);
			Detector.PhysicsBody.OnCollision += CharacterOnCollision;
			Detector.PhysicsBody.OnSeparation += HandleOnSeparation;
			OnAnimationBegin += (sender, e) =>
				{
					Texture = AnimationBase;
				};
			OnAnimationEnd += (sender, e) =>
				{
					Texture = Textures.Main;
				};
		}

		bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
		{
			// Only reacts during a running simulation and to moving bodies, so static level pieces
			// never join the list. It always returns true so the contact is kept.
			if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType!= BodyType.Static)
			{

				entities.Add(fixtureB.Body.UserData as ItemBase);
				PlayAnimation(mainAnimation);
				PlaySound(false);
			}
			return true;
		}
		public override void PlaySound(bool PlayStartSound)
		{
			base.PlaySound(PlayStartSound);
			// The toaster sample plays on every activation, along with one of three spring samples
			// chosen by BounceCount % 3, where 1 is SndFx1, 2 is SndFx2 and 0 is SndFx3.
			PlaySound(this, Misc_Toaster.SndFx1, 1f, 0f);
			BounceCount++;
			switch (BounceCount % 3)
			{
				case 1:
					PlaySound(this, Env_Sprng.SndFx1, 1f, 0f);
					break;
				case 2:
					PlaySound(this, Env_Sprng.SndFx2, 1f, 0f);
					break;
				default:
					PlaySound(this, Env_Sprng.SndFx3, 1f, 0f);
					break;
			}

		}
		
		void HandleOnSeparation(Fixture fixtureA, Fixture fixtureB)
		{
			if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
			{
				// List.Remove drops only the first matching entry.
				entities.Remove(fixtureB.Body.UserData as ItemBase);
			}

		}
		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			for (int i = 0; i <entities.Count; i++)
			{

				if (entities[i] != null)
				{
					// The same force is applied on every update for as long as a body stays in the
					// list, so the push builds up over the whole contact.
					entities[i].PhysicsBody.ApplyForce(GetRotatedVector(Rotation + MathHelper.PiOver2) * -20000f);
				}
			}
			// Both the push and the detector offset use the negated rotated direction, so the
			// detector sits 64 pixels out on the side that bodies are pushed toward, and it
			// follows the pad when the pad turns.
			Detector.PhysicsBody.Position = PhysicsBody.Position + (base.GetRotatedVector(Rotation + MathHelper.PiOver2) * ConvertUnits.ToSimUnits((-1 * detectorOffset)));
		}

		public override void StartSimulation()
		{
			base.StartSimulation();
		}

		public override void StopSimulation()
		{
			entities.Clear();
			base.StopSimulation();
			StopAnimation();
		}
	}

}
