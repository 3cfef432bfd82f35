/*
 * A heavy ball item whose physics body stays frozen while the level is edited and moves only while
 * the simulation runs. The constructor builds the body from a separate physics-body texture, makes
 * it static with fixed rotation, and hooks the shared collision handler. StartSimulation makes the
 * body dynamic and free to rotate, and StopSimulation puts it back. All four static textures must
 * be loaded before any ball is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer.Controllers;


namespace Weldebex.App.CartoonPhysics
{
    public class Ball_Sumo : ItemBase
    {
        public static Texture2D Texture_Ball_Sumo;
        public static Texture2D Texture_Ball_Sumo_PhysBody;
        public static Texture2D Texture_Ball_Sumo_Dia;
        public static Texture2D Texture_Ball_Sumo_Icon;

        public Ball_Sumo(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Texture_Ball_Sumo, world, position, true)
        {
            Texture_Dia = Texture_Ball_Sumo;

            ItemType = ItemTypes.Ball_Sumo;

            PhysicsBody = GetBodyFromTexture(Texture_Ball_Sumo_PhysBody, world, BodyType.Static);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.Mass = 1000;
            PhysicsBody.OnCollision += BaseOnCollision;

            // Both origins sit at the texture centre, so the sprite and its diagram rotate and
            // position around their middle. For example, a 64×64 texture gives an origin of (32,
            // 32).
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }
    }
}
