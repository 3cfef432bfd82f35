/*
 * Builds a two-leaf trap door: a static sensor frame 192 pixels wide, a door body hinged near each
 * end by a revolute joint, and an angle joint per door that can hold it against the frame.
 * Switching the item on enables both angle joints and makes the doors solid, so they stay closed
 * and block objects. Switching it off disables the joints and turns the doors back into sensors
 * that other bodies pass through. Simulation start re-enables the angle joints only when the item
 * is on, and simulation stop always disables them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

// Farseer Physics Engine:
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;

// Engine:
using Weldebex.Lib.Vrtc.Input;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Attributes;
using Weldebex.Lib.Vrtc.Core.Maths;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Core.Cameras;

using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Graphics.Sprites;
using Weldebex.Lib.Vrtc.Graphics.Particles;
using Weldebex.Lib.Vrtc.Core.Scene.Levels;
using Weldebex.Lib.Vrtc.Core.Resources;
using Weldebex.Lib.Vrtc.Core.Resources.AssetEntries;
using Weldebex.Lib.Vrtc.Core.Scene;

namespace Weldebex.App.CartoonPhysics {
    public class Cnstrctn_TrapDoor : Elctrcl_BaseItem {
        /// <summary>
        /// Shared by every trap door; the constructor reads Main and Diagram from it, so both must
        /// be loaded before the first instance is built.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        int TotalWidth = 192;
        Cnstrctn_TrapDoor_Door DoorLeft;
        Cnstrctn_TrapDoor_Door DoorRight;
        RevoluteJoint Rjoint_left, Rjoint_right;
        AngleJoint AJoint_left, AJoint_right;

        public Cnstrctn_TrapDoor(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position) {
            ItemType = ItemTypes.Cnstrctn_TrapDoor;

            // Create physics body
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(TotalWidth), ConvertUnits.ToSimUnits(32), 1f, ConvertUnits.ToSimUnits(Position));
            // The frame is a non-colliding static anchor, so anything solid about the trap door
            // comes from the doors.
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            // Add elements:
            DoorLeft = new Cnstrctn_TrapDoor_Door(Engine, world, position);
            DoorRight = new Cnstrctn_TrapDoor_Door(Engine, world, position);
            DoorRight.FlipDirection();
            DoorLeft.PhysicsBody.IsSensor = true;
            DoorRight.PhysicsBody.IsSensor = true;

            // Hinge points: with TotalWidth 192 the frame anchor sits at -94 px (-96 + 2) and the
            // door anchor at -48 px, offset 11 px in y, so the door's outer end pivots just inside
            // the frame's left edge; the right joint mirrors this at +94 and +48.
            Rjoint_left = new RevoluteJoint(PhysicsBody, DoorLeft.PhysicsBody,
                new Vector2(ConvertUnits.ToSimUnits(-TotalWidth / 2 + 2), 0),
                new Vector2(ConvertUnits.ToSimUnits(-TotalWidth / 4), ConvertUnits.ToSimUnits(11)));

            Rjoint_right = new RevoluteJoint(PhysicsBody, DoorRight.PhysicsBody,
                new Vector2(ConvertUnits.ToSimUnits(TotalWidth / 2 - 2), 0),
                new Vector2(ConvertUnits.ToSimUnits(TotalWidth / 4), ConvertUnits.ToSimUnits(11)));

            world.AddJoint(Rjoint_left);
            world.AddJoint(Rjoint_right);

            // Angle joints start disabled with softness 0.25 and only act once TurnOn or
            // StartSimulation enables them.
            AJoint_left = new AngleJoint(PhysicsBody, DoorLeft.PhysicsBody);
            AJoint_right = new AngleJoint(PhysicsBody, DoorRight.PhysicsBody);

            world.AddJoint(AJoint_left);
            world.AddJoint(AJoint_right);

            AJoint_left.Softness = 0.25f;
            AJoint_right.Softness = 0.25f;
            AJoint_left.Enabled = false;
            AJoint_right.Enabled = false;
        }

        public override void DisposeEntity() {
            base.DisposeEntity();
            DoorLeft.DisposeEntity();
            DoorRight.DisposeEntity();
        }

        public override void Update(GameTime gameTime) {
            base.Update(gameTime);

            // The doors are kept awake every frame so that a sleeping door still reacts when its
            // angle joint is enabled or disabled.
            DoorLeft.PhysicsBody.Awake = true;
            DoorRight.PhysicsBody.Awake = true;
        }

        public override void TurnOn() {
            base.TurnOn();
            AJoint_left.Enabled = true;
            AJoint_right.Enabled = true;

            DoorLeft.PhysicsBody.IsSensor = false;
            DoorRight.PhysicsBody.IsSensor = false;
        }

        public override void TurnOff() {
            base.TurnOff();
            AJoint_left.Enabled = false;
            AJoint_right.Enabled = false;

            DoorLeft.PhysicsBody.IsSensor = true;
            DoorRight.PhysicsBody.IsSensor = true;
        }

        public override void StartSimulation() {
            if (IsOn) {
                AJoint_left.Enabled = true;
                AJoint_right.Enabled = true;
            }
            base.StartSimulation();
        }

        public override void StopSimulation() {
            AJoint_left.Enabled = false;
            AJoint_right.Enabled = false;
            base.StopSimulation();
        }
    }
}
