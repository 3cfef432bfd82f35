/*
 * Spear projectile fired by a spear gun. A thin 72x4 px dynamic body is pushed along its rotation
 * for its first few updates, then allowed to rotate, and sticks to the first qualifying thing it
 * hits. Hitting an item other than the gun, spikes or a wormhole welds the spear to that body and
 * adds a rope between the spear and the gun. Hitting a body with no item just makes the spear
 * static. DisposeEntity removes the weld and the rope if they were made.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Entities.Particles;
using Weldebex.Lib.Vrtc.Core.Objects;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Microsoft.Xna.Framework.Audio;


namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_Spear : ItemParticle
    {
        public static Texture2D Textures_Main;
        Prjtl_SpearGun SpearGun;
        /// <summary>
        /// Once set, later collisions are ignored, so a spear makes at most one weld and one rope.
        /// </summary>
        bool IsStuck;
        WeldJoint WeldJoint;
        Joints_Rope rope;
        public Prjtl_Spear(Prjtl_SpearGun SpearGun, vxEngine Engine, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.World world, Vector2 position)
            : base(Engine, null, world, position)
        {
            this.SpearGun = SpearGun;
            
            PhysicsBody = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory.CreateRectangle(
                            world,
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(72),
                            Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(4),
                            3, Weldebex.Lib.Vrtc.Physics.Farseer.ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.Restitution = 0F;
            PhysicsBody.FixedRotation = true;

            PhysicsBody.OnCollision += new Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.OnCollisionEventHandler(PhysicsBody_OnCollision);

            Texture = Textures_Main;
            ParticleLayer = vxEnumParticleLayer.Foreground;
            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            // The spear copies the gun's sprite flip so it faces the same way.
            SpriteEffect = SpearGun.SpriteEffect;
        }

        bool PhysicsBody_OnCollision(Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Fixture fixtureA, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            if (!IsStuck)
            {
                ItemBase objA = ItemBase.GetItem(fixtureB.Body);
                if (objA != null)
                {
                    switch (objA.ItemType)
                    {
                        // These cases break without sticking, so the spear passes them and keeps
                        // flying.
                        case ItemTypes.Prjtl_SpearGun:
                            break;
                        case ItemTypes.MysticalObjects_Spike1:
                        case ItemTypes.MysticalObjects_Spike2:
                        case ItemTypes.MysticalObjects_Spike3:
                        case ItemTypes.MysticalObjects_Spike4:
                        case ItemTypes.MysticalObjects_Spike5:
                        case ItemTypes.Joints_WrmHle:
                            break;
                        default:
                            IsStuck = true;
                            // The weld is built from the hit body's origin and the offset between
                            // the two bodies' positions.
                            WeldJoint = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.JointFactory.CreateWeldJoint(PhysicsSimulation, fixtureB.Body, fixtureA.Body, Vector2.Zero, fixtureB.Body.Position - fixtureA.Body.Position, false);
                            // A rope of length 3.5 links the gun's body to the spear.
                            rope = new Joints_Rope(Engine, PhysicsSimulation, Position, SpearGun.PhysicsBody, PhysicsBody, 3.5f);
                            PlaySound(this, Weldebex.App.CartoonPhysics.Env_LnchPd.SndFx3);
                            break;
                    }
                }
                else
                {
                    IsStuck = true;
                    PhysicsBody.IsStatic = true;
                }
            }
            return true;
        }
        int applyforce;
        int limit = 3;
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // For the first 3 updates, a force of 600 along the rotation is applied, times the
            // gun's FlipFactor; a FlipFactor of -1 pushes the other way.
            if (applyforce < limit)
            {
                applyforce++;
                PhysicsBody.ApplyForce(GetRotatedVector(Rotation) * 200 * 3 * SpearGun.FlipFactor);
            }
            else
            {
                // applyforce stays at the limit, so this branch runs on every later update.
                if (applyforce == limit)
                {
                    PhysicsBody.FixedRotation = false;
                }
            }
        }

        public override void DisposeEntity()
        {
            IsAlive = false;
            base.DisposeEntity();
            // WeldJoint and rope are created in the same branch, so a non-null weld means a rope
            // exists to dispose.
            if (WeldJoint != null)
            {
                PhysicsSimulation.RemoveJoint(WeldJoint);
                rope.DisposeEntity();
            }
        }
    }
}
