/*
 * Exercises the airport scene's per-frame behaviours: minimap, HUD needles, gates, automatic door,
 * ambient animations, helicopter, LOD and plant scripts, reflection and monitor cameras, and text
 * labels. Each scene is built from named objects with Scene.Make, driven by GameGlobals fields,
 * and stepped with Scene.Run. GameGlobals is static and shared by every test, so each test starts
 * with Scene.Fresh and sets the globals it reads. The helpers add components before Awake, fold
 * Euler angles into a signed range, compare vectors within a tolerance and count instantiated
 * copies. Assertions then read back transforms, material values, render counts or the GUI elements
 * drawn in the last frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AirportDetailTests
{
    // An object made inactive, given its components and fields, then activated (Awake sees the fields).
    static T Add<T>(GameObject go, Action<T> fields) where T : Component
    {
        go.active = false;
        T c = go.AddComponent<T>();
        fields(c);
        go.active = true;
        return c;
    }

    // The viewport fields have no initializers, so a fresh scene keeps the last test's values.
    static void View(float x, float y, float z) { GameGlobals.viewport_xpos = x; GameGlobals.viewport_ypos = y; GameGlobals.viewport_zpos = z; }

    /// <summary>
    /// Folds an Euler angle into -180..180 so expected values can be signed. For example, a stored
    /// z of 322 stays 322 after % 360, which is above 180, so the result is -38. A value of -200 is
    /// below -180 and becomes 160.
    /// </summary>
    static float Angle(float degrees) { degrees %= 360; return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees; }

    /// <summary>
    /// Fails when the two vectors are 0.01 or more apart, and puts both values in the failure
    /// message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

    /// <summary>
    /// Counts only direct children whose names start with the prefix and end in "(Clone)", the
    /// suffix Unity gives Instantiate copies. Templates and static objects under the same parent
    /// are therefore ignored.
    /// </summary>
    static int Count(GameObject parent, string prefix)
    {
        int n = 0;
        foreach (Transform t in parent.transform) if (t.gameObject.name.StartsWith(prefix) && t.gameObject.name.EndsWith("(Clone)")) n++;
        return n;
    }

    [Fact]
    public void MinimapFollowsTheViewZoomsWithinLimitsShowsAwayVehiclesAndPulsesTheAlarmMarker()
    {
        Scene.Fresh();
        // All eleven AI vehicles start at (190, 0, 120). The next two lines give Florian3 and
        // Florian9 other positions, and the assertions expect the rest to count as at the station.
        string[] vehicles = { "AI_Einsatzleitfahrzeug_Florian1", "AI_Einsatzleitfahrzeug_Florian2", "AI_TLF_Florian3", "AI_TLF_Florian4", "AI_TLF_Florian5", "AI_TLF_Florian6", "AI_RTW_Florian7", "AI_Notarzt_Florian8", "AI_Panther_Florian9", "AI_Panther_Florian10", "AI_Panther_Florian11" };
        foreach (string v in vehicles) Scene.Make("AI_Fahrzeuge/" + v).transform.position = new Vector3(190, 0, 120);
        Scene.Make("AI_Fahrzeuge/AI_TLF_Florian3").transform.position = new Vector3(500, 3, 600);
        Scene.Make("AI_Fahrzeuge/AI_Panther_Florian9").transform.position = new Vector3(700, 0, 700);
        Camera camera = Scene.Make("Minimap/minimap_camera", typeof(Camera)).camera;
        foreach (string icon in new[] { "feuerwache", "hydrant", "tankstelle", "rollfeld_06", "rollfeld_24", "rollfeld_14l", "rollfeld_14r", "rollfeld_32l", "rollfeld_32r", "f01", "f02", "f03", "f04", "f05", "f06", "f07", "f08", "f09", "f10", "f11" })
            Scene.Make("Minimap/icon_" + icon);
        // The marker needs a Renderer because the pulse check reads the alpha of its material's
        // "_TintColor".
        GameObject marker = Scene.Make("Minimap/icon_einsatzort", typeof(Renderer));
        GameObject map = GameObject.Find("Minimap");
        Add<MinimapControl>(map, m => m.ai_fahrzeuge = GameObject.Find("AI_Fahrzeuge"));
        // Florian9 is today's player vehicle, so its icon must stay hidden even though it is away
        // from the station.
        GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09;
        // With the viewport at (100, 0, 200) and yaw 90, the camera is expected 250 above that
        // point, looking straight down with its up vector along +x.
        View(100, 0, 200); GameGlobals.viewport_yrot = 90;

        Scene.Run(2);
        Near(new Vector3(100, 250, 200), camera.transform.localPosition);
        Near(Vector3.down, camera.transform.forward);
        Near(Vector3.right, camera.transform.up);
        Assert.True(GameGlobals.florian1_auf_wache);
        Assert.False(GameGlobals.florian3_auf_wache);
        // An away vehicle's icon takes the vehicle's x and z but a fixed height of 0.5: F3 at
        // (500, 3, 600) gives (500, 0.5, 600). Hidden icons and the idle marker sit at -20000 on
        // every axis.
        Near(new Vector3(500, 0.5f, 600), map.transform.Find("icon_f03").localPosition);
        Near(new Vector3(-20000, -20000, -20000), map.transform.Find("icon_f01").localPosition);
        Near(new Vector3(-20000, -20000, -20000), map.transform.Find("icon_f09").localPosition);
        Near(new Vector3(-20000, -20000, -20000), marker.transform.localPosition);

        // KeypadMinus reaches 2000 in 10 frames while minimap_status is unset. Once it is true,
        // zoom goes on to 2300 and stops, and KeypadPlus then brings it down to 220 and no
        // further. Icon scale follows the zoom, hence the 430 threshold on either side.
        Engine.SetKeys(KeyCode.KeypadMinus);
        Scene.Run(10);
        Assert.Equal(2000f, camera.orthographicSize);
        GameGlobals.minimap_status = true;
        Scene.Run(50);
        Assert.Equal(2300f, camera.orthographicSize);
        Assert.True(map.transform.Find("icon_f03").localScale.x > 430);
        Engine.SetKeys(KeyCode.KeypadPlus);
        Scene.Run(300);
        Assert.Equal(220f, camera.orthographicSize);
        Assert.True(map.transform.Find("icon_f03").localScale.x < 430);

        // With an alarm, the marker moves to the alarm x and z at height 0.5. Its tint alpha,
        // sampled over 30 frames, must go both above 0.9 and below 0.1.
        GameGlobals.alarm = true;
        GameGlobals.alarm_xpos = 300; GameGlobals.alarm_zpos = 400;
        List<float> alpha = new List<float>();
        for (int i = 0; i < 30; i++)
        {
            Scene.Run(1);
            alpha.Add(Engine.MaterialColor(marker.renderer.material, "_TintColor").a);
        }
        Near(new Vector3(300, 0.5f, 400), marker.transform.localPosition);
        Assert.True(alpha.Exists(a => a > 0.9f) && alpha.Exists(a => a < 0.1f));
    }

    [Fact]
    public void TachoShowsSpeedFuelExtinguisherAndWaterNeedlesAndTheDangerBarTexture()
    {
        Scene.Fresh();
        GameObject speed = Scene.Make("Camera_HUD/tacho_display/tacho/tachonadel");
        GameObject fuel = Scene.Make("Camera_HUD/tacho_display/tankanzeige/tanknadel");
        GameObject extinguisher = Scene.Make("Camera_HUD/fuellstand_loeschmittel/tanknadel");
        GameObject water = Scene.Make("Camera_HUD/fuellstand_wasser/tanknadel");
        GameObject bar = Scene.Make("Camera_HUD/energybar_danger");
        // There are 57 danger-bar frames, and energy 50 is expected to select textures[28].
        Texture[] textures = new Texture[57];
        for (int i = 0; i < textures.Length; i++) textures[i] = new Texture2D();
        TachoTankControl tacho = Scene.Make("Camera_HUD", typeof(TachoTankControl)).GetComponent<TachoTankControl>();
        tacho.energybar_main = new Material();
        tacho.energybar_textures = textures;

        // Before a player mode or vehicle is set, no needle and no danger bar is active.
        Scene.Run(1);
        Assert.False(speed.active || water.active || extinguisher.active || bar.active);
        GameGlobals.player_mode = GameGlobals.Player_Mode.FAHRZEUG_INSIDE;
        GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.PANTHER_F09;
        GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09;
        // For Florian9, speed 0.75, fuel 30 and water 9000 must give needle angles of 72, -38 and
        // 38 once Angle folds them.
        GameGlobals.florian9_speed = 0.75f;
        GameGlobals.florian9_tankstand = 30;
        GameGlobals.florian9_wasserfuellstand = 9000;
        Scene.Run(2);
        Assert.True(speed.active && fuel.active && water.active);
        Assert.Equal(72f, Angle(speed.transform.localEulerAngles.z), 2);
        Assert.Equal(-38f, Angle(fuel.transform.localEulerAngles.z), 2);
        Assert.Equal(38f, Angle(water.transform.localEulerAngles.z), 2);

        // On foot with the fire drencher, the vehicle needles go inactive. The extinguisher needle
        // shows fill 5 at -38, the same angle as fuel 30.
        GameGlobals.player_mode = GameGlobals.Player_Mode.LAUFEN;
        GameGlobals.player_using = GameGlobals.PLAYER_USING.FIRE_DRENCHER;
        GameGlobals.fuellstand_feuerloescher = 5;
        GameGlobals.danger_energybar_enabled = true;
        GameGlobals.danger_energybar_energy = 50;
        Scene.Run(1);
        Assert.False(speed.active || water.active);
        Assert.True(extinguisher.active && bar.active);
        Assert.Equal(-38f, Angle(extinguisher.transform.localEulerAngles.z), 2);
        Assert.Same(textures[28], tacho.energybar_main.mainTexture);
    }

    [Fact]
    public void GatesOpenAndCloseByKeyNearThemAndAllTogetherOnRequest()
    {
        Scene.Fresh();
        TextManager.Instance.LoadTexts("Texts", Settings.Instance.Language);
        Scene.Make("VisSky", typeof(VisSky));
        MessageDisplay messages = Scene.Make("Main", typeof(MessageDisplay)).GetComponent<MessageDisplay>();
        messages.skin = new GUISkin();
        messages.message_box_tastenbeschreibung = new GameObject("box1");
        messages.message_box_missionsbeschreibung = new GameObject("box2");
        messages.message_box_stopuhr = new GameObject("box3");
        GameObject sounds = Scene.Make("dynamic_created_soundfx");
        // The inactive gate sound is the template. Each gate movement adds a "gate(Clone)" under
        // dynamic_created_soundfx at that gate's position.
        GameObject gateSound = Scene.Make("dynamic_created_soundfx/gate", typeof(AudioSource));
        gateSound.active = false;
        string[] names = { "tor_01", "tor_02", "tor_03", "tor_04", "tor_05", "tor_06", "tor_07", "tor_08", "tor_09", "tor_10", "tor_11", "tor_waschanlage_01", "tor_waschanlage_02" };
        // Gate i sits at x = 20 * i, z = 50, so tor_03 is at (40, 0, 50), the gate nearest the
        // viewport at (40.5, 0, 51).
        for (int i = 0; i < names.Length; i++) Scene.Make("Tore/" + names[i], typeof(Animation)).transform.position = new Vector3(20 * i, 0, 50);
        TorMotion gates = Scene.Make("Tore", typeof(TorMotion)).GetComponent<TorMotion>();
        Animation gate3 = GameObject.Find("Tore/tor_03").GetComponent<Animation>();
        GameGlobals.player_interactions_enabled = true;
        View(40.5f, 0, 51);

        Scene.Run(2);
        Assert.True(Scene.Element(TextManager.Instance.GetText("KEYS_OPEN_GATE")) >= 0);
        Engine.SetKeys(KeyCode.E);
        Scene.Run(1);
        // Calling SetKeys with no keys releases E, so later frames do not see it held.
        Engine.SetKeys();
        // tor_status reads 0 for closed, 1 while opening and 2 once open. Only tor_03, the gate
        // near the viewport, reacts to E.
        Assert.Equal(new[] { 0, 0, 1, 0 }, gates.tor_status[0..4]);
        Assert.True(gate3.IsPlaying("open"));
        Assert.Equal(1, Count(sounds, "gate"));
        Near(new Vector3(40, 0, 50), sounds.transform.Find("gate(Clone)").position);
        Scene.Run(60);
        Assert.Equal(2, gates.tor_status[2]);
        Assert.True(Scene.Element(TextManager.Instance.GetText("KEYS_CLOSE_GATE")) >= 0);
        Engine.SetKeys(KeyCode.E);
        Scene.Run(1);
        Engine.SetKeys();
        Assert.True(gate3.IsPlaying("close"));
        Scene.Run(60);
        Assert.Equal(0, gates.tor_status[2]);

        // Moving the viewport away from every gate leaves only the open_all_gates and
        // close_all_gates requests acting. Each flag must be cleared once it is handled.
        GameGlobals.viewport_xpos = 1000;
        GameGlobals.open_all_gates = true;
        Scene.Run(60);
        Assert.All(gates.tor_status, s => Assert.Equal(2, s));
        Assert.False(GameGlobals.open_all_gates);
        GameGlobals.close_all_gates = true;
        Scene.Run(60);
        Assert.All(gates.tor_status, s => Assert.Equal(0, s));
        Assert.False(GameGlobals.close_all_gates);
        // The 28 sounds are 2 from opening and closing tor_03, plus 13 opens and 13 closes from
        // the all-gates requests.
        Assert.Equal(28, Count(sounds, "gate"));
    }

    [Fact]
    public void AutomaticDoorOpensForThePlayerOrAnAiCharacterAndClosesAgain()
    {
        Scene.Fresh();
        GameObject sounds = Scene.Make("dynamic_created_soundfx");
        Scene.Make("dynamic_created_soundfx/door_open").active = false;
        Scene.Make("dynamic_created_soundfx/door_close").active = false;
        Scene.Make("Tuer/tuere_null/tuere").transform.position = new Vector3(5, 0, 5);
        Animation door = Scene.Make("Tuer", typeof(Animation), typeof(TuerMotion)).GetComponent<Animation>();
        // The viewport starts 95 from the door on x, so five frames leave the door still.
        View(100, 0, 6);

        Scene.Run(5);
        Assert.False(door.isPlaying);
        // At x = 5 the viewport is 1 from the door at (5, 0, 5), and the door opens with one
        // door_open copy.
        GameGlobals.viewport_xpos = 5;
        Scene.Run(1);
        Assert.True(door.IsPlaying("open"));
        Assert.Equal(1, Count(sounds, "door_open"));
        GameGlobals.viewport_xpos = 100;
        // After the viewport leaves, the door must start closing within 60 frames and have played
        // door_close within the next 60.
        Scene.Run(60);
        Assert.True(door.IsPlaying("close"));
        Scene.Run(60);
        Assert.Equal(1, Count(sounds, "door_close"));

        // An AI character at (5.5, 0.5, 4.5), counted through ai_character_count, opens the door
        // with the player far away.
        GameGlobals.ai_character_list[0] = Scene.Make("Passenger");
        GameGlobals.ai_character_list[0].transform.position = new Vector3(5.5f, 0.5f, 4.5f);
        GameGlobals.ai_character_count = 1;
        Scene.Run(1);
        Assert.True(door.IsPlaying("open"));
        Assert.Equal(2, Count(sounds, "door_open"));
    }

    [Fact]
    public void AmbientClockRadarFanTexturesSoundFlashAndSpotlightFollowTimeAndFrames()
    {
        Scene.Fresh();
        VisSky sky = Scene.Make("VisSky", typeof(VisSky)).GetComponent<VisSky>();
        // At 3:20 the minute hand is expected at 120 (20 × 6 degrees) and the hour hand at 100 (3
        // × 30 + 20 × 0.5).
        sky.time_hour = 3; sky.time_minutes = 20;
        Scene.Make("Wanduhr/rotation_axis_minutenzeiger");
        Scene.Make("Wanduhr/rotation_axis_stundenzeiger");
        GameObject clock = Scene.Make("Wanduhr", typeof(Wanduhr));
        GameObject radar = Scene.Make("Radar", typeof(TowerRadar));
        GameObject fan = Scene.Make("Luefter", typeof(LuefterRotation));
        Texture[] frames = { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
        Material plain = new Material(), illum = new Material();
        TextureAnimator animator = Scene.Make("Anim", typeof(TextureAnimator)).GetComponent<TextureAnimator>();
        animator.material = plain; animator.speed = 5; animator.textures = frames;
        TextureAnimatorSelfIllum illuminator = Scene.Make("Illum", typeof(TextureAnimatorSelfIllum)).GetComponent<TextureAnimatorSelfIllum>();
        // The three texture animators share four frames and speed 5, so after the same frames they
        // must all show frames[1].
        illuminator.material = illum; illuminator.speed = 5; illuminator.textures = frames;
        GameObject fire = Scene.Make("Fire", typeof(Renderer), typeof(FireTextureAnimator));
        fire.GetComponent<FireTextureAnimator>().speed = 5; fire.GetComponent<FireTextureAnimator>().textures = frames;
        GameObject sound = Scene.Make("Sound", typeof(AudioSource));
        // The clip is 0.25 long. By the later check the one-shot object has been destroyed, and
        // sound == null relies on Unity's overloaded equality for destroyed objects.
        sound.GetComponent<AudioSource>().clip = Engine.Clip(0.25f);
        sound.AddComponent<DynamicSoundFxOneShot>();
        GameObject flash = Scene.Make("Flash", typeof(Renderer), typeof(ColorFlash));
        Light spot = Scene.Make("Spot", typeof(Light), typeof(Scheinwerfer)).GetComponent<Light>();

        Scene.Run(2, 0.1f);
        Assert.True(sound.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Settings.Instance.SfxVolume, sound.GetComponent<AudioSource>().volume);
        Assert.True(spot.enabled);
        List<float> red = new List<float>();
        for (int i = 0; i < 9; i++) { Scene.Run(1, 0.1f); red.Add(flash.renderer.material.color.r); }
        Assert.Equal(120f, Angle(clock.transform.Find("rotation_axis_minutenzeiger").localEulerAngles.z), 2);
        Assert.Equal(100f, Angle(clock.transform.Find("rotation_axis_stundenzeiger").localEulerAngles.z), 2);
        Assert.Equal(93f, radar.transform.localEulerAngles.y, 2);
        Assert.Equal(14f, Angle(fan.transform.localEulerAngles.z), 2);
        Assert.Same(frames[1], plain.mainTexture);
        Assert.Same(frames[1], Engine.MaterialTexture(illum, "_Illum"));
        Assert.Same(frames[1], fire.renderer.material.mainTexture);
        Assert.True(sound == null);
        // The flash's red channel must swing above 0.9 and below zero across the nine sampled
        // frames, while its alpha stays at 0.5.
        Assert.True(red.Exists(r => r > 0.9f) && red.Exists(r => r < 0));
        Assert.Equal(0.5f, flash.renderer.material.color.a);

        // At 14:45 the minute hand is at 270, which Angle folds to -90. The hour hand is at 14 ×
        // 30 + 45 × 0.5 = 442.5, which wraps to 82.5. The spotlight, lit at 3:20, must be off at
        // this hour.
        sky.time_hour = 14; sky.time_minutes = 45;
        Scene.Run(1, 0.1f);
        Assert.Equal(-90f, Angle(clock.transform.Find("rotation_axis_minutenzeiger").localEulerAngles.z), 2);
        Assert.Equal(82.5f, Angle(clock.transform.Find("rotation_axis_stundenzeiger").localEulerAngles.z), 2);
        Assert.False(spot.enabled);
    }

    [Fact]
    public void HelicopterCrossesTheMapAlongItsHeadingAndComesRoundAgainFromAnEdge()
    {
        Scene.Fresh();
        Scene.Make("Heli/body_main/rotor");
        Scene.Make("Heli/body_main/heckrotor");
        Scene.Make("Heli/body_main/rotorsound", typeof(AudioSource));
        Transform heli = Scene.Make("Heli", typeof(HelicopterOverflight)).transform;

        // The first frame places the helicopter, and the loop then measures each frame's
        // displacement.
        Scene.Run(1, 1f);
        int respawns = 0;
        for (int i = 0; i < 40; i++)
        {
            Vector3 before = heli.position;
            // Sleeping is switched on from the second pass, so a normal step must be 30 and a
            // sleeping step 750.
            GameGlobals.sleeping_active = i >= 1;
            Scene.Run(1, 1f);
            Vector3 step = heli.position - before;
            // A step of the expected length must point along heli.forward. Any other step counts
            // as a respawn, which must land on the square of half-side 3200.
            if (Math.Abs(step.magnitude - (i >= 1 ? 750 : 30)) < 0.1f)
                Near(heli.forward, step.normalized);
            else
            {
                respawns++;
                Assert.Equal(3200f, Math.Max(Math.Abs(heli.position.x), Math.Abs(heli.position.z)), 2);
            }
            // Every frame must keep the helicopter within ±3500 on x and z and between 50 and 250
            // high.
            Assert.True(Math.Abs(heli.position.x) < 3500 && Math.Abs(heli.position.z) < 3500);
            Assert.InRange(heli.position.y, 50, 250);
        }
        Assert.True(respawns >= 2);
    }

    // Visibility of an LOD, an LODDynamics and an LODRecursive (near 10, far 100) seen from far away, then from this distance.
    static string Lod(int detail, float distance)
    {
        Scene.Fresh();
        GameGlobals.object_detail = detail;
        View(1000, 0, 0);
        Renderer a = Scene.Make("Lod", typeof(Renderer), typeof(LOD)).renderer;
        Renderer b = Scene.Make("LodDynamics", typeof(Renderer), typeof(LODDynamics)).renderer;
        GameObject child = Scene.Make("LodRecursive/child");
        Scene.Make("LodRecursive", typeof(LODRecursive));
        foreach (MonoBehaviour m in new MonoBehaviour[] { a.GetComponent<LOD>(), b.GetComponent<LODDynamics>(), GameObject.Find("LodRecursive").GetComponent<LODRecursive>() })
        {
            // The three scripts are different types, so the shared public dist_near and dist_far
            // fields are found by name through reflection.
            m.GetType().GetField("dist_near").SetValue(m, 10f);
            m.GetType().GetField("dist_far").SetValue(m, 100f);
        }
        // The first frame, at x = 1000, is beyond every far distance. The second frame then
        // evaluates the requested distance.
        Scene.Run(1);
        GameGlobals.viewport_xpos = distance;
        Scene.Run(1);
        return a.enabled + " " + b.enabled + " " + child.active;
    }

    [Fact]
    public void LodScriptsShowObjectsOnlyWithinTheirDistancesScaledByTheObjectDetailSetting()
    {
        // With detail 1, only 50, between near 10 and far 100, is visible. Detail 0 still shows
        // 120 and detail 2 hides 80, so the setting shifts the effective range.
        Assert.Equal("False False False", Lod(1, 5));
        Assert.Equal("True True True", Lod(1, 50));
        Assert.Equal("False False False", Lod(1, 120));
        Assert.Equal("True True True", Lod(0, 120));
        Assert.Equal("False False False", Lod(2, 80));
    }

    [Fact]
    public void PlantCreationSystemPlacesTreesOnOpaqueAndGrassOnAnyAlphaAndShowsThoseNearTheCamera()
    {
        Scene.Fresh();
        GameObject camera = Scene.Make("Camera");
        camera.transform.position = new Vector3(1100, 0, 1000);
        camera.transform.eulerAngles = new Vector3(0, 30, 0);
        for (int i = 1; i <= 8; i++) Scene.Make("Plants/tree_2d_000" + i);
        for (int i = 1; i <= 5; i++) Scene.Make("Plants/grass_2d_000" + i);
        GameObject plants = GameObject.Find("Plants");
        Add<PlantCreationSystem>(plants, p =>
        {
            // The 2×1 map spans x 1000 to 1200. The opaque left pixel covers x below 1100, and the
            // half-alpha right pixel covers x above it.
            p.plant_position_map = Engine.Texture(2, 1, new[] { new Color(0, 0, 0, 1), new Color(0, 0, 0, 0.5f) });
            p.MAP_X_LEFT = 1000; p.MAP_X_RIGHT = 1200; p.MAP_Z_TOP = 1200; p.MAP_Z_BOTTOM = 1000;
            p.generate_trees = true; p.generate_grass = true;
            p.MAX_2D_TREES = 60; p.MAX_2D_GRASS = 60;
            p.tree_view_distance = 100; p.grass_view_distance = 100;
            p.viewport_camera = camera;
        });

        // After 17 frames, both kinds must have copies below their limit of 60, all within the 100
        // view distance of the camera.
        Scene.Run(17);
        int trees = Count(plants, "tree"), grass = Count(plants, "grass");
        Assert.InRange(trees, 1, 59);
        Assert.InRange(grass, 1, 59);
        bool grassOnHalfAlpha = false;
        foreach (Transform t in plants.transform)
        {
            if (!t.gameObject.name.EndsWith("(Clone)")) continue;
            Assert.True((t.position - camera.transform.position).magnitude < 100);
            if (t.gameObject.name.StartsWith("tree"))
            {
                // Trees appear only over the opaque pixel and take the camera's 30 degree yaw.
                // Grass must also appear on the half-alpha side.
                Assert.True(t.position.x < 1100);
                Assert.Equal(30f, t.eulerAngles.y, 2);
            }
            else grassOnHalfAlpha |= t.position.x > 1100;
        }
        Assert.True(grassOnHalfAlpha);

        // Moving the camera to (3000, 0, 3000), far outside the map, must remove every plant copy
        // within 16 frames.
        camera.transform.position = new Vector3(3000, 0, 3000);
        Scene.Run(16);
        Assert.Equal(0, Count(plants, "tree") + Count(plants, "grass"));
    }

    [Fact]
    public void ReflectionRendersFromTodaysVehicleMonitorsRenderNearTheControlRoomAndLabelsAreWritten()
    {
        Scene.Fresh();
        VisSky sky = Scene.Make("VisSky", typeof(VisSky)).GetComponent<VisSky>();
        Scene.Make("Camera_Main").transform.position = new Vector3(1, 2, 3);
        string[] vehicles = { "Einsatzleitfahrzeug_Florian1", "Einsatzleitfahrzeug_Florian2", "TLF_Florian3", "TLF_Florian4", "TLF_Florian5", "TLF_Florian6", "Panther_Florian9", "Panther_Florian10", "Panther_Florian11" };
        // Player vehicle i has its cubemap point at x = 10 * i, so Panther_Florian10 (index 7) is
        // at 70 and Panther_Florian9 (index 6) is at 60.
        for (int i = 0; i < vehicles.Length; i++)
            Scene.Make("Fahrzeuge_Spieler/" + vehicles[i] + "/body_main/camera_pos_cubemap_cam").transform.position = new Vector3(10 * i, 3, 0);
        GameObject probe = Scene.Make("Cubemap_Camera", typeof(Camera), typeof(RenderCubemap));
        probe.GetComponent<RenderCubemap>().cubemap = new Cubemap();
        GameGlobals.realtime_reflections = GameGlobals.reflection_quality_low;
        GameGlobals.player_mode = GameGlobals.Player_Mode.FAHRZEUG_INSIDE;
        GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10;

        Scene.Run(3);
        // At low quality the probe renders 4 times in the first 3 frames, placed at today's
        // vehicle while the player is inside it.
        Assert.Equal(4, Engine.RenderCount(probe.camera));
        Near(new Vector3(70, 3, 0), probe.transform.position);
        GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09;
        Scene.Run(1);
        Near(new Vector3(60, 3, 0), probe.transform.position);
        GameGlobals.player_mode = GameGlobals.Player_Mode.LAUFEN;
        Scene.Run(1);
        // On foot, the probe follows Camera_Main at (1, 2, 3).
        Near(new Vector3(1, 2, 3), probe.transform.position);
        GameGlobals.realtime_reflections = GameGlobals.reflection_quality_off;
        Scene.Run(20);
        // The 6 is the count after the two single frames. With reflections off, the next 20 frames
        // add 10.
        Assert.Equal(6 + 10, Engine.RenderCount(probe.camera));
        sky.time_hour = 13;
        Scene.Run(1);
        // Changing the sky hour adds one render.
        Assert.Equal(17, Engine.RenderCount(probe.camera));

        GameGlobals.monitor_cameras = 1;
        Camera monitor = Scene.Make("Ueberwachungskamera", typeof(Camera), typeof(Ueberwachungskamera)).camera;
        // The monitoring camera renders once in 100 frames with the viewport at (500, 8, 90). It
        // renders 10 to 15 times once x is 182, and not at all after y drops to 1.
        View(500, 8, 90);
        Scene.Run(100, 0.05f);
        Assert.Equal(1, Engine.RenderCount(monitor));
        GameGlobals.viewport_xpos = 182;
        Scene.Run(100, 0.05f);
        Assert.InRange(Engine.RenderCount(monitor), 10, 15);
        GameGlobals.viewport_ypos = 1;
        int renders = Engine.RenderCount(monitor);
        Scene.Run(20, 0.05f);
        Assert.Equal(renders, Engine.RenderCount(monitor));

        Scene.Make("Fahrzeugtext", typeof(GUIText), typeof(TextOutputSpielerfahrzeug));
        Scene.Make("Devtext", typeof(GUIText), typeof(TextOutputDevVersion));
        // Both labels write their text as GUI elements, and the vehicle label names today's
        // vehicle, Florian 9.
        Scene.Run(1);
        Assert.True(Scene.Element("Aktives Fahrzeug: Panther Florian 9") >= 0);
        Assert.True(Scene.Element("Development Version - 2011 TalroRia") >= 0);
    }
}
