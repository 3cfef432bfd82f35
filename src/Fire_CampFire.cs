/*
 * A fire item whose static sensor box heats any item that overlaps it, and which plays a flame
 * animation only while the simulation runs. The constructor builds the sensor body, swaps in the
 * real texture and prepares the animation. The collision handler then raises the touching item's
 * temperature.
 */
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
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using VellevioMath = Weldebex.Lib.Vrtc.Core.Mathematics.vxMath;

namespace Weldebex.App.CartoonPhysics
{
    public class Fire_CampFire : ItemBase
    {
        /// <summary>
        /// Shared by all camp fires; Main and Diagram are read in the constructor.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        private vxAnimationSprite2D mainAnimation;
        /// <summary>
        /// A static sheet that the constructor wraps in the animation, so it must be assigned
        /// before any camp fire is created.
        /// </summary>
        public static Texture2D AnimationSprite;
        public float TangentSpeed { get; set; }

        public Fire_CampFire(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Fire_CampFire;

            // A 64 by 78 pixel box converted to simulation units. As a sensor it reports overlaps
            // without pushing other bodies.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(78), 1, ConvertUnits.ToSimUnits(base.Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Friction = 1.5f;
            PhysicsBody.IsSensor = true;
            PhysicsBody.OnCollision += PhysicsBody_OnCollision;

            // The base was built with the blank texture, so the real texture is set here before
            // the origins are derived from its size.
            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(base.Texture.Width / 2f, base.Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            this.mainAnimation = new vxAnimationSprite2D(AnimationSprite, 5, 1, 5, new Vector2(0, 0), 0.1f, true);

        }

        private bool PhysicsBody_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // fixtureB is treated as the other body. Only ItemBase objects are heated, to twice
            // this fire's MaxTemperature, so with a MaxTemperature of 100 they get 200.
            if (fixtureB.Body.UserData is ItemBase)
            {
                ((ItemBase)fixtureB.Body.UserData).Temperature = 2 * this.MaxTemperature;
            }
            return true;
        }

        public override void StartSimulation()
        {
            base.StartSimulation();

            // The animation starts after the base start and is halted again in StopSimulation, so
            // it shows only during a run.
            base.PlayAnimation(mainAnimation);
        }

        public override void StopSimulation()
        {
            base.StopSimulation();

            base.StopAnimation();

        }
    }
}
