/*
 * Models a 16 by 64 pixel domino that stays still while the level is edited and becomes a free,
 * rotating dynamic body when the simulation starts. StartSimulation and StopSimulation switch the
 * body type and the rotation lock before calling the base, and stopping puts both back to the
 * constructor's state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Containers;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.InputManager;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Graphics.Particles;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Storage;
using Weldebex.Lib.Vrtc.Graphics.Lighting;

namespace Weldebex.App.CartoonPhysics
{
    public class Misc_Domino : ItemBase
    {

        public static CrtnTexturePack Textures = new CrtnTexturePack();
        
        public Misc_Domino(vxEngine Engine, World world, Vector2 position) : base(Engine, world, position) 
        {
            ItemType = ItemTypes.Misc_Domino;

            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(16),
                   ConvertUnits.ToSimUnits(64), 1f, ConvertUnits.ToSimUnits(base.Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            // A low restitution of 0.25, so dominoes bounce only a little.
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);
        }

        public override void StartSimulation()
        {
            // Changed before base.StartSimulation, so the base sees a body that is already
            // dynamic.
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;

            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Static with rotation locked, matching the constructor, so the domino stays fixed
            // while stopped.
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;

            base.StopSimulation();
        }


    }
}
