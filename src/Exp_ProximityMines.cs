/*
 * Defines a proximity mine: a flat 32 by 12 explosive that stays static even during simulation. It
 * explodes on touching any non-sensor fixture. While the level runs, Update blinks the sprite
 * between the main and glow textures using a frame counter; outside a run, the main texture is
 * shown. The constructor sets a six-frame explosion animation and an explosive radius of 150.
 */
using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Elements;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Graphics.Primatives;
using Weldebex.Lib.Vrtc.Graphics.Transition;
using Weldebex.Lib.Vrtc.Graphics.ParticleEffects;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.CustomPhysics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Utilities;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;

namespace Weldebex.App.CartoonPhysics
{
    public class Exp_ProximityMines : ExplosiveItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static Texture2D Texture_Glow;

        /// <summary>
        /// Frame counter driving the blink; it wraps back to 0 after passing 200.
        /// </summary>
        int count = 0;

        public Exp_ProximityMines(vxEngine Engine, Farseer.Dynamics.World world, Vector2 position)
            : base(
            Engine,
            Textures.Main,
            world,
            position)
        {
            ItemType = ItemTypes.Exp_ProximityMines;
            PhysicsBody = Farseer.Factories.BodyFactory.CreateRectangle(
                                world,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(32)).X,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(12)).Y,
                                1.0f,
                                Farseer.ConvertUnits.ToSimUnits(Position));

            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin =
                        new Vector2((float)Texture.Width / 2f,
                        (float)Texture.Height / 2f);

            Origin_Dia =
                        new Vector2((float)Texture_Dia.Width / 2f,
                        (float)Texture_Dia.Height / 2f);

            // The mine uses its own contact handler rather than the base collision handler.
            PhysicsBody.OnCollision += CharacterOnCollision;

            ExplosionAnimation = new vxAnimationSprite2D(
                ExplosiveItemBase.ExplosionAnimationSprite,
                6,
                1,
                6, new Vector2(0, 0),
                0.0751f, false);

            ExplosiveRadius = 150;
            IsExplosive = true;
        }

        public override void StartSimulation()
        {
            // Stays static when the run starts, so the mine neither falls nor gets pushed; only
            // rotation is unlocked.
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = false;
            Texture = Textures.Main;
            PhysicsBody.IsSensor = false;
            base.StopSimulation();
        }

        public override void Update(GameTime gameTime)
        {
            // Counts every frame, even when the level is not running, but in that case the texture
            // is forced to the main image below.
            count++;

            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                // The order of these checks matters. At 201 the counter resets and the check below
                // fails. So frames 1 to 100 show the main texture, frames 101 to 200 show the
                // glow, and the cycle repeats.
                if (count > 200)
                {
                        count = 0;
                        Texture = Textures.Main;
                }
                if (count > 100)
                {
                        Texture = Exp_ProximityMines.Texture_Glow; 
                }

            }
            else
            {
                Texture = Textures.Main;
            }
            // Shadows are hidden once the mine has exploded.
            DoShadows = !HasExploded;
            base.Update(gameTime);
        }
       
        bool CharacterOnCollision(Farseer.Dynamics.Fixture fixtureA, Farseer.Dynamics.Fixture fixtureB, Farseer.Dynamics.Contacts.Contact contact)
        {
            // fixtureB is the other party in the contact. Only sensors, such as the dynamite wick,
            // touch the mine without setting it off.
            if (!fixtureB.IsSensor)
            Explode(this);
            // Returning true keeps the contact, so the touching body still collides.
            return true;
        }

    }
}
