/*
 * Defines an electrical cable joint that links two items. Creating the joint records each item,
 * and the joint itself, in both items' ConnectedElectricalItems lists, turns both items off, and
 * adds a rope joint to the scene's physics world. Disposing the joint undoes those list entries
 * and removes the rope. The cable is drawn with a textured line whose colour depends on whether
 * the joint is on.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Mathematics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;

namespace Weldebex.App.CartoonPhysics
{
    public class Joints_ElectCnctn : JointBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        /// <summary>
        /// Shared by every cable; assigned to LineTexture in the constructor, so it must be set
        /// before any cable is created.
        /// </summary>
        public static Texture2D CableTexture;
        private RopeJoint RopeJoint { get { return (RopeJoint)Joint; } set { Joint = value; } }

        /// <summary>
        /// Uses the diagram texture from the shared pack and passes null for the base's second
        /// texture argument.
        /// </summary>
        public Joints_ElectCnctn(vxEngine Engine, World world, Vector2 position) : base(Engine, 
            world, position, Textures.Diagram, null) 
        {
            JointType = JointType.Electrical;
            ItemType = ItemTypes.Joints_ElectCnctn;

            FirstMessage = "First, Select a power source!";

            UseLineBatch = false;
            LineTexture = CableTexture;
            LineThickness = 6;
        }

        public override void CreateJoint()
        {
            // Links are made in both directions, so either item can reach the other.
            Item1.ConnectedElectricalItems.Add(Item2);
            Item2.ConnectedElectricalItems.Add(Item1);

            Item1.TurnOff();
            Item2.TurnOff();

            // The joint itself is also registered on both items, alongside the item-to-item links.
            Item1.ConnectedElectricalItems.Add(this);
            Item2.ConnectedElectricalItems.Add(this);

            World world = Engine.Current2DSceneBase.PhysicsSimulation;

            Vector2 siffSize = Vector2.Subtract(body1.Position, body2.Position);
            // Truncated to an int, so a gap of 3.7 simulation units gives 3.
            int length = (int)siffSize.Length();

            siffSize.Normalize();
            siffSize = -siffSize;

            RopeJoint = new RopeJoint(body1, body2, Vector2.Zero, Vector2.Zero, false);
            // Lets the rope stretch to twice the starting gap, plus a small margin. For example, a
            // length of 3 gives a maximum length of 6.01.
            RopeJoint.MaxLength = (length * 2) + 0.01f;

            world.AddJoint(RopeJoint);
        }

        public override void DisposeEntity()
        {
            // The '?.' calls allow either item to be missing at disposal time.
            Engine.Current2DSceneBase.PhysicsSimulation.RemoveJoint(RopeJoint);
            Item1?.ConnectedElectricalItems.Remove(Item2);
            Item2?.ConnectedElectricalItems.Remove(Item1);
            Item1?.ConnectedElectricalItems.Remove(this);
            Item2?.ConnectedElectricalItems.Remove(this);
            base.DisposeEntity();
        }

        public override void DrawShadows()
        {
            // Sets the colour before the base draws, so the cable appears blue while powered and
            // dark grey otherwise.
            if (IsOn)
            {
                JointColor = Color.DeepSkyBlue * 0.75f;
            }
            else
            {
                JointColor = Color.DarkSlateGray;
            }
            base.DrawShadows();
        }
    }
}
