/*
 * Three art providers that set colours for the game's dialogs, file-dialog rows and text boxes:
 * black text on white, with orange behind a hovered row or box. The dialog provider also loads a
 * background texture through the game's content manager, so content loading must be available when
 * it is built. It scales its padding by the engine's screen-size scaler.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.ArtProviders;

namespace Weldebex.App.CartoonPhysics
{
    public class DialogArtProvider : vxDialogArtProvider
    {
        public DialogArtProvider(vxEngine Engine) : base(Engine)
        {
            BackgroundColour = Color.White;
            TextColour = Color.Black;
            BackgroundImage = Engine.Game.Content.Load<Texture2D>("Textures/lvl_slct_bckgrnd/lvl_slct_bckgrnd");
            Padding = new Vector2(30, 30) * vxEngine.ScreenSizeScaler;
        }
    }

    public class FileDialoglItemArtProvider : vxArtProviderBase
    {
        public FileDialoglItemArtProvider(vxEngine Engine) : base(Engine)
        {
            BackgroundColour = Color.White;
            TextColour = Color.Black;
            BackgroundHoverColour = Color.Orange;
        }
    }

    public class TextboxArtProvider : vxArtProviderBase
    {
        public TextboxArtProvider(vxEngine Engine) : base(Engine)
        {
            BackgroundColour = Color.White;
            TextColour = Color.Black;
            BackgroundHoverColour = Color.Orange;
        }
    }
}
