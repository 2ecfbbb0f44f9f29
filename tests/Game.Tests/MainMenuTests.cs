/*
 * Drives the main menu through its GUI. Elements are found by kind and text in Engine.Gui, the
 * last frame's element list, then clicked or edited, and a couple of frames are run for the next
 * screen. Save files are written in the binary layout the game reads, with a CRC32 checksum
 * appended, to check loading, saving, overwriting and deleting. Options are checked both in
 * Settings.Instance and in the settings.xml they are written to. Level loads and quitting are read
 * from Engine after the menu's fade.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    /// <summary>Level 1 as the host loads it: MainMenu on a camera with a blank skin, textures and clips; then its fade-in.</summary>
    static void StartMenu()
    {
        // ClearScene is used instead of Scene.Fresh, so GameGlobals set between two StartMenu
        // calls reach the second start.
        Engine.ClearScene();
        MainMenu menu = Scene.Make("Main Camera", typeof(Camera), typeof(MainMenu)).GetComponent<MainMenu>();
        menu.guiSkin = new GUISkin();
        menu.textureBgMainDE = menu.textureBgMainEN = menu.textureBgOptions = menu.textureBgCredits = new Texture2D();
        menu.textureBgDayChanged = menu.textureBgLoading = new Texture2D();
        menu.music = menu.sfxButton = Engine.Clip(1);
        // The 60 frames cover the fade-in before anything is clicked.
        Scene.Run(60);
    }

    static string T(string key) { return TextManager.Instance.GetText(key); }

    static bool Shown(string text) { return Engine.Gui.Any(e => e.Text == text); }

    /// <summary>Index of the n-th element of this kind (and text) in the last frame.</summary>
    static int Nth(string kind, int n, string text = null)
    {
        // ElementAt throws when fewer than n + 1 elements match, so a missing element fails the
        // test.
        return Enumerable.Range(0, Engine.Gui.Count).Where(i => Engine.Gui[i].Kind == kind && (text == null || Engine.Gui[i].Text == text)).ElementAt(n);
    }

    /// <summary>Clicks the button with this text (an "ID_" key is looked up) and runs until the next screen is drawn.</summary>
    static void Click(string text)
    {
        // Empty text, used for unlabelled option buttons, matches only elements whose text is "".
        Engine.Click(Nth("button", 0, text.StartsWith("ID_") ? T(text) : text));
        Scene.Run(2);
    }

    /// <summary>In the load list: selects the file, ID_LOAD, and confirms.</summary>
    static void LoadFile(string name)
    {
        Click(name);
        Click("ID_LOAD");
        Click("ID_YES");
    }

    static void Type(string text)
    {
        Engine.SetValue(Nth("textfield", 0), text);
        Scene.Run(2);
    }

    static int[] Counts()
    {
        return new[] { GameGlobals.score, GameGlobals.rang, GameGlobals.spieltage, GameGlobals.unfallfreieTage, GameGlobals.erfolgreicheEinsaetze, GameGlobals.fehlalarmEinsaetze };
    }

    /// <summary>A save as SaveGame writes it (six Int32, then Singles), cut after the given number of fields, with the checksum.</summary>
    static string WriteSave(string folder, string name, int fields)
    {
        string path = Path.Combine(folder, name);
        using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
            for (int i = 0; i < fields; i++)
                if (i < 6) bw.Write(new[] { 1234, 1, 5, 3, 9, 2 }[i]); else bw.Write(i / 100f);
        // The checksum follows the fields, so anything appended afterwards, as for bad.sav, fails
        // the check.
        Crc32.CalcAndAppendChecksum(path);
        return path;
    }

    static Settings.Data SavedSettings(string folder)
    {
        using (FileStream f = File.OpenRead(Path.Combine(folder, "settings.xml")))
            return (Settings.Data)new XmlSerializer(typeof(Settings.Data)).Deserialize(f);
    }

    [Fact]
    public void NewGameAsksAboutTheTutorialThenFadesAndLoadsTheAirportWithTheDetailSettings()
    {
        Scene.Fresh();
        Settings.Instance.CanSkipTutorial = true;
        Settings.Instance.ObjectDetail = 0;
        Settings.Instance.RealtimeReflections = 2;
        Settings.Instance.MonitoringCameras = 1;
        StartMenu();
        Click("ID_NEW_GAME");
        Assert.True(Shown(T("ID_ASK_TUTORIAL")));
        Click("ID_NO");
        Scene.Run(60);
        // After No, the first 60 frames are still fading and no level is loaded; by 120 frames,
        // level 2 is.
        Assert.Equal(-1, Engine.LoadedLevel);
        Scene.Run(60);
        Assert.Equal(2, Engine.LoadedLevel);
        Assert.True(GameGlobals.skip_tutorial && GameGlobals.neues_spiel);
        Assert.Equal((0, 2, 1), (GameGlobals.object_detail, GameGlobals.realtime_reflections, GameGlobals.monitor_cameras));
    }

    [Fact]
    public void LoadGameReadsACheckedSaveIntoGameGlobalsAndRefusesABadOne()
    {
        string folder = Scene.Fresh();
        WriteSave(folder, "good.sav", 22);
        // short.sav has a valid checksum but only two fields, so it is refused for its length.
        WriteSave(folder, "short.sav", 2);
        File.AppendAllText(WriteSave(folder, "bad.sav", 22), "x");
        GameGlobals.neues_spiel = true;
        StartMenu();
        Click("ID_LOAD_GAME");
        LoadFile("bad.sav");
        Assert.True(Shown(T("ID_ERROR_LOAD")));
        // A refused load must leave score at zero.
        Assert.Equal(0, GameGlobals.score);
        Click("ID_CLOSE");
        LoadFile("short.sav");
        Assert.True(Shown(T("ID_ERROR_LOAD")));
        Click("ID_CLOSE");
        LoadFile("good.sav");
        Scene.Run(120);
        Assert.Equal(2, Engine.LoadedLevel);
        Assert.False(GameGlobals.neues_spiel);
        Assert.Equal(new[] { 1234, 1, 5, 3, 9, 2 }, Counts());
        Assert.Equal(0.21f, GameGlobals.florian11_wasserfuellstand);
    }

    [Fact]
    public void DayResultsShowTheShiftAndRankAndContinueLoadsTheNextShift()
    {
        Scene.Fresh();
        StartMenu();
        GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_BEENDET_ZAUNKONTROLLE_MANGELHAFT;
        GameGlobals.spieltage = 7;
        GameGlobals.unfallfreieTage = 4;
        GameGlobals.score = 1800;
        GameGlobals.rang = 1;
        StartMenu();
        string[] shown = Engine.Gui.Select(e => e.Text).ToArray();
        foreach (string text in new[] { T("ID_SCHICHT_BEENDET_ZAUNKONTROLLE_MANGELHAFT"), "7", "4", "1800", T("ID_RANG_02") })
            Assert.Contains(text, shown);
        // Score 1800 at rang 1 shows rank 02 and a promotion line naming rank 03 with 700 points
        // still to go.
        Assert.Contains(T("ID_AUFSTIEG").Replace("$PUNKTE$", "700 " + T("ID_PUNKTE")) + " " + T("ID_AUFSTIEG_RANG_03"), shown);
        Click("ID_CANCEL");
        Assert.True(Shown(T("ID_CONFIRM_CANCEL")));
        Click("ID_NO");
        Click("ID_CONTINUE");
        Scene.Run(120);
        Assert.Equal(2, Engine.LoadedLevel);
    }

    [Fact]
    public void SaveGameFromTheResultsWritesANamedCheckedFileThatLoadsBack()
    {
        string folder = Scene.Fresh();
        StartMenu();
        GameGlobals.score = 1234;
        GameGlobals.spieltage = 5;
        GameGlobals.florian11_wasserfuellstand = 0.75f;
        StartMenu();
        Click("ID_SAVE");
        Assert.True(Shown(T("ID_NEW_SAVEGAME")));
        Click("ID_SAVE");
        Type("Abcdefghijklmnopqrstu.txt"); // 25 characters: the field keeps 24, and the cut extension becomes .sav
        Click("ID_OK");
        string file = Path.Combine(folder, "Abcdefghijklmnopqrstu.sav");
        Assert.True(Crc32.VerifyChecksum(file));
        Assert.Single(Directory.GetFiles(folder, "*.sav*"));

        GameGlobals.score = 1500;
        Click("ID_SAVE");
        Click("ID_SAVE");
        Type("Abcdefghijklmnopqrstu");
        Click("ID_OK");
        // Saving under an existing name must ask before overwriting.
        Assert.True(Shown(T("ID_CONFIRM_OVERWRITE")));
        Click("ID_YES");
        // Counts are taken after the overwrite, so the reload must return the score-1500 state.
        int[] saved = Counts();
        Click("ID_CANCEL");
        Assert.True(Shown(T("ID_QUIT")));

        Scene.Fresh();
        // The fresh scene is pointed back at the old folder so the save written above is listed.
        Engine.PersistentDataPath = folder;
        StartMenu();
        Click("ID_LOAD_GAME");
        LoadFile("Abcdefghijklmnopqrstu.sav");
        Assert.Equal(saved, Counts());
        Assert.Equal(0.75f, GameGlobals.florian11_wasserfuellstand);
    }

    [Fact]
    public void DeleteRemovesASaveFromTheSaveListAndFromTheLoadListAfterConfirming()
    {
        string folder = Scene.Fresh();
        File.WriteAllText(Path.Combine(folder, "a.sav"), "a");
        File.WriteAllText(Path.Combine(folder, "b.sav"), "b");
        StartMenu();
        StartMenu();
        Click("ID_SAVE");
        // These files hold plain text, not saves, since only deleting them is checked.
        Click("b.sav");
        Click("ID_DELETE");
        Assert.True(Shown(T("ID_CONFIRM_DELETE")) && File.Exists(Path.Combine(folder, "b.sav")));
        Click("ID_YES");
        Assert.False(Shown("b.sav"));
        Assert.True(Shown("a.sav"));
        Click("ID_CANCEL");
        Click("ID_CANCEL");
        Click("ID_YES");
        Click("ID_LOAD_GAME");
        Click("a.sav");
        Click("ID_DELETE");
        Assert.True(File.Exists(Path.Combine(folder, "a.sav")));
        Click("ID_YES");
        Assert.Empty(Directory.GetFiles(folder, "*.sav"));
        Assert.DoesNotContain(Engine.Gui, e => e.Kind == "button" && e.Text == "a.sav");
    }

    [Fact]
    public void OptionsOkSavesAndAppliesCancelRestoresAndResetKeepsTheSkipTutorialChoice()
    {
        string folder = Scene.Fresh();
        Settings.Instance.CanSkipTutorial = true;
        Settings.Instance.Save();
        StartMenu();
        Click("ID_OPTIONS");
        Engine.SetValue(Nth("slider", 0), 0.25f);
        Engine.SetValue(Nth("slider", 1), 0.5f);
        for (int i = 0; i < 4; i++) Engine.SetValue(Nth("toolbar", i), new[] { 2, 0, 2, 2 }[i]);
        Engine.Click(Nth("button", 0, ""));
        // Two unlabelled buttons change the resolution and quality labels. Screen.width stays 1280
        // until OK applies them.
        Engine.Click(Nth("button", 3, ""));
        Scene.Run(2);
        Assert.True(Shown("1024 x 768") && Shown(T("ID_QUALITY_BEAUTIFUL")));
        // The music slider takes effect at once on the camera's second AudioSource.
        Assert.Equal(0.25f, GameObject.Find("Main Camera").GetComponents<AudioSource>()[1].volume);
        Assert.Equal(1280, Screen.width);
        Click("ID_OK");
        Assert.Equal(0.5f, Engine.LastOneShotVolume); // the click after the effects slider moved
        Settings.Data s = SavedSettings(folder);
        Assert.Equal((0.25f, 0.5f, 2, 0, 2, 2, QualityLevel.Beautiful, 1024), (s.musicVolume, s.sfxVolume, s.objectDetail, s.realTimeReflection, s.monitoringCameras, s.lengthOfDay, s.qualityLevel, s.resolution.width));
        Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
        Assert.Equal((1024, 768), (Screen.width, Screen.height));

        Click("ID_OPTIONS");
        Engine.SetValue(Nth("slider", 0), 1f);
        Engine.SetValue(Nth("toolbar", 0), 0);
        Engine.SetValue(Nth("toolbar", 3), 0);
        // Cancel must discard the slider, toolbar and resolution changes and keep what OK saved.
        Engine.Click(Nth("button", 1, ""));
        Scene.Run(2);
        Assert.True(Shown("1280 x 720"));
        Click("ID_CANCEL");
        Assert.Equal((0.25f, 2, 2, 1024), (Settings.Instance.MusicVolume, Settings.Instance.ObjectDetail, Settings.Instance.LengthOfDay, Settings.Instance.ScreenWidth));
        Assert.Equal(1024, Screen.currentResolution.width);

        Click("ID_OPTIONS");
        // Reset applies defaults and writes settings.xml at once, keeping canSkipTutorial. The
        // Cancel after it restores the in-memory music volume, but the file keeps the reset
        // values.
        Click("ID_RESET");
        Assert.Equal((1f, 1, QualityLevel.Good), (Settings.Instance.MusicVolume, Settings.Instance.ObjectDetail, QualitySettings.currentLevel));
        Click("ID_CANCEL");
        Assert.Equal(0.25f, Settings.Instance.MusicVolume);
        s = SavedSettings(folder);
        Assert.True(s.musicVolume == 1f && s.canSkipTutorial);
    }

    [Fact]
    public void CreditsShowTheirTextsAndQuitEndsTheGameAfterTheFade()
    {
        Scene.Fresh();
        StartMenu();
        Click("ID_CREDITS");
        for (int i = 1; i <= 10; i++) Assert.True(Shown(T("ID_CREDITS_" + i.ToString("00"))));
        Click("ID_BACK");
        Click("ID_QUIT");
        // The quit request comes between 40 and 60 frames after the click, once the fade has run.
        Scene.Run(40);
        Assert.False(Engine.QuitRequested);
        Scene.Run(20);
        Assert.True(Engine.QuitRequested);
    }
}
