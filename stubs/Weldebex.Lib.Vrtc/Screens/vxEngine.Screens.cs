// Stand-in for the maker's engine Weldebex.Lib.Vrtc: the engine's screen stack.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Weldebex.Lib.Vrtc.Screens;

namespace Weldebex.Lib.Vrtc.Core
{
    public partial class vxEngine
    {
        List<vxGameBaseScreen> screens = new List<vxGameBaseScreen>();
        List<vxGameBaseScreen> screensToUpdate = new List<vxGameBaseScreen>();

        public void AddScreen(vxGameBaseScreen screen, PlayerIndex? controllingPlayer = null)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.Engine = this;
            screen.IsExiting = false;
            screens.Add(screen);
            screen.LoadContent();
        }

        public void RemoveScreen(vxGameBaseScreen screen)
        {
            if (!screens.Remove(screen))
                return;
            screensToUpdate.Remove(screen);
            screen.UnloadContent();
        }

        public vxGameBaseScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        public void UpdateScreens(GameTime gameTime)
        {
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);
            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;
            while (screensToUpdate.Count > 0)
            {
                vxGameBaseScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
                if (screen.ScreenState == vxScreenState.TransitionOn || screen.ScreenState == vxScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(InputManager);
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public void DrawScreens(GameTime gameTime)
        {
            foreach (vxGameBaseScreen screen in screens.ToArray())
                screen.Draw(gameTime);
        }
    }
}
