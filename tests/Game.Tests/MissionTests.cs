using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    static string T(string key) { return TextManager.Instance.GetText(key); }

    /// <summary>The text table loaded (MainCode's Awake does it), VisSky and "Main" with a MessageDisplay as the airport scene has them.</summary>
    static MessageDisplay Main()
    {
        TextManager.Instance.LoadTexts("Texts", Settings.Instance.Language);
        Scene.Make("VisSky", typeof(VisSky));
        GameObject main = Scene.Make("Main");
        main.active = false;
        MessageDisplay display = main.AddComponent<MessageDisplay>();
        display.skin = new GUISkin();
        display.message_box_tastenbeschreibung = Scene.Make("Camera_HUD/box_tasten");
        display.message_box_missionsbeschreibung = Scene.Make("Camera_HUD/box_mission");
        display.message_box_stopuhr = Scene.Make("Camera_HUD/box_stopuhr");
        main.active = true;
        return display;
    }

    [Fact]
    public void DispatchTextsJoinUnitPlaceTypeAndRunwayFromTheTextTable()
    {
        Scene.Fresh();
        MessageDisplay display = Main();

        GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04;
        CreateMissionText.CreateNewMissionTextFire(GameGlobals.EINSATZART.FEUER_BAUM, FireInfo.EINSATZORT.TANKSTELLE);
        Assert.Equal(T("MISSION_FLORIAN_4") + T("MISSION_POSITION_TANKSTELLE") + T("MISSION_TYPE_FEUER_BAUM") + T("MISSION_MAP_POSITION"), display.mission_text);

        GameGlobals.flugzeug_typ = GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_ANTONOV;
        GameGlobals.fahrwerk_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_14R;
        CreateMissionText.CreateNewMissionTextFahrwerk();
        Assert.Equal(T("MISSION_FLORIAN_4") + T("MISSION_FAHRWERKUEBERHITZUNG_TYP_ANTONOV") + T("MISSION_POSITION_FAHRWERKUEBERHITZUNG_14R") + T("MISSION_MAP_POSITION"), display.mission_text);

        // Calls to the approach fire, landing and crash address all units.
        GameGlobals.burning_flugzeug_typ = GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_747;
        GameGlobals.burning_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_32L;
        CreateMissionText.CreateNewMissionTextAnflugbrand(1);
        Assert.Equal(T("MISSION_FLORIAN_ALL") + T("MISSION_ANFLUGBRAND_TYP_747") + T("MISSION_ANFLUGBRAND_LEFT") + T("MISSION_POSITION_ANFLUGBRAND_32L") + T("MISSION_MAP_POSITION"), display.mission_text);

        GameGlobals.notlandung_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_24;
        CreateMissionText.CreateNewMissionTextNotlandung();
        Assert.Equal(T("MISSION_FLORIAN_ALL") + T("MISSION_NOTLANDUNG_24") + T("MISSION_MAP_POSITION"), display.mission_text);

        GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_14L;
        CreateMissionText.CreateNewMissionTextCrash();
        Assert.Equal(T("MISSION_FLORIAN_ALL") + T("MISSION_CRASH_14L") + T("MISSION_MAP_POSITION"), display.mission_text);

        // The refuelling watch has no map hint; the needle mission names the aircraft.
        GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11;
        CreateMissionText.CreateNewMissionTextBetankung(TankMissionPresets.EINSATZORT.FRACHTTERMINAL_ALT);
        Assert.Equal(T("MISSION_FLORIAN_11") + T("MISSION_BETANKUNG_757_FRACHT_ALT"), display.mission_text);

        CreateMissionText.CreateNewMissionTextNadel(0);
        Assert.Equal(T("MISSION_FLORIAN_11") + T("MISSION_NADEL_757") + T("MISSION_MAP_POSITION"), display.mission_text);
        Assert.DoesNotContain("<", display.mission_text);
    }

    [Fact]
    public void MessageDisplayShowsThePromptByPriorityTheMissionTextTheCountdownAndTheClock()
    {
        Scene.Fresh();
        MessageDisplay display = Main();
        VisSky sky = GameObject.Find("VisSky").GetComponent<VisSky>();
        sky.time_hour = 9;
        sky.time_minutes = 5;
        GameGlobals.score = 1250;
        Scene.Run(1);

        display.show_std_hud = true;
        display.draw_message_enter_vehicle = true;
        display.draw_message_too_close = true;
        display.mission_text = "Florian 4: fire at the fuel station.";
        display.show_mission_text = true;
        Scene.Run(1);
        Assert.True(Scene.Element(T("KEY_TOO_CLOSE")) >= 0);
        Assert.Equal(-1, Scene.Element(T("KEYS_ENTER_VEHICLE")));
        Assert.True(Scene.Element("Florian 4: fire at the fuel station.") >= 0);
        Assert.True(Scene.Element(" " + T("TIME") + "09:05") >= 0);
        Assert.True(Scene.Element(" " + T("SCORE") + "1250") >= 0);
        Assert.True(display.message_box_tastenbeschreibung.active && display.message_box_missionsbeschreibung.active && display.message_box_stopuhr.active);

        display.draw_message_too_close = false;
        display.show_mission_text = false;
        Scene.Run(1);
        Assert.True(Scene.Element(T("KEYS_ENTER_VEHICLE")) >= 0);
        Assert.False(display.message_box_missionsbeschreibung.active);
        display.draw_message_enter_vehicle = false;
        Scene.Run(1);
        Assert.False(display.message_box_tastenbeschreibung.active);

        // The call starts a 3:00 countdown (MainCode's part), shown instead of the clock.
        display.show_mission_timer = true;
        GameGlobals.mission_time_minutes = 3;
        Scene.Run(150, 1f);
        GuiElement time = Engine.Gui[Scene.Element(" 0:30:00")];
        Assert.Equal(new Color(1, 1, 1, 1), time.Color);
        Assert.Equal(-1, Scene.Element(" " + T("SCORE") + "1250"));
        Scene.Run(1, 1f);
        Assert.Equal(new Color(1, 0, 0, 1), Engine.Gui[Scene.Element(" 0:29:00")].Color);
        Scene.Run(29, 1f);
        Assert.True(Scene.Element(" 0:00:00") >= 0);
        Assert.False(GameGlobals.mission_time_gone);
        Scene.Run(1, 1f);
        Assert.True(GameGlobals.mission_time_gone);
        Assert.True(Scene.Element(" 0:00:00") >= 0);
    }

    [Fact]
    public void FireBurnsFromThePresetSpreadsByFuelIsCooledByEveryWaterSourceAndEndsTheAlarm()
    {
        Scene.Fresh();
        Scene.Make("VisSky", typeof(VisSky));
        Scene.Make("Camera_Main");
        GameObject player = Scene.Make("First_Person_Controller");
        foreach (string v in new[] { "Einsatzleitfahrzeug_Florian1", "Einsatzleitfahrzeug_Florian2", "TLF_Florian3", "TLF_Florian4", "TLF_Florian5", "TLF_Florian6", "Panther_Florian9", "Panther_Florian10", "Panther_Florian11" })
            Scene.Make("Fahrzeuge_Spieler/" + v);
        foreach (string plane in new[] { "fireplane_01", "fireplane_02", "fireplane_03", "fireplane_04" })
            Scene.Make("Feuersystem/" + plane, typeof(MeshRenderer), typeof(FireTextureAnimator)).GetComponent<FireTextureAnimator>().textures = new Texture[0];
        foreach (string plane in new[] { "smokeplane", "watersmokeplane", "waterplane", "watergroundplane", "funkenschlag" })
            Scene.Make("Feuersystem/" + plane, typeof(MeshRenderer));
        AudioSource small = Sound("Feuersystem/fire_sound_small"), big = Sound("Feuersystem/fire_sound_big");
        GameObject system = GameObject.Find("Feuersystem");
        system.active = false;
        FireSystem fire = system.AddComponent<FireSystem>();
        fire.feuerloescher = Scene.Make("Loescher").transform;
        fire.wasserschlauch = Scene.Make("Schlauch").transform;
        fire.panther_floran_9_dachwerfer_gross = Scene.Make("Dachwerfer").transform;
        system.active = true;
        Scene.Run(1);
        Assert.False(small.isPlaying || big.isPlaying);

        // Three starting points 10 apart (one for each water source) and a catching point 1 from the first.
        GameObject preset = Scene.Make("Preset", typeof(FireInfo));
        FireInfo info = preset.GetComponent<FireInfo>();
        info.danger_radius = 5;
        for (int i = 0; i < 3; i++) new GameObject("starting_point").transform.parent = preset.transform;
        new GameObject("fire").transform.parent = preset.transform;
        Transform[] points = preset.transform.Cast<Transform>().ToArray();
        for (int i = 0; i < 3; i++) points[i].localPosition = new Vector3(0, 0, 10 * i);
        points[3].localPosition = new Vector3(1, 0, 0);
        Transform place = Scene.Make("Brandort").transform;
        place.position = new Vector3(100, 0, 50);
        Func<GameObject[]> flames = () => place.Cast<Transform>().Where(t => t.name.StartsWith("fireplane")).Select(t => t.gameObject).ToArray();

        // An ashtray fire spreads slowly and sounds small.
        info.brennstoff = FireInfo.Brennstoff.ASCHENBECHER;
        fire.FireSystemCreateFire(preset, place);
        Assert.True(small.isPlaying && !big.isPlaying);
        Scene.Run(525);
        Assert.False(flames()[3].active);
        fire.FireSystemDeleteFire();
        Scene.Run(1);
        Assert.Empty(flames());
        Assert.False(small.isPlaying);

        // Kerosene: the catching point ignites after about 10 s, the big sound plays.
        info.brennstoff = FireInfo.Brennstoff.KEROSIN;
        player.transform.position = new Vector3(100, 0, 62);
        fire.FireSystemCreateFire(preset, place);
        GameGlobals.alarm = true;
        GameGlobals.alarm_state = 3;
        GameGlobals.feuer_mission_active = true;
        Assert.Equal(100f, GameGlobals.alarm_xpos);
        Assert.Equal(50f, GameGlobals.alarm_zpos);
        Assert.Equal(new[] { 50f, 60f, 70f, 50f }, flames().Select(f => f.transform.position.z));
        Assert.Equal(new[] { true, true, true, false }, flames().Select(f => f.active));
        Assert.Equal(3f, flames()[0].transform.localScale.x);
        Assert.True(big.isPlaying && !small.isPlaying);
        Scene.Run(50);
        Assert.True(GameGlobals.danger_player_was_in_fire);
        Assert.InRange(GameGlobals.danger_energybar_energy, 4.9f, 5.1f);
        player.transform.position = new Vector3(0, 0, 0);
        Scene.Run(425);
        Assert.False(flames()[3].active);
        Scene.Run(50);
        Assert.True(flames()[3].active);
        Assert.InRange(GameGlobals.danger_energybar_energy, 4.9f, 5.1f);

        // Extinguisher, hose and roof cannon each aim at one starting point, 1.5 to the side of it.
        fire.feuerloescher.position = new Vector3(98.5f, 0.5f, 50);
        fire.wasserschlauch.position = new Vector3(98.5f, 0.5f, 60);
        fire.panther_floran_9_dachwerfer_gross.position = new Vector3(98.5f, 0.5f, 70);
        GameGlobals.feuerloescher_active = GameGlobals.wasserschlauch_active = GameGlobals.florian9_dachwerfer_gross_active = true;
        for (int i = 0; i < 500 && GameGlobals.alarm; i++) Scene.Run(1);
        Assert.False(GameGlobals.alarm);
        Assert.Equal(4, GameGlobals.alarm_state);
        Assert.Empty(flames());
        Assert.False(big.isPlaying || small.isPlaying);
        Assert.Equal("", string.Join("\n", Engine.Log.Where(l => l.Contains("Exception"))));
    }

    static AudioSource Sound(string path)
    {
        GameObject go = Scene.Make(path);
        go.active = false;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Engine.Clip(3);
        source.loop = true;
        go.active = true;
        return source;
    }
}
