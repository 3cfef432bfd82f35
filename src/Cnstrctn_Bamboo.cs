/*
 * Builds a bamboo construction piece, a 16 by 128 pixel rectangle that holds still while the level
 * is being edited and becomes a free physics body once the simulation runs. The constructor
 * creates the body and picks the shared textures. StartSimulation and StopSimulation switch the
 * body between its static editing state and its dynamic running state, and each then hands on to
 * the base class.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

#endregion

namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_Bamboo : ItemBase
    {
        /// <summary>
        /// Shared by every bamboo instance. The constructor reads Main and Diagram from it, so both
        /// must be loaded before the first piece is built.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Cnstrctn_Bamboo(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Cnstrctn_Bamboo;
            // Width and height are given in pixels and converted to simulation units. The density
            // of 1.0 only affects mass once the body turns dynamic.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(16),
                                                      ConvertUnits.ToSimUnits(128), 1.0f,
                                                      ConvertUnits.ToSimUnits(Position));

            // Static with fixed rotation keeps the piece exactly where it was placed while
            // editing.
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width/2.0f, Texture.Height/2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2.0f, Texture_Dia.Height/2.0f);
        }

        public override void StartSimulation()
        {
            // The body is made dynamic and free to rotate before the base class runs its own start
            // logic.
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Puts the body back into the same frozen state the constructor set up.
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }
    }
}
