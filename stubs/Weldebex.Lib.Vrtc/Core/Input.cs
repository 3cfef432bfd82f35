// Stand-in for the maker's engine Weldebex.Lib.Vrtc: mouse, keyboard and touch input read once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Weldebex.Lib.Vrtc.Core.Input
{
    public enum MouseButtons { Left, Right, Middle, LeftButton = Left }

    public class vxInputManager
    {
        public MouseState MouseState, PreviousMouseState;
        public KeyboardState KeyboardState, PreviousKeyboardState;
        private KeyboardState keysDown;
        public TouchCollection TouchCollection;
        public Vector2 Cursor, PreviousCursor;
        public bool ShowCursor = true;
        public Texture2D CursorSprite, CursorSpriteClicked;
        public string TypedText = "";
        private readonly StringBuilder typed = new StringBuilder();
        private readonly List<Keys> keysPressed = new List<Keys>();
        private static int buttonsPressed;
        private int pressesSinceDraw, releasesSinceDraw, drawPresses, drawReleases;
        private bool drawing;

        public vxInputManager(Game game)
        {
            game.Window.TextInput += (sender, e) => typed.Append(e.Character);
            game.Window.KeyDown += (sender, e) => keysPressed.Add(e.Key);
            WatchMouseButtons();
        }

        // A press and release between two frames still counts as one frame pressed: SDL tells of each button press.
        private static unsafe void WatchMouseButtons()
        {
            if (NativeLibrary.TryLoad("libSDL2-2.0.so.0", out IntPtr sdl) && NativeLibrary.TryGetExport(sdl, "SDL_AddEventWatch", out IntPtr addEventWatch))
                ((delegate* unmanaged[Cdecl]<delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>, IntPtr, void>)addEventWatch)(&OnSdlEvent, IntPtr.Zero);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvCdecl) })]
        private static unsafe int OnSdlEvent(IntPtr data, IntPtr sdlEvent)
        {
            if (*(uint*)sdlEvent == 0x401)
                buttonsPressed |= 1 << *((byte*)sdlEvent + 16);
            return 1;
        }

        private static ButtonState Latched(ButtonState state, int sdlButton)
        {
            return (buttonsPressed & (1 << sdlButton)) != 0 ? ButtonState.Pressed : state;
        }

        public void Update()
        {
            PreviousMouseState = MouseState;
            PreviousKeyboardState = keysDown;
            PreviousCursor = Cursor;
            MouseState m = Mouse.GetState();
            MouseState = new MouseState(m.X, m.Y, m.ScrollWheelValue, Latched(m.LeftButton, 1), Latched(m.MiddleButton, 2), Latched(m.RightButton, 3), m.XButton1, m.XButton2);
            buttonsPressed = 0;
            KeyboardState = keysDown = new KeyboardState(Keyboard.GetState().GetPressedKeys().Union(keysPressed).ToArray());
            keysPressed.Clear();
            TouchCollection = TouchPanel.GetState();
            Cursor = TouchCollection.Count > 0 ? TouchCollection[0].Position : MouseState.Position.ToVector2();
            for (int b = 0; b < 3; b++)
            {
                if (IsNewMouseButtonPress((MouseButtons)b)) pressesSinceDraw |= 1 << b;
                if (IsNewMouseButtonRelease((MouseButtons)b)) releasesSinceDraw |= 1 << b;
            }
            TypedText = typed.ToString();
            typed.Clear();
        }

        // The keys go to nobody else this frame; still held next frame, they are not new presses.
        public void BlockKeyboard()
        {
            KeyboardState = PreviousKeyboardState = new KeyboardState();
            TypedText = "";
        }

        public int ScrollWheelDelta => MouseState.ScrollWheelValue - PreviousMouseState.ScrollWheelValue;

        private static ButtonState Button(MouseState state, MouseButtons button)
        {
            return button == MouseButtons.Right ? state.RightButton : button == MouseButtons.Middle ? state.MiddleButton : state.LeftButton;
        }

        public bool IsMouseButtonPressed(MouseButtons button) => Button(MouseState, button) == ButtonState.Pressed;

        // GUI items that the game updates while drawing see the presses and releases made since the last drawn frame,
        // as they would at full frame rate when the fixed time step runs several updates for one draw.
        public void BeginDraw()
        {
            drawing = true;
            drawPresses = pressesSinceDraw;
            drawReleases = releasesSinceDraw;
            pressesSinceDraw = releasesSinceDraw = 0;
        }

        public void EndDraw() { drawing = false; }

        public bool IsNewMouseButtonPress(MouseButtons button) => drawing ? (drawPresses & 1 << (int)button) != 0 :
            Button(MouseState, button) == ButtonState.Pressed && Button(PreviousMouseState, button) == ButtonState.Released;

        public bool IsNewMouseButtonRelease(MouseButtons button) => drawing ? (drawReleases & 1 << (int)button) != 0 :
            Button(MouseState, button) == ButtonState.Released && Button(PreviousMouseState, button) == ButtonState.Pressed;

        public bool IsNewTouchPressed() => TouchCollection.Count > 0 && TouchCollection[0].State == TouchLocationState.Pressed;

        public bool IsTouchReleased() => TouchCollection.Count > 0 && TouchCollection[0].State == TouchLocationState.Released;

        public bool IsNewMainInputDown() => IsNewMouseButtonPress(MouseButtons.Left) || IsNewTouchPressed();

        public bool IsNewMainInputUp() => IsNewMouseButtonRelease(MouseButtons.Left) || IsTouchReleased();

        public bool IsNewKeyPress(Keys key) => KeyboardState.IsKeyDown(key) && PreviousKeyboardState.IsKeyUp(key);

        public void DrawCursor(SpriteBatch spriteBatch)
        {
            Texture2D sprite = IsMouseButtonPressed(MouseButtons.Left) && CursorSpriteClicked != null ? CursorSpriteClicked : CursorSprite;
            if (ShowCursor && sprite != null)
                spriteBatch.Draw(sprite, new Rectangle((int)Cursor.X, (int)Cursor.Y, 24, 24), Color.White);
        }
    }

    public static class Accelerometer
    {
        public static void Initialize()
        {
        }
    }
}

namespace Weldebex.Lib.Vrtc.Core.Input.Events
{
    public class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndex PlayerIndex { get; }

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }
    }
}
