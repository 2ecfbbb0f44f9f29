/*
 * Drives a four-wheel vehicle with Unity WheelColliders and hands control back and forth between
 * it and a first-person player. Update reads F9 to enter or leave and turns axis input into a
 * steer angle, motor torque and brake torque. It also sets lamp flags on the lighting component
 * and animates the wheel meshes. FixedUpdate refreshes the shared speed field from the rigidbody,
 * pushes those values onto the colliders and caps velocity, so each side works with what the other
 * last wrote. Engine sound steps through start, run and stop clips via fahrzeug_enter,
 * SoundControl and fahrzeug_exit.
 */
using UnityEngine;

public class Fahrzeug_Catering : MonoBehaviour
{
	// Constants
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1f; // Required speed for turning around in m/s
	/// <summary>
	/// Indices into motorsound, in the order the AudioSource components sit on the sound_motor
	/// child; that object needs at least three sources.
	/// </summary>
	private const int MOTOR_START = 0;
	private const int MOTOR_RUN = 1;
	private const int MOTOR_STOP = 2;
	private const int BLINKER_START = 0;
	private const int BLINKER_LOOP = 1;

	// General Variables
	public bool inputEnabled;

	// Needed for drifting
	public Transform centerOfMass;

	// Wheel Graphics
	public Transform achse1_reifen_links;
	public Transform achse1_reifen_rechts;
	public Transform achse2_reifen;

	// Wheel Colliders
	public WheelCollider achse1_wheel_collider_links;
	public WheelCollider achse1_wheel_collider_rechts;
	public WheelCollider achse2_wheel_collider_links;
	public WheelCollider achse2_wheel_collider_rechts;

	// Handling Parameters
	public float maxSpeed = 20f;
	public float minSteerAngle = 10f;
	public float maxSteerAngle = 30f;
	public float maxMotorTorque = 30f;
	public float maxBrakeTorque = 90f;

	// Inernal Variables
	private float speed;

	/// <summary>
	/// Front steer angle in degrees: computed in Update, applied to the front colliders in
	/// FixedUpdate and reused to turn the front wheel meshes.
	/// </summary>
	private float steer;
	/// <summary>
	/// Current drive direction; it only flips once the vehicle is almost stopped, so opposite input
	/// brakes first.
	/// </summary>
	private bool backwards;
	private float motorTorque;
	private float brakeTorque;
	/// <summary>
	/// Accumulated spin of each front wheel mesh in degrees, kept here because those meshes get
	/// their full rotation rebuilt every frame instead of being rotated incrementally.
	/// </summary>
	private float achse1_reifen_links_angle;
	private float achse1_reifen_rechts_angle;

	private GameObject vehicle_exit_object;
	private VehicleExit vehicle_exit_script;

	private GameObject main_camera;
	private GameObject first_person_controller;
	private FreeflightCamera freeflight_camera_script;
	private VehicleInsideCamera inside_camera_script;
	private VehicleOutsideCamera outside_camera_script;

	private AudioSource[] motorsound;
	/// <summary>
	/// -1 means no engine sound is being managed; MOTOR_START and MOTOR_RUN are the states
	/// SoundControl acts on.
	/// </summary>
	private int soundmode_motor;
	private float sound_counter_motor;

	private Fahrzeug_Beleuchtung_Normale_Fahrzeuge fahrzeug_beleuchtungsscript;

