/*
 * Defines a 16 by 128 pixel wooden plank. While the level is edited it is a static body with fixed
 * rotation, and when the simulation starts it becomes a free dynamic body. The two event handlers
 * hooked up in the constructor give it its wood behaviour. Overheating keeps the temperature high
 * and plays a fire animation. Breaking hides the plank, makes it a sensor and spawns three plank
 * pieces in its place. StopSimulation puts the body back into its editing state, and
 * StartSimulation undoes a break from an earlier run.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Microsoft.Xna.Framework;
using System;
using Weldebex.App.CartoonPhysics.Particles;


namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_Plank_Wood128 : ItemBase
    {
        /// <summary>
        /// One texture pack is shared by all planks of this size. Main and Diagram must be loaded
        /// before the first plank is built, because the constructor reads their sizes.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        vxAnimationSprite2D FireAnimation;

        public Cnstrctn_Plank_Wood128(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            this.ItemType = ItemTypes.Cnstrctn_Plank_Wood128;
            // Width and height are given in pixels and converted to simulation units. The density
            // is 1, and the rectangle is centred on the item position.
            this.PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(16), ConvertUnits.ToSimUnits(128), 1f, ConvertUnits.ToSimUnits(Position));
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;
            base.Texture = Textures.Main;
            this.Texture_Dia = Textures.Diagram;
            // Putting both origins at the texture centre draws the sprite around the body centre.
            this.Origin = new Vector2((float)base.Texture.Width / 2, (float)base.Texture.Height / 2);
            this.Origin_Dia = new Vector2((float)Texture_Dia.Width / 2, (float)Texture_Dia.Height / 2);
            this.MaxTemperatureReached += new EventHandler<EventArgs>(Crate_Wooden_MaxTemperatureReached);
            this.ItemBroken += new EventHandler<EventArgs>(Crate_Wooden_ItemBroken);

            // The flame is raised by half the texture height, less 5 pixels, so it burns near the
            // top end of the plank.
            FireAnimation = new vxAnimationSprite2D(ExplosiveItemBase.FireAnimationSprite, 5, 1, 5, new Vector2(0, (-base.Texture.Height/2) + 5), 0.15F, false);
            FireAnimation.Alpha = 0.65F;

            this.ItemMaterialType = ItemMaterialType.Wood;
        }

        void Crate_Wooden_MaxTemperatureReached(object sender, EventArgs e)
        {
            // Once the limit has been reached, the temperature is pushed to double the maximum.
            this.Temperature = this.MaxTemperature * 2;
            base.PlayAnimation(FireAnimation);

        }

        void Crate_Wooden_ItemBroken(object sender, EventArgs e)
        {

            // As a sensor, the hidden plank no longer blocks other bodies. StartSimulation clears
            // this flag again.
            this.PhysicsBody.IsSensor = true;
            this.DoDraw = false;
            // Pieces 1, 2 and 3 are created at the plank's centre. Their references are not kept
            // here.
            new Cnstrctn_Wdnpltfrm_Pc(this.Engine, this.PhysicsSimulation, this.Position, 1);
            new Cnstrctn_Wdnpltfrm_Pc(this.Engine, this.PhysicsSimulation, this.Position, 2);
            new Cnstrctn_Wdnpltfrm_Pc(this.Engine, this.PhysicsSimulation, this.Position, 3);

            this.PlaySound(this, Ball_Boulder.SndFx1, 1f);
            this.PlaySound(this, Ball_BowlingBall.SndFx1, 0.5f);

            // Other items may have been resting on the plank, so they are woken to react to its
            // removal.
            WakeUpAllItems();
        }

        public override void StartSimulation()
        {
            // Clearing the sensor flag here brings a plank back to solid if it broke during the
            // previous run.
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = false;
            this.PhysicsBody.IsSensor = false;
            base.StartSimulation();
        }
        public override void StopSimulation()
        {
            // Going back to static with fixed rotation holds the plank in place while the level is
            // edited.
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.FixedRotation = true;
            this.PhysicsBody.IsSensor = false;
            base.StopSimulation();
        }

    }
}
