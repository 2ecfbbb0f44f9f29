/*
 * Drives one tanker fire truck in Unity: Update turns the player's axes into steer, motor and
 * brake values, and FixedUpdate applies them to four wheel colliders and caps the body's speed.
 * The public fahrzeug_enter, fahrzeug_exit and reset calls switch between the cockpit view and the
 * exterior meshes, and start or stop the engine and indicator audio. The florian selector picks
 * which of four sets of static GameGlobals fuel, water and speed fields this instance reads and
 * writes. Each frame Update also runs the engine sound state machine, the key handling for lights
 * and refuelling, and fuel and water consumption, and writes shared reserve and empty flags back
 * to GameGlobals. The speed thresholds all compare against the squared velocity magnitude held in
 * speed.
 */
using UnityEngine;

/// <summary>
/// Awake needs these objects to exist: a body_main child holding exit_position, sound_motor with at
/// least three AudioSources, sound_blinker, the mesh parts and the cockpit steering wheel path,
/// plus scene objects named First_Person_Controller and Main, the four pump positions and the water
/// station position. Each of these lookups is dereferenced directly.
/// </summary>
public class Fahrzeug_TLF: MonoBehaviour {
    // --- TYPES AND CONSTANTS ---

    public enum Florian_ID { FLORIAN_3, FLORIAN_4, FLORIAN_5, FLORIAN_6 }

    /// <summary>
    /// Compared against squared speed, so a change of direction is accepted only below about 0.32
    /// units per second (the square root of 0.1). The same value is the minimum squared speed for
    /// the brake lights.
    /// </summary>
    const float DIRECTION_CHANGE_THRESHOLD = 0.1f;

    /// <summary>
    /// Values for soundmode_motor, with -1 meaning the engine is silent. MOTOR_RUN also serves as
    /// the index of the motorsound source whose pitch follows speed.
    /// </summary>
    const int MOTOR_START = 0; // state constants
    const int MOTOR_RUN = 1;
    const int MOTOR_STOP = 2;

    // --- INSPECTOR FIELDS ---

    public Florian_ID florian = Florian_ID.FLORIAN_3;

    /// <summary>
    /// Gates all axis input and every key in tlf_main_control. fahrzeug_enter sets it, and
    /// fahrzeug_exit and reset clear it.
    /// </summary>
    public bool inputEnabled = false;

    /// <summary>
    /// Velocity cap in units per second. Because speed is squared, comparisons use
    /// maxSpeed*maxSpeed; the default 20 gives 400.
    /// </summary>
    public float maxSpeed = 20f;

    /// <summary>
    /// Steering range in degrees. Update lerps from maxSteerAngle at standstill down to
    /// minSteerAngle at the speed cap.
    /// </summary>
    public float minSteerAngle = 10f;
    public float maxSteerAngle = 30f;

    /// <summary>
    /// Motor torque scales with the vertical axis, while brake torque is either zero or the whole
    /// maxBrakeTorque, with nothing in between.
    /// </summary>
    public float maxMotorTorque = 30f;
    public float maxBrakeTorque = 90f;

    /// <summary>
    /// Its local position is copied onto the rigidbody every physics step, so moving this child
    /// moves the body's centre of mass.
    /// </summary>
    public Transform centerOfMass;

    /// <summary>
    /// Visible wheels. The achse1 pair is steered and rolled through a rebuilt rotation; the achse2
    /// pair only spins.
    /// </summary>
    public Transform achse1_reifen_links;
    public Transform achse1_reifen_rechts;
    public Transform achse2_reifen_links;
    public Transform achse2_reifen_rechts;

    /// <summary>
    /// All four colliders receive the same motor and brake torque, and only the achse1 pair
    /// receives steerAngle.
    /// </summary>
    public WheelCollider achse1_wheel_collider_links;
    public WheelCollider achse1_wheel_collider_rechts;
    public WheelCollider achse2_wheel_collider_links;
    public WheelCollider achse2_wheel_collider_rechts;
    
    // --- PRIVATE FIELDS ---

    GameObject zapfsaeule_01;   // angabe der positionen der zapfsaeulen an der tankstelle
    /// <summary>
    /// tlf_main_control reads the pump positions and the water station position every frame, but
    /// only their x and z, for distance checks against a 5-unit radius.
    /// </summary>
    GameObject zapfsaeule_02;
    GameObject zapfsaeule_03;
    GameObject zapfsaeule_04;
    GameObject wasserfuellstation; // angabe der position der wasserfuellstation an der feuerwache

    /// <summary>
    /// Display object on the scene's Main object; this vehicle raises and clears its fuel and water
    /// refill prompt flags.
    /// </summary>
    private MessageDisplay message_display;

    // --- vehicle behaviour ---

    float speed = 0f;
    /// <summary>
    /// speed above holds the squared velocity magnitude written in FixedUpdate. steer is the front
    /// wheel angle in degrees, written in Update and applied in FixedUpdate and to the steering
    /// wheel mesh.
    /// </summary>
    float steer = 0f;

    /// <summary>
    /// Flips only while the opposite axis direction is held and squared speed is below
    /// DIRECTION_CHANGE_THRESHOLD. Until then, that input brakes.
    /// </summary>
    bool backwards = false; // is direction of the vehicle forwards or backwards?

    /// <summary>
    /// Update computes these and FixedUpdate pushes them to the colliders, so they carry the input
    /// from the frame loop into the physics step.
    /// </summary>
    float motorTorque = 0f;
    float brakeTorque = 0f;

    // wheel rotation
    float achse1_reifen_links_angle = 0f;
    /// <summary>
    /// Accumulated roll of each front wheel in degrees. It is kept here because the front wheel
    /// rotation is rebuilt from scratch each frame together with the steer angle, not rotated step
    /// by step.
    /// </summary>
    float achse1_reifen_rechts_angle = 0f;

    // fahrzeug exit
    GameObject vehicle_exit_object;
    /// <summary>
    /// fahrzeug_exit asks this script for a position and rotation at which to place the player.
    /// </summary>
    VehicleExit vehicle_exit_script;

