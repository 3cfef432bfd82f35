/*
 * Spear gun item: a static 72x16 px body drawn with textures generated from its shape. Once it is
 * switched on during a running simulation, it fires a spear on its second counted update. Count is
 * never reset while the simulation runs, so it fires at most one spear per run. StartSimulation
 * resets the counter, and StopSimulation also disposes any spear it fired.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_SpearGun : ItemBase
    {
        public Prjtl_SpearGun(vxEngine Engine, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Prjtl_SpearGun;

            PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(
                            world,
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(72),
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(16),
                            1, Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0F;
            PhysicsBody.FixedRotation = true;
           
            HasOnTexture = true;
            // The blank base texture is replaced here by textures drawn from the body's shape:
            // brown for Texture and sky blue for Texture_Dia.
            Texture = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, Weldebex.Lib.Vrtc.Graphics.MaterialType.Dotted, Color.Brown, 1);
            Texture_Dia = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, Weldebex.Lib.Vrtc.Graphics.MaterialType.Dotted,Color.SkyBlue, 1);
            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2, Texture_Dia.Height / 2);
            
        }

        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static SoundEffect SndFx1;
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (SimulationStatus == SimulationStatus.Running)
            {
                if (IsOn)
                {
                    // Count rises only while the gun is on and the simulation is running.
                    // Switching the gun off and on does not reset it.
                    Count++;
                    if (Count == 2)
                    {
                        // The spear spawns 10 px up and 5 px left of the gun and takes the gun's
                        // rotation, which sets the direction of its launch force.
                        Spear = new Prjtl_Spear(this, Engine, PhysicsSimulation, Position - Vector2.UnitY * 10 - Vector2.UnitX*5);
                        (Spear).Rotation = Rotation;
                    }
                }
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }

        public override void StartSimulation()
        {
            Count = 0;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Disposing the spear also removes its weld and rope, so each new run starts without a
            // leftover spear.
            Count = 0;
            if (Spear != null)
            {
                Spear.DisposeEntity();
                Spear = null;
            }
            base.StopSimulation();
        }

        int Count;
        Prjtl_Spear Spear;
    }
}
