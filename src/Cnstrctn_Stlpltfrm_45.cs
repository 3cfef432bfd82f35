/*
 * A sloped steel platform built as a fixed four-point polygon, with a flip that rebuilds the body
 * mirrored about the vertical axis. The constructor creates the shape once. FlipDirection removes
 * the current body from the world and creates a mirrored replacement at the same position.
 */
#region Using_Directive
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.State;
using Weldebex.Lib.Vrtc.Core.Draw;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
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
    #region Cnstrctn_Stlpltfrm_45
    public class Cnstrctn_Stlpltfrm_45 : ItemBase
    {
        #region Static
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        #endregion

        public Cnstrctn_Stlpltfrm_45(vxEngine Engine, World world, Vector2 position) :
            base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            // Initialize
            #region Initialize
            ItemType = ItemTypes.Cnstrctn_Stlpltfrm_45;

            // Pixel vertices (-32,0), (-32,32), (32,0), (32,-32): two vertical sides 32 pixels
            // tall joined by edges that drop 32 pixels across the 64-pixel width.
            Vertices shape = new Vertices(4);
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(-32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(-32, 32)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(32, -32)));

            PhysicsBody = BodyFactory.CreatePolygon(world, shape, 1);
            // The body is created at the origin and then moved to the item's position.
            PhysicsBody.Position = ConvertUnits.ToSimUnits(position);
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            #endregion
        }

        /// <summary>
        /// base.FlipDirection runs first, so ItemDirection already holds the new direction. With
        /// Right, Direction is -1 and the vertices equal the constructor's shape. Otherwise x is
        /// negated, giving (32,0), (32,32), (-32,0), (-32,-32).
        /// </summary>
        public override void FlipDirection()
        {
            base.FlipDirection();

            // The position is saved before the body is removed so the replacement appears in the
            // same place.
            Vector2 BodyPosition = PhysicsBody.Position;
            float Direction = 1;

            if (ItemDirection == ItemDirection.Right)
            {
                Direction = -1;

            }

            PhysicsSimulation.RemoveBody(PhysicsBody);

            Vertices shape = new Vertices(4);
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * 32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * 32, 32)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * -32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * -32, -32)));

            // The new body is built from the pixel shape converted to sim units, in the same world
            // the old one was removed from.
            PhysicsBody = BodyFactory.CreatePolygon(PhysicsSimulation, shape, 1);
            PhysicsBody.Position = BodyPosition;
            PhysicsBody.FixedRotation = true;
            // Points the new body back at this item; other items, such as the spring, cast
            // Body.UserData to an entity.
            PhysicsBody.UserData = this;

        }
    }
    #endregion
}
