/*
 * A breakable balloon item that floats upward and pops. It starts as a static rectangle body with
 * a colour picked from a palette by a Random seeded with the level's current item count. While
 * intact, every update pushes it upward. It pops on contact with a spikes item while the
 * simulation runs, or once its temperature exceeds 10. StartSimulation makes the body dynamic and
 * records its mass, and StopSimulation restores texture, mass, restitution and the static body.
 * Textures.Main and Textures.Diagram must be loaded before construction, and BalloonPoppedTexture
 * and SndFx1 before a pop.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer.Controllers;


namespace Weldebex.App.CartoonPhysics
{
    public class Misc_Balloon : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static Texture2D BalloonPoppedTexture;

        public static SoundEffect SndFx1;

        /// <summary>
        /// Multiplying an XNA Color by 1.25 scales all four channels, alpha included, with each
        /// clamped at 255.
        /// </summary>
        Color[] Colors = new Color[] { Color.Red * 1.25f, Color.Blue * 1.25f, Color.Lime, Color.Orange * 1.25f, Color.Purple, Color.DeepPink };

        BalloonState balloonState = BalloonState.Normal;

        enum BalloonState
        {
            Normal, Popped
        }

        public Misc_Balloon(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Misc_Balloon;

            // The "on" frame is one texture height above the item's entry: for example, a location
            // of (x, 128) with a height of 64 gives (x, 64).
            OnSourceRectangle = new Rectangle(EntityTextureData[ItemType].Location - new Point(0, TextureSize.Y), TextureSize);

            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(48), ConvertUnits.ToSimUnits(64), 1, ConvertUnits.ToSimUnits(Position), null);

            // Seeding with the item count makes the colour repeatable, since a balloon created at
            // the same count gets the same palette entry.
            Random rnd = new Random(CurrentLevel.List_ItemBase.Count);
            DisplayColor = Colors[rnd.Next(0, Colors.Length)];


            // The body stays static until StartSimulation makes it dynamic.
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.27f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            balloonState = BalloonState.Normal;
            CanBreak = true;
            HasOnTexture = true;

            PhysicsBody.OnCollision += CharacterOnCollision;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running)
            {
                // The null-conditional makes bodies whose UserData is not an ItemBase compare as
                // null, so they never pop the balloon.
                if ((fixtureB.Body.UserData as ItemBase)?.ItemType == ItemTypes.Envr_Spikes)
    {
                    PopBalloon();
                }
            }
            
            // Returning true lets the contact proceed normally.
            return true;
        }

        private void PopBalloon()
        {
            // This guard stops repeated spike contacts or continued heat from replaying the sound
            // and resetting state.
            if (balloonState == BalloonState.Popped)
                return;
            IsCollidable = false;
            balloonState = BalloonState.Popped;
            HasBroken = true;
            IsOn = true;
            DoShadows = false;
            Texture = Misc_Balloon.BalloonPoppedTexture;
            PhysicsBody.Restitution = 0f;
            // As a near-massless sensor, the popped balloon no longer pushes other bodies.
            PhysicsBody.Mass = 0.001f;
            PhysicsBody.IsSensor = true;
            PlaySound(this, SndFx1, 1.0f, 0);
        }

        public override void StartSimulation()
        {
            balloonState = BalloonState.Normal;

            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            IsCollidable = true;
            // The mass is saved here because PopBalloon overwrites it, and StopSimulation puts it
            // back.
            initialMass = PhysicsBody.Mass;

            base.StartSimulation();
        }

        float initialMass = 0;

        public override void StopSimulation()
        {
            IsCollidable = true;
            Texture = Misc_Balloon.Textures.Main;
            PhysicsBody.Restitution = 0.27f;
            PhysicsBody.Mass = initialMass;
            balloonState = BalloonState.Normal;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = false;
            PhysicsBody.IsSensor = false;

            IsOn = false;
            DoShadows = true;

            PhysicsBody.IsSensor = false;

            base.StopSimulation();
        }

        public override void Update(GameTime gameTime)
        {
            if (balloonState == BalloonState.Normal)
        {
                // A negative Y force lifts only intact balloons, so popped ones fall.
                PhysicsBody.ApplyForce(new Vector2(0, -300));
            }

                // This check runs in both states because PopBalloon ignores calls once the balloon
                // is popped.
                if (Temperature > 10)
                {
                PopBalloon();
                }
            

            base.Update(gameTime);
        }
    }
}
