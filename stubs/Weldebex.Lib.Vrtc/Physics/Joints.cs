// Stand-in for the maker's engine Weldebex.Lib.Vrtc: its Farseer physics (joints, held plainly).
using System;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;

namespace Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints
{
    public abstract class Joint
    {
        internal Body BodyA { get; set; }
        internal Body BodyB { get; set; }
        public Vector2 LocalAnchorA { get; set; }
        internal Vector2 LocalAnchorB { get; set; }
        public bool Enabled { get; set; } = true;
        public bool CollideConnected { get; set; }

        protected Joint(Body a, Body b, Vector2 anchorA = default(Vector2), Vector2 anchorB = default(Vector2), bool useWorldCoordinates = false)
        {
            BodyA = a;
            BodyB = b;
            LocalAnchorA = useWorldCoordinates ? a.GetLocalPoint(anchorA) : anchorA;
            LocalAnchorB = useWorldCoordinates ? b.GetLocalPoint(anchorB) : anchorB;
        }

        internal virtual void Prepare(float dt) { }
        internal virtual void SolveVelocity(float dt) { }
        internal virtual void SolvePosition() { }

        protected static float InvMass(Body b) { return b == null ? 0 : b.InvMass; }
        protected static float InvInertia(Body b) { return b == null ? 0 : b.InvInertia; }
        static Vector2 VelocityAt(Body b, Vector2 r) { return b == null ? Vector2.Zero : b.VelocityAt(r); }
        protected static Vector2 WorldVector(Body b, Vector2 local) { return b == null ? Vector2.Zero : Geo.Rotate(local, b.Rotation); }

        // From anchor A to anchor B.
        protected Vector2 Gap(out Vector2 rA, out Vector2 rB)
        {
            rA = WorldVector(BodyA, LocalAnchorA); rB = WorldVector(BodyB, LocalAnchorB);
            return BodyB.Position + rB - BodyA.Position - rA;
        }

        // Velocity of anchor B relative to anchor A.
        protected Vector2 RelativeVelocity(Vector2 rA, Vector2 rB) { return VelocityAt(BodyB, rB) - VelocityAt(BodyA, rA); }

        protected void Apply(Vector2 rA, Vector2 rB, Vector2 impulse)
        {
            if (BodyA != null)
            {
                BodyA.LinearVelocity -= impulse * InvMass(BodyA);
                BodyA.AngularVelocity -= InvInertia(BodyA) * Geo.Cross(rA, impulse);
            }
            if (BodyB != null)
            {
                BodyB.LinearVelocity += impulse * InvMass(BodyB);
                BodyB.AngularVelocity += InvInertia(BodyB) * Geo.Cross(rB, impulse);
            }
        }

        protected void Shift(Vector2 rA, Vector2 rB, Vector2 impulse)
        {
            if (BodyA != null)
            {
                BodyA.Position -= impulse * InvMass(BodyA);
                BodyA.Rotation -= InvInertia(BodyA) * Geo.Cross(rA, impulse);
            }
            if (BodyB != null)
            {
                BodyB.Position += impulse * InvMass(BodyB);
                BodyB.Rotation += InvInertia(BodyB) * Geo.Cross(rB, impulse);
            }
        }

        // The impulse that changes the relative anchor velocity (or offset) by -c.
        protected Vector2 PointImpulse(Vector2 rA, Vector2 rB, Vector2 c)
        {
            float mA = InvMass(BodyA), mB = InvMass(BodyB), iA = InvInertia(BodyA), iB = InvInertia(BodyB);
            float k11 = mA + mB + iA * rA.Y * rA.Y + iB * rB.Y * rB.Y;
            float k12 = -iA * rA.X * rA.Y - iB * rB.X * rB.Y;
            float k22 = mA + mB + iA * rA.X * rA.X + iB * rB.X * rB.X;
            float det = k11 * k22 - k12 * k12;
            if (Math.Abs(det) < 1e-12f) return Vector2.Zero;
            return -new Vector2(k22 * c.X - k12 * c.Y, k11 * c.Y - k12 * c.X) / det;
        }

        protected float InvLineMass(Vector2 rA, Vector2 rB, Vector2 u)
        {
            float ca = Geo.Cross(rA, u), cb = Geo.Cross(rB, u);
            return InvMass(BodyA) + InvMass(BodyB) + InvInertia(BodyA) * ca * ca + InvInertia(BodyB) * cb * cb;
        }

