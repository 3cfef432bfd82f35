/*
 * Defines a straight duct that the simulation treats as a static, fixed-rotation body, plus two
 * thin edge strips pinned to it by revolute joints. The duct's collision handlers count the bodies
 * touching it while the level is running, and Update fades the duct to half alpha while that count
 * is above zero. During the simulation the duct body is a sensor, so objects pass through it,
 * while the edge strips become solid static walls. The edges are kinematic sensors outside the
 * simulation and copy the duct's rotation every update. The duct draws only in the post-draw pass,
 * and the edges never draw.
 */
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Mathematics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_Duct_Striaght : ItemBase
    {
        /// <summary>
        /// Shared by every duct instance; the constructor reads Main and Diagram from it, so the
        /// pack must be loaded before any duct is built.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        /// <summary>
        /// Goes up on each collision counted while running and down on every separation, so it can
        /// drop below zero; Update clamps it back to 0.
        /// </summary>
        int CollidingBodiesCount;

        public Cnstrctn_Duct_Striaght(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Cnstrctn_Duct_Striaght;

            // The body is 80 by 64 display units, converted to simulation units, and centred on
            // the item's position.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(80), ConvertUnits.ToSimUnits(64), 1f, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;


            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            LayerDepth = 0.1f;

            // These handlers fire for fixture contacts with this body and drive the fade that
            // Update applies.
            PhysicsBody.OnCollision += new OnCollisionEventHandler(CharacterOnCollision);
            PhysicsBody.OnSeparation += new OnSeparationEventHandler(CharacterOnSeparation);

            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            Origin_Dia = new Vector2(Texture.Width / 2, Texture.Height / 2);

            //Setup joints
            Vector2 Eoffset = new Vector2(0, -32);
            Cnstrctn_Duct_Striaght_Edge E1, E2;

            // With Eoffset = (0,-32), E1 sits 32 units below the centre and E2 32 units above it,
            // which is the bottom and top edges of the 64-unit-tall duct.
            E1 = new Cnstrctn_Duct_Striaght_Edge(this, Engine, world, position - Eoffset);
            E2 = new Cnstrctn_Duct_Striaght_Edge(this, Engine, world, position + Eoffset);

            // Each edge's local anchor points back to the duct's centre. E1 at centre+32 uses
            // anchor (0,-32), and E2 at centre-32 uses (0,+32), so both joints meet at the duct's
            // origin.
            JointFactory.CreateRevoluteJoint(world, E1.PhysicsBody, PhysicsBody, ConvertUnits.ToSimUnits(Eoffset), ConvertUnits.ToSimUnits(Vector2.Zero));
            JointFactory.CreateRevoluteJoint(world, E2.PhysicsBody, PhysicsBody, ConvertUnits.ToSimUnits(-Eoffset), ConvertUnits.ToSimUnits(Vector2.Zero));
        }

        public override void Update(GameTime gameTime)
        {
            // Clamps first, so surplus separations cannot leave the count negative and keep the
            // duct opaque after a later collision.
            CollidingBodiesCount = MathHelper.Max(0, CollidingBodiesCount);
            if (CollidingBodiesCount > 0)
            {
                Alpha_Req = 0.5f;
            }
            else
            {
                Alpha_Req = 1.0f;
            }
            // Eases Alpha toward the target over AlphaChnageSteps instead of jumping to it.
            Alpha = vxMathHelper.Smooth(Alpha, Alpha_Req, AlphaChnageSteps);
            base.Update(gameTime);
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Contacts while editing are not counted, so the duct does not fade while pieces are
            // being placed.
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                CollidingBodiesCount ++;
                Alpha_Req = 0.5f;
            }
            // Returning true lets the contact proceed. Because the body is a sensor during the
            // simulation, this only reports the overlap.
            return true;
        }
        private void CharacterOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            Alpha_Req = 1;
            // Runs whether or not the matching collision was counted, which is why Update clamps
            // the count.
            CollidingBodiesCount --;
        }

        public override void StartSimulation()
        {
            PhysicsBody.IsSensor = true;
            base.StartSimulation();
        }
        public override void StopSimulation()
        {
            PhysicsBody.IsSensor = true;
            base.StopSimulation();
        }

        /// <summary>
        /// The duct's sprite is drawn in the post-draw pass by calling the base Draw, while the
        /// normal Draw is left empty.
        /// </summary>
        public override void PostDraw()
        {
            base.Draw();
        }
        public override void Draw()
        {
            
        }
    }
    public class Cnstrctn_Duct_Striaght_Edge : ItemBase
    {
        Cnstrctn_Duct_Striaght Parent;
        public Cnstrctn_Duct_Striaght_Edge(Cnstrctn_Duct_Striaght Parent, vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            this.Parent = Parent;
            // A thin strip, 80 by 2 units, matching the duct's width.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(80), ConvertUnits.ToSimUnits(2), 1f, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Kinematic;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;

            // The sprite is generated from the strip's own fixture shape rather than loaded from a
            // texture pack.
            Texture = Engine.AssetCreator.TextureFromShape(PhysicsBody.FixtureList[0].Shape, MaterialType.Squares, Color.AliceBlue);

            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            
        }

        public override void StartSimulation()
        {
            // Becomes a solid, immovable wall for the run, so objects travelling through the
            // sensor duct are kept between the two edges.
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.IsSensor = false;
            base.StartSimulation();
        }
        public override void StopSimulation()
        {
            // Goes back to a kinematic sensor so it does not block anything while the level is
            // being edited.
            PhysicsBody.BodyType = BodyType.Kinematic;
            PhysicsBody.IsSensor = true;
            base.StopSimulation();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Applied after the base update so the strip follows the duct's rotation.
            PhysicsBody.Rotation = Parent.PhysicsBody.Rotation;
        }

        public override void Draw()
        {

        }

    }
}
