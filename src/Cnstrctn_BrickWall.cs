/*
 * Models a static 64 by 32 pixel wall that breaks when it is hit hard enough. The constructor
 * hooks a world-wide post-solve callback that looks at each resolved contact, keeps those touching
 * this body, and breaks the wall once the largest normal impulse passes Strength. Stopping the
 * simulation clears the broken flag, and disposal removes the callback.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Containers;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.InputManager;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Storage;
using Weldebex.Lib.Vrtc.Graphics.Lighting;
using Weldebex.Lib.Vrtc.Utilities;

namespace Weldebex.App.CartoonPhysics
{
    public class Cnstrctn_BrickWall : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        /// <summary>
        /// Set once the wall breaks, so later contacts skip the impulse check; StopSimulation
        /// resets it.
        /// </summary>
        public bool Broken;
        private bool _break;
        /// <summary>
        /// Normal impulse, in the physics engine's units, that one contact must exceed to break the
        /// wall.
        /// </summary>
        public float Strength = 500;


        public Cnstrctn_BrickWall(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Cnstrctn_BrickWall;

            PhysicsBody = BodyFactory.CreateRectangle(world,
                    ConvertUnits.ToSimUnits(64),
                    ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(base.Position), null);
            // The handler is attached to the whole world's contact manager, so it runs for every
            // contact pair and not just this body's; DisposeEntity detaches it.
            world.ContactManager.PostSolve += PostSolve;
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            CanBreak = true;
            base.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            Origin = new Vector2(Texture.Width / 2.0f, Texture.Height / 2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2.0f, Texture_Dia.Height / 2.0f);

        }



        private void PostSolve(Contact contact, ContactVelocityConstraint impulse)
        {
            if (!Broken)
            {
                // Only contacts where either fixture belongs to this wall are measured.
                if (PhysicsBody.FixtureList.Contains(contact.FixtureA) ||
                   PhysicsBody.FixtureList.Contains(contact.FixtureB))
                {
                    float maxImpulse = 0.0f;
                    int count = contact.Manifold.PointCount;

                    // Keeps the largest normal impulse over the manifold's points and writes each
                    // one to the console.
                    for (int i = 0; i < count; ++i)
                    {
                        maxImpulse = Math.Max(maxImpulse, impulse.points[i].normalImpulse);

                        vxConsole.WriteLine(impulse.points[i].normalImpulse);
                    }

                    // For example, point impulses of 120 and 640 give a maximum of 640, which
                    // exceeds the default 500 and breaks the wall.
                    if (maxImpulse > Strength)
                    {
                        Broken = true;
                        BreakItem();
                    }

                   
                     
                }
            }
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
            Broken = false;
        }

        public override void DisposeEntity()
        {
            PhysicsSimulation.ContactManager.PostSolve -= PostSolve;
            base.DisposeEntity();
        }
       
    }
}
