/*
 * Provides the shared logic for joints that link two physics bodies. A joint is either built
 * directly from two bodies or restored from saved data. On restore, InitisaiseItem looks the
 * bodies up by name, then by ID, then by matching names against the ID fields, and PrepForSave
 * writes both names and IDs back. While the bodies are unset, HandleInputJointCreation has the
 * user click or tap a first and then a second item before calling the overridable CreateJoint.
 * Update keeps the sensor body at the midpoint and marks the joint failed when either item breaks.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Weldebex.App.CartoonPhysics.Serialization;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Utilities;
using BodyType = Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.BodyType;

namespace Weldebex.App.CartoonPhysics
{
    public class JointBase : ItemBase
    {
        /// <summary>
        /// The two connected bodies; Item1, Item2 and PrepForSave cast their UserData to ItemBase.
        /// </summary>
        public Body body1;
        public Body body2;
        public Color JointColor = Color.Black;
        public int CanGetForce;
        /// <summary>
        /// Vector from body1 to body2 in display units; Update recomputes it, and drawing uses it
        /// for the line's length and angle.
        /// </summary>
        public Vector2 Direction = Vector2.UnitX;
        public string ErrorMessage = "Oops, that didn't work. Try again!\nSelect the first Item!";
        public string FirstMessage = "Select the first Item to\nconnect to!";
        public JointType JointType;
        public bool UseLineBatch = true;
        /// <summary>
        /// Force divided by Strength sets how far the line colour moves from JointColor towards
        /// red; for example, Force 5 with Strength 10 gives halfway.
        /// </summary>
        public float Force;
        public int Strength = 10;
        public string SecondMessage = "Now select the second Item\nyou want to connect to!";
        public Texture2D LineTexture;
        /// <summary>
        /// Height in pixels of the drawn strip, and the size of the texture region sampled for it.
        /// </summary>
        public int LineThickness = 2;

        private Joint _joint;

        private bool _isJointFailed;

        /// <summary>
        /// Set when CreateJoint throws during interactive creation, so the prompt switches to
        /// ErrorMessage.
        /// </summary>
        private bool JointCreationFailed;

        /// <summary>
        /// Length in simulation units of the line drawn after failure; it is converted to pixels
        /// when drawn.
        /// </summary>
        public float BrokenDistance;

        public Joint Joint
        {
            get { return _joint; }
            set { _joint = value; }
        }

        public bool IsJointFailed
        {
            get { return _isJointFailed; }
            // Also disables or re-enables the physics joint when one exists, so both a failure and
            // the reset in StopSimulation take effect in the world.
            set
            {
                _isJointFailed = value;
                if (_joint != null)
                    _joint.Enabled = !value;
            }
        }

        /// <summary>
        /// Frame counter for the falling animation of a failed line; StopSimulation sets it back to
        /// zero.
        /// </summary>
        public float FallOffsetWhenBroken;

        public ItemBase Item1
        {
            get
            {
                // Returns null until the body is chosen; the cast throws if UserData holds
                // something other than an ItemBase.
                if (body1 != null)
                    return (ItemBase) body1.UserData;
                else
                    return null;
            }
        }

        public ItemBase Item2
        {
            get
            {
                if (body2 != null)
                    return (ItemBase) body2.UserData;
                else
                    return null;
            }
        }

        public JointBase(vxEngine Engine, World world, Vector2 position, Texture2D DiaTxtr, Texture2D ConnectionTxtr)
            : base(Engine, world, position)
        {
            Texture_Dia = DiaTxtr;

            // Both origins are centred on the diagram texture.
            Origin = new Vector2(Texture_Dia.Width/2f, Texture_Dia.Height/2f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2f, Texture_Dia.Height/2f);

            if (ConnectionTxtr == null)
                LineTexture = Engine.InternalAssets.Textures.Blank;
            else
                LineTexture = ConnectionTxtr;

            // A small static sensor circle gives the joint a position without taking part in
            // collisions; Update moves it to the midpoint between the bodies.
            PhysicsBody = BodyFactory.CreateCircle(world, 1, 1, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = .25f;
            PhysicsBody.FixedRotation = true;
        }

        public JointBase(vxEngine Engine, World world, Vector2 position, Texture2D DiaTxtr, Texture2D ConnectionTxtr,
                         Body body1, Body body2)
            : this(Engine, world, position, DiaTxtr, ConnectionTxtr)
        {
            this.body1 = body1;
            this.body2 = body2;

            // Both bodies are already set when CreateJoint runs, and CreateJoint runs before
            // StartSimulation.
            CreateJoint();

            StartSimulation();
        }

        /// <summary>
        /// Does nothing in this class; it is called only once both bodies are set.
        /// </summary>
        public virtual void CreateJoint()
        {
        }

        public override void InitisaiseItem(ItemStruct itemStruct)
        {
            // The first pass matches item names against the first two saved fields; a later match
            // in the list overwrites an earlier one.
            foreach (ItemBase item in CurrentLevel.List_ItemBase)
            {
                if (item.Name == itemStruct.UserDefinedData01)
                    body1 = item.PhysicsBody;

                if (item.Name == itemStruct.UserDefinedData02)
                    body2 = item.PhysicsBody;
            }

            // The second pass runs only if a body is still missing and matches IDs against the ID
            // fields; it can replace a body already found by name.
            if (body1 == null || body2 == null)
            {
                vxConsole.WriteLine("Second Check...");
                foreach (ItemBase item in CurrentLevel.List_ItemBase)
                {
                    if (item.ID == itemStruct.UserDefinedData04)
                        body1 = item.PhysicsBody;

                    if (item.ID == itemStruct.UserDefinedData05)
                        body2 = item.PhysicsBody;
                }
            }

            // The third pass compares item names with the ID fields.
            if (body1 == null || body2 == null)
            {
                vxConsole.WriteLine("Third Check...");
                foreach (ItemBase item in CurrentLevel.List_ItemBase)
                {
                    if (item.Name == itemStruct.UserDefinedData04)
                        body1 = item.PhysicsBody;

                    if (item.Name == itemStruct.UserDefinedData05)
                        body2 = item.PhysicsBody;
                }
            }


            // If either body is still unresolved, no joint is built.
            if (body1 != null && body2 != null)
                CreateJoint();

            base.InitisaiseItem(itemStruct);
        }

        public override void PrepForSave()
        {
            // Names go into the first two fields and IDs into the fourth and fifth, matching the
            // lookup passes in InitisaiseItem.
            if (body1 != null && body2 != null)
            {
                UserDefinedData01 = ((ItemBase) body1.UserData).Name;
                UserDefinedData02 = ((ItemBase) body2.UserData).Name;

                UserDefinedData04 = ((ItemBase) body1.UserData).ID;
                UserDefinedData05 = ((ItemBase) body2.UserData).ID;
            }

            base.PrepForSave();
        }

        /// <summary>
        /// Called with 1 or 2 before each body is taken; returning false leaves that body unset. It
        /// always returns true here.
        /// </summary>
        public virtual bool JointCriteriaCallback(int PhysicsBodyIndex)
        {
            return true;
        }

        public virtual void HandleInputJointCreation()
        {
            // The prompt is shown only while neither body is chosen; after a failed attempt it
            // shows ErrorMessage instead.
            if (body1 == null && body2 == null)
                if (!JointCreationFailed)
                {
                    CurrentLevel.MessageToUserText = FirstMessage;
                }
                else
                {
                    CurrentLevel.MessageToUserText = ErrorMessage;
                }

            // A new left click, or a first touch in Pressed state, selects
            // CurrentLevel.body_moved.
            if (Engine.InputManager.IsNewMouseButtonPress(MouseButtons.LeftButton) ||
                (Engine.InputManager.TouchCollection.Count > 0 &&
                 Engine.InputManager.TouchCollection[0].State == TouchLocationState.Pressed))
                if (body1 == null)
                {
                    if (JointCriteriaCallback(1))
                    {
                        body1 = CurrentLevel.body_moved;
                        CurrentLevel.MessageToUserText = SecondMessage;
                    }
                }
                else if (body2 == null && body1 != CurrentLevel.body_moved && body1 != null)
                {
                    if (JointCriteriaCallback(2))
                    {
                        body2 = CurrentLevel.body_moved;
                        CurrentLevel.MessageToUserText = "";
                    }

                    try
                    {
                        CreateJoint();
                    }
                    catch (Exception e)
                    {
                        vxConsole.WriteError(e);
                        body1 = null;
                        body2 = null;

                        JointCreationFailed = true;
                        CurrentLevel.MessageToUserText = "";
                    }
                }
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
            // The IsJointFailed setter also re-enables the joint here.
            IsJointFailed = false;
            FallOffsetWhenBroken = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Once both bodies are set this call changes nothing, since each of its branches needs
            // a null body.
            HandleInputJointCreation();

            if (body1 != null && body2 != null)
            {
                // The midpoint is in simulation units; for example, bodies at (0,0) and (4,2) put
                // the sensor at (2,1).
                PhysicsBody.Position = (body1.Position + body2.Position)/2;
                Direction = ConvertUnits.ToDisplayUnits(body2.Position - body1.Position);

                if (Item1 != null && Item2 != null)
                {
                    // Failure is one-way within a run; only StopSimulation clears it.
                    if (Item1.HasBroken || Item2.HasBroken)
                        IsJointFailed = true;
                }
            }
        }

        public override void DrawShadows()
        {
            base.DrawShadows();

            if (body2 != null && body1 != null)
            {
                // The line batch draws a plain line in simulation space with the camera's sim
                // matrices; the sprite path below draws a textured, shadowed and tinted strip
                // instead.
                if (UseLineBatch)
                {
                    Engine.LineBatch.Begin(Engine.Current2DSceneBase.Camera.SimProjection,
                                           Engine.Current2DSceneBase.Camera.SimView);
                    Engine.LineBatch.DrawLine(body1.Position, body2.Position, JointColor);
                    Engine.LineBatch.End();
                }
                else
                {
                    float Length = Direction.Length();

                    Vector2 body1_disp = ConvertUnits.ToDisplayUnits(body1.Position);
                    ConvertUnits.ToDisplayUnits(body2.Position);

                    var rect = new Rectangle((int) body1_disp.X, (int) body1_disp.Y, (int) Length, LineThickness);

                    if (IsJointFailed)
                    {
                        FallOffsetWhenBroken++;
                        float time = 0.0835f;
                        // Operators evaluate left to right, giving 9.81 × (n·t)²; for example, n =
                        // 10 gives 9.81 × 0.835² ≈ 6.84, so the line drops 6 pixels.
                        float acc = 9.81f*(FallOffsetWhenBroken*time)/1f*(FallOffsetWhenBroken*time);
                        rect.Y += (int) acc;
                        rect.Width = (int) ConvertUnits.ToDisplayUnits(BrokenDistance);
                    }


                    Color lerpedColor = Color.Lerp(JointColor, Color.Red, Force/Strength);


                    // Asin yields an angle in [-π/2, π/2], and mirroring it for negative X covers
                    // the left half; for example, Direction (-1, 0) gives 0, then π.
                    var Angle = (float) Math.Asin(Direction.Y/Direction.Length());
                    if (Direction.X < 0)
                        Angle = MathHelper.Pi - Angle;

                    if (LineTexture == null)
                        LineTexture = Engine.InternalAssets.Textures.Blank;


                    // The shadow is drawn 5 pixels down and right at half-black, then the
                    // rectangle moves back for the coloured strip.
                    rect.Location += new Point(5);
                    Engine.SpriteBatch.Draw(LineTexture, rect, new Rectangle(0, 0, LineThickness, LineThickness),
                                            Color.Black*.5f*Alpha, Angle, new Vector2(0, LineThickness/2), SpriteEffects.None, 0);

                    rect.Location -= new Point(5);
                    Engine.SpriteBatch.Draw(LineTexture, rect, new Rectangle(0, 0, LineThickness, LineThickness), lerpedColor*Alpha, Angle,
                                            new Vector2(0, LineThickness/2), SpriteEffects.None, 0);
                }
            }

            // The item itself is drawn after the line.
            base.Draw();
        }
    }
}
