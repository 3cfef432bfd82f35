/*
 * A corner duct made of three physics bodies: a static sensor main body and two edge bodies pinned
 * to it by revolute joints. The main body never blocks anything. It counts the bodies overlapping
 * it during a running simulation, and each update eases its alpha toward 0.5 while that count is
 * positive and toward 1 otherwise. The edge bodies are sensors while the level is stopped and
 * become solid dynamic bodies when simulation starts. After a fixed number of updates they turn
 * static, copying the main body's rotation every frame. The main body is drawn only in the
 * post-draw pass, and the edges draw nothing.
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
    #region Cnstrctn_Duct_90
    public class Cnstrctn_Duct_90 : ItemBase
    {
        #region Static
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        #endregion

        /// <summary>
        /// Number of bodies overlapping the sensor. Collisions add to it only while the simulation
        /// is running, but every separation subtracts, so the value can go below zero and Update
        /// clamps it.
        /// </summary>
        int CollidingBodiesCount = 0;
        Cnstrctn_Duct_90_OEdge OEdge;

        public Cnstrctn_Duct_90(vxEngine Engine, World world, Vector2 position) :
            base(Engine, world, position)
        {
            // Initialize
            #region Initialize
            ItemType = ItemTypes.Cnstrctn_Duct_90;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            // The body shape comes from the texture outline. Being static and a sensor, it lets
            // other bodies pass through while still raising collision and separation events.
            PhysicsBody = GetBodyFromTexture(Texture, world, BodyType.Static);
            PhysicsBody.Position = ConvertUnits.ToSimUnits(position);
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;

            PhysicsBody.OnCollision += new OnCollisionEventHandler(CharacterOnCollision);
            PhysicsBody.OnSeparation += new OnSeparationEventHandler(CharacterOnSeparation);

            // Integer arithmetic on the texture size; for a 200x200 texture this gives
            // (200*3/4-25, 200/4+25) = (125, 75).
            Origin = new Vector2(Texture.Width * 3 / 4 - 25, Texture.Height / 4 + 25);
            Origin_Dia = new Vector2(Texture.Width * 3 / 4 - 25, Texture.Height / 4 + 25);

            #endregion

            // Joint
            Vector2 OEdgePosition = new Vector2(-20, 20);
            // Placed at position - (-20, 20) = (x+20, y-20). The joint's local anchor (-20, 20) on
            // this body then lands exactly on the main body's centre.
            Cnstrctn_Duct_90_OEdge OEdge = new Cnstrctn_Duct_90_OEdge(this, Engine, world, position- OEdgePosition);

            // Anchors are in sim units: the offset on the edge body and the zero point of the main
            // body, so both meet at the main body's position.
            JointFactory.CreateRevoluteJoint(world,
                OEdge.PhysicsBody, PhysicsBody,
                ConvertUnits.ToSimUnits(OEdgePosition), ConvertUnits.ToSimUnits(Microsoft.Xna.Framework.Vector2.Zero), false);

            Vector2 IEdgePosition = new Vector2(34, -34);
            // Placed at (x-34, y+34); its local anchor (34, -34) maps back onto the main body's
            // centre, as with the outer edge.
            Cnstrctn_Duct_90_IEdge IEdge = new Cnstrctn_Duct_90_IEdge(this, Engine, world, position - IEdgePosition);

            JointFactory.CreateRevoluteJoint(world,
                IEdge.PhysicsBody, PhysicsBody,
                ConvertUnits.ToSimUnits(IEdgePosition), ConvertUnits.ToSimUnits(Microsoft.Xna.Framework.Vector2.Zero), false);
        }

        public override void Update(GameTime gameTime)
        {
            // Clamps at zero; for example, a separation that arrives while the simulation is
            // stopped would otherwise leave the count at -1.
            CollidingBodiesCount = MathHelper.Max(0, CollidingBodiesCount);

            if (CollidingBodiesCount > 0)
            {
               Alpha_Req = 0.5f;
            }
            else
            {
                Alpha_Req = 1f;
            }

            // Moves Alpha toward the requested value using AlphaChnageSteps rather than jumping,
            // so overlap changes fade in and out.
            Alpha = Weldebex.Lib.Vrtc.Mathematics.vxMathHelper.Smooth(Alpha, Alpha_Req, AlphaChnageSteps);

            base.Update(gameTime);
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Overlaps are counted only during a running simulation, so editing-time contacts do
            // not dim the duct.
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                CollidingBodiesCount++;
                Alpha_Req = 0.5f;

            }
            // Returning true lets the contact proceed, so separation events for it still follow.
            return true;
        }

        private void CharacterOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            // Full alpha is requested even if other bodies still overlap; the next Update
            // recomputes the request from the count.
            Alpha_Req = 1f;
            CollidingBodiesCount--;

        }
        public override void StartSimulation()
        {
            
            // The main body stays a sensor in both simulation states; only the edge bodies switch
            // between sensor and solid.
            PhysicsBody.IsSensor = true;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
          
            PhysicsBody.IsSensor = true;
            base.StopSimulation();
        }


        public override void PostDraw()
        {
            // The body is drawn here instead of in Draw, which returns at once, so it appears
            // exactly once, in the post-draw pass.
            base.Draw();
            return;
        }

        public override void Draw()
        {
            return;
            
        }

    }
    #endregion

    #region Cnstrctn_Duct_90_OEdge
    /// <summary>
    /// The outer edge body is solid only during simulation; its own texture is not kept for
    /// drawing.
    /// </summary>
    public class Cnstrctn_Duct_90_OEdge : ItemBase
    {
        /// <summary>
        /// Owner duct; its body rotation is copied onto this body every update.
        /// </summary>
        Cnstrctn_Duct_90 Parent;

        public Cnstrctn_Duct_90_OEdge(Cnstrctn_Duct_90 Parent, vxEngine Engine, World world, Vector2 position) :
            base(Engine, world, position)
        {
            // Initialize
            #region Initialize

            this.Parent = Parent;

            // The texture is loaded only to build the body shape and origin, and is cleared again
            // below.
            Texture = Engine.Game.Content.Load<Texture2D>("Items/Ducts/Duct_Corner_OEdg");

            PhysicsBody = GetBodyFromTexture(Texture, world, BodyType.Dynamic);
            
            PhysicsBody.IsSensor = true;
            PhysicsBody.Position = ConvertUnits.ToSimUnits(Position);
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.Restitution = 0f;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;

            // For a 40x40 texture: (40*3/4-8, 40/4+8) = (22, 18).
            Origin = new Vector2(Texture.Width * 3 / 4 - 8, Texture.Height / 4 + 8);

            // With Texture null, this item keeps no image of its own; Draw also returns without
            // drawing.
            Texture = null;

            #endregion
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            // Turning the sensor off makes the edge collide with other bodies during simulation.
            PhysicsBody.IsSensor = false;
            base.StartSimulation();

            // Restarts the update count that decides when the edge freezes.
            delay = 0;
        }

        /// <summary>
        /// Updates since the last StartSimulation; the equality test in Update matches it once per
        /// run.
        /// </summary>
        public int delay;

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.IsSensor = true;
            base.StopSimulation();
        }

        public override void Update(GameTime gameTime)
        {
            // The check runs before the increment, so the sixth Update after StartSimulation turns
            // the body static, holding it where the joint has settled.
            if (delay == 5 && SimulationStatus == SimulationStatus.Running)
            {
                PhysicsBody.BodyType = BodyType.Static;
            }
            delay++;
            base.Update(gameTime);
            // Set after the base update; with FixedRotation the body does not rotate by itself, so
            // it follows the duct's rotation.
            PhysicsBody.Rotation = Parent.PhysicsBody.Rotation;
        }

        public override void Draw()
        {
            return;
        }
    }
    #endregion

    #region Cnstrctn_Duct_90_IEdge
    /// <summary>
    /// The inner edge counterpart, built the same way but with its own texture and a later freeze
    /// point.
    /// </summary>
    public class Cnstrctn_Duct_90_IEdge : ItemBase
    {
        Cnstrctn_Duct_90 Parent;

        public Cnstrctn_Duct_90_IEdge(Cnstrctn_Duct_90 Parent, vxEngine Engine, World world, Vector2 position) :
            base(Engine, world, position)
        {
            // Initialize
            #region Initialize

            this.Parent = Parent;

            Texture = Engine.Game.Content.Load<Texture2D>("Items/Ducts/Duct_Corner_IEdg");

            PhysicsBody = GetBodyFromTexture(Texture, world, BodyType.Dynamic);
            PhysicsBody.Position = ConvertUnits.ToSimUnits(Position);
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.Restitution = 0f;
            PhysicsBody.FixedRotation = true;

            // The origin is measured from the texture's right side: for a 200-pixel-wide texture,
            // x = 130.
            Origin = new Vector2(Texture.Width - 70, Texture.Height / 4 + 48);

            Texture = null;
            #endregion
        }

        public override void StartSimulation()
        {
            // Dynamic and non-solid while editing, dynamic and solid once simulation starts.
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.IsSensor = false;

            base.StartSimulation();

            delay = 0;
        }
        public int delay;
        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.IsSensor = true;

            base.StopSimulation();
        }

        public override void Update(GameTime gameTime)
        {
            // The body freezes on the 51st Update after StartSimulation, later than the outer
            // edge's sixth.
            if (delay == 50 && SimulationStatus == SimulationStatus.Running)
            {
                PhysicsBody.BodyType = BodyType.Static;
            }

            delay++;

            base.Update(gameTime);
            // Copies the duct's rotation after the base update, as the outer edge does.
            PhysicsBody.Rotation = Parent.PhysicsBody.Rotation;
        }

        public override void Draw()
        {
            return;
        }
    }
    #endregion
}