        protected float InvAngleMass { get { return InvInertia(BodyA) + InvInertia(BodyB); } }
        protected float RelativeAngle { get { return (BodyB?.Rotation ?? 0) - (BodyA?.Rotation ?? 0); } }
        protected float RelativeSpin { get { return (BodyB?.AngularVelocity ?? 0) - (BodyA?.AngularVelocity ?? 0); } }

        protected void Spin(float impulse)
        {
            if (BodyA != null) BodyA.AngularVelocity -= InvInertia(BodyA) * impulse;
            if (BodyB != null) BodyB.AngularVelocity += InvInertia(BodyB) * impulse;
        }

        protected void Turn(float impulse)
        {
            if (BodyA != null) BodyA.Rotation -= InvInertia(BodyA) * impulse;
            if (BodyB != null) BodyB.Rotation += InvInertia(BodyB) * impulse;
        }

        // Drives the relative spin towards speed with at most maxTorque; accumulated over a step.
        protected float Motor(float speed, float maxTorque, float dt, float accumulated)
        {
            if (InvAngleMass <= 0) return accumulated;
            float total = MathHelper.Clamp(accumulated + (speed - RelativeSpin) / InvAngleMass, -maxTorque * dt, maxTorque * dt);
            Spin(total - accumulated);
            return total;
        }

        protected void HoldPoint()
        {
            Vector2 rA = WorldVector(BodyA, LocalAnchorA), rB = WorldVector(BodyB, LocalAnchorB);
            Apply(rA, rB, PointImpulse(rA, rB, RelativeVelocity(rA, rB)));
        }

        protected void PullPoint()
        {
            Vector2 gap = Gap(out Vector2 rA, out Vector2 rB);
            Shift(rA, rB, PointImpulse(rA, rB, gap));
        }
    }

    public class RevoluteJoint : Joint
    {
        float _motorImpulse;

        internal float ReferenceAngle { get; set; }
        public bool MotorEnabled { get; set; }
        public float MotorSpeed { get; set; }
        public float MaxMotorTorque { get; set; }
        public bool LimitEnabled { get; set; }
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }

        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            ReferenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        /// <summary>
        /// Accumulated impulses restart at zero each step; Farseer warm-starts joints from the
        /// previous step's impulses.
        /// </summary>
        internal override void Prepare(float dt) { _motorImpulse = 0; }

        internal override void SolveVelocity(float dt)
        {
            if (MotorEnabled) _motorImpulse = Motor(MotorSpeed, MaxMotorTorque, dt, _motorImpulse);
            if (LimitEnabled && InvAngleMass > 0)
            {
                float angle = RelativeAngle - ReferenceAngle;
                if ((angle <= LowerLimit && RelativeSpin < 0) || (angle >= UpperLimit && RelativeSpin > 0)) Spin(-RelativeSpin / InvAngleMass);
            }
            HoldPoint();
        }

