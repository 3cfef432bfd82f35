// Stand-in for the maker's engine Weldebex.Lib.Vrtc: its Farseer physics (the world, its step and contacts).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Controllers;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics
{
    public delegate void PostSolveDelegate(Contact contact, ContactVelocityConstraint impulse);

    /// <summary>
    /// Only PostSolve exists in this stub; Farseer's ContactManager also raises BeginContact,
    /// EndContact and PreSolve.
    /// </summary>
    public class ContactManager
    {
        public event PostSolveDelegate PostSolve;

        internal void RaisePostSolve(Contact contact, ContactVelocityConstraint impulse) { PostSolve?.Invoke(contact, impulse); }
    }

    public class World
    {
        const int VelocityIterations = 8, PositionIterations = 3;
        const float Slop = 0.005f, MaxTranslation = 2f;
        readonly Dictionary<(Fixture, Fixture), Contact> _contacts = new Dictionary<(Fixture, Fixture), Contact>();

        public Vector2 Gravity { get; set; }
        internal List<Body> BodyList { get; } = new List<Body>();
        internal List<Joint> JointList { get; } = new List<Joint>();
        internal List<Controller> ControllerList { get; } = new List<Controller>();
        public ContactManager ContactManager { get; } = new ContactManager();

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public void AddJoint(Joint joint) { JointList.Add(joint); }
        public void RemoveJoint(Joint joint) { JointList.Remove(joint); }

        public void AddController(Controller controller)
        {
            controller.World = this;
            ControllerList.Add(controller);
        }

        public void RemoveController(Controller controller) { ControllerList.Remove(controller); }

        public void RemoveBody(Body body)
        {
            if (!BodyList.Remove(body)) return;
            JointList.RemoveAll(j => j.BodyA == body || j.BodyB == body);
            foreach (var c in _contacts.Values.Where(c => c.FixtureA.Body == body || c.FixtureB.Body == body).ToList()) End(c);
            body.World = null;
        }

        public Fixture TestPoint(Vector2 point)
        {
            foreach (var b in BodyList)
                foreach (var f in b.FixtureList)
                    if (f.TestPoint(point)) return f;
            return null;
        }

        // Calls back each fixture the segment meets, nearest first: the callback returns -1 to skip that one,
        // 0 to stop, a fraction to clip the segment, 1 to go on.
        public void RayCast(Func<Fixture, Vector2, Vector2, float, float> callback, Vector2 point1, Vector2 point2)
        {
            var hits = new List<(Fixture f, float fraction, Vector2 normal)>();
            foreach (var b in BodyList)
                foreach (var f in b.FixtureList)
                {
                    f.Update();
                    float best = float.MaxValue; Vector2 bestNormal = Vector2.Zero;
                    foreach (var part in f.Parts)
                        if (Geo.RayCast(part, f.PartRadius, point1, point2, out float fr, out Vector2 n) && fr < best) { best = fr; bestNormal = n; }
                    if (best <= 1) hits.Add((f, best, bestNormal));
                }
            float max = 1;
            // The sort by fraction is this stub's own. Farseer reports fixtures in no set order,
            // so its callers clip with the returned fraction to end up with the nearest hit.
            foreach (var h in hits.OrderBy(h => h.fraction))
            {
                if (h.fraction > max) break;
                float r = callback(h.f, point1 + (point2 - point1) * h.fraction, h.normal, h.fraction);
                if (r == 0) break;
                if (r > 0) max = Math.Min(max, r);
            }
        }

        public void Step(float dt)
        {
            if (dt <= 0) return;
            foreach (var c in ControllerList.ToList()) if (c.Enabled) c.Update(dt);

            foreach (var b in BodyList)
            {
                if (b.BodyType == BodyType.Dynamic)
                {
                    b.LinearVelocity += dt * ((b.IgnoreGravity ? Vector2.Zero : Gravity) + b.Force * b.InvMass);
                    if (b.InvInertia == 0) b.AngularVelocity = 0;
                }
                b.Force = Vector2.Zero;
            }

            var contacts = Collide();
            var joints = JointList.Where(j => j.Enabled && j.BodyA?.World == this && (j.BodyB == null || j.BodyB.World == this)).ToList();
            foreach (var c in contacts) c.Prepare();
            foreach (var j in joints) j.Prepare(dt);
            for (int i = 0; i < VelocityIterations; i++)
            {
                foreach (var j in joints) j.SolveVelocity(dt);
                foreach (var c in contacts) c.SolveVelocity();
            }
            foreach (var c in contacts)
            {
                var impulse = new ContactVelocityConstraint(c);
                ContactManager.RaisePostSolve(c, impulse);
                c.FixtureA.RaiseAfterCollision(c.FixtureB, c, impulse);
                c.FixtureB.RaiseAfterCollision(c.FixtureA, c, impulse);
            }

            foreach (var b in BodyList)
            {
                if (b.BodyType == BodyType.Static) continue;
                Vector2 move = b.LinearVelocity * dt;
                if (move.Length() > MaxTranslation) b.LinearVelocity *= MaxTranslation / move.Length();
                Vector2 from = b.Position;
                b.Position += b.LinearVelocity * dt;
                b.Rotation += b.AngularVelocity * dt;
                if (b.BodyType == BodyType.Dynamic) Sweep(b, from);
            }

            for (int i = 0; i < PositionIterations; i++)
                foreach (var j in joints) j.SolvePosition();
            foreach (var c in contacts) c.SolvePosition(Slop);
        }

        // Finds the touching fixtures, raises OnCollision / OnSeparation, and gives the contacts to solve.
        List<Contact> Collide()
        {
            var fixtures = new List<Fixture>();
            foreach (var b in BodyList)
                foreach (var f in b.FixtureList) { f.Update(); fixtures.Add(f); }
            fixtures.Sort((f, g) => f.Min.X.CompareTo(g.Min.X));
            var touching = new HashSet<Contact>();
            for (int i = 0; i < fixtures.Count; i++)
                for (int k = i + 1; k < fixtures.Count && fixtures[k].Min.X <= fixtures[i].Max.X; k++)
                {
                    Fixture a = fixtures[i], b = fixtures[k];
                    if (a.Max.Y < b.Min.Y || b.Max.Y < a.Min.Y || a.Body.World != this || b.Body.World != this) continue;
                    if (!a.ShouldCollide(b) || Joined(a.Body, b.Body)) continue;
                    var points = Contact.Find(a, b);
                    if (points.Count == 0) continue;
                    if (!_contacts.TryGetValue((a, b), out Contact c) && !_contacts.TryGetValue((b, a), out c))
                    {
                        c = new Contact(a, b);
                        _contacts[(a, b)] = c;
                        c.Points = points;
                        c.Enabled = a.RaiseCollision(b, c) & b.RaiseCollision(a, c);
                    }
                    c.Update(points, a == c.FixtureA);
                    touching.Add(c);
                }
            foreach (var c in _contacts.Values.Where(c => !touching.Contains(c)).ToList()) End(c);
            return _contacts.Values.Where(c => c.Enabled && !c.FixtureA.IsSensor && !c.FixtureB.IsSensor
                && c.FixtureA.Body.World == this && c.FixtureB.Body.World == this).ToList();
        }

        // A body moving further in a step than it is thick stops where it meets a static one (no tunnelling):
        // it is left just inside it, so the next step's contact takes it as a touch.
        void Sweep(Body b, Vector2 from)
        {
            Vector2 move = b.Position - from;
            float reach = float.MaxValue, length = move.Length();
            Fixture own = b.FixtureList.FirstOrDefault(f => !f.IsSensor);
            if (own == null) return;
            own.Update();
            foreach (var part in own.Parts)
                reach = Math.Min(reach, part.Length == 1 ? own.PartRadius : Geo.Inradius(part, b.Position));
            if (length <= reach) return;
            Vector2 dir = move / length, end = b.Position + dir * reach;
            float best = 1;
            foreach (var s in BodyList)
            {
                if (s.BodyType == BodyType.Dynamic) continue;
                foreach (var f in s.FixtureList)
                {
                    if (f.IsSensor || !own.ShouldCollide(f)) continue;
                    f.Update();
                    foreach (var part in f.Parts)
                        if (Geo.RayCast(part, f.PartRadius, from, end, out float fr, out _) && fr < best) best = fr;
                }
            }
            if (best < 1) b.Position = from + (end - from) * best - dir * reach * 0.9f;
        }

        bool Joined(Body a, Body b)
        {
            foreach (var j in JointList)
                if (!j.CollideConnected && ((j.BodyA == a && j.BodyB == b) || (j.BodyA == b && j.BodyB == a))) return true;
            return false;
        }

        void End(Contact c)
        {
            if (!_contacts.Remove((c.FixtureA, c.FixtureB))) return;
            c.FixtureA.RaiseSeparation(c.FixtureB);
            c.FixtureB.RaiseSeparation(c.FixtureA);
        }
    }
}

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts
{
    public class Contact
    {
        internal class Point
        {
            public Vector2 P, N;
            public float Depth, Weight, Bounce, NormalImpulse, TangentImpulse;
        }

        internal List<Point> Points = new List<Point>();

        public Fixture FixtureA { get; }
        public Fixture FixtureB { get; }
        internal bool Enabled { get; set; } = true;
        public float TangentSpeed { get; set; }
        public Manifold Manifold { get { return new Manifold { PointCount = Points.Count }; } }

        internal Contact(Fixture a, Fixture b)
        {
            FixtureA = a;
            FixtureB = b;
        }

        internal static List<Point> Find(Fixture a, Fixture b)
        {
            var found = new List<Point>();
            var at = new List<Vector2>();
            foreach (var pa in a.Parts)
                foreach (var pb in b.Parts)
                {
                    at.Clear();
                    if (!Geo.Collide(pa, a.PartRadius, pb, b.PartRadius, out Vector2 n, out float depth, at)) continue;
                    foreach (var p in at) found.Add(new Point { P = p, N = n, Depth = depth, Weight = 1f / at.Count });
                }
            return found;
        }

        // New points keep the last step's impulses when the contact still has as many (the solver starts from them).
        internal void Update(List<Point> points, bool sameOrder)
        {
            if (!sameOrder) foreach (var p in points) p.N = -p.N;
            // Impulses carry over by point index here; Farseer pairs old and new points by their
            // contact feature ids instead.
            if (points.Count == Points.Count)
                for (int i = 0; i < points.Count; i++)
                {
                    points[i].NormalImpulse = Points[i].NormalImpulse;
                    points[i].TangentImpulse = Points[i].TangentImpulse;
                }
            Points = points;
        }

        Body A { get { return FixtureA.Body; } }
        Body B { get { return FixtureB.Body; } }

        internal void Prepare()
        {
            float restitution = Math.Max(FixtureA.Restitution, FixtureB.Restitution);
            foreach (var p in Points)
            {
                float vn = Vector2.Dot(B.VelocityAt(p.P - B.Position) - A.VelocityAt(p.P - A.Position), p.N);
                p.Bounce = vn < -1f ? -restitution * vn : 0;
                Apply(p.P - A.Position, p.P - B.Position, p.N * p.NormalImpulse + new Vector2(p.N.Y, -p.N.X) * p.TangentImpulse);
            }
        }

        float InvLineMass(Vector2 rA, Vector2 rB, Vector2 d)
        {
            float ca = Geo.Cross(rA, d), cb = Geo.Cross(rB, d);
            return A.InvMass + B.InvMass + A.InvInertia * ca * ca + B.InvInertia * cb * cb;
        }

        void Apply(Vector2 rA, Vector2 rB, Vector2 impulse)
        {
            A.LinearVelocity -= impulse * A.InvMass;
            A.AngularVelocity -= A.InvInertia * Geo.Cross(rA, impulse);
            B.LinearVelocity += impulse * B.InvMass;
            B.AngularVelocity += B.InvInertia * Geo.Cross(rB, impulse);
        }

        // Stops the bodies closing along the normal (a little bounce), and rubs them along the surface.
        internal void SolveVelocity()
        {
            float friction = (float)Math.Sqrt(FixtureA.Friction * FixtureB.Friction);
            foreach (var p in Points)
            {
                Vector2 rA = p.P - A.Position, rB = p.P - B.Position;
                float k = InvLineMass(rA, rB, p.N);
                if (k <= 0) continue;
                float vn = Vector2.Dot(B.VelocityAt(rB) - A.VelocityAt(rA), p.N);
                float total = Math.Max(p.NormalImpulse + (p.Bounce - vn) / k, 0);
                Apply(rA, rB, p.N * (total - p.NormalImpulse));
                p.NormalImpulse = total;

                var t = new Vector2(p.N.Y, -p.N.X);
                float vt = Vector2.Dot(B.VelocityAt(rB) - A.VelocityAt(rA), t) - TangentSpeed;
                float limit = friction * p.NormalImpulse;
                float tangent = MathHelper.Clamp(p.TangentImpulse - vt / InvLineMass(rA, rB, t), -limit, limit);
                Apply(rA, rB, t * (tangent - p.TangentImpulse));
                p.TangentImpulse = tangent;
            }
        }

        // Pushes the bodies apart along the normal by most of what they overlap, shared by their masses.
        internal void SolvePosition(float slop)
        {
            float total = A.InvMass + B.InvMass;
            if (total <= 0) return;
            foreach (var p in Points)
            {
                Vector2 push = p.N * Math.Min(0.8f * Math.Max(p.Depth - slop, 0), 0.2f) * p.Weight / total;
                A.Position -= push * A.InvMass;
                B.Position += push * B.InvMass;
            }
        }
    }

    public class VelocityConstraintPoint
    {
        public float normalImpulse;
    }

    /// <summary>
    /// Holds only each point's normal impulse. Farseer's ContactVelocityConstraint also carries the
    /// normal, friction, restitution, masses and each point's tangent impulse.
    /// </summary>
    public class ContactVelocityConstraint
    {
        public VelocityConstraintPoint[] points;

        internal ContactVelocityConstraint(Contact contact)
        {
            points = contact.Points.Select(p => new VelocityConstraintPoint { normalImpulse = p.NormalImpulse }).ToArray();
        }
    }
}
