/*
 * Defines a small circular connector item that holds a reference to its parent item. It is a
 * dynamic sensor, so it takes part in the simulation without colliding with anything. Starting the
 * simulation frees its rotation, and stopping it fixes the rotation again.
 */
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer;

using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Core.SceneManagement.Scene2D;
using Weldebex.Lib.Vrtc.Core.Geometry;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Particles;

namespace Weldebex.App.CartoonPhysics
{
    public class Joint_Cnctr : ItemBase
    {
        /// <summary>
        /// This static texture must be set before any connector is built, because the constructor
        /// reads its width and height.
        /// </summary>
        public static Texture2D texture;
        public ItemBase Parent;

        public Joint_Cnctr(vxEngine Engine, World world, Vector2 position, ItemBase Parent)
            : base(Engine, world, position)
        {
            // The parent is stored as given and is not used anywhere else in this class.
            this.Parent = Parent;
            base.Texture = texture;
            this.Texture_Dia = texture;

            this.ItemType = ItemTypes.Item_None;

            // The radius 0.5 is passed directly in simulation units, while the position is
            // converted from pixels.
            this.PhysicsBody = BodyFactory.CreateCircle(world, 0.5F, 1f, ConvertUnits.ToSimUnits(Position));
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = true;
            this.PhysicsBody.Restitution = 0.25f;
            // As a sensor, the connector registers contacts but never pushes other bodies.
            this.PhysicsBody.IsSensor = true;
            this.Origin = new Vector2((float)base.Texture.Width / 2, (float)base.Texture.Height / 2);
            this.Origin_Dia = new Vector2((float)Texture_Dia.Width / 2, (float)Texture_Dia.Height / 2);
        }

        public override void StartSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }
        /// <summary>
        /// Only rotation is fixed again here, and the body type stays dynamic.
        /// </summary>
        public override void StopSimulation()
        {
            this.PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }
    }
}
