/*
 * A heavy ball item that stays frozen as a static, non-rotating body while the level is edited and
 * becomes a free, rolling dynamic body once the simulation starts. The constructor builds the
 * circular body and hooks its collision handler. StartSimulation and StopSimulation switch the
 * body between these two modes before handing over to the base class. Each contact plays one of
 * three impact sounds in rotation, paired with a matching bowling-ball sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.AssetManagement;
using Weldebex.Lib.Vrtc.Core.CollisionManagement;
using Weldebex.Lib.Vrtc.Core.Constants;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Core.Inputs;
using Weldebex.Lib.Vrtc.Core.Mathematics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using VellevioMath = Weldebex.Lib.Vrtc.Core.Mathematics.vxMath;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Controllers;
using Weldebex.Lib.Vrtc.Physics.Farseer.Joints;

namespace Weldebex.App.CartoonPhysics
{
    public class Ball_Boulder : ItemBase
    {
        /// <summary>
        /// Shared by every boulder and read in the constructor, so Main and Diagram must be loaded
        /// before the first instance is created.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        /// <summary>
        /// The three impact sounds are static so other ball types can reuse them; BaseOnCollision
        /// picks one per contact.
        /// </summary>
        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;

        public Ball_Boulder(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Textures.Main, world, position, true)
        {
            Texture_Dia = Textures.Diagram;
            ItemType = ItemTypes.Ball_Boulder;

            // The radius is already in simulation units, while the item's pixel position goes
            // through ConvertUnits first.
            PhysicsBody = BodyFactory.CreateCircle(world, 1.125f, density: 5, position: ConvertUnits.ToSimUnits(base.Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.OnCollision += this.BaseOnCollision;

            Origin = new Vector2(base.Texture.Width / 2f, base.Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // BounceCount modulo 3 cycles the sound: counts 1, 4 and 7 pick case 1, counts 2, 5
            // and 8 pick case 2, and multiples of 3 fall to default. The count still advances when
            // zero acceleration skips the sound.
            this.BounceCount++;
            if (this.Acceleration.Length() > 0)
            {
                switch (this.BounceCount % 3)
                {
                    case 1:
                        // The volume scales with acceleration, so a length of 5 gives 0.5, while
                        // the paired bowling-ball sound always plays at full volume 1.
                        base.PlaySound(this, SndFx1, this.Acceleration.Length() / 10f);
                        PlaySound(this, Ball_BowlingBall.SndFx1, 1f);
                        break;

                    case 2:
                        base.PlaySound(this, SndFx2, this.Acceleration.Length() / 10f);
                        PlaySound(this, Ball_BowlingBall.SndFx2, 1f);
                        break;

                    default:
                        base.PlaySound(this, SndFx3, this.Acceleration.Length() / 10f);
                        PlaySound(this, Ball_BowlingBall.SndFx3, 1f);
                        break;
                }
            }
            // Returning true keeps the contact enabled so the physics engine still resolves the
            // collision.
            return true;
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;

            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;

            base.StopSimulation();
        }
    }
}