    // reference to player controler
    GameObject first_person_controller;

    // reference to vehicle lighting
    Fahrzeug_Beleuchtung_TLF fahrzeug_beleuchtungsscript;

    // audio sources for car sounds
    GameObject audio_source_motor;
    GameObject audio_source_blinker;

    // sound control
    AudioSource[] motorsound;
    /// <summary>
    /// The motorsound indices are fixed by when they play. Index 0 plays on entering, index 1
    /// starts a quarter second later and has its pitch driven by speed, and index 2 plays on exit
    /// or when the tank is empty at standstill.
    /// </summary>
    AudioSource blinker_sound;

	/// <summary>
	/// Played as a one-shot at the vehicle position on every indicator or hazard key press,
	/// separate from the blinker_sound source.
	/// </summary>
	public AudioClip blinker_clip; // make sure this is assigned in the editor

    /// <summary>
    /// Holds -1 when the engine is off, otherwise MOTOR_START or MOTOR_RUN. sound_counter_motor
    /// times the start phase.
    /// </summary>
    int soundmode_motor;
    float sound_counter_motor;

    // mesh components of vehicle
    MeshRenderer mesh_body_main;
    /// <summary>
    /// The exterior parts are hidden while the player sits inside. fahrzeug_enter, fahrzeug_exit,
    /// reset and Update always switch them together as one group.
    /// </summary>
    GameObject mesh_radaufhaengung;
    GameObject mesh_kleinteile1;
    GameObject mesh_kleinteile2;
    GameObject mesh_reifen_vorne_links;
    GameObject mesh_reifen_vorne_rechts;
    GameObject mesh_reifen_hinten_links;
    GameObject mesh_reifen_hinten_rechts;

    /// <summary>
    /// These interior renderers are shown only while the player is inside this particular vehicle.
    /// </summary>
    MeshRenderer mesh_cockpit;
    MeshRenderer mesh_cockpit_lenkrad;

    /// <summary>
    /// Same object whose renderer is mesh_cockpit_lenkrad; Update turns it about its local z axis.
    /// </summary>
    GameObject lenkrad;

    // -----------------------------------------------------------------------

    void Awake () {
        // GameObjects and Gameobjects Components
        vehicle_exit_object = transform.Find("body_main/exit_position").gameObject;
        // transform.Find and GameObject.Find return null for a path that does not exist, and the
        // member access that follows then throws during Awake. Every path here has to match the
        // hierarchy.
        vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();
        // Found by its global name; fahrzeug_exit moves this object to place the player.
        first_person_controller = GameObject.Find("First_Person_Controller");
        // First Fahrzeug_Beleuchtung_TLF on this object or its children. The light flags are read
        // and written on it.
        fahrzeug_beleuchtungsscript = gameObject.GetComponentInChildren<Fahrzeug_Beleuchtung_TLF>();

	    message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();

        // sounds
        audio_source_motor = transform.Find("body_main/sound_motor").gameObject;
        audio_source_blinker = transform.Find("body_main/sound_blinker").gameObject;
        // GetComponents returns all AudioSources on sound_motor in component order, and that order
        // fixes what indices 0 to 2 mean.
        motorsound = audio_source_motor.GetComponents<AudioSource>();
        blinker_sound = audio_source_blinker.GetComponent<AudioSource>();
        // These volumes are set once here from Settings.Instance.SfxVolume. The one-shot indicator
        // clicks in tlf_main_control read the setting again at each press.
        motorsound[1].volume= Settings.Instance.SfxVolume;
        motorsound[0].volume= Settings.Instance.SfxVolume;
        motorsound[2].volume= Settings.Instance.SfxVolume;
        blinker_sound.volume= Settings.Instance.SfxVolume;

        // mesh components
       
        mesh_body_main = transform.Find("body_main").gameObject.GetComponent<MeshRenderer>();
        mesh_radaufhaengung = transform.Find("body_main/radaufhaengung").gameObject;
        mesh_kleinteile1 = transform.Find("body_main/kleinteile1").gameObject;
        mesh_kleinteile2 = transform.Find("body_main/kleinteile2").gameObject;
        mesh_reifen_vorne_links = transform.Find("body_main/reifen_vorne_links").gameObject;
        mesh_reifen_vorne_rechts = transform.Find("body_main/reifen_vorne_rechts").gameObject;
        mesh_reifen_hinten_links = transform.Find("body_main/reifen_hinten_links").gameObject;
        mesh_reifen_hinten_rechts = transform.Find("body_main/reifen_hinten_rechts").gameObject;
        mesh_cockpit = transform.Find("body_main/cockpit").gameObject.GetComponent<MeshRenderer>();
        mesh_cockpit_lenkrad = transform.Find("body_main/cockpit/lenkrad_rotation_axis/lenkrad").gameObject.GetComponent<MeshRenderer>();
        // Looked up by the same path as mesh_cockpit_lenkrad, but kept as a GameObject so its
        // transform can be turned.
        lenkrad = transform.Find("body_main/cockpit/lenkrad_rotation_axis/lenkrad").gameObject;

        // Starts in the exterior view: cockpit hidden and body parts shown, the same state that
        // reset and fahrzeug_exit restore.
        mesh_cockpit.enabled = false;
        mesh_cockpit_lenkrad.enabled = false;

        mesh_body_main.enabled = true;
        // SetActiveRecursively sets the active state on the object and on all of its children.
        mesh_radaufhaengung.SetActiveRecursively(true);
        mesh_kleinteile1.SetActiveRecursively(true);
        mesh_kleinteile2.SetActiveRecursively(true);
        mesh_reifen_vorne_links.SetActiveRecursively(true);
        mesh_reifen_vorne_rechts.SetActiveRecursively(true);
        mesh_reifen_hinten_links.SetActiveRecursively(true);
        mesh_reifen_hinten_rechts.SetActiveRecursively(true);

        // Slash paths make GameObject.Find walk down from a root object, here one named Gebaeude.
        zapfsaeule_01 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos1"); // objekte der tankstelle werden geholt
        zapfsaeule_02 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos2");
        zapfsaeule_03 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos3");
        zapfsaeule_04 = GameObject.Find("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos4");
        // The water station position sits under a root named Feuerwache.
        wasserfuellstation = GameObject.Find("Feuerwache/wasserfuellstation_main/wasserfuellstation_position");
    }
    
