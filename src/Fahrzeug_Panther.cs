/*
 * Runs a player-driven Unity vehicle with water-consuming turret parts. Update turns axis and key
 * input into the steer, motorTorque and brakeTorque fields, and FixedUpdate copies them into the
 * wheel colliders and caps rigidbody velocity at max_speed. After the driving logic, Update calls
 * sound_control and panther_main_control, writes the resulting angle fields into the turret
 * transforms, and then runs kraftstoff_verbrauch, wasser_verbrauch and nadel_mission. The turret
 * hardware is a set of small state machines: cobras_system_mode plus integer modes for the
 * monitor, the arm pair, two nozzles and the nadel, whose entry checks test the other modes before
 * a part may move out. Per-vehicle fuel, water and activity values live in GameGlobals under
 * florian9_, florian10_ or florian11_ names chosen by the florian field, while fahrzeug_enter,
 * fahrzeug_exit and reset gate input through inputEnabled and swap between cockpit and exterior
 * meshes.
 */
using UnityEngine;

public class Fahrzeug_Panther : MonoBehaviour
{
    /// <summary>
    /// Compared against speed, which holds the squared velocity magnitude, so 0.1 corresponds to
    /// about 0.32 m/s. Update uses it both to decide when the backwards latch may flip and whether
    /// the brake lights come on.
    /// </summary>
    private const float DIRECTION_CHANGE_THRESHOLD = 0.1f;
    /// <summary>
    /// Indices into motorsound, which comes from GetComponents on the sound_motor child, so the
    /// AudioSource components there must be ordered start clip, running loop, stop clip.
    /// MOTOR_START and MOTOR_RUN double as values of soundmode_motor, where -1 means no motor sound
    /// phase is being tracked.
    /// </summary>
    private const int MOTOR_START = 0;
    private const int MOTOR_RUN = 1;
    private const int MOTOR_STOP = 2;

    /// <summary>
    /// Selects which GameGlobals fields this instance reads and writes. Some blocks test all three
    /// ids explicitly, while others use a final else, so there any value other than FLORIAN_9 or
    /// FLORIAN_10 lands on the florian11_ fields.
    /// </summary>
    public Fahrzeug_Panther.Florian_ID florian;
    /// <summary>
    /// Set true by fahrzeug_enter and false by fahrzeug_exit and reset. While false, get_input and
    /// get_input_hold return false and Update skips the axes, so vertical input stays 0 and full
    /// brake torque is applied.
    /// </summary>
    public bool inputEnabled;
    /// <summary>
    /// Its localPosition is copied into rigidbody.centerOfMass on every physics step, so editor
    /// changes take effect at once. Rigidbody.centerOfMass is in the body's local space, so the
    /// value only lines up when this transform is a direct child of the vehicle root.
    /// </summary>
    public Transform centerOfMass;
    /// <summary>
    /// Visual wheel transforms. Axles 1 and 2 get their rotation rebuilt from steer plus an
    /// accumulated spin angle each frame, axles 3 and 4 are spun incrementally, and
    /// AdjustWheelHeight moves all eight onto the ground contact.
    /// </summary>
    public Transform achse1_reifen_links;
    public Transform achse1_reifen_rechts;
    public Transform achse2_reifen_links;
    public Transform achse2_reifen_rechts;
    public Transform achse3_reifen_links;
    public Transform achse3_reifen_rechts;
    public Transform achse4_reifen_links;
    public Transform achse4_reifen_rechts;
    /// <summary>
    /// Physics wheels. FixedUpdate gives axles 1, 3 and 4 motor and brake torque and steers only
    /// axle 1; axle 2 colliders are read only for rpm and ground hits.
    /// </summary>
    public WheelCollider achse1_wheel_collider_links;
    public WheelCollider achse1_wheel_collider_rechts;
    public WheelCollider achse2_wheel_collider_links;
    public WheelCollider achse2_wheel_collider_rechts;
    public WheelCollider achse3_wheel_collider_links;
    public WheelCollider achse3_wheel_collider_rechts;
    public WheelCollider achse4_wheel_collider_links;
    public WheelCollider achse4_wheel_collider_rechts;
    /// <summary>
    /// Squared velocity magnitude from FixedUpdate, so 4 m/s is stored as 16. Every threshold
    /// compared against it in this class is in squared units, and Update reads the value left by
    /// the most recent physics step.
    /// </summary>
    private float speed;
    /// <summary>
    /// Steering angle in degrees, set in Update and applied to the axle 1 colliders in FixedUpdate.
    /// It is also used to turn the axle 1 and 2 wheel meshes and the steering wheel mesh.
    /// </summary>
    private float steer;
    /// <summary>
    /// Direction latch. It flips only when the driver pushes against the current direction and
    /// speed has fallen below DIRECTION_CHANGE_THRESHOLD, which decides whether forward or backward
    /// input brakes.
    /// </summary>
    private bool backwards;
    private float motorTorque;
    private float brakeTorque;
    /// <summary>
    /// Accumulated spin angles for the axle 1 and 2 meshes, needed because those rotations are
    /// rebuilt from the vehicle rotation every frame instead of being rotated incrementally. They
    /// grow without bound as the wheels turn.
    /// </summary>
    private float achse1_reifen_links_angle;
    private float achse1_reifen_rechts_angle;
    private float achse2_reifen_links_angle;
    private float achse2_reifen_rechts_angle;
    private GameObject vehicle_exit_object;
    private VehicleExit vehicle_exit_script;
    private GameObject first_person_controller;
    private Fahrzeug_Beleuchtung_Panther fahrzeug_beleuchtungsscript;
    private GameObject audio_source_motor;
    private GameObject audio_source_pumpenmotor;
    private GameObject audio_source_blinker;
    public  GameObject nadel_position;
    private AudioSource[] motorsound;
    /// <summary>
    /// Pump sounds by component order: 0 is played on system start, 1 is the running loop started
    /// by sound_control after 3.8 seconds, and 2 is played on shutdown. These match
    /// soundmode_pumpenmotor values 0, 1 and 2.
    /// </summary>
    private AudioSource[] pumpenmotor_sound;
    private AudioSource blinker_sound;
    public AudioClip blinker_clip;
    /// <summary>
    /// Phase trackers for sound_control: -1 idle, otherwise a start or run phase. The cobra state
    /// machine waits for soundmode_pumpenmotor to reach 1 before RUN and to return to -1 before
    /// OFF, so the pump sound timing also drives the system timing.
    /// </summary>
    private int soundmode_motor;
    private int soundmode_pumpenmotor;
    /// <summary>
    /// Seconds-like timers advanced by sound_control during start and stop phases, and reset to 0
    /// when a phase ends or on enter, reset and Start.
    /// </summary>
    private float sound_counter_motor;
    private float sound_counter_pumpenmotor;
    private MeshRenderer mesh_body_main;
    private GameObject mesh_radaufhaengung_vorne;
    private GameObject mesh_radaufhaengung_hinten;
    private GameObject mesh_kleinteile;
    private GameObject mesh_reifen_achse1_links;
    private GameObject mesh_reifen_achse1_rechts;
    private GameObject mesh_reifen_achse2_links;
    private GameObject mesh_reifen_achse2_rechts;
    private GameObject mesh_reifen_achse3_links;
    private GameObject mesh_reifen_achse3_rechts;
    private GameObject mesh_reifen_achse4_links;
    private GameObject mesh_reifen_achse4_rechts;
    private MeshRenderer mesh_cockpit;
    private GameObject lenkrad;
    private MeshRenderer mesh_cockpit_lenkrad;
    private GameObject mesh_kasten_links_innen;
    private GameObject mesh_kasten_rechts_innen;
    private GameObject zapfsaeule_01;
    private GameObject zapfsaeule_02;
    private GameObject zapfsaeule_03;
    private GameObject zapfsaeule_04;
    private GameObject wasserfuellstation;
    private MessageDisplay message_display;
    //Monitorwerfer
    private Fahrzeug_Panther.COBRA_SYSTEM_MODE cobras_system_mode;
    /// <summary>
    /// Euler z angle in degrees for monitor_horizontal_axis. It is 0 when parked, swings to 90 on
    /// deployment, and is kept between 45 and 135 while aiming.
    /// </summary>
    private float monitor_rot_horizonal;
    private float monitor_rot_vertical;
    /// <summary>
    /// 0 parked, 1 swinging out, 2 aiming and spraying, 3 returning to parked. Other parts test
    /// this value before they may start.
    /// </summary>
    public int monitor_mode;
    private GameObject monitor_vertical_axis;
    private GameObject monitor_horizontal_axis;
    //Monitorwerfer
    //DACHWERFER
    private float cobra_arm1_angle;
    private float cobra_arm2_angle;
    /// <summary>
    /// 0 parked, 1 moved by the K and L keys, 2 retracting on its own during system shutdown.
    /// </summary>
    public int cobra_arm_mode;
    private GameObject cobra_arm1_axis;
    private GameObject cobra_arm2_axis;
    private float cobra_duese_gross_rot_horizontal;
    private float cobra_duese_gross_rot_vertical;
    /// <summary>
    /// Nozzle modes shared by both nozzles: 0 idle, 1 aiming with the arrow keys, 2 returning both
    /// angles to 0 before going idle.
    /// </summary>
    public int cobra_duese_gross_mode;
    private GameObject cobra_duese_gross_horizontal_axis;
    private GameObject cobra_duese_gross_vertical_axis;
    private float cobra_duese_klein_rot_horizontal;
    private float cobra_duese_klein_rot_vertical;
    public int cobra_duese_klein_mode;
    private GameObject cobra_duese_klein_horizontal_axis;
    private GameObject cobra_duese_klein_vertical_axis;
    //DACHWERFER
    //NADEL
    private float nadel_angle;
    /// <summary>
    /// 0 stowed, 1 deploying, 2 deployed and usable, 3 retracting.
    /// </summary>
    public int nadel_mode;
    private GameObject nadel_object;
    //NADEL
    //AUDIO
    private AudioSource sound_wasserwerfer_monitor;
    private AudioSource sound_wasserwerfer_gross;
    private AudioSource sound_wasserwerfer_klein;
    private AudioSource sound_bodenduesen;
    //AUDIO
    private float max_speed;
    public float maxSpeed = 20.0f;
    public float minSteerAngle = 10f;
    public float maxSteerAngle = 30f;
    public float maxMotorTorque = 30f;
    public float maxBrakeTorque = 90f;



