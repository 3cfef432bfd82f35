/*
 * A sloped wooden platform that can burn and break. It uses the same four-point polygon and
 * mirror-on-flip rebuild as the steel slope. Reaching maximum temperature doubles the temperature
 * and starts a fire animation. Breaking hides the platform, turns it into a dynamic sensor and
 * spawns three pieces. During updates, three more pieces spawn as Alpha_Alt rises past 0.5, 0.75
 * and 0.85. StopSimulation makes the body static and solid again and re-arms the three drops.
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
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;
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
    #region Cnstrctn_Wdnpltfrm_45
    public class Cnstrctn_Wdnpltfrm_45 : ItemBase
    {
        #region Static
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D CharredTexture;
        #endregion

        /// <summary>
        /// Fire sprite played when the platform reaches its maximum temperature.
        /// </summary>
        vxAnimationSprite2D FireAnimation;

        public Cnstrctn_Wdnpltfrm_45(vxEngine Engine, World world, Vector2 position) :
            base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            // Initialize
            #region Initialize
            ItemType = ItemTypes.Cnstrctn_Wdnpltfrm_45;
            // Wood material.
            ItemMaterialType = ItemMaterialType.Wood;

            // Same vertices as the steel slope: vertical sides 32 pixels tall, and edges dropping
            // 32 pixels across the 64-pixel width.
            Vertices shape = new Vertices(4);
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(-32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(-32, 32)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(32, -32)));

            PhysicsBody = BodyFactory.CreatePolygon(world, shape, 1);
            PhysicsBody.Position = ConvertUnits.ToSimUnits(position);
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Texture_Alt = CharredTexture;

            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            Origin_Alt = Origin;

            // Temperature and breakage events from the base drive burning and breaking.
            MaxTemperatureReached += new System.EventHandler<System.EventArgs>(Crate_Wooden_MaxTemperatureReached);
            ItemBroken += new System.EventHandler<System.EventArgs>(Crate_Wooden_ItemBroken);
            // Uses the shared fire sprite, placed 27 pixels above the item and drawn at 65% alpha.
            FireAnimation = new vxAnimationSprite2D(ExplosiveItemBase.FireAnimationSprite, 5, 1, 5, new Vector2(0, -27), 0.15f, false);
            FireAnimation.Alpha = 0.65f;
            #endregion
        }

        public override void FlipDirection()
        {
            base.FlipDirection();

            Vector2 BodyPosition = PhysicsBody.Position;
            float Direction = 1;

            // With Right, Direction is -1 and the constructor's shape is restored; otherwise the
            // shape is mirrored in x.
            if (ItemDirection == ItemDirection.Right)
            {
                Direction = -1;
                
            }

            // The old body is removed before the new one is created; the position was saved above.
            PhysicsSimulation.RemoveBody(PhysicsBody);

            Vertices shape = new Vertices(4);
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * 32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * 32, 32)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * -32, 0)));
            shape.Add(ConvertUnits.ToSimUnits(new Vector2(Direction * -32, -32)));

            PhysicsBody = BodyFactory.CreatePolygon(PhysicsSimulation, shape, 1);
            PhysicsBody.Position = BodyPosition;
            PhysicsBody.FixedRotation = true;
            // UserData is set so contact code can map the new body back to this item.
            PhysicsBody.UserData = this;

        }

        void Crate_Wooden_MaxTemperatureReached(object sender, System.EventArgs e)
        {
            // Doubling the limit keeps the temperature above the maximum once it has been reached.
            Temperature = MaxTemperature * 2;
            PlayAnimation(FireAnimation);
        }

        void Crate_Wooden_ItemBroken(object sender, System.EventArgs e)
        {
            // make the platform a sensor and hide it.
            // play particle animation
            this.PhysicsBody.IsSensor = true;
            // The platform stops drawing and no longer blocks anything; as a dynamic body it is
            // now subject to the simulation.
            this.DoDraw = false;
            PhysicsBody.BodyType = BodyType.Dynamic;

            // Three pieces with indices 1, 2 and 3 all spawn at the platform's current position.
            new Particles.Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 1);
            new Particles.Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 2);
            new Particles.Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 3);

            // Wakes other items, so bodies sleeping on the platform react to it being gone.
            WakeUpAllItems();

        }

        /// <summary>
        /// Each flag lets its piece spawn once per run; StopSimulation re-arms all three.
        /// </summary>
        bool FirstDrop = true, SecondDrop = true, ThirdDrop = true;

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Pieces 2, 3 and 1 spawn as Alpha_Alt passes 0.5, 0.75 and 0.85. If Alpha_Alt jumps
            // from 0.4 to 0.9 in one update, all three spawn in that update.
            if (Alpha_Alt > 0.5f && FirstDrop)
            {
                FirstDrop = false;
                new Particles.Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 2);
            }
            if (Alpha_Alt > 0.75f && SecondDrop)
            {
                SecondDrop = false;
                new Particles.Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 3);
            }
            if (Alpha_Alt > 0.85f && ThirdDrop)
            {
                ThirdDrop = false;
                new Particles.Cnstrctn_Wdnpltfrm_Pc(Engine, PhysicsSimulation, Position, 1);
            }
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
            // Restores a static, solid body after a run, including after breaking made it a
            // dynamic sensor.
            this.PhysicsBody.BodyType = BodyType.Static;
            FirstDrop = true;
            SecondDrop = true;
            ThirdDrop = true;
            PhysicsBody.IsSensor = false;
        }
    }
    #endregion
}
