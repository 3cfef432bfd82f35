/*
 * Defines a static toaster item. When it is switched on during a running simulation, it counts
 * updates, and on the hundredth it spawns two toast items above itself, changes to its raised
 * texture and plays its sound. Count and the two toast references hold per-run state.
 * StartSimulation zeroes the count, and StopSimulation resets the texture and count and disposes
 * any toast it made. TurnOn and TurnOff only swap textures on top of the base behaviour.
 */
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;

using Virt = Weldebex.Lib.Vrtc.Diagnostics;
namespace Weldebex.App.CartoonPhysics
{
    public class Misc_Toaster : ItemBase
    {
        public static Texture2D TextureUp;
        public static Texture2D TextureOn;
        public static SoundEffect SndFx1;
        /// <summary>
        /// Counts Update calls made while the simulation is running and the toaster is on. Only
        /// StartSimulation and StopSimulation reset it, so turning the toaster off and on again
        /// mid-run resumes the count.
        /// </summary>
        private int Count;
        private Misc_Toast Toast1;
        private Misc_Toast Toast2;
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Misc_Toaster(vxEngine Engine, World world,
            Vector2 position)
            :
                base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Misc_Toaster;
            this.PhysicsBody = BodyFactory.CreateRectangle(world, 
                ConvertUnits.ToSimUnits(64), 
                ConvertUnits.ToSimUnits(48), 
                1, 
                ConvertUnits.ToSimUnits(base.Position));
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.0f;
            this.PhysicsBody.FixedRotation = true;

            this.HasOnTexture = true;
            this.Texture = Textures.Main;
            this.Texture_Dia = Textures.Diagram;
            this.Origin = new Vector2(this.Texture.Width / 2.0f, this.Texture.Height / 2.0f);
            this.Origin_Dia = new Vector2(this.Texture_Dia.Width / 2.0f, this.Texture_Dia.Height / 2.0f);
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (SimulationStatus == SimulationStatus.Running)
                if (IsOn)
                {
                    Count++;
                    // The equality test makes toast appear once per run, because Count keeps
                    // rising past 100 and never matches again.
                    if (Count == 100)
                    {
                        // The toasts spawn 10 units above the toaster's position, one 5 units to
                        // the left and one 5 units to the right.
                        this.Toast1 = new Misc_Toast(Engine, PhysicsSimulation, this.Position - Vector2.UnitY * 10 - Vector2.UnitX * 5);
                        this.Toast2 = new Misc_Toast(Engine, PhysicsSimulation, this.Position - Vector2.UnitY * 10 + Vector2.UnitX * 5);
                        this.Texture = TextureUp;
                        this.PlaySound(false);
                    }
                }
        }
        public override void PlaySound(bool PlayStartSound)
        {
            base.PlaySound(PlayStartSound);
            // After the base handling, plays SndFx1 through the four-argument overload.
            this.PlaySound(this, SndFx1, 1f, 0f);
        }
        public override void TurnOn()
        {
            base.TurnOn();
            this.Texture = TextureOn;
        }
        public override void TurnOff()
        {
            base.TurnOff();
            this.Texture = Textures.Main;
        }
        public override void StartSimulation()
        {
            Count = 0;
            base.StartSimulation();
        }
        public override void StopSimulation()
        {
            this.Texture = Textures.Main;
            Count = 0;
            // Both toasts are always created together, so checking Toast1 also covers Toast2.
            if (Toast1 != null)
            {
                Toast1.DisposeEntity();
                Toast1 = null;
                Toast2.DisposeEntity();
                Toast2 = null;
            }
            base.StopSimulation();
        }
        

    }
}
