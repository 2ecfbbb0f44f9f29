/*
 * Builds small Unity scenes by hand and drives the vehicle scripts with scripted keys, axes and
 * frames, then reads back renderer materials, Lights, AudioSources, dashboard buttons and
 * GameGlobals. Each test starts from Fresh, which resets the scene and gives resource loading a
 * new folder. Airport, Tlf, Lights, Parts and Vehicle then create the named children the scripts
 * look up, and fill their public fields by reflection before the scripts wake. The expected
 * numbers come from frame count times frame length times a rate. Tests set GameGlobals statics
 * directly to force tank, mission and vehicle states, and most finish by checking that no
 * Engine.Log line contains "Exception".
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Vehicle lights and siren, fuel and water, Panther's cannons, loader platforms, cameras, AI collision avoidance.</summary>
public class VehicleSystemsTests
{
    /// <summary>
    /// Short names for the component types that are passed again and again to Parts.
    /// </summary>
    static readonly Type AS = typeof(AudioSource), MR = typeof(MeshRenderer);

    /// <summary>
    /// Turns on the TLF's lights and siren from inside the cab, then samples the renderer's
    /// materials frame by frame. Sample frames of 0.07 s match the dt of the key presses, so the
    /// blink phases line up.
    /// </summary>
    [Fact]
    public void LightAndSirenKeysWhileDrivingReachTheLightsSirenAndDashboard()
    {
        Airport();
        Fahrzeug_TLF tlf = Tlf();
        Fahrzeug_Beleuchtung_TLF l = tlf.GetComponentInChildren<Fahrzeug_Beleuchtung_TLF>();
        Renderer r = l.renderer;
        // Mode and active vehicle are set before fahrzeug_enter, so the script takes the keys as
        // coming from the driver of this vehicle.
        GameGlobals.player_mode = GameGlobals.Player_Mode.FAHRZEUG_INSIDE;
        GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.TLF_F03;
        tlf.fahrzeug_enter();

        Press(KeyCode.Q);
        Press(KeyCode.N);
        Press(KeyCode.B);
        AudioSource siren = l.transform.Find("sound_martinshorn").GetComponent<AudioSource>();
        // Lit reads only the red channel, so each material check is one colour test. The spotlight
        // check also ties the Light object to the lit material.
        Assert.True(Lit(r, l.mat_frontscheinwerfer) && l.transform.Find("spotlight_scheinwerfer_links").light.enabled && Lit(r, l.mat_scheinwerfer_dach) && siren.isPlaying);
        Assert.True(Shown("amaturenbrett_std_buttons", "abblendlicht_an") && !Shown("amaturenbrett_std_buttons", "abblendlicht_aus"));
        Assert.True(Shown("amaturenbrett_std_buttons", "martinshorn_an") && Shown("amaturenbrett_std_buttons", "scheinwerfer_an"));
        // A second B stops the siren, which shows that B toggles it rather than only starting it.
        Press(KeyCode.B);
        Assert.False(siren.isPlaying);

        // Indicators flip every 1/3 s (5 frames of 0.07 s); the hazard lights flash both and lock out Y.
        Func<char> blinkers = () => Lit(r, l.mat_blinker_links) ? (Lit(r, l.mat_blinker_rechts) ? 'B' : 'L') : (Lit(r, l.mat_blinker_rechts) ? 'R' : '.');
        // Pattern samples 20 frames, two full 10-frame blink periods, and Cycle repeats the period
        // 6 times. Whatever phase sampling starts in, the 20 characters lie inside the
        // 60-character string.
        Press(KeyCode.Y, 0.07f);
        Assert.Contains(Pattern(20, blinkers), Cycle("LLLLL....."));
        Assert.True(tlf.transform.Find("body_main/sound_blinker").GetComponent<AudioSource>().isPlaying);
        Press(KeyCode.C, 0.07f);
        Assert.Contains(Pattern(20, blinkers), Cycle("RRRRR....."));
        // X switches the hazard lights on first, so the following Y must not change the pattern:
        // both sides blink together ('B').
        Press(KeyCode.X, 0.07f);
        Press(KeyCode.Y, 0.07f);
        Assert.Contains(Pattern(20, blinkers), Cycle("BBBBB....."));
        // Switching the hazard off leaves neither side blinking, so a fixed run of 10 dots is
        // expected rather than a cycle.
        Press(KeyCode.X, 0.07f);
        Assert.Equal("..........", Pattern(10, blinkers));

        // Blue lights step 15 times a second: the left side flashes twice, then the right side; the Lights follow.
        Press(KeyCode.V, 0.07f);
        Light left = l.transform.Find("blaulicht_links1").light, right = l.transform.Find("blaulicht_rechts1").light;
        // '?' marks a frame in which a blue Light disagrees with its side's material. One such
        // frame breaks the Contains match, so Lights and materials must switch in the same frame.
        Assert.Contains(Pattern(16, () => left.enabled != Lit(r, l.mat_blinker_blaulicht_seite1) || right.enabled != Lit(r, l.mat_blinker_blaulicht_seite2)
            ? '?' : left.enabled ? 'L' : right.enabled ? 'R' : '.'), Cycle(".L.L.R.R"));
        Assert.True(Shown("amaturenbrett_std_buttons", "blaulicht_an"));

        // Braking against the travel direction lights the brake lights; once stopped it reverses with the reversing lights.
        Engine.SetAxis("Vertical", -1);
        tlf.rigidbody.velocity = new Vector3(0, 0, 5);
        Scene.Run(2);
        Assert.True(Lit(r, l.mat_bremslicht) && !Lit(r, l.mat_rueckfahrscheinwerfer));
        tlf.rigidbody.velocity = Vector3.zero;
        Scene.Run(2);
        Assert.True(!Lit(r, l.mat_bremslicht) && Lit(r, l.mat_rueckfahrscheinwerfer));

        // Ordinary vehicles switch their headlights by the sky clock: off at noon, on at night.
        Fahrzeug_Beleuchtung_Normale_Fahrzeuge car = Lights<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>("Auto");
        VisSky sky = GameObject.Find("VisSky").GetComponent<VisSky>();
        // Noon and 9 are day hours and 22 and 5 are night hours, so the headlights go off, on, on,
        // off. Each setting gets one frame to take effect.
        foreach (int hour in new[] { 12, 22, 5, 9 })
        {
            sky.time_hour = hour;
            Scene.Run(1);
            bool night = hour == 22 || hour == 5;
            Assert.Equal(night, Lit(car.renderer, car.mat_frontscheinwerfer));
            Assert.Equal(night, car.transform.Find("spotlight_scheinwerfer_rechts").light.enabled);
        }
        Assert.DoesNotContain(Engine.Log, s => s.Contains("Exception"));
    }

    /// <summary>
    /// Drives the TLF so that its fuel and water levels fall, then pushes the levels to values that
    /// must set or clear the reserve and empty flags. It then refills at the pump and at the water
    /// station with F.
    /// </summary>
    [Fact]
    public void TlfBurnsFuelAndWaterSetsTheTankFlagsAndRefillsWithFAtPumpAndWaterStation()
    {
        Airport();
        Fahrzeug_TLF tlf = Tlf();
        tlf.fahrzeug_enter();
        tlf.rigidbody.velocity = new Vector3(0, 0, 20);
        Scene.Run(50);
        Assert.Equal(120f - 0.05f, GameGlobals.florian3_tankstand, 0.001f);   // 400/10000 driving + 0.01 idle per second
        // Setting the tank just under a level, then running one frame, is enough for the script to
        // recompute the flags from the new value.
        GameGlobals.florian3_tankstand = 11.9f;
        Scene.Run(1);
        Assert.True(GameGlobals.kraftstofftank_reserve && !GameGlobals.kraftstofftank_leer);

        GameGlobals.wasserschlauch_active = true;
        Scene.Run(50);
        Assert.Equal(8000f - 40f, GameGlobals.florian3_wasserfuellstand, 0.01f);
        GameGlobals.florian3_wasserfuellstand = 990f;
        Scene.Run(1);
        Assert.True(GameGlobals.wassertank_reserve);
        // 0.5 is less than one frame of hose use, so the level must be clamped to exactly 0 rather
        // than going negative. The empty flag replaces the reserve flag.
        GameGlobals.florian3_wasserfuellstand = 0.5f;
        Scene.Run(1);
        Assert.True(GameGlobals.wassertank_leer && !GameGlobals.wassertank_reserve && GameGlobals.florian3_wasserfuellstand == 0);
        // The hose is closed before refilling, so the water level changes only by the station's
        // filling.
        GameGlobals.wasserschlauch_active = false;

        // At pump 1 the prompt shows and holding F fills 4 per second.
        tlf.rigidbody.velocity = Vector3.zero;
        // Airport places pump i at (100·i, 0, 0), so (100, 0, 3) is 3 m from pump 1.
        tlf.transform.position = new Vector3(100, 0, 3);
        Scene.Run(1);
        Assert.True(Scene.Element("<KEYS_FUEL_FILL_UP>") >= 0);
        float fuel = GameGlobals.florian3_tankstand;
        // Hold uses frames of 0.02 s, so 50 frames is one second. Traced: fuel + 4 from filling,
        // minus 0.01 of idle burn for the same second.
        Hold(KeyCode.F, 50);
        Assert.Equal(fuel + 4f - 0.01f, GameGlobals.florian3_tankstand, 0.001f);
        Assert.False(GameGlobals.kraftstofftank_reserve);

        // At the water station holding F fills 200 per second.
        tlf.transform.position = new Vector3(-100, 0, 2);
        Hold(KeyCode.F, 50);
        Assert.Equal(200f, GameGlobals.florian3_wasserfuellstand, 0.01f);
        Assert.True(Scene.Element("<KEYS_WATER_FILL_UP>") >= 0);

        tlf.rigidbody.velocity = new Vector3(0, 0, 20);
        // With the TLF moving, one frame burns more than 0.0005, so the level must clamp to 0 and
        // the empty flag replaces the reserve flag.
        GameGlobals.florian3_tankstand = 0.0005f;
        Scene.Run(1);
        Assert.True(GameGlobals.kraftstofftank_leer && !GameGlobals.kraftstofftank_reserve && GameGlobals.florian3_tankstand == 0);
        Assert.DoesNotContain(Engine.Log, s => s.Contains("Exception"));
    }

    /// <summary>
    /// Builds the Panther with every child path its script looks up, then walks its pump, monitor,
    /// roof nozzles, boom, needle and ground nozzles in order. Each stage depends on the pump state
    /// left by the one before.
    /// </summary>
    [Fact]
    public void PantherPumpRunsMonitorNozzlesBoomNeedleAndGroundNozzlesAndAnEmptyTankShutsItDown()
    {
        Airport();
        // The big and small nozzle paths hang below the arm path, so their children sit under the
        // boom and turn with it.
        const string b = "Fahrzeuge_Spieler/Panther_Florian9/body_main", arm = "dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/";
        string gross = arm + "werfer_gross_drehung_h_null/dachwerfer_werfer [dachwerfer_gross_part1]/werfer_gross_drehung_v_null/dachwerfer_werfer [dachwerfer_gross_part2]/werfer_gross";
        string klein = arm + "werfer_klein_drehung_h_null/dachwerfer_werfer [dachwerfer_klein_part1]/werfer_klein_drehung_v_null/dachwerfer_werfer [dachwerfer_klein_part2]/werfer_klein";
        Parts(b, "radaufhaengung_vorne,radaufhaengung_hinten,kleinteile,kasten_innen_links,kasten_innen_rechts," + arm + "nadel_null,"
            + "reifen_achse1_links,reifen_achse1_rechts,reifen_achse2_links,reifen_achse2_rechts,reifen_achse3_links,reifen_achse3_rechts,reifen_achse4_links,reifen_achse4_rechts");
        Parts(b, "exit_position", typeof(VehicleExit));
        // Each of the two sound objects gets three AudioSources.
        Parts(b, "sound_motor,sound_pumpenmotor", AS, AS, AS);
        Parts(b, "sound_blinker,monitor/monitor_null/panther_monitor," + gross + "," + klein, AS);
        Parts(b, "cockpit,cockpit/lenkrad_rotation_axis/lenkrad", MR);
        Parts(b, "bodenduese", AS, MR);
        Lights<Fahrzeug_Beleuchtung_Panther>(b);
        // nadel_position is not among the Transform fields that Vehicle fills, so it is pointed at
        // the needle child by hand.
        Fahrzeug_Panther p = (Fahrzeug_Panther)Vehicle("Fahrzeuge_Spieler/Panther_Florian9", typeof(Fahrzeug_Panther));
        Transform body = p.transform.Find("body_main"), nadel = body.Find(arm + "nadel_null");
        p.nadel_position = nadel.gameObject;
        // The pump check reads the second of sound_pumpenmotor's three AudioSources.
        AudioSource pump = body.Find("sound_pumpenmotor").GetComponents<AudioSource>()[1];
        Func<string, bool> sounds = path => body.Find(path).GetComponent<AudioSource>().isPlaying;
        GameGlobals.player_mode = GameGlobals.Player_Mode.FAHRZEUG_INSIDE;
        GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.PANTHER_F09;
        p.fahrzeug_enter();

        // R spins the pump up for 3.8 s; then the cobra panel replaces the driving buttons.
        Press(KeyCode.R);
        // Run(4) is 40 frames of 0.1 s, so it covers the 3.8 s spin-up with a margin.
        Run(4);
        Assert.True(pump.isPlaying && Shown("amaturenbrett_cobrasystem", "monitor_aktivieren_an") && !Shown("amaturenbrett_std_buttons", "blaulicht_aus"));

        // 1 raises the monitor in 4.5 s, which then sprays 20 water per second; 1 again lowers it.
        string monitor = "monitor/monitor_null/panther_monitor";
        Press(KeyCode.Alpha1);
        Run(5);
        Assert.True(GameGlobals.florian9_monitorwerfer_active && sounds(monitor));
        // Turned compares the rotation's effect on a sample vector, not the Euler angles, so an
        // equal rotation written as other angles still passes.
        Turned(body.Find("monitor"), 270, 270, 90);
        float water = GameGlobals.florian9_wasserfuellstand;
        // Ten frames of 0.1 s make one second, so the tank must drop by exactly the 20 sprayed in
        // that second.
        Run(1);
        Assert.Equal(water - 20f, GameGlobals.florian9_wasserfuellstand, 0.01f);
        Press(KeyCode.Alpha1);
        Run(5);
        Assert.False(GameGlobals.florian9_monitorwerfer_active || sounds(monitor));
        Turned(body.Find("monitor"), 270, 270, 0);

        // 2 and 3 switch the big and the small nozzle, one at a time.
        Press(KeyCode.Alpha2);
        Press(KeyCode.Alpha3);
        Assert.True(GameGlobals.florian9_dachwerfer_gross_active && sounds(gross) && !GameGlobals.florian9_dachwerfer_klein_active);
        Press(KeyCode.Alpha2);
        Press(KeyCode.Alpha3);
        Assert.False(GameGlobals.florian9_dachwerfer_gross_active || sounds(gross));
        Assert.True(GameGlobals.florian9_dachwerfer_klein_active && sounds(klein));
        Press(KeyCode.Alpha3);
        // Switching the small nozzle off is checked only after 0.2 s, not right after the key
        // press.
        Run(0.2f);
        Assert.False(GameGlobals.florian9_dachwerfer_klein_active || sounds(klein));

        // K raises the boom at 15 degrees per second, L lowers it to its rest at 2.
        Hold(KeyCode.K, 20, 0.1f);
        Turned(body.Find("dachwerfer/arm1_null"), 0, 32, 0);
        Hold(KeyCode.L, 30, 0.1f);
        Turned(body.Find("dachwerfer/arm1_null"), 0, 2, 0);

        // 4 unfolds the needle in 12 s; set on the cabin fire, holding 5 runs the mission timer down.
        Press(KeyCode.Alpha4);
        // 125 frames of 0.1 s run past the 12 s unfold.
        Run(12.5f);
        Turned(nadel, 0, 180, 0);
        GameGlobals.nadel_mission_active = true;
        // The mission point is set 1 m above the needle tip, near enough for 5 to work on it.
        GameGlobals.nadel_mission_position = nadel.position + new Vector3(0, 1, 0);
        GameGlobals.nadel_mission_timer = 10;
        Run(0.2f);
        // 10 frames of 0.1 s with 5 held run the timer down from 10 to 9.
        Hold(KeyCode.Alpha5, 10, 0.1f);
        Assert.True(GameGlobals.nadel_aktiviert && sounds(klein) && Math.Abs(GameGlobals.nadel_mission_timer - 9f) < 0.01f);
        Run(0.2f);
        Assert.False(GameGlobals.nadel_aktiviert);
        // Held on while the needle leaves the point, 5 lets go of it and the timer stops.
        GameGlobals.nadel_mission_position += new Vector3(0, 10, 0);
        Hold(KeyCode.Alpha5, 2, 0.1f);
        float timer = GameGlobals.nadel_mission_timer;
        Hold(KeyCode.Alpha5, 5, 0.1f);
        Assert.True(!GameGlobals.nadel_aktiviert && GameGlobals.nadel_mission_timer == timer);
        Press(KeyCode.Alpha4);
        Run(12.5f);
        Turned(nadel, 0, 0, 0);

        // R stops the pump; the driving buttons come back.
        Press(KeyCode.R);
        // After the pump stops, the driving-button panel must be shown again, as the reverse of
        // the cobra panel taking over above.
        Run(1.5f);
        Assert.True(!pump.isPlaying && Shown("amaturenbrett_std_buttons", "blaulicht_aus"));
        Assert.True(GameGlobals.florian9_tankstand < GameGlobals.florian9_tankstand_max - 1);   // the running pump burnt 0.05 per second

        // M opens the ground nozzles; a tank running dry closes them and shuts the pump down.
        Press(KeyCode.R);
        Run(4);
        Press(KeyCode.M);
        MeshRenderer groundNozzles = body.Find("bodenduese").GetComponent<MeshRenderer>();
        Assert.True(groundNozzles.enabled && GameGlobals.florian9_bodenduesen_active && sounds("bodenduese"));
        // 0.1 is less than two seconds of use, so the tank runs dry during Run(2). Everything the
        // ground nozzles turned on must then be off, and the pump must be stopped as well.
        GameGlobals.florian9_wasserfuellstand = 0.1f;
        Run(2);
        Assert.False(groundNozzles.enabled || GameGlobals.florian9_bodenduesen_active || sounds("bodenduese") || pump.isPlaying);
        Assert.DoesNotContain(Engine.Log, s => s.Contains("Exception"));
    }

    /// <summary>
    /// Runs the same key sequence on both loader types, each in a freshly reset scene, and reads
    /// the platform state and animation clips.
    /// </summary>
    [Fact]
    public void LoaderPlatformsRiseOnPageUpAndLowerOnPageDown()
    {
        foreach (Type type in new[] { typeof(Fahrzeug_Frachtladebuehne), typeof(Fahrzeug_FrachtladebuehneGross) })
        {
            Fresh();
            Scene.Make("VisSky", typeof(VisSky));
            Scene.Make("First_Person_Controller");
            // Every script on the main camera is disabled, so none of them moves the camera during
            // the loader frames.
            foreach (MonoBehaviour c in Scene.Make("Camera_Main", typeof(Camera), typeof(FreeflightCamera), typeof(VehicleInsideCamera), typeof(VehicleOutsideCamera)).GetComponents<MonoBehaviour>())
                c.enabled = false;
            Parts("Loader", "exit_position", typeof(VehicleExit));
            Parts("Loader", "sound_motor", AS, AS, AS);
            Parts("Loader", "main_null", typeof(Animation));
            Parts("Loader", "camera_target_outside");
            Lights<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>("Loader/body");
            MonoBehaviour loader = Vehicle("Loader", type);
            Animation platform = loader.transform.Find("main_null").animation;
            // ladebuehneState is read by reflection, and its name is compared as a string, so one
            // check serves both types without a shared type.
            Func<string> state = () => type.GetField("ladebuehneState").GetValue(loader).ToString();

            // F11 is pressed before the platform keys, and PageUp must start "heben" at once.
            Press(KeyCode.F11);
            Press(KeyCode.PageUp);
            Assert.True(state() == "Heben" && platform.IsPlaying("heben"));
            Scene.Run(60);
            Assert.Equal("Oben", state());
            Press(KeyCode.PageDown);   // lowering starts as PageDown is let go
            Assert.True(state() == "Senken" && platform.IsPlaying("senken") && !platform.IsPlaying("heben"));
            Scene.Run(60);
            Assert.Equal("Unten", state());
            Assert.DoesNotContain(Engine.Log, s => s.Contains("Exception"));
        }
    }

    /// <summary>
    /// Places a mount, a target, a head and several cameras at known poses, then checks where each
    /// camera ends up after Reset, mouse moves and settling.
    /// </summary>
    [Fact]
    public void CamerasMountOnTodaysVehicleFollowAndOrbitTheirTargetsWithinTheirLimits()
    {
        Fresh();
        Transform mount = Scene.Make("Fahrzeuge_Spieler/TLF_Florian3/body_main/camera_pos_inside").transform;
        mount.position = new Vector3(1, 2, 3);
        // The mount and the target both face +x (yaw 90), so "behind" the target means smaller x.
        mount.rotation = Quaternion.Euler(0, 90, 0);
        Transform target = Scene.Make("Fahrzeuge_Spieler/TLF_Florian3/body_main/camera_target_outside").transform;
        target.position = new Vector3(10, 0, 0);
        target.rotation = Quaternion.Euler(0, 90, 0);
        VehicleInsideCamera inside = Cam<VehicleInsideCamera>("Inside");
        VehicleOutsideCamera outside = Cam<VehicleOutsideCamera>("Outside");
        FollowCamera follow = Cam<FollowCamera>("Follow");
        follow.target = target;
        follow.transform.position = new Vector3(0, 20, 0);
        Cam<OrbitCamera>("Orbit").target = target;
        Transform orbit = GameObject.Find("Orbit").transform, head = Scene.Make("Player/Head", typeof(FirstPersonCamSet)).transform;
        head.position = new Vector3(5, 1.8f, 5);
        head.rotation = Quaternion.Euler(10, 45, 0);
        Transform main = Scene.Make("Camera_Main", typeof(Camera)).transform;
        CameraAspect aspect = Cam<CameraAspect>("Narrow");
        aspect.targetWidth = 4;
        aspect.targetHeight = 3;

        // The active vehicle is set to TLF_F03 before Reset, matching the TLF_Florian3 path that
        // holds the mount and the target.
        GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.TLF_F03;
        inside.Reset();
        outside.Reset();
        Assert.Equal(0f, Vector3.Distance(mount.position, inside.transform.position) + Vector3.Distance(mount.forward, inside.transform.forward), 3);
        // The target is at x = 10 facing +x, so after Reset the outside camera is 6 m behind it,
        // at (4, 0, 0).
        Assert.Equal(0f, Vector3.Distance(new Vector3(4, 0, 0), outside.transform.position), 3);

        // A quarter turn of the mouse: the outside and orbit cameras go round a quarter, the inside view stops at 60 degrees.
        Engine.SetAxis("Mouse X", 18);
        Scene.Run(1);
        Engine.SetAxis("Mouse X", 0);
        Assert.Equal(0f, Vector3.Distance(new Vector3(10, 0, 6), outside.transform.position), 3);
        Assert.Equal(0f, Vector3.Distance(new Vector3(3, 0, 0), orbit.position), 3);
        // The inside yaw is measured on the horizontal plane, so the pitch does not change the
        // 60-degree limit.
        Assert.Equal(60f, Vector3.Angle(mount.forward, new Vector3(inside.transform.forward.x, 0, inside.transform.forward.z)), 2);

        // Far mouse moves: the inside view stops 30 degrees down, outside and orbit cameras near overhead at their farthest.
        Engine.SetAxis("Mouse Y", -100);
        Engine.SetAxis("Mouse ScrollWheel", -100);
        Scene.Run(3);
        Engine.SetAxis("Mouse Y", 0);
        Engine.SetAxis("Mouse ScrollWheel", 0);
        // A forward y of -0.5 is sin 30° downward, the pitch limit.
        Assert.Equal(-0.5f, inside.transform.forward.y, 3);
        Assert.Equal(12f, Vector3.Distance(target.position, outside.transform.position), 3);
        // The outside camera's distance is capped at 12 and its elevation at 89.5 degrees, so its
        // height is 12·sin 89.5°.
        Assert.Equal(12f * Mathf.Sin(89.5f * Mathf.Deg2Rad), outside.transform.position.y, 3);
        Assert.Equal(0f, Vector3.Distance(new Vector3(10, 15, 0), orbit.position), 3);

        // The follow camera settles 3 m behind the target and 2 m above it, looking at it; the first-person
        // camera sits on the head; a 4:3 view on the 16:9 screen is pillarboxed.
        Scene.Run(300);
        Assert.Equal(0f, Vector3.Distance(new Vector3(7, 2, 0), follow.transform.position), 2);
        Assert.Equal(0f, Vector3.Angle(follow.transform.forward, target.position - follow.transform.position), 1);
        Assert.Equal(0f, Vector3.Distance(main.position, head.position) + Vector3.Distance(main.forward, head.forward), 3);
        Rect narrow = aspect.camera.rect;
        // For a 4:3 target on a 16:9 screen, the width is (4/3)/(16/9) = 0.75 and x = (1 - 0.75)/2
        // = 0.125. The height stays 1.
        Assert.Equal(0f, Mathf.Abs(narrow.x - 0.125f) + Mathf.Abs(narrow.width - 0.75f) + Mathf.Abs(narrow.height - 1), 3);
    }

    /// <summary>
    /// Writes a motion recording to the resources folder and plays it on two AI cars. The front car
    /// is held still 20 s into the recording, and the rear car must slow behind it, then speed up
    /// once it has moved on.
    /// </summary>
    [Fact]
    public void CollisionAvoidanceSlowsAnAiVehicleCloseBehindAnotherAndLetsItSpeedUpAgain()
    {
        string folder = Fresh();
        // A recording of 100 s along +z at 1 m/s: type 6 (ordinary vehicle), 4 wheels, 2 keys.
        using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(folder, "strasse.bytes"))))
        {
            // Each key is written in one fixed layout: eight floats, seven floats for each of four
            // wheels (the sixth set to 1), a byte, a float, seven bools and a byte.
            w.Write(6); w.Write(4); w.Write(2);
            foreach (float t in new[] { 0f, 100f })
            {
                foreach (float f in new[] { t, 0, 0, t, 0, 0, 1, 0 }) w.Write(f);
                for (int i = 0; i < 4 * 7; i++) w.Write(i % 7 == 5 ? 1f : 0f);
                w.Write((byte)0); w.Write(1f);
                for (int i = 0; i < 7; i++) w.Write(false);
                w.Write((byte)0);
            }
        }
        Scene.Make("VisSky", typeof(VisSky));
        // The four AI_Flugzeuge groups are only created; nothing is put in them.
        foreach (string group in new[] { "Anflug_01", "Anflug_02", "Abflug_01", "Abflug_02" }) Scene.Make("AI_Flugzeuge/AI_Flugzeuge_" + group);
        // Both cars get the same four wheels and engine sound and play the same "strasse"
        // recording, which Fresh's folder supplies.
        VehiclePlayer[] cars = new[] { "Hinten", "Vorne" }.Select(name =>
        {
            Parts("AI_Fahrzeuge/" + name + "/body_main", "reifen_vorne_links,reifen_vorne_rechts,reifen_hinten_links,reifen_hinten_rechts");
            Parts("AI_Fahrzeuge/" + name + "/body_main", "sound_motor", AS);
            VehiclePlayer car = Scene.Make("AI_Fahrzeuge/" + name, typeof(VehiclePlayer)).GetComponent<VehiclePlayer>();
            car.motionFilename = "strasse";
            return car;
        }).ToArray();
        // The front car does not play and starts at 20 s into the recording, so it stands 20 m
        // ahead of the rear car.
        cars[1].autoplay = false;
        cars[1].startTime = 20;
        Scene.Make("KI", typeof(VehicleCollisionAvoidance));

        // 20 m behind a standing car it drives at 20/50 of its speed.
        Scene.Run(1);
        float z = cars[0].transform.position.z;
        Scene.Run(100);
        Assert.InRange(cars[0].transform.position.z - z, 0.5f, 1f);

        // Once the car ahead has gone on, it speeds up again to full speed.
        cars[1].SetTime(90);
        Scene.Run(200);
        z = cars[0].transform.position.z;
        Scene.Run(50);
        Assert.Equal(1f, cars[0].transform.position.z - z, 0.01f);
        Assert.DoesNotContain(Engine.Log, s => s.Contains("Exception"));
    }

    // Scene.Fresh with an empty folder that Resources.Load looks in first.
    static string Fresh()
    {
        string folder = Directory.CreateDirectory(Path.Combine(Scene.Fresh(), "resources")).FullName;
        Engine.ResourcesFolder = folder;
        return folder;
    }

    // The airport objects the vehicle scripts look up: sky clock, message display, player, four pumps and the water station.
    static void Airport()
    {
        // A CSV holding only its header row is written and loaded, so TextManager has a language
        // loaded but no text keys.
        File.WriteAllText(Path.Combine(Fresh(), "Texts.csv"), "KEY,German,English\n");
        TextManager.Instance.LoadTexts("Texts", TextManager.LANGUAGE_DE);
        Scene.Make("VisSky", typeof(VisSky));
        MessageDisplay display = Scene.Make("Main", typeof(MessageDisplay)).GetComponent<MessageDisplay>();
        // MessageDisplay gets a skin and its three box objects set by hand.
        display.skin = new GUISkin();
        display.message_box_tastenbeschreibung = Scene.Make("Hud/keys");
        display.message_box_missionsbeschreibung = Scene.Make("Hud/mission");
        display.message_box_stopuhr = Scene.Make("Hud/clock");
        Scene.Make("First_Person_Controller");
        // Pumps stand 100 m apart along +x and the water station is at -100, so a vehicle placed
        // near one is far from all the others.
        for (int i = 1; i <= 4; i++)
            Scene.Make("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos" + i).transform.position = new Vector3(100 * i, 0, 0);
        Scene.Make("Feuerwache/wasserfuellstation_main/wasserfuellstation_position").transform.position = new Vector3(-100, 0, 0);
    }

    /// <summary>
    /// Creates the TLF's suspension, wheels, exit, sounds, cockpit and lighting children under
    /// body_main, then the vehicle script itself. The children exist before Vehicle's first frame.
    /// </summary>
    static Fahrzeug_TLF Tlf()
    {
        const string b = "Fahrzeuge_Spieler/TLF_Florian3/body_main";
        Parts(b, "radaufhaengung,kleinteile1,kleinteile2,reifen_vorne_links,reifen_vorne_rechts,reifen_hinten_links,reifen_hinten_rechts");
        Parts(b, "exit_position", typeof(VehicleExit));
        Parts(b, "sound_motor", AS, AS, AS);
        Parts(b, "sound_blinker", AS);
        Parts(b, "cockpit,cockpit/lenkrad_rotation_axis/lenkrad", MR);
        Lights<Fahrzeug_Beleuchtung_TLF>(b);
        return (Fahrzeug_TLF)Vehicle("Fahrzeuge_Spieler/TLF_Florian3", typeof(Fahrzeug_TLF));
    }

    // Children of a path (names split by commas) with the given components; audio sources get a long clip.
    static void Parts(string at, string names, params Type[] components)
    {
        // With no component types the params array is empty, so each name becomes a blank child. A
        // path inside a name, such as "cockpit/lenkrad_rotation_axis/lenkrad", builds the whole
        // chain under the given path.
        foreach (string name in names.Split(','))
            foreach (AudioSource s in Scene.Make(at + "/" + name, components).GetComponents<AudioSource>())
                s.clip = Engine.Clip(1000);
    }

    // A lighting script on a renderer with one material per mat_ field, its siren, lights and dashboards, set up before Awake.
    static T Lights<T>(string at) where T : Component
    {
        // Twelve materials are created, and every mat_ field needs an index within that range.
        GameObject go = Scene.Make(at, MR);
        go.renderer.materials = Enumerable.Range(0, 12).Select(i => new Material()).ToArray();
        Parts(at, "sound_martinshorn", AS);
        Parts(at, "spotlight_scheinwerfer_links,spotlight_scheinwerfer_rechts,blaulicht_links1,blaulicht_rechts1,blaulicht_links2,blaulicht_rechts2", typeof(Light));
        // The object is made inactive before AddComponent, so Unity calls Awake only on
        // reactivation, after the fields below are filled.
        go.active = false;
        T lights = go.AddComponent<T>();
        int n = 0;
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            // mat_ fields get indices 0, 1, 2 and so on in reflection order, so no two share a
            // material. Lit then tells them apart.
            if (f.Name.StartsWith("mat_")) f.SetValue(lights, n++);
            if (f.Name.StartsWith("amaturenbrett_")) f.SetValue(lights, Dashboard(f.Name));
        }
        go.active = true;
        return lights;
    }

    static GameObject Dashboard(string name)
    {
        // 22 button names each get an _an and an _aus child under a top-level panel named after
        // the field. Shown later finds that panel through GameObject.Find.
        foreach (string button in ("abblendlicht blaulicht blinker_links blinker_rechts warnblinklicht martinshorn scheinwerfer bodenspruehanlage cobra_system"
            + " monitor_aktivieren monitor_links_rechts monitor_hoch_runter monitor_strahlverstellung nadel_ausfahren nadel_aktivieren cobra_ausfahren"
            + " cobraduese_gross_aktivieren cobraduese_gross_links_rechts cobraduese_gross_hoch_runter cobraduese_klein_aktivieren cobraduese_klein_links_rechts cobraduese_klein_hoch_runter").Split(' '))
            Parts(name, button + "_an," + button + "_aus");
        return GameObject.Find(name);
    }

    // The vehicle script with a Rigidbody, and a blank child for each Transform and WheelCollider field the scene links.
    static MonoBehaviour Vehicle(string path, Type type)
    {
        // The Rigidbody is added with the script, so tests can set rigidbody.velocity directly.
        MonoBehaviour vehicle = (MonoBehaviour)Scene.Make(path, typeof(Rigidbody), type).GetComponent(type);
        foreach (FieldInfo f in type.GetFields())
        {
            // Each public Transform or WheelCollider field gets a child named after the field, so
            // the script is not left with those references unset.
            if (f.FieldType == typeof(Transform)) f.SetValue(vehicle, Scene.Make(path + "/" + f.Name).transform);
            if (f.FieldType == typeof(WheelCollider)) f.SetValue(vehicle, Scene.Make(path + "/" + f.Name, f.FieldType).GetComponent<WheelCollider>());
        }
        // One frame runs before the vehicle is returned, so tests start with a script that has
        // already been through a frame.
        Scene.Run(1);
        return vehicle;
    }

    static T Cam<T>(string name) where T : Component { return Scene.Make(name, typeof(Camera), typeof(T)).GetComponent<T>(); }

    /// <summary>
    /// SetKeys with no arguments releases every key after the frames.
    /// </summary>
    static void Hold(KeyCode key, int frames, float dt = 0.02f) { Engine.SetKeys(key); Scene.Run(frames, dt); Engine.SetKeys(); }

    // A key held for one frame and let go in the next.
    static void Press(KeyCode key, float dt = 0.02f) { Hold(key, 1, dt); Scene.Run(1, dt); }

    /// <summary>
    /// Seconds become frames of 0.1 s, so Run(4) is 40 frames and Run(0.2f) is 2 frames.
    /// </summary>
    static void Run(float seconds) { Scene.Run((int)Math.Round(seconds * 10), 0.1f); }

    /// <summary>
    /// Materials are compared by red channel alone, so any colour with red exactly 1 counts as lit.
    /// </summary>
    static bool Lit(Renderer r, int material) { return r.materials[material].color.r == 1f; }

    static bool Shown(string panel, string button) { return GameObject.Find(panel).transform.Find(button).gameObject.active; }

    static void Turned(Transform t, float x, float y, float z)
    {
        // Both rotations turn the vector (1, 2, 3), and the end points must match to 2 decimal
        // places. This makes the check independent of how the angles are written.
        Assert.Equal(0f, Vector3.Distance(Quaternion.Euler(x, y, z) * new Vector3(1, 2, 3), t.localRotation * new Vector3(1, 2, 3)), 2);
    }

    // One character per frame of 0.07 s, and the cycle such a pattern must be part of.
    static string Pattern(int frames, Func<char> sample) { return string.Concat(Enumerable.Range(0, frames).Select(i => { Scene.Run(1, 0.07f); return sample(); })); }

    /// <summary>
    /// Six repeats make the string long enough to hold a sampled run that starts at any phase of
    /// the cycle.
    /// </summary>
    static string Cycle(string cycle) { return string.Concat(Enumerable.Repeat(cycle, 6)); }
}
