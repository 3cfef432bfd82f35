// Stand-in for the maker's engine Weldebex.Lib.Vrtc: its Farseer physics (units, vertices, shapes, geometry).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;

namespace Weldebex.Lib.Vrtc.Physics.Farseer
{
    public static class ConvertUnits
    {
        const float PixelsPerMetre = 64f;

        public static float ToSimUnits(float displayUnits) { return displayUnits / PixelsPerMetre; }
        public static float ToSimUnits(double displayUnits) { return (float)displayUnits / PixelsPerMetre; }
        public static Vector2 ToSimUnits(Vector2 displayUnits) { return displayUnits / PixelsPerMetre; }
        public static float ToDisplayUnits(float simUnits) { return simUnits * PixelsPerMetre; }
        public static Vector2 ToDisplayUnits(Vector2 simUnits) { return simUnits * PixelsPerMetre; }
    }
}

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Common
{
    public class Vertices : List<Vector2>
    {
        public Vertices() { }
        public Vertices(int capacity) : base(capacity) { }
    }

    public static class PolygonTools
    {
        public static Vertices CreateGear(float radius, int numberOfTeeth, float tipPercentage, float toothHeight)
        {
            var v = new Vertices();
            float step = MathHelper.TwoPi / numberOfTeeth, tip = step / 2f * tipPercentage / 100f, flank = (step / 2f - tip) / 2f;
            for (int i = 0; i < numberOfTeeth; i++)
            {
                float a = i * step;
                v.Add(Geo.Polar(radius, a));
                v.Add(Geo.Polar(radius + toothHeight, a + flank));
                v.Add(Geo.Polar(radius + toothHeight, a + flank + tip));
                v.Add(Geo.Polar(radius, a + 2 * flank + tip));
            }
            return v;
        }
    }

    // Plain 2D geometry: every shape part is a convex hull of points grown by a radius.
    internal static class Geo
    {
        public static Vector2 Polar(float r, float a) { return new Vector2(r * (float)Math.Cos(a), r * (float)Math.Sin(a)); }
        public static float Cross(Vector2 a, Vector2 b) { return a.X * b.Y - a.Y * b.X; }
        public static Vector2 Cross(float w, Vector2 r) { return new Vector2(-w * r.Y, w * r.X); }

        public static Vector2 Rotate(Vector2 v, float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Vector2(c * v.X - s * v.Y, s * v.X + c * v.Y);
        }

        static Vector2 Centre(Vector2[] p)
        {
            Vector2 c = Vector2.Zero;
            foreach (var v in p) c += v;
            return c / p.Length;
        }

        static void Project(Vector2[] p, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue; max = float.MinValue;
            foreach (var v in p)
            {
                float d = Vector2.Dot(v, axis);
                min = Math.Min(min, d); max = Math.Max(max, d);
            }
        }

        static Vector2 Nearest(Vector2[] p, Vector2 to)
        {
            Vector2 best = p[0];
            foreach (var v in p) if (Vector2.DistanceSquared(v, to) < Vector2.DistanceSquared(best, to)) best = v;
            return best;
        }

        static void AddEdgeNormals(Vector2[] p, List<Vector2> axes)
        {
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 e = p[(i + 1) % p.Length] - p[i];
                axes.Add(new Vector2(-e.Y, e.X));
            }
        }

        // Separating axis test: on overlap gives the normal (from a to b), the depth and one or two contact points.
        public static bool Collide(Vector2[] a, float ra, Vector2[] b, float rb, out Vector2 normal, out float depth, List<Vector2> points)
        {
            var axes = new List<Vector2>();
            AddEdgeNormals(a, axes);
            AddEdgeNormals(b, axes);
            if (a.Length == 1) axes.Add(Nearest(b, a[0]) - a[0]);
            if (b.Length == 1) axes.Add(b[0] - Nearest(a, b[0]));
            normal = Vector2.Zero; depth = float.MaxValue;
            foreach (var axis in axes)
            {
                if (axis.LengthSquared() < 1e-10f) continue;
                var n = Vector2.Normalize(axis);
                Project(a, n, out float a0, out float a1);
                Project(b, n, out float b0, out float b1);
                float overlap = Math.Min(a1 + ra - (b0 - rb), b1 + rb - (a0 - ra));
                if (overlap <= 0) return false;
                if (overlap < depth) { depth = overlap; normal = n; }
            }
            if (normal == Vector2.Zero) return false;
            if (Vector2.Dot(Centre(b) - Centre(a), normal) < 0) normal = -normal;

            // the touching faces along the tangent; their common stretch gives the points
            var t = new Vector2(-normal.Y, normal.X);
            Face(a, normal, ra, t, out float aFar, out float fa0, out float fa1);
            Face(b, -normal, rb, t, out float bFar, out float fb0, out float fb1);
            float s = (aFar - bFar) / 2f, lo = Math.Max(fa0, fb0), hi = Math.Min(fa1, fb1);
            if (hi - lo > 0.01f)
            {
                points.Add(t * lo + normal * s);
                points.Add(t * hi + normal * s);
            }
            else points.Add(t * (lo + hi) / 2f + normal * s);
            return true;
        }

        static void Face(Vector2[] p, Vector2 n, float r, Vector2 t, out float far, out float t0, out float t1)
        {
            Project(p, n, out _, out float max);
            far = max + r; t0 = float.MaxValue; t1 = float.MinValue;
            foreach (var v in p)
                if (Vector2.Dot(v, n) > max - 0.02f)
                {
                    float d = Vector2.Dot(v, t);
                    t0 = Math.Min(t0, d); t1 = Math.Max(t1, d);
                }
        }

        public static bool Contains(Vector2[] p, float r, Vector2 point)
        {
            if (p.Length == 1) return Vector2.DistanceSquared(p[0], point) <= r * r;
            if (p.Length < 3) return false;
            int sign = 0;
            for (int i = 0; i < p.Length; i++)
            {
                int s = Math.Sign(Cross(p[(i + 1) % p.Length] - p[i], point - p[i]));
                if (s != 0 && sign != 0 && s != sign) return false;
                if (s != 0) sign = s;
            }
            return true;
        }

        // The distance from a point inside a convex part to its nearest edge.
        public static float Inradius(Vector2[] p, Vector2 at)
        {
            float r = float.MaxValue;
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 e = p[(i + 1) % p.Length] - p[i];
                if (e.LengthSquared() > 1e-10f) r = Math.Min(r, Math.Abs(Cross(Vector2.Normalize(e), at - p[i])));
            }
            return r;
        }

        // Segment p1-p2 against a part: the fraction along it and the surface normal of the first hit.
        public static bool RayCast(Vector2[] p, float r, Vector2 p1, Vector2 p2, out float fraction, out Vector2 normal)
        {
            Vector2 d = p2 - p1;
            fraction = float.MaxValue; normal = Vector2.Zero;
            if (p.Length == 1)
            {
                Vector2 m = p1 - p[0];
                float qa = d.LengthSquared(), qb = Vector2.Dot(m, d), qc = m.LengthSquared() - r * r, disc = qb * qb - qa * qc;
                if (qa < 1e-10f || disc < 0) return false;
                float f = (-qb - (float)Math.Sqrt(disc)) / qa;
                if (f < 0 || f > 1) return false;
                fraction = f;
                normal = Vector2.Normalize(m + d * f);
                return true;
            }
            int edges = p.Length == 2 ? 1 : p.Length;
            for (int i = 0; i < edges; i++)
            {
                Vector2 e0 = p[i], e = p[(i + 1) % p.Length] - e0;
                float den = Cross(d, e);
                if (Math.Abs(den) < 1e-10f) continue;
                float f = Cross(e0 - p1, e) / den, u = Cross(e0 - p1, d) / den;
                if (f < 0 || f > 1 || u < 0 || u > 1 || f >= fraction) continue;
                Vector2 n = Vector2.Normalize(new Vector2(-e.Y, e.X));
                // a ray leaving a solid part (it starts inside or on it) does not hit it
                if (p.Length > 2 && Vector2.Dot(n, e0 - Centre(p)) * Vector2.Dot(n, d) >= 0) continue;
                fraction = f;
                normal = Vector2.Dot(n, d) > 0 ? -n : n;
            }
            return fraction <= 1;
        }
    }
}

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Collision
{
    /// <summary>
    /// Carries only the point count here, unlike Farseer's Manifold, which also holds the contact
    /// points, a local normal and point, and a manifold type.
    /// </summary>
    public struct Manifold
    {
        public int PointCount;
    }
}

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes
{
    public abstract class Shape
    {
        internal float Density { get; set; }
        public float Radius { get; set; }

        // area and polar moment about the body origin, per unit density
        internal abstract float Area { get; }
        internal abstract float Inertia { get; }

        // convex parts in world coordinates for a body at this position and angle
        internal abstract Vector2[][] Parts(Vector2 position, float angle);

        internal static Vector2[] Place(IList<Vector2> local, Vector2 position, float angle)
        {
            var p = new Vector2[local.Count];
            for (int i = 0; i < p.Length; i++) p[i] = position + Geo.Rotate(local[i], angle);
            return p;
        }
    }

    public class CircleShape : Shape
    {
        public Vector2 Position { get; set; }

        public CircleShape(float radius, float density)
        {
            Radius = radius;
            Density = density;
        }

        internal override float Area { get { return MathHelper.Pi * Radius * Radius; } }
        internal override float Inertia { get { return Area * (Radius * Radius / 2f + Position.LengthSquared()); } }
        internal override Vector2[][] Parts(Vector2 position, float angle) { return new[] { Place(new[] { Position }, position, angle) }; }
    }

    public class PolygonShape : Shape
    {
        public Vertices Vertices { get; set; }

        public PolygonShape(Vertices vertices, float density)
        {
            Vertices = vertices;
            Density = density;
        }

        internal override float Area { get { return Math.Abs(Sum(false)); } }
        internal override float Inertia { get { return Math.Abs(Sum(true)); } }

        float Sum(bool inertia)
        {
            float s = 0;
            for (int i = 0; i < Vertices.Count; i++)
            {
                Vector2 a = Vertices[i], b = Vertices[(i + 1) % Vertices.Count];
                float c = Geo.Cross(a, b);
                s += inertia ? c * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b)) / 12f : c / 2f;
            }
            return s;
        }

        internal override Vector2[][] Parts(Vector2 position, float angle) { return new[] { Place(Vertices, position, angle) }; }
    }

    // A hollow loop of edges (level borders): drawn as its outline, it collides along its edges only.
    public class ChainShape : PolygonShape
    {
        public ChainShape(Vertices vertices) : base(vertices, 0) { }

        internal override float Area { get { return 0; } }
        internal override float Inertia { get { return 0; } }

        internal override Vector2[][] Parts(Vector2 position, float angle)
        {
            var w = Place(Vertices, position, angle);
            var parts = new Vector2[w.Length][];
            for (int i = 0; i < w.Length; i++) parts[i] = new[] { w[i], w[(i + 1) % w.Length] };
            return parts;
        }
    }
}
