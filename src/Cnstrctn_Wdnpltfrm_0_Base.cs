/*
 * Builds a static, non-rotating wooden platform body and scripts how it burns and breaks. Reaching
 * maximum temperature doubles the temperature and plays a fire animation. Breaking turns the body
 * into a dynamic sensor, hides it and spawns three pieces. In Update, three one-shot flags each
 * drop one more piece as Alpha_Alt passes 0.5, 0.75 and 0.85. StopSimulation restores the static
 * body and re-arms the flags, so the next run drops the pieces again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Weldebex.App.CartoonPhysics.Particles;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Utilities;
using BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType;

namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_Wdnpltfrm_0_Base : ItemBase
    {
        public static Texture2D Pc1;
        public static Texture2D Pc2;
        public static Texture2D Pc3;
        vxAnimationSprite2D FireAnimation;

        /// <summary>
        /// One-shot flags: each is cleared when its piece drops and is set back to true by
        /// StopSimulation.
        /// </summary>
        bool FirstDrop = true;
        bool SecondDrop = true;
        bool ThirdDrop = true;

        public Cnstrctn_Wdnpltfrm_0_Base(vxEngine Engine, World world, Vector2 position, int Width = 64)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemMaterialType = ItemMaterialType.Wood;

            // Width is given in display units and converted to simulation units; the height is
            // fixed at 32 and the density at 1.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(Width), ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.0f;
            PhysicsBody.FixedRotation = true;

            this.MaxTemperatureReached += new EventHandler<EventArgs>(Crate_Wooden_MaxTemperatureReached);
            this.ItemBroken += new EventHandler<EventArgs>(Crate_Wooden_ItemBroken);

            FireAnimation = new vxAnimationSprite2D(ExplosiveItemBase.FireAnimationSprite, 5, 1, 5, new Vector2(0, -27), .15f)
            {
                Alpha = .65f,
            };
        }

        void Crate_Wooden_MaxTemperatureReached(object sender, EventArgs e)
        {
            // Sets the temperature to twice the maximum; for example, a maximum of 100 becomes
            // 200.
            this.Temperature = this.MaxTemperature * 2;
            this.PlayAnimation(FireAnimation);
        }

        void Crate_Wooden_ItemBroken(object sender, EventArgs e)
        {
            // As a sensor the body no longer collides with other items, and WakeUpAllItems lets
            // resting items react to its loss.
            PhysicsBody.IsSensor = true;
            this.DoDraw = false;
            PhysicsBody.BodyType = BodyType.Dynamic;

            new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 1);
            new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 2);
            new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 3);

            this.WakeUpAllItems();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The thresholds are checked in rising order within one frame, so a jump of Alpha_Alt
            // from 0.4 to 0.9 passes all three checks and drops three pieces at once.
            if (Alpha_Alt > .5f && FirstDrop)
            {
                FirstDrop = false;
                new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 2);
            }

            if (Alpha_Alt > .75f && SecondDrop)
            {
                SecondDrop = false;
                new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 3);
            }

            if (Alpha_Alt > .85f && ThirdDrop)
            {
                ThirdDrop = false;
                new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 1);
            }
        }

        public override void StopSimulation()
        {
            base.StopSimulation();

            // Undoes the changes made on breaking, so the platform is solid and static again for
            // the next run.
            PhysicsBody.BodyType = BodyType.Static;
            this.FirstDrop = true;
            this.SecondDrop = true;
            this.ThirdDrop = true;

            PhysicsBody.IsSensor = false;
        }
    }
}
