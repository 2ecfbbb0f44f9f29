/*
 * Drives an enterable two-axle vehicle: keyboard axes become steering, drive and brake values in
 * Update, and FixedUpdate applies them to four wheel colliders and limits the velocity. Both axles
 * are driven and braked, the front axle steers, and all four wheel meshes are spun and set onto
 * the ground. F11 hands control between the first-person controller and the vehicle, with the main
 * camera switched to the outside orbit script on entry. Engine sound is a start, run and stop
 * sequence on three AudioSources, and the lights are set through flags on a child lighting
 * component.
 */
using UnityEngine;

public class Fahrzeug_Vorfeldaufsicht : MonoBehaviour {
	// Constants
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1f;
	/// <summary>
	/// Positions in motorsound, following the order of the AudioSources on body_main/sound_motor;
	/// soundmode_motor stores one of them or -1 for no state.
	/// </summary>
	private const int MOTOR_START = 0;
	private const int MOTOR_RUN = 1;
	private const int MOTOR_STOP = 2;
	private const int BLINKER_START = 0;
	private const int BLINKER_LOOP = 1;
	
	// Public
	public bool inputEnabled;
	/// <summary>
	/// Squared wherever it is compared with speed; the default 20 means a squared cap of 400.
	/// </summary>
	public float maxSpeed = 20.0f;
	/// <summary>
	/// Steering narrows linearly from maxSteerAngle at rest to minSteerAngle as the squared speed
	/// nears maxSpeed squared.
	/// </summary>
	public float minSteerAngle = 10.0f;
	public float maxSteerAngle = 30.0f;
	public float maxMotorTorque = 30.0f;
	public float maxBrakeTorque = 90.0f;
	public Transform centerOfMass;
	
	public Transform achse1_reifen_links;
	public Transform achse1_reifen_rechts;
	public Transform achse2_reifen_links;
	public Transform achse2_reifen_rechts;
	
	public WheelCollider achse1_wheel_collider_links;
	public WheelCollider achse1_wheel_collider_rechts;
	public WheelCollider achse2_wheel_collider_links;
	public WheelCollider achse2_wheel_collider_rechts;
	
	// Internal
	float speed;
	float steer;
	bool backwards;
	float motorTorque;
	float brakeTorque;
	/// <summary>
	/// Front wheel spin in degrees, accumulated here because those meshes get their whole rotation
	/// recomputed each frame.
	/// </summary>
	float achse1_reifen_links_angle;
	float achse1_reifen_rechts_angle;
	
	GameObject vehicle_exit_object;
	VehicleExit vehicle_exit_script;
	GameObject main_camera;
	GameObject first_person_controller;
	FreeflightCamera freeflight_camera_script;
	VehicleInsideCamera inside_camera_script;
	VehicleOutsideCamera outside_camera_script;
	
	AudioSource[] motorsound;
	int soundmode_motor;
	float sound_counter_motor;
	
	Fahrzeug_Beleuchtung_Normale_Fahrzeuge fahrzeug_beleuchtungsscript;
	
	void Awake() {
		// These child paths and scene object names must exist, or Find returns null and the
		// chained calls throw.
		vehicle_exit_object = transform.Find("body_main/exit_position").gameObject;
		vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();
		
		main_camera = GameObject.Find("Camera_Main");
		first_person_controller = GameObject.Find("First_Person_Controller");
		freeflight_camera_script = main_camera.GetComponent<FreeflightCamera>();
		inside_camera_script = main_camera.GetComponent<VehicleInsideCamera>();
		outside_camera_script = main_camera.GetComponent<VehicleOutsideCamera>();
		
		fahrzeug_beleuchtungsscript = gameObject.GetComponentInChildren<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>();
		// At least three AudioSources are expected here: start, running loop and stop.
		motorsound = (transform.Find("body_main/sound_motor")).gameObject.GetComponents<AudioSource>();
		
		achse1_reifen_links_angle = 0.0f;
		achse1_reifen_rechts_angle = 0.0f;
	}
	
	void Start() {
		// No engine state at first, so SoundControl has nothing to do until the vehicle is
		// entered.
		soundmode_motor = -1;
		sound_counter_motor = 0.0f;
	}
	
