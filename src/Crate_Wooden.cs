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

    public class Crate_Wooden : ItemBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        private vxAnimationSprite2D FireAnimation;

        public static Texture2D CharredTexture;
        public static SoundEffect SndFx1, SndFx2, SndFx3;

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="Crate_Wooden" /> class.
        /// </summary>
        /// <param name="Engine">The engine.</param>
        /// <param name="world">The world.</param>
        /// <param name="position">The position.</param>
        public Crate_Wooden(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            this.ItemType = ItemTypes.Crate_Wooden;
            this.ItemMaterialType = ItemMaterialType.Wood;
            this.PhysicsBody = BodyFactory.CreateRectangle(
               world,
               ConvertUnits.ToSimUnits(64),
               ConvertUnits.ToSimUnits(64),
               1f,
               ConvertUnits.ToSimUnits(this.Position));
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
            this.Texture_Alt = Crate_Wooden.CharredTexture;
            this.UseRotation = false;
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
            this.Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
            this.Origin_Alt = Origin;
            this.MaxTemperatureReached += this.Crate_Wooden_MaxTemperatureReached;
            this.ItemBroken += this.Crate_Wooden_ItemBroken;
            this.PhysicsBody.OnCollision += this.Body_OnCollision;
            this.PhysicsBody.OnCollision += this.BaseOnCollision;
            this.FireAnimation = new vxAnimationSprite2D(
               ExplosiveItemBase.FireAnimationSprite,
               5,
               1,
               5,
               new Vector2(0, (float)(-this.Texture.Height / 2 + 5)),
               0.15f);
            this.FireAnimation.Alpha = 0.65f;
        }

        private void Crate_Wooden_MaxTemperatureReached(object sender, EventArgs e)
        {
            this.Temperature = MaxTemperature * 2;
            PlayAnimation(FireAnimation);
        }

        private void Crate_Wooden_ItemBroken(object sender, EventArgs e)
        {
            PhysicsBody.IsSensor = true;
            DoDraw = false;
            new Crate_Wooden_Broken(Engine, PhysicsSimulation, Position);
            this.WakeUpAllItems();
        }

        public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            BounceCount++;
            if (Acceleration.Length() > 0f)
            {
                if (sndfxwait > 150)
                {
                    switch (BounceCount % 3)
                    {
                        case 1:
                            PlaySound(this, SndFx1, Acceleration.Length() / 10f, 0);
                            break;
                        case 2:
                            PlaySound(this, SndFx2, Acceleration.Length() / 10f, 0);
                            break;
                        default:
                            PlaySound(this, SndFx3, Acceleration.Length() / 10f, 0);
                            break;
                    }
                }
            }
            return true;
        }

        public override void PlaySound(bool PlayStartSound)
        {
            if (PlayStartSound)
            {
                base.PlaySound(PlayStartSound);
            }

            BounceCount++;
            float soundVol = ((PlayStartSound) ? 1 : Math.Min(Acceleration.Length() / 10f, 1)) * CurrentLevel.TransitionAlpha / 5;
            switch ((BounceCount + Engine.Current2DSceneBase.Entities.Count) % 4)
            {
                default: break;
                case 1: PlaySound(this, SndFx1, soundVol, 0);break;
                case 2: PlaySound(this, SndFx2, soundVol, 0);break;
                case 3: PlaySound(this, SndFx3, soundVol, 0);break;
            }
        }


        public virtual bool Body_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            BounceCount++;
            if (Acceleration.Length() > 0f)
            {
                this.PlaySound(false);
            }
            if ((fixtureB.Body.UserData as ItemBase)?.ItemType == ItemTypes.Prjtl_Flr)
            {
                this.Temperature = MaxTemperature * 2f;
                ((vxEntity)(ItemBase)fixtureB.Body.UserData).DisposeEntity();
            }

            return true;
        }

        public override void StartSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = false;
            base.StartSimulation();
        }


        public override void StopSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.FixedRotation = true;
            this.PhysicsBody.IsSensor = false;
            base.StopSimulation();
        }

        #endregion
    }






    public class Crate_Wooden_Broken : ItemParticle
    {
        public static Texture2D BrokenTexture;


        public Crate_Wooden_Broken(vxEngine Engine, World world, Vector2 position)
            : base(Engine, BrokenTexture, world, position)
        {
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(64),
                ConvertUnits.ToSimUnits(20),
                1f,
                ConvertUnits.ToSimUnits(this.Position));
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = false;
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
        }
    }




    public class Vehicle_Cart : ItemBase
    {
        public static Texture2D Texture_Vechicle_Cart;
        public static Texture2D Texture_Vechicle_Cart_verts;
        public static Texture2D Texture_Vechicle_Cart_Dia;
        public static Texture2D Texture_Vechicle_Cart_Icon;
        public static Texture2D Texture_Vechicle_Cart_Wheel;
        public static Texture2D Texture_Vechicle_Cart_Wheel_Dia;


        private float _hz;

        private float _speed;

        private WheelJoint _spring1, _spring2;

        private Body _wheel1, _wheel2;

        private float _zeta;


        private Vector2 wheel1StrtPos = Vector2.Zero;
        private Vector2 wheel2StrtPos = Vector2.Zero;

        private Texture2D WheelTexture;

        private Body EdgeBody;


        public Vehicle_Cart(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            this.ItemType = ItemTypes.Vehicle_Cart;
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(64),
                ConvertUnits.ToSimUnits(64),
                1f,
                ConvertUnits.ToSimUnits(this.Position));
            EdgeBody = GetBodyFromTexture(Texture_Vechicle_Cart_verts, world, BodyType.Static);
            EdgeBody.IsSensor = true;

                this._hz = 4.0f;
                this._zeta = 0.7f;
                this._speed = 50.0f;



            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 0.25f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Texture_Vechicle_Cart;
            Texture_Dia = Texture_Vechicle_Cart_Dia;
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
            this.Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            var csVerts = new Vertices();
            csVerts.Add(new Vector2(-1.5f, -0.5f));
            csVerts.Add(new Vector2(1.5f, -0.5f));
            csVerts.Add(new Vector2(1.5f, 0.0f));
            csVerts.Add(new Vector2(0.0f, 0.9f));
            csVerts.Add(new Vector2(-1.15f, 0.90f));
            csVerts.Add(new Vector2(-1.5f, 0.2f));

            var shape = new PolygonShape(csVerts, 1.0f);


            var circleShape = new CircleShape(0.75f, 1);

            PhysicsBody.Position = ConvertUnits.ToSimUnits(this.Position);
            PhysicsBody.CreateFixture(shape);

            _wheel1 = new Body(world);
            _wheel1.BodyType = BodyType.Dynamic;
            _wheel1.Position = PhysicsBody.Position + new Vector2(-1.5f, 2.0f);
            _wheel1.CreateFixture(circleShape);
            _wheel1.Friction = 0.9f;
            WheelTexture = Texture_Vechicle_Cart_Wheel_Dia;



                _wheel2 = new Body(world);
                _wheel2.BodyType = BodyType.Dynamic;
                _wheel2.Position = PhysicsBody.Position + new Vector2(1.5f, 2.0f);
                _wheel2.CreateFixture(circleShape);
                _wheel2.Friction = 0.9f;



                Vector2 axis = new Vector2(0.0f, 1.0f);

                _spring1 = new WheelJoint(PhysicsBody, _wheel1, _wheel1.Position, axis, true);
                _spring1.MotorSpeed = 0.0f;
                _spring1.MaxMotorTorque = 20.0f;
                _spring1.MotorEnabled = true;
                _spring1.Frequency = _hz;
                _spring1.DampingRatio = _zeta;
                world.AddJoint(_spring1);

                _spring2 = new WheelJoint(PhysicsBody, _wheel2, _wheel2.Position, axis, true);
                _spring2.MotorSpeed = 0.0f;
                _spring2.MaxMotorTorque = 10.0f;
                _spring2.MotorEnabled = false;
                _spring2.Frequency = _hz;
                _spring2.DampingRatio = _zeta;
                world.AddJoint(_spring2);


            JointFactory.CreateRevoluteJoint(world, PhysicsBody, EdgeBody, ConvertUnits.ToSimUnits(Vector2.Zero), ConvertUnits.ToSimUnits(Vector2.Zero), false);

            JointFactory.CreateAngleJoint(world, PhysicsBody, EdgeBody);

            this.StartSimulation();
            this.StopSimulation();
        }


        public override void StartSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.EdgeBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.FixedRotation = false;
            EdgeBody.IsSensor = false;
            this.PhysicsBody.IsSensor = true;
            wheel1StrtPos = _wheel1.Position;
            wheel2StrtPos = _wheel2.Position;
            this.WheelTexture = Texture_Vechicle_Cart_Wheel;
            base.StartSimulation();
        }

        public override void StopSimulation()
        {
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.FixedRotation = true;
            EdgeBody.IsSensor = true;
            this.PhysicsBody.IsSensor = false;
            base.StopSimulation();
            EdgeBody.Position = PhysicsBody.Position;
            EdgeBody.Rotation = PhysicsBody.Rotation;
            _wheel1.Position = wheel1StrtPos;
            _wheel2.Position = wheel2StrtPos;
            _wheel1.AngularVelocity = 0;
            _wheel2.AngularVelocity = 0;
            this.WheelTexture = Texture_Vechicle_Cart_Wheel_Dia;
        }

        public override void Draw()
        {
            base.Draw();

                this.Engine.SpriteBatch.Draw(
                 this.WheelTexture,
                 ConvertUnits.ToDisplayUnits(_wheel1.Position),
                 null,
                 Color.White,
                 _wheel1.Rotation,
                 new Vector2(this.WheelTexture.Width / 2f, this.WheelTexture.Height / 2f),
                 1,
                 SpriteEffects.None,
                 0);






                this.Engine.SpriteBatch.Draw(
                 this.WheelTexture,
                 ConvertUnits.ToDisplayUnits(_wheel2.Position),
                 null,
                 Color.White,
                 _wheel2.Rotation,
                 new Vector2(this.WheelTexture.Width / 2f, this.WheelTexture.Height / 2f),
                 1,
                 SpriteEffects.None,
                 0);

        }
    }



    public class Sci_Laser : Elctrcl_BaseItem
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        public static Texture2D Texture_Glow;

        public static SoundEffect SndFx1;

        public int housingWidth = 72;

        private SoundEffectInstance laserSound;

        private ItemBase nearestItem;

        private Vector2 point = Vector2.Zero; // Raycast resolve hit location, sim units

        private Vector2 RayLength;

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
                Vector2 start = PhysicsBody.Position +
                                ConvertUnits.ToSimUnits(
                                    GetRotatedVector(Rotation) * housingWidth / 2);

                var initialLine = new Vector2(1000, 0);
                Vector2 initialEnd = start + initialLine;
                // find the desired angle of rotation

                Vector2 end = start + ConvertUnits.ToSimUnits(
                    new Vector2((float)Math.Cos(Rotation),
                                (float)Math.Sin(Rotation))) * 1000;
                point = end;
                var normal = end;
                bool hitClosest = true;
                float closeness = float.MaxValue;
                nearestItem = null;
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
                    point = p;
                    normal = n;
                    return fr;
                }, start, end);

                if (nearestItem != null)
                {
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
            this.TurnOff();
            base.StopSimulation();
        }

        public override void Draw()
        {
            if (this.IsOn)
            {
                var rectWidth = 3;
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
            base.Draw();
        }

        #endregion
    }

    public class Trambopaline : ItemBase
    {
        #region Constructors and Destructors

        public Trambopaline(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            this.Width = 64;
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(this.Width),
                ConvertUnits.ToSimUnits(this.Height),
                1f,
                ConvertUnits.ToSimUnits(this.Position));
            this.PhysicsBody.BodyType = BodyType.Dynamic;
            this.PhysicsBody.Restitution = 0f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Engine.AssetCreator.TextureFromShape(
                this.PhysicsBody.FixtureList[0].Shape,
                MaterialType.PlasticRough,
                Color.SandyBrown);
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);

            // Bouncey
            var offset = new Vector2(0, -1);
            var bouncey = new Trambopaline_BounceyPart(Engine, world, position + offset);
            JointFactory.CreateRevoluteJoint(world, bouncey.PhysicsBody, this.PhysicsBody, ConvertUnits.ToSimUnits(offset));
        }

        #endregion
    }

    public class Trambopaline_BounceyPart : ItemBase
    {
        #region Constructors and Destructors

        public Trambopaline_BounceyPart(vxEngine Engine, World world, Vector2 position)
            : base(Engine, Engine.InternalAssets.Textures.Blank, world, position, false)
        {
            this.Width = 64;
            this.PhysicsBody = BodyFactory.CreateRectangle(
                world,
                ConvertUnits.ToSimUnits(this.Width - 8),
                ConvertUnits.ToSimUnits(this.Height - 2),
                1f,
                ConvertUnits.ToSimUnits(position));
            this.PhysicsBody.BodyType = BodyType.Static;
            this.PhysicsBody.Restitution = 2f;
            this.PhysicsBody.FixedRotation = true;
            this.Texture = Engine.AssetCreator.TextureFromShape(
                this.PhysicsBody.FixtureList[0].Shape,
                MaterialType.Plastic,
                Color.Red);
            this.Origin = new Vector2(this.Texture.Width / 2f, this.Texture.Height / 2f);
        }

        #endregion
    }

    public class Joints_Rope : JointBase
    {
        public static CrtnTexturePack Textures = new CrtnTexturePack();

        #region Constructors and Destructors

        private RopeJoint RopeJoint
        {
            get { return (RopeJoint)this.Joint; }
            set { this.Joint = value; }
        }

        private bool FirstSet = true;

        public Joints_Rope(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position, Textures.Diagram, null)
        {
            Init();
        }

        public Joints_Rope(
            vxEngine Engine, World world, Vector2 position, Body body1, Body body2, float Extention)
            : base(Engine, world, position, Textures.Diagram, null, body1, body2)
        {
            this.RopeJoint.MaxLength += Extention;
            Init();
        }

        public void Init()
        {
            this.JointType = JointType.Rope;
            this.ItemType = ItemTypes.Joints_Rope;
            this.JointColor = Color.RosyBrown;
            UseLineBatch = false;
        }

        #endregion

        #region Public Methods and Operators

        public override void StartSimulation()
        {
            base.StartSimulation();
            if (this.RopeJoint == null)
                return;
            if (FirstSet)
            {
                this.RopeJoint.MaxLength = Vector2.Subtract(body1.Position, body2.Position).Length();
            }
            this.BrokenDistance = this.RopeJoint.MaxLength;
            FirstSet = false;
        }

        public override void CreateJoint()
        {
            World world = this.Engine.Current2DSceneBase.PhysicsSimulation;
               this.RopeJoint = new RopeJoint(this.body1, this.body2, Vector2.Zero, Vector2.Zero, false);
               world.AddJoint(this.RopeJoint);
        }

        public override void DisposeEntity()
        {
               this.PhysicsSimulation.RemoveJoint((Joint)this.RopeJoint);
            base.DisposeEntity();
        }

        public override void PrepForSave()
        {
            base.PrepForSave();
            if (this.RopeJoint != null)
                UserDefinedData03 = this.RopeJoint.MaxLength + "";

        }

        #endregion
    }
}
