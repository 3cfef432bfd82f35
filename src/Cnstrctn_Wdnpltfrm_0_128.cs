/*
 * A 128-pixel wooden flat platform. The base class, given a width of 128, builds the body. This
 * class assigns the normal, diagram and charred textures, each drawn from its centre.
 */
#region Using_Directive
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Core.State;
using Weldebex.Lib.Vrtc.Core.Draw;
using Weldebex.Lib.Vrtc.Core.Entities;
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
using Weldebex.Lib.Vrtc.Physics.Farseer.ViewPerspective;
#endregion

namespace Weldebex.App.CartoonPhysics
{
    #region Cnstrctn_Wdnpltfrm_0_128
    public class Cnstrctn_Wdnpltfrm_0_128 : Cnstrctn_Wdnpltfrm_0_Base
    {
        #region Static
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        /// <summary>
        /// Read once in the constructor, so it must be assigned before any instance is created, or
        /// that instance's alternate texture stays null.
        /// </summary>
        public static Texture2D CharredTexture;
        #endregion

        /// <summary>
        /// The 128 is the width handed to the shared wooden-platform base.
        /// </summary>
        public Cnstrctn_Wdnpltfrm_0_128(vxEngine Engine, World world, Vector2 position) :
            base(Engine, world, position, 128)
        {
            // Initialize
            #region Initialize

            ItemType = ItemTypes.Cnstrctn_Wdnpltfrm_0_128;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;

            Texture_Alt = CharredTexture;

            Origin = new Vector2(Texture.Width / 2f, Texture.Height / 2f);
            Origin_Dia = new Vector2(Texture_Dia.Width / 2f, Texture_Dia.Height / 2f);

            // The charred texture shares the main texture's origin, so the charred image lines up
            // with the normal one.
            Origin_Alt = Origin;

            #endregion
        }
    }
    #endregion
}
