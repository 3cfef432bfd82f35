/*
 * Defines a baseball item whose round physics body stays frozen while the level is edited and
 * becomes a free, bouncy dynamic body once the simulation starts. The constructor builds the body
 * and centres both sprites. StartSimulation and StopSimulation switch the body type. During play,
 * each collision raises a bounce counter that cycles through three impact sounds taken from the
 * bowling ball.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Elements;
using Weldebex.Lib.Vrtc.Graphics;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.App.CartoonPhysics
{
    public class Ball_Baseball : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Ball_Baseball(
                    vxEngine Engine,
                    Farseer.Dynamics.World world,
                    Vector2 position)
            : base(Engine, Textures.Main, world, position, true)
        {
            Texture_Dia = Textures.Diagram;

            ItemType = ItemTypes.Ball_Baseball;

            // The radius is given directly in simulation units (37.5 / 100 gives 0.375), while the
            // position is converted from display units.
            PhysicsBody = Farseer.Factories.BodyFactory.CreateCircle(
                                world,
                                37.5f / 100.0f,
                                1,
                                Farseer.ConvertUnits.ToSimUnits(Position));

            // The body stays static until StartSimulation, so the ball remains where it was placed
            // while editing.
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = true;
            // 0.65 is well above the 0.25 used by the crates, so the ball keeps more of its speed
            // on each bounce.
            PhysicsBody.Restitution = 0.65f;
            PhysicsBody.OnCollision += BaseOnCollision;

            Origin = new Vector2((float)Texture.Width / 2.0f, (float)Texture.Height / 2.0f);
            Origin_Dia = new Vector2((float)Texture_Dia.Width / 2.0f, (float)Texture_Dia.Height / 2.0f);
        }

        public override bool BaseOnCollision(Farseer.Dynamics.Fixture fixtureA, Farseer.Dynamics.Fixture fixtureB, Farseer.Dynamics.Contacts.Contact contact)
        {
            // The counter rises on every contact, even when no sound plays. BounceCount % 3 then
            // picks the sound: counts 1, 2 and 3 give SndFx1, SndFx2 and SndFx3, and the cycle
            // repeats.
            this.BounceCount++;
            if (Acceleration.Length() > 0)
            {
                switch (BounceCount % 3)
                {
                    case 1:
                        // Volume scales with acceleration, so an acceleration length of 5 gives a
                        // volume of 0.5.
                        PlaySound(this, Ball_BowlingBall.SndFx1, (Acceleration.Length() / 10f), 0);
                        break;
                    case 2:
                        PlaySound(this, Ball_BowlingBall.SndFx2, (Acceleration.Length() / 10f), 0);
                        break;
                    default:
                        PlaySound(this, Ball_BowlingBall.SndFx3, (Acceleration.Length() / 10f), 0);
                        break;
                }
            }

            // Returning true keeps the contact, so Farseer resolves it as a real collision.
            return true;
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            base.StopSimulation();
        }
    }
}
