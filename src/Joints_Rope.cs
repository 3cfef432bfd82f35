/*
 * A rope joint that caps the distance between two bodies at a maximum length. The constructor that
 * takes bodies adds an extension to the length of the joint the base class holds. The first
 * StartSimulation sets that length to the bodies' current distance, and every start copies it into
 * BrokenDistance. CreateJoint anchors the rope at both body origins and adds it to the scene's
 * physics world. PrepForSave records the length in UserDefinedData03, and DisposeEntity removes
 * the joint before the base cleanup.
 */
namespace Weldebex.App.CartoonPhysics
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    using Weldebex.Lib.Vrtc.Core;
    using Weldebex.Lib.Vrtc.Core.Entities;
    using Weldebex.Lib.Vrtc.Graphics;
    using Weldebex.Lib.Vrtc.Graphics.Animation;
    using Weldebex.Lib.Vrtc.Physics.Farseer;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

    public class Joints_Rope : JointBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        #region Constructors and Destructors

        /// <summary>
        /// Reads and writes the base class's Joint, cast to a rope joint.
        /// </summary>
        private RopeJoint RopeJoint
        {
            get { return (RopeJoint)this.Joint; }
            set { this.Joint = value; }
        }

        /// <summary>
        /// True until the first simulation start. After that, MaxLength keeps its value across
        /// stops and restarts.
        /// </summary>
        private bool FirstSet = true;

        public Joints_Rope(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position, Textures.Diagram, null)
        {
            Init();
        }

        public Joints_Rope(
            vxEngine Engine, World world, Vector2 position, Body body1, Body body2, float Extention)
            : base(Engine, world, position, Textures.Diagram, null, body1, body2)
        {
            this.RopeJoint.MaxLength += Extention;
            Init();
        }

        public void Init()
        {
            this.JointType = JointType.Rope;
            this.ItemType = ItemTypes.Joints_Rope;
            this.JointColor = Color.RosyBrown;
            UseLineBatch = false;
        }

        #endregion

        #region Public Methods and Operators

        public override void StartSimulation()
        {
            base.StartSimulation();
            if (this.RopeJoint == null)
                return;
            if (FirstSet)
            {
                // Example: bodies at (0,0) and (3,4) give a maximum length of 5.
                this.RopeJoint.MaxLength = Vector2.Subtract(body1.Position, body2.Position).Length();
            }
            this.BrokenDistance = this.RopeJoint.MaxLength;
            FirstSet = false;
        }

        public override void CreateJoint()
        {
            World world = this.Engine.Current2DSceneBase.PhysicsSimulation;
               this.RopeJoint = new RopeJoint(this.body1, this.body2, Vector2.Zero, Vector2.Zero, false);
               world.AddJoint(this.RopeJoint);
        }

        public override void DisposeEntity()
        {
               this.PhysicsSimulation.RemoveJoint(this.RopeJoint);
            base.DisposeEntity();
        }

        public override void PrepForSave()
        {
            base.PrepForSave();
            if (this.RopeJoint != null)
                UserDefinedData03 = this.RopeJoint.MaxLength + "";

        }

        #endregion
    }
}
