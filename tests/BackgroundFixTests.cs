using System;
using System.IO;
using System.Runtime.CompilerServices;
using OSRunInBackgroundWindows;
using UnityEngine;
using UtilityFrameworkMenu;
using Verse;
using Xunit;

/// <summary>
/// Runs BackgroundFix's static constructor once, as the game does on load, then calls the game's
/// getters and focus handler. The patches stay for the process, so the tests share one class and
/// run one at a time; the game's own values stay false, as when the window lacks focus.
/// </summary>
public class BackgroundFixTests
{
    private static readonly string loadOutput;

    static BackgroundFixTests()
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        RuntimeHelpers.RunClassConstructor(typeof(BackgroundFix).TypeHandle);
        Console.SetOut(console);
        loadOutput = output.ToString();
    }

    private static bool HandlerRuns()
    {
        var root = new Root();
        root.OnApplicationFocus(false);
        return root.handledFocus == false;
    }

    private static void AssertPatched(bool patched)
    {
        Assert.Equal(patched, Prefs.RunInBackground);
        Assert.Equal(patched, UnityData.isFocused);
        Assert.Equal(!patched, HandlerRuns());
    }

    [Fact]
    public void LoadLogsItsMessageAndRunsInBackground()
    {
        Assert.Contains("[OS Background - Windows] Background Run Protocol", loadOutput);
        Assert.True(Application.runInBackground);
    }

    [Fact]
    public void SettingOnReportsTrueAndMutesFocus()
    {
        AssertPatched(true);
    }

    [Fact]
    public void SettingIsReadOnEveryCall()
    {
        try
        {
            MenuMod.settings.osWindows = false;
            AssertPatched(false);
            MenuMod.settings.osWindows = true;
            AssertPatched(true);
        }
        finally
        {
            MenuMod.settings.osWindows = true;
        }
    }

    [Fact]
    public void MissingSettingsDefaultToOn()
    {
        MenuSettings settings = MenuMod.settings;
        try
        {
            MenuMod.settings = null;
            AssertPatched(true);
        }
        finally
        {
            MenuMod.settings = settings;
        }
    }
}
