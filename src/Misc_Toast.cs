/*
 * A toast item: a narrow dynamic body, 8 by 32 display units, that is pushed upward during its
 * first three updates and then allowed to rotate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType;

namespace Weldebex.App.CartoonPhysics
{
    public class Misc_Toast : ItemBase
    {
        public static Texture2D Textures_Main;

        /// <summary>
        /// Counts the updates that have applied force; it stops at limit, so a limit of 3 means
        /// three pushes.
        /// </summary>
        int applyforce = 0;
        int limit = 3;

        public Misc_Toast(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(8), ConvertUnits.ToSimUnits(32), 1,
                                                      ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.Restitution = 0f;
            PhysicsBody.FixedRotation = true;
            // Links the body back to this item.
            PhysicsBody.UserData = this;
            
            Texture = Textures_Main;
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (applyforce < limit)
            {
                applyforce++;
                // Negative Y pushes upward on screen; with the default limit, the force of 100 is
                // applied on three consecutive updates.
                PhysicsBody.ApplyForce(Vector2.UnitY*-100);
            }
            else if (applyforce == limit)
            {
                // The counter stays equal to limit afterwards, so rotation is unlocked again on
                // every later update.
                PhysicsBody.FixedRotation = false;
            }
        }
    }
}
