/*
 * Builds a stick of dynamite from two items: the 16 by 64 explosive body and a separate wick item
 * that follows it every frame. Heating the stick itself explodes it at once. Heating the wick
 * lights a five-second fuse that counts down in the wick's Update and then calls the stick's
 * Explode, and Explode disposes the wick first. While lit, the wick draws a spinning glow that
 * creeps toward the stick instead of its own sprite. StopSimulation on each item restores its
 * static, unlit state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Core.Input;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Core.Entities.ParticleSystem;
using Weldebex.Lib.Vrtc.Core.Entities.ParticleSystem.Emitters;

namespace Weldebex.App.CartoonPhysics
{
    public class Exp_Dynamite : ExplosiveItemBase
    {
                public static CrtnTexturePack Textures = new CrtnTexturePack();
        /// <summary>
        /// The wick is a separate item with its own body and holds a back-reference to this stick.
        /// </summary>
        Dynamite_Wick wick;

        /// <summary>
        /// These textures must be set before any stick is built, because the wick's constructor
        /// reads their sizes.
        /// </summary>
        public static Texture2D WickTexture;
        public static Texture2D WickDiaTexture;

        public Exp_Dynamite(vxEngine Engine, Farseer.Dynamics.World world, Vector2 position)
            : base(
            Engine,
            Textures.Main,
            world,
            position)
        {
            ItemType = ItemTypes.Exp_Dynamite;
            PhysicsBody = Farseer.Factories.BodyFactory.CreateRectangle(
                                world,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(16)).X,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(64)).Y,
                                1.0f,
                                Farseer.ConvertUnits.ToSimUnits(Position));

            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture_Dia = Textures.Diagram;

            Origin =
                        new Vector2((float)Texture.Width / 2f,
                        (float)Texture.Height / 2f);

            Origin_Dia =
                        new Vector2((float)Texture_Dia.Width / 2f,
                        (float)Texture_Dia.Height / 2f);

            // Passing this lets the wick follow the stick and trigger its explosion. The wick
            // starts at the stick's centre until its first Update moves it.
            wick = new Dynamite_Wick(this,
                Engine,
                world,
                Position);

            PhysicsBody.OnCollision += Body_OnCollision;
        }

        public override void Explode(ItemBase sender)
        {
            // Removes the wick before the base explosion runs, whether the fuse or direct heat
            // triggered it.
            wick.DisposeEntity();
            base.Explode(sender);
        }

        /// <summary>
        /// Overheating the stick itself skips the fuse and explodes immediately.
        /// </summary>
        public override void Exp_Base_MaxTemperatureReached(object sender, EventArgs e)
        {
            Explode(this);
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.FixedRotation = true;
            Texture = Textures.Main;
            base.StopSimulation();
        }

        public override void Draw()
        {
            base.Draw();
        }
    }

    /// <summary>
    /// Fuse states: NotLit until heated, Lit while counting down, and Finished after triggering the
    /// explosion.
    /// </summary>
    enum WickStatus { NotLit, Lit, Unlit, Finished };

    public class Dynamite_Wick : ItemBase
    {
        Exp_Dynamite dynamite;

        WickStatus WickStatus;

        /// <summary>
        /// Seconds of fuse remaining; StopSimulation resets it to 5.
        /// </summary>
        float CountDown = 5f;
        public Dynamite_Wick(Exp_Dynamite dynamite,
            vxEngine Engine,
            Farseer.Dynamics.World world,
            Vector2 position)
            : base(Engine, world, position)
        {
            this.dynamite = dynamite;
            WickStatus = WickStatus.NotLit;

            PhysicsBody = Farseer.Factories.BodyFactory.CreateRectangle(
                                world,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(16)).X,
                                Farseer.ConvertUnits.ToSimUnits(new Vector2(20)).Y,
                                1.0f,
                                Farseer.ConvertUnits.ToSimUnits(Position));

            // As a sensor, the wick never collides with or pushes the stick it overlaps.
            PhysicsBody.IsSensor = true;
            PhysicsBody.BodyType = Farseer.Dynamics.BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

                        Texture = Exp_Dynamite.WickTexture;
            Texture_Dia = Exp_Dynamite.WickDiaTexture;

            Origin = new Vector2((float)Texture.Width / 2f, (float)Texture.Height / 2f);
            Origin_Dia = new Vector2((float)Texture_Dia.Width / 2f, (float)Texture_Dia.Height / 2f);

            MaxTemperatureReached += new EventHandler<EventArgs>(event_MaxTemperatureReached);
        }

        public override void StopSimulation()
        {
            CountDown = 5f;
            Texture = Exp_Dynamite.WickTexture;
            WickStatus = WickStatus.NotLit;
            base.StopSimulation();
        }

        void event_MaxTemperatureReached(object sender, EventArgs e)
        {
            // Only the first heating lights the wick. Later events while Lit or Finished change
            // nothing, so the countdown never restarts.
            if (WickStatus == WickStatus.NotLit)
            {
                WickStatus = WickStatus.Lit;
            }
        }

        /// <summary>
        /// Spin angle of the glow in radians, advanced by 1 on each Draw.
        /// </summary>
        float rot = 0;

        public override void Update(GameTime gameTime)
        {
            try
            {
                base.Update(gameTime);
                Rotation = dynamite.Rotation;
                // Pins the wick 36 display units along the stick's up axis. The offset (-sin r,
                // cos r) * -36 equals (36 sin r, -36 cos r), so at rotation 0 it sits 36 above the
                // centre, just past the stick's 32-unit half height. Setting the position directly
                // each frame overrides any motion of the wick's own body.
                PhysicsBody.Position = dynamite.PhysicsBody.Position +
                        Farseer.ConvertUnits.ToSimUnits(
                        new Vector2(
                        -1 * (float)Math.Sin(dynamite.Rotation),
                        (float)Math.Cos(dynamite.Rotation)) * -36);

                if (WickStatus == WickStatus.Lit)
                {
                    // Subtracts real elapsed time, so at 60 frames per second each frame removes
                    // about 0.0167 seconds.
                    CountDown -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    vxConsole.WriteToInGameDebug("Care Bare Count Down: " + CountDown);
                    // Fires once CountDown drops below zero. Finished stops further countdown, and
                    // the blank texture hides the spent wick.
                    if (CountDown < 0)
                    {
                        dynamite.Explode(dynamite);
                        WickStatus = WickStatus.Finished;
                        Texture = Engine.InternalAssets.Textures.Blank;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors raised while following or counting down are logged to the console instead
                // of propagating.
                vxConsole.WriteError(ex);
            }
        }
        public override void Draw()
        {
            if (WickStatus == WickStatus.Lit)
            {
                // The glow starts at the wick's -36 offset and moves 8 units toward the stick as
                // the fuse burns. At CountDown 5 the factor is 0 (offset -36), at 2.5 it is -32,
                // and at 0 it reaches -28.
                Vector2 SpecialPosition =
                    dynamite.PhysicsBody.Position +
                    Farseer.ConvertUnits.ToSimUnits(
                    new Vector2(
                    -1 * (float)Math.Sin(dynamite.Rotation),
                    (float)Math.Cos(dynamite.Rotation)) * (-36 + (8*(1.0f - CountDown /5f))));

                // Incremented per draw call, not per second, so the spin speed follows the frame
                // rate.
                rot++;
                // Draws the laser's glow texture, centred on its own middle, in place of the wick
                // sprite.
                Engine.SpriteBatch.Draw(
                    Sci_Laser.Texture_Glow,
                    Farseer.ConvertUnits.ToDisplayUnits(SpecialPosition),
                    null,
                    Color.White,
                    rot,
                    new Vector2(Sci_Laser.Texture_Glow.Width / 2.0f, Sci_Laser.Texture_Glow.Height / 2.0f),
                    1.0f,
                    SpriteEffects.None,
                    0f);
	        }
            else
            {
                // NotLit and Finished draw the wick normally; Finished shows the blank texture set
                // at detonation.
                base.Draw();
            }
        }
    }
}
