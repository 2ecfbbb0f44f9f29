/*
 * Tests recording and replay: a driven cargo loader, a walking figure and a taxiing aircraft are
 * recorded to .bytes files in the test's resources folder, and their players load the files back
 * by name and reproduce positions, sounds, lights and animations. Recording runs while the test
 * holds F12, and SaveMotion writes the file. The tests also drive the aircraft engine sound and
 * rotor, entering and leaving the BAE with F11, and a root-motion character. The helpers at the
 * end build the loader and aircraft hierarchies and check positions within 0.01 and the engine log
 * for exceptions.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RecordingTests
{
    [Fact]
    public void VehicleRecorderSavesADriveThatVehiclePlayerReplaysLoopingOrClamped()
    {
        string folder = Scene.Fresh();
        // Recordings are saved into this folder, and players find them there by name without the
        // extension.
        Engine.ResourcesFolder = folder;
        Scene.Make("VisSky", typeof(VisSky));
        Scene.Make("Camera_Main");
        GameObject lader = Loader("Lader", typeof(Fahrzeug_Frachtladebuehne), typeof(VehicleRecorder));
        // The test moves the loader and sets its state, as the designer's driving would.
        Fahrzeug_Frachtladebuehne drive = lader.GetComponent<Fahrzeug_Frachtladebuehne>();
        drive.enabled = false;
        // A front-left wheel offset of (1, 0, 2) is expected back at (1, 0, 3) when the replayed
        // root is at (0, 0, 1).
        lader.transform.Find("reifen_vorne_links").localPosition = new Vector3(1, 0, 2);
        // Only the second of the three motor sources plays while recording, and replay expects
        // only the second source to sound.
        AudioSource motor = lader.transform.Find("sound_motor").GetComponents<AudioSource>()[1];
        motor.clip = Engine.Clip(1);
        motor.loop = true;
        motor.Play();
        Fahrzeug_Beleuchtung_Normale_Fahrzeuge lights = lader.GetComponentInChildren<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>();
        lights.blinker_links_onoff = true;
        lights.warnleuchten_onoff = true;
        Engine.SetKeys(KeyCode.F12);
        // Eleven frames of 0.1 s move the loader from z 0 to z 20 in steps of 2 and raise the
        // pitch from 0.5 to 1.0; lifting starts on frame 5, at t 0.5.
        for (int i = 0; i <= 10; i++)
        {
            lader.transform.position = new Vector3(0, 0, 2 * i);
            motor.pitch = 0.5f + 0.05f * i;
            if (i == 5) drive.ladebuehneState = Fahrzeug_Frachtladebuehne.LadebuehneState.Heben;
            Scene.Run(1, 0.1f);
        }
        Assert.True(lader.GetComponent<VehicleRecorder>().SaveMotion(Path.Combine(folder, "lader.bytes")));

        // The replay volume is expected to follow this setting (0.5), not the recorded volume.
        Settings.Instance.SfxVolume = 0.5f;
        GameObject ki = Loader("KI", typeof(VehiclePlayer));
        VehiclePlayer player = ki.GetComponent<VehiclePlayer>();
        player.motionFilename = "lader";
        AudioSource[] sounds = ki.transform.Find("sound_motor").GetComponents<AudioSource>();
        foreach (AudioSource s in sounds) { s.clip = Engine.Clip(1); s.loop = true; }
        // After 0.05 s the replay sits halfway between the first two keys: z 1, and pitch (0.5 +
        // 0.55) / 2 = 0.525.
        Scene.Run(1, 0.05f);
        Near(new Vector3(0, 0, 1), ki.transform.position);
        Near(new Vector3(1, 0, 3), ki.transform.Find("reifen_vorne_links").position);
        Assert.False(sounds[0].isPlaying);
        Assert.True(sounds[1].isPlaying);
        Assert.Equal(0.525f, sounds[1].pitch, 3);
        Assert.Equal(0.5f, sounds[1].volume);
        Fahrzeug_Beleuchtung_Normale_Fahrzeuge kiLights = ki.GetComponentInChildren<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>();
        Assert.True(kiLights.blinker_links_onoff && kiLights.warnleuchten_onoff && !kiLights.blinker_rechts_onoff);
        Animation lift = ki.transform.Find("main_null").GetComponent<Animation>();
        Assert.False(lift.IsPlaying("heben"));

        // At t 0.55 the position is z 11, and the lift animation is playing because lifting began
        // at t 0.5.
        Scene.Run(10, 0.05f);
        Near(new Vector3(0, 0, 11), ki.transform.position);
        Assert.True(lift.IsPlaying("heben"));
        Scene.Run(10, 0.05f);
        // At t 1.05 the looping replay has wrapped around to 0.05, so z is back at 1.
        Near(new Vector3(0, 0, 1), ki.transform.position);
        Assert.False(player.EndReached());

        player.playbackMode = VehiclePlayer.PlaybackMode.Clamp;
        // Clamped, the replay holds the last key at z 20 and reports that its end has been
        // reached.
        Scene.Run(30, 0.05f);
        Near(new Vector3(0, 0, 20), ki.transform.position);
        Assert.True(player.EndReached());
        NoCrash();
    }

    [Fact]
    public void MotionRecorderRecordsAWalkThatMotionPlayerReplaysWithTheGaitAnimations()
    {
        string folder = Scene.Fresh();
        Engine.ResourcesFolder = folder;
        GameObject walker = Scene.Make("Walker", typeof(HackedThirdPersonController), typeof(Animation), typeof(MotionRecorder));
        HackedThirdPersonController controller = walker.GetComponent<HackedThirdPersonController>();
        // Trot starts after 0.25 s of walking, and the walk animation speed is 1.5.
        controller.trotAfterSeconds = 0.25f;
        controller.walkAnimSpeed = 1.5f;
        Engine.SetAxis("Vertical", 1);
        Engine.SetKeys(KeyCode.F12);
        // Four frames of 0.1 s walking forward, followed by two with Shift, two standing with key
        // 1, and two idle.
        Scene.Run(4, 0.1f);
        Assert.True(Scene.Element("Recording. Press F12 to stop.") >= 0);
        Engine.SetKeys(KeyCode.F12, KeyCode.LeftShift);
        Scene.Run(2, 0.1f);
        Engine.SetAxis("Vertical", 0);
        Engine.SetKeys(KeyCode.F12, KeyCode.Alpha1);
        Scene.Run(2, 0.1f);
        Engine.SetKeys(KeyCode.F12);
        Scene.Run(2, 0.1f);
        Assert.True(walker.GetComponent<MotionRecorder>().SaveMotion(Path.Combine(folder, "walker.bytes")));

        GameObject figure = Scene.Make("Figur", typeof(Animation), typeof(MotionPlayer));
        MotionPlayer player = figure.GetComponent<MotionPlayer>();
        player.motionFilename = "walker";
        // With autoplay off, replay time moves only through SetTime.
        player.autoplay = false;
        player.idleAnim = new AnimationClip { name = "idle" };
        player.walkAnim = new AnimationClip { name = "walk" };
        player.trotAnim = new AnimationClip { name = "trot" };
        player.runAnim = new AnimationClip { name = "run" };
        player.specialAnim01 = new AnimationClip { name = "winken" };
        Scene.Run(1);
        Animation anim = figure.GetComponent<Animation>();
        player.SetTime(0.05f);
        // At t 0.05 the expected pose is walking, and the walk speed of 1.5 is carried over into
        // the replay.
        Near(new Vector3(0, -0.1f, 0.3f), figure.transform.position);
        Assert.True(anim.IsPlaying("walk"));
        Assert.Equal(1.5f, anim["walk"].speed);
        player.SetTime(0.25f);
        // At t 0.25 the walk has lasted trotAfterSeconds, so trot is playing.
        Assert.True(anim.IsPlaying("trot"));
        player.SetTime(0.45f);
        // t 0.45 falls in the Shift frames, so run is playing.
        Assert.True(anim.IsPlaying("run"));
        Near(new Vector3(0, -0.1f, 2.1f), figure.transform.position);
        player.SetTime(0.65f);
        // Key 1 in the recording plays the first special animation, and it replaces run.
        Assert.True(anim.IsPlaying("winken") && !anim.IsPlaying("run"));
        player.SetTime(0.85f);
        Assert.True(anim.IsPlaying("idle"));
        Assert.Equal(0.85f, player.GetTime());
        NoCrash();
    }

    [Fact]
    public void AircraftRecordedWhileTaxiingIsReplayedAndThenTakesOffFromItsRunway()
    {
        string folder = Scene.Fresh();
        Engine.ResourcesFolder = folder;
        Scene.Make("First_Person_Controller");
        GameObject bae = Bae("BAE");
        FlugzeugRecorder recorder = bae.AddComponent<FlugzeugRecorder>();
        bae.transform.Find("body_main/achse1_reifen").localPosition = new Vector3(0, -1, 5);
        // Runway 06: the taxi path ends on the line through its acceleration and liftoff points.
        Vector3 beschleunigung = new Vector3(-444.1286f, 0, -583.3419f);
        // Reflects the second point through the acceleration point, so the taxi path ends on the
        // line through both points, with the acceleration point midway.
        Vector3 end = 2 * beschleunigung - new Vector3(-536.5107f, 0, -898.6462f);
        Engine.SetKeys(KeyCode.F11);
        // F11 enters the aircraft; steering right holds the nose gear at the 30° yaw expected on
        // replay.
        Engine.SetAxis("Horizontal", 1);
        Scene.Run(1, 0.1f);
        Engine.SetKeys(KeyCode.F12);
        for (int i = 0; i <= 10; i++)
        {
            // Eleven frames of 0.1 s take the aircraft from z -20 to 0 relative to the end point,
            // in steps of 2.
            bae.transform.position = end + new Vector3(0, 0, 2 * i - 20);
            Scene.Run(1, 0.1f);
        }
        Assert.True(recorder.SaveMotion(Path.Combine(folder, "bae_start.bytes")));

        foreach (string part in new[] { "achse1_reifen", "achse2_reifen", "fahrwerk_vorne" })
            Scene.Make("KI/body_main/" + part);
        GameObject ki = Scene.Make("KI", typeof(FlugzeugPlayer), typeof(Flugzeugstart));
        ki.GetComponent<FlugzeugPlayer>().motionFilename = "bae_start";
        ki.GetComponent<FlugzeugPlayer>().playbackMode = FlugzeugPlayer.PlaybackMode.Clamp;
        ki.GetComponent<Flugzeugstart>().startbahn = Flugzeugstart.Startbahn.startposition_06;
        Scene.Run(1, 0.05f);
        // At t 0.05 the position is halfway between the first two keys, at -19.
        Near(end + new Vector3(0, 0, -19), ki.transform.position);
        Near(end + new Vector3(0, -1, -14), ki.transform.Find("body_main/achse1_reifen").position);
        Assert.Equal(30f, ki.transform.Find("body_main/fahrwerk_vorne").eulerAngles.y, 2);
        FlugzeugPlayer replay = ki.GetComponent<FlugzeugPlayer>();
        replay.SetTime(0.5f);
        Assert.Equal(0.5f, replay.GetTime());
        Scene.Run(1, 0.05f);
        // SetTime 0.5 plus one 0.05 s frame gives t 0.55, which is 2 × 5.5 − 20 = −9.
        Near(end + new Vector3(0, 0, -9), ki.transform.position);
        // The runway end lights stay off while the recording is still replaying.
        Assert.Equal(0, GameGlobals.startbahn_endfeuer_status_rollfeld_06);

        Scene.Run(25, 0.05f);
        // After the clamped recording ends, the takeoff on 06 sets the start lights on 06, the
        // landing lights on 24, chase lights in the 06 inground lights, and 24's inground lights
        // on.
        Assert.Equal(GameGlobals.startbahn_endfeuer_status_start, GameGlobals.startbahn_endfeuer_status_rollfeld_06);
        Assert.Equal(GameGlobals.startbahn_endfeuer_status_landung, GameGlobals.startbahn_endfeuer_status_rollfeld_24);
        Assert.Equal(GameGlobals.unterflurfeuer_status_lauflicht, GameGlobals.unterflurfeuer_status_rollfeld_06);
        Assert.Equal(GameGlobals.unterflurfeuer_status_on, GameGlobals.unterflurfeuer_status_rollfeld_24);
        float before = Vector3.Distance(ki.transform.position, beschleunigung);
        // Five more seconds keep the aircraft on the ground while it closes more than 100 toward
        // the acceleration point.
        Scene.Run(50, 0.1f);
        Assert.Equal(0f, ki.transform.position.y);
        Assert.True(Vector3.Distance(ki.transform.position, beschleunigung) < before - 100);

        float noseUp = 0;
        // Runs until the takeoff deactivates the aircraft, with a cap of 2000 frames, and records
        // the highest nose pitch along the way.
        for (int i = 0; i < 2000 && ki.active; i++)
        {
            Scene.Run(1, 0.1f);
            noseUp = Math.Max(noseUp, ki.transform.forward.y);
        }
        Assert.False(ki.active);
        // The peak forward.y of sin 10° means the nose rose to 10° and no further.
        Assert.Equal(Mathf.Sin(10 * Mathf.Deg2Rad), noseUp, 3);
        Assert.True(ki.transform.position.y > 500);
        Assert.True(Mathf.Abs(ki.transform.position.z) >= 5000 || Mathf.Abs(ki.transform.position.x) >= 5000);
        NoCrash();
    }

    [Fact]
    public void AircraftEngineSoundCrossfadesAndRotorsSpinFasterAsItRolls()
    {
        Scene.Fresh();
        Settings.Instance.SfxVolume = 0.5f;
        Scene.Make("Jet/body_main/rotor");
        GameObject jet = Scene.Make("Jet/body_main/sound_triebwerk", typeof(AudioSource), typeof(AudioSource)).transform.root.gameObject;
        AudioSource[] sounds = jet.transform.Find("body_main/sound_triebwerk").GetComponents<AudioSource>();
        foreach (AudioSource s in sounds) { s.clip = Engine.Clip(1); s.loop = true; }
        FlugzeugScript script = jet.AddComponent<FlugzeugScript>();
        Transform rotor = jet.transform.Find("body_main/rotor");
        script.triebwerk_rotor_01 = rotor.gameObject;
        Scene.Run(1, 0.1f);
        // At a standstill the first source plays at the effects volume and the second is silent;
        // the rotor turns 15° in the 0.1 s frame.
        Assert.Equal(0.5f, sounds[0].volume);
        Assert.Equal(0f, sounds[1].volume);
        Assert.True(sounds[0].isPlaying && sounds[1].isPlaying);
        Assert.Equal(15f, rotor.localEulerAngles.z, 2);

        for (int i = 1; i <= 40; i++)
        {
            // Each frame moves the jet 1 in 0.1 s.
            jet.transform.position = new Vector3(0, 0, i);
            Scene.Run(1, 0.1f);
        }
        // After 40 frames the two sources are crossfaded halfway, at 0.25 each.
        Assert.Equal(0.25f, sounds[0].volume, 3);
        Assert.Equal(0.25f, sounds[1].volume, 3);
        for (int i = 41; i <= 90; i++)
        {
            jet.transform.position = new Vector3(0, 0, i);
            Scene.Run(1, 0.1f);
        }
        Assert.Equal(0f, sounds[0].volume);
        Assert.Equal(0.5f, sounds[1].volume);
        // At the end of the crossfade the silent first source is disabled.
        Assert.True(!sounds[0].enabled && sounds[1].enabled);
        float z = rotor.localEulerAngles.z;
        // A jump of 19 in one 0.1 s frame turns the rotor 150°, ten times its standing rate;
        // adding 360 and taking modulo 360 undoes the Euler angle wrap.
        jet.transform.position = new Vector3(0, 0, 71);
        Scene.Run(1, 0.1f);
        Assert.Equal(150f, (rotor.localEulerAngles.z - z + 360) % 360, 1);
        NoCrash();
    }

    [Fact]
    public void F11NearTheWalkerEntersTheAircraftTheArrowKeysDriveItsWheelsAndF11LeavesBesideIt()
    {
        Scene.Fresh();
        GameObject walker = Scene.Make("First_Person_Controller");
        // The walker stands 3 from the aircraft, which is close enough for F11 to enter it.
        walker.transform.position = new Vector3(3, 0, 0);
        GameObject bae = Bae("BAE");
        bae.transform.Find("body_main/exit_position").localPosition = new Vector3(-2, 0, 0);
        VehicleOutsideCamera outside = GameObject.Find("Camera_Main").GetComponent<VehicleOutsideCamera>();
        Engine.SetKeys(KeyCode.F11);
        Scene.Run(2);
        Assert.False(walker.active);
        Assert.True(outside.enabled);
        // On entering, the walker is hidden and the outside camera follows at 15 from the camera
        // target.
        Assert.Equal(15f, Vector3.Distance(outside.transform.position, bae.transform.Find("body_main/camera_target_outside").position), 3);

        Engine.SetKeys();
        Engine.SetAxis("Vertical", 1);
        Engine.SetAxis("Horizontal", -1);
        Scene.Run(2);
        WheelCollider front = bae.transform.Find("body_main/achse1_links").GetComponent<WheelCollider>();
        WheelCollider rear = bae.transform.Find("body_main/achse2_rechts").GetComponent<WheelCollider>();
        // Forward and left input give a motor torque of 30 on the rear wheels, no brake, and a
        // steer of -30 on the front wheels.
        Assert.Equal(30f, rear.motorTorque);
        Assert.Equal(0f, rear.brakeTorque);
        Assert.Equal(-30f, front.steerAngle);

        // Rolling, the exit is refused and the aircraft keeps taking input.
        bae.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
        Engine.SetKeys(KeyCode.F11);
        Scene.Run(1);
        Engine.SetKeys();
        Scene.Run(1);
        Assert.False(walker.active);
        Assert.Equal(30f, rear.motorTorque);
        bae.GetComponent<Rigidbody>().velocity = Vector3.zero;

        Engine.SetAxis("Vertical", 0);
        Engine.SetAxis("Horizontal", 0);
        Engine.SetKeys(KeyCode.F11);
        Scene.Run(2);
        Assert.True(walker.active);
        Assert.False(outside.enabled);
        // With the exit point at (-2, 0, 0), the walker is expected at (-3.5, 0, 0), and the
        // brakes are set to 90.
        Near(new Vector3(-3.5f, 0, 0), walker.transform.position);
        Assert.Equal(90f, rear.brakeTorque);
        NoCrash();
    }

    [Fact]
    public void RootMotionCharacterTurnsWithADWalksWithWAndRunsWithShift()
    {
        Scene.Fresh();
        GameObject zombie = Scene.Make("Zombie", typeof(Animation), typeof(CharacterController), typeof(RootMotionComputer), typeof(RootMotionCharacter));
        Animation anim = zombie.GetComponent<Animation>();
        Scene.Run(1);
        Assert.True(anim.IsPlaying("idle"));
        Engine.SetKeys(KeyCode.D);
        // Holding D for 1 s turns the character 90°, that is 90° per second.
        Scene.Run(10, 0.1f);
        Assert.Equal(90f, zombie.transform.eulerAngles.y, 1);
        Engine.SetKeys(KeyCode.A, KeyCode.W);
        // A for 0.5 s at the same rate turns it back 45°, while W fully weights walk.
        Scene.Run(5, 0.1f);
        Assert.Equal(45f, zombie.transform.eulerAngles.y, 1);
        Assert.Equal(1f, anim["walk"].weight);
        Assert.Equal(0f, anim["run"].weight);
        Engine.SetKeys(KeyCode.W, KeyCode.LeftShift);
        // Shift switches walk to run within one frame, and releasing every key returns it to idle.
        Scene.Run(1);
        Assert.Equal(0f, anim["walk"].weight);
        Assert.Equal(1f, anim["run"].weight);
        Engine.SetKeys();
        Scene.Run(1);
        Assert.Equal(0f, anim["run"].weight);
        Assert.True(anim.IsPlaying("idle"));
        NoCrash();
    }

    /// <summary>A cargo loader's parts as both VehicleRecorder and VehiclePlayer find them, with the given scripts on its root.</summary>
    static GameObject Loader(string name, params Type[] scripts)
    {
        foreach (string part in new[] { "exit_position", "reifen_vorne_links", "reifen_vorne_rechts", "reifen_hinten_links", "reifen_hinten_rechts" })
            Scene.Make(name + "/" + part);
        Scene.Make(name + "/main_null", typeof(Animation));
        // Three motor sources, of which the second is the one the recorder and player use.
        Scene.Make(name + "/sound_motor", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        Scene.Make(name + "/licht/spotlight_scheinwerfer_links", typeof(Light));
        Scene.Make(name + "/licht/spotlight_scheinwerfer_rechts", typeof(Light));
        Scene.Make(name + "/licht", typeof(Fahrzeug_Beleuchtung_Normale_Fahrzeuge));
        // The root receives its scripts last, once every child they look up exists.
        return Scene.Make(name, scripts);
    }

    /// <summary>A drivable BAE 146 with its wheels, gear and colliders, and the main camera with its scripts switched off.</summary>
    static GameObject Bae(string name)
    {
        GameObject cam = Scene.Make("Camera_Main", typeof(Camera), typeof(FreeflightCamera), typeof(VehicleInsideCamera), typeof(VehicleOutsideCamera));
        // Every camera script starts disabled; entering the aircraft is expected to enable the
        // outside camera.
        foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>()) b.enabled = false;
        string body = name + "/body_main/";
        foreach (string part in new[] { "camera_target_outside", "fahrwerk_vorne", "achse1_reifen", "achse2_reifen", "schwerpunkt" })
            Scene.Make(body + part);
        Scene.Make(body + "exit_position", typeof(VehicleExit));
        foreach (string wheel in new[] { "achse1_links", "achse1_rechts", "achse2_links", "achse2_rechts" })
            Scene.Make(body + wheel, typeof(WheelCollider));
        GameObject plane = Scene.Make(name, typeof(Rigidbody), typeof(Flugzeug_BAE));
        Flugzeug_BAE bae = plane.GetComponent<Flugzeug_BAE>();
        Transform t = plane.transform;
        // Wires the aircraft script to the centre of mass, gear, axles and the four wheel
        // colliders created above.
        bae.centerOfMass = t.Find("body_main/schwerpunkt");
        bae.fahrwerk_vorne = t.Find("body_main/fahrwerk_vorne");
        bae.achse1_reifen = t.Find("body_main/achse1_reifen");
        bae.achse2_reifen = t.Find("body_main/achse2_reifen");
        bae.achse1_links_wheel_collider = t.Find("body_main/achse1_links").GetComponent<WheelCollider>();
        bae.achse1_rechts_wheel_collider = t.Find("body_main/achse1_rechts").GetComponent<WheelCollider>();
        bae.achse2_links_wheel_collider = t.Find("body_main/achse2_links").GetComponent<WheelCollider>();
        bae.achse2_rechts_wheel_collider = t.Find("body_main/achse2_rechts").GetComponent<WheelCollider>();
        return plane;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Passes when the positions lie within 0.01 of each other, and puts both vectors in the
        // failure message.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    static void NoCrash()
    {
        // Fails on any engine log line that mentions an exception.
        Assert.DoesNotContain(Engine.Log, line => line.Contains("Exception"));
    }
}
