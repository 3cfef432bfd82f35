// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the engine's current scene and its drawing helpers.
using Weldebex.Lib.Vrtc.Core.Scenes;
using Weldebex.Lib.Vrtc.Graphics;

namespace Weldebex.Lib.Vrtc.Core
{
    public partial class vxEngine
    {
        vxAssetCreator assetCreator;
        vxLineBatch lineBatch;

        public vxScene2D Current2DSceneBase { get; set; }

        public vxAssetCreator AssetCreator
        {
            get { return assetCreator ??= new vxAssetCreator(GraphicsDevice); }
        }

        public vxLineBatch LineBatch
        {
            get { return lineBatch ??= new vxLineBatch(GraphicsDevice); }
        }
    }
}