	void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider) {
		WheelHit hit;
		Vector3 lPos = wheelTransform.localPosition;
		
		if(wheelCollider.GetGroundHit(out hit)) {
			// How far the wheel centre sits above the contact along the vehicle's up axis, beyond
			// one radius, is removed from the local height; e.g. 0.7 with radius 0.4 lowers it by
			// 0.3. A wheel off the ground keeps its last position.
			lPos.y -= Vector3.Dot(wheelTransform.position - hit.point, transform.up) - wheelCollider.radius;
         	wheelTransform.localPosition = lPos;
		}
	}
	
	public void fahrzeug_enter() {
		inputEnabled = true;
		
		// The start sound plays now, and SoundControl starts the running loop once its timer
		// fills.
		motorsound[MOTOR_START].Play();
		soundmode_motor = MOTOR_START;
		sound_counter_motor = 0.0f;
	}
	
	public bool fahrzeug_exit() {
		Vector3 exit_position = Vector3.zero;
		Quaternion exit_orientation = Quaternion.identity;
		
		// Squared speed against 5 means leaving is refused from about 2.24 m/s upward.
		if(speed >= 5) {
			return false;
		}
		
		// CheckExit writes the exit pose through ref; only when it returns true is input turned
		// off and the player placed there.
		if(vehicle_exit_script.CheckExit (ref exit_position, ref exit_orientation) == true) {
			inputEnabled = false;
			first_person_controller.transform.position = exit_position;
			first_person_controller.transform.rotation = exit_orientation;
			
			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();
			// Setting -1 rather than MOTOR_STOP keeps SoundControl from adjusting the pitch after
			// shutdown.
			soundmode_motor = -1;
			
			return true;
		}
		return false;
	}
	
	void SoundControl() {
		// Sound: Motor starten
		if(soundmode_motor == MOTOR_START) {
			// Four units per second, so the switch to the running loop comes after about 0.25 s.
			sound_counter_motor += Time.deltaTime * 4.0f;
			if(sound_counter_motor >= 1.0f) {
				motorsound[MOTOR_RUN].Play();
				sound_counter_motor = 0.0f;
				soundmode_motor = MOTOR_RUN;
			}
		}
		
		// Sound: Motor laufen
		if(soundmode_motor == MOTOR_RUN) {
			// From 0.7 at rest to 1.05 at maxSpeed; at 10 m/s with the default cap, 100/400 * 0.35
			// gives 0.7875.
			motorsound[MOTOR_RUN].pitch = 0.7f + (speed / (maxSpeed * maxSpeed) * 0.35f);
		}
	}
	
	void FixedUpdate() {
		// Holds the squared magnitude; the exit limit, threshold, steering, pitch and cap are all
		// written against that.
		speed = rigidbody.velocity.sqrMagnitude;
		
		// Copied every physics step, so the centre of mass follows its transform at run time.
		rigidbody.centerOfMass = centerOfMass.localPosition;
		
		// Torque and brake from Update reach all four colliders, so both axles drive and brake.
		achse1_wheel_collider_links.motorTorque = motorTorque;
		achse1_wheel_collider_rechts.motorTorque = motorTorque;
		achse2_wheel_collider_links.motorTorque = motorTorque;
		achse2_wheel_collider_rechts.motorTorque = motorTorque;
		achse1_wheel_collider_links.brakeTorque = brakeTorque;
		achse1_wheel_collider_rechts.brakeTorque = brakeTorque;
		achse2_wheel_collider_links.brakeTorque = brakeTorque;
		achse2_wheel_collider_rechts.brakeTorque = brakeTorque;
        achse1_wheel_collider_links.steerAngle = steer;
        achse1_wheel_collider_rechts.steerAngle = steer;
		// Above the squared cap the velocity keeps its direction but is scaled to maxSpeed; e.g.
		// 21 m/s (441 > 400) becomes 20 m/s.
		if(speed > maxSpeed * maxSpeed) {
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}
	
	void MainControl() {
		if(inputEnabled == true) {
			// Scheinwerfer ein-/ausschalten
			if(Input.GetKeyDown(KeyCode.Q)) {
				fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff;
			}
			
			// Blinker links ein-/ausschalten
			if(!fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
				// While the hazard lights are on the indicator keys do nothing; switching one
				// indicator clears the other.
				if(Input.GetKeyDown(KeyCode.Y) && !fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
					fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
					fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
				}
			}
			
			// Blinker rechts ein-/ausschalten
			if(!fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
				if(Input.GetKeyDown(KeyCode.C) && !fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
					fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
					fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
				}
			}
			
			// Warnblinker ein-/ausschalten
			if(Input.GetKeyDown(KeyCode.X)) {
				fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
				
				// Switching the hazard lights on clears both indicators, while switching them off
				// leaves the indicators off.
				if(fahrzeug_beleuchtungsscript.warnblinklicht_onoff == true) {
					fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
					fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
				}
			}
			
			// Warnleuchten ein-/ausschalten
			if(Input.GetKeyDown(KeyCode.V)) {
				fahrzeug_beleuchtungsscript.warnleuchten_onoff = !fahrzeug_beleuchtungsscript.warnleuchten_onoff;
			}
		}
	}
	
	void Update () {
		float steer_input = 0.0f;
		float motor_input = 0.0f;
		
		// Exit is tried when driving; otherwise entry needs the player within 2 units of the
		// vehicle origin.
		if(Input.GetKeyDown(KeyCode.F11)) {
			if(inputEnabled == true) {
				if(fahrzeug_exit() == true) {
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					outside_camera_script.enabled = false;
					
					// Only after a successful exit; if it is refused, the player stays
					// deactivated.
					first_person_controller.SetActiveRecursively(true);
				}
			}
			else {
				float distance_player_to_vehicle;
				distance_player_to_vehicle = Vector3.Distance(first_person_controller.transform.position, transform.position);
				if(distance_player_to_vehicle < 2.0f) {
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					
					first_person_controller.SetActiveRecursively (false);
					
					outside_camera_script.enabled = true;
					outside_camera_script.m_angleX = 0.0f;
					outside_camera_script.m_angleY = 0.0f;
					// Closer orbit than on larger vehicles, with distances 6, 4 and 8 passed to
					// the outside camera.
					outside_camera_script.m_distance = 6.0f;
					outside_camera_script.m_minDistance = 4.0f;
					outside_camera_script.m_maxDistance = 8.0f;
					outside_camera_script.m_target = transform.Find("body_main/camera_target_outside").transform;
					
					fahrzeug_enter();
				}
			}
		}
		
		// Outside the vehicle both inputs stay zero, so the brake logic below holds it with full
		// brake torque.
		if(inputEnabled == true) {
			steer_input = Input.GetAxis("Horizontal");
			motor_input = Input.GetAxis("Vertical");
		}
		
		// Lerp clamps its factor; e.g. at 10 m/s, 1 - 100/400 = 0.75 gives 25 degrees at full
		// stick.
		steer = steer_input * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1 - (speed / (maxSpeed * maxSpeed)));
		
		// Ohne Input -> Bremse an
		if(motor_input == 0) {
				brakeTorque = maxBrakeTorque;
		}
		else {
			brakeTorque = 0.0f;
			
			// Input against the current direction brakes at full torque while the motor torque
			// still follows the stick. The flag flips below the threshold, and the brake is
			// released on the following frame.
			if(backwards == true && motor_input > 0.0f) {
				brakeTorque = maxBrakeTorque;
				if(speed < DIRECTION_CHANGE_THRESHOLD) { backwards = false; }
			}
			if(backwards == false && motor_input < 0.0f) {
				brakeTorque = maxBrakeTorque;
				if(speed < DIRECTION_CHANGE_THRESHOLD) { backwards = true; }
			}
		}
		
		motorTorque = motor_input * maxMotorTorque;
		
		// Bremslicht
		if((brakeTorque > 0) && (motor_input != 0) && (speed > DIRECTION_CHANGE_THRESHOLD)) {
			fahrzeug_beleuchtungsscript.bremslichter_onoff = true;
		}
		
		else {
			fahrzeug_beleuchtungsscript.bremslichter_onoff = false;
		}
		
		// Rueckfahrscheinwerfer
		if(backwards == true && fahrzeug_beleuchtungsscript.bremslichter_onoff == false) {
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
		} else {
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;
		}
		
		// One rpm is 360 degrees per 60 seconds, so rpm times 6 gives degrees per second.
		float rot_angle = 6.0f * Time.deltaTime;
		// Rear meshes spin incrementally in local X, each from its own collider.
		achse2_reifen_links.Rotate(achse2_wheel_collider_links.rpm * rot_angle, 0.0f, 0.0f, Space.Self);
		achse2_reifen_rechts.Rotate(achse2_wheel_collider_rechts.rpm * rot_angle, 0.0f, 0.0f, Space.Self);
		
		// Achse links
		achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right) * transform.rotation;
		achse1_reifen_links_angle += achse1_wheel_collider_links.rpm * rot_angle;
		
		// Achse rechts
		achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right) * transform.rotation;
		achse1_reifen_rechts_angle += achse1_wheel_collider_rechts.rpm * rot_angle;
		
		// Unlike the front-only case, all four meshes are set onto their ground contacts each
		// frame.
		AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
		AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);
		AdjustWheelHeight(achse2_reifen_links, achse2_wheel_collider_links);
		AdjustWheelHeight(achse2_reifen_rechts, achse2_wheel_collider_rechts);
		
		SoundControl();
		
		MainControl();
	}
}
