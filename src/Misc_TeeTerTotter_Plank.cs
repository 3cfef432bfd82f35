/*
 * Models the 128 by 10 pixel plank of the seesaw, drawn with the seesaw's plank texture. It is
 * static while stopped and becomes a dynamic, freely rotating body when the simulation starts, so
 * it can tip on the pivot joint the seesaw creates.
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
    public class Misc_TeeTerTotter_Plank : ItemBase
    {
        public Misc_TeeTerTotter_Plank(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            PhysicsBody = BodyFactory.CreateRectangle(world,
                    ConvertUnits.ToSimUnits(128), 
                    ConvertUnits.ToSimUnits(10), 1, ConvertUnits.ToSimUnits(base.Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            // Restitution of 0.5, above the seesaw base's 0, so the plank is the part that
            // bounces.
            PhysicsBody.Restitution = 0.5f;
            base.Texture = Misc_TeeTerTotter.Texture_Misc_SeeSaw;
            
            Origin = new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);

            
        }

        public override void StartSimulation()
        {
            // Made dynamic and free to rotate before the base call, so the plank can swing as soon
            // as the run begins.
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;

            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Returns the body to static before the base call; the rotation lock cleared at start
            // is left as it is.
            PhysicsBody.BodyType = BodyType.Static;

            base.StopSimulation();
        }

    }
}
