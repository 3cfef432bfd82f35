/*
 * Defines a wormhole link between a black hole item and a white hole item. The two bodies are
 * chosen either from saved names when the level loads or by two clicks in the editor. Once both
 * are known, CreateJoint makes the white hole's item a child of the black hole's item, points the
 * black hole's WormholeExit at the white hole and adds a rope joint that limits their separation.
 * Update shows selection prompts, keeps this item at the midpoint between the two bodies and
 * recovers from a failed link. PrepForSave stores the chosen item names, and DisposeEntity removes
 * the rope and clears the exit link.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.App.CartoonPhysics.Serialization;
using Weldebex.Lib.Vrtc.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Weldebex.Lib.Vrtc.Core.Input;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;

namespace Weldebex.App.CartoonPhysics
{
    public class Joints_WrmHle : ItemBase
    {

        /// <summary>
        /// body1 must be the black hole body and body2 the white hole body, because CreateJoint
        /// casts their UserData to those types.
        /// </summary>
        public Body body1, body2;

        Sci_BlckHl Entrance;
        Sci_WhtHl Exit;

        /// <summary>
        /// The rope joint is kept here so that DisposeEntity can remove it from the world.
        /// </summary>
        RopeJoint _rj;

        bool JointFailed = false;

        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public Joints_WrmHle(vxEngine Engine, World world, Vector2 position) : base(Engine, world, position)
        {
            this.ItemType = ItemTypes.Joints_WrmHle;

            // Only a diagram texture is set. The item itself is a static sensor circle with a
            // radius of 1 in simulation units.
            Texture_Dia = Textures.Diagram;

            Origin_Dia = new Vector2((float)Texture_Dia.Width / 2, (float)Texture_Dia.Height / 2);

            PhysicsBody = BodyFactory.CreateCircle(world, 1F, 1, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

        }


        public override void InitisaiseItem(ItemStruct itemStruct)
        {
            // Saved names are matched against every item in the level. If several items share a
            // name, the last match in the list is used.
            foreach (ItemBase ib in CurrentLevel.List_ItemBase)
            {
                if (ib.Name == itemStruct.UserDefinedData01)
                {
                    body1 = ib.PhysicsBody;
                }

                if (ib.Name == itemStruct.UserDefinedData02)
                {
                    body2 = ib.PhysicsBody;
                }
            }

            // The joint is only built when both names were found. Otherwise the bodies stay partly
            // or fully unset and can still be chosen by clicking.
            if (body1 != null && body2 != null)
            {
                CreateJoint();
            }


            base.InitisaiseItem(itemStruct);

        }

        public void CreateJoint()
        {
         
            // The white hole becomes a child of the black hole. The else branch only runs when the
            // first body is not a black hole.
            if (((ItemBase)body1.UserData).ItemType == ItemTypes.Sci_BlckHl)
            {
                ((ItemBase)body1.UserData).AddChildComponent(((ItemBase)body2.UserData));
            }
            else if (((ItemBase)body2.UserData).ItemType == ItemTypes.Sci_WhtHl)
            {
                ((ItemBase)body2.UserData).AddChildComponent(((ItemBase)body1.UserData));
            }

            // These casts throw if either body belongs to the wrong item type. Update catches that
            // exception, but InitisaiseItem does not.
            Entrance = (Sci_BlckHl)body1.UserData;
            Exit = (Sci_WhtHl)body2.UserData;

            Entrance.WormholeExit = Exit;

            World world = Engine.Current2DSceneBase.PhysicsSimulation;
        
            Vector2 Direction = Vector2.Subtract(body1.Position, body2.Position);

            float Length = Direction.Length();

            Direction.Normalize();

            vxConsole.WriteLine(Direction);
            vxConsole.WriteLine(Length);

            Direction = -1 * Direction;
            
            // Both anchors are at the bodies' origins, and the rope only limits how far apart they
            // can get.
            _rj = new RopeJoint(body1, body2, Vector2.Zero, Vector2.Zero, false);
            
            // The rope allows the current distance plus 0.01 simulation units, so it does not pull
            // the bodies together at the start.
            _rj.MaxLength = Length + 0.01F;

            world.AddJoint(_rj);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The prompts only appear while neither body is set. After a failed link, a different
            // message asks the user to start again.
            if (body1 == null && body2 == null)
            {
                if (!JointFailed)
                {
                    CurrentLevel.MessageToUserText = "First, Select a black hole\nSingularity!";
                }
                else
                {
                    CurrentLevel.MessageToUserText = "Oops, that didn't work. Try again!\nSelect the first Item!";
                }
            }
            
            // A selection happens on a new left mouse press, or when the first touch point has
            // just been pressed.
            if (Engine.InputManager.IsNewMouseButtonPress(MouseButtons.Left) ||
            Engine.InputManager.TouchCollection.Count > 0 && Engine.InputManager.TouchCollection[0].State == TouchLocationState.Pressed)
            {
                if (CurrentLevel.body_moved != null)
                {
                  
                    // The first click must land on a black hole, and the second on a white hole
                    // that is not the first body.
                    if (body1 == null && ((ItemBase)CurrentLevel.body_moved.UserData).ItemType == ItemTypes.Sci_BlckHl)
                    {
                        body1 = CurrentLevel.body_moved;

                        CurrentLevel.MessageToUserText = "Now select the White Hole\nyou want to connect to!";

                    }
                    else if (body2 == null && body1 != CurrentLevel.body_moved && body1 != null && ((ItemBase)CurrentLevel.body_moved.UserData).ItemType == ItemTypes.Sci_WhtHl)
                    {
                        body2 = CurrentLevel.body_moved;
                        CurrentLevel.MessageToUserText = "";

                        // If linking fails, both bodies are cleared and JointFailed is set, so the
                        // user must select both again.
                        try
                        {
                            CreateJoint();


                        }
                        catch (Exception ex)
                        {
                            vxConsole.WriteError(ex);
                            body1 = null;
                            body2 = null;
                            JointFailed = true;
                            CurrentLevel.MessageToUserText = "";
                        }
                    }
                }
            }

            if (body1 != null && body2 != null)
            {
                // The sensor body follows the midpoint of the linked pair.
                PhysicsBody.Position = ((body1.Position + body2.Position) / 2);
            }

        }

        public override void DisposeEntity()
        {

            // Disposing removes the rope and unlinks the exit, so the black hole no longer sends
            // items to a white hole.
            if (_rj != null)
                Engine.Current2DSceneBase.PhysicsSimulation.RemoveJoint(_rj);
            if (Entrance != null)
                Entrance.WormholeExit = null;
            base.DisposeEntity();
        }

        public override void PrepForSave()
        {
            if (body1 != null && body2 != null)
            {
                // The names are only written when both ends are set. InitisaiseItem reads these
                // two fields to restore the link.
                UserDefinedData01 = ((ItemBase)body1.UserData).Name;
                UserDefinedData02 = ((ItemBase)body2.UserData).Name;
            }

            base.PrepForSave();
        }
        public override void StartSimulation()
        {
            base.StartSimulation();
        }
        public override void StopSimulation()
        {
            base.StopSimulation();

        }

        public override void Draw()
        {
            if (body2 != null && body1 != null)
            {

                // The line is drawn in simulation units, so the camera's simulation projection and
                // view are used instead of screen pixels.
                this.Engine.LineBatch.Begin(this.Engine.Current2DSceneBase.Camera.SimProjection, this.Engine.Current2DSceneBase.Camera.SimView);
                this.Engine.LineBatch.DrawLine(body1.Position, body2.Position, Color.HotPink);
                this.Engine.LineBatch.End();

            }
            base.Draw();
        }
    }
}
