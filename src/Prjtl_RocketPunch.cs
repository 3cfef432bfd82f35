/*
 * A rocket item that sits static while the level is edited. Once the simulation starts it becomes
 * dynamic and is pushed on every Update along its facing while EnginesOn is true. directionValue
 * holds the facing sign: FlipDirection toggles it and shifts the sprite origin to match, and
 * StartSimulation copies that origin for the animation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.AssetManagement;
using Weldebex.Lib.Vrtc.Core.CollisionManagement;
using Weldebex.Lib.Vrtc.Core.Constants;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Inputs;
using Weldebex.Lib.Vrtc.Core.Mathematics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using VellevioMath = Weldebex.Lib.Vrtc.Core.Mathematics.vxMath;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_RocketPunch : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        /// <summary>
        /// The sign of the thrust and of the origin shift, either 1 or -1. It starts at 1 and is
        /// negated by each FlipDirection.
        /// </summary>
        int directionValue = 1;
        public static Texture2D AnimationSprite;
        vxAnimationSprite2D spriteAnimation;
        /// <summary>
        /// Defaults to true and nothing in this class changes it, so thrust is on during every run
        /// unless it is set from outside.
        /// </summary>
        bool _enginesOn = true;
        public bool EnginesOn
        {
            get { return _enginesOn; }
            set { _enginesOn = value; }
        }

        public Prjtl_RocketPunch(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            Width = 72;
            Height = 60;
            ItemType = ItemTypes.Prjtl_RocketPunch;

            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            // A 72 by 60 pixel box with density 2, converted to simulation units and placed at the
            // item's converted position.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(Width), ConvertUnits.ToSimUnits(Height), 2, ConvertUnits.ToSimUnits(base.Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            PhysicsBody.OnCollision += this.CharacterOnCollision;
            spriteAnimation = new vxAnimationSprite2D(AnimationSprite, 5, 5, 1, new Vector2(0, 0), 0.05f, true);
            // The pivot sits 12 px right of the texture centre for the starting direction.
            Origin = new Vector2(base.Texture.Width / 2f + 12, base.Texture.Height / 2f);
            Origin_Dia = Origin;
        }

        public override void FlipDirection()
        {
            base.FlipDirection();

            // This reads directionValue before it is negated. The first flip (value 1) moves the
            // pivot to centre − 12, and the next flip (value −1) moves it back to centre + 12.
            Origin = new Vector2(base.Texture.Width / 2f - 12 * directionValue, base.Texture.Height / 2f);
            Origin_Dia = Origin;
            directionValue *= -1;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                // Removing the handler before adding it keeps AfterCollision subscribed at most
                // once, however many contacts occur.
                fixtureA.AfterCollision -= this.CharacterAfterCollision;
                fixtureA.AfterCollision += this.CharacterAfterCollision;
            }
            return true;
        }

        private void CharacterAfterCollision(Fixture fixtureA, Fixture fixtureB, Contact contact, ContactVelocityConstraint impulse)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running && EnginesOn)
            {
                // The two negations cancel, giving (cos r, sin r) × 3500 × directionValue. At
                // rotation 0 with directionValue 1, that is (3500, 0) on each Update.
                PhysicsBody.ApplyForce(new Vector2(-(float)Math.Cos(PhysicsBody.Rotation), -(float)Math.Sin(PhysicsBody.Rotation)) * -3500 * directionValue);
            }
            base.Update(gameTime);
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
            base.PlayAnimation(spriteAnimation);
            // Copying Origin here makes the animation use the same shifted pivot, including any
            // flips made before the start.
            Origin_Animation = Origin;
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            base.StopSimulation();
            base.StopAnimation();
        }
    }
}
