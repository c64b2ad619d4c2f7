/*
 * Does the game's part on load and no more: runs the static constructor of each
 * [StaticConstructorOnStartup] class in the mod, then reads what the mod patches while the window
 * lacks focus. A first argument, true or false, sets the menu add-on's osWindows.
 */
using System;
using System.Runtime.CompilerServices;
using OSRunInBackgroundWindows;
using UnityEngine;
using UtilityFrameworkMenu;
using Verse;

foreach (Type type in typeof(BackgroundFix).Assembly.GetTypes())
{
    if (type.IsDefined(typeof(StaticConstructorOnStartupAttribute), false))
    {
        RuntimeHelpers.RunClassConstructor(type.TypeHandle);
    }
}
if (args.Length > 0)
{
    MenuMod.settings.osWindows = bool.Parse(args[0]);
}

// The window has lost focus, so the game's own values are false.
Prefs.RunInBackground = false;
UnityData.isFocused = false;
Console.WriteLine("Prefs.RunInBackground: " + Prefs.RunInBackground);
Console.WriteLine("UnityData.isFocused: " + UnityData.isFocused);
Console.WriteLine("Application.runInBackground: " + Application.runInBackground);
var root = new Root();
root.OnApplicationFocus(false);
Console.WriteLine("Game's focus handler ran: " + (root.handledFocus != null));