    void Start () {
        // -1 matches neither branch in sound_control, so no engine sound runs until fahrzeug_enter
        // sets MOTOR_START.
        soundmode_motor = -1;
        sound_counter_motor = 0f;
    }
    
    // --- Public API ---

    public void reset()
    {
        // Returns the vehicle to its parked state without moving it. Input goes off, sources 1 and
        // 2 and the indicator ticking stop without playing the shutdown sound, the exterior view
        // comes back, the fuel prompt clears and the driving values are zeroed.
        inputEnabled = false;

        motorsound[1].Stop();
        motorsound[2].Stop();
        blinker_sound.Stop();
        soundmode_motor = -1;

        mesh_cockpit.enabled = false;
        mesh_cockpit_lenkrad.enabled = false;

        mesh_body_main.enabled = true;
        mesh_radaufhaengung.SetActiveRecursively(true);
        mesh_kleinteile1.SetActiveRecursively(true);
        mesh_kleinteile2.SetActiveRecursively(true);
        mesh_reifen_vorne_links.SetActiveRecursively(true);
        mesh_reifen_vorne_rechts.SetActiveRecursively(true);
        mesh_reifen_hinten_links.SetActiveRecursively(true);
        mesh_reifen_hinten_rechts.SetActiveRecursively(true);

        message_display.draw_message_fuel_fill_up = false;

        // speed is overwritten from the rigidbody at the next FixedUpdate. The velocity itself is
        // left alone here, and the zero torques reach the colliders only in that next step.
        speed = 0f;
        steer = 0f;
        backwards = false;

        motorTorque = 0f;
        brakeTorque = 0f;
    }

