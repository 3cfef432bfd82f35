/*
 * Wooden construction plank with a 16x64 px physics body. It stays static and unrotatable while
 * the level is edited, and becomes a dynamic, rotatable body between StartSimulation and
 * StopSimulation. When its maximum temperature is reached it doubles its temperature and plays a
 * fire animation. When it breaks it turns into a sensor, stops drawing, spawns three plank pieces,
 * plays two sounds and wakes the other items. Every plank shares one static texture pack.
 */
using System;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.App.CartoonPhysics.Particles;


namespace Weldebex.App.CartoonPhysics
{

    public class Cnstrctn_Plank_Wood64 : ItemBase
    {
        private vxAnimationSprite2D FireAnimation;

        public Cnstrctn_Plank_Wood64(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Cnstrctn_Plank_Wood64;

            //make smaller fixture
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(16), ConvertUnits.ToSimUnits(64), 1f, ConvertUnits.ToSimUnits(base.Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            // Centring the origins makes the item rotate and draw around the middle of the
            // texture.
            Origin = new Vector2(base.Texture.Width / 2f, base.Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            MaxTemperatureReached += Crate_Wooden_MaxTemperatureReached;
            ItemBroken += Crate_Wooden_ItemBroken;

            // The fire is offset to 5 px below the top edge of the plank's texture.
            FireAnimation =
                new vxAnimationSprite2D(ExplosiveItemBase.FireAnimationSprite, 5, 1, 5,
                    new Vector2(0, -Texture.Height / 2 + 5), 0.15f, false);
            FireAnimation.Alpha = 0.65f;

            ItemMaterialType = ItemMaterialType.Wood;
        }

        private void Crate_Wooden_MaxTemperatureReached(object sender, EventArgs e)
        {
            // Setting the temperature to double the maximum keeps the plank well above its
            // threshold once it has caught fire.
            Temperature = MaxTemperature * 2;
            PlayAnimation(FireAnimation);
        }

        //Make the hidden particles, and drop them out of the crate
        private void Crate_Wooden_ItemBroken(object sender, EventArgs e)
        {
            // Becoming a sensor keeps the body in the world but lets items pass through it, so the
            // broken plank no longer blocks anything.
            PhysicsBody.IsSensor = true;
            DoDraw = false;
            // The three pieces share the plank's position and differ only by the index 1, 2 or 3.
            new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, this.Position, 1);
            new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, this.Position, 2);
            new Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, this.Position, 3);

            base.PlaySound(this, Ball_Boulder.SndFx1, 2);
            base.PlaySound(this, Ball_BowlingBall.SndFx1, 0.5f);

            WakeUpAllItems();
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            PhysicsBody.IsSensor = false;
            base.StartSimulation();
        }
        /// <summary>
        /// Puts back the editing state that StartSimulation changed, including clearing the sensor
        /// flag a break may have set.
        /// </summary>
        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = false;
            base.StopSimulation();
        }
        public static CrtnTexturePack Textures = new CrtnTexturePack();

    }
}
