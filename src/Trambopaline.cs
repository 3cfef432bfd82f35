/*
 * Builds a two-body pad: a dynamic, non-rotating base box 64 pixels wide, and a static red top
 * piece 8 pixels narrower and 2 shorter with restitution 2, joined to the base by a revolute
 * joint. Each texture is generated from its body's first fixture shape, with the origin at the
 * texture centre. Height comes from ItemBase in both classes.
 */
namespace Weldebex.App.CartoonPhysics
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    using Weldebex.Lib.Vrtc.Core;
    using Weldebex.Lib.Vrtc.Core.Entities;
    using Weldebex.Lib.Vrtc.Graphics;
    using Weldebex.Lib.Vrtc.Graphics.Animation;
    using Weldebex.Lib.Vrtc.Physics.Farseer;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

    public class Trambopaline : ItemBase
    {
        #region Constructors and Destructors

        public Trambopaline(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            this.Width = 64;
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(this.Width),
                ConvertUnits.ToSimUnits(this.Height),
                1f,
                ConvertUnits.ToSimUnits(this.Position));
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.Restitution = 0f;
            // With rotation fixed and the joint pinning a point of the base to the static top
            // piece, the base cannot swing about that point.
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Engine.AssetCreator.TextureFromShape(
                this.PhysicsBody.FixtureList[0].Shape,
                MaterialType.PlasticRough,
                Color.SandyBrown);
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);

            // Bouncey
            var offset = new Vector2(0, -1);
            // The offset is added in display units, so the top piece starts one unit toward -y;
            // the joint gets the same offset converted to simulation units.
            var bouncey = new Trambopaline_BounceyPart(Engine, world, position + offset);
            JointFactory.CreateRevoluteJoint(world, bouncey.PhysicsBody, this.PhysicsBody, ConvertUnits.ToSimUnits(offset));
        }

        #endregion
    }

    public class Trambopaline_BounceyPart : ItemBase
    {
        #region Constructors and Destructors

        public Trambopaline_BounceyPart(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            this.Width = 64;
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(this.Width - 8),
                ConvertUnits.ToSimUnits(this.Height - 2),
                1f,
                ConvertUnits.ToSimUnits(position));
            this.PhysicsBody.BodyType = BodyType.Static;
            // Restitution above 1 returns more speed than a body arrived with, so bodies bounce
            // higher off this part than they fell.
            this.PhysicsBody.Restitution = 2f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Engine.AssetCreator.TextureFromShape(
                this.PhysicsBody.FixtureList[0].Shape,
                MaterialType.Plastic,
                Color.Red);
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
        }

        #endregion
    }
}
