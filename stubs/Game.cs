/*
 * Stand-in for the game that loads the mod (its Verse and UnityEngine API), which is not on these
 * machines: only the members the mod uses. The mod patches the getters and the focus handler, so
 * they are never inlined.
 */
using System;
using System.Runtime.CompilerServices;

namespace Verse
{
    /// <summary>
    /// The game runs the static constructor of each class marked with this while loading.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticConstructorOnStartupAttribute : Attribute
    {
    }

    public static class Prefs
    {
        /// <summary>
        /// The game's own value, which a caller can set.
        /// </summary>
        public static bool RunInBackground { [MethodImpl(MethodImplOptions.NoInlining)] get; set; }
    }

    public static class UnityData
    {
        public static bool isFocused { [MethodImpl(MethodImplOptions.NoInlining)] get; set; }
    }

    public class Root
    {
        /// <summary>
        /// The focus the game's handler was last handed; null until it runs.
        /// </summary>
        public bool? handledFocus;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnApplicationFocus(bool focus)
        {
            handledFocus = focus;
        }
    }

    public static class Log
    {
        public static void Message(string text)
        {
            Console.WriteLine(text);
        }

        public static void Error(string text)
        {
            Console.Error.WriteLine(text);
        }
    }
}

namespace UnityEngine
{
    public static class Application
    {
        public static bool runInBackground { get; set; }
    }
}
