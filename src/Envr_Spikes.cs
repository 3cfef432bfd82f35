/*
 * A strip of spikes: a fixed, non-rotating 128x32 pixel rectangle with some restitution, drawn
 * from the centre of its shared textures.
 */
#region Using_Directive
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.Draw;
using Weldebex.Lib.Vrtc.Core.Entities;
using Weldebex.Lib.Vrtc.Core.State;
using Weldebex.Lib.Vrtc.Graphics;
using Weldebex.Lib.Vrtc.Graphics.Animation;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Farseer = Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Collision;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common.ConvexHull;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common.Decomposition;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Contacts;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics.Joints;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Weldebex.App.CartoonPhysics
{
    #region Envr_Spikes
    public class Envr_Spikes : ItemBase
    {
        #region Static
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        #endregion
        
        /// <summary>
        /// The base constructor used here takes no texture; the pack textures are assigned below.
        /// </summary>
        public Envr_Spikes(vxEngine Engine, World world, Vector2 position) :
            base(Engine, world, position)
        {
            // Initialize
            #region Initialize
           
            ItemType = ItemTypes.Envr_Spikes;

            // The width and height are converted from pixels to sim units, with density 1, centred
            // on the stored Position.
            PhysicsBody = BodyFactory.CreateRectangle(world,
                ConvertUnits.ToSimUnits(128),
                ConvertUnits.ToSimUnits(32), 1, ConvertUnits.ToSimUnits(Position));
            // The mass is set while the body is still dynamic, before it is switched to static.
            PhysicsBody.Mass = 10000;
            PhysicsBody.BodyType = BodyType.Static;
            // A restitution of 0.25 gives bodies that land on the spikes a small bounce.
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = true;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            // The main and diagram textures are each centred on their own size, lining up with the
            // rectangle centred on the body.
            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);
                        
            #endregion
        }
    }
    #endregion
}
