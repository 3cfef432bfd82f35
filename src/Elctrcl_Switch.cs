/*
 * Implements a lever switch, a static sensor body 72 by 64 pixels. While the level is stopped, a
 * collision with a collidable item whose status is Created sets the switch on or off depending on
 * whether that item is above or below the switch. Turning on calls TurnOn on every connected item,
 * but turning off only reaches connected items of type Joints_ElectCnctn. Each change also swaps
 * the texture and plays the matching sound. StopSimulation resets the switch to off and turns
 * every connected item off. The switch's normal Draw is empty, so it is drawn during the shadow
 * pass.
 */
#region

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

#endregion

namespace Weldebex.App.CartoonPhysics
{
    public class Elctrcl_Switch : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D TextureOn;
        public static SoundEffect SndFx_On;
        public static SoundEffect SndFx_Off;

        public Elctrcl_Switch(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position)
        {
            ItemType = ItemTypes.Elctrcl_Switch;

            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(72),
                                                      ConvertUnits.ToSimUnits(64), 1.0f,
                                                      ConvertUnits.ToSimUnits(Position));
            HasOnTexture = true;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0;
            PhysicsBody.FixedRotation = true;
            // As a sensor, the switch detects items passing through without blocking them.
            PhysicsBody.IsSensor = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width/2.0f, Texture.Height/2.0f);
            Origin_Dia = new Vector2(Texture_Dia.Width/2.0f, Texture_Dia.Height/2.0f);
            PhysicsBody.OnCollision += Body_OnCollision;
        }

        private bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Stopped)
            {
                // GetItem resolves the other body to its item. Bodies with no item, items that are
                // not Created, and non-collidable items are all ignored.
                var item = GetItem(fixtureB.Body);
                if (item != null && item.ItemStatus == ItemStatus.Created && item.IsCollidable)
                {
                    // The switch is on when the other body's Y position is less than the switch's,
                    // and off otherwise, including when the two are equal.
                    if (fixtureB.Body.Position.Y < PhysicsBody.Position.Y)
                    {
                        IsOn = true;
                    }
                    else
                    {
                        IsOn = false;
                    }


                    foreach (ItemBase Item in ConnectedElectricalItems)
                    {
                        if (IsOn)
                        {
                            Item.TurnOn(); 
                        }
                        else
                        {
                            // When switching off, only connected items of type Joints_ElectCnctn
                            // get TurnOff; other connected items keep their state.
                            if (Item.ItemType == ItemTypes.Joints_ElectCnctn)
                                Item.TurnOff();
                        }
                    }

                    if (IsOn)
                    {
                        Texture = TextureOn;
                        PlaySound(this, SndFx_On, 0.25f,0.0f);
                    }
                    else
                    {
                        Texture = Textures.Main;
                        PlaySound(this, SndFx_Off, 0.25f, 0.0f);
                    }
                }
            }
            return true;
        }

        public override void StopSimulation()
        {
            // IsOn is forced to false first, so the loop below always takes the TurnOff branch for
            // every connected item.
            IsOn = false;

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
            Texture = Textures.Main;

            base.StopSimulation();
        }

        public override void DrawShadows()
        {
            base.DrawShadows();
            // The switch's sprite is drawn here, in the shadow pass, because the override of Draw
            // below does nothing.
            base.Draw();
        }

        public override void Draw()
        {

        }
    }
}
