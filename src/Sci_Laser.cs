/*
 * A laser that, while switched on, casts a ray from the front of its housing along its rotation.
 * It draws a red beam to the nearest hit with a spinning glow at the end, and it heats the item it
 * hits during a running simulation. TurnOn and TurnOff start and stop a looping sound, and
 * StopSimulation switches the laser off. Update finds the hit point and the target, and Draw then
 * uses them, so Draw always shows the result of the latest Update.
 */
namespace Weldebex.App.CartoonPhysics
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    using Weldebex.Lib.Vrtc.Core;
    using Weldebex.Lib.Vrtc.Core.Entities;
    using Weldebex.Lib.Vrtc.Graphics;
    using Weldebex.Lib.Vrtc.Graphics.Animation;
    using Weldebex.Lib.Vrtc.Physics.Farseer;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Collision.Shapes;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
    using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

    public class Sci_Laser : Elctrcl_BaseItem
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static Texture2D Texture_Glow;

        public static SoundEffect SndFx1;

        /// <summary>
        /// Housing length in pixels, used both for the body width and to place the ray's start at
        /// the front edge, half of it (36 pixels) from the centre.
        /// </summary>
        public int housingWidth = 72;

        /// <summary>
        /// One looping instance per laser, built in the constructor, so SndFx1 must be loaded
        /// before any laser is created.
        /// </summary>
        private SoundEffectInstance laserSound;

        /// <summary>
        /// Reset to null every update and set only from hit bodies that carry UserData.
        /// </summary>
        private ItemBase nearestItem;

        private Vector2 point = Vector2.Zero; // Raycast resolve hit location, sim units

        private Vector2 RayLength;

        /// <summary>
        /// Spin angle of the glow in radians, advanced by one on each Draw.
        /// </summary>
        private float rot;

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="Sci_Laser" /> class.
        /// </summary>
        /// <param name="Engine">The engine.</param>
        /// <param name="world">The world.</param>
        /// <param name="position">The position.</param>
        public Sci_Laser(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(this.housingWidth),
                ConvertUnits.ToSimUnits(32),
                1f,
                ConvertUnits.ToSimUnits(this.Position));
            this.ItemType = ItemTypes.Sci_Laser;
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
            this.Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);


            this.laserSound = SndFx1.CreateInstance();
            this.laserSound.IsLooped = true;
        }

        #endregion

        #region Methods

        public override void TurnOn()
        {
            // Any failure while setting the volume or playing the sound is swallowed, so
            // base.TurnOn still runs; the volume follows the game's sound setting and fades with
            // the level's transition.
            try
            {
                this.laserSound.Volume = Engine.Settings.Audio.SoundEffectVolume * CurrentLevel.TransitionAlpha;
                this.laserSound.Play();
            }
            catch
            {
            }

            base.TurnOn();
        }

        public override void TurnOff()
        {
            this.laserSound.Stop();
            base.TurnOff();
        }


        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (IsOn)
            {
                // The ray starts at the housing's front edge, half of housingWidth along the
                // rotation, converted to simulation units.
                Vector2 start = PhysicsBody.Position +
                                ConvertUnits.ToSimUnits(
                                    GetRotatedVector(Rotation) * housingWidth / 2);

                var initialLine = new Vector2(1000, 0);
                Vector2 initialEnd = start + initialLine;
                // find the desired angle of rotation

                Vector2 end = start + ConvertUnits.ToSimUnits(
                    new Vector2((float)Math.Cos(Rotation),
                                (float)Math.Sin(Rotation))) * 1000;
                // The end lies 1000 pixels along the rotation, because scaling after conversion
                // equals converting a 1000-pixel vector. The point defaults to this end, so a miss
                // draws a full-length beam.
                point = end;
                var normal = end;
                bool hitClosest = true;
                float closeness = float.MaxValue;
                nearestItem = null;
                // Each reported fixture's fraction is compared with the smallest seen so far, and
                // nearestItem is replaced only by a nearer hit. Returning the fraction clips the
                // ray at that hit, as in Farseer's ray cast, so later reports lie no farther away.
                Engine.Current2DSceneBase.PhysicsSimulation.RayCast((f, p, n, fr) =>
                {
                    if (closeness > fr)
                    {
                        closeness = fr;
                        var body = f.Body;
                        if (body.UserData != null)
                        {
                            nearestItem = ItemBase.GetItem(f.Body);
                        }
                    }
                    hitClosest = true;
                    // The latest reported point becomes the end of the drawn beam.
                    point = p;
                    normal = n;
                    return fr;
                }, start, end);

                if (nearestItem != null)
                {
                    // These item types are never heated by the beam.
                    switch (nearestItem.ItemType)
                    {
                        case ItemTypes.Joints_WrmHle:
                        case ItemTypes.Prjtl_SpearGun:
                        case ItemTypes.Hmn_Bomb:
                        case ItemTypes.Hmn_MisslWorker:
                        case ItemTypes.Hmn_Missle:
                        case ItemTypes.Hmn_WifeBomb:
                            break;
                        default:
                            // Heating happens only in a running simulation, adding 1 per update
                            // while the beam rests on the item.
                            if (this.SimulationStatus == SimulationStatus.Running)
                            {
                                nearestItem.Temperature += 1;
                            }
                            break;
                    }
                }
            }
        }


        public override void StartSimulation()
        {
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            // Switching off first stops the looping sound before the base reset.
            this.TurnOff();
            base.StopSimulation();
        }

        public override void Draw()
        {
            if (this.IsOn)
            {
                var rectWidth = 3;
                // A 3-pixel-thick rectangle that starts at the body's centre and is as long as the
                // distance to point, rotated about its top-left corner by Rotation; the 1-pixel Y
                // shift roughly centres it. A hit 200 pixels away gives a 200 by 3 beam.
                var rect = new Rectangle(
                    (int)ConvertUnits.ToDisplayUnits(PhysicsBody.Position.X),
                    (int)ConvertUnits.ToDisplayUnits(PhysicsBody.Position.Y) - rectWidth / 2,
                    (int)Math.Abs(ConvertUnits.ToDisplayUnits((point - PhysicsBody.Position).Length())),
                    rectWidth);

                this.Engine.SpriteBatch.Draw(
                    this.Engine.InternalAssets.Textures.Blank,
                    rect,
                    null,
                    Color.Red,
                    Rotation,
                    Vector2.Zero,
                    SpriteEffects.None,
                    0);

                rot += 1f;

                // The glow is centred on the hit point.
                this.Engine.SpriteBatch.Draw(
                    Texture_Glow,
                    ConvertUnits.ToDisplayUnits(point),
                    null,
                    Color.White,
                    rot,
                    new Vector2(Texture_Glow.Width / 2f, Texture_Glow.Height / 2f),
                    1f,
                    SpriteEffects.None,
                    0);
            }
            // Base drawing comes last, so the housing covers the start of the beam.
            base.Draw();
        }

        #endregion
    }
}
