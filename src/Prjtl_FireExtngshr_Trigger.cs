/*
 * Invisible circular sensor that sets IsTriggered when touched by a qualifying body: any item
 * other than a fire extinguisher that is not broken, or any static body that has no item. Nothing
 * in this class clears the flag. The body switches between static and dynamic with the simulation
 * but stays a sensor, and it is never drawn.
 */
using Weldebex.Lib.Vrtc.Core;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Core.Interfaces;
using Weldebex.Lib.Vrtc.Physics.Farseer;

namespace Weldebex.App.CartoonPhysics
{
    public class Prjtl_FireExtngshr_Trigger : ItemBase
    {
        public bool IsTriggered;
        public Prjtl_FireExtngshr_Trigger(vxEngine Engine, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.World world, Vector2 position)
            : base(Engine, null, world, position, true)
        {
            ItemType = ItemTypes.Prjtl_FireExtngshr_Trigger;

            // The radius 0.25 is given directly in simulation units, not converted from pixels.
            PhysicsBody = BodyFactory.CreateCircle(
                            world,
                            0.25f,
                            1f,
                            ConvertUnits.ToSimUnits(Position));
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0.25F;
            PhysicsBody.FixedRotation = true;
            // The handler always returns true, and it only ever sets the flag, never clears it.
            PhysicsBody.OnCollision += (fixtureA, fixtureB, contact) =>
                {
                    ItemBase o = GetItem(fixtureB.Body);
                    if (o != null)
                    {
                        if (o.ItemType != ItemTypes.Prjtl_FireExtngshr && o.ItemStatus != ItemStatus.Broken)
                        {
                            IsTriggered = true;
                        }
                    }
                    else
                    {
                        // Among bodies with no item, only static ones count, so a loose dynamic
                        // body does not trigger it.
                        if (fixtureB.Body.IsStatic)
                            IsTriggered = true;
                    }
                    return true;
                };
            // Ignoring gravity keeps the sensor from falling while dynamic; the owner sets its
            // position each frame.
            PhysicsBody.IgnoreGravity = true;
            // Textures are built from the shape for the base class, but DoDraw is false and Draw
            // is empty.
            Texture = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, Weldebex.Lib.Vrtc.Graphics.MaterialType.Static,Color.Gray, 1);
            Texture_Dia = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, Weldebex.Lib.Vrtc.Graphics.MaterialType.Static, Color.SkyBlue, 1);
            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            Origin_Dia = Origin;
            DoDraw = false;
        }

        public override void StartSimulation()
        {
            DoDraw = false;
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            DoDraw = false;
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }

        /// <summary>
        /// Both draw overrides are empty, so the sensor casts no shadow and shows nothing.
        /// </summary>
        public override void DrawShadows()
        {
        }

        public override void Draw()
        {
        }
    }
}