	/// <summary>
	/// Resolves children by fixed path and scene objects by name, so a missing object fails here or
	/// on first use.
	/// </summary>
	private void Awake()
	{
		vehicle_exit_object = transform.Find("body_main/exit_position").gameObject;
		vehicle_exit_script = (VehicleExit)vehicle_exit_object.GetComponent(typeof(VehicleExit));

		main_camera = GameObject.Find("Camera_Main");
		first_person_controller = GameObject.Find("First_Person_Controller");
		freeflight_camera_script = (FreeflightCamera)main_camera.GetComponent(typeof(FreeflightCamera));
		inside_camera_script = (VehicleInsideCamera)main_camera.GetComponent(typeof(VehicleInsideCamera));
		outside_camera_script = (VehicleOutsideCamera)main_camera.GetComponent(typeof(VehicleOutsideCamera));

		fahrzeug_beleuchtungsscript=(Fahrzeug_Beleuchtung_Normale_Fahrzeuge) gameObject.GetComponentInChildren(typeof(Fahrzeug_Beleuchtung_Normale_Fahrzeuge));

		// GetComponents returns every AudioSource on the object; the MOTOR_* indices pick the
		// start, run and stop clips from it.
		motorsound = transform.Find("body_main/sound_motor").gameObject.GetComponents<AudioSource>();

		achse1_reifen_links_angle = 0;
		achse1_reifen_rechts_angle = 0;
	}

	private void Start()
	{
		// Starts idle so no run clip plays or gets re-pitched before anyone has entered.
		soundmode_motor = -1;
		sound_counter_motor = 0;
	}

