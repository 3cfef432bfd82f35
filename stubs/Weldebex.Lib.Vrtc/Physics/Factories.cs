// Stand-in for the maker's engine Weldebex.Lib.Vrtc: its Farseer physics (body and joint factories).
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Factories
{
    // New bodies are static, at the given position, with one fixture of the given shape.
    public static class BodyFactory
    {
        static Body Create(World world, Shape shape, Vector2 position, object userData)
        {
            var body = new Body(world) { Position = position, UserData = userData };
            body.CreateFixture(shape);
            return body;
        }

        public static Body CreateRectangle(World world, float width, float height, float density, Vector2 position = default(Vector2), object userData = null)
        {
            float x = width / 2f, y = height / 2f;
            var box = new Vertices(4) { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
            return Create(world, new PolygonShape(box, density), position, userData);
        }

        public static Body CreateCircle(World world, float radius, float density, Vector2 position = default(Vector2), object userData = null)
        {
            return Create(world, new CircleShape(radius, density), position, userData);
        }

        public static Body CreatePolygon(World world, Vertices vertices, float density, Vector2 position = default(Vector2), object userData = null)
        {
            return Create(world, new PolygonShape(vertices, density), position, userData);
        }

        public static Body CreateGear(World world, float radius, int numberOfTeeth, float tipPercentage, float toothHeight, float density, object userData = null)
        {
            return CreatePolygon(world, PolygonTools.CreateGear(radius, numberOfTeeth, tipPercentage, toothHeight), density, Vector2.Zero, userData);
        }

        public static Body CreateLoopShape(World world, Vertices vertices, object userData = null)
        {
            return Create(world, new ChainShape(vertices), Vector2.Zero, userData);
        }
    }

    // The joints made here are added to the world.
    public static class JointFactory
    {
        static T Add<T>(World world, T joint) where T : Joint
        {
            world.AddJoint(joint);
            return joint;
        }

        public static RevoluteJoint CreateRevoluteJoint(World world, Body bodyA, Body bodyB, Vector2 anchor)
        {
            return Add(world, new RevoluteJoint(bodyA, bodyB, bodyA.GetLocalPoint(bodyB.GetWorldPoint(anchor)), anchor));
        }

        public static RevoluteJoint CreateRevoluteJoint(World world, Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
        {
            return Add(world, new RevoluteJoint(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates));
        }

        public static WeldJoint CreateWeldJoint(World world, Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
        {
            return Add(world, new WeldJoint(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates));
        }

        public static DistanceJoint CreateDistanceJoint(World world, Body bodyA, Body bodyB)
        {
            return Add(world, new DistanceJoint(bodyA, bodyB, Vector2.Zero, Vector2.Zero));
        }

        public static AngleJoint CreateAngleJoint(World world, Body bodyA, Body bodyB)
        {
            return Add(world, new AngleJoint(bodyA, bodyB));
        }
    }
}