        internal override void SolvePosition()
        {
            if (LimitEnabled && InvAngleMass > 0)
            {
                float angle = RelativeAngle - ReferenceAngle;
                if (angle < LowerLimit) Turn((LowerLimit - angle) / InvAngleMass);
                else if (angle > UpperLimit) Turn((UpperLimit - angle) / InvAngleMass);
            }
            PullPoint();
        }
    }

    /// <summary>
    /// Farseer's WeldJoint can be softened with FrequencyHz and DampingRatio; this one is always
    /// rigid.
    /// </summary>
    public class WeldJoint : Joint
    {
        internal float ReferenceAngle { get; set; }

        internal WeldJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            ReferenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        // Point and angle are held together (one 3x3 solve), so a long lever arm stays rigid.
        internal override void SolveVelocity(float dt)
        {
            if (InvAngleMass <= 0) { HoldPoint(); return; }
            Vector2 rA = WorldVector(BodyA, LocalAnchorA), rB = WorldVector(BodyB, LocalAnchorB);
            Vector3 impulse = Block(rA, rB, new Vector3(RelativeVelocity(rA, rB), RelativeSpin));
            Apply(rA, rB, new Vector2(impulse.X, impulse.Y));
            Spin(impulse.Z);
        }

        internal override void SolvePosition()
        {
            if (InvAngleMass <= 0) { PullPoint(); return; }
            Vector2 gap = Gap(out Vector2 rA, out Vector2 rB);
            Vector3 impulse = Block(rA, rB, new Vector3(gap, RelativeAngle - ReferenceAngle));
            Shift(rA, rB, new Vector2(impulse.X, impulse.Y));
            Turn(impulse.Z);
        }

        // The impulse (point x, y and angle) that changes the relative anchor velocity and spin (or offset and angle) by -c.
        Vector3 Block(Vector2 rA, Vector2 rB, Vector3 c)
        {
            float mA = InvMass(BodyA), mB = InvMass(BodyB), iA = InvInertia(BodyA), iB = InvInertia(BodyB);
            float a11 = mA + mB + rA.Y * rA.Y * iA + rB.Y * rB.Y * iB, a12 = -rA.Y * rA.X * iA - rB.Y * rB.X * iB, a13 = -rA.Y * iA - rB.Y * iB;
            float a22 = mA + mB + rA.X * rA.X * iA + rB.X * rB.X * iB, a23 = rA.X * iA + rB.X * iB, a33 = iA + iB;
            var k = new Matrix(a11, a12, a13, 0, a12, a22, a23, 0, a13, a23, a33, 0, 0, 0, 0, 1);
            if (Math.Abs(k.Determinant()) < 1e-12f) return Vector3.Zero;
            return -Vector3.Transform(c, Matrix.Invert(k));
        }
    }

    // Keeps the relative angle of the two bodies at zero, softly.
    public class AngleJoint : Joint
    {
        /// <summary>
        /// Farseer's AngleJoint also has TargetAngle, BiasFactor and MaxImpulse; here the target is
        /// always zero, the bias is fixed at 0.2 and the impulse is unbounded.
        /// </summary>
        public float Softness { get; set; }

        public AngleJoint(Body bodyA, Body bodyB) : base(bodyA, bodyB) { }

        internal override void SolveVelocity(float dt)
        {
            if (InvAngleMass > 0) Spin((-0.2f * RelativeAngle / dt - RelativeSpin) * (1 - Softness) / InvAngleMass);
        }
    }

    // Keeps the anchors no further apart than MaxLength.
    public class RopeJoint : Joint
    {
        float _impulse;

        public float MaxLength { get; set; }

        public RopeJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            MaxLength = Gap(out _, out _).Length();
        }

        internal override void Prepare(float dt) { _impulse = 0; }

        internal override void SolveVelocity(float dt)
        {
            Vector2 d = Gap(out Vector2 rA, out Vector2 rB);
            float length = d.Length();
            if (length < MaxLength || length < 1e-6f) return;
            Vector2 u = d / length;
            float k = InvLineMass(rA, rB, u);
            if (k <= 0) return;
            float total = Math.Min(_impulse - Vector2.Dot(RelativeVelocity(rA, rB), u) / k, 0);
            Apply(rA, rB, u * (total - _impulse));
            _impulse = total;
        }

        internal override void SolvePosition()
        {
            Vector2 d = Gap(out Vector2 rA, out Vector2 rB);
            float length = d.Length(), k = InvLineMass(rA, rB, d / Math.Max(length, 1e-6f));
            if (length > MaxLength && k > 0) Shift(rA, rB, d / length * -(length - MaxLength) / k);
        }
    }

    // Keeps the anchors Length apart (a spring when Frequency is above zero).
    public class DistanceJoint : Joint
    {
        float _impulse, _lastImpulse;

        public float Length { get; set; }
        public float Frequency { get; set; }

        internal DistanceJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            Length = Gap(out _, out _).Length();
        }

        Vector2 Axis(out Vector2 rA, out Vector2 rB, out float length)
        {
            Vector2 d = Gap(out rA, out rB);
            length = d.Length();
            return length > 1e-6f ? d / length : Vector2.UnitX;
        }

        public Vector2 GetReactionForce(float invDt)
        {
            return Axis(out _, out _, out _) * _lastImpulse * invDt;
        }

        internal override void Prepare(float dt) { _impulse = 0; }

        internal override void SolveVelocity(float dt)
        {
            Vector2 u = Axis(out Vector2 rA, out Vector2 rB, out float length);
            float k = InvLineMass(rA, rB, u);
            if (k <= 0) return;
            // Farseer's DistanceJoint also takes a DampingRatio; here the closing speed is set
            // outright to pi times Frequency times the stretch (2 Hz, 0.1 too long: about 0.63 per
            // second).
            float target = Frequency > 0 ? -(length - Length) * MathHelper.TwoPi * Frequency * 0.5f : 0;
            float impulse = (target - Vector2.Dot(RelativeVelocity(rA, rB), u)) / k;
            Apply(rA, rB, u * impulse);
            _impulse += impulse;
            _lastImpulse = _impulse;
        }

        internal override void SolvePosition()
        {
            if (Frequency > 0) return;
            Vector2 u = Axis(out Vector2 rA, out Vector2 rB, out float length);
            float k = InvLineMass(rA, rB, u);
            if (k > 0) Shift(rA, rB, u * -(length - Length) / k);
        }
    }

    // A wheel on a sprung axle: held across the axis, sprung along it, turned by its motor.
    public class WheelJoint : Joint
    {
        float _motorImpulse;

        internal Vector2 LocalAxis { get; set; }
        public bool MotorEnabled { get; set; }
        public float MotorSpeed { get; set; }
        public float MaxMotorTorque { get; set; }
        public float Frequency { get; set; } = 2f;
        public float DampingRatio { get; set; } = 0.7f;

        public WheelJoint(Body bodyA, Body bodyB, Vector2 anchor, Vector2 axis, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, useWorldCoordinates ? anchor : bodyA.GetWorldPoint(anchor), useWorldCoordinates ? anchor : bodyA.GetWorldPoint(anchor), true)
        {
            LocalAxis = Vector2.Normalize(useWorldCoordinates ? Geo.Rotate(axis, -bodyA.Rotation) : axis);
        }

        Vector2 Frame(out Vector2 rA, out Vector2 rB, out Vector2 across)
        {
            Gap(out rA, out rB);
            Vector2 axis = WorldVector(BodyA, LocalAxis);
            across = new Vector2(-axis.Y, axis.X);
            return axis;
        }

        // the spring along the axis pushes once a step: F = -k x - c v
        internal override void Prepare(float dt)
        {
            _motorImpulse = 0;
            Vector2 axis = Frame(out Vector2 rA, out Vector2 rB, out _);
            float k = InvLineMass(rA, rB, axis), omega = MathHelper.TwoPi * Frequency;
            if (k <= 0 || Frequency <= 0) return;
            float offset = Vector2.Dot(Gap(out _, out _), axis), speed = Vector2.Dot(RelativeVelocity(rA, rB), axis);
            Apply(rA, rB, axis * -(offset * omega * omega + 2 * DampingRatio * omega * speed) * dt / k);
        }

        internal override void SolveVelocity(float dt)
        {
            if (MotorEnabled) _motorImpulse = Motor(MotorSpeed, MaxMotorTorque, dt, _motorImpulse);
            Frame(out Vector2 rA, out Vector2 rB, out Vector2 across);
            float k = InvLineMass(rA, rB, across);
            if (k > 0) Apply(rA, rB, across * -Vector2.Dot(RelativeVelocity(rA, rB), across) / k);
        }

        internal override void SolvePosition()
        {
            Frame(out Vector2 rA, out Vector2 rB, out Vector2 across);
            float k = InvLineMass(rA, rB, across);
            if (k > 0) Shift(rA, rB, across * -Vector2.Dot(Gap(out _, out _), across) / k);
        }
    }

    // Drags a point of one body towards WorldAnchorB (the pointer), with at most MaxForce.
    public class FixedMouseJoint : Joint
    {
        public Vector2 WorldAnchorB { get; set; }
        public float MaxForce { get; set; }

        public FixedMouseJoint(Body body, Vector2 worldAnchor) : base(body, null)
        {
            LocalAnchorA = body.GetLocalPoint(worldAnchor);
            WorldAnchorB = worldAnchor;
            MaxForce = 1000f * body.Mass;
        }

        internal override void SolveVelocity(float dt)
        {
            // Farseer's FixedMouseJoint pulls as a spring set by Frequency and DampingRatio; here
            // the target speed is a fixed 10 times the gap per second (0.5 away: 5).
            Vector2 rA = WorldVector(BodyA, LocalAnchorA), gap = WorldAnchorB - BodyA.Position - rA;
            BodyA.AngularVelocity *= 0.98f;
            Vector2 impulse = PointImpulse(rA, Vector2.Zero, gap * 10f - BodyA.VelocityAt(rA));
            float max = MaxForce * dt;
            if (impulse.Length() > max) impulse *= max / impulse.Length();
            Apply(rA, Vector2.Zero, impulse);
        }
    }
}
