/*
 * Implements a push button, a static 64 by 32 pixel body that toggles its on state on every
 * collision it gets while the level is stopped. Each toggle is passed to every connected
 * electrical item as TurnOn or TurnOff. StopSimulation clears the on state but leaves the
 * connected items as they are.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using BodyFactory = Weldebex.Lib.Vrtc.Physics.Farseer.Factories.BodyFactory;

#endregion

namespace Weldebex.App.CartoonPhysics
{
    public class Elctrcl_PushButton : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        /// <summary>
        /// The base class first receives the engine's Blank texture; the real textures replace it a
        /// few lines below.
        /// </summary>
        public Elctrcl_PushButton(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position)
        {
            ItemType = ItemTypes.Elctrcl_PushButton;
            
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64),
                                                         ConvertUnits.ToSimUnits(32), 1.0f,
                                                         ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            
            Origin = new Vector2(Texture.Width/2.0f, Texture.Height/2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2.0f, Texture_Dia.Height/2.0f);

            // Collisions on the button's own body drive the toggle, so anything that touches it
            // counts as a press.
            PhysicsBody.OnCollision += Body_OnCollision;

            IsOn = false;
        }

        /// <summary>
        /// Each contact flips the state. For example, starting off, the first contact turns it and
        /// all connected items on, and the second turns them all off. Returning true lets the
        /// contact go ahead normally.
        /// </summary>
        private bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Stopped)
            {
                IsOn = !IsOn;
                foreach (ItemBase Item in ConnectedElectricalItems)
                {
                    if (IsOn)
                    {
                        Item.TurnOn();
                    }
                    else
                    {
                        Item.TurnOff();
                    }
                }
            }
            return true;
        }

        public override void StopSimulation()
        {
            IsOn = false;
            base.StopSimulation();
        }
    }
}
