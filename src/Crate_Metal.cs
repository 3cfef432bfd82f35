/*
 * A 64-pixel square metal crate that stays static and rotation-locked while the level is being set
 * up, becomes a dynamic, rotating body when simulation starts, and goes back to static when it
 * stops. Each collision adds to a bounce count and, if the crate is accelerating, plays one of
 * four shared metal sounds.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Utilities;
using Weldebex.Lib.Vrtc.Input;
using Weldebex.Lib.Vrtc.Drawing;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Weldebex.App.CartoonPhysics
{
  public class Crate_Metal : ItemBase
  {
    public static Microsoft.Xna.Framework.Audio.SoundEffect SndFx1; 
    public static Microsoft.Xna.Framework.Audio.SoundEffect SndFx2; 
    public static Microsoft.Xna.Framework.Audio.SoundEffect SndFx3; 
    public static Microsoft.Xna.Framework.Audio.SoundEffect SndFx4; 

    public static CrtnTexturePack Textures = new CrtnTexturePack();

    public Crate_Metal(vxEngine Engine, World world, Vector2 position)
      : base(Engine, world, position)
    {
      ItemType = ItemTypes.Crate_Metal;
      ItemMaterialType = ItemMaterialType.Metal;
      // The size is 64 pixels on each side, converted to simulation units, with density 1.
      PhysicsBody = BodyFactory.CreateRectangle(world, ConvertUnits.ToSimUnits(64), ConvertUnits.ToSimUnits(64), 1f, ConvertUnits.ToSimUnits(Position));

      // Setting the mass here replaces the mass worked out from the density.
      PhysicsBody.Mass = 10000;
      PhysicsBody.BodyType = BodyType.Static;
      PhysicsBody.Restitution = 0.25f;
      PhysicsBody.FixedRotation = true;

      Texture = Textures.Main;
      Texture_Dia = Textures.Diagram;
      Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
      Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

      PhysicsBody.OnCollision += this.BaseOnCollision;
    }

    public override void PlaySound(bool PlayStartSound)
    {
      if (PlayStartSound) { base.PlaySound(PlayStartSound); }

      bool r = true;
      float p = -0.25f;
      float a = Acceleration.Length();
      // Volume is acceleration divided by 50, capped at 0.25. Sound only plays above 30, where
      // a/50 is already over 0.6, so v is 0.25 whenever a sound plays.
      float v = MathHelper.Min(a / 50, 0.25f);
      if (a > 30f)
      {
        // Picks the clip from bounces plus scene entity count. For example, 5 bounces plus 6
        // entities gives 11 % 4 = 3, which plays SndFx3. A remainder of 0 plays SndFx4.
        switch ((BounceCount + Engine.Current2DSceneBase.Entities.Count) % 4)
        {
          case 1: r = PlaySound(this, SndFx1, v, p); break;
          case 2: r = PlaySound(this, SndFx2, v, p); break;
          case 3: r = PlaySound(this, SndFx3, v, p); break;
          default: r = PlaySound(this, SndFx4, v, p); break;
        }
      }
      // r stays true unless a playback call returns false, and only then are the values logged.
      if (!r) { vxConsole.WriteLine(string.Format("r={0}, a={1} v={2}", r, Acceleration.Length(), v)); }
    }

    public override bool BaseOnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
    {
      BounceCount++;
      if (Acceleration.Length() > 0) { PlaySound(false); }
      // Returning true keeps the Farseer contact active, so the crate still physically collides.
      return true;
    } 

    public override void StartSimulation()
    {
      PhysicsBody.BodyType = BodyType.Dynamic;
      // Mass is assigned again after the type change, so the dynamic body keeps the 10000 value.
      PhysicsBody.Mass = 10000;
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
}
