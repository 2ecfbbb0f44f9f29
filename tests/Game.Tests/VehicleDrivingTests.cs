/*
 * Drives the vehicle scripts through the test engine: each test builds a small airport scene,
 * assembles a vehicle from named child objects and components by reflection, then sets axes, keys,
 * velocities and wheel rpm and runs frames before checking torques, angles, sounds and game
 * statics. Airport has to come first, since it calls Scene.Fresh and makes the objects the
 * vehicles need; the extra children a vehicle script needs are made before Vehicle adds that
 * script. Press gives one key down and one key up, so consecutive calls count as separate presses.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class VehicleDrivingTests
{
    /// <summary>
    /// Vehicle makes an _an and an _aus child under amaturenbrett for each space-separated name
    /// here.
    /// </summary>
    const string Buttons = "abblendlicht blaulicht blinker_links blinker_rechts warnblinklicht martinshorn scheinwerfer bodenspruehanlage cobra_system"
        + " monitor_aktivieren monitor_links_rechts monitor_hoch_runter monitor_strahlverstellung nadel_ausfahren nadel_aktivieren cobra_ausfahren"
        + " cobraduese_gross_aktivieren cobraduese_gross_links_rechts cobraduese_gross_hoch_runter cobraduese_klein_aktivieren cobraduese_klein_links_rechts cobraduese_klein_hoch_runter";

    /// <summary>The airport objects the vehicles look up; pumps and water station far away, the walking player 1.5 from the origin.</summary>
    static void Airport()
    {
        Scene.Fresh();
        Scene.Make("VisSky", typeof(VisSky));
        Scene.Make("Main", typeof(MessageDisplay)).GetComponent<MessageDisplay>().enabled = false; // only its flags are written here
        // Make reuses objects it finds by name, so Gebaeude/Tankstelle is made once and shared by
        // the four pump positions.
        foreach (string p in "Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos1,Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos2,Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos3,Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos4,Feuerwache/wasserfuellstation_main/wasserfuellstation_position".Split(','))
            Scene.Make(p).transform.position = new Vector3(500, 0, 500);
        // The outside camera is off until a vehicle gives it a target.
        Scene.Make("Camera_Main", typeof(Camera), typeof(FreeflightCamera), typeof(VehicleInsideCamera), typeof(VehicleOutsideCamera)).GetComponent<VehicleOutsideCamera>().enabled = false;
        // At 1.5 on z the player is within reach of a vehicle at the origin; the entry test moves
        // it to 5 to show a miss.
        Scene.Make("First_Person_Controller").transform.position = new Vector3(0, 0, 1.5f);
    }

    /// <summary>
    /// Makes parent + p for each comma-separated p, each with the same components; parent has to
    /// end in '/' for the names to join, and with no components it makes bare objects.
    /// </summary>
    static void Children(string parent, string paths, params Type[] components)
    {
        foreach (string p in paths.Split(',')) Scene.Make(parent + p, components);
    }

    /// <summary>
    /// A vehicle at the origin as the scene holds it: a Rigidbody, exit point, camera target and motor sounds (start, looping run,
    /// stop) under the given body path, its lights script on body_main with what that finds, and each Transform and WheelCollider
    /// field set to a child of that name. Children a script needs beyond these are made before.
    /// </summary>
    static T Vehicle<T>(string body, Type lights) where T : MonoBehaviour
    {
        // Every object of the vehicle is named under a root called after the script type, so
        // different vehicle types never share children.
        string v = typeof(T).Name + "/";
        GameObject root = Scene.Make(typeof(T).Name, typeof(Rigidbody));
        GameObject main = Scene.Make(v + "body_main", typeof(MeshRenderer));
        // The lights script is added while body_main is inactive, and body_main is activated only
        // after the board fields are set, so the script starts with them filled in.
        main.active = false;
        Children(v + "body_main/", "spotlight_scheinwerfer_links,spotlight_scheinwerfer_rechts,blaulicht_links1,blaulicht_rechts1,blaulicht_links2,blaulicht_rechts2", typeof(Light));
        Scene.Make(v + "body_main/sound_martinshorn", typeof(AudioSource));
        Scene.Make(v + "body_main/bodenduese", typeof(AudioSource), typeof(MeshRenderer));
        GameObject board = Scene.Make(v + "amaturenbrett");
        foreach (string b in Buttons.Split(' ')) Children(v + "amaturenbrett/", b + "_an," + b + "_aus");
        // AddComponent is called as a generic method through reflection because the lights type is
        // only known as a Type value.
        Component script = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(lights).Invoke(main, null);
        // The ?. skips a field the lights type lacks; both fields get the same amaturenbrett
        // object.
        lights.GetField("amaturenbrett_std_buttons")?.SetValue(script, board);
        lights.GetField("amaturenbrett_cobrasystem")?.SetValue(script, board);
        main.active = true;

        // For the loader, body is empty, so its exit point, camera target and motor sounds sit
        // directly under the root; for the other vehicles they sit under body_main.
        Scene.Make(v + body + "exit_position", typeof(VehicleExit));
        Scene.Make(v + body + "camera_target_outside");
        // GetComponents returns the three sources in the order they were added, which is the order
        // the motor sound test indexes.
        AudioSource[] motor = Scene.Make(v + body + "sound_motor", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource)).GetComponents<AudioSource>();
        foreach (AudioSource s in motor) s.clip = Engine.Clip(1);
        motor[1].loop = true;

        // The vehicle script is added last. Its public Transform and WheelCollider fields are then
        // filled by name, and Make creates each child directly under the root if it is missing.
        T vehicle = root.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields())
            if (f.FieldType == typeof(Transform)) f.SetValue(vehicle, Scene.Make(v + f.Name).transform);
            else if (f.FieldType == typeof(WheelCollider)) f.SetValue(vehicle, Scene.Make(v + f.Name, typeof(WheelCollider)).GetComponent<WheelCollider>());
        return vehicle;
    }

    static Fahrzeug_FrachtladebuehneGross Loader()
    {
        // The loader's one extra child, an Animation on main_null, exists before Vehicle adds the
        // script.
        Scene.Make("Fahrzeug_FrachtladebuehneGross/main_null", typeof(Animation));
        return Vehicle<Fahrzeug_FrachtladebuehneGross>("", typeof(Fahrzeug_Beleuchtung_Normale_Fahrzeuge));
    }

    static Fahrzeug_TLF Tlf()
    {
        Children("Fahrzeug_TLF/body_main/", "radaufhaengung,kleinteile1,kleinteile2,reifen_vorne_links,reifen_vorne_rechts,reifen_hinten_links,reifen_hinten_rechts");
        // Make builds lenkrad_rotation_axis on the way without components; only cockpit and
        // lenkrad get a MeshRenderer.
        Children("Fahrzeug_TLF/body_main/", "cockpit,cockpit/lenkrad_rotation_axis/lenkrad", typeof(MeshRenderer));
        Scene.Make("Fahrzeug_TLF/body_main/sound_blinker", typeof(AudioSource));
        return Vehicle<Fahrzeug_TLF>("body_main/", typeof(Fahrzeug_Beleuchtung_TLF));
    }

    /// <summary>
    /// One frame held and one frame released, so each call is a single separate press.
    /// </summary>
    static void Press(KeyCode key)
    {
        Engine.SetKeys(key);
        Engine.Frame(0.02f);
        Engine.SetKeys();
        Engine.Frame(0.02f);
    }

    [Fact]
    public void AxesGiveTorqueBrakeAndSteerNarrowingWithSpeedAndEachAxlesWheelsTurn()
    {
        Airport();
        Fahrzeug_FrachtladebuehneGross v = Loader();
        v.inputEnabled = true;
        Engine.SetAxis("Vertical", 1);
        Engine.SetAxis("Horizontal", 1);
        Scene.Run(2);
        Assert.Equal(30, v.achse3_wheel_collider_rechts.motorTorque);
        Assert.Equal(0, v.achse1_wheel_collider_links.brakeTorque);
        Assert.Equal(30, v.achse1_wheel_collider_links.steerAngle);
        Assert.Equal(30, v.achse1_reifen_links.eulerAngles.y, 3);

        // Squared speed 100 of 400 narrows the lock from 30 towards 10 degrees by a quarter.
        v.rigidbody.velocity = new Vector3(0, 0, 10);
        Scene.Run(2);
        // 30 - 0.25 * (30 - 10) = 25.
        Assert.Equal(25, v.achse1_wheel_collider_rechts.steerAngle, 3);

        // The velocity is still 10 here; with the throttle at 0 the test expects no drive and a 90
        // brake torque.
        Engine.SetAxis("Vertical", 0);
        Scene.Run(2);
        Assert.Equal(0, v.achse2_wheel_collider_links.motorTorque);
        Assert.Equal(90, v.achse2_wheel_collider_links.brakeTorque);

        // Reverse throttle while rolling forward brakes; once stopped it drives backwards.
        Engine.SetAxis("Vertical", -1);
        Scene.Run(2);
        Assert.Equal(90, v.achse1_wheel_collider_links.brakeTorque);
        // Stopping the body by hand turns the same reverse input from braking into driving
        // backwards.
        v.rigidbody.velocity = Vector3.zero;
        Scene.Run(3);
        Assert.Equal(0, v.achse1_wheel_collider_links.brakeTorque);
        Assert.Equal(-30, v.achse1_wheel_collider_links.motorTorque);

        // A wheel mesh turns by its own collider's rpm * 6 degrees a second.
        Engine.SetRpm(v.achse2_wheel_collider_links, 100);
        Engine.SetRpm(v.achse3_wheel_collider_rechts, 200);
        Scene.Run(1);
        // 100 rpm * 6 = 600 degrees a second; one 0.02 s frame gives 12, and 200 rpm gives 24.
        Assert.Equal(12, v.achse2_reifen_links.localEulerAngles.x, 2);
        Assert.Equal(24, v.achse3_reifen_rechts.localEulerAngles.x, 2);
        // The engine log is searched for the word Exception, so a script error in any frame fails
        // the test.
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
    }

    [Fact]
    public void SupportVehiclesAreEnteredByTheirKeyNearThePlayerAndLeftOnlySlowly()
    {
        Airport();
        Fahrzeug_FrachtladebuehneGross v = Loader();
        GameObject player = GameObject.Find("First_Person_Controller");
        GameObject camera = GameObject.Find("Camera_Main");
        // At 5 from the vehicle the player is out of reach, so F11 changes nothing.
        player.transform.position = new Vector3(0, 0, 5);
        Press(KeyCode.F11);
        Assert.True(player.active);
        Assert.False(v.inputEnabled);

        player.transform.position = new Vector3(0, 0, 1.5f);
        Press(KeyCode.F11);
        Assert.False(player.active);
        Assert.False(camera.GetComponent<FreeflightCamera>().enabled);
        Assert.False(camera.GetComponent<VehicleInsideCamera>().enabled);
        Assert.True(camera.GetComponent<VehicleOutsideCamera>().enabled);
        Assert.Equal(-6, camera.transform.position.z, 3); // behind the vehicle's camera target

        // At squared speed 9 the exit is refused: the player stays inside and keeps driving.
        v.rigidbody.velocity = new Vector3(0, 0, 3);
        Press(KeyCode.F11);
        Assert.False(player.active);
        Engine.SetAxis("Vertical", 1);
        Scene.Run(2);
        // The refused exit leaves driving input on, so full throttle still gives 30.
        Assert.Equal(30, v.achse1_wheel_collider_links.motorTorque);
        Engine.SetAxis("Vertical", 0);

        // Standing, with something on both sides the exit is refused too; with only the left side blocked it goes right.
        v.rigidbody.velocity = Vector3.zero;
        v.GetComponentInChildren<VehicleExit>().direction = VehicleExit.Direction.LeftAndRight;
        // The bollards stand 1.5 to each side of the exit point at z 0.3; the player is expected
        // at x 1.5 once the right side is free.
        Scene.Make("Poller_links", typeof(Collider)).transform.position = new Vector3(-1.5f, 0, 0.3f);
        GameObject right = Scene.Make("Poller_rechts", typeof(Collider));
        right.transform.position = new Vector3(1.5f, 0, 0.3f);
        Press(KeyCode.F11);
        Assert.False(player.active);
        Assert.True(v.inputEnabled);
        // Deactivating the right bollard frees that side.
        right.active = false;
        Press(KeyCode.F11);
        Assert.True(player.active);
        Assert.Equal(1.5f, player.transform.position.x, 3); // beside the exit point
        Assert.False(camera.GetComponent<VehicleOutsideCamera>().enabled);
        Assert.False(v.inputEnabled);

        // The catering trucks answer F9, the bus F3, not F11.
        player.transform.position = new Vector3(100, 0, 1.5f);
        Fahrzeug_Catering catering = Vehicle<Fahrzeug_Catering>("body_main/", typeof(Fahrzeug_Beleuchtung_Normale_Fahrzeuge));
        Fahrzeug_Passagierbus bus = Vehicle<Fahrzeug_Passagierbus>("body_main/", typeof(Fahrzeug_Beleuchtung_Normale_Fahrzeuge));
        // Both vehicles share one spot, so only the key decides which of them is entered.
        catering.transform.position = bus.transform.position = new Vector3(100, 0, 0);
        Press(KeyCode.F11);
        Assert.False(catering.inputEnabled || bus.inputEnabled || v.inputEnabled);
        Press(KeyCode.F9);
        Assert.True(catering.inputEnabled);
        Assert.False(bus.inputEnabled);
        Press(KeyCode.F3);
        Assert.True(bus.inputEnabled);
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
    }

    [Fact]
    public void MotorSoundStartsThenRunsPitchedBySpeedAndStopsOnExit()
    {
        Airport();
        Fahrzeug_FrachtladebuehneGross v = Loader();
        // The loader's sound_motor hangs directly under the root because its body path is empty.
        AudioSource[] motor = v.transform.Find("sound_motor").GetComponents<AudioSource>();
        Press(KeyCode.F11);
        Assert.True(motor[0].isPlaying);
        Assert.False(motor[1].isPlaying);
        // Together with the two frames of Press this makes 13 frames of 0.02 s, 0.26 s, just past
        // the quarter second.
        Scene.Run(11); // the start sound has a quarter second
        Assert.True(motor[1].isPlaying);
        Assert.Equal(0.7f, motor[1].pitch, 3);

        v.rigidbody.velocity = new Vector3(0, 0, 10);
        Scene.Run(1);
        Assert.Equal(0.7875f, motor[1].pitch, 0.0001f);

        v.rigidbody.velocity = Vector3.zero;
        // Standing still, F11 leaves the vehicle; the looping source stops and the third source
        // plays.
        Press(KeyCode.F11);
        Assert.False(motor[1].isPlaying);
        Assert.True(motor[2].isPlaying);
    }

    [Fact]
    public void TlfTakesNoDrivingInputWhileItsFuelTankIsEmpty()
    {
        Airport();
        Fahrzeug_TLF tlf = Tlf();
        tlf.inputEnabled = true;
        tlf.rigidbody.velocity = new Vector3(0, 0, 5);
        Engine.SetAxis("Vertical", 1);
        Scene.Run(2);
        Assert.Equal(30, tlf.achse2_wheel_collider_links.motorTorque);

        // The test expects the game to raise kraftstofftank_leer within three frames; from then on
        // throttle gives no torque and the brake holds at 90.
        GameGlobals.florian3_tankstand = 0;
        Scene.Run(3);
        Assert.True(GameGlobals.kraftstofftank_leer);
        Assert.Equal(0, tlf.achse2_wheel_collider_links.motorTorque);
        Assert.Equal(90, tlf.achse2_wheel_collider_links.brakeTorque);
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
    }

    [Fact]
    public void CrashIntoLayer8DestroysThePlayerVehicleAndBackspaceLiftsAStuckOne()
    {
        Airport();
        Fahrzeug_TLF tlf = Tlf();
        // A new GameObject is on the default layer 0, so the first collision does not count.
        GameObject wall = new GameObject("wall");
        Engine.Collide(tlf.gameObject, wall);
        Assert.False(GameGlobals.spielerfahrzeug_zerstoert);
        wall.layer = 8;
        Engine.Collide(tlf.gameObject, wall);
        Assert.True(GameGlobals.spielerfahrzeug_zerstoert);

        // Backspace on foot leaves the parked vehicle alone.
        Press(KeyCode.Backspace);
        Assert.Equal(Vector3.zero, tlf.rigidbody.velocity);

        // One impulse scaled by mass: 5 up and 10 back whatever the weight; not again while it moves.
        tlf.rigidbody.mass = 2000;
        tlf.inputEnabled = true;
        Press(KeyCode.Backspace);
        // The second press comes while the body is already moving, so the velocity stays at 5 up
        // and 10 back.
        Press(KeyCode.Backspace);
        Assert.Equal(5, tlf.rigidbody.velocity.y, 3);
        Assert.Equal(-10, tlf.rigidbody.velocity.z, 3);
    }

    [Fact]
    public void PantherTurnsEachRearAxlesWheelMeshesByItsOwnCollider()
    {
        Airport();
        // cobra holds the shared arm path; nadel_null and both werfer chains are made below it.
        string body = "Fahrzeug_Panther/body_main/", cobra = "dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/";
        Children(body, "radaufhaengung_vorne,radaufhaengung_hinten,kleinteile,kasten_innen_links,kasten_innen_rechts," + cobra + "nadel_null");
        for (int axle = 1; axle <= 4; axle++) Children(body, "reifen_achse" + axle + "_links,reifen_achse" + axle + "_rechts");
        Children(body, "cockpit,cockpit/lenkrad_rotation_axis/lenkrad", typeof(MeshRenderer));
        Children(body, "sound_blinker,monitor/monitor_null/panther_monitor", typeof(AudioSource));
        // Names with spaces and brackets are plain object names here, because Make splits paths
        // only on '/'.
        foreach (string s in new[] { "gross", "klein" })
            Scene.Make(body + cobra + "werfer_" + s + "_drehung_h_null/dachwerfer_werfer [dachwerfer_" + s + "_part1]/werfer_" + s + "_drehung_v_null/dachwerfer_werfer [dachwerfer_" + s + "_part2]/werfer_" + s, typeof(AudioSource));
        Scene.Make(body + "sound_pumpenmotor", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        Fahrzeug_Panther panther = Vehicle<Fahrzeug_Panther>("body_main/", typeof(Fahrzeug_Beleuchtung_Panther));

        // Axle 4's left and right colliders get different rpm to show that each mesh follows its
        // own collider: 100, 200 and 150 rpm give 12, 24 and 18 degrees in one 0.02 s frame.
        Engine.SetRpm(panther.achse3_wheel_collider_links, 100);
        Engine.SetRpm(panther.achse4_wheel_collider_links, 200);
        Engine.SetRpm(panther.achse4_wheel_collider_rechts, 150);
        Scene.Run(1);
        Assert.Equal(12, panther.achse3_reifen_links.localEulerAngles.x, 2);
        Assert.Equal(24, panther.achse4_reifen_links.localEulerAngles.x, 2);
        Assert.Equal(18, panther.achse4_reifen_rechts.localEulerAngles.x, 2);
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
    }
}
