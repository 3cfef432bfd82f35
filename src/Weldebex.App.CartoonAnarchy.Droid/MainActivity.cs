/*
 * Android entry point that hosts the game. OnCreate builds the game object, limits it to both
 * landscape orientations, puts the game's own View on screen, then starts the game loop.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Weldebex.App.CartoonPhysics;
using Weldebex.Lib.Vrtc;
using Weldebex.Lib.Vrtc.Core;
using Weldebex.Lib.Vrtc.GUI.Controls;
using Weldebex.Lib.Vrtc.GUI.MessageBoxs;
using Weldebex.Lib.Vrtc.GUI.Screens;
using Weldebex.Lib.Vrtc.Parsing;
using Weldebex.Lib.Vrtc.Particles;
using Weldebex.Lib.Vrtc.Physics.Farseer.Common;
using Weldebex.Lib.Vrtc.Physics.Farseer.Dynamics;
using Weldebex.Lib.Vrtc.Physics.Farseer.Factories;
using Weldebex.Lib.Vrtc.Screens.Menus;
using Weldebex.Lib.Vrtc.Screens.Particles;
using Weldebex.Lib.Vrtc.Screens.Windows;
using Weldebex.Lib.Vrtc.Sensors;

namespace Weldebex.App.CartoonAnarchy.Droid
{
    /// <summary>
    /// Listing orientation, keyboard and screen-size changes in ConfigurationChanges makes Android
    /// hand those changes to the running activity instead of recreating it, so the game isn't
    /// rebuilt on rotation. SingleInstance keeps one instance in its own task.
    /// </summary>
    [Activity(Label = "The Chaotic Workshop"
        , MainLauncher = true
        , Icon = "@drawable/Icon"
        , Theme="@style/Theme.Splash",AlwaysRetainTaskState=true, LaunchMode=Android.Content.PM.LaunchMode.SingleInstance
        , ScreenOrientation=ScreenOrientation.UserLandscape
        , ConfigurationChanges=ConfigChanges.Orientation|ConfigChanges.KeyboardHidden|ConfigChanges.Keyboard|ConfigChanges.ScreenSize)]
    public class MainActivity : AndroidGameActivity
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {            
            base.OnCreate(bundle);

            var game = new CartoonSandboxGame();
            game.GraphicsDeviceManager.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
            // The View comes from the game's service container, so the game must be constructed
            // before the content view can be set.
            SetContentView((View)game.Services.GetService(typeof(View)));
            game.Run();
        }
    }
}
