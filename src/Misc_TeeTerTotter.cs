/*
 * Builds a seesaw from a static 32 by 48 pixel base and a separate plank item placed at an offset
 * of -8 on y. A revolute joint at that offset lets the plank pivot on the base. The plank handles
 * its own body type across starts and stops, and Update only copies the base's body type onto the
 * plank when the level is stopped and the base is dynamic.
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
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Storage;
using Weldebex.Lib.Vrtc.Graphics.Lighting;

namespace Weldebex.App.CartoonPhysics
{
    public class Misc_TeeTerTotter : ItemBase
    {
        public static Texture2D Texture_Misc_SeeSaw;

        public static Texture2D Texture_Misc_SeeSaw_Base;
        public static Texture2D Texture_Misc_SeeSaw_Dia;
        public static Texture2D Texture_Misc_SeeSaw_Icon;

        Misc_TeeTerTotter_Plank ttPlank;

        public Misc_TeeTerTotter(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Misc_TeeTerTotter;

            PhysicsBody = BodyFactory.CreateRectangle(world,
                    ConvertUnits.ToSimUnits(32),
                    ConvertUnits.ToSimUnits(48), 1, ConvertUnits.ToSimUnits(base.Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            base.Texture = Texture_Misc_SeeSaw_Base;
            
            Origin = new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);

            // Pixel offset used both to place the plank and, converted to sim units, as the joint
            // anchor.
            Vector2 offset = new Vector2(0, -8);
            ttPlank = new Misc_TeeTerTotter_Plank(Engine, world, position + offset);

            RevoluteJoint j = JointFactory.CreateRevoluteJoint(world, ttPlank.PhysicsBody, this.PhysicsBody, ConvertUnits.ToSimUnits(offset));
            // Turning off collision between the joined bodies keeps the plank from colliding with
            // its own base.
            j.CollideConnected = false;
        }

        public override void Update(GameTime gameTime)
        {

            if (CurrentLevel.SimulationStatus == SimulationStatus.Stopped)
            {
                // The copy runs before base.Update each frame.
                if (PhysicsBody.BodyType == BodyType.Dynamic)
                    ttPlank.PhysicsBody.BodyType = this.PhysicsBody.BodyType;
 
            }
            base.Update(gameTime);

        }
    }
}
