// Stand-in for the maker's engine Weldebex.Lib.Vrtc: its Farseer physics (bodies and fixtures).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics
{
    public enum BodyType { Static, Kinematic, Dynamic }
    [Flags] public enum Category { All = int.MaxValue, Cat1 = 1 }
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);
    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);
    public delegate void AfterCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact, ContactVelocityConstraint impulse);

    public class Body : IDisposable
    {
        BodyType _type = BodyType.Static;
        float _mass, _inertia, _restitution, _friction = 0.2f;
        bool _isSensor;
        Category _categories = Category.Cat1, _collidesWith = Category.All;
        internal Vector2 Force;
        internal readonly HashSet<Body> Ignored = new HashSet<Body>();

        internal World World { get; set; }
        public List<Fixture> FixtureList { get; } = new List<Fixture>();
        public object UserData { get; set; }
        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public Vector2 LinearVelocity { get; set; }
        public float AngularVelocity { get; set; }
        public bool IgnoreGravity { get; set; }
        public bool FixedRotation { get; set; }
        public bool Awake { get; set; } = true;

        public event OnCollisionEventHandler OnCollision;
        public event OnSeparationEventHandler OnSeparation;

        public Body(World world)
        {
            World = world;
            world.BodyList.Add(this);
        }

        public BodyType BodyType
        {
            get { return _type; }
            set
            {
                _type = value;
                if (value == BodyType.Static) ResetDynamics();
            }
        }

        public bool IsStatic
        {
            get { return _type == BodyType.Static; }
            set { BodyType = value ? BodyType.Static : BodyType.Dynamic; }
        }

        public float Mass
        {
            get { return _mass; }
            set
            {
                if (_mass > 0) _inertia *= value / _mass;
                _mass = value;
            }
        }

        public float Inertia
        {
            get { return _inertia; }
            set { _inertia = value; }
        }

        internal float InvMass { get { return _type == BodyType.Dynamic && _mass > 0 ? 1f / _mass : 0; } }
        internal float InvInertia { get { return _type == BodyType.Dynamic && !FixedRotation && _inertia > 0 ? 1f / _inertia : 0; } }

        public float Restitution
        {
            get { return _restitution; }
            set { _restitution = value; foreach (var f in FixtureList) f.Restitution = value; }
        }

        public float Friction
        {
            get { return _friction; }
            set { _friction = value; foreach (var f in FixtureList) f.Friction = value; }
        }

        public bool IsSensor
        {
            get { return _isSensor; }
            set { _isSensor = value; foreach (var f in FixtureList) f.IsSensor = value; }
        }

        public Category CollisionCategories
        {
            get { return _categories; }
            set { _categories = value; foreach (var f in FixtureList) f.CollisionCategories = value; }
        }

        public Category CollidesWith
        {
            get { return _collidesWith; }
            set { _collidesWith = value; foreach (var f in FixtureList) f.CollidesWith = value; }
        }

        public Fixture CreateFixture(Shape shape)
        {
            var f = new Fixture(this, shape);
            FixtureList.Add(f);
            ResetMassData();
            return f;
        }

        /// <summary>
        /// Mass is summed as density times area and inertia as density times the shape's own
        /// inertia, and a body whose summed mass is not positive gets 1 for both. Unlike Farseer,
        /// which also works out a local centre of mass here, this stub keeps none, so
        /// GetWorldPoint, GetLocalPoint and VelocityAt all turn about Position itself.
        /// </summary>
        void ResetMassData()
        {
            _mass = 0; _inertia = 0;
            foreach (var f in FixtureList)
            {
                _mass += f.Shape.Density * f.Shape.Area;
                _inertia += f.Shape.Density * f.Shape.Inertia;
            }
            if (_mass <= 0) { _mass = 1; _inertia = 1; }
        }

        public void ApplyForce(Vector2 force)
        {
            Force += force;
            Awake = true;
        }

        public void ApplyLinearImpulse(Vector2 impulse)
        {
            LinearVelocity += impulse * InvMass;
            Awake = true;
        }

        public void ResetDynamics()
        {
            LinearVelocity = Vector2.Zero;
            AngularVelocity = 0;
            Force = Vector2.Zero;
        }

        public void IgnoreCollisionWith(Body other)
        {
            Ignored.Add(other);
            other.Ignored.Add(this);
        }

        internal Vector2 GetWorldPoint(Vector2 local) { return Position + Geo.Rotate(local, Rotation); }
        internal Vector2 GetLocalPoint(Vector2 world) { return Geo.Rotate(world - Position, -Rotation); }
        internal Vector2 VelocityAt(Vector2 r) { return LinearVelocity + Geo.Cross(AngularVelocity, r); }

        internal bool RaiseCollision(Fixture own, Fixture other, Contact contact)
        {
            bool accept = true;
            if (OnCollision != null)
                foreach (OnCollisionEventHandler h in OnCollision.GetInvocationList())
                    accept &= h(own, other, contact);
            return accept;
        }

        internal void RaiseSeparation(Fixture own, Fixture other) { OnSeparation?.Invoke(own, other); }

        public void Dispose()
        {
            World?.RemoveBody(this);
        }
    }

    public class Fixture
    {
        internal Vector2[][] Parts;
        internal Vector2 Min, Max;

        public Body Body { get; }
        public Shape Shape { get; }
        public bool IsSensor { get; set; }
        internal float Friction { get; set; } = 0.2f;
        internal float Restitution { get; set; }
        internal Category CollisionCategories { get; set; } = Category.Cat1;
        internal Category CollidesWith { get; set; } = Category.All;

        public event AfterCollisionEventHandler AfterCollision;

        internal Fixture(Body body, Shape shape)
        {
            Body = body;
            Shape = shape;
        }

        internal float PartRadius { get { return Shape is CircleShape ? Shape.Radius : 0; } }

        internal void Update()
        {
            Parts = Shape.Parts(Body.Position, Body.Rotation);
            float r = PartRadius;
            Min = new Vector2(float.MaxValue); Max = new Vector2(float.MinValue);
            foreach (var part in Parts)
                foreach (var v in part)
                {
                    Min = Vector2.Min(Min, v - new Vector2(r));
                    Max = Vector2.Max(Max, v + new Vector2(r));
                }
        }

        internal bool TestPoint(Vector2 point)
        {
            Update();
            foreach (var part in Parts) if (Geo.Contains(part, PartRadius, point)) return true;
            return false;
        }

        internal bool ShouldCollide(Fixture other)
        {
            Body a = Body, b = other.Body;
            return a != b && (a.BodyType == BodyType.Dynamic || b.BodyType == BodyType.Dynamic)
                && (CollidesWith & other.CollisionCategories) != 0 && (CollisionCategories & other.CollidesWith) != 0
                && !a.Ignored.Contains(b);
        }

        internal bool RaiseCollision(Fixture other, Contact contact) { return Body.RaiseCollision(this, other, contact); }
        internal void RaiseSeparation(Fixture other) { Body.RaiseSeparation(this, other); }

        internal void RaiseAfterCollision(Fixture other, Contact contact, ContactVelocityConstraint impulse)
        {
            AfterCollision?.Invoke(this, other, contact, impulse);
        }
    }
}
