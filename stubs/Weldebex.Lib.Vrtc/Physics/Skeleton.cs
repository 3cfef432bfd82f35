// Stand-in for the maker's engine Weldebex.Lib.Vrtc: its Farseer physics (plain, not a physics engine).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Weldebex.Lib.Vrtc.Physics.Farseer
{
    public static class ConvertUnits { }
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics
{
    public enum BodyType { Static, Kinematic, Dynamic }
    [Flags] public enum Category { None = 0, All = int.MaxValue, Cat1 = 1 }
    public class World { }
    public class Body { }
    public class Fixture { }
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contacts.Contact contact);
    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts
{
    public class Contact { }
    public class ContactVelocityConstraint { }
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints
{
    public abstract class Joint { }
    public class RevoluteJoint : Joint { }
    public class RopeJoint : Joint { }
    public class WeldJoint : Joint { }
    public class WheelJoint : Joint { }
    public class DistanceJoint : Joint { }
    public class AngleJoint : Joint { }
    public class FixedMouseJoint : Joint { }
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Factories
{
    public static class BodyFactory { }
    public static class FixtureFactory { }
    public static class JointFactory { }
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Controllers
{
    public abstract class Controller { }
    public abstract class AbstractForceController : Controller { }
    public class GravityController : Controller { }
    public class SimpleWindForce : Controller { }
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Common
{
    public class Vertices : List<Vector2> { }
    public static class PolygonTools { }
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes
{
    public abstract class Shape { }
    public class CircleShape : Shape { }
    public class PolygonShape : Shape { }
}
namespace Weldebex.Lib.Vrtc.Physics.Farseer.Common.PhysicsLogic
{
    public class SimpleExplosion { }
    public class RealExplosion { }
}
