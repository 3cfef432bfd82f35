/*
 * Builds a gear assembly. Misc_Gear is a small static sensor hub that creates a Gear and a
 * revolute joint to it, and each Gear creates a Misc_PulleyWheel and pins it to its own centre
 * with a second revolute joint. Each frame the gear copies the wheel's angular velocity, and the
 * hub copies the gear's body type and position. The hub-to-gear joint is added to the simulation
 * only on StartSimulation and removed on StopSimulation, while the gear-to-wheel joint is added to
 * the world at construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

// Farseer Physics Engine:
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;

// Engine:
using Weldebex.Lib.Vrtc.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Attributes;
using Weldebex.Lib.Vrtc.Core.Maths;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Core.Cameras;

using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Sprites;
using Weldebex.Lib.Vrtc.Graphics.Particles;
using Weldebex.Lib.Vrtc.Core.Scene.Levels;
using Weldebex.Lib.Vrtc.Core.Resources;
using Weldebex.Lib.Vrtc.Core.Resources.AssetEntries;
using Weldebex.Lib.Vrtc.Core.Scene;

namespace Weldebex.App.CartoonPhysics {
    public class Misc_Gear : ItemBase {
        Gear gear;
        RevoluteJoint _joint;
        Vector2 OffScreenPosition = Vector2.UnitY * 20;

        public Misc_Gear(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, true) {
            ItemType = ItemTypes.Misc_Gear;
            // The 0.1 radius is passed in simulation units directly, unlike the position, which is
            // converted from pixels.
            PhysicsBody = BodyFactory.CreateCircle(world, .1f, 1f, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = .75f;
            PhysicsBody.IsSensor = true;
            PhysicsBody.IgnoreGravity = true;

            Texture = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, MaterialType.Dirt, Color.SandyBrown, 1f);
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);

            gear = new Gear(Engine, world, position);
            // Zero anchors pin the hub to the gear's centre; the joint is not added to the world
            // here.
            _joint = new RevoluteJoint(this.PhysicsBody, gear.PhysicsBody, Vector2.Zero, Vector2.Zero);
        }

        public override void Update(GameTime gameTime) {
            // Outside the Ready status the hub mirrors the gear's body type and position, so it
            // moves with the gear during a run.
            if (CurrentLevel.SimulationStatus != SimulationStatus.Ready) {
                PhysicsBody.BodyType = gear.PhysicsBody.BodyType;
                PhysicsBody.Position = gear.PhysicsBody.Position;
            }

            base.Update(gameTime);
        }

        public override void StartSimulation() {
            base.StartSimulation();
            PhysicsSimulation.AddJoint(_joint);
        }

        public override void StopSimulation() {
            PhysicsBody.IsSensor = true;
            PhysicsSimulation.RemoveJoint(_joint);
            base.StopSimulation();
        }
    }

    public class Gear : ItemBase {
        RevoluteJoint wheel_joint;

        /// <summary>
        /// The shape parameters are field initializers, so they are set before the constructor
        /// builds the body and its texture; changing them later rebuilds neither.
        /// </summary>
        public float Radius = 1f;
        public int NumOfTeeth = 8;
        public float tipPerc = 50f;
        public float toothHeight = 2f;

        public Gear(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, true) {

            PhysicsBody = BodyFactory.CreateGear(world, Radius, NumOfTeeth, tipPerc, toothHeight, 1f);
            PhysicsBody.Position = ConvertUnits.ToSimUnits(position);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = .75f;

            // The texture is built from the same gear parameters as the body, so the drawn outline
            // matches the collision shape.
            Texture = Engine.AssetCreator.TextureFromVertices(PolygonTools.CreateGear(Radius, NumOfTeeth, tipPerc, toothHeight), MaterialType.Marble, Color.CadetBlue * 0.5f, 1f);
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);

            Wheel = new Misc_PulleyWheel(Engine, world, position, .5f);
            wheel_joint = new RevoluteJoint(this.PhysicsBody, Wheel.PhysicsBody, Vector2.Zero, Vector2.Zero);
            world.AddJoint(wheel_joint);
        }

        public override void Update(GameTime gameTime) {
            // Overwriting the gear's angular velocity with the wheel's each frame makes the two
            // spin together.
            PhysicsBody.AngularVelocity = Wheel.PhysicsBody.AngularVelocity;

            base.Update(gameTime);
        }

        public override void StartSimulation() {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation() {
            base.StopSimulation();
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
        }
    }
}
