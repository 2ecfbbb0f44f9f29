/*
 * Runs a four-wheeled vehicle that is boarded and left with F11, switching between the
 * first-person player object and an outside camera. Each frame, Update turns keyboard axes into
 * stored steering, motor and brake values, turns the wheel meshes and sets lamp flags on a child
 * lighting component. FixedUpdate then pushes those values into the WheelColliders and limits the
 * velocity. A small state machine in SoundControl plays start, run and stop engine clips.
 */
using UnityEngine;

public class Fahrzeug_Flugzeugschlepper : MonoBehaviour {
	
	/// <summary>
	/// Because speed is squared, 0.1 here means about 0.32 units per second. Below it, forward and
	/// reverse may swap.
	/// </summary>
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1f;
	
	/// <summary>
	/// AudioSource order on body_main/sound_motor must match: start, run, stop.
	/// </summary>
	private const int MOTOR_START = 0;
	private const int MOTOR_RUN = 1;
	private const int MOTOR_STOP = 2;
	
	private const int BLINKER_START = 0;
	private const int BLINKER_LOOP = 1;
	
	/// <summary>
	/// Only true between fahrzeug_enter and a successful fahrzeug_exit. Otherwise the axes stay
	/// zero and the brakes hold.
	/// </summary>
	public bool inputEnabled = false;
		
	public Transform centerOfMass;
	
	public Transform achse1_reifen_links;
	public Transform achse1_reifen_rechts;
	public Transform achse2_reifen_links;
	public Transform achse2_reifen_rechts;
	
	public float maxSpeed = 20F;
	
	public float minSteerAngle = 10F;
	public float maxSteerAngle = 30F;
	
	public float maxMotorTorque = 30F;
	public float maxBrakeTorque = 90F;

	public WheelCollider achse1_wheel_collider_links;
	public WheelCollider achse1_wheel_collider_rechts;
	public WheelCollider achse2_wheel_collider_links;
	public WheelCollider achse2_wheel_collider_rechts;
	
	/// <summary>
	/// Holds velocity.sqrMagnitude, so every limit below is squared; maxSpeed 20 becomes 400.
	/// </summary>
	private float speed;
	private float steer;
	/// <summary>
	/// Latched direction that changes only near standstill.
	/// </summary>
	private bool backwards;
	private float motorTorque;
	private float brakeTorque;
	
	/// <summary>
	/// Spin angles in degrees for the front meshes, whose rotation is set absolutely every frame.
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
	/// Sound stages: -1 is off, 0 is the start clip, and 1 is the run loop.
	/// </summary>
	private int soundmode_motor;
	private float sound_counter_motor;
	
	private Fahrzeug_Beleuchtung_Normale_Fahrzeuge fahrzeug_beleuchtungsscript;
	
	/// <summary>
	/// Paths body_main/exit_position and body_main/sound_motor, and the scene objects Camera_Main
	/// and First_Person_Controller, must exist, or later accesses hit null.
	/// </summary>
	private void Awake() {
		vehicle_exit_object = transform.Find("body_main/exit_position").gameObject;
		vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();

		main_camera = GameObject.Find("Camera_Main");
		first_person_controller = GameObject.Find("First_Person_Controller");
		freeflight_camera_script = main_camera.GetComponent<FreeflightCamera>();
		inside_camera_script = main_camera.GetComponent<VehicleInsideCamera>();
		outside_camera_script = main_camera.GetComponent<VehicleOutsideCamera>();
		
		fahrzeug_beleuchtungsscript = gameObject.GetComponentInChildren<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>();
			
		motorsound = transform.Find("body_main/sound_motor").gameObject.GetComponents<AudioSource>();
		
		achse1_reifen_links_angle = 0.0f;
		achse1_reifen_rechts_angle = 0.0f;
	}
	
	private void Start() {

		soundmode_motor = -1;
		sound_counter_motor = 0.0f;
	}
	