    /// <summary>
    /// Collects every child and scene object by fixed hierarchy path or name. Transform.Find
    /// returns null for a missing path and the chained .gameObject then throws, so renaming any
    /// listed node breaks Awake. Volumes and the initial exterior view are also set here.
    /// </summary>
    void Awake()
    {
        vehicle_exit_object = transform.Find("body_main/exit_position").gameObject;
        vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();
        first_person_controller = GameObject.Find("First_Person_Controller");
        fahrzeug_beleuchtungsscript = gameObject.GetComponentInChildren<Fahrzeug_Beleuchtung_Panther>();
        message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();

        //*Audiosources
        audio_source_motor = transform.Find("body_main/sound_motor").gameObject;
        audio_source_pumpenmotor = transform.Find("body_main/sound_pumpenmotor").gameObject;
        audio_source_blinker = transform.Find("body_main/sound_blinker").gameObject;
        // GetComponents returns the AudioSources in their order on the object, which the MOTOR_
        // constants and the pump indices 0 to 2 rely on. Fewer than three components makes the
        // index accesses below throw.
        motorsound = audio_source_motor.GetComponents<AudioSource>();
        pumpenmotor_sound = audio_source_pumpenmotor.GetComponents<AudioSource>();
        blinker_sound = audio_source_blinker.GetComponent<AudioSource>();
        // Within this class, SfxVolume is read for these sources only here, while PlayClipAtPoint
        // calls read it again on each call.
        motorsound[MOTOR_RUN].volume = Settings.Instance.SfxVolume;
        motorsound[MOTOR_START].volume = Settings.Instance.SfxVolume;
        motorsound[MOTOR_STOP].volume = Settings.Instance.SfxVolume;
        blinker_sound.volume = Settings.Instance.SfxVolume;
        pumpenmotor_sound[1].volume = Settings.Instance.SfxVolume;
        pumpenmotor_sound[0].volume = Settings.Instance.SfxVolume;
        pumpenmotor_sound[2].volume = Settings.Instance.SfxVolume;



        //***Meshes***
        mesh_body_main = transform.Find("body_main").gameObject.GetComponent<MeshRenderer>();
        mesh_radaufhaengung_vorne = transform.Find("body_main/radaufhaengung_vorne").gameObject;
        mesh_radaufhaengung_hinten = transform.Find("body_main/radaufhaengung_hinten").gameObject;
        mesh_kleinteile = transform.Find("body_main/kleinteile").gameObject;
        mesh_reifen_achse1_links = transform.Find("body_main/reifen_achse1_links").gameObject;
        mesh_reifen_achse1_rechts = transform.Find("body_main/reifen_achse1_rechts").gameObject;
        mesh_reifen_achse2_links = transform.Find("body_main/reifen_achse2_links").gameObject;
        mesh_reifen_achse2_rechts = transform.Find("body_main/reifen_achse2_rechts").gameObject;
        mesh_reifen_achse3_links = transform.Find("body_main/reifen_achse3_links").gameObject;
        mesh_reifen_achse3_rechts = transform.Find("body_main/reifen_achse3_rechts").gameObject;
        mesh_reifen_achse4_links = transform.Find("body_main/reifen_achse4_links").gameObject;
        mesh_reifen_achse4_rechts = transform.Find("body_main/reifen_achse4_rechts").gameObject;
        mesh_cockpit = transform.Find("body_main/cockpit").gameObject.GetComponent<MeshRenderer>();
        // The steering wheel object is kept separately because Update writes its local Euler
        // angles from steer; its renderer is fetched on the next line so it can be hidden with the
        // cockpit.
        lenkrad = transform.Find("body_main/cockpit/lenkrad_rotation_axis/lenkrad").gameObject;
        mesh_cockpit_lenkrad = transform.Find("body_main/cockpit/lenkrad_rotation_axis/lenkrad").gameObject.GetComponent<MeshRenderer>();
        mesh_kasten_links_innen = transform.Find("body_main/kasten_innen_links").gameObject;
        mesh_kasten_rechts_innen = transform.Find("body_main/kasten_innen_rechts").gameObject;
        //***Meshes***



        mesh_cockpit.enabled = false;
        mesh_cockpit_lenkrad.enabled = false;
        mesh_body_main.enabled = true;
        mesh_radaufhaengung_vorne.SetActiveRecursively(true);
        mesh_radaufhaengung_hinten.SetActiveRecursively(true);
        mesh_kleinteile.SetActiveRecursively(true);
        mesh_reifen_achse1_links.SetActiveRecursively(true);
        mesh_reifen_achse1_rechts.SetActiveRecursively(true);
        mesh_reifen_achse2_links.SetActiveRecursively(true);
        mesh_reifen_achse2_rechts.SetActiveRecursively(true);
        mesh_reifen_achse3_links.SetActiveRecursively(true);
        mesh_reifen_achse3_rechts.SetActiveRecursively(true);
        mesh_reifen_achse4_links.SetActiveRecursively(true);
        mesh_reifen_achse4_rechts.SetActiveRecursively(true);
        mesh_kasten_links_innen.SetActiveRecursively(true);
        mesh_kasten_rechts_innen.SetActiveRecursively(true);

        // The vertical axis is a child of the horizontal one, so tilt rides on top of the swing.
        monitor_vertical_axis = transform.Find("body_main/monitor/monitor_null").gameObject;
        monitor_horizontal_axis = transform.Find("body_main/monitor").gameObject;

        // Each nozzle axis and the nadel lie under arm2, so moving the arms carries all of them
        // along.
        cobra_arm1_axis = transform.Find("body_main/dachwerfer/arm1_null").gameObject;
        cobra_arm2_axis = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null").gameObject;
        cobra_duese_gross_horizontal_axis = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/werfer_gross_drehung_h_null").gameObject;
        cobra_duese_gross_vertical_axis = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/werfer_gross_drehung_h_null/dachwerfer_werfer [dachwerfer_gross_part1]/werfer_gross_drehung_v_null").gameObject;
        cobra_duese_klein_horizontal_axis = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/werfer_klein_drehung_h_null").gameObject;
        cobra_duese_klein_vertical_axis = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/werfer_klein_drehung_h_null/dachwerfer_werfer [dachwerfer_klein_part1]/werfer_klein_drehung_v_null").gameObject;
        nadel_object = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/nadel_null").gameObject;

        sound_wasserwerfer_monitor = transform.Find("body_main/monitor/monitor_null/panther_monitor").gameObject.GetComponent<AudioSource>();
        sound_wasserwerfer_gross = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/werfer_gross_drehung_h_null/dachwerfer_werfer [dachwerfer_gross_part1]/werfer_gross_drehung_v_null/dachwerfer_werfer [dachwerfer_gross_part2]/werfer_gross").gameObject.GetComponent<AudioSource>();
        sound_wasserwerfer_klein = transform.Find("body_main/dachwerfer/arm1_null/panther_dachwerfer_arm1/arm2_null/panther_dachwerfer_arm2/werfer_klein_drehung_h_null/dachwerfer_werfer [dachwerfer_klein_part1]/werfer_klein_drehung_v_null/dachwerfer_werfer [dachwerfer_klein_part2]/werfer_klein").gameObject.GetComponent<AudioSource>();
        sound_bodenduesen = transform.Find("body_main/bodenduese").gameObject.GetComponent<AudioSource>(); 

        sound_wasserwerfer_monitor.volume = Settings.Instance.SfxVolume;
        sound_wasserwerfer_gross.volume = Settings.Instance.SfxVolume;
        sound_wasserwerfer_klein.volume = Settings.Instance.SfxVolume;
        sound_bodenduesen.volume = Settings.Instance.SfxVolume;

        // Gebäude:
        zapfsaeule_01 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos1");
        zapfsaeule_02 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos2");
        zapfsaeule_03 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos3");
        zapfsaeule_04 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos4");
        wasserfuellstation = GameObject.Find("Feuerwache/wasserfuellstation_main/wasserfuellstation_position");



    }

    /// <summary>
    /// Runs after Awake and puts every turret part in its parked pose and every sound phase in
    /// idle, matching the values that reset and the shutdown sequence restore.
    /// </summary>
    public void Start()
    {

        soundmode_motor = -1;
        soundmode_pumpenmotor = -1;
        sound_counter_motor = 0.0f;
        sound_counter_pumpenmotor = 0.0f;

        this.cobras_system_mode = Fahrzeug_Panther.COBRA_SYSTEM_MODE.OFF;
        this.monitor_rot_horizonal = 0.0f;
        this.monitor_rot_vertical = 0.0f;
        this.monitor_mode = 0;
        // Parked arm pair, the same values the retract branches snap to when arm1 reaches 2.
        this.cobra_arm1_angle = 2f;
        this.cobra_arm2_angle = 360f;
        this.cobra_arm_mode = 0;
        this.cobra_duese_gross_rot_horizontal = 0f;
        this.cobra_duese_gross_rot_vertical = 0f;
        this.cobra_duese_gross_mode = 0;
        this.cobra_duese_klein_rot_horizontal = 0f;
        this.cobra_duese_klein_rot_vertical = 0f;
        this.cobra_duese_klein_mode = 0;
        sound_wasserwerfer_monitor.Stop();
        sound_wasserwerfer_gross.Stop();
        sound_wasserwerfer_klein.Stop();
        sound_bodenduesen.Stop();
        this.nadel_mode = 0;
        this.nadel_angle = 0f;
        // Copies the configured cap into the enforced one so the first FixedUpdate uses the full
        // speed limit.
        this.max_speed = this.maxSpeed;

    }

    /// <summary>
    /// Returns the vehicle to its parked, exterior, engine-off state. The GameGlobals block is
    /// chosen by player_vehicle_today, not by the florian field, and any value other than
    /// PANTHER_F09 or PANTHER_F10 clears the florian11_ flags.
    /// </summary>
    public void reset()
    {

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
        {
            GameGlobals.florian9_auf_wache = true;
            GameGlobals.florian9_dachwerfer_gross_active = false;
            GameGlobals.florian9_dachwerfer_klein_active = false;
            GameGlobals.florian9_monitorwerfer_active = false;
            GameGlobals.florian9_monitorwerfer_angle = 0.0f;
            GameGlobals.florian9_bodenduesen_active = false;
        }

        else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
        {
            GameGlobals.florian10_auf_wache = true;
            GameGlobals.florian10_dachwerfer_gross_active = false;
            GameGlobals.florian10_dachwerfer_klein_active = false;
            GameGlobals.florian10_monitorwerfer_active = false;
            GameGlobals.florian10_monitorwerfer_angle = 0.0f;
            GameGlobals.florian10_bodenduesen_active = false;
        }

        else
        {
            GameGlobals.florian11_auf_wache = true;
            GameGlobals.florian11_dachwerfer_gross_active = false;
            GameGlobals.florian11_dachwerfer_klein_active = false;
            GameGlobals.florian11_monitorwerfer_active = false;
            GameGlobals.florian11_monitorwerfer_angle = 0.0f;
            GameGlobals.florian11_bodenduesen_active = false;
        }

        // With input off, Update reads no axes, so vertical stays 0 and full brake torque is
        // applied from the next frame on.
        inputEnabled = false;
        motorsound[MOTOR_RUN].Stop();
        motorsound[MOTOR_STOP].Stop();
        pumpenmotor_sound[1].Stop();
        pumpenmotor_sound[0].Stop();
        pumpenmotor_sound[2].Stop();
        blinker_sound.Stop();
        // Setting -1 stops sound_control from advancing or re-pitching either sound phase.
        soundmode_motor = -1;
        soundmode_pumpenmotor = -1;
        mesh_cockpit.enabled = false;
        mesh_cockpit_lenkrad.enabled = false;
        mesh_body_main.enabled = true;
        mesh_radaufhaengung_vorne.SetActiveRecursively(true);
        mesh_radaufhaengung_hinten.SetActiveRecursively(true);
        mesh_kleinteile.SetActiveRecursively(true);
        mesh_reifen_achse1_links.SetActiveRecursively(true);
        mesh_reifen_achse1_rechts.SetActiveRecursively(true);
        mesh_reifen_achse2_links.SetActiveRecursively(true);
        mesh_reifen_achse2_rechts.SetActiveRecursively(true);
        mesh_reifen_achse3_links.SetActiveRecursively(true);
        mesh_reifen_achse3_rechts.SetActiveRecursively(true);
        mesh_reifen_achse4_links.SetActiveRecursively(true);
        mesh_reifen_achse4_rechts.SetActiveRecursively(true);
        mesh_kasten_links_innen.SetActiveRecursively(true);
        mesh_kasten_rechts_innen.SetActiveRecursively(true);
        message_display.draw_message_fuel_fill_up = false;
        sound_counter_motor = 0.0f;
        sound_counter_pumpenmotor = 0.0f;
        cobras_system_mode = Fahrzeug_Panther.COBRA_SYSTEM_MODE.OFF;
        monitor_rot_horizonal = 0.0f;
        monitor_rot_vertical = 0.0f;
        monitor_mode = 0;
        cobra_arm1_angle = 2f;
        cobra_arm2_angle = 360f;
        cobra_arm_mode = 0;
        cobra_duese_gross_rot_horizontal = 0f;
        cobra_duese_gross_rot_vertical = 0f;
        cobra_duese_gross_mode = 0;
        cobra_duese_klein_rot_horizontal = 0f;
        cobra_duese_klein_rot_vertical = 0f;
        cobra_duese_klein_mode = 0;
        sound_wasserwerfer_monitor.Stop();
        sound_wasserwerfer_gross.Stop();
        sound_wasserwerfer_klein.Stop();
        sound_bodenduesen.Stop();
        nadel_mode = 0;
        nadel_angle = 0f;
        // Drive fields return to rest; FixedUpdate pushes the zero torque and steer on its next
        // step, and speed is recomputed from the rigidbody there anyway.
        speed = 0f;
        steer = 0f;
        backwards = false;
        motorTorque = 0f;
        brakeTorque = 0f;

    }

