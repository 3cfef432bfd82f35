/*
 * Builds the pulley wheel used by motors and pulley joints: a dynamic sensor circle whose radius,
 * given by the caller, is in simulation units. Textures are first generated from the circle's
 * shape and then disposed and replaced by the shared Normal and Diagram textures. Those shared
 * textures must be loaded before any wheel is created, because the origins are taken from them.
 * StartSimulation makes sure the body is dynamic before passing on to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Joint = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.Joint;

namespace Weldebex.App.CartoonPhysics
{
    public class Misc_PulleyWheel : ItemBase
    {
        public static Texture2D Normal;
        public static Texture2D Diagram;

        public Misc_PulleyWheel(vxEngine Engine, World world, Vector2 position, float size)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position)
        {
            // The size goes straight into CreateCircle as the radius, without conversion, while
            // the position is converted from pixels.
            PhysicsBody = BodyFactory.CreateCircle(world, size, 1.0f, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Dynamic;
            // As a sensor, the wheel never pushes other bodies; it moves only through the joints
            // attached to it.
            PhysicsBody.IsSensor = true;
            PhysicsBody.Restitution = 0.75f;

            Texture = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, MaterialType.Squares, Color.SandyBrown, 1f);
            Texture_Dia = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, MaterialType.Squares, Color.Turquoise, 1f);

            // The generated textures are disposed before the shared ones are assigned, so Origin
            // and Origin_Dia below come from Normal and Diagram.
            Texture.Dispose();
            Texture_Dia.Dispose();
            Texture = Normal;
            Texture_Dia = Diagram;

            Origin = new Vector2(Texture.Width/2.0f, Texture.Height/2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2.0f, Texture_Dia.Height/2.0f);
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
        }
    }
}