    /// <summary>
    /// Drops a visible wheel onto the ground contact its collider reports. The gap is the distance
    /// from the wheel centre to the contact point along the vehicle's up axis, minus the radius,
    /// and it is subtracted from the local y. For example, a centre 0.6 above the contact with
    /// radius 0.5 lowers the wheel by 0.1. Without a ground hit the wheel keeps its last position.
    /// </summary>
    void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider)
    {
        WheelHit wheelColliderHit;

        Vector3 wheelPosition = wheelTransform.localPosition;
        if (wheelCollider.GetGroundHit(out wheelColliderHit))
        {
            wheelPosition.y -= Vector3.Dot(wheelTransform.position - wheelColliderHit.point, transform.up) - wheelCollider.radius;
            wheelTransform.localPosition = wheelPosition;
        }
    }

    /// <summary>
    /// Switches to driving. It enables input, plays the start sound, puts the sound state machine
    /// into its start phase with a zero timer, and hides the exterior in favour of the cockpit. If
    /// any indicator or the hazard lights were left on, it resumes their ticking.
    /// </summary>
    public void fahrzeug_enter()
    {
        inputEnabled = true;
        
        // sound_control starts motorsound[1] once the counter reaches 1.
        motorsound[0].Play();
        soundmode_motor = MOTOR_START;
        sound_counter_motor = 0f;

        mesh_cockpit.enabled = true;
        mesh_cockpit_lenkrad.enabled = true;

        mesh_body_main.enabled = false;
        mesh_radaufhaengung.SetActiveRecursively(false);
        mesh_kleinteile1.SetActiveRecursively(false);
        mesh_kleinteile2.SetActiveRecursively(false);
        mesh_reifen_vorne_links.SetActiveRecursively(false);
        mesh_reifen_vorne_rechts.SetActiveRecursively(false);
        mesh_reifen_hinten_links.SetActiveRecursively(false);
        mesh_reifen_hinten_rechts.SetActiveRecursively(false);

        if (fahrzeug_beleuchtungsscript.blinker_links_onoff == true ||
            fahrzeug_beleuchtungsscript.blinker_rechts_onoff == true ||
            fahrzeug_beleuchtungsscript.warnblinklicht_onoff == true)
        {
            blinker_sound.Play();
        }
    }

    /// <summary>
    /// Returns true only when the player has been placed outside. It refuses while squared speed is
    /// 5 or more (about 2.24 units per second), or when CheckExit fails. On success it stops input,
    /// moves the player controller, plays the shutdown sound, stops the ticking and restores the
    /// exterior view.
    /// </summary>
    public bool fahrzeug_exit()
    { 
        if (speed >= 5.0f)
            return false;
        
        // Placeholders passed by ref; they are used only when CheckExit returns true.
        Vector3 player_position = Vector3.zero;
        Quaternion player_rotation = Quaternion.identity;

        if (vehicle_exit_script.CheckExit(ref player_position, ref player_rotation))
        {
            inputEnabled = false;

            first_person_controller.transform.position = player_position;
            first_person_controller.transform.rotation = player_rotation;
            motorsound[1].Stop();
            motorsound[2].Play();
            blinker_sound.Stop();
            // -1 stops sound_control from starting or re-pitching the running sound after exit.
            soundmode_motor = -1;

            mesh_cockpit.enabled = false;
            mesh_cockpit_lenkrad.enabled = false;

            mesh_body_main.enabled = true;
            mesh_radaufhaengung.SetActiveRecursively(true);
            mesh_kleinteile1.SetActiveRecursively(true);
            mesh_kleinteile2.SetActiveRecursively(true);
            mesh_reifen_vorne_links.SetActiveRecursively(true);
            mesh_reifen_vorne_rechts.SetActiveRecursively(true);
            mesh_reifen_hinten_links.SetActiveRecursively(true);
            mesh_reifen_hinten_rechts.SetActiveRecursively(true);

            message_display.draw_message_fuel_fill_up = false;
            return true;
        }
        else
        {
            return false;
        }

    }

    // --- PRIVATE functions ---

    void sound_control () {
        // The start phase lasts a quarter second: the counter grows by four times the frame time,
        // so it reaches 1 after 0.25 s. Then the running sound starts and the state moves to
        // MOTOR_RUN.
        if (soundmode_motor == MOTOR_START)
        {
            sound_counter_motor += Time.deltaTime*4;
            if (sound_counter_motor >= 1f)
            {
                motorsound[1].Play();
                sound_counter_motor = 0f;
                soundmode_motor = MOTOR_RUN;
            }
        }

        // This is a separate if rather than an else, so the pitch is already set in the same frame
        // the run state begins.
        if (soundmode_motor == MOTOR_RUN)
        {
            // Pitch rises linearly with squared speed, from 0.7 at rest to 1.05 at the cap. With
            // maxSpeed 20 and speed 100 it is 0.7 + 0.25*0.35 = 0.7875.
            motorsound[MOTOR_RUN].pitch = 0.7f + ((speed / (maxSpeed*maxSpeed))*0.35f);
        }
    }

	// handle physics in FixedUpdate()
    void FixedUpdate() {
		// sqrMagnitude keeps speed in squared units, which is why the thresholds and the steering
		// and pitch formulas all compare against maxSpeed squared.
		speed = rigidbody.velocity.sqrMagnitude;

        // Reapplied every physics step, so the centerOfMass child always decides the balance
        // point.
        rigidbody.centerOfMass = centerOfMass.localPosition;

        // All four wheels drive and brake with equal torque.
        achse1_wheel_collider_links.motorTorque = motorTorque;
	    achse1_wheel_collider_rechts.motorTorque = motorTorque;
	    achse2_wheel_collider_links.motorTorque = motorTorque;
	    achse2_wheel_collider_rechts.motorTorque = motorTorque;

	    achse1_wheel_collider_links.brakeTorque = brakeTorque;
	    achse1_wheel_collider_rechts.brakeTorque = brakeTorque;
	    achse2_wheel_collider_links.brakeTorque = brakeTorque;
	    achse2_wheel_collider_rechts.brakeTorque = brakeTorque;

        // Only the achse1 pair steers.
        achse1_wheel_collider_links.steerAngle = steer;
	    achse1_wheel_collider_rechts.steerAngle = steer;
	
		// When squared speed exceeds the squared cap, the velocity keeps its direction and its
		// length is set to maxSpeed; 22 units per second becomes 20.
		if(speed > maxSpeed*maxSpeed)
            rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
	}

    /// <summary>
    /// Drains this vehicle's fuel in GameGlobals every frame and publishes the shared empty and
    /// reserve flags. While moving it burns Time.deltaTime*speed divided by a per-vehicle figure,
    /// on top of an idle burn of 0.01 per second. For example, FLORIAN_3 at speed 400 loses 0.04 +
    /// 0.01 = 0.05 per second. Parked instances still lose the idle amount.
    /// </summary>
    void kraftstoff_verbrauch()
    {
        // A squared speed above 0.0005, about 0.022 units per second, counts as moving.
        if (speed > 0.0005f)
        { 

            if ( florian == Florian_ID.FLORIAN_3)
            {
                GameGlobals.florian3_tankstand -= (Time.deltaTime * (speed/10000f));
            }
           

            if (florian == Florian_ID.FLORIAN_4)
            {
                GameGlobals.florian4_tankstand -= (Time.deltaTime * (speed/11000f));
            }
            
           
            if (florian == Florian_ID.FLORIAN_5)
            {
                GameGlobals.florian5_tankstand -= (Time.deltaTime * (speed/10500f));
            }
            
          
            if (florian == Florian_ID.FLORIAN_6)
            {
                GameGlobals.florian6_tankstand -= (Time.deltaTime * (speed/9500f));
            }
            
        }
        
        // The idle burn applies whether or not the vehicle moves.
        if ( florian == Florian_ID.FLORIAN_3)
        {
            GameGlobals.florian3_tankstand -= (Time.deltaTime * 0.01f);
        }
        
       
        if (florian == Florian_ID.FLORIAN_4)
        {
            GameGlobals.florian4_tankstand -= (Time.deltaTime * 0.01f);
        }
       
        
        if (florian == Florian_ID.FLORIAN_5)
        {
            GameGlobals.florian5_tankstand -= (Time.deltaTime * 0.01f);
        }
       
        
        if (florian == Florian_ID.FLORIAN_6)
        {
            GameGlobals.florian6_tankstand -= (Time.deltaTime * 0.01f);
        }
       
        // Empty is detected only once the level has gone below zero, and it is then clamped back
        // to 0. The idle burn pushes it below zero again every frame, so an empty tank keeps
        // reporting empty. Reserve means below a tenth of the maximum for FLORIAN_3 and below an
        // eighth for the others.
        bool kraftstoff_leer = false;
        bool kraftstoff_reserve = false;
		
        if (florian == Florian_ID.FLORIAN_3)
        {

            if (GameGlobals.florian3_tankstand < 0f)
            {
                GameGlobals.florian3_tankstand = 0f;
                kraftstoff_leer = true; // vehicle out of fuel
            }
            else if (GameGlobals.florian3_tankstand < GameGlobals.florian3_tankstand_max / 10f)
            {
                kraftstoff_reserve = true; // vehicle fuel powered in reserve
            }
        }
        
        if (florian == Florian_ID.FLORIAN_4)
        {

            if (GameGlobals.florian4_tankstand < 0f)
            {
                GameGlobals.florian4_tankstand = 0f;
                kraftstoff_leer = true; // vehicle out of fuel
            }
            else if (GameGlobals.florian4_tankstand < GameGlobals.florian4_tankstand_max / 8f)
            {
                kraftstoff_reserve = true; // vehicle fuel powered in reserve
            }
        }
        
        if (florian == Florian_ID.FLORIAN_5)
        {

            if (GameGlobals.florian5_tankstand < 0f)
            {
                GameGlobals.florian5_tankstand = 0f;
                kraftstoff_leer = true; // vehicle out of fuel
            }
            else if (GameGlobals.florian5_tankstand < GameGlobals.florian5_tankstand_max / 8f)
            {
                kraftstoff_reserve = true; // vehicle fuel powered in reserve
            }
        }
       
        if (florian == Florian_ID.FLORIAN_6)
        {

            if (GameGlobals.florian6_tankstand < 0f)
            {
                GameGlobals.florian6_tankstand = 0f;
                kraftstoff_leer = true; // vehicle out of fuel
            }
            else if (GameGlobals.florian6_tankstand < GameGlobals.florian6_tankstand_max / 8f)
            {
                kraftstoff_reserve = true; // vehicle fuel powered in reserve
            }
        }
       

		// These flags are static and every instance writes them each frame, so the value read
		// elsewhere is whichever instance ran last.
		if(kraftstoff_leer){
			GameGlobals.kraftstofftank_leer = true;
            GameGlobals.kraftstofftank_reserve = false;
        }
        else if(kraftstoff_reserve){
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
    /// While the shared hose flag is set, this drains water at 40 per second. The level is clamped
    /// at zero with empty set, or reserve is set below an eighth of the maximum; a level of 800
    /// lasts 20 seconds of hose use.
    /// </summary>
    void wasser_verbrauch()
    {
        bool wasser_reserve = false;
        bool wasser_leer = false;

        // With the hose off, neither local flag is set, so the final else clears both global water
        // flags even when the tank is empty.
        if (GameGlobals.wasserschlauch_active == true)  // wasser fliesst wenn wasserschlauch aktiv
        {
            
            if (florian == Florian_ID.FLORIAN_3)
            {
                GameGlobals.florian3_wasserfuellstand -= (Time.deltaTime * 40f);

                if (GameGlobals.florian3_wasserfuellstand < 0f)
                {
                    GameGlobals.florian3_wasserfuellstand = 0f;
                    wasser_leer = true;                                    // wassertank ist leer
                }
                else if(GameGlobals.florian3_wasserfuellstand < (GameGlobals.florian3_wasserfuellstand_max/8f))
                {
                    wasser_reserve = true;                                // wassertank ist in der reserve
                }
            }
            
            if (florian == Florian_ID.FLORIAN_4)
            {
                GameGlobals.florian4_wasserfuellstand -= (Time.deltaTime * 40f);

                if (GameGlobals.florian4_wasserfuellstand < 0f)
                {
                    GameGlobals.florian4_wasserfuellstand = 0f;
                    wasser_leer = true;                                    // wassertank ist leer
                }
                else if(GameGlobals.florian4_wasserfuellstand < (GameGlobals.florian4_wasserfuellstand_max/8f))
                {
                    wasser_reserve = true;                                // wassertank ist in der reserve
                }
            }
            
            if (florian == Florian_ID.FLORIAN_5)
            {
                GameGlobals.florian5_wasserfuellstand -= (Time.deltaTime * 40f);

                if (GameGlobals.florian5_wasserfuellstand < 0f)
                {
                    GameGlobals.florian5_wasserfuellstand = 0f;
                    wasser_leer = true;                                    // wassertank ist leer
                }
                else if(GameGlobals.florian5_wasserfuellstand < (GameGlobals.florian5_wasserfuellstand_max/8f))
                {
                    wasser_reserve = true;                                // wassertank ist in der reserve
                }
            }
            
            if (florian == Florian_ID.FLORIAN_6)
            {
                GameGlobals.florian6_wasserfuellstand -= (Time.deltaTime * 40f);

                if (GameGlobals.florian6_wasserfuellstand < 0f)
                {
                    GameGlobals.florian6_wasserfuellstand = 0f;
                    wasser_leer = true;                                    // wassertank ist leer
                }
                else if(GameGlobals.florian6_wasserfuellstand < (GameGlobals.florian6_wasserfuellstand_max/8f))
                {
                    wasser_reserve = true;                                // wassertank ist in der reserve
                }
            }
            
        }

        if (wasser_leer == true)            // wassertank
        {
            GameGlobals.wassertank_leer = true;
            GameGlobals.wassertank_reserve = false;
        }
        else if (wasser_reserve == true)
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
    /// Handles the driver's keys each frame, only while inputEnabled is set. It flips light,
    /// indicator, hazard, beacon, roof light and siren flags on the lighting script. It then shows
    /// and services the fuel prompt near any of the four pumps and the water prompt near the
    /// station, filling while F is held.
    /// </summary>
    void tlf_main_control()
    {
        // skip function when vehicle is not active
        if (!inputEnabled)
            return;  

        // input: vehicle lighting and flashing beacon and tankstand
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Q flips scheinwerfer_onoff on the lighting script.
            fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff;
        }

        // Single indicators can be switched only while the hazard lights are off. Y and C exclude
        // each other: toggling one clears the other, and the ticking follows the side just
        // toggled.
        if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false)
        {
            if (Input.GetKeyDown(KeyCode.Y) && fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false)
            {
                // The click plays on every Y press, whether the indicator turns on or off.
                AudioSource.PlayClipAtPoint(blinker_clip, gameObject.transform.position,Settings.Instance.SfxVolume);
			
                fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
                fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
                if (fahrzeug_beleuchtungsscript.blinker_links_onoff == true)
                {
                    blinker_sound.Play();
                }
                else
                {
                    blinker_sound.Stop();
                }

            }
            if (Input.GetKeyDown(KeyCode.C) && fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false)
            {
                AudioSource.PlayClipAtPoint(blinker_clip, gameObject.transform.position,Settings.Instance.SfxVolume);
                fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
                fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
                if (fahrzeug_beleuchtungsscript.blinker_rechts_onoff == true)
                {
                    blinker_sound.Play();
                }
                else
                {
                    blinker_sound.Stop();
                }
            }
        }
        
        // X works at any time. Turning hazards on clears both single indicators, and turning them
        // off stops the ticking without bringing back an earlier indicator.
        if (Input.GetKeyDown(KeyCode.X) )
        {
            fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
            AudioSource.PlayClipAtPoint(blinker_clip, gameObject.transform.position,Settings.Instance.SfxVolume);
            if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff == true)
            {
                fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
                fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
                blinker_sound.Play();
            }
            else
            {
                blinker_sound.Stop();
            }
        }
        // V, N and B each flip one flag on the lighting script on the frame the key goes down.
        if (Input.GetKeyDown(KeyCode.V))
        {
            fahrzeug_beleuchtungsscript.blaulicht_onoff = !fahrzeug_beleuchtungsscript.blaulicht_onoff;
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            fahrzeug_beleuchtungsscript.scheinwerfer_dach_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_dach_onoff;
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            fahrzeug_beleuchtungsscript.martinshorn_onoff = !fahrzeug_beleuchtungsscript.martinshorn_onoff;
        }

        // berechung der distanz zur tankstelle

        float distance_to_fuelpoint_01;
        // Distance on the ground plane only, so height differences at the pump do not count.
        // Offsets of 3 and 4 give 5, which falls just outside the strict 5-unit radius.
        distance_to_fuelpoint_01 = Mathf.Sqrt((transform.position.x - zapfsaeule_01.transform.position.x)*(transform.position.x - zapfsaeule_01.transform.position.x)+(transform.position.z-zapfsaeule_01.transform.position.z)*(transform.position.z-zapfsaeule_01.transform.position.z));

        float distance_to_fuelpoint_02;
        distance_to_fuelpoint_02 = Mathf.Sqrt((transform.position.x - zapfsaeule_02.transform.position.x) * (transform.position.x - zapfsaeule_02.transform.position.x) + (transform.position.z - zapfsaeule_02.transform.position.z) * (transform.position.z - zapfsaeule_02.transform.position.z));

        float distance_to_fuelpoint_03;
        distance_to_fuelpoint_03 = Mathf.Sqrt((transform.position.x - zapfsaeule_03.transform.position.x) * (transform.position.x - zapfsaeule_03.transform.position.x) + (transform.position.z - zapfsaeule_03.transform.position.z) * (transform.position.z - zapfsaeule_03.transform.position.z));

        float distance_to_fuelpoint_04;
        distance_to_fuelpoint_04 = Mathf.Sqrt((transform.position.x - zapfsaeule_04.transform.position.x) * (transform.position.x - zapfsaeule_04.transform.position.x) + (transform.position.z - zapfsaeule_04.transform.position.z) * (transform.position.z - zapfsaeule_04.transform.position.z));

        // Refuelling is offered only while this vehicle's level is strictly below its maximum, so
        // the prompt drops out once the tank is full.
        bool allow_refuel = false;

        if (florian == Florian_ID.FLORIAN_3)
        {
            if (GameGlobals.florian3_tankstand < GameGlobals.florian3_tankstand_max)
            {
                allow_refuel = true;
            }
        }

        if (florian == Florian_ID.FLORIAN_4)
        {
            if (GameGlobals.florian4_tankstand < GameGlobals.florian4_tankstand_max)
            {
                allow_refuel = true;
            }
        }

        if (florian == Florian_ID.FLORIAN_5)
        {
            if (GameGlobals.florian5_tankstand < GameGlobals.florian5_tankstand_max)
            {
                allow_refuel = true;
            }
        }

        if (florian == Florian_ID.FLORIAN_6)
        {
            if (GameGlobals.florian6_tankstand < GameGlobals.florian6_tankstand_max)
            {
                allow_refuel = true;
            }
        }


        // Any pump within 5 units qualifies. Otherwise the else clears the prompt, so the prompt
        // always reflects the current frame.
        if ((distance_to_fuelpoint_01 < 5f || distance_to_fuelpoint_02 < 5f || distance_to_fuelpoint_03 < 5f || distance_to_fuelpoint_04 < 5f) && allow_refuel != false)
        {
            message_display.draw_message_fuel_fill_up = true;

            // GetKey fires every frame the key is held. Fuel rises by 4 per second of holding F
            // and is clamped at the maximum, so filling 10 units takes 2.5 seconds.
            if (Input.GetKey(KeyCode.F) == true)
            {
                if ( florian == Florian_ID.FLORIAN_3)
                {
                    GameGlobals.florian3_tankstand += (Time.deltaTime * 4);
                    if (GameGlobals.florian3_tankstand >= GameGlobals.florian3_tankstand_max)
                    {
                        GameGlobals.florian3_tankstand = GameGlobals.florian3_tankstand_max;
                    }
                }
               
                if (florian == Florian_ID.FLORIAN_4)
                {
                    GameGlobals.florian4_tankstand += (Time.deltaTime * 4);
                    if (GameGlobals.florian4_tankstand >= GameGlobals.florian4_tankstand_max)
                    {
                        GameGlobals.florian4_tankstand = GameGlobals.florian4_tankstand_max;
                    }
                }
               
                if (florian == Florian_ID.FLORIAN_5)
                {
                    GameGlobals.florian5_tankstand += (Time.deltaTime * 4);
                    if (GameGlobals.florian5_tankstand >= GameGlobals.florian5_tankstand_max)
                    {
                        GameGlobals.florian5_tankstand = GameGlobals.florian5_tankstand_max;
                    }
                }
               
                if ( florian == Florian_ID.FLORIAN_6)
                {
                    GameGlobals.florian6_tankstand += (Time.deltaTime * 4);
                    if (GameGlobals.florian6_tankstand >= GameGlobals.florian6_tankstand_max)
                    {
                        GameGlobals.florian6_tankstand = GameGlobals.florian6_tankstand_max;
                    }
                }
               
            }

        }
        else
        {
            message_display.draw_message_fuel_fill_up = false;
        }

        // wassertank auf der feuerwache auffuellen -- wasserfuellstation

        float distance_to_wasserstation;
        // Same ground-plane distance as for the pumps, with the same 5-unit radius.
        distance_to_wasserstation = Mathf.Sqrt((transform.position.x - wasserfuellstation.transform.position.x) * (transform.position.x - wasserfuellstation.transform.position.x) + (transform.position.z - wasserfuellstation.transform.position.z) * (transform.position.z - wasserfuellstation.transform.position.z));

        bool allow_water_refill = false;

        if (florian == Florian_ID.FLORIAN_3)
        {
            if (GameGlobals.florian3_wasserfuellstand < GameGlobals.florian3_wasserfuellstand_max)
            {
                allow_water_refill = true;
            }
        }

        if (florian == Florian_ID.FLORIAN_4)
        {
            if (GameGlobals.florian4_wasserfuellstand < GameGlobals.florian4_wasserfuellstand_max)
            {
                allow_water_refill = true;
            }
        }

        if (florian == Florian_ID.FLORIAN_5)
        {
            if (GameGlobals.florian5_wasserfuellstand < GameGlobals.florian5_wasserfuellstand_max)
            {
                allow_water_refill = true;
            }
        }

        if (florian == Florian_ID.FLORIAN_6)
        {
            if (GameGlobals.florian6_wasserfuellstand < GameGlobals.florian6_wasserfuellstand_max)
            {
                allow_water_refill = true;
            }
        }

        // The same F key drives both refills, so both would run in one frame if both prompts
        // applied.
        if (distance_to_wasserstation < 5f && allow_water_refill != false)
        {
            message_display.draw_message_water_fill_up = true;

            if (Input.GetKey(KeyCode.F) == true)
            {
                if (florian == Florian_ID.FLORIAN_3)
                {
                    // Water fills at 200 per second, five times the hose drain rate of 40.
                    GameGlobals.florian3_wasserfuellstand += (Time.deltaTime * 200);
                    if (GameGlobals.florian3_wasserfuellstand >= GameGlobals.florian3_wasserfuellstand_max)
                    {
                        GameGlobals.florian3_wasserfuellstand = GameGlobals.florian3_wasserfuellstand_max;
                    }
                }

                if (florian == Florian_ID.FLORIAN_4)
                {
                    GameGlobals.florian4_wasserfuellstand += (Time.deltaTime * 200);
                    if (GameGlobals.florian4_wasserfuellstand >= GameGlobals.florian4_wasserfuellstand_max)
                    {
                        GameGlobals.florian4_wasserfuellstand = GameGlobals.florian4_wasserfuellstand_max;
                    }
                }

                if (florian == Florian_ID.FLORIAN_5)
                {
                    GameGlobals.florian5_wasserfuellstand += (Time.deltaTime * 200);
                    if (GameGlobals.florian5_wasserfuellstand >= GameGlobals.florian5_wasserfuellstand_max)
                    {
                        GameGlobals.florian5_wasserfuellstand = GameGlobals.florian5_wasserfuellstand_max;
                    }
                }

                if (florian == Florian_ID.FLORIAN_6)
                {
                    GameGlobals.florian6_wasserfuellstand += (Time.deltaTime * 200);
                    if (GameGlobals.florian6_wasserfuellstand >= GameGlobals.florian6_wasserfuellstand_max)
                    {
                        GameGlobals.florian6_wasserfuellstand = GameGlobals.florian6_wasserfuellstand_max;
                    }
                }

            }
        }
        else
        {
            message_display.draw_message_water_fill_up = false;
        }
	}

    /// <summary>
    /// Any collision with an object on layer 8 sets the destroyed flag in GameGlobals, whether or
    /// not this instance is the one being driven. This method only ever sets the flag.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == 8)
        {
            GameGlobals.spielerfahrzeug_zerstoert = true;
        }
    }

    // Input here is used for the wheel colliders, but at the end of the update function,
    // functions are called to control vehicle sound, inputs and lighting.

	void Update () {
        // Both inputs stay 0 unless the player is driving with fuel left. A zero forward input
        // leads below to full brake torque and no motor torque.
        float steerInput = 0.0f; // input for inputEnabled == false
        float forwardInput = 0.0f;

        // Written by every instance each frame, before any input is read, whether or not it is the
        // driven vehicle.
        GameGlobals.fahrzeug_speed = speed;

        if (inputEnabled && !(GameGlobals.kraftstofftank_leer))
        {
            // Unity's Horizontal and Vertical axes, each ranging from -1 to 1.
            steerInput = Input.GetAxis("Horizontal");
            forwardInput = Input.GetAxis("Vertical");
        }

        // Enable the player to shift his velocity upwards by pressing backspace
        if ( inputEnabled && speed <= 0.05f && Input.GetKeyDown(KeyCode.Backspace))
        {
            // Both impulses scale with mass, so the velocity change is fixed: 5 units per second
            // up and 10 backwards along the vehicle's own axes. It is allowed only at squared
            // speed 0.05 or below.
            Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
            float impulse_up = 5f * rigidbody.mass;
            float impulse_back = 10f * rigidbody.mass;

            rigidbody.AddForce(impulse_up * transform.up - impulse_back * transform.forward, ForceMode.Impulse);
        }

        // With an empty tank and squared speed under 0.5, the running sound stops and Play is
        // called on the shutdown sound. The rest of Update is then skipped for that frame, so the
        // torques keep their previous values.
        if (GameGlobals.kraftstofftank_leer && speed < 0.5f)
        {
            motorsound[1].Stop();
            motorsound[2].Play();
            return;
        }
        

        // The steering limit shrinks as squared speed rises, and Lerp clamps t to 0..1. With the
        // defaults, speed 0 allows 30 degrees, speed 100 allows 25, and 400 or more allows 10.
        steer = steerInput * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1-speed/(maxSpeed*maxSpeed));
        
        // A released stick means full braking, which holds the vehicle still.
        if (forwardInput == 0f)
        {
            brakeTorque = maxBrakeTorque;
        }
        else
        {
            brakeTorque = 0f;

            // Pushing against the current direction brakes instead of driving. The direction flips
            // once squared speed drops under the threshold, and only from the next frame does the
            // same input drive the other way without braking.
            if (backwards && forwardInput > 0f)
            {
                brakeTorque = maxBrakeTorque;
                if (speed < DIRECTION_CHANGE_THRESHOLD)
                    backwards = false;
            }

            if (!backwards && forwardInput < 0f)
            {
                brakeTorque = maxBrakeTorque;
                if (speed < DIRECTION_CHANGE_THRESHOLD)
                    backwards = true;
            }
        }

        // Motor torque follows the raw axis and is reduced by a quarter of ground_slow_down. With
        // ground_slow_down at 1, three quarters of the torque remain.
        motorTorque = forwardInput * maxMotorTorque;
        motorTorque = motorTorque * (1.0f - (GameGlobals.ground_slow_down / 4.0f));

        // adjust rear and front lights accordingly to vehicle status

        if (brakeTorque > 0 && forwardInput != 0 && speed > DIRECTION_CHANGE_THRESHOLD)
            fahrzeug_beleuchtungsscript.bremslichter_onoff = true;
        else
            fahrzeug_beleuchtungsscript.bremslichter_onoff = false;

        // Brake lights mean braking against held input above the threshold, not the hold brake
        // with a released stick. Reversing lights show while backwards is set, unless the brake
        // lights are on.
        if (backwards && !(fahrzeug_beleuchtungsscript.bremslichter_onoff))
            fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
        else
            fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;

        // animate wheels according to their values and apply displacements for better traction
        float rpm_to_degrees = (6f*Time.deltaTime);

        // rpm times 6 gives degrees per second (360/60), and times deltaTime gives this frame's
        // roll. The rear wheels simply rotate step by step about their local x axis.
        achse2_reifen_links.Rotate(achse2_wheel_collider_links.rpm * rpm_to_degrees, 0.0f, 0.0f, Space.Self);
        achse2_reifen_rechts.Rotate(achse2_wheel_collider_rechts.rpm * rpm_to_degrees, 0.0f, 0.0f, Space.Self);

        // The front wheel rotation is rebuilt each frame from the body rotation, then the
        // accumulated roll about the body's right axis, then the steer angle about its up axis.
        // Because of this, steering never builds up across frames.
        achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right) * transform.rotation;
        achse1_reifen_links_angle += achse1_wheel_collider_links.rpm * rpm_to_degrees;

        achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right) * transform.rotation;
        achse1_reifen_rechts_angle += achse1_wheel_collider_rechts.rpm * rpm_to_degrees;

        AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
        AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);
        AdjustWheelHeight(achse2_reifen_links, achse2_wheel_collider_links);
        AdjustWheelHeight(achse2_reifen_rechts, achse2_wheel_collider_rechts);
        
        // sound_control runs for every instance but does nothing while soundmode_motor is -1.
        // tlf_main_control returns at once without input.
        sound_control();
        tlf_main_control();

        // The final else catches FLORIAN_6, the only value left after the first three branches.
        if (florian == Florian_ID.FLORIAN_3)
        {
            // Divides squared speed by 1600, so speed 400 gives 0.25.
            GameGlobals.florian3_speed = speed/1600f;
        }
        else if (florian == Florian_ID.FLORIAN_4)
        {
            GameGlobals.florian4_speed = speed/1600f;
        }
        else if (florian == Florian_ID.FLORIAN_5)
        {
            GameGlobals.florian5_speed = speed/1600f;
        }
        else
        {
            GameGlobals.florian6_speed = speed/1600f;
        }

        // The steering wheel turns by the same number of degrees as the front wheels, with the
        // opposite sign about its local z axis.
        lenkrad.transform.localEulerAngles = new Vector3(0f,0f,-(steer));	// rotate the steering wheel

        // handle mesh visibility, depending if vehicle is active

        if (GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE 
            && ((GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03 && florian == Florian_ID.FLORIAN_3) ||
                (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04 && florian == Florian_ID.FLORIAN_4) ||
                (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05 && florian == Florian_ID.FLORIAN_5) ||
                (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06 && florian == Florian_ID.FLORIAN_6)))
        {
            // The cockpit shows only when the player is inside and the active vehicle matches this
            // instance's florian. The cockpit renderers are set every frame.
            mesh_cockpit.enabled = true;
            mesh_cockpit_lenkrad.enabled = true;

            // The exterior parts change only on frames where player_mode_has_changed is set.
            // Between such frames they keep whatever state was set here or by enter, exit and
            // reset.
            if (GameGlobals.player_mode_has_changed == true)
            {
                mesh_body_main.enabled = false;

                mesh_radaufhaengung.SetActiveRecursively(false);
                mesh_kleinteile1.SetActiveRecursively(false);
                mesh_kleinteile2.SetActiveRecursively(false);
                mesh_reifen_vorne_links.SetActiveRecursively(false);
                mesh_reifen_vorne_rechts.SetActiveRecursively(false);
                mesh_reifen_hinten_links.SetActiveRecursively(false);
                mesh_reifen_hinten_rechts.SetActiveRecursively(false);
            }
        }
        else
        {
            // Any other mode or vehicle shows the exterior view, so every truck that is not being
            // driven stays fully visible.
            mesh_cockpit.enabled = false;
            mesh_cockpit_lenkrad.enabled = false;

            if (GameGlobals.player_mode_has_changed == true)
            {
                mesh_body_main.enabled = true;

                mesh_radaufhaengung.SetActiveRecursively(true);
                mesh_kleinteile1.SetActiveRecursively(true);
                mesh_kleinteile2.SetActiveRecursively(true);
                mesh_reifen_vorne_links.SetActiveRecursively(true);
                mesh_reifen_vorne_rechts.SetActiveRecursively(true);
                mesh_reifen_hinten_links.SetActiveRecursively(true);
                mesh_reifen_hinten_rechts.SetActiveRecursively(true);
            }
        }

        // Consumption runs last for every instance each frame, driven or parked, except on the
        // early-return frames with an empty tank near standstill.
        kraftstoff_verbrauch();             // immer im betrieb
        wasser_verbrauch();

    }

}
