// Plays Android's part: finds the activity marked MainLauncher in the game, creates it and calls OnCreate.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main()
        {
            Assembly game = Assembly.Load("CartoonPhysics");
            Type launcher = game.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(launcher);
            activity.PerformCreate(null);
        }
    }
}
