/*
 * Implements a pulley joint that links the wheels of two items with an angle joint, so the wheels
 * turn together, and draws a belt between them. JointCriteriaCallback accepts a body for linking
 * only if it belongs to an item that has a Wheel. CreateJoint then builds the angle joint between
 * the two wheel bodies and adds it to the scene's physics. Update keeps both wheel centres current
 * and places the joint's own body at their midpoint. The joint is enabled only while the
 * simulation runs. PrepForSave records the names of the two linked items.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.Time;
using Weldebex.Lib.Vrtc.Input;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Utilities;
using Color = Microsoft.Xna.Framework.Color;
using DistanceJoint = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.DistanceJoint;
using Joint = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.Joint;

namespace Weldebex.App.CartoonPhysics
{
    public class Joints_Pulley : JointBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        private Misc_PulleyWheel Wheel1;
        private Misc_PulleyWheel Wheel2;

        private Vector2 WheelPos1;
        private Vector2 WheelPos2;

        /// <summary>
        /// Views the base Joint as an AngleJoint. The getter casts, so Joint must hold an
        /// AngleJoint, or be null, whenever this property is read.
        /// </summary>
        private Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.AngleJoint AngleJoint
        {
            get { return (Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.AngleJoint) this.Joint; }
            set { this.Joint = value; }
        }

        public Joints_Pulley(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position, Textures.Diagram, null)
        {
            ItemType = ItemTypes.Joints_Pulley;
            FirstMessage = "Select an item with a Gear!";
        }

        /// <summary>
        /// Needs both bodies already chosen and both to carry a Wheel; GetWheelEntity does no
        /// checks of its own.
        /// </summary>
        public override void CreateJoint()
        {
            Wheel1 = GetWheelEntity(body1);
            Wheel2 = GetWheelEntity(body2);

            AngleJoint = new Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints.AngleJoint(Wheel1.PhysicsBody, 
                Wheel2.PhysicsBody);

            Engine.Current2DSceneBase.PhysicsSimulation.AddJoint(AngleJoint);
        }


        /// <summary>
        /// Returns false for a null body, for UserData that is not an ItemBase (this check also
        /// rejects null UserData), and for an item without a Wheel.
        /// </summary>
        private bool HasWheelObject(Body l_body)
        {
            //do we have a body??
            if (l_body != null)
            {
                //do we have a vxEntity2D??
                if (l_body.UserData is ItemBase)
                {
                    if (((ItemBase)l_body.UserData).Wheel != null)
                    {
                        //we have a pulley entity that_item can use!
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private Misc_PulleyWheel GetWheelEntity(Body l_body)
        {
                return ((ItemBase) l_body.UserData).Wheel;
        }

        public override bool JointCriteriaCallback(int PhysicsBodyIndex)
        {
            // The index is ignored; the body being dragged in the current level is what decides
            // whether it can be linked.
            return HasWheelObject(CurrentLevel.body_moved);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (body1 != null && body2 != null)
            {
                // Item Position is in pixels and is converted first, while WheelPosition is added
                // in simulation units. For example, wheels at (2, 0) and (6, 4) put the joint body
                // at (4, 2).
                WheelPos1 =  ConvertUnits.ToSimUnits(Item1.Position) + Item1.WheelPosition;
                WheelPos2 =  ConvertUnits.ToSimUnits(Item2.Position) + Item2.WheelPosition;
                PhysicsBody.Position = Vector2.Add(WheelPos1, WheelPos2)/2;

            }
        }

        public override void DisposeEntity()
        {
            base.DisposeEntity();
        }

        #region File and Data Management

        public override void PrepForSave()
        {
            if (body1 != null && body2 != null)
            {
                // Saves the linked items by name in the two user data fields before the base save
                // runs. If either body is missing, nothing is written.
                UserDefinedData01 = ((ItemBase) body1.UserData).Name;
                UserDefinedData02 = ((ItemBase) body2.UserData).Name;
            }
            base.PrepForSave();
        }

        #endregion

        public override void StartSimulation()
        {
            base.StartSimulation();
            AngleJoint.Enabled = true;
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
            AngleJoint.Enabled = false;
        }

        public override void DrawShadows()
        {
        }

        public override void Draw()
        {
            if (body2 != null && body1 != null)
            {
                Engine.LineBatch.Begin(Engine.Current2DSceneBase.Camera.SimProjection, Engine.Current2DSceneBase.Camera.SimView);

                // Gets the full angle of Direction from its arcsine, using the mirrored angle pi
                // minus a when X is negative. The result is passed to sine and cosine below, so
                // the radius offset stays perpendicular to Direction.
                var angle = (float)Math.Asin(Direction.Y / Direction.Length());

                if (Direction.X < 0)
                {
                    angle = MathHelper.Pi - angle;
                }

                // The belt is offset from the wheel centres by the wheel texture's height divided
                // by 2.8, in pixels, and then converted to simulation units.
                var radius = Wheel1.Texture.Height / 2.8f;

                // For angle a, the offset is (-r sin a, r cos a), which is perpendicular to (cos
                // a, sin a). For example, Direction (1, 0) gives a = 0 and offset (0, r), so the
                // two belt lines run one radius above and one radius below the wheel centres.
                var offset = Vector2.UnitY * radius * (float)Math.Cos(angle) + Vector2.UnitX * radius * (float)Math.Sin(-angle);
                offset = ConvertUnits.ToSimUnits(offset);

                var v1 = WheelPos1;
                var v2 = WheelPos2;

                if (CurrentLevel.SimulationStatus == SimulationStatus.Stopped)
                {
                    JointColor = Color.DarkBlue;
                }
                else
                {
                    var Dir = Direction;
                    Dir.Normalize();

                    // While running, a lighter guide line is drawn through both wheel centres.
                    // Using the unit vector of Direction, v1 moves back by 1.5 units and v2 moves
                    // forward by 1.5 units.
                    var EndPush = Dir * 1.5f;

                    Engine.LineBatch.DrawLine(v1 - EndPush, v2 + EndPush, GameColours.LightConstructionLine * 1.25f);
                    JointColor = GameColours.StrongConstructionLine * 1.2f;
                }

                Engine.LineBatch.DrawLine(v1 + offset, v2 + offset, JointColor);

                Engine.LineBatch.DrawLine(v1 - offset, v2 - offset, JointColor);
                Engine.LineBatch.End();
            }
            base.Draw();
        }
    }
}
