/*
 * Runs a wall switch as a static 48-unit square sensor that flips on or off each time a collidable
 * item starts touching it while the level simulation is running. When it turns on, it calls TurnOn
 * on every connected electrical item. When it turns off, it calls TurnOff only on connected items
 * of type Joints_ElectCnctn. It also swaps its texture and plays the shared switch sound at a
 * quarter volume. StopSimulation puts the switch back to off, turns off every connected item and
 * restores the main texture. Rendering happens in the shadow pass: DrawShadows calls base.Draw,
 * and Draw itself does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// Public class containing code for elctrcl switch tool item.
    /// </summary>
    public class Elctrcl_WallSwitch : ItemBase
    {
        /// <summary>
        /// Shared by every switch and assigned outside this class; it is shown while IsOn is true,
        /// and Textures.Main is shown otherwise.
        /// </summary>
        public static Texture2D TextureOn;
        /// <summary>
        /// Static, so Main and Diagram must be loaded before the first switch is built, because the
        /// constructor reads their widths and heights for the origins.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        #region Constructor
        public Elctrcl_WallSwitch(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Elctrcl_WallSwitch;

            // The 48 pixels are converted to simulation units for both sides and for the centre,
            // with density 1.
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(48), ConvertUnits.ToSimUnits(48), 1, ConvertUnits.ToSimUnits(Position), null);
            HasOnTexture = true;
            // Static with fixed rotation, so the switch never moves or turns; being a sensor, it
            // reports contacts without pushing anything back.
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0f;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2, Texture.Height / 2);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2, Texture_Dia.Height / 2);

            // Wiring collision after the body is fully set up means only this handler drives the
            // on/off state.
            PhysicsBody.OnCollision += Body_OnCollision;
        }
        #endregion

        #region Code


        /// <summary>
        /// fixtureB is treated as the other body; its owning item is looked up, and a null result
        /// or a non-collidable item leaves the state untouched. Every qualifying contact flips
        /// IsOn, so two touches in a row leave it off again. Returning true keeps the contact,
        /// which for a sensor only affects reporting.
        /// </summary>
        private bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                var item = ItemBase.GetItem(fixtureB.Body);
                if (item != null && item.IsCollidable)
                {
                    IsOn = !IsOn;

                    foreach (var i in ConnectedElectricalItems)
                    {
                        if (IsOn)
                        {
                            i.TurnOn();
                        }
                        else
                        {
                            // Turning off is limited to connection joints, so any other connected
                            // item keeps the state a previous TurnOn gave it until StopSimulation.
                            if (i.ItemType == ItemTypes.Joints_ElectCnctn)
                            {
                                i.TurnOff();
                            }
                        }
                    }

                    if (IsOn)
                    {
                        Texture = TextureOn;
                        PlaySound(this, Elctrcl_Switch.SndFx_On, 0.25f, 0);
                    }
                    else
                    {
                        Texture = Textures.Main;
                        PlaySound(this, Elctrcl_Switch.SndFx_Off, 0.25f, 0);
                    }
                }
            }

            return true;
        }

        public override void StopSimulation()
        {
            // IsOn is cleared before the loop, so the IsOn test below always takes the TurnOff
            // branch and every connected item is switched off.
            IsOn = false;

            foreach (var i in ConnectedElectricalItems)
            {
                if (IsOn)
                {
                    i.TurnOn();
                }
                else
                {
                    i.TurnOff();
                }
            }

            Texture = Textures.Main;

            // The texture is restored before the base reset runs.
            base.StopSimulation();
        }

        public override void DrawShadows()
        {
            base.DrawShadows();
            // The switch is drawn in the shadow pass; the empty Draw override keeps it from being
            // drawn a second time in the normal pass.
            base.Draw();
        }

        public override void Draw()
        {
        }
        #endregion
    }
}
