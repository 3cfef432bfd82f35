// Stand-in for the maker's engine Weldebex.Lib.Vrtc: its Farseer physics (controllers and explosions).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Controllers
{
    public abstract class Controller
    {
        internal World World { get; set; }
        public bool Enabled { get; set; } = true;

        internal abstract void Update(float dt);

        internal IEnumerable<Body> DynamicBodies { get { return World.BodyList.Where(b => b.BodyType == BodyType.Dynamic).ToList(); } }
    }

    // Pushes the dynamic bodies around Position, the strength fading out between DecayStart and DecayEnd.
    public abstract class AbstractForceController : Controller
    {
        public enum DecayModes { None, Linear }
        public enum ForceTypes { Area }

        static readonly Random Randomness = new Random();

        public Vector2 Position { get; set; }
        public float Strength { get; set; }
        public float Variation { get; set; }
        public float DecayStart { get; set; }
        public float DecayEnd { get; set; }
        public DecayModes DecayMode { get; set; }
        public ForceTypes ForceType { get; set; }

        internal override void Update(float dt)
        {
            foreach (var body in DynamicBodies)
            {
                float distance = Vector2.Distance(body.Position, Position), decay = 1;
                if (DecayMode == DecayModes.Linear)
                {
                    if (distance > DecayEnd) continue;
                    if (distance > DecayStart) decay = (DecayEnd - distance) / Math.Max(DecayEnd - DecayStart, 1e-6f);
                }
                float strength = Strength * decay * (1 + Variation * (float)(Randomness.NextDouble() - 0.5));
                ApplyForce(body, strength);
            }
        }

        protected abstract void ApplyForce(Body body, float strength);
    }

    public class SimpleWindForce : AbstractForceController
    {
        public Vector2 Direction { get; set; }

        protected override void ApplyForce(Body body, float strength)
        {
            if (Direction != Vector2.Zero) body.ApplyForce(Vector2.Normalize(Direction) * strength);
        }
    }

    // Pulls the dynamic bodies between MinRadius and MaxRadius of each added body: Strength * m1 * m2 * d / r^2
    // along the offset d, i.e. fading as 1 / r.
    public class GravityController : Controller
    {
        readonly List<Body> _bodies = new List<Body>();

        public float Strength { get; set; }
        internal float MaxRadius { get; set; }
        internal float MinRadius { get; set; }

        public GravityController(float strength, float maxRadius, float minRadius)
        {
            Strength = strength;
            MaxRadius = maxRadius;
            MinRadius = minRadius;
        }

        public void AddBody(Body body) { _bodies.Add(body); }

        internal override void Update(float dt)
        {
            foreach (var source in _bodies)
                foreach (var body in DynamicBodies)
                {
                    Vector2 d = source.Position - body.Position;
                    float r = d.Length();
                    if (body == source || r > MaxRadius || r < MinRadius || r < 1e-4f) continue;
                    body.ApplyForce(d * Strength * body.Mass * source.Mass / (r * r));
                }
        }
    }
}

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Common.PhysicsLogic
{
    public class RealExplosion
    {
        readonly World _world;

        public RealExplosion(World world)
        {
            _world = world;
        }

        // Kicks each dynamic body within radius away from pos, less the further it is.
        public void Activate(Vector2 pos, float radius, float maxForce)
        {
            // Acts on every dynamic body in range even when others lie between, and returns
            // nothing. Farseer's RealExplosion instead casts rays so that nearer bodies shield
            // further ones, and it returns the impulses it applied.
            Blast(_world, pos, radius, maxForce, float.MaxValue);
        }

        internal static void Blast(World world, Vector2 pos, float radius, float force, float maxForce)
        {
            foreach (var body in world.BodyList.Where(b => b.BodyType == BodyType.Dynamic).ToList())
            {
                Vector2 d = body.Position - pos;
                float r = d.Length();
                if (r >= radius) continue;
                Vector2 dir = r > 1e-4f ? d / r : Vector2.UnitY * -1;
                body.ApplyLinearImpulse(dir * Math.Min(force * (1 - r / radius), maxForce));
            }
        }
    }

    public class SimpleExplosion
    {
        readonly World _world;

        public SimpleExplosion(World world)
        {
            _world = world;
        }

        public void Activate(Vector2 pos, float radius, float force, float maxForce)
        {
            RealExplosion.Blast(_world, pos, radius, force, maxForce);
        }
    }
}
