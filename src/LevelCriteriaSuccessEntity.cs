/*
 * A level-criteria entity that marks success. When its criteria sound fires, it runs the base
 * behaviour, plays the shared success sound at full volume and switches to CriteriaMetTexture.
 * StopSimulation lets the base reset first and then restores the main texture, so a rerun starts
 * looking unmet. Textures are static and shared by every instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;

namespace Weldebex.App.CartoonPhysics
{
    /// <summary>
    /// Class that is a success tigger entity for level criteria.
    /// </summary>
   public class LevelCriteriaSuccessEntity : LevelCriteriaEntity
    {
        #region Instance Vars
        public static CrtnTexturePack Textures = new CrtnTexturePack();
        public static Texture2D CriteriaMetTexture;
        #endregion

        #region Constructor
        public LevelCriteriaSuccessEntity(vxEngine Engine, World world, Vector2 position)
            : base(Engine, world, position)
        {
            ItemType = ItemTypes.LevelCriteriaEntity;

            Texture = Textures.Main;
            Texture_Dia = Textures.Diagram;
        }
        #endregion

        #region Code

        public override void PlayCriteriaSound()
        {
            base.PlayCriteriaSound();

            PlaySound(this, SuccessDialog.SndFx_Success, 1f, 0);

            // The texture stays on CriteriaMetTexture until StopSimulation resets it.
            Texture = CriteriaMetTexture;
        }

        public override void StopSimulation()
        {
            base.StopSimulation();

            Texture = Textures.Main;
        }

        #endregion
    }
}
