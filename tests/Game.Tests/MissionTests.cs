/*
 * Tests the airport mission flow: dispatch texts built from the text table, the HUD message
 * display and mission countdown, the fire system, the daily aircraft schedule with its missions
 * and runway lights, and the radius marker and loudspeaker. Each test starts with Scene.Fresh,
 * builds the named scene objects with Scene.Make, and advances frames with Scene.Run. Results are
 * read from GameGlobals statics, component fields and the GUI element list, where Scene.Element
 * gives an index or -1. A component whose fields must be set before it starts is added to an
 * inactive object, and the object is activated only after the fields are set.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// Looks up a key in the loaded table, so each expectation is built from the same strings the
    /// game concatenates rather than from literal wording.
    /// </summary>
    static string T(string key) { return TextManager.Instance.GetText(key); }

    /// <summary>The text table loaded (MainCode's Awake does it), VisSky and "Main" with a MessageDisplay as the airport scene has them.</summary>
    static MessageDisplay Main()
    {
        // Every T lookup and every dispatch text depends on this table, so it is loaded first, in
        // the language held by Settings.
        TextManager.Instance.LoadTexts("Texts", Settings.Instance.Language);
        Scene.Make("VisSky", typeof(VisSky));
        GameObject main = Scene.Make("Main");
        // The display goes onto an inactive object so that its skin and three HUD boxes are
        // assigned before activation at the end of this method starts it.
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
        // Resets the engine harness so that objects and GUI output from earlier tests do not leak
        // into this one.
        Scene.Fresh();
        MessageDisplay display = Main();

        // TLF_F04 selects the unit address; a fire call is unit, then place, then fire type, then
        // the map hint.
        GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04;
        CreateMissionText.CreateNewMissionTextFire(GameGlobals.EINSATZART.FEUER_BAUM, FireInfo.EINSATZORT.TANKSTELLE);
        Assert.Equal(T("MISSION_FLORIAN_4") + T("MISSION_POSITION_TANKSTELLE") + T("MISSION_TYPE_FEUER_BAUM") + T("MISSION_MAP_POSITION"), display.mission_text);

        // In a gear-overheating call the aircraft type comes before the runway position, which is
        // the reverse of the fire call's place-then-type order.
        GameGlobals.flugzeug_typ = GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_ANTONOV;
        GameGlobals.fahrwerk_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_14R;
        CreateMissionText.CreateNewMissionTextFahrwerk();
        Assert.Equal(T("MISSION_FLORIAN_4") + T("MISSION_FAHRWERKUEBERHITZUNG_TYP_ANTONOV") + T("MISSION_POSITION_FAHRWERKUEBERHITZUNG_14R") + T("MISSION_MAP_POSITION"), display.mission_text);

        // Calls to the approach fire, landing and crash address all units.
        GameGlobals.burning_flugzeug_typ = GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_747;
        GameGlobals.burning_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_32L;
        // With argument 1 the expected text contains the ANFLUGBRAND_LEFT piece, placed between
        // the aircraft type and the runway position.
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
        // A refuelling call uses one combined key for aircraft and location and ends without the
        // map hint.
        CreateMissionText.CreateNewMissionTextBetankung(TankMissionPresets.EINSATZORT.FRACHTTERMINAL_ALT);
        Assert.Equal(T("MISSION_FLORIAN_11") + T("MISSION_BETANKUNG_757_FRACHT_ALT"), display.mission_text);

        // With argument 0 the needle call uses the NADEL_757 key and does end with the map hint.
        CreateMissionText.CreateNewMissionTextNadel(0);
        Assert.Equal(T("MISSION_FLORIAN_11") + T("MISSION_NADEL_757") + T("MISSION_MAP_POSITION"), display.mission_text);
    }

    [Fact]
    public void MessageDisplayShowsThePromptByPriorityTheMissionTextTheCountdownAndTheClock()
    {
        Scene.Fresh();
        MessageDisplay display = Main();
        // The clock is set to 09:05 and the score to 1250, and one frame runs so the display has a
        // state to draw from before the flags are set.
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
        // Both prompts are flagged, but only the too-close prompt is drawn, so it takes priority
        // over the enter-vehicle prompt.
        Assert.True(Scene.Element(T("KEY_TOO_CLOSE")) >= 0);
        Assert.Equal(-1, Scene.Element(T("KEYS_ENTER_VEHICLE")));
        Assert.True(Scene.Element("Florian 4: fire at the fuel station.") >= 0);
        // The hour is zero-padded and the label is preceded by a space; for example, 9 h 5 min is
        // expected as "09:05".
        Assert.True(Scene.Element(" " + T("TIME") + "09:05") >= 0);
        Assert.True(Scene.Element(" " + T("SCORE") + "1250") >= 0);
        // Each of the three HUD boxes is active while its content shows.
        Assert.True(display.message_box_tastenbeschreibung.active && display.message_box_missionsbeschreibung.active && display.message_box_stopuhr.active);

        display.draw_message_too_close = false;
        display.show_mission_text = false;
        // Once the too-close prompt is cleared, the enter-vehicle prompt appears, and hiding the
        // mission text switches its box off.
        Scene.Run(1);
        Assert.True(Scene.Element(T("KEYS_ENTER_VEHICLE")) >= 0);
        Assert.False(display.message_box_missionsbeschreibung.active);
        display.draw_message_enter_vehicle = false;
        Scene.Run(1);
        // The key box goes off once neither prompt is flagged.
        Assert.False(display.message_box_tastenbeschreibung.active);

        // The call starts a 3:00 countdown (MainCode's part), shown instead of the clock.
        display.show_mission_timer = true;
        // A 3-minute countdown is 180 s, so after 150 frames of 1 s the test expects 30 s left,
        // shown as " 0:30:00".
        GameGlobals.mission_time_minutes = 3;
        Scene.Run(150, 1f);
        GuiElement time = Engine.Gui[Scene.Element(" 0:30:00")];
        // At 30 s left the countdown is white, and the score line is hidden while the timer shows.
        Assert.Equal(new Color(1, 1, 1, 1), time.Color);
        Assert.Equal(-1, Scene.Element(" " + T("SCORE") + "1250"));
        Scene.Run(1, 1f);
        // One second later, at " 0:29:00", the colour has turned red.
        Assert.Equal(new Color(1, 0, 0, 1), Engine.Gui[Scene.Element(" 0:29:00")].Color);
        Scene.Run(29, 1f);
        // After 29 more seconds the display reads zero, but the time-gone flag is not set yet.
        Assert.True(Scene.Element(" 0:00:00") >= 0);
        Assert.False(GameGlobals.mission_time_gone);
        Scene.Run(1, 1f);
        // The next second sets mission_time_gone, and the display stays at " 0:00:00" rather than
        // going below zero.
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
        // The player vehicles exist under the same names as in the airport scene.
        foreach (string v in new[] { "Einsatzleitfahrzeug_Florian1", "Einsatzleitfahrzeug_Florian2", "TLF_Florian3", "TLF_Florian4", "TLF_Florian5", "TLF_Florian6", "Panther_Florian9", "Panther_Florian10", "Panther_Florian11" })
            Scene.Make("Fahrzeuge_Spieler/" + v);
        foreach (string plane in new[] { "fireplane_01", "fireplane_02", "fireplane_03", "fireplane_04" })
            Scene.Make("Feuersystem/" + plane, typeof(MeshRenderer), typeof(FireTextureAnimator)).GetComponent<FireTextureAnimator>().textures = new Texture[0];
        foreach (string plane in new[] { "smokeplane", "watersmokeplane", "waterplane", "watergroundplane", "funkenschlag" })
            Scene.Make("Feuersystem/" + plane, typeof(MeshRenderer));
        AudioSource small = Sound("Feuersystem/fire_sound_small"), big = Sound("Feuersystem/fire_sound_big");
        GameObject system = GameObject.Find("Feuersystem");
        // The fire system is added while its object is inactive, so that the extinguisher, hose
        // and roof cannon transforms are set before it starts.
        system.active = false;
        FireSystem fire = system.AddComponent<FireSystem>();
        fire.feuerloescher = Scene.Make("Loescher").transform;
        fire.wasserschlauch = Scene.Make("Schlauch").transform;
        fire.panther_floran_9_dachwerfer_gross = Scene.Make("Dachwerfer").transform;
        system.active = true;
        Scene.Run(1);
        // Both fire sounds (playing on awake in the scene) are off until there is a fire.
        Assert.False(Sounds(small) || Sounds(big));

        // Three starting points 10 apart (one for each water source) and a catching point 1 from the first.
        GameObject preset = Scene.Make("Preset", typeof(FireInfo));
        FireInfo info = preset.GetComponent<FireInfo>();
        info.danger_radius = 5;
        for (int i = 0; i < 3; i++) new GameObject("starting_point").transform.parent = preset.transform;
        new GameObject("fire").transform.parent = preset.transform;
        // The children come back in creation order: indices 0 to 2 are the starting points at z 0,
        // 10 and 20, and index 3 is the catching point at (1, 0, 0).
        Transform[] points = preset.transform.Cast<Transform>().ToArray();
        for (int i = 0; i < 3; i++) points[i].localPosition = new Vector3(0, 0, 10 * i);
        points[3].localPosition = new Vector3(1, 0, 0);
        Transform place = Scene.Make("Brandort").transform;
        // Flame positions are expected at this place plus each point's offset, so a starting point
        // at z 10 gives a flame at z 60.
        place.position = new Vector3(100, 0, 50);
        // Collects the flame objects that the fire system puts under the place, in child order, so
        // index 3 is the catching point's flame.
        Func<GameObject[]> flames = () => place.Cast<Transform>().Where(t => t.name.StartsWith("fireplane")).Select(t => t.gameObject).ToArray();

        // An ashtray fire spreads slowly and sounds small.
        info.brennstoff = FireInfo.Brennstoff.ASCHENBECHER;
        fire.FireSystemCreateFire(preset, place);
        Assert.True(Sounds(small) && !Sounds(big));
        // After 525 frames the ashtray fire has still not lit the catching point, while kerosene
        // lights it within that same frame count.
        Scene.Run(525);
        Assert.False(flames()[3].active);
        fire.FireSystemDeleteFire();
        // DeleteFire removes the flame objects after one frame and silences the small sound.
        Scene.Run(1);
        Assert.Empty(flames());
        Assert.False(Sounds(small));

        // Kerosene: the catching point ignites after about 10 s, the big sound plays.
        info.brennstoff = FireInfo.Brennstoff.KEROSIN;
        // The player stands 2 from the second starting point (z 62 against z 60), inside the
        // danger radius of 5.
        player.transform.position = new Vector3(100, 0, 62);
        fire.FireSystemCreateFire(preset, place);
        GameGlobals.alarm = true;
        GameGlobals.alarm_state = 3;
        GameGlobals.feuer_mission_active = true;
        // The alarm position takes the fire place's x and z.
        Assert.Equal(100f, GameGlobals.alarm_xpos);
        Assert.Equal(50f, GameGlobals.alarm_zpos);
        // The catching point's offset is (1, 0, 0), so its z stays at 50.
        Assert.Equal(new[] { 50f, 60f, 70f, 50f }, flames().Select(f => f.transform.position.z));
        // Only the starting points burn at first; the catching point waits.
        Assert.Equal(new[] { true, true, true, false }, flames().Select(f => f.active));
        Assert.Equal(3f, flames()[0].transform.localScale.x);
        Assert.True(Sounds(big) && !Sounds(small));
        Scene.Run(50);
        Assert.True(GameGlobals.danger_player_was_in_fire);
        // After 50 frames inside the radius, the player has been marked in the fire and the energy
        // bar stands at about 5.
        Assert.InRange(GameGlobals.danger_energybar_energy, 4.9f, 5.1f);
        player.transform.position = new Vector3(0, 0, 0);
        Scene.Run(425);
        Assert.False(flames()[3].active);
        Scene.Run(50);
        // The kerosene catching point ignites between frame 475 and frame 525 of the fire.
        Assert.True(flames()[3].active);
        Assert.InRange(GameGlobals.danger_energybar_energy, 4.9f, 5.1f);

        // Extinguisher, hose and roof cannon each aim at one starting point, 1.5 to the side of it.
        fire.feuerloescher.position = new Vector3(98.5f, 0.5f, 50);
        fire.wasserschlauch.position = new Vector3(98.5f, 0.5f, 60);
        fire.panther_floran_9_dachwerfer_gross.position = new Vector3(98.5f, 0.5f, 70);
        GameGlobals.feuerloescher_active = GameGlobals.wasserschlauch_active = GameGlobals.florian9_dachwerfer_gross_active = true;
        // Runs up to 100 frames and stops as soon as the fire clears the alarm.
        for (int i = 0; i < 100 && GameGlobals.alarm; i++) Scene.Run(1);
        Assert.False(GameGlobals.alarm);
        // Putting out the fire moves alarm_state from 3 to 4, removes every flame and silences
        // both sounds.
        Assert.Equal(4, GameGlobals.alarm_state);
        Assert.Empty(flames());
        Assert.False(Sounds(big) || Sounds(small));
        // Comparing against the empty string puts any exception lines from the engine log into the
        // failure message.
        Assert.Equal("", string.Join("\n", Engine.Log.Where(l => l.Contains("Exception"))));
    }

    [Fact]
    public void AircraftLandAndDepartByTheClockCarryTheMissionsAndLightTheirRunways()
    {
        // Scene.Fresh returns a folder, which becomes the resources folder so that FlugzeugPlayer
        // can load "rollen" from it.
        string folder = Scene.Fresh();
        Engine.ResourcesFolder = Directory.CreateDirectory(folder).FullName;
        File.WriteAllBytes(Path.Combine(folder, "rollen.bytes"), Motion(30));
        VisSky sky = Scene.Make("VisSky", typeof(VisSky)).GetComponent<VisSky>();
        sky.time_hour = 6;
        // The clock starts at 6:00; with frames of 5 s, a speed of 12 gives 60 s of clock time per
        // frame.
        sky.time_speed = 12;
        foreach (string marker in new[] { "rot1", "rot2", "rot3", "gruen1", "gruen2", "gruen3" })
            Scene.Make("Markierungen_Luefter_Positionen/" + marker, typeof(MeshRenderer)).active = false;
        // Seven aircraft types times four runway ends give 28 names, and the four private jets
        // bring the total to 32.
        string[] names = new[] { "707", "747", "757", "a320", "bae146", "antonov", "notlandung_757" }.SelectMany(t => new[] { "06", "14l", "24", "32r" }.Select(e => t + "_" + e))
            .Concat(new[] { "privatjet1_14r", "privatjet1_32l", "privatjet2_14r", "privatjet2_32l" }).ToArray();
        foreach (string name in names)
            for (int spawn = 1; spawn <= 2; spawn++)
            {
                string anflug = "AI_Flugzeuge/AI_Flugzeuge_Anflug_0" + spawn + "/" + name + "_anflug", abflug = "AI_Flugzeuge/AI_Flugzeuge_Abflug_0" + spawn + "/" + name + "_abflug";
                Scene.Make(anflug, typeof(Animation));
                foreach (string refpos in new[] { "vorne", "hinten_links", "hinten_rechts" })
                    Scene.Make(anflug + "/flugzeug/fahrwerk_luefer_refpos_" + refpos).transform.position = new Vector3(spawn, 0, names.Length);
                foreach (string plane in new[] { anflug + "/MasterNull", abflug })
                {
                    // The approach's MasterNull and the departure root each replay the 30-second
                    // "rollen" motion, clamped at its end.
                    FlugzeugPlayer player = Scene.Make(plane, typeof(FlugzeugPlayer)).GetComponent<FlugzeugPlayer>();
                    player.motionFilename = "rollen";
                    player.playbackMode = FlugzeugPlayer.PlaybackMode.Clamp;
                    foreach (string part in new[] { "achse1_reifen", "achse2_reifen", "fahrwerk_vorne" }) Scene.Make(plane + "/body_main/" + part);
                }
                // Both holders are switched off, so an aircraft appears only when the control
                // script activates it.
                Scene.Make(anflug).SetActiveRecursively(false);
                Scene.Make(abflug).SetActiveRecursively(false);
            }
        GameObject go = Scene.Make("GameControl");
        // The control script is added while its object is inactive, so that the helicopter object
        // is set before it starts.
        go.active = false;
        GameControlAirport control = go.AddComponent<GameControlAirport>();
        control.animated_helicopers = Scene.Make("Helikopter");
        go.active = true;
        GameControlAirport.Flugzeug[] planes = control.flugzeuge;
        // Scheduled landing time in minutes since midnight; for example, 7:15 gives 7 × 60 + 15 =
        // 435.
        Func<GameControlAirport.Flugzeug, int> landing = p => p.anflugHour * 60 + p.anflugMinute;
        GameControlAirport.Flugzeug first = planes.Where(p => !p.notlandung).OrderBy(landing).First(), gear = null, burning = null;
        // -1 means "not seen yet"; ToArray gives departed its own copy, so the two arrays are
        // recorded independently.
        int[] landed = Enumerable.Repeat(-1, planes.Length).ToArray(), departed = landed.ToArray();
        int crash = -1;
        string lights = "";
        // Only the gear mission is requested at the start; the other three are requested once the
        // gear mission has been handled.
        GameGlobals.fahrwerk_mission_wanted = true;

        // One frame is one minute of the clock; the test does MainCode's part and ends each mission once it is playable.
        for (int minute = 0; minute < 28 * 60; minute++)
        {
            Scene.Run(1, 5f);
            sky.ViskyUpdate();
            // Samples the floodlight flag at three minutes; the expected "on off on" means it
            // switches off between minutes 119 and 120 and is back on by minute 900.
            if (minute == 119 || minute == 120 || minute == 900) lights += GameGlobals.scheinwerfer_onoff ? "on " : "off ";
            for (int i = 0; i < planes.Length; i++)
            {
                // The first frame on which an approach object is active counts as that aircraft's
                // landing, and its runway must then be taken.
                if (landed[i] < 0 && planes[i].anflugGO.active)
                {
                    landed[i] = minute;
                    Assert.False(control.landebahnFrei[planes[i].bahn]);
                    // The glide-slope lights of the end the aircraft comes in over.
                    int[] glide = { GameGlobals.gleitwinkel_feuer_status_rollfeld_24, GameGlobals.gleitwinkel_feuer_status_rollfeld_06, GameGlobals.gleitwinkel_feuer_status_rollfeld_32r,
                                    GameGlobals.gleitwinkel_feuer_status_rollfeld_32l, GameGlobals.gleitwinkel_feuer_status_rollfeld_14r, GameGlobals.gleitwinkel_feuer_status_rollfeld_14l };
                    Assert.InRange(glide[(int)planes[i].anflugUnfallort], 1, 5);
                    // An emergency landing publishes its runway end in
                    // notlandung_mission_rollfeld.
                    if (planes[i].notlandung) Assert.Equal(planes[i].anflugUnfallort, GameGlobals.notlandung_mission_rollfeld);
                }
                // A departure object can be null, so it is checked before asking whether it is
                // active.
                if (departed[i] < 0 && planes[i].abflugGO != null && planes[i].abflugGO.active)
                {
                    departed[i] = minute;
                    Assert.False(planes[i].anflugGO.active);
                }
            }
            if (GameGlobals.fahrwerk_mission_playable)
            {
                // The gear aircraft is the one whose approach object is the parent of
                // flugzeug_transform; Single fails if there is none or more than one.
                gear = planes.Single(p => p.anflugGO.transform == GameGlobals.flugzeug_transform.parent);
                Assert.Equal(gear.typ, GameGlobals.flugzeug_typ);
                Assert.Equal(gear.anflugUnfallort, GameGlobals.fahrwerk_mission_rollfeld);
                Assert.Equal(gear.luefterVorne.position.x, GameGlobals.fahrwerk_vorne_xpos);
                Assert.True(GameObject.Find("Markierungen_Luefter_Positionen/rot1") != null);
                // The test finishes the gear mission as MainCode would, then requests the other
                // three missions.
                GameGlobals.fahrwerk_mission_playable = false;
                GameGlobals.fahrwerk_mission_done = true;
                GameGlobals.burning_mission_wanted = GameGlobals.notlandung_mission_wanted = GameGlobals.crash_mission_wanted = true;
            }
            // The burning check runs once, on the first playable frame.
            if (GameGlobals.burning_mission_playable && burning == null)
            {
                burning = planes.Single(p => p.anflugGO.transform == GameGlobals.burning_flugzeug_transform.parent);
                Assert.Equal(burning.typ, GameGlobals.burning_flugzeug_typ);
                Assert.Equal(burning.anflugUnfallort, GameGlobals.burning_mission_rollfeld);
                GameGlobals.burning_mission_done = true;
            }
            if (GameGlobals.notlandung_mission_playable) GameGlobals.notlandung_mission_done = true;
            // On the first active frame the crash's runway pair is recorded and checked as taken;
            // on the next frame the mission is marked done.
            if (GameGlobals.crash_mission_active && crash >= 0)
            {
                GameGlobals.crash_mission_done = true;
                GameGlobals.crash_mission_active = false;
            }
            else if (GameGlobals.crash_mission_active)
            {
                // A crash on runway end 06 blocks BAHN_06_24; any other end blocks BAHN_14L_32R.
                crash = GameGlobals.crash_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_06 ? GameControlAirport.BAHN_06_24 : GameControlAirport.BAHN_14L_32R;
                Assert.False(control.landebahnFrei[crash]);
            }
        }

        Assert.Equal("on off on ", lights);
        // The earliest scheduled regular aircraft lands no more than one minute after its
        // scheduled time.
        Assert.True(landed[Array.IndexOf(planes, first)] <= landing(first) + 1);
        for (int i = 0; i < planes.Length; i++)
            if (!planes[i].notlandung)
            {
                Assert.True(landed[i] >= landing(planes[i]));
                Assert.True(departed[i] >= planes[i].abflugHour * 60 + planes[i].abflugMinute);
            }
        // Exactly one emergency aircraft lands during the day.
        Assert.Single(planes, p => p.notlandung && landed[Array.IndexOf(planes, p)] >= 0);
        // Over the 28 hours, landings use all six runway ends.
        Assert.Equal(6, planes.Where(p => landed[Array.IndexOf(planes, p)] >= 0).Select(p => p.anflugUnfallort).Distinct().Count());
        Assert.True(gear != null && burning != null && crash >= 0);
        Assert.False(GameObject.Find("Markierungen_Luefter_Positionen/rot1") != null);
        // By the end every runway has been freed again.
        Assert.All(control.landebahnFrei, Assert.True);
        Assert.Equal("", string.Join("\n", Engine.Log.Where(l => l.Contains("Exception"))));
    }

    /// <summary>A recorded drive for FlugzeugPlayer: a BAe with two wheels, two keys the given seconds apart.</summary>
    static byte[] Motion(float seconds)
    {
        // Writes the motion file as three header integers, then for each of the two keys a time
        // followed by four groups of seven floats, each group starting with that key's time.
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(3);
        writer.Write(2);
        writer.Write(2);
        foreach (float time in new[] { 0, seconds })
        {
            writer.Write(time);
            for (int part = 0; part < 4; part++)
                foreach (float f in new[] { time, 0, 0, 0, 0, 1, 0 }) writer.Write(f);
        }
        return stream.ToArray();
    }

    [Fact]
    public void RadiusMarkerPulsesAndLoudspeakerSoundsDuringLargeAndSupportAlarms()
    {
        Scene.Fresh();
        // The marker gets its own material, and its _TintColor is read through the engine harness.
        Renderer marker = Scene.Make("Einsatzradius", typeof(MeshRenderer), typeof(Einsatzradius)).GetComponent<Renderer>();
        Scene.Run(14);
        // The alpha is 0.25 after 14 frames and 0 after 27, so the marker pulses; ColorNear
        // tolerates small float differences.
        Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 0.25f), Engine.MaterialColor(marker.material, "_TintColor"), new ColorNear());
        Scene.Run(13);
        Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 0f), Engine.MaterialColor(marker.material, "_TintColor"), new ColorNear());

        GameObject speaker = Scene.Make("Lautsprecher");
        // The loudspeaker script is added while its object is inactive, so that the 2 s clip is in
        // place before it starts.
        speaker.active = false;
        AudioSource sound = speaker.AddComponent<AudioSource>();
        sound.clip = Engine.Clip(2);
        speaker.AddComponent<Lautsprecher>();
        speaker.active = true;
        Scene.Run(1);
        Assert.False(sound.isPlaying);
        GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.ALARMIERUNG;
        Scene.Run(1);
        // The alarm state alone is not enough; a large or support alarm flag must be set as well.
        Assert.False(sound.isPlaying);
        GameGlobals.alarm_grosseinsatz = true;
        Scene.Run(1);
        Assert.True(sound.isPlaying);
        Scene.Run(3, 1f);
        // It is still playing after 3 s, even though the 2 s clip is not set to loop.
        Assert.True(sound.isPlaying);
        GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ANFAHRT;
        Scene.Run(1);
        // Leaving the ALARMIERUNG state stops the sound.
        Assert.False(sound.isPlaying);
        GameGlobals.alarm_grosseinsatz = false;
        // A support-vehicle alarm starts the sound just as a large alarm does.
        GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
        GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.ALARMIERUNG;
        Scene.Run(1);
        Assert.True(sound.isPlaying);
    }

    /// <summary>
    /// Treats two colours as equal when the sum of their absolute component differences is below
    /// 0.01. GetHashCode returns a constant so that near colours never differ by hash, which leaves
    /// the decision to Equals.
    /// </summary>
    class ColorNear : System.Collections.Generic.IEqualityComparer<Color>
    {
        public bool Equals(Color a, Color b) { return Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) + Math.Abs(a.a - b.a) < 0.01f; }
        public int GetHashCode(Color c) { return 0; }
    }

    /// <summary>A source sounds when it plays and is enabled (Unity plays no disabled source).</summary>
    static bool Sounds(AudioSource source) { return source.enabled && source.isPlaying; }

    /// <summary>
    /// Builds a looping 3 s source on an inactive object and activates it last, so that clip and
    /// loop are set before it starts.
    /// </summary>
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
