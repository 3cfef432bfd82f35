/*
 * A spring pad: a static 32x32 pixel box that pushes up whatever moving bodies touch it. Every
 * collision adds to a bounce count and plays one of four sounds in rotation. While the simulation
 * runs, non-static bodies are added to a list on collision and removed on separation, and each
 * update applies a fixed upward force to every body in the list. StopSimulation empties the list
 * so bodies from one run are not pushed in the next.
 */
#region Using_Directive
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Draw;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.State;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common.ConvexHull;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common.Decomposition;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
#endregion

namespace Weldebex.App.CartoonPhysics
{
    #region Env_Sprng
    public class Env_Sprng : ItemBase
    {
        #region Static
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;
        public static SoundEffect SndFx4;
        #endregion

        /// <summary>
        /// Bodies currently touching the pad. Each collision event adds one entry and each
        /// separation removes one, so a body with two contacts appears twice and receives the force
        /// twice.
        /// </summary>
        private List<vxEntity2D> entities = new List<vxEntity2D>();

        public Env_Sprng(vxEngine Engine, World world, Vector2 position) :
            base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            // Initialize
            #region Initialize

            ItemType = ItemTypes.Env_Sprng;

            PhysicsBody = BodyFactory.CreateRectangle(world,
                ConvertUnits.ToSimUnits(32),
                ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0f;
            PhysicsBody.FixedRotation = true;

            // This handler counts bounces and plays sounds on every collision, whatever the
            // simulation status.
            PhysicsBody.OnCollision += new OnCollisionEventHandler(BaseOnCollision);

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            #endregion

            // A second collision handler and a separation handler keep the list of pushed bodies.
            PhysicsBody.OnCollision += new OnCollisionEventHandler(CharacterOnCollision);
            PhysicsBody.OnSeparation += new OnSeparationEventHandler(HandleOnSeparation);
        }

        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Incremented before the sound is chosen, so the first bounce plays SndFx1.
            BounceCount++;
            PlaySound(false);

            return true;
        }

        public override void PlaySound(bool PlayStartSound)
        {
            base.PlaySound(PlayStartSound);

            // A rotation of four sounds: counts 1, 2 and 3 play SndFx1 to SndFx3; count 4 gives
            // remainder 0 and plays SndFx4; count 5 returns to SndFx1.
            switch (BounceCount % 4)
            {
                case 1:
                    PlaySound(this, SndFx1, 1.0f, 0.0f);
                    break;
                case 2:
                    PlaySound(this, SndFx2, 1.0f, 0.0f);
                    break;
                case 3:
                    PlaySound(this, SndFx3, 1.0f, 0.0f);
                    break;
                default:
                    PlaySound(this, SndFx4, 1.0f, 0.0f);
                    break;
            }
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                // Static bodies are skipped, since a force cannot move them. UserData is cast to
                // an entity and may be null; Update skips null entries.
                if (fixtureB.Body.BodyType != BodyType.Static)
                {
                    entities.Add((vxEntity2D)fixtureB.Body.UserData);
                }
            }

            return true;
        }

        private void HandleOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                if (fixtureB.Body.BodyType != BodyType.Static)
                {
                    // Removes one matching entry, pairing with the single Add per collision.
                    entities.Remove((vxEntity2D)fixtureB.Body.UserData);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Indexed loop over the current list.
            for (int e = 0; e < entities.Count; e++)
            {
                if (entities[e] != null)
                {
                    // A constant force of -10000 on the y axis, applied on every update while the
                    // body stays in contact.
                    entities[e].PhysicsBody.ApplyForce(new Vector2(0, -10000));
                }
            }
        }

        public override void StartSimulation()
        {
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Cleared before the base stop so bodies from this run are not pushed in the next.
            entities.Clear();
            base.StopSimulation();
        }
    }
    #endregion
}