	/// <summary>
	/// Moves a wheel mesh along its local Y so its lowest point touches the ground hit reported by
	/// the collider; when the collider is airborne the mesh keeps its last height.
	/// </summary>
	private void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider)
	{
		WheelHit rsWheelHit;
		Vector3 localPosition_wheel = wheelTransform.localPosition;
		bool wheel_on_ground = wheelCollider.GetGroundHit(out rsWheelHit);

		if(wheel_on_ground == true)
		{
			// The dot product is the wheel centre's height above the contact point along the
			// vehicle's up axis; subtracting the radius leaves the gap. Example: 0.6 above the hit
			// with radius 0.5 lowers the mesh by 0.1.
			localPosition_wheel.y -= Vector3.Dot(wheelTransform.position - rsWheelHit.point, transform.up) - wheelCollider.radius;
			wheelTransform.localPosition = localPosition_wheel;
		}
	}

	/// <summary>
	/// Enables driving input and starts the start clip; SoundControl then switches to the run loop.
	/// </summary>
	public void fahrzeug_enter()
	{
		inputEnabled = true;

		motorsound[MOTOR_START].Play();
		soundmode_motor=MOTOR_START;
		sound_counter_motor=0;
	}

	/// <summary>
	/// Returns true only when the player is actually placed outside; on false the vehicle keeps
	/// input and sound unchanged.
	/// </summary>
	public bool fahrzeug_exit()
	{
		Vector3 exit_position = Vector3.zero;
		Quaternion exit_rotation = Quaternion.identity;

		// speed holds the squared velocity, so this blocks exiting at about 2.24 m/s or more.
		if(speed>=5.0f)
			return false;

		// CheckExit fills the ref position and rotation with the spot where the player is put
		// back.
		if(vehicle_exit_script.CheckExit(ref exit_position, ref exit_rotation))
		{
			inputEnabled = false;
			first_person_controller.transform.position = exit_position;
			first_person_controller.transform.rotation = exit_rotation;

			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();
			// Sets the idle state so SoundControl stops touching the run clip while the stop clip
			// plays out.
			soundmode_motor = -1;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Called every frame from Update; counter and mode persist between frames.
	/// </summary>
	private void SoundControl()
	{
		// Motor-Sounds
		if(soundmode_motor==MOTOR_START)
		{
			// Advances four units per second, so the run loop starts about 0.25 s after the start
			// clip.
			sound_counter_motor+=(Time.deltaTime * 4.0f);
			if(sound_counter_motor>=1.0f)
			{

				motorsound[MOTOR_RUN].Play();
				sound_counter_motor=0.0f;
				soundmode_motor=MOTOR_RUN;
			}	
		}
		if(soundmode_motor==MOTOR_RUN)
		{
			// Pitch rises with squared speed: 0.7 at rest and 1.05 at maxSpeed. With maxSpeed 20
			// at 10 m/s, 100 / 400 * 0.35 gives 0.7875.
			motorsound[MOTOR_RUN].pitch = 0.7f + speed / (maxSpeed * maxSpeed) * 0.35f;
		}
	}
	
	/// <summary>
	/// Physics step: applies the torques and steer computed in the latest Update.
	/// </summary>
	private void FixedUpdate()
	{
		// Stores squared speed, so every comparison against speed in this class is in squared
		// units.
		speed=rigidbody.velocity.sqrMagnitude;
		rigidbody.centerOfMass = centerOfMass.localPosition;

		// All four colliders are driven and braked with the same torque.
		achse1_wheel_collider_links.motorTorque = motorTorque;
		achse1_wheel_collider_rechts.motorTorque = motorTorque;
		achse2_wheel_collider_links.motorTorque = motorTorque;
		achse2_wheel_collider_rechts.motorTorque = motorTorque;

		achse1_wheel_collider_links.brakeTorque = brakeTorque;
		achse1_wheel_collider_rechts.brakeTorque = brakeTorque;
		achse2_wheel_collider_links.brakeTorque = brakeTorque;
		achse2_wheel_collider_rechts.brakeTorque = brakeTorque;
		
		// Only the front axle steers.
		achse1_wheel_collider_links.steerAngle = steer;
		achse1_wheel_collider_rechts.steerAngle = steer;

		// Make sure the car never exceeds the Maximum defined speed
		if (speed > maxSpeed * maxSpeed)
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
	}

	/// <summary>
	/// Handles lamp toggles while driving; it only flips flags on the lighting component and never
	/// touches physics.
	/// </summary>
	private void MainControl()
	{
		if(inputEnabled==false)
			return;

		if(Input.GetKeyDown(KeyCode.Q)) // Scheinwerfer
			fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff;

		// Turn signals can only be toggled while hazards are off, and turning one on clears the
		// other.
		if(fahrzeug_beleuchtungsscript.warnblinklicht_onoff==false)
		{
			if(Input.GetKeyDown(KeyCode.Y) && fahrzeug_beleuchtungsscript.warnblinklicht_onoff==false) // Wenden LINKS
			{
				fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
			}
			if(Input.GetKeyDown(KeyCode.C) && fahrzeug_beleuchtungsscript.warnblinklicht_onoff==false) // Wenden RECHTS
			{
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
			}
		}
		// Switching hazards on clears both turn signals, so they never run together.
		if(Input.GetKeyDown(KeyCode.X)) // Warnblinklicht
		{
			fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
			if(fahrzeug_beleuchtungsscript.warnblinklicht_onoff==true)
			{
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
			}
		}
		if(Input.GetKeyDown(KeyCode.V)) // Warnleuchten
			fahrzeug_beleuchtungsscript.warnleuchten_onoff = !fahrzeug_beleuchtungsscript.warnleuchten_onoff;
	}

	/// <summary>
	/// Per frame: enter or exit on F9, then compute steering, braking and motor torque, lamps,
	/// wheel visuals, sound and lamp keys.
	/// </summary>
	private void Update()
	{
		float lenkeingabe = 0f;
		float speedInput = 0f;
		float v_entfernung;		

		if(Input.GetKeyDown(KeyCode.F9)) //switch to/from fahrzeug
		{
			if(inputEnabled==true) // Fahrzeugsteuerung aktiv, Aussteigen
			{
				// The camera scripts and the player object change only on a successful exit.
				if(fahrzeug_exit()==true)
				{
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					outside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(true);
				}
			}
			else // Fahrzeugsteuerung nicht aktiv, einsteigen
			{
				v_entfernung = Vector3.Distance(first_person_controller.transform.position, transform.position);
				// The player may enter only within 3 units of the vehicle's origin.
				if(v_entfernung < 3.0f)
				{
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(false);

					outside_camera_script.enabled = true;
					outside_camera_script.m_angleX=0.0f;
					outside_camera_script.m_angleY=0.0f;
					outside_camera_script.m_distance=10.0f;
					outside_camera_script.m_minDistance=5.0f;
					outside_camera_script.m_maxDistance=15.0f;
					// Outside camera starts behind the target at 10 units, limited to 5–15.
					outside_camera_script.m_target=transform.Find("body_main/camera_target_outside").transform;						

					fahrzeug_enter();
				}
			}

		}
		// Steuereingaben zum Fahrzeug filtern
		if(inputEnabled==true)
		{
			lenkeingabe = Input.GetAxis("Horizontal");
			speedInput = Input.GetAxis("Vertical");
		}

		// Steer range shrinks with speed; Lerp clamps its t to 0..1. With maxSpeed 20 at 10 m/s, t
		// = 1 - 100/400 = 0.75, so the limit is 10 + 0.75 * 20 = 25 degrees.
		steer = lenkeingabe * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1.0f-(speed / (maxSpeed*maxSpeed)));

		// No throttle input means full brake, which holds the vehicle still when idle or when
		// nobody is driving.
		if(speedInput==0)
			brakeTorque = maxBrakeTorque;
		else
		{
			brakeTorque = 0;
			// Forward input while reversing brakes until squared speed drops below 0.1 (about 0.32
			// m/s), then flips direction; the motor torque below is still applied during that
			// braking.
			if(backwards == true && speedInput > 0)
			{
				brakeTorque = maxBrakeTorque; // Vorwaerts ohne Richtungswechselverzoegerung in m/sec
				if(speed < DIRECTION_CHANGE_THRESHOLD)
					backwards = false;

			}
			// Same for reverse input while going forward, e.g. at squared speed 4 this brakes with
			// maxBrakeTorque and only switches to backwards once below 0.1.
			if(backwards == false && speedInput < 0)
			{
				brakeTorque = maxBrakeTorque;
				if(speed < DIRECTION_CHANGE_THRESHOLD)
					backwards = true;
			}
			
		}
		// Torque follows input sign directly. The lamp logic that follows lights brake lights only
		// when braking for a direction change while still moving, since idle braking has no input,
		// and shows reverse lights only while backwards and not braking.
		motorTorque = speedInput * maxMotorTorque;

		// Bremslichter
		if(brakeTorque>0 && speedInput!=0 && speed>DIRECTION_CHANGE_THRESHOLD)
			fahrzeug_beleuchtungsscript.bremslichter_onoff=true;
		else
			fahrzeug_beleuchtungsscript.bremslichter_onoff=false;

		// Rueckfahrscheinwerfer
		if(backwards==true && fahrzeug_beleuchtungsscript.bremslichter_onoff==false)
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff=true;
		else
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff=false;

		// Reifengrafik simulieren
		float rotate_factor;
		// rpm times 6 gives degrees per second (360 / 60), scaled to this frame.
		rotate_factor = 6.0f * Time.deltaTime;
		achse2_reifen.Rotate(achse2_wheel_collider_links.rpm * rotate_factor, 0.0f, 0.0f);

		// 1. Die aktuelle Drehung wird uebernommen
		// 2. Der aktuelle Drehwinkel (um lokale X-Achse, in z.B. "-37" wird hinzugerechnet) 
		// 3. die Drehung durch das Steering (hier um Y-Achse) wird hinzugerechnet. Dadurch wird die Reifendrehung automatisch um die lokale Y-Achse
		//    hinzugerechnet. Und die Drehwirkung um die X-Achse wird um die Y-Drehung aktualisiert. Somit ist alles richtig gedreht.

		achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right) * transform.rotation;
		// The rotation above is built from the angle before this frame's increment, so spin shows
		// one frame late.
		achse1_reifen_links_angle = achse1_reifen_links_angle + (achse1_wheel_collider_links.rpm * rotate_factor);
		achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right) * transform.rotation;
		achse1_reifen_rechts_angle = achse1_reifen_rechts_angle + (achse1_wheel_collider_rechts.rpm * rotate_factor);
		
		// Reifenoberflaeche an den Boden anpassen
		AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
		// Only the steered front wheels are snapped to the ground.
		AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);

		// Sound runs before lamp keys; neither depends on the other.
		SoundControl();
		MainControl();
	}
}