	/// <summary>
	/// Compares the wheel centre's height above the contact point along the vehicle up with the
	/// radius, and moves the mesh by the difference. Example: height 0.5 with radius 0.5 means no
	/// change. Without contact, the mesh stays put.
	/// </summary>
	private void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider) {
		WheelHit hit;
		Vector3 pos = wheelTransform.localPosition;
		
		if (wheelCollider.GetGroundHit(out hit)) {
			pos.y -= Vector3.Dot(wheelTransform.position - hit.point, transform.up) - wheelCollider.radius;
			wheelTransform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// Puts SoundControl into mode 0 with a fresh counter.
	/// </summary>
	public void fahrzeug_enter() {
		inputEnabled = true;
		motorsound[MOTOR_START].Play();
		soundmode_motor = 0;
		sound_counter_motor = 0.0f;
	}
	
	/// <summary>
	/// Exit is allowed only below squared speed 5 (about 2.24 units per second) and when CheckExit
	/// supplies a pose. On success, the player is placed there and the stop clip plays.
	/// </summary>
	public bool fahrzeug_exit() {
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		
		if (speed >= 5.0f) { return false; }

		if (vehicle_exit_script.CheckExit(ref pos, ref rot)) {
			inputEnabled = false;
			first_person_controller.transform.position = pos;
			first_person_controller.transform.rotation = rot;
		
			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();
			soundmode_motor = -1;
			
			return true;
		}

		return false;
	}
	
	private void SoundControl() {
		if (soundmode_motor == 0) {
			// At 4 per second, the start stage lasts a quarter second.
			sound_counter_motor += Time.deltaTime * 4.0f;
			if (sound_counter_motor >= 1f) { 
				motorsound[MOTOR_RUN].Play();
				sound_counter_motor = 0.0f; 
				soundmode_motor = 1;
			}		
		}
		
		if (soundmode_motor == 1) {
			// Example: at 10 units/s the squared speed is 100, giving 0.7 + 0.25 × 0.35 = 0.7875.
			motorsound[MOTOR_RUN].pitch = 0.7f + (speed / (maxSpeed * maxSpeed)) * 0.35f;
		}
	}
	
	/// <summary>
	/// Uses the values from the latest Update. Steering reaches only the axle 1 colliders.
	/// </summary>
	private void FixedUpdate() {
		speed = rigidbody.velocity.sqrMagnitude;
		rigidbody.centerOfMass = centerOfMass.localPosition;
		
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
		
		// Caps at maxSpeed by rescaling the velocity vector, which keeps its direction.
		if (speed > maxSpeed * maxSpeed) rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
	}
	
	/// <summary>
	/// Runs only while driven. The indicator keys are locked out while hazards are on, and the two
	/// indicators exclude each other.
	/// </summary>
	private void MainControl() {
		
		if (!inputEnabled) { return; }
		
		if (Input.GetKeyDown(KeyCode.Q)) { fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff; }
		
		if (!fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
			if (Input.GetKeyDown(KeyCode.Y) && !fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
				fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
			}
			if (Input.GetKeyDown(KeyCode.C) && !fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.X)) { 
			fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
			if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
			}
		}
		if (Input.GetKeyDown(KeyCode.V)) { fahrzeug_beleuchtungsscript.warnleuchten_onoff = !fahrzeug_beleuchtungsscript.warnleuchten_onoff; }
	}
	
	/// <summary>
	/// Entering or leaving is handled first, so the same frame already uses the new inputEnabled.
	/// </summary>
	private void Update() {
	
		float steerInput = 0.0f;
		float torqueInput = 0.0f;
		
		if (Input.GetKeyDown(KeyCode.F11)) {
			if (inputEnabled) { 
				if (fahrzeug_exit()) {
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					outside_camera_script.enabled = false;
						
					first_person_controller.SetActiveRecursively(true);
				} 
			} else { 
				// Boarding range is 4 units from the vehicle origin.
				float dist = Vector3.Distance(first_person_controller.transform.position, transform.position);
				
				if (dist < 4f) {
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
				
					first_person_controller.SetActiveRecursively(false);
					
					// The outside camera starts behind at distance 10, zoomable between 5 and 15.
					outside_camera_script.enabled = true;
					outside_camera_script.m_angleX = 0f;
					outside_camera_script.m_angleY = 0f;
					outside_camera_script.m_distance = 10f;
					outside_camera_script.m_minDistance = 5f;
					outside_camera_script.m_maxDistance = 15f;
					outside_camera_script.m_target = transform.Find("body_main/camera_target_outside").transform;
					
					fahrzeug_enter();
				}
			}
		}
		
		if (inputEnabled) {
			steerInput = Input.GetAxis("Horizontal");
			torqueInput = Input.GetAxis("Vertical");
		}
		
		// Lerp moves from maxSteerAngle at rest to minSteerAngle at maxSpeed, and clamps beyond
		// that. At 20 units/s this gives 10 degrees with defaults.
		steer = steerInput * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1f - (speed / (maxSpeed*maxSpeed)));
		
		// Any throttle against the latched direction brakes fully. The latch flips once the
		// squared speed is under 0.1, and the motor then drives the new way.
		if (torqueInput == 0) {
			brakeTorque = maxBrakeTorque;
		} else {
			brakeTorque = 0;
			if (backwards && torqueInput > 0) { 
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD) { backwards = false; }
			}
			if (!backwards && torqueInput < 0) { 
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD) { backwards = true; }
			}
		}
		
		motorTorque = torqueInput * maxMotorTorque;
		
		// Lit only for braking against travel while still moving, not for the idle brake.
		if (brakeTorque > 0 && torqueInput != 0 && speed > DIRECTION_CHANGE_THRESHOLD) { 
			fahrzeug_beleuchtungsscript.bremslichter_onoff = true; 
		} else {
			fahrzeug_beleuchtungsscript.bremslichter_onoff = false; 
		}
		
		if (backwards && !fahrzeug_beleuchtungsscript.bremslichter_onoff) { 
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
		} else {
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;
		}
			
		// Multiplying rpm by 6 × deltaTime gives degrees; 30 rpm over 0.02 s is 3.6 degrees.
		float wheelRodation = 360F / 60F * Time.deltaTime;
		// Non-steering wheels can just rotate incrementally in local space.
		achse2_reifen_links.Rotate(achse2_wheel_collider_links.rpm * wheelRodation, 0F, 0F, Space.Self);
		achse2_reifen_rechts.Rotate(achse2_wheel_collider_rechts.rpm * wheelRodation, 0F, 0F, Space.Self);
		
		// The absolute rotation combines steer about the vehicle up, accumulated spin about its
		// right, and the vehicle rotation, so steering never piles up.
		achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right) * transform.rotation;
		achse1_reifen_links_angle += achse1_wheel_collider_links.rpm * wheelRodation;

		achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right) * transform.rotation;
		achse1_reifen_rechts_angle += achse1_wheel_collider_rechts.rpm * wheelRodation;
			
		AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
		AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);
		AdjustWheelHeight(achse2_reifen_links, achse2_wheel_collider_links);
		AdjustWheelHeight(achse2_reifen_rechts, achse2_wheel_collider_rechts);
		
		SoundControl();
		MainControl();

	}
}
