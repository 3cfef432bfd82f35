using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics.Levels;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// A heavy ball that owns the SndFx slots the baseball, orange, watermelon, wrecking ball and
    /// boulder also play. Those slots must be loaded before any of these items collide.
    /// </summary>
    public class Ball_BowlingBall : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Ball_BowlingBall(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Textures.Main, world, position, true)
        {

            // We also want a different shape for the ball, so we can not only set the texture
            // to be a bowling ball, but also create a shape out of a circle instead of a box
            ItemType = ItemTypes.Ball_BowlingBall;
            this.Texture_Dia = Textures.Diagram;

            // Radius 0.75 with density 5, the same body as the watermelon.
            this.PhysicsBody =
                Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateCircle(world, 0.75f, 5.0f,
                ConvertUnits.ToSimUnits(Position));


            // Set the physics properties
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            // Set the neccesary physics properties
            this.PhysicsBody.FixedRotation = true;
            // Low restitution, 0.25, so it bounces far less than the 0.65 balls.
            this.PhysicsBody.Restitution = 0.25f;

            // Pick a random tint for the ball
            DisplayColor = Colors[new System.Random(
                CurrentLevel.List_ItemBase.Count + CurrentLevel.LevelNumber).Next(0, Colors.Length)];

            Origin = new Vector2(
                base.Texture.Width / 2f, base.Texture.Height / 2f);

            Origin_Dia = new Vector2(
                Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            // The handler is attached last, after the body properties and tint are set.
            PhysicsBody.OnCollision += BaseOnCollision;
        }

        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;
        /// <summary>
        /// Some entries are multiplied by 1.25 to brighten them. The list holds six colours, and
        /// the index range follows Colors.Length.
        /// </summary>
        Color[] Colors = new Color[]
        {
            Color.Red * 1.25f,
            Color.Blue * 1.25f,
            Color.Lime,
            Color.Orange * 1.25f,
            Color.Purple,
            Color.HotPink,
        };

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
            // The counter advances on every contact, even when acceleration is zero and nothing
            // plays.
            BounceCount++;
            if (this.Acceleration.Length() > 0)
            {
                // Remainders 1 and 2 pick SndFx1 and SndFx2, and 0 picks SndFx3. For example, the
                // third contact plays SndFx3.
                switch (BounceCount % 3)
                {
                    case (1):
                        {
                            // Volume is acceleration length / 10, so a length of 4 gives 0.4.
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
            this.PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            this.PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }
        #endregion
    }
}
