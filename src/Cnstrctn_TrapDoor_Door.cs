/*
 * Defines one leaf of the trap door: a thin dynamic rectangle that the trap door hinges to its
 * frame. It stays dynamic in both modes, has its rotation locked outside a simulation, and is
 * reset to a sensor whenever the simulation starts or stops.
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
    public class Cnstrctn_TrapDoor_Door : ItemBase {
        /// <summary>
        /// These static textures are read in the constructor, so both must be assigned before any
        /// door is created, or the Width reads throw.
        /// </summary>
        public static Texture2D TextureMain;
        public static Texture2D TextureDia;
        int TotalWidth = 192;

        public Cnstrctn_TrapDoor_Door(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false) {
            // Create physics body
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(TotalWidth / 2 - 6), ConvertUnits.ToSimUnits(6), 1f, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;

            Texture = TextureMain;
            Texture_Dia = TextureDia;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override void StartSimulation() {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            PhysicsBody.IsSensor = true;
            base.StartSimulation();
        }

        public override void StopSimulation() {
            PhysicsBody.BodyType = BodyType.Dynamic;
            // Locking rotation here keeps the still-dynamic leaf from turning about its hinge
            // between runs.
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;
            base.StopSimulation();
        }
    }
}