    /// <summary>
    /// Moves a wheel mesh along its local y so that its centre sits one collider radius above the
    /// ground contact. The dot product measures how far the mesh centre is above the hit point
    /// along the vehicle's up axis; subtracting the radius gives the error. Example: centre 0.6
    /// above the hit and radius 0.5 lowers y by 0.1, while 0.4 above raises it by 0.1. Without
    /// ground contact the mesh keeps its last height. The world-space error is applied to local y,
    /// so the mesh parent must be unscaled and aligned with the vehicle's up.
    /// </summary>
    private void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider)
    {
        WheelHit hit;
        Vector3 position = wheelTransform.localPosition;
        if (wheelCollider.GetGroundHit(out hit))
        {
            position.y -= Vector3.Dot(wheelTransform.position - hit.point, this.transform.up) - wheelCollider.radius;
            wheelTransform.localPosition = position;
        }
    }



    /// <summary>
    /// Called when the player enters. It enables input, starts the engine start sound and the START
    /// phase that sound_control turns into the running loop after 0.25 seconds, and switches to the
    /// cockpit view.
    /// </summary>
    public void fahrzeug_enter()
    {
        inputEnabled = true;
        motorsound[MOTOR_START].Play();
        this.soundmode_motor = MOTOR_START;
        this.sound_counter_motor = 0.0f;
        this.sound_counter_pumpenmotor = 0.0f;
        this.mesh_body_main.enabled = false;
        this.mesh_radaufhaengung_vorne.SetActiveRecursively(false);
        this.mesh_radaufhaengung_hinten.SetActiveRecursively(false);
        this.mesh_kleinteile.SetActiveRecursively(false);
        this.mesh_reifen_achse1_links.SetActiveRecursively(false);
        this.mesh_reifen_achse1_rechts.SetActiveRecursively(false);
        this.mesh_reifen_achse2_links.SetActiveRecursively(false);
        this.mesh_reifen_achse2_rechts.SetActiveRecursively(false);
        this.mesh_reifen_achse3_links.SetActiveRecursively(false);
        this.mesh_reifen_achse3_rechts.SetActiveRecursively(false);
        this.mesh_reifen_achse4_links.SetActiveRecursively(false);
        this.mesh_reifen_achse4_rechts.SetActiveRecursively(false);
        this.mesh_kasten_links_innen.SetActiveRecursively(false);
        this.mesh_kasten_rechts_innen.SetActiveRecursively(false);
        this.mesh_cockpit.enabled = true;
        this.mesh_cockpit_lenkrad.enabled = true;

        // If an indicator or the hazard light was left on, the ticking loop resumes. The
        // non-short-circuit | on bools gives the same result as ||.
        if (this.fahrzeug_beleuchtungsscript.blinker_links_onoff | this.fahrzeug_beleuchtungsscript.blinker_rechts_onoff | this.fahrzeug_beleuchtungsscript.warnblinklicht_onoff)
        {
            this.blinker_sound.Play();
        }

    }



    /// <summary>
    /// Lets the player leave only below speed 5 in squared units, about 2.24 m/s. Otherwise
    /// VehicleExit.CheckExit decides; only when it returns true is the first-person controller
    /// moved to the returned pose and the exterior view restored. The return value reports whether
    /// the exit happened.
    /// </summary>
    public bool fahrzeug_exit()
    {
        // Initialised because C# requires ref arguments to be definitely assigned before the call.
        Vector3 exit_pos_temp = Vector3.zero;
        Quaternion exit_rot_temp = Quaternion.identity;

        if (speed >= 5.0f)
        {
            return false;
        }

        if (vehicle_exit_script.CheckExit(ref exit_pos_temp, ref exit_rot_temp))
        {

            inputEnabled = false;
            this.first_person_controller.transform.position = exit_pos_temp;
            this.first_person_controller.transform.rotation = exit_rot_temp;
            this.motorsound[MOTOR_RUN].Stop();
            this.motorsound[MOTOR_STOP].Play();
            this.blinker_sound.Stop();
            // Ends the motor phase so sound_control no longer adjusts the running loop, which was
            // stopped just above.
            this.soundmode_motor = -1;
            this.mesh_cockpit.enabled = false;
            this.mesh_cockpit_lenkrad.enabled = false;
            this.mesh_body_main.enabled = true;
            this.mesh_radaufhaengung_vorne.SetActiveRecursively(true);
            this.mesh_radaufhaengung_hinten.SetActiveRecursively(true);
            this.mesh_kleinteile.SetActiveRecursively(true);
            this.mesh_reifen_achse1_links.SetActiveRecursively(true);
            this.mesh_reifen_achse1_rechts.SetActiveRecursively(true);
            this.mesh_reifen_achse2_links.SetActiveRecursively(true);
            this.mesh_reifen_achse2_rechts.SetActiveRecursively(true);
            this.mesh_reifen_achse3_links.SetActiveRecursively(true);
            this.mesh_reifen_achse3_rechts.SetActiveRecursively(true);
            this.mesh_reifen_achse4_links.SetActiveRecursively(true);
            this.mesh_reifen_achse4_rechts.SetActiveRecursively(true);
            this.mesh_kasten_links_innen.SetActiveRecursively(true);
            this.mesh_kasten_rechts_innen.SetActiveRecursively(true);
            this.message_display.draw_message_fuel_fill_up = false;

            return true;
        }


        return false;
    }

    /// <summary>
    /// Advances the timed sound phases once per frame from Update. The motor counter gains 4 per
    /// second, so START becomes RUN after 0.25 seconds. The pump counter gains 1 per second, giving
    /// a 3.8-second start and a 1-second stop. The pump mode values it sets are what the cobra
    /// state machine waits on.
    /// </summary>
    private void sound_control()
    {
        //startsound des Fahrzeugs
        if (this.soundmode_motor == MOTOR_START)
        {
            this.sound_counter_motor = this.sound_counter_motor + Time.deltaTime * 4;

            if (this.sound_counter_motor >= 1.0f)
            {
                this.motorsound[MOTOR_RUN].Play();
                this.sound_counter_motor = 0.0f;
                this.soundmode_motor = MOTOR_RUN;
            }
        }


        //bei soundmode_motor = 1 ist der Soundverlauf der Fahrt des Fahrzeugs
        if (this.soundmode_motor == MOTOR_RUN)
        {
            // Pitch rises with squared speed relative to squared maxSpeed. With maxSpeed 20 and 10
            // m/s, speed is 100, so 100 / 400 * 0.35 + 0.7 = 0.7875; at 20 m/s it reaches 1.05. It
            // uses maxSpeed, not the lowered max_speed.
            this.motorsound[MOTOR_RUN].pitch = 0.7f + (speed / (maxSpeed * maxSpeed)) * 0.35f;
        }

        //startsound der Pumpe
        if (this.soundmode_pumpenmotor == 0)
        {
            this.sound_counter_pumpenmotor = this.sound_counter_pumpenmotor + Time.deltaTime * 1f;

            // After 3.8 seconds the running loop starts and mode 1 signals panther_main_control
            // that START may become RUN.
            if (this.sound_counter_pumpenmotor >= 3.8f)
            {
                this.pumpenmotor_sound[1].Play();
                this.sound_counter_pumpenmotor = 0.0f;
                this.soundmode_pumpenmotor = 1;

            }
        }


        // Shutdown phase: one second after the stop sound starts, the pump returns to -1, which is
        // one of the conditions for the cobra system to reach OFF.
        if (this.soundmode_pumpenmotor == 2)
        {
            this.sound_counter_pumpenmotor = this.sound_counter_pumpenmotor + Time.deltaTime * 1f;

            if (this.sound_counter_pumpenmotor >= 1f)
            {
                this.sound_counter_pumpenmotor = 0.0f;
                this.soundmode_pumpenmotor = -1;
            }
        }


    }

    /// <summary>
    /// Physics step. It measures speed first, then pushes the fields set by Update into the
    /// colliders and enforces the speed cap. Because Update writes the fields and FixedUpdate reads
    /// them, input takes effect on the next physics step.
    /// </summary>
    private void FixedUpdate()
    {
        speed = this.rigidbody.velocity.sqrMagnitude;
        this.rigidbody.centerOfMass = centerOfMass.localPosition;
        achse1_wheel_collider_links.motorTorque = this.motorTorque;
        achse1_wheel_collider_rechts.motorTorque = this.motorTorque;
        achse3_wheel_collider_links.motorTorque = this.motorTorque;
        achse3_wheel_collider_rechts.motorTorque = this.motorTorque;
        achse4_wheel_collider_links.motorTorque = this.motorTorque;
        achse4_wheel_collider_rechts.motorTorque = this.motorTorque;
        achse1_wheel_collider_links.brakeTorque = this.brakeTorque;
        achse1_wheel_collider_rechts.brakeTorque = this.brakeTorque;
        achse3_wheel_collider_links.brakeTorque = brakeTorque;
        achse3_wheel_collider_rechts.brakeTorque = brakeTorque;
        achse4_wheel_collider_links.brakeTorque = brakeTorque;
        achse4_wheel_collider_rechts.brakeTorque = brakeTorque;
        achse1_wheel_collider_links.steerAngle = this.steer;
        achse1_wheel_collider_rechts.steerAngle = this.steer;


        // The squared speed is compared with the squared cap and the velocity is rescaled to
        // exactly max_speed. Example: max_speed 20 caps at speed 400. With max_speed 0 any motion
        // triggers it and velocity becomes zero, which holds the vehicle still while a turret part
        // is out.
        if (speed > this.max_speed * this.max_speed)
        {
            this.rigidbody.velocity = this.rigidbody.velocity.normalized * this.max_speed;
        }

    }

    /// <summary>
    /// Edge-triggered: true only on the frame the key goes down, so each press flips a toggle once.
    /// It must be called from Update because GetKeyDown is tracked per rendered frame.
    /// </summary>
    bool get_input(KeyCode keycode)
    {
        if (this.inputEnabled == false)
            return false;

        return Input.GetKeyDown(keycode);
    }

    /// <summary>
    /// Level-triggered: true on every frame the key is held, used for movements scaled by
    /// Time.deltaTime.
    /// </summary>
    bool get_input_hold(KeyCode keycode)
    {
        if (this.inputEnabled == false)
            return false;

        return Input.GetKey(keycode);
    }

    /// <summary>
    /// Drains fuel with squared speed plus a flat rate while the cobra system is in RUN, then
    /// clamps at 0 and raises the shared empty or reserve flag. Update blocks driving input while
    /// kraftstofftank_leer is set.
    /// </summary>
    private void kraftstoff_verbrauch()
    {
        // Skips drain below about 0.022 m/s, so a vehicle at rest with tiny residual velocity
        // loses no fuel.
        if (speed > 0.0005f)
        {

            if (this.florian == Florian_ID.FLORIAN_9)
            {
                // Example for FLORIAN_9 at 10 m/s: speed 100, so 100 / 9000 ≈ 0.011 units per
                // second. The divisors differ per vehicle, 8000 and 8500 for the others.
                GameGlobals.florian9_tankstand -= Time.deltaTime * (speed / 9000f);
            }


            if (this.florian == Florian_ID.FLORIAN_10)
            {
                GameGlobals.florian10_tankstand -= Time.deltaTime * (speed / 8000f);
            }


            if (this.florian == Florian_ID.FLORIAN_11)
            {
                GameGlobals.florian11_tankstand -= Time.deltaTime * (speed / 8500f);
            }

        }

        // Flat 0.05 units per second while the system is fully running, on top of any driving
        // drain.
        if (this.cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.RUN)
        {
            if (this.florian == Florian_ID.FLORIAN_9)
            {
                GameGlobals.florian9_tankstand -= Time.deltaTime * 0.05f;
            }


            if (this.florian == Florian_ID.FLORIAN_10)
            {
                GameGlobals.florian10_tankstand -= Time.deltaTime * 0.05f;
            }


            if (this.florian == Florian_ID.FLORIAN_11)
            {
                GameGlobals.florian11_tankstand -= Time.deltaTime * 0.05f;
            }

        }
        // Reserve means below one eighth of the maximum. Example: max 80 gives reserve below 10.
        // An empty tank sets leer and leaves reserve false.
        bool leer = false;
        bool reserve = false;

        if (this.florian == Florian_ID.FLORIAN_9)
        {
            if (GameGlobals.florian9_tankstand < 0f)
            {
                GameGlobals.florian9_tankstand = 0f;
                leer = true;
            }
            else if (GameGlobals.florian9_tankstand < (GameGlobals.florian9_tankstand_max / 8f))
            {
                reserve = true;
            }

        }

        if (this.florian == Florian_ID.FLORIAN_10)
        {
            if (GameGlobals.florian10_tankstand < 0f)
            {
                GameGlobals.florian10_tankstand = 0f;
                leer = true;
            }
            else if (GameGlobals.florian10_tankstand < (GameGlobals.florian10_tankstand_max / 8f))
            {
                reserve = true;
            }

        }

        if (this.florian == Florian_ID.FLORIAN_11)
        {
            if (GameGlobals.florian11_tankstand < 0f)
            {
                GameGlobals.florian11_tankstand = 0f;
                leer = true;
            }
            else if (GameGlobals.florian11_tankstand < (GameGlobals.florian11_tankstand_max / 8f))
            {
                reserve = true;
            }

        }

        // These flags are shared by all vehicles in GameGlobals and hold whatever this instance
        // wrote last; exactly one state is set.
        if (leer == true)
        {
            GameGlobals.kraftstofftank_leer = true;
            GameGlobals.kraftstofftank_reserve = false;
        }
        else if (reserve == true)
        {
            GameGlobals.kraftstofftank_reserve = true;
            GameGlobals.kraftstofftank_leer = false;
        }
        else
        {
            GameGlobals.kraftstofftank_reserve = false;
            GameGlobals.kraftstofftank_leer = false;
        }
    }

    /// <summary>
    /// Drains water only while the ground nozzles or a turret is spraying, then updates the shared
    /// empty and reserve flags. When nothing is spraying, the level is not checked at all and both
    /// flags are cleared.
    /// </summary>
    private void wasser_verbrauch()
    {
        bool reserve = false;
        bool leer = false;


        if (monitor_mode == 2 | cobra_duese_gross_mode == 1 | cobra_duese_klein_mode == 1 | fahrzeug_beleuchtungsscript.bodenduese_onoff)
        {
            // Rate in units per second: 2 for the ground nozzles plus one turret, with the monitor
            // checked first at 20, then the small nozzle at 30, then the large at 40. Example:
            // ground nozzles and large nozzle give 42 per second. The entry checks in
            // panther_main_control keep the monitor and the two nozzles from being out together.
            float wasserverbrauch = 0f;

            if (fahrzeug_beleuchtungsscript.bodenduese_onoff)
            {
                wasserverbrauch = 2f;
            }

            else
            {
                wasserverbrauch = 0f;
            }


            if (monitor_mode == 2)
            {
                wasserverbrauch = wasserverbrauch + 20f;
            }

            else if (cobra_duese_klein_mode == 1)
            {
                wasserverbrauch = wasserverbrauch + 30f;
            }


            else if (cobra_duese_gross_mode == 1)
            {
                wasserverbrauch = wasserverbrauch + 40f;
            }



            if (this.florian == Florian_ID.FLORIAN_9)
            {
                GameGlobals.florian9_wasserfuellstand -= Time.deltaTime * wasserverbrauch;

                // Clamped to 0 and flagged empty. An empty flag then forces the ground nozzles off
                // and shuts the cobra system down in panther_main_control on the next frame.
                if (GameGlobals.florian9_wasserfuellstand < 0f)
                {
                    GameGlobals.florian9_wasserfuellstand = 0f;
                    leer = true;
                }

                else if (GameGlobals.florian9_wasserfuellstand < (GameGlobals.florian9_wasserfuellstand_max / 8f))
                {
                    reserve = true;
                }


            }



            if (this.florian == Florian_ID.FLORIAN_10)
            {
                GameGlobals.florian10_wasserfuellstand -= Time.deltaTime * wasserverbrauch;

                if (GameGlobals.florian10_wasserfuellstand < 0f)
                {
                    GameGlobals.florian10_wasserfuellstand = 0f;
                    leer = true;
                }

                else if (GameGlobals.florian10_wasserfuellstand < (GameGlobals.florian10_wasserfuellstand_max / 8f))
                {
                    reserve = true;
                }


            }


            if (this.florian == Florian_ID.FLORIAN_11)
            {
                GameGlobals.florian11_wasserfuellstand -= Time.deltaTime * wasserverbrauch;

                if (GameGlobals.florian11_wasserfuellstand < 0f)
                {
                    GameGlobals.florian11_wasserfuellstand = 0f;
                    leer = true;
                }

                else if (GameGlobals.florian11_wasserfuellstand < (GameGlobals.florian11_wasserfuellstand_max / 8f))
                {
                    reserve = true;
                }


            }

        }

        if (leer == true)
        {
            GameGlobals.wassertank_leer = true;
            GameGlobals.wassertank_reserve = false;
        }
        else if (reserve == true)
        {
            GameGlobals.wassertank_reserve = true;
            GameGlobals.wassertank_leer = false;
        }
        else
        {
            GameGlobals.wassertank_reserve = false;
            GameGlobals.wassertank_leer = false;
        }
    }
        
    /// <summary>
    /// Handles the per-frame controls: lighting toggles on the lighting script, the cobra system
    /// state machine, the turret sub-machines, and the refuel and water refill prompts near fixed
    /// scene points. Most toggles use get_input, so they need inputEnabled, while the state
    /// machines keep advancing on their own once started.
    /// </summary>
    private void panther_main_control()
    {



        // Lichtschalter, Blinker, Audioschalter, Wasserwerfer-Anlage
        if (get_input(KeyCode.Q))
        {
            fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff;
        }


        // The turn signals only respond while the hazard light is off. Y or C toggles one side and
        // clears the other, plays a click at the vehicle, and starts or stops the ticking loop.
        if (!fahrzeug_beleuchtungsscript.warnblinklicht_onoff)
        {
            if (get_input(KeyCode.Y) & !fahrzeug_beleuchtungsscript.warnblinklicht_onoff)
            {
                AudioSource.PlayClipAtPoint(this.blinker_clip, this.gameObject.transform.position, Settings.Instance.SfxVolume);
                fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
                fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
                if (fahrzeug_beleuchtungsscript.blinker_links_onoff)
                {
                    this.blinker_sound.Play();
                }
                else
                {
                    this.blinker_sound.Stop();
                }
            }


            if (get_input(KeyCode.C) & !fahrzeug_beleuchtungsscript.warnblinklicht_onoff)
            {
                AudioSource.PlayClipAtPoint(this.blinker_clip, this.gameObject.transform.position, Settings.Instance.SfxVolume);
                fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
                fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
                if (fahrzeug_beleuchtungsscript.blinker_rechts_onoff)
                {
                    this.blinker_sound.Play();
                }

                else
                {
                    this.blinker_sound.Stop();
                }
            }

        }


        // Switching the hazard on clears both indicators so only one source drives the ticking
        // loop, which starts or stops with the hazard state.
        if (get_input(KeyCode.X))
        {
            fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
            AudioSource.PlayClipAtPoint(this.blinker_clip, this.gameObject.transform.position, Settings.Instance.SfxVolume);

            if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff)
            {
                fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
                fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
                this.blinker_sound.Play();
            }
            else
            {
                this.blinker_sound.Stop();
            }
        }


        if (get_input(KeyCode.V))
        {
            fahrzeug_beleuchtungsscript.blaulicht_onoff = !fahrzeug_beleuchtungsscript.blaulicht_onoff;
        }


        if (get_input(KeyCode.N))
        {
            fahrzeug_beleuchtungsscript.scheinwerfer_dach_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_dach_onoff;
        }


        // Entered on an M press and also on every frame while the water tank is empty. With an
        // empty tank the condition below fails whatever the toggle produced, so the else branch
        // forces the nozzles off and clears the per-vehicle flag.
        if (get_input(KeyCode.M) | GameGlobals.wassertank_leer)
        {
            fahrzeug_beleuchtungsscript.bodenduese_onoff = !fahrzeug_beleuchtungsscript.bodenduese_onoff;

            if (fahrzeug_beleuchtungsscript.bodenduese_onoff & (GameGlobals.wassertank_leer == false))
            {
                this.sound_bodenduesen.Play();

                if (this.florian == Florian_ID.FLORIAN_9)
                {
                    GameGlobals.florian9_bodenduesen_active = true;
                }

                else if (this.florian == Florian_ID.FLORIAN_10)
                {
                    GameGlobals.florian10_bodenduesen_active = true;
                }

                else
                {
                    GameGlobals.florian11_bodenduesen_active = true;
                }
            }

            else
            {
                fahrzeug_beleuchtungsscript.bodenduese_onoff = false;
                this.sound_bodenduesen.Stop();

                if (this.florian == Florian_ID.FLORIAN_9)
                {
                    GameGlobals.florian9_bodenduesen_active = false;
                }

                else if (this.florian == Florian_ID.FLORIAN_10)
                {
                    GameGlobals.florian10_bodenduesen_active = false;
                }

                else
                {
                    GameGlobals.florian11_bodenduesen_active = false;
                }
            }


        }

        if (get_input(KeyCode.B))
        {
            fahrzeug_beleuchtungsscript.martinshorn_onoff = !fahrzeug_beleuchtungsscript.martinshorn_onoff;

        }

        //***Cobrasystem und Wasserwerfer***
        //Cobrasystem
        //Cobrasystem startet

        if (this.cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.OFF)
        {

            //wenn das Fahrzeug quasi stopp ist und die wasserwerferpumpe nicht läuft, kann das cobra-system gestartet werden
            //das system kann nur im stand hochgefahrne werden
            if (get_input(KeyCode.R) & this.speed < 0.5f)
            {
                this.pumpenmotor_sound[0].Play();
                this.soundmode_pumpenmotor = 0;
                this.cobras_system_mode = Fahrzeug_Panther.COBRA_SYSTEM_MODE.START;
                this.fahrzeug_beleuchtungsscript.status_cobrasystem_starting = true;
            }
        }


        else if (this.cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.START)
        {
            // START waits for sound_control to move the pump to phase 1 after 3.8 seconds. Because
            // sound_control runs earlier in the same Update, the switch to RUN happens in that
            // same frame.
            if (this.soundmode_pumpenmotor == 1)
            {
                this.cobras_system_mode = Fahrzeug_Panther.COBRA_SYSTEM_MODE.RUN;
                this.fahrzeug_beleuchtungsscript.status_cobrasystem_starting = false;
                this.fahrzeug_beleuchtungsscript.status_cobrasystem = true;
                this.monitor_mode = 0;
            }
        }


        else if (this.cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.RUN)
        {
            // R or an empty water tank starts shutdown. Every part is set to its return mode
            // (monitor 3, arm 2, nozzles 2, nadel 3) so each one parks itself. Parts that were
            // already parked pass straight back to 0 because their angles are already at rest.
            if (get_input(KeyCode.R) | GameGlobals.wassertank_leer)
            {
                this.pumpenmotor_sound[2].Play();
                this.pumpenmotor_sound[1].Stop();
                this.soundmode_pumpenmotor = 2;
                sound_wasserwerfer_gross.Stop();
                sound_wasserwerfer_klein.Stop();
                sound_wasserwerfer_monitor.Stop();
                this.cobras_system_mode = Fahrzeug_Panther.COBRA_SYSTEM_MODE.STOP;
                this.fahrzeug_beleuchtungsscript.status_cobrasystem_shutdown = true;
                this.monitor_mode = 3;
                this.cobra_arm_mode = 2;
                this.cobra_duese_gross_mode = 2;
                this.cobra_duese_klein_mode = 2;
                this.nadel_mode = 3;
            }
        }


        else if (this.soundmode_pumpenmotor == -1 & this.monitor_mode == 0 & this.cobra_arm_mode == 0 & this.nadel_mode == 0 & this.cobra_duese_gross_mode == 0 & this.cobra_duese_klein_mode == 0)
        {
            this.cobras_system_mode = Fahrzeug_Panther.COBRA_SYSTEM_MODE.OFF;
            this.fahrzeug_beleuchtungsscript.status_cobrasystem_shutdown = false;
            this.fahrzeug_beleuchtungsscript.status_cobrasystem = false;
            sound_wasserwerfer_gross.Stop();
            sound_wasserwerfer_klein.Stop();
            sound_wasserwerfer_monitor.Stop();
        }



        //Monitorwerfer
        if (cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.RUN | cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.STOP)
        {
            if (monitor_mode == 0)
            {
                // The monitor may only start while the arm is parked and both nozzles are idle.
                if (get_input(KeyCode.Alpha1) & cobra_arm_mode == 0 & cobra_duese_gross_mode == 0 & cobra_duese_klein_mode == 0)
                {
                    monitor_mode = 1;
                    fahrzeug_beleuchtungsscript.status_monitor_starting = true;
                }
            }


            else if (monitor_mode == 1)
            {
                // Swings out at 20 degrees per second, so 0 to 90 takes 4.5 seconds before
                // spraying starts.
                monitor_rot_horizonal = monitor_rot_horizonal + Time.deltaTime * 20f;

                if (monitor_rot_horizonal >= 90f)
                {
                    fahrzeug_beleuchtungsscript.status_monitor_starting = false;
                    fahrzeug_beleuchtungsscript.status_monitor_an_aus = true;
                    monitor_rot_horizonal = 90f;
                    sound_wasserwerfer_monitor.Play();
                    monitor_mode = 2;
                }
            }


            else if (monitor_mode == 2)
            {

                // The active flag is set on each frame while water remains; mode 3 clears it.
                if (GameGlobals.wassertank_leer == false)
                {
                    if (this.florian == Florian_ID.FLORIAN_9)
                    {
                        GameGlobals.florian9_monitorwerfer_active = true;
                    }

                    else if (this.florian == Florian_ID.FLORIAN_10)
                    {
                        GameGlobals.florian10_monitorwerfer_active = true;
                    }

                    else
                    {
                        GameGlobals.florian11_monitorwerfer_active = true;
                    }
                }

                // The arrow keys are shared with both nozzles; only the part currently in its
                // aiming mode reacts. Horizontal aim moves at 25 degrees per second within 45 to
                // 135.
                if (get_input_hold(KeyCode.LeftArrow))
                {
                    monitor_rot_horizonal = monitor_rot_horizonal - Time.deltaTime * 25f;

                    if (monitor_rot_horizonal <= 45f)
                    {
                        monitor_rot_horizonal = 45f;
                    }
                }


                else if (get_input_hold(KeyCode.RightArrow))
                {
                    monitor_rot_horizonal = monitor_rot_horizonal + Time.deltaTime * 25f;

                    if (monitor_rot_horizonal >= 135f)
                    {
                        monitor_rot_horizonal = 135f;
                    }
                }

                // Up lowers the value and Down raises it, clamped to plus or minus 45.
                if (get_input_hold(KeyCode.UpArrow))
                {
                    monitor_rot_vertical = monitor_rot_vertical - Time.deltaTime * 25f;

                    if (monitor_rot_vertical <= -45f)
                    {
                        monitor_rot_vertical = -45f;
                    }
                }


                else if (get_input_hold(KeyCode.DownArrow))
                {
                    monitor_rot_vertical = monitor_rot_vertical + Time.deltaTime * 25f;

                    if (monitor_rot_vertical >= 45f)
                    {
                        monitor_rot_vertical = 45f;
                    }
                }


                // O and P change the GameGlobals monitor angle at 0.5 per second within 0 to 0.25,
                // so the full range takes half a second of holding. The else branches test
                // FLORIAN_11 explicitly.
                if (get_input_hold(KeyCode.O))
                {
                    if (this.florian == Florian_ID.FLORIAN_9)
                    {
                        GameGlobals.florian9_monitorwerfer_angle = GameGlobals.florian9_monitorwerfer_angle - Time.deltaTime * 0.5f;

                        if (GameGlobals.florian9_monitorwerfer_angle <= 0.0f)
                        {
                            GameGlobals.florian9_monitorwerfer_angle = 0.0f;
                        }
                    }

                    else if (this.florian == Florian_ID.FLORIAN_10)
                    {
                        GameGlobals.florian10_monitorwerfer_angle = GameGlobals.florian10_monitorwerfer_angle - Time.deltaTime * 0.5f;

                        if (GameGlobals.florian10_monitorwerfer_angle <= 0.0f)
                        {
                            GameGlobals.florian10_monitorwerfer_angle = 0.0f;
                        }
                    }

                    else if (this.florian == Florian_ID.FLORIAN_11)
                    {
                        GameGlobals.florian11_monitorwerfer_angle = GameGlobals.florian11_monitorwerfer_angle - Time.deltaTime * 0.5f;

                        if (GameGlobals.florian11_monitorwerfer_angle <= 0.0f)
                        {
                            GameGlobals.florian11_monitorwerfer_angle = 0.0f;
                        }
                    }
                }



                if (get_input_hold(KeyCode.P))
                {
                    if (this.florian == Florian_ID.FLORIAN_9)
                    {
                        GameGlobals.florian9_monitorwerfer_angle = GameGlobals.florian9_monitorwerfer_angle + Time.deltaTime * 0.5f;

                        if (GameGlobals.florian9_monitorwerfer_angle >= 0.25f)
                        {
                            GameGlobals.florian9_monitorwerfer_angle = 0.25f;
                        }
                    }

                    else if (this.florian == Florian_ID.FLORIAN_10)
                    {
                        GameGlobals.florian10_monitorwerfer_angle = GameGlobals.florian10_monitorwerfer_angle + Time.deltaTime * 0.5f;

                        if (GameGlobals.florian10_monitorwerfer_angle >= 0.25f)
                        {
                            GameGlobals.florian10_monitorwerfer_angle = 0.25f;
                        }
                    }

                    else if (this.florian == Florian_ID.FLORIAN_11)
                    {
                        GameGlobals.florian11_monitorwerfer_angle = GameGlobals.florian11_monitorwerfer_angle + Time.deltaTime * 0.5f;

                        if (GameGlobals.florian11_monitorwerfer_angle >= 0.25f)
                        {
                            GameGlobals.florian11_monitorwerfer_angle = 0.25f;
                        }
                    }
                }



                // The same key that started the monitor sends it home. Because the start check
                // sits in the mode 0 branch of an else-if chain and get_input is edge-triggered,
                // one press advances only one step.
                if (get_input(KeyCode.Alpha1))
                {
                    sound_wasserwerfer_monitor.Stop();
                    monitor_mode = 3;
                }
            }


            else if (monitor_mode == 3)
            {
                // Clears the active flag on each frame of the return. Horizontal returns at 20
                // degrees per second, so from 135 it takes 6.75 seconds. Vertical moves toward 0
                // from either side.
                if (this.florian == Florian_ID.FLORIAN_9)
                {
                    GameGlobals.florian9_monitorwerfer_active = false;
                }

                else if (this.florian == Florian_ID.FLORIAN_10)
                {
                    GameGlobals.florian10_monitorwerfer_active = false;
                }

                else
                {
                    GameGlobals.florian11_monitorwerfer_active = false;
                }

                fahrzeug_beleuchtungsscript.status_monitor_shutdown = true;
                fahrzeug_beleuchtungsscript.status_monitor_an_aus = false;
                monitor_rot_horizonal = monitor_rot_horizonal - Time.deltaTime * 20f;

                if (monitor_rot_horizonal <= 0f)
                {
                    monitor_rot_horizonal = 0f;
                }


                if (monitor_rot_vertical > 0f)
                {
                    monitor_rot_vertical = monitor_rot_vertical - Time.deltaTime * 20f;

                    if (monitor_rot_vertical <= 0f)
                    {
                        monitor_rot_vertical = 0f;
                    }
                }

                else if (monitor_rot_vertical < 0f)
                {
                    monitor_rot_vertical = monitor_rot_vertical + Time.deltaTime * 20f;

                    if (monitor_rot_vertical >= 0f)
                    {
                        monitor_rot_vertical = 0f;
                    }
                }


                // The clamps above set both angles to exactly 0, so this exact float comparison
                // does end the return.
                if (monitor_rot_vertical == 0f & monitor_rot_horizonal == 0)
                {
                    monitor_mode = 0;
                    fahrzeug_beleuchtungsscript.status_monitor_shutdown = false;
                    fahrzeug_beleuchtungsscript.status_monitor_starting = false;
                    fahrzeug_beleuchtungsscript.status_monitor_an_aus = false;
                }
            }

            // The arm leaves parked as soon as K or L is held, but only while the monitor is
            // parked.
            if (this.cobra_arm_mode == 0 & this.monitor_mode == 0 & (get_input_hold(KeyCode.K) | get_input_hold(KeyCode.L)))
            {
                this.cobra_arm_mode = 1;
                fahrzeug_beleuchtungsscript.status_cobra_arm = true;
            }


            if (this.cobra_arm_mode == 1)
            {
                if (get_input_hold(KeyCode.K))
                {
                    // The limit is checked before the 15-degree-per-second step, so the final
                    // angle can end slightly above 162. From 2 the climb takes about 10.7 seconds.
                    if (this.cobra_arm1_angle < 162f)
                    {
                        this.cobra_arm1_angle += Time.deltaTime * 15f;
                        this.cobra_arm2_angle -= Time.deltaTime * 15f;
                    }
                }

                else if (get_input_hold(KeyCode.L))
                {
                    // Lowering has no lower check before the step; reaching 2 snaps both joints to
                    // the parked pair and frees the arm mode, so K or L is needed again to move
                    // it.
                    this.cobra_arm1_angle -= Time.deltaTime * 15f;
                    this.cobra_arm2_angle += Time.deltaTime * 15f;

                    if (this.cobra_arm1_angle <= 2f)
                    {
                        this.cobra_arm1_angle = 2f;
                        this.cobra_arm2_angle = 360f;
                        this.cobra_arm_mode = 0;
                        fahrzeug_beleuchtungsscript.status_cobra_arm = false;
                    }
                }
            }


            // Automatic retract during shutdown, same rate and same parked snap as manual
            // lowering.
            if (this.cobra_arm_mode == 2)
            {
                this.cobra_arm1_angle -= Time.deltaTime * 15f;
                this.cobra_arm2_angle += Time.deltaTime * 15f;

                if (this.cobra_arm1_angle <= 2f)
                {
                    this.cobra_arm1_angle = 2f;
                    this.cobra_arm2_angle = 360f;
                    this.cobra_arm_mode = 0;
                    fahrzeug_beleuchtungsscript.status_cobra_arm = false;
                }
            }
           
            if (this.cobra_duese_gross_mode == 0)
            {
               // The large nozzle starts only while the monitor, nadel and small nozzle are idle.
               // Its sound starts regardless, but the per-vehicle active flag is set only if water
               // remains at that moment.
               if (get_input(KeyCode.Alpha2) & monitor_mode == 0 & this.nadel_mode == 0 & this.cobra_duese_klein_mode == 0)
                 {
                     cobra_duese_gross_mode = 1;
                     fahrzeug_beleuchtungsscript.status_cobraduese_gross = true;
                     sound_wasserwerfer_gross.Play();
                     if (GameGlobals.wassertank_leer == false)
                    { 
                        if (this.florian == Florian_ID.FLORIAN_9)
                        {
                            GameGlobals.florian9_dachwerfer_gross_active = true;
                        }

                        else if (this.florian == Florian_ID.FLORIAN_10)
                        {
                            GameGlobals.florian10_dachwerfer_gross_active = true;
                        }

                        else
                        {
                            GameGlobals.florian11_dachwerfer_gross_active = true;
                        }
                    }
                }
            }


            else if (this.cobra_duese_gross_mode == 1)
            {

                // Aims at 10 degrees per second within plus or minus 30 on both axes.
                if (get_input_hold(KeyCode.LeftArrow))
                {
                    cobra_duese_gross_rot_horizontal = cobra_duese_gross_rot_horizontal - Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_horizontal <= -30f)
                    {
                        cobra_duese_gross_rot_horizontal = -30f;
                    }
                }


                else if (get_input_hold(KeyCode.RightArrow))
                {
                    cobra_duese_gross_rot_horizontal = cobra_duese_gross_rot_horizontal + Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_horizontal >= 30f)
                    {
                        cobra_duese_gross_rot_horizontal = 30f;
                    }
                }


                if (get_input_hold(KeyCode.UpArrow))
                {
                    cobra_duese_gross_rot_vertical = cobra_duese_gross_rot_vertical - Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_vertical <= -30f)
                    {
                        cobra_duese_gross_rot_vertical = -30f;
                    }
                }


                else if (get_input_hold(KeyCode.DownArrow))
                {
                    cobra_duese_gross_rot_vertical = cobra_duese_gross_rot_vertical + Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_vertical >= 30f)
                    {
                        cobra_duese_gross_rot_vertical = 30f;
                    }
                }


                // A second press of the start key begins the return.
                if (get_input(KeyCode.Alpha2))
                {
                    cobra_duese_gross_mode = 2;
                }

            }

            else if (this.cobra_duese_gross_mode == 2)
            {
                // Return branch, run on each frame until done. It stops the sound, clears the
                // active flag, and brings both angles back to 0 at 10 degrees per second; from 30
                // that takes 3 seconds.
                sound_wasserwerfer_gross.Stop();
                if (this.florian == Florian_ID.FLORIAN_9)
                {
                    GameGlobals.florian9_dachwerfer_gross_active = false;
                }

                else if (this.florian == Florian_ID.FLORIAN_10)
                {
                    GameGlobals.florian10_dachwerfer_gross_active = false;
                }

                else
                {
                    GameGlobals.florian11_dachwerfer_gross_active = false;
                }
               if (cobra_duese_gross_rot_horizontal > 0f)
                {
                    cobra_duese_gross_rot_horizontal = cobra_duese_gross_rot_horizontal - Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_horizontal <= 0f)
                    {
                        cobra_duese_gross_rot_horizontal = 0f;
                    }
                }

                else if (cobra_duese_gross_rot_horizontal < 0f)
                {
                    cobra_duese_gross_rot_horizontal = cobra_duese_gross_rot_horizontal + Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_horizontal >= 0f)
                    {
                        cobra_duese_gross_rot_horizontal = 0f;
                    }
                }



                if (cobra_duese_gross_rot_vertical > 0f)
                {
                    cobra_duese_gross_rot_vertical = cobra_duese_gross_rot_vertical - Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_vertical <= 0f)
                    {
                        cobra_duese_gross_rot_vertical = 0f;
                    }
                }

                else if (cobra_duese_gross_rot_vertical < 0f)
                {
                    cobra_duese_gross_rot_vertical = cobra_duese_gross_rot_vertical + Time.deltaTime * 10f;

                    if (cobra_duese_gross_rot_vertical >= 0f)
                    {
                        cobra_duese_gross_rot_vertical = 0f;
                    }
                }

                // Both clamps land on exactly 0, so this test ends the return and frees the nozzle
                // for a restart.
                if (cobra_duese_gross_rot_horizontal == 0f & cobra_duese_gross_rot_vertical == 0f)
                {
                    fahrzeug_beleuchtungsscript.status_cobraduese_gross = false;
                    this.cobra_duese_gross_mode = 0;
                }
            }




            //Kleine Wasserkanone
            if (this.cobra_duese_klein_mode == 0)
            {
                // Mirrors the large nozzle with its own key and a wider range of plus or minus 45
                // degrees. It also requires the large nozzle to be idle, so the two nozzles
                // exclude each other.
                if (get_input(KeyCode.Alpha3) & monitor_mode == 0 & nadel_mode == 0 & this.cobra_duese_gross_mode == 0)
                {
                    this.cobra_duese_klein_mode = 1;
                    this.fahrzeug_beleuchtungsscript.status_cobraduese_klein = true;
                    sound_wasserwerfer_klein.Play();
                    if (GameGlobals.wassertank_leer == false)
                    { 
                        if (this.florian == Florian_ID.FLORIAN_9)
                        {
                            GameGlobals.florian9_dachwerfer_klein_active = true;
                        }

                        else if (this.florian == Florian_ID.FLORIAN_10)
                        {
                            GameGlobals.florian10_dachwerfer_klein_active = true;
                        }

                        else
                        {
                            GameGlobals.florian11_dachwerfer_klein_active = true;
                        }
                    }
                }
            }


            else if (this.cobra_duese_klein_mode == 1)
            {

                if (get_input_hold(KeyCode.LeftArrow))
                {
                    cobra_duese_klein_rot_horizontal = cobra_duese_klein_rot_horizontal - Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_horizontal <= -45f)
                    {
                        cobra_duese_klein_rot_horizontal = -45f;
                    }
                }


                else if (get_input_hold(KeyCode.RightArrow))
                {
                    cobra_duese_klein_rot_horizontal = cobra_duese_klein_rot_horizontal + Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_horizontal >= 45f)
                    {
                        cobra_duese_klein_rot_horizontal = 45f;
                    }
                }
     
                if (get_input_hold(KeyCode.UpArrow))
                {
                    cobra_duese_klein_rot_vertical = cobra_duese_klein_rot_vertical - Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_vertical <= -45f)
                    {
                        cobra_duese_klein_rot_vertical = -45f;
                    }
                }


                else if (get_input_hold(KeyCode.DownArrow))
                {
                    cobra_duese_klein_rot_vertical = cobra_duese_klein_rot_vertical + Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_vertical >= 45f)
                    {
                        cobra_duese_klein_rot_vertical = 45f;
                    }
                }


                if (get_input(KeyCode.Alpha3))
                {
                    this.cobra_duese_klein_mode = 2;
                }
            }

            else if (this.cobra_duese_klein_mode == 2)
            {
                // Return to centre for the small nozzle. From 45 degrees at 10 degrees per second
                // it takes 4.5 seconds.
                sound_wasserwerfer_klein.Stop();
                if (this.florian == Florian_ID.FLORIAN_9)
                {
                    GameGlobals.florian9_dachwerfer_klein_active = false;
                }

                else if (this.florian == Florian_ID.FLORIAN_10)
                {
                    GameGlobals.florian10_dachwerfer_klein_active = false;
                }

                else
                {
                    GameGlobals.florian11_dachwerfer_klein_active = false;
                }
                if (cobra_duese_klein_rot_horizontal > 0f)
                {
                    cobra_duese_klein_rot_horizontal = cobra_duese_klein_rot_horizontal - Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_horizontal <= 0f)
                    {
                        cobra_duese_klein_rot_horizontal = 0f;
                    }
                }

                else if (cobra_duese_klein_rot_horizontal < 0f)
                {
                    cobra_duese_klein_rot_horizontal = cobra_duese_klein_rot_horizontal + Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_horizontal >= 0f)
                    {
                        cobra_duese_klein_rot_horizontal = 0f;
                    }
                }



                if (cobra_duese_klein_rot_vertical > 0f)
                {
                    cobra_duese_klein_rot_vertical = cobra_duese_klein_rot_vertical - Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_vertical <= 0f)
                    {
                        cobra_duese_klein_rot_vertical = 0f;
                    }
                }

                else if (cobra_duese_klein_rot_vertical < 0f)
                {
                    cobra_duese_klein_rot_vertical = cobra_duese_klein_rot_vertical + Time.deltaTime * 10f;

                    if (cobra_duese_klein_rot_vertical >= 0f)
                    {
                        cobra_duese_klein_rot_vertical = 0f;
                    }
                }

                if (cobra_duese_klein_rot_horizontal == 0f & cobra_duese_klein_rot_vertical == 0f)
                {
                    fahrzeug_beleuchtungsscript.status_cobraduese_klein = false;
                    this.cobra_duese_klein_mode = 0;
                }
            }





            //Die Nadel
            if (this.nadel_mode == 0 & cobra_duese_gross_mode == 0 & cobra_duese_klein_mode == 0 & this.monitor_mode == 0 & get_input(KeyCode.Alpha4))
            {

                this.nadel_mode = 1;
                fahrzeug_beleuchtungsscript.status_nadel_starting = true;
                fahrzeug_beleuchtungsscript.status_nadel_an_aus = true;
            }


            if (this.nadel_mode == 1)
            {
                // Deploys at 15 degrees per second, so 0 to 180 takes 12 seconds.
                this.nadel_angle = this.nadel_angle + Time.deltaTime * 15f;

                if (this.nadel_angle >= 180f)
                {
                    this.nadel_angle = 180f;
                    this.nadel_mode = 2;
                    fahrzeug_beleuchtungsscript.status_nadel_starting = false;
                    fahrzeug_beleuchtungsscript.status_nadel_shutdown = false;
                    fahrzeug_beleuchtungsscript.status_nadel_an_aus = true;
                }
            }


            if (this.nadel_mode == 2)
            {

                // A press while deployed starts the retract; the later mode 3 block begins moving
                // it in this same frame.
                if (get_input(KeyCode.Alpha4))
                {
                    this.nadel_mode = 3;
                    fahrzeug_beleuchtungsscript.status_nadel_an_aus = true;
                    fahrzeug_beleuchtungsscript.status_nadel_shutdown = true;
                }


                // nadel_mission sets this flag from the distance to the mission point. It runs
                // after this method in Update, so the value seen here is from the previous frame.
                // While it holds, holding Alpha5 sets nadel_aktiviert, which makes nadel_mission
                // count the mission timer down, and plays the small nozzle sound.
                if (GameGlobals.nadel_mission_nadel_aufgesetzt == true)
                {
                    fahrzeug_beleuchtungsscript.status_nadel_an_aus = false;
                    fahrzeug_beleuchtungsscript.status_nadel_starting = true;

                    if (get_input_hold(KeyCode.Alpha5))
                    {
                        fahrzeug_beleuchtungsscript.status_nadel_an_aus = true;
                        GameGlobals.nadel_aktiviert = true;
                        sound_wasserwerfer_klein.Play();
                    }

                    else
                    {
                        GameGlobals.nadel_aktiviert = false;
                        sound_wasserwerfer_klein.Stop();
                    }
                }

                else
                {
                    // Away from the mission point the nadel cannot be activated, and the status
                    // lights fall back to the plain deployed state.
                    GameGlobals.nadel_aktiviert = false;
                    sound_wasserwerfer_klein.Stop();
                    fahrzeug_beleuchtungsscript.status_nadel_starting = false;
                    fahrzeug_beleuchtungsscript.status_nadel_shutdown = false;
                    fahrzeug_beleuchtungsscript.status_nadel_an_aus = true;
                }
            }


            // Retracts at 15 degrees per second and clears nadel_aktiviert on each frame so the
            // mission timer cannot run during the retract.
            if (this.nadel_mode == 3)
            {
                GameGlobals.nadel_aktiviert = false;
                this.nadel_angle = this.nadel_angle - Time.deltaTime * 15f;

                if (this.nadel_angle <= 0f)
                {
                    this.nadel_angle = 0f;
                    this.nadel_mode = 0;
                    fahrzeug_beleuchtungsscript.status_nadel_starting = false;
                    fahrzeug_beleuchtungsscript.status_nadel_shutdown = false;
                    fahrzeug_beleuchtungsscript.status_nadel_an_aus = false;
                }
            }
        }
        //***ENDE Wasserwerfer und Cobrasystem***
        float distance_temp_1;
        float distance_temp_2;
        float distance_temp_3;
        float distance_temp_4;
        bool allow_refuel;
        float distance_temp_5;

        // Horizontal distance from the vehicle to each pump point, ignoring height, the same as a
        // 2D distance on x and z.
        distance_temp_1 = Mathf.Sqrt( (this.transform.position.x-this.zapfsaeule_01.transform.position.x)*(this.transform.position.x - this.zapfsaeule_01.transform.position.x) + (this.transform.position.z - this.zapfsaeule_01.transform.position.z) * (this.transform.position.z - this.zapfsaeule_01.transform.position.z));
        distance_temp_2 = Mathf.Sqrt((this.transform.position.x - this.zapfsaeule_02.transform.position.x) * (this.transform.position.x - this.zapfsaeule_02.transform.position.x) + (this.transform.position.z - this.zapfsaeule_02.transform.position.z) * (this.transform.position.z - this.zapfsaeule_02.transform.position.z));
        distance_temp_3 = Mathf.Sqrt((this.transform.position.x - this.zapfsaeule_03.transform.position.x) * (this.transform.position.x - this.zapfsaeule_03.transform.position.x) + (this.transform.position.z - this.zapfsaeule_03.transform.position.z) * (this.transform.position.z - this.zapfsaeule_03.transform.position.z));
        distance_temp_4 = Mathf.Sqrt((this.transform.position.x - this.zapfsaeule_04.transform.position.x) * (this.transform.position.x - this.zapfsaeule_04.transform.position.x) + (this.transform.position.z - this.zapfsaeule_04.transform.position.z) * (this.transform.position.z - this.zapfsaeule_04.transform.position.z));


        // Refuelling is offered only while the tank is below its maximum, so the prompt disappears
        // once full.
        allow_refuel = false;



        if (this.florian == Florian_ID.FLORIAN_9)
        {
            if (GameGlobals.florian9_tankstand < GameGlobals.florian9_tankstand_max)
            {
                allow_refuel = true;
            }
        }
         

        if (this.florian == Florian_ID.FLORIAN_10)
        {
            if (GameGlobals.florian10_tankstand < GameGlobals.florian10_tankstand_max)
            {
                allow_refuel = true;
            }
        }



        if (this.florian == Florian_ID.FLORIAN_11)
        {
            if (GameGlobals.florian11_tankstand < GameGlobals.florian11_tankstand_max)
            {
                allow_refuel = true;
            }
        }


        // The prompt shows within 5 units of any of the four points. The non-short-circuit |
        // computes all four tests, which gives the same result as ||.
        if ((distance_temp_1 < 5f | distance_temp_2 < 5f | distance_temp_3 < 5f | distance_temp_4 < 5f) & allow_refuel != false)
        {
            message_display.draw_message_fuel_fill_up = true;

            if (Input.GetKey(KeyCode.F))
            {
                if (this.florian == Florian_ID.FLORIAN_9)
                {
                    // Holding F adds 4 units per second, clamped to the maximum. Example: from 10
                    // to a maximum of 80 takes 17.5 seconds.
                    GameGlobals.florian9_tankstand += Time.deltaTime * 4f;

                    if (GameGlobals.florian9_tankstand >= GameGlobals.florian9_tankstand_max)
                    {
                        GameGlobals.florian9_tankstand = GameGlobals.florian9_tankstand_max;
                    }
                }


                if (this.florian == Florian_ID.FLORIAN_10)
                {
                    GameGlobals.florian10_tankstand += Time.deltaTime * 4f;

                    if (GameGlobals.florian10_tankstand >= GameGlobals.florian10_tankstand_max)
                    {
                        GameGlobals.florian10_tankstand = GameGlobals.florian10_tankstand_max;
                    }
                }


                if (this.florian == Florian_ID.FLORIAN_11)
                {
                    GameGlobals.florian11_tankstand += Time.deltaTime * 4f;

                    if (GameGlobals.florian11_tankstand >= GameGlobals.florian11_tankstand_max)
                    {
                        GameGlobals.florian11_tankstand = GameGlobals.florian11_tankstand_max;
                    }
                }

            }
        }


        else
        {
            message_display.draw_message_fuel_fill_up = false;
        }






        // Same horizontal-distance test against the water filling point.
        distance_temp_5 = Mathf.Sqrt((this.transform.position.x - this.wasserfuellstation.transform.position.x) * (this.transform.position.x - this.wasserfuellstation.transform.position.x) + (this.transform.position.z - this.wasserfuellstation.transform.position.z) * (this.transform.position.z - this.wasserfuellstation.transform.position.z));

        // Reused for water: it is true only when the water level is below its maximum.
        allow_refuel = false;


        if (this.florian == Florian_ID.FLORIAN_9)
        {
            if (GameGlobals.florian9_wasserfuellstand < GameGlobals.florian9_wasserfuellstand_max)
            {
                allow_refuel = true;
            }
        }


        if (this.florian == Florian_ID.FLORIAN_10)
        {
            if (GameGlobals.florian10_wasserfuellstand < GameGlobals.florian10_wasserfuellstand_max)
            {
                allow_refuel = true;
            }
        }



        if (this.florian == Florian_ID.FLORIAN_11)
        {
            if (GameGlobals.florian11_wasserfuellstand < GameGlobals.florian11_wasserfuellstand_max)
            {
                allow_refuel = true;
            }
        }


        if (distance_temp_5 < 5f & allow_refuel != false)
        {
            message_display.draw_message_water_fill_up = true;

            if (Input.GetKey(KeyCode.F))
            {
                if (this.florian == Florian_ID.FLORIAN_9)
                {
                    // Water fills at 200 units per second, clamped to the maximum.
                    GameGlobals.florian9_wasserfuellstand += Time.deltaTime * 200f;

                    if (GameGlobals.florian9_wasserfuellstand >= GameGlobals.florian9_wasserfuellstand_max)
                    {
                        GameGlobals.florian9_wasserfuellstand = GameGlobals.florian9_wasserfuellstand_max;
                    }
                }


                if (this.florian == Florian_ID.FLORIAN_10)
                {
                    GameGlobals.florian10_wasserfuellstand += Time.deltaTime * 200f;

                    if (GameGlobals.florian10_wasserfuellstand >= GameGlobals.florian10_wasserfuellstand_max)
                    {
                        GameGlobals.florian10_wasserfuellstand = GameGlobals.florian10_wasserfuellstand_max;
                    }
                }


                if (this.florian == Florian_ID.FLORIAN_11)
                {
                    GameGlobals.florian11_wasserfuellstand += Time.deltaTime * 200f;

                    if (GameGlobals.florian11_wasserfuellstand >= GameGlobals.florian11_wasserfuellstand_max)
                    {
                        GameGlobals.florian11_wasserfuellstand = GameGlobals.florian11_wasserfuellstand_max;
                    }
                }

            }
        }


        else
        {
            message_display.draw_message_water_fill_up = false ;
        }

    }

    /// <summary>
    /// Any collision with an object on layer 8 sets the shared destroyed flag; nothing in this
    /// class clears it.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.layer == 8)
        {
            GameGlobals.spielerfahrzeug_zerstoert = true;
        }

    }

    /// <summary>
    /// While a mission is active, it marks the nadel as placed when the nadel_position point is
    /// within 2 units of the mission position in 3D. While the nadel is activated it counts the
    /// shared mission timer down by real time, clamped at 0. When no mission is active the placed
    /// flag keeps its last value.
    /// </summary>
    private void nadel_mission()
    {
        if (GameGlobals.nadel_mission_active == true)
        {
            float distance_temp;
            distance_temp = Vector3.Distance(this.nadel_position.transform.position, GameGlobals.nadel_mission_position);

            if (distance_temp < 2.0f)
            {
                GameGlobals.nadel_mission_nadel_aufgesetzt = true;
            }

            else
            {
                GameGlobals.nadel_mission_nadel_aufgesetzt = false;
            }

        }


        if (GameGlobals.nadel_aktiviert == true)
        {
            GameGlobals.nadel_mission_timer = GameGlobals.nadel_mission_timer - Time.deltaTime;

            if (GameGlobals.nadel_mission_timer <= 0f)
            {
                GameGlobals.nadel_mission_timer = 0f;
            }
        }


    }

    /// <summary>
    /// Order of use is OFF, START, RUN, STOP and back to OFF; only panther_main_control moves
    /// between them.
    /// </summary>
    private enum COBRA_SYSTEM_MODE
    {
        OFF = 0,
        START = 1,
        RUN = 2,
        STOP = 3
    }

    /// <summary>
    /// Public so the florian field can be chosen per vehicle instance; the numeric values are not
    /// used by this class.
    /// </summary>
    public enum Florian_ID
    {
        FLORIAN_9 = 0,
        FLORIAN_10 = 1,
        FLORIAN_11 = 2
    }


    /// <summary>
    /// Per-frame driver. It publishes speed, turns input into steer, max_speed and torque, sets the
    /// brake and reverse lights, animates the wheels, runs sound_control and panther_main_control,
    /// updates mesh visibility and turret transforms, then runs consumption and nadel_mission. An
    /// empty fuel tank at low speed returns early and skips every step after that check.
    /// </summary>
    void Update()
    {
        float horizontal_temp = 0f;
        float vertical_temp = 0f;
        GameGlobals.fahrzeug_speed = this.speed;

        if (inputEnabled && !GameGlobals.kraftstofftank_leer)
        {
            horizontal_temp = Input.GetAxis("Horizontal");
            vertical_temp = Input.GetAxis("Vertical");


            // With the system off, steering narrows with speed. The Lerp factor is 1 minus squared
            // speed over squared cap, clamped to 0..1 by Mathf.Lerp. Example: maxSpeed 20 at 10
            // m/s gives 1 - 100 / 400 = 0.75, so full input steers lerp(10, 30, 0.75) = 25
            // degrees.
            if (this.cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.OFF)
            {
                this.max_speed = this.maxSpeed;
                this.steer = horizontal_temp * Mathf.Lerp(this.minSteerAngle, this.maxSteerAngle, ((1f - (this.speed / (this.max_speed * this.max_speed)))));
            }

            else if (this.monitor_mode != 0 | this.cobra_duese_klein_mode != 0 | this.cobra_duese_gross_mode != 0)
            {
                this.max_speed = 0.0f;
                this.steer = 0f;
                vertical_temp = 0f;
                horizontal_temp = 0f;

            }

            else
            {
                // With the system up but those parts parked, the cap is maxSpeed / 15, about 1.33
                // for maxSpeed 20. The steering factor uses this lower cap, so at speed 0.89
                // (about 0.94 m/s) it is already 0.5, giving 20 degrees.
                this.max_speed = maxSpeed / 15.0f;
                this.steer = horizontal_temp * Mathf.Lerp(this.minSteerAngle, this.maxSteerAngle, ((1f - (this.speed / (this.max_speed * this.max_speed)))));
            }


            //Fahrzeugabstoepser
            if (this.cobras_system_mode == Fahrzeug_Panther.COBRA_SYSTEM_MODE.OFF && this.speed <= 0.05f && Input.GetKeyDown(KeyCode.Backspace))
            {
                Rigidbody rb_temp = this.gameObject.GetComponent<Rigidbody>();
                const float power1_temp = 5f;
                const float power2_temp = 10f;

                float impulse_temp1 = power1_temp * rb_temp.mass;
                float impulse_temp2 = power2_temp * rb_temp.mass;
                rb_temp.AddForce(impulse_temp1 * this.transform.up - impulse_temp2 * this.transform.forward, ForceMode.Impulse);
            }
        }
        //The check for the sound of the car on empty tankstand
        if (GameGlobals.kraftstofftank_leer && speed < 0.5f)
        {
            motorsound[MOTOR_RUN].Stop();
            motorsound[MOTOR_STOP].Play();
            return;
        }

        // No vertical input means full brake. Input against the current direction brakes until
        // squared speed falls below the threshold, then flips the latch so the same input drives
        // the other way on the next frame. Example: rolling forward and pressing back brakes to a
        // stop, then backwards turns true and the reverse torque is no longer braked.
        if (vertical_temp == 0f)
        {
            brakeTorque = maxBrakeTorque;
        }
        else
        {
            brakeTorque = 0f;
            if (backwards)
            {
                if (vertical_temp > 0f)
                {
                    brakeTorque = maxBrakeTorque;
                    if (speed < DIRECTION_CHANGE_THRESHOLD)
                        backwards = false;
                }
            }
            else if (vertical_temp < 0f)
            {
                brakeTorque = maxBrakeTorque;
                if (speed < DIRECTION_CHANGE_THRESHOLD)
                    backwards = true;
            }
        }

        // Torque scales with input and is reduced by the ground slow-down value: a value of 1
        // leaves 75 percent of the torque. It is set even on frames where the brake is also
        // applied.
        motorTorque = vertical_temp * maxMotorTorque;
		motorTorque *= 1f - GameGlobals.ground_slow_down / 4f;

        // Brake lights show only while actively braking against the direction and still above the
        // threshold, not when stopping with no input.
        if (brakeTorque > 0f && vertical_temp != 0f && speed > DIRECTION_CHANGE_THRESHOLD)
        {
            fahrzeug_beleuchtungsscript.bremslichter_onoff = true;
        }
        else
        {
            fahrzeug_beleuchtungsscript.bremslichter_onoff = false;
        }


        // The reverse light follows the direction latch, but not while the brake lights are on.
        if (backwards == true && fahrzeug_beleuchtungsscript.bremslichter_onoff == false)
        {
            fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
        }
        else
        {
            fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;
        }		
        // rpm times 360 / 60 gives degrees per second, hence the factor 6. Example: 60 rpm with a
        // 0.02-second frame turns the mesh 7.2 degrees.
        float angle_temp = 6f * Time.deltaTime;

        //radaufhängungsanimationen
        achse3_reifen_links.Rotate(achse3_wheel_collider_links.rpm * angle_temp, 0f, 0f, Space.Self);
        achse3_reifen_rechts.Rotate(achse3_wheel_collider_rechts.rpm * angle_temp, 0f, 0f, Space.Self);
        achse4_reifen_links.Rotate(achse4_wheel_collider_links.rpm * angle_temp, 0f, 0f, Space.Self);
        achse4_reifen_rechts.Rotate(achse4_wheel_collider_rechts.rpm * angle_temp, 0f, 0f, Space.Self);

        // Rebuilt from the vehicle rotation each frame: spin about the vehicle's right axis, then
        // steer about its up axis, applied in that order by the quaternion product. Axle 2 meshes
        // also turn with steer, although their colliders are not steered.
        achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, this.transform.right) * transform.rotation;	
        achse1_reifen_links_angle = achse1_reifen_links_angle + achse1_wheel_collider_links.rpm * angle_temp;
        achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, this.transform.right) * transform.rotation;
        achse1_reifen_rechts_angle = achse1_reifen_rechts_angle + achse1_wheel_collider_rechts.rpm * angle_temp;



        achse2_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse2_reifen_links_angle, this.transform.right) * transform.rotation;
        achse2_reifen_links_angle = achse2_reifen_links_angle + achse2_wheel_collider_links.rpm * angle_temp;
        achse2_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse2_reifen_rechts_angle, this.transform.right) * transform.rotation;
        achse2_reifen_rechts_angle = achse2_reifen_rechts_angle + achse2_wheel_collider_rechts.rpm * angle_temp;


        // Runs after the rotations, because it only changes the local position.
        AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
        AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);
        AdjustWheelHeight(achse2_reifen_links, achse2_wheel_collider_links);
        AdjustWheelHeight(achse2_reifen_rechts, achse2_wheel_collider_rechts);
        AdjustWheelHeight(achse3_reifen_links, achse3_wheel_collider_links);
        AdjustWheelHeight(achse3_reifen_rechts, achse3_wheel_collider_rechts);
        AdjustWheelHeight(achse4_reifen_links, achse4_wheel_collider_links);
        AdjustWheelHeight(achse4_reifen_rechts, achse4_wheel_collider_rechts);
        // Runs before panther_main_control so the pump phase change from 0 to 1 is seen by the
        // START state in the same frame.
        this.sound_control();  //spielt die Sound der individuellen Fahrzeug-Status ab 
        this.panther_main_control();

        if (this.florian == Florian_ID.FLORIAN_9)
        {
            // Publishes squared speed divided by 1600; at a 20 m/s cap that is 400 / 1600 = 0.25.
            GameGlobals.florian9_speed = speed/1600f;
        }

        else if (this.florian == Florian_ID.FLORIAN_10)
        {
            GameGlobals.florian10_speed = speed/1600f;
        }

        else
        {
            GameGlobals.florian11_speed = speed/1600f;
        }

        // The steering wheel turns opposite to steer about its local z axis.
        this.lenkrad.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -steer);

        // Cockpit renderers are set on every frame, but the large set of exterior parts is only
        // switched on frames where player_mode_has_changed is true. Only the instance whose
        // florian matches active_vehicle shows the cockpit; every other case shows the exterior.
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE)
        {
            if ((GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09 && this.florian == Florian_ID.FLORIAN_9) | (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10 && this.florian == Florian_ID.FLORIAN_10) | (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11 && this.florian == Florian_ID.FLORIAN_11))
            {
                this.mesh_cockpit.enabled = true;
                this.mesh_cockpit_lenkrad.enabled = true;

                if (GameGlobals.player_mode_has_changed)
                {
                    this.mesh_body_main.enabled = false;
                    this.mesh_radaufhaengung_vorne.SetActiveRecursively(false);
                    this.mesh_radaufhaengung_hinten.SetActiveRecursively(false);
                    this.mesh_kleinteile.SetActiveRecursively(false);
                    this.mesh_reifen_achse1_links.SetActiveRecursively(false);
                    this.mesh_reifen_achse1_rechts.SetActiveRecursively(false);
                    this.mesh_reifen_achse2_links.SetActiveRecursively(false);
                    this.mesh_reifen_achse2_rechts.SetActiveRecursively(false);
                    this.mesh_reifen_achse3_links.SetActiveRecursively(false);
                    this.mesh_reifen_achse3_rechts.SetActiveRecursively(false);
                    this.mesh_reifen_achse4_links.SetActiveRecursively(false);
                    this.mesh_reifen_achse4_rechts.SetActiveRecursively(false);
                    this.mesh_kasten_links_innen.SetActiveRecursively(false);
                    this.mesh_kasten_rechts_innen.SetActiveRecursively(false);
                }
            }

            else
            {
                this.mesh_cockpit.enabled = false;
                this.mesh_cockpit_lenkrad.enabled = false;

                if (GameGlobals.player_mode_has_changed)
                {
                    this.mesh_body_main.enabled = true;
                    this.mesh_radaufhaengung_vorne.SetActiveRecursively(true);
                    this.mesh_radaufhaengung_hinten.SetActiveRecursively(true);
                    this.mesh_kleinteile.SetActiveRecursively(true);
                    this.mesh_reifen_achse1_links.SetActiveRecursively(true);
                    this.mesh_reifen_achse1_rechts.SetActiveRecursively(true);
                    this.mesh_reifen_achse2_links.SetActiveRecursively(true);
                    this.mesh_reifen_achse2_rechts.SetActiveRecursively(true);
                    this.mesh_reifen_achse3_links.SetActiveRecursively(true);
                    this.mesh_reifen_achse3_rechts.SetActiveRecursively(true);
                    this.mesh_reifen_achse4_links.SetActiveRecursively(true);
                    this.mesh_reifen_achse4_rechts.SetActiveRecursively(true);
                    this.mesh_kasten_links_innen.SetActiveRecursively(true);
                    this.mesh_kasten_rechts_innen.SetActiveRecursively(true);
                }
            }
        }

        else
        {
            this.mesh_cockpit.enabled = false;
            this.mesh_cockpit_lenkrad.enabled = false;

            if (GameGlobals.player_mode_has_changed)
            {
                this.mesh_body_main.enabled = true;
                this.mesh_radaufhaengung_vorne.SetActiveRecursively(true);
                this.mesh_radaufhaengung_hinten.SetActiveRecursively(true);
                this.mesh_kleinteile.SetActiveRecursively(true);
                this.mesh_reifen_achse1_links.SetActiveRecursively(true);
                this.mesh_reifen_achse1_rechts.SetActiveRecursively(true);
                this.mesh_reifen_achse2_links.SetActiveRecursively(true);
                this.mesh_reifen_achse2_rechts.SetActiveRecursively(true);
                this.mesh_reifen_achse3_links.SetActiveRecursively(true);
                this.mesh_reifen_achse3_rechts.SetActiveRecursively(true);
                this.mesh_reifen_achse4_links.SetActiveRecursively(true);
                this.mesh_reifen_achse4_rechts.SetActiveRecursively(true);
                this.mesh_kasten_links_innen.SetActiveRecursively(true);
                this.mesh_kasten_rechts_innen.SetActiveRecursively(true);
            }
        }


        // Applies the angle fields from the state machines to the joints on each frame. Each joint
        // turns about a single fixed local axis, and the monitor's horizontal joint keeps a fixed
        // 270, 270 base.
        this.monitor_vertical_axis.transform.localEulerAngles = new Vector3(this.monitor_rot_vertical, 0.0f, 0.0f);
        this.monitor_horizontal_axis.transform.localEulerAngles = new Vector3(270.0f, 270.0f, this.monitor_rot_horizonal);
        this.cobra_arm1_axis.transform.localEulerAngles = new Vector3(0.0f, this.cobra_arm1_angle, 0f);
        this.cobra_arm2_axis.transform.localEulerAngles = new Vector3(0.0f, this.cobra_arm2_angle, 0f);
        this.cobra_duese_gross_horizontal_axis.transform.localEulerAngles = new Vector3(0.0f, 0.0f, this.cobra_duese_gross_rot_horizontal);
        this.cobra_duese_gross_vertical_axis.transform.localEulerAngles = new Vector3(0.0f, this.cobra_duese_gross_rot_vertical, 0.0f);
        this.cobra_duese_klein_horizontal_axis.transform.localEulerAngles = new Vector3(0.0f, 0.0f, this.cobra_duese_klein_rot_horizontal);
        this.cobra_duese_klein_vertical_axis.transform.localEulerAngles = new Vector3(0.0f, this.cobra_duese_klein_rot_vertical, 0.0f);
        this.nadel_object.transform.localEulerAngles = new Vector3(0.0f, this.nadel_angle, 0.0f);

        // Runs after the controls, so the empty and reserve flags set here are first acted on in
        // the next frame.
        kraftstoff_verbrauch();
        wasser_verbrauch();
        nadel_mission();
    }

}
