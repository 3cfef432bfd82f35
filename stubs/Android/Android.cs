// Stand-in for Android and for MonoGame's AndroidGameActivity: what MainActivity uses.
using System;

namespace Android.OS { public class Bundle { } }
namespace Android.Views { public class View { } }
namespace Android.Content.PM
{
    public enum LaunchMode { SingleInstance }
    public enum ScreenOrientation { UserLandscape }
    [Flags] public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
}
namespace Android.Runtime
{
    public static class ResourceIdManager { public static void UpdateIdValues() { } }
}
namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        // What Android does when it starts the activity.
        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
        /// <summary>
        /// Does nothing in this stub; on Android it makes the given view the activity's content,
        /// shown on screen.
        /// </summary>
        public void SetContentView(Android.Views.View view) { }
    }
}
namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity { }
}
