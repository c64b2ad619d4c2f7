/*
 * Keeps the game updating while its window lacks focus. At startup it patches two boolean getters
 * so they report true, and it stops the game's focus handler from running. Each patch reads a menu
 * setting named osWindows through reflection on every call, so a change to that setting applies at
 * once. If the setting can't be found, the default of true applies.
 */
using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using Verse;

namespace OSRunInBackgroundWindows
{
    /// <summary>
    /// RimWorld runs this static constructor once while loading, which is what applies the patches.
    /// </summary>
    [StaticConstructorOnStartup]
    public static class BackgroundFix
    {
        static BackgroundFix()
        {
            try
            {
                var harmony = new Harmony("os.runinbackground.windows");
                
                // 1. Spoof the properties to say "True" while the setting is enabled
                var getMethod = AccessTools.PropertyGetter(typeof(Prefs), nameof(Prefs.RunInBackground));
                // A missing target skips only that patch; the others still apply.
                if (getMethod != null)
                {
                    harmony.Patch(getMethod, postfix: new HarmonyMethod(typeof(BackgroundFix), nameof(Postfix_True)));
                }

                var focusMethod = AccessTools.PropertyGetter(typeof(UnityData), "isFocused");
                if (focusMethod != null)
                {
                    harmony.Patch(focusMethod, postfix: new HarmonyMethod(typeof(BackgroundFix), nameof(Postfix_True)));
                }

                // 2. Mute the Focus Gate entirely (Prefix)
                var onFocusMethod = AccessTools.Method(typeof(Verse.Root), "OnApplicationFocus");
                if (onFocusMethod != null)
                {
                    harmony.Patch(onFocusMethod, prefix: new HarmonyMethod(typeof(BackgroundFix), nameof(Prefix_MuteFocus)));
                }

                // Force Unity Engine to always run game logic
                Application.runInBackground = true;
                Log.Message("[OS Background - Windows] Background Run Protocol — NUCLEAR ACTIVE. (Focus Muted)");
            }
            catch (Exception ex)
            {
                // Patches applied before the exception stay active, and only the message is
                // logged.
                Log.Error("[OS Background - Windows] Critical Initialization Failure: " + ex.Message);
            }
        }

        /// <summary>
        /// As a postfix it runs after the original getter and overwrites its result only while the
        /// setting is on.
        /// </summary>
        public static void Postfix_True(ref bool __result)
        {
            if (GetMenuSetting("osWindows", true))
            {
                __result = true;
            }
        }

        /// <summary>
        /// Harmony binds focus by name to the original parameter; it is never read.
        /// </summary>
        public static bool Prefix_MuteFocus(bool focus)
        {
            if (GetMenuSetting("osWindows", true))
            {
                // Skip the original focus handler
                return false; 
            }
            return true; // Continue normally
        }

        /// <summary>
        /// Any break in the lookup chain falls back to the default; for example, without the menu
        /// add-on TypeByName returns null and the call returns true.
        /// </summary>
        private static bool GetMenuSetting(string fieldName, bool defaultValue)
        {
            try
            {
                Type menuModType = AccessTools.TypeByName("UtilityFrameworkMenu.MenuMod");
                if (menuModType != null)
                {
                    FieldInfo settingsField = AccessTools.Field(menuModType, "settings");
                    if (settingsField != null)
                    {
                        // Read as a static field; any failure here is caught and yields
                        // defaultValue.
                        object settingsObj = settingsField.GetValue(null);
                        if (settingsObj != null)
                        {
                            FieldInfo targetField = AccessTools.Field(settingsObj.GetType(), fieldName);
                            if (targetField != null)
                            {
                                return (bool)targetField.GetValue(settingsObj);
                            }
                        }
                    }
                }
            }
            catch { /* Fallback to default */ }
            return defaultValue;
        }
    }
}
