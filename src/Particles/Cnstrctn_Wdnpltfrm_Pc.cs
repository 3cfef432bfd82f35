/*
 * One of three loose pieces of a wooden platform: a dynamic box whose size comes from its piece
 * texture. The piece number picks the texture through GetPieceTexture before the base constructor
 * runs, then shifts the body sideways so the pieces lie side by side.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;

namespace Weldebex.App.CartoonPhysics.Particles
{
    public class Cnstrctn_Wdnpltfrm_Pc : ItemParticle
    {
        public Cnstrctn_Wdnpltfrm_Pc(vxEngine Engine, World world, Vector2 position, int PieceNumber)
            : base(Engine, GetPieceTexture(PieceNumber), world, position)
        {
            PhysicsBody = BodyFactory.CreateRectangle(world,
                ConvertUnits.ToSimUnits(Texture.Width),
                ConvertUnits.ToSimUnits(Texture.Height),
                1f, ConvertUnits.ToSimUnits(Position));
            PhysicsBody.BodyType = BodyType.Dynamic;
            PhysicsBody.Restitution = 0.25f;
            PhysicsBody.FixedRotation = false;
            // Piece 2 stays at the given position; piece 1 moves one texture width left and piece
            // 3 one width right.
            PhysicsBody.Position += ConvertUnits.ToSimUnits(new Vector2((PieceNumber - 2) * Texture.Width, 0));
        }

        /// <summary>
        /// Static because it feeds the base constructor call; any number other than 1 or 2 gives
        /// the third piece.
        /// </summary>
        static Texture2D GetPieceTexture(int PieceNumber)
        {
            switch (PieceNumber)
            {
                case 1: return Cnstrctn_Wdnpltfrm_0_Base.Pc1;
                case 2: return Cnstrctn_Wdnpltfrm_0_Base.Pc2;
                default: return Cnstrctn_Wdnpltfrm_0_Base.Pc3;
            }
        }
    }
}
