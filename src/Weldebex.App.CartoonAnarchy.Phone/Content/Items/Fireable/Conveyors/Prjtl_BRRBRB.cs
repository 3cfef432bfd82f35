using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vellevio.Core;
using Weldebex.Lib.Vellevio.Core.AssetManagement;
using Weldebex.Lib.Vellevio.Core.CollisionManagement;
using Weldebex.Lib.Vellevio.Core.Constants;
using Weldebex.Lib.Vellevio.Core.Entities;
using Weldebex.Lib.Vellevio.Core.Input;
using Weldebex.Lib.Vellevio.Core.Inputs;
using Weldebex.Lib.Vellevio.Core.Mathematics;
using Weldebex.Lib.Vellevio.Graphics.Animation;
using Weldebex.Lib.Vellevio.Physics.Farseer;
using Weldebex.Lib.Vellevio.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vellevio.Physics.Farseer.Factories;
using Weldebex.Lib.Vellevio.Physics.Farseer.Dynamics.Contacts;
using VellevioMath = Weldebex.Lib.Vellevio.Core.Mathematics.vxMath;
using GameStateManagement;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_BRRBRB : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        private vxAnimationSprite2D BeltAnimation;
        public static Texture2D AnimationSprite;
        public float TangentSpeed { get; set; }

        public Prjtl_BRRBRB(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            PhysicsBody = base.GetBodyFromTexture(Textures.Main, world, BodyType.Static);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Friction = 1.5f;
            TangentSpeed = -150;

            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(base.Texture.Width / 2f, base.Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            this.BeltAnimation = new vxAnimationSprite2D(AnimationSprite, 4, 4, 1, new Vector2(0, 0), 0.03f, true);

        }

        public override void StartSimulation()
        {
            base.StartSimulation();

            base.PlayAnimation(BeltAnimation);
        }

        public override void StopSimulation()
        {
            base.StopSimulation();

            base.StopAnimation();

        }
    }
}
