using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Levels;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// A light bouncy ball that owns its own sound slots and can be spawned as a particle. A
    /// particle instance removes itself outside a running simulation.
    /// </summary>
    public class Ball_TennisBall : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        bool isParticle;

        public Ball_TennisBall(vxEngine Engine, World world, Vector2 position) :
            this(Engine, world, position, false) { }

        public Ball_TennisBall(vxEngine Engine, World world, Vector2 position, bool isParticle)
            : base(Engine, Textures.Main, world, position, true)
        {
            this.isParticle = isParticle;
            // Particles skip the creation animation. Normal placed balls play it.
            DoCreationAnimation = !isParticle;
            // We also want a different shape for the ball, so we can not only set the texture
            // to be a tennis ball, but also create a shape out of a circle instead of a box
            this.Texture_Dia = Textures.Diagram;
            ItemType = ItemTypes.Ball_TennisBall;

            // Radius 0.375 and density 1, the same body as the orange and baseball.
            this.PhysicsBody =
                Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateCircle(world, 0.375f, 1.0f,
                ConvertUnits.ToSimUnits(Position));

            // This lets code holding only the body reach this ball.
            PhysicsBody.UserData = this;


            // Set the physics properties
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            this.PhysicsBody.FixedRotation = true;
            // Restitution 0.65 gives a high bounce, shared with the orange and baseball.
            this.PhysicsBody.Restitution = 0.65f;

            PhysicsBody.OnCollision += BaseOnCollision;


            Origin = new Vector2(
                base.Texture.Width / 2f, base.Texture.Height / 2f);
            Origin_Dia = new Vector2(
                Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;

        /// <summary>
        /// This is the collision function that plays a sound upon collision with another object. as long as the object
        /// is still accelerating.
        /// </summary>
        /// <param name="fixtureA"></param>
        /// <param name="fixtureB"></param>
        /// <param name="contact"></param>
        /// <returns></returns>
        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            // Incremented on every contact, even silent ones, so the sound order depends on the
            // total contact count.
            BounceCount++;
            if (this.Acceleration.Length() > 0)
            {
                // Remainder 1 plays SndFx1, 2 plays SndFx2, and 0 plays SndFx3. The pattern
                // repeats every three contacts.
                switch (BounceCount % 3)
                {
                    case (1):
                        {
                            // Volume is acceleration length / 10, so a length of 3 gives 0.3.
                            PlaySound(this, SndFx1, this.Acceleration.Length() / 10, 0f);
                        }
                        break;
                    case (2):
                        {
                            PlaySound(this, SndFx2, this.Acceleration.Length() / 10, 0f);
                        }
                        break;
                    default:
                        {
                            PlaySound(this, SndFx3, this.Acceleration.Length() / 10, 0f);
                        }
                        break;
                }
            }
            return true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Runs after base.Update. A particle is disposed on any update while the simulation is
            // not running.
            if (CurrentLevel.SimulationStatus != SimulationStatus.Running && isParticle)
            {
                Dispose(true);
            }
        }

        #region Disable Physics

        /// <summary>
        /// Prepares the object for level playing/testing
        /// </summary>
        public override void StartSimulation()
        {
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = false;
        

            base.StartSimulation();
        }

        /// <summary>
        /// Prepares the object for level building
        /// </summary>
        public override void StopSimulation()
        {
            // Only the body type is reset, so FixedRotation stays false from StartSimulation.
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
    
            base.StopSimulation();

            // Particles are disposed after base.StopSimulation so the base shutdown still runs on
            // them.
            if (isParticle)
                Dispose(true);
        }
        #endregion
    }
}
