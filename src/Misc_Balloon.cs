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
    public class Prjtl_Flr : ItemBase
    {
        public Prjtl_Flr(vxEngine Engine, World world, Vector2 position) : base(Engine, Sci_Laser.Texture_Glow, world, position, true)
        {
            Texture_Dia = Sci_Laser.Texture_Glow;

            ItemType = ItemTypes.Prjtl_Flr;

            PhysicsBody = BodyFactory.CreateCircle(world, 0.5f, 1, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Restitution = 0.65f;
            PhysicsBody.IsSensor = true;
            PhysicsBody.UserData = this;

            PhysicsBody.OnCollision += Body_OnCollision;
           
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public virtual bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            return true;
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            base.StopSimulation();

            DisposeEntity();
        }
    }



    public class Sci_TrctrBm : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static Texture2D AnimationSprite;

        vxAnimationSprite2D mainAnimation;
        Body detector;
        int detectorOffset = 64;

        List<vxEntity2D> entities = new List<vxEntity2D>();

        Vector2 Direction = Vector2.UnitY;

        public Sci_TrctrBm(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            ItemType = ItemTypes.Sci_TrctrBm;

            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(Position), null);
            detector = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(detectorOffset * 2), 1, ConvertUnits.ToSimUnits(Position), null);
            detector.IsSensor = true;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.00f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            mainAnimation = new vxAnimationSprite2D(AnimationSprite, 5, 5, 1, new Vector2(0, 0), 0.21f, true);

            detector.OnCollision += CharacterOnCollision;
            detector.OnSeparation += HandleOnSeparation;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                entities.Add(fixtureB.Body.UserData as ItemBase);
            }

            return true;
        }

        private void HandleOnSeparation(Fixture fixtureA, Fixture fixtureB)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                entities.Remove(fixtureB.Body.UserData as ItemBase);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Direction = new Vector2((float)Math.Sin(PhysicsBody.Rotation), -1 * (float)Math.Cos(PhysicsBody.Rotation));
            Direction.Normalize();

            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i] != null)
                {
                    entities[i].PhysicsBody.ApplyForce(1000 * Direction);
                }
            }

            if (SimulationStatus == SimulationStatus.Running)
            {
                detector.Position = (PhysicsBody.Position - ConvertUnits.ToSimUnits(Direction * detectorOffset));
                detector.Rotation = PhysicsBody.Rotation;
            }
            else
            {
                detector.Position = new Vector2(0, 0);
                detector.Rotation = PhysicsBody.Rotation;
            }
        }

        public override void StartSimulation()
        {
            base.StartSimulation();

            PlayAnimation(mainAnimation);
        }

        public override void StopSimulation()
        {
            entities.Clear();

            base.StopSimulation();

            StopAnimation();
        }

        public override void DisposeEntity()
        {
            base.DisposeEntity();
            detector.Dispose();
        }
    }

    public class Misc_KtchnSnk : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();


        public Misc_KtchnSnk(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Misc_KtchnSnk;

            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(70), ConvertUnits.ToSimUnits(48), 1, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.Mass = 10000;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            PhysicsBody.OnCollision += BaseOnCollision;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            BounceCount++;
            if (Acceleration.Length() > 0)
            {
                switch (BounceCount % 3)
                {
                    case 1: PlaySound(this, Ball_BowlingBall.SndFx1, Acceleration.Length()/10, 0); break;
                    case 2: PlaySound(this, Ball_BowlingBall.SndFx2, Acceleration.Length()/10, 0); break;
                    default: PlaySound(this, Ball_BowlingBall.SndFx3, Acceleration.Length()/10, 0); break;
                }
        }

            return true;
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }
    }


    public class Ball_Sumo : ItemBase
    {
        public static Texture2D Texture_Ball_Sumo;
        public static Texture2D Texture_Ball_Sumo_PhysBody;
        public static Texture2D Texture_Ball_Sumo_Dia;
        public static Texture2D Texture_Ball_Sumo_Icon;

        public Ball_Sumo(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Texture_Ball_Sumo, world, position, true)
        {
            Texture_Dia = Texture_Ball_Sumo;

            ItemType = ItemTypes.Ball_Sumo;

            PhysicsBody = GetBodyFromTexture(Texture_Ball_Sumo_PhysBody, world, BodyType.Static);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.Mass = 1000;
            PhysicsBody.OnCollision += BaseOnCollision;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = true;
            base.StopSimulation();
        }
    }


    public class Prjtl_TnsBllGn : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;
        public static SoundEffect SndFx4;

        int ballCount = 0;
        int timeCount = 0;

        int MaxBallCount = 20;

        public Prjtl_TnsBllGn(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(100), ConvertUnits.ToSimUnits(64), 1, ConvertUnits.ToSimUnits(Position), null);

            ItemType = ItemTypes.Prjtl_TnsBllGn;

            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (IsOn && ballCount < MaxBallCount && CurrentLevel.SimulationStatus == SimulationStatus.Running)
                {
                timeCount++;
                if (timeCount == 10)
                    {
                    ballCount++;
                    timeCount = 0;
                    Ball_TennisBall ball = new Ball_TennisBall(Engine, PhysicsSimulation, Position, true) { DoCreationAnimation = false };
        
                        PhysicsBody.IgnoreCollisionWith(ball.PhysicsBody);
                        ball.StartSimulation();
                        ball.PhysicsBody.Position += FlipFactor * ConvertUnits.ToSimUnits(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * 50);
                        ball.PhysicsBody.ApplyForce(new Vector2((float)Math.Cos(PhysicsBody.Rotation), (float)Math.Sin(PhysicsBody.Rotation)) * 2500 * FlipFactor);

                    BounceCount++;
                    switch (BounceCount % 4)
                        {
                        case 1: PlaySound(this, SndFx1, 1.0f, 0); break;
                        case 2: PlaySound(this, SndFx2, 1.0f, 0); break;
                        case 3: PlaySound(this, SndFx3, 1.0f, 0); break;
                        default: PlaySound(this, SndFx4, 1.0f, 0); break;
                        }
                    }
            }          
        }

        public override void FlipDirection()
        {
            base.FlipDirection();
        }

        public override void StopSimulation()
        {
            base.StopSimulation();
            ballCount = 0;
            timeCount = 0;
        }
    }


    public class Sci_BlckHl : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D DistortionMap;

        public static SoundEffect SndFx1;
        public static SoundEffect SndFx2;
        public static SoundEffect SndFx3;

        public Sci_WhtHl WormholeExit;

        GravityController GravityController;

        vxDistortionEntity2D dist;

        public Sci_BlckHl(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Sci_BlckHl;
            PhysicsBody = BodyFactory.CreateCircle(world, 0.5f, 10000, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;
            PhysicsBody.IgnoreGravity = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            GravityController = new GravityController(1.0f, ConvertUnits.ToSimUnits(150), 0);

            GravityController.Strength = 0f;
            GravityController.AddBody(PhysicsBody);

            world.AddController(GravityController);

            PhysicsBody.OnCollision += CharacterOnCollision;

            dist = new vxDistortionEntity2D(Engine, DistortionMap, world, position);
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = false;
            GravityController.Strength = 0.5f;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            GravityController.Strength = 0f;
            base.StopSimulation();
        }

        public override void DisposeEntity()
        {
            base.DisposeEntity();
            PhysicsSimulation.RemoveController(GravityController);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            dist.Position = Position;
            dist.Rotation += 0.2004f;
        }

        private bool CharacterOnCollision(Fixture fixtureA, Fixture fixtureB, Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts.Contact contact)
        {
            if (CurrentLevel.SimulationStatus == SimulationStatus.Running && fixtureB.Body.BodyType != BodyType.Static)
            {
                if (WormholeExit != null)
                {
                    fixtureB.Body.Position = WormholeExit.PhysicsBody.Position;
                    BounceCount++;

                    switch (BounceCount % 3)
                    {
                        case 1: PlaySound(this, SndFx1, 1.0f, 0); break;
                        case 2: PlaySound(this, SndFx2, 1.0f, 0); break;
                        default: PlaySound(this, SndFx3, 1.0f, 0); break;
                    }
                }
            }
            

            return true;
        }
    }

    public class Sci_WhtHl : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();


        GravityController GravityController;

        vxDistortionEntity2D dist;

        public Sci_WhtHl(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.Sci_WhtHl;
            PhysicsBody = BodyFactory.CreateCircle(world, 1, 1, ConvertUnits.ToSimUnits(Position), null);
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;
            PhysicsBody.IsSensor = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            GravityController = new GravityController(-30, ConvertUnits.ToSimUnits(150), 0);

            GravityController.AddBody(PhysicsBody);

            world.AddController(GravityController);

            dist = new vxDistortionEntity2D(Engine, Sci_BlckHl.DistortionMap, world, position);
        }

        public override void StartSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            PhysicsBody.FixedRotation = false;
            GravityController.Strength = -30;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            PhysicsBody.BodyType = BodyType.Static;
            GravityController.Strength = 0f;
            base.StopSimulation();
        }

        public override void DisposeEntity()
        {
            base.DisposeEntity();
            PhysicsSimulation.RemoveController(GravityController);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            dist.Position = Position;
            dist.Rotation -= 0.1336f;
        }
    }

    public class Misc_Balloon : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static Texture2D BalloonPoppedTexture;

        public static SoundEffect SndFx1;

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

            OnSourceRectangle = new Rectangle(EntityTextureData[ItemType].Location - new Point(0, TextureSize.Y), TextureSize);

            PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(48), ConvertUnits.ToSimUnits(64), 1, ConvertUnits.ToSimUnits(Position), null);

            Random rnd = new Random(CurrentLevel.List_ItemBase.Count);
            DisplayColor = Colors[rnd.Next(0, Colors.Length)];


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
                if ((fixtureB.Body.UserData as ItemBase)?.ItemType == ItemTypes.Envr_Spikes)
    {
                    PopBalloon();
                }
            }
            
            return true;
        }

        private void PopBalloon()
        {
            if (balloonState == BalloonState.Popped)
                return;
            IsCollidable = false;
            balloonState = BalloonState.Popped;
            HasBroken = true;
            IsOn = true;
            DoShadows = false;
            Texture = Misc_Balloon.BalloonPoppedTexture;
            PhysicsBody.Restitution = 0f;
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
                PhysicsBody.ApplyForce(new Vector2(0, -300));
            }

                if (Temperature > 10)
                {
                PopBalloon();
                }
            

            base.Update(gameTime);
        }
    }
}
