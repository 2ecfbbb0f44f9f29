/*
 * Checks Settings on a fresh data folder: defaults are written on first access, a saved value
 * survives Load, and a file carrying another version string is reset.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsAreWrittenWithDefaultsKeptAcrossLoadsAndResetOnAnotherVersion()
    {
        string folder = Scene.Fresh();
        Settings settings = Settings.Instance;
        string file = Path.Combine(folder, "settings.xml");
        Assert.True(File.Exists(file));
        Assert.Equal(1, settings.ObjectDetail);
        Assert.Equal(1280, settings.ScreenWidth);

        settings.MusicVolume = 0.25f;
        settings.Save();
        settings.MusicVolume = 1;
        Assert.True(settings.Load());
        Assert.Equal(0.25f, settings.MusicVolume);

        File.WriteAllText(file, File.ReadAllText(file).Replace(Settings.VERSION, "VERSION 1.2"));
        Scene.Fresh();
        // Fresh picks a new temporary folder, so the old one is set back before the instance is
        // rebuilt.
        Engine.PersistentDataPath = folder;
        Assert.Equal(1f, Settings.Instance.MusicVolume);
        Assert.Contains(Settings.VERSION, File.ReadAllText(file));
    }
}
