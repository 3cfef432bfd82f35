/*
 * Defines a mount joint that links two bodies with a distance joint. It draws the joint as a beam
 * between them, coloured by the measured force, and breaks it visually once the force exceeds
 * Strength. StartSimulation fixes the joint length to the current distance between the bodies and
 * calms both bodies. StopSimulation disables the joint and starts a reset sequence. Update runs
 * that sequence over about 20 frames: the joint is re-enabled with gravity off and the items are
 * cycled through start and stop so they settle before the joint is released. Update reads the
 * reaction force into Force, and Draw uses it to track the peak and to trigger the failure.
 */
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using System;
using System.Linq;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    ///  Joint Mount Classes
    /// </summary>
    public class Joints_Mount : JointBase
    {
        public static Texture2D BeamTexture;
        public static Texture2D MountTexture;
        /// <summary>
        /// This holds the largest Force seen by Draw since the last stop and is only shown in the
        /// in-game debug text.
        /// </summary>
        private float _maxForce = 0f;
        /// <summary>
        /// These three fields drive the reset sequence in Update. LocalStop sets FreshStop and
        /// DoReset, and CountSinceStop counts the Update calls since then.
        /// </summary>
        bool FreshStop;
        int CountSinceStop;
        bool DoReset;


       /// <summary>
       /// Reads and writes the base Joint cast to a DistanceJoint. The getter throws if Joint holds
       /// any other joint type.
       /// </summary>
       private DistanceJoint DistanceJoint
        {
            get { return (DistanceJoint)Joint; }
            set { Joint = value; }
        }

       /// <summary>
       /// FirstStop starts true, and LocalStop sets it to false before Update checks it.
       /// </summary>
       bool FirstStop = true;

        public Joints_Mount(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position, Joints_Mount.Textures.Diagram, null)
        {
            this.JointType = JointType.Mount;
            this.ItemType = ItemTypes.Joints_Mount;
            this.LineThickness = 10;
            JointColor = Color.Transparent;
        }

        public override void CreateJoint()
        {
            // The joint is only created once, so calling this again keeps the existing joint.
            if (DistanceJoint == null)
            {
                DistanceJoint = JointFactory.CreateDistanceJoint(PhysicsSimulation, body1, body2);
            }
        }

        public override void StartSimulation()
        {
            base.StartSimulation();
            LocalStart();
        }
        private void LocalStart()
        {
            if (body1 != null && body2 != null)
            {

                // The rest length becomes the current distance between the bodies in simulation
                // units, so the joint holds them where they were placed instead of pulling them
                // together.
                DistanceJoint.Length = Vector2.Subtract(body1.Position, body2.Position).Length();

                body1.FixedRotation = true;

                body2.FixedRotation = true;

                body1.LinearVelocity = Vector2.Zero;
                body2.LinearVelocity = Vector2.Zero;

                 body1.AngularVelocity = 0F;
                body2.AngularVelocity = 0F;

                // Zeroing velocities and inertia and then resetting dynamics stops the two bodies
                // from starting the run with leftover motion.
                body1.Inertia = 0F;
                body2.Inertia = 0F;

                body1.ResetDynamics();
                 body2.ResetDynamics();

            }
            if (DistanceJoint != null)
                Joint.Enabled = true;
            // Restarting this counter delays the first force reading in Update until Draw has run
            // more than 30 times.
            CanGetForce = 0;
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
            LocalStop();
        }

        private void LocalStop()
        {
            // The failure state, fall offset and peak force are cleared, so the next run starts
            // with an intact beam.
            _maxForce = 0;
            IsJointFailed = false;
            FallOffsetWhenBroken = 0;

            if (DistanceJoint != null)
            {
                Joint.Enabled = false;
                // A Frequency of 0 leaves the distance joint without spring softness.
                DistanceJoint.Frequency = 0;
            }

            // Together with DoReset, these values make the next Update calls run the settling
            // sequence.
            FreshStop = true;
            CountSinceStop = 0;
            FirstStop = false;
            DoReset = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
         
            if (body1 != null && body2 != null)
            {
                // On the first Update after a stop, CountSinceStop becomes 1 and the FreshStop
                // branch runs. When the count reaches 20, the second branch runs once and ends the
                // sequence.
                if (DoReset)
                {
                    CountSinceStop++;

                    // With the joint enabled and gravity off, the start, stop, start calls on both
                    // items let them settle into the joint's constraint.
                    if (FreshStop && !FirstStop)
                    {
                        Joint.Enabled = true;
                        Item1.PhysicsBody.IgnoreGravity = true;
                        Item2.PhysicsBody.IgnoreGravity = true;

                        Item1.StartSimulation();
                        Item2.StartSimulation();

                        Item1.StopSimulation();
                        Item2.StopSimulation();

                        Item1.StartSimulation();
                        Item2.StartSimulation();

                        FreshStop = false;
                    }
                    else if (CountSinceStop == 20)
                    {
                        // At frame 20 the joint is released, gravity comes back and both items
                        // return to their editing state.
                        Joint.Enabled = false;
                        Item1.PhysicsBody.IgnoreGravity = false;
                        Item2.PhysicsBody.IgnoreGravity = false;

                        Item1.StopSimulation();
                        Item2.StopSimulation();

                        // The extra increment moves the counter past 20, so this branch cannot
                        // match again before the next stop.
                        CountSinceStop++;

                        DoReset = false;
                    }

                }


                // The mount's own body is kept at the midpoint of the two linked bodies.
                PhysicsBody.Position = ((body1.Position + body2.Position) / 2);

                if (DistanceJoint != null)
                {
                    // Reaction forces are only read after more than 30 Draw calls, so values from
                    // the first frames are skipped.
                    if (CanGetForce > 30)
                    {
                        Force = (DistanceJoint).GetReactionForce((float)gameTime.ElapsedGameTime.TotalSeconds).Length();
                    }

                    // When the level is not running, Force is cleared, which keeps the beam grey
                    // and prevents failure during editing.
                    if (CurrentLevel.SimulationStatus != SimulationStatus.Running)
                        Force = 0;
                }
            }
        }

        public override void DisposeEntity()
        {
                 // The joint is removed from the world before the base class disposes the entity.
                 PhysicsSimulation.RemoveJoint(DistanceJoint);
            base.DisposeEntity();
        }

        public override void DrawShadows()
        {
            base.DrawShadows();
        }

        public override void Draw()
        {
            if (body2 != null && body1 != null)
            {
         

                // Direction comes from the base class, and its length sets the drawn beam width.
                float Length = Direction.Length();

                Vector2 p1 = ConvertUnits.ToDisplayUnits(body1.Position);
                Vector2 p2 = ConvertUnits.ToDisplayUnits(body2.Position);

                if (DistanceJoint != null)
                {
                    // Force is compared against Strength once per Draw. The first time it is
                    // exceeded, the beam is marked failed and its current length is kept.
                    _maxForce = Math.Max(Force, _maxForce);
                    vxConsole.WriteToInGameDebug(this.ID, "F=" + Force + " Fmax=" + _maxForce);
                    if (Force > Strength && !IsJointFailed)
                    {
                        IsJointFailed = true;
                        BrokenDistance = Length;
                    }
                    CanGetForce++;
                }

                // The beam rectangle starts at the first body's screen position and is
                // LineThickness tall.
                Rectangle r = new Rectangle((int)p1.X, (int)p1.Y, (int)Length, LineThickness);

                if (IsJointFailed)
                {
                    FallOffsetWhenBroken++;
                    float time = 0.0835f;
                    // The fall follows 9.81 times the square of the frame count times 0.0835. For
                    // example, after 10 frames this is 9.81 × 0.835², about 6.84, so the beam
                    // drops 6 pixels.
                    float delta = 9.81F * ((FallOffsetWhenBroken * time) / (1)) * ((FallOffsetWhenBroken * time) / (1));
                    r.Y += (int)delta;
                    r.Width = (int)BrokenDistance;
                }

                // The colour moves from grey toward red as Force approaches Strength. At half the
                // strength it is halfway between the two.
                Color c = Color.Lerp(Color.Gray, Color.Red, (Force / Strength));

                // The shadow is drawn 5 pixels down and to the right, in half-transparent black,
                // and then the rectangle is moved back for the main beam.
                r.Location += new Point(5, 5);
                // Asin only gives angles from -π/2 to π/2, so for a leftward direction the angle
                // is mirrored to π minus that angle to point the beam the correct way.
                float angle = (float)Math.Asin(Direction.Y /Direction.Length());

                if (Direction.X < 0)
                {
                    angle = MathHelper.Pi - angle;
                }

                // Using an origin of half the line thickness centres the beam across the line
                // between the bodies as it rotates.
                Engine.SpriteBatch.Draw(BeamTexture, r, new Rectangle(0, 0, LineThickness, LineThickness), (Color.Black * 0.5f * Alpha),angle, new Vector2(0, LineThickness/2), SpriteEffects.None, 0);


                r.Location -= new Point(5, 5);
                Engine.SpriteBatch.Draw(BeamTexture, r, new Rectangle(0, 0, LineThickness, LineThickness), c * Alpha, angle, new Vector2(0, LineThickness / 2), SpriteEffects.None, 0);

                // Each 16 by 16 mount icon is centred on a body by the origin at 8, 8.
                Engine.SpriteBatch.Draw(MountTexture, new Rectangle((int)p1.X, (int)p1.Y, 16, 16), null, Color.White, 0, new Vector2(8, 8), SpriteEffects.None, 0);
                Engine.SpriteBatch.Draw(MountTexture, new Rectangle((int)p2.X, (int)p2.Y, 16, 16), null, Color.White, 0, new Vector2(8, 8), SpriteEffects.None, 0);
            }

            base.Draw();
        }


        #region ExternalAssets

        public static CrtnTexturePack Textures = new CrtnTexturePack();

        #endregion
    }
}
