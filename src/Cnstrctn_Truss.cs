/*
 * Builds a truss construction piece: a 16 by 128 pixel rectangle with a connector item pinned at
 * each end by a revolute joint, so other parts can hinge onto it. The constructor creates the
 * body, both connectors and both joints, and adds the joints to the world. Like the other
 * construction pieces, the body stays static with fixed rotation while editing. StartSimulation
 * makes it dynamic and free to rotate, and StopSimulation restores the frozen state before calling
 * the base class.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Joint = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.Joint;
using RevoluteJoint = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.RevoluteJoint;
using DistanceJoint = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.DistanceJoint;

#endregion

namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_Truss : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        /// <summary>
        /// Connector items at the top and bottom ends, created in the constructor with this truss
        /// passed in as their owner.
        /// </summary>
        private Joint_Cnctr topcnctr;
        private Joint_Cnctr btmcnctr;

        public Cnstrctn_Truss(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Cnstrctn_Truss;
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(16),
                                                      ConvertUnits.ToSimUnits(128), 1.0f,
                                                      ConvertUnits.ToSimUnits(Position));

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width/2.0f, Texture.Height/2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2.0f, Texture_Dia.Height/2.0f);

            // The offset of 64 pixels is half the 128-pixel height, so each connector is centred
            // exactly on one end of the rectangle. For example, a truss at (200, 300) gets
            // connectors at (200, 236) and (200, 364).
            topcnctr = new Joint_Cnctr(Engine, world, position + new Vector2(0, -64), this);
            btmcnctr = new Joint_Cnctr(Engine, world, position + new Vector2(0, 64), this);

            // The final false means both anchors are local to their bodies. The anchor sits at (0,
            // -64) pixels on the truss, converted to simulation units, and at the connector's own
            // centre, so the connector can rotate about the truss's top end.
            var joint1 = new RevoluteJoint(PhysicsBody, topcnctr.PhysicsBody, 
                ConvertUnits.ToSimUnits(new Vector2(0, -64)), Vector2.Zero, false);

            var joint2 = new RevoluteJoint(PhysicsBody, btmcnctr.PhysicsBody, 
                ConvertUnits.ToSimUnits(new Vector2(0, 64)), Vector2.Zero, false);

            // The joints only act on the bodies once they are added to the world.
            world.AddJoint(joint1);
            world.AddJoint(joint2);

        }

        public override void StartSimulation()
        {
            // Unlocking rotation lets the truss swing about its connectors once the simulation
            // runs.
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
