/*
 * Defines a static leaf blower item that pushes bodies with a Farseer wind area only while it is
 * switched on. It has a wider body, a much stronger and longer-reaching wind, and a quieter sound
 * than the fan. The constructor builds a 72 by 64 pixel body, registers a disabled wind
 * controller, and readies a looped sound and an animation that borrows Blower_Fan's static sprite
 * sheet. TurnOn and TurnOff toggle wind, animation and sound together, FlipDirection aims the wind
 * by facing, and Update moves the wind origin onto the body.
 */
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Controllers;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Core;

using Virt = Weldebex.Lib.Vrtc.Diagnostics;
namespace Weldebex.App.CartoonPhysics
{
    public class Blower_Leaf : Elctrcl_BaseItem
    {
        private SimpleWindForce WindForce;
        public vxAnimationSprite2D BlowerAnimation;
        public static SoundEffect SndFx1;
        /// <summary>
        /// The field initializer uses SndFx1, so SndFx1 must be loaded before any leaf blower is
        /// constructed.
        /// </summary>
        SoundEffectInstance soundInstance = SndFx1.CreateInstance();

        public Blower_Leaf(vxEngine Engine,
            World world,
            Vector2 position)
            :
                base(Engine, world,
                     position)
        {
            ItemType = ItemTypes.Blower_Leaf;
            this.PhysicsBody = BodyFactory.CreateRectangle(world,
                ConvertUnits.ToSimUnits(72),
                ConvertUnits.ToSimUnits(64),
                1,
                ConvertUnits.ToSimUnits(base.Position));
            WindForce = new SimpleWindForce();
            WindForce.Direction = new Vector2(1, 0);
            WindForce.Variation = 1f;
            // Strength 1000 with linear decay from 200 to 256 pixels gives a full push out to 200
            // pixels, fading to nothing at 256.
            WindForce.Strength = 1000;
            WindForce.Position = ConvertUnits.ToSimUnits(position);
            WindForce.DecayStart = ConvertUnits.ToSimUnits(200);
            WindForce.DecayEnd = ConvertUnits.ToSimUnits(256);
            WindForce.DecayMode = AbstractForceController.DecayModes.Linear;
            WindForce.ForceType = AbstractForceController.ForceTypes.Area;
            // The wind stays disabled until TurnOn. AddController registers it once for the life
            // of the item.
            WindForce.Enabled = false;
            world.AddController(WindForce);
            this.Texture = Textures.Main;
            this.Texture_Dia = Textures.Diagram;

            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;

            this.Origin = new Vector2(this.Texture.Width / 2.0f, this.Texture.Height / 2.0f);
            this.Origin_Dia = new Vector2(this.Texture_Dia.Width / 2.0f, this.Texture_Dia.Height / 2.0f);

            // This depends on Blower_Fan.BlowerAnimationSprite having been loaded already. It
            // passes 0.03755, which is half the fan's 0.0751.
            this.BlowerAnimation = new vxAnimationSprite2D(Blower_Fan.BlowerAnimationSprite,
                                                            7,
                                                            7,
                                                            1,
                                                            new Vector2(0, 0),
                                                            0.03755f,
                                                            true);
            // Swaps the initializer's sound instance for a new one that loops until TurnOff stops
            // it.
            this.soundInstance.Dispose();
            this.soundInstance = SndFx1.CreateInstance();
            this.soundInstance.IsLooped = true;
        }

        public override void StartSimulation()
        {
            // Restitution moves between 0.25 while running and 0 after StopSimulation, which also
            // finishes with TurnOff.
            this.PhysicsBody.Restitution = 0.25f;
            base.StartSimulation();
        }
        public override void StopSimulation()
        {
            this.PhysicsBody.Restitution = 0f;
            base.StopSimulation();
            TurnOff();
        }

        /// <summary>
        /// Each blower class keeps its own static texture pack, and the constructor reads Main and
        /// Diagram from it.
        /// </summary>
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public override void TurnOn()
        {
            base.TurnOn();
            this.PlayAnimation(this.BlowerAnimation);
            WindForce.Enabled = true;
            try
            {
                // This is one third of the volume the fan computes. With an effect volume of 0.9
                // and a transition alpha of 1 it plays at 0.3. Any failure is swallowed by the
                // empty catch.
                soundInstance.Volume = this.Engine.Settings.Audio.SoundEffectVolume * this.CurrentLevel.TransitionAlpha / 3.0f;
                soundInstance.Play();
            }
            catch { }
        }
        public override void TurnOff()
        {
            base.TurnOff();
            this.StopAnimation();
            WindForce.Enabled = false;
            soundInstance.Stop();
        }
        public override void FlipDirection()
        {
            base.FlipDirection();
            // Any facing other than Left leaves the wind pointing at +x.
            this.WindForce.Direction = new Vector2(1, 0);
            if (this.ItemDirection == ItemDirection.Left)
                this.WindForce.Direction = new Vector2(-1, 0);
        }

        public override void Update(GameTime gameTime)
        {
            // Keeps the wind origin on the body, in simulation units, before the base update runs.
            WindForce.Position = PhysicsBody.Position;
            base.Update(gameTime);
        }
    }
}
