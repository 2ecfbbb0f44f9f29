/*
 * Drives a four-wheeled vehicle that the player can board. Update reads keys each frame and turns
 * them into stored steer, motor and brake values, then animates the wheel meshes and sets lamp
 * flags. FixedUpdate hands those stored values to the four WheelColliders and caps the velocity.
 * F11 swaps between the first-person player object and the outside vehicle camera. Engine sound
 * moves through three AudioSources in start, run and stop order. Lamp states are written into a
 * lighting component found among the children.
 */
using UnityEngine;

public class Fahrzeug_Einweiser : MonoBehaviour {
	
	/// <summary>
	/// Compared against speed, which holds a squared velocity, so 0.1 is about 0.32 units per
	/// second. Below it, the driving direction may flip.
	/// </summary>
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1f;
	
	/// <summary>
	/// Indices into motorsound, so the AudioSources on body_main/sound_motor must be ordered start,
	/// run, stop.
	/// </summary>
	private const int MOTOR_START = 0;
	private const int MOTOR_RUN = 1;
	private const int MOTOR_STOP = 2;
	
	private const int BLINKER_START = 0;
	private const int BLINKER_LOOP = 1;
	
	/// <summary>
	/// Set by fahrzeug_enter and cleared by a successful fahrzeug_exit. While false, Update reads
	/// no axes, so the vehicle sits under full brake torque.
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
	/// Squared velocity magnitude written in FixedUpdate, which is why it is compared with maxSpeed
	/// * maxSpeed; with the default of 20 that limit is 400.
	/// </summary>
	private float speed;
	private float steer;
	/// <summary>
	/// Direction latch that flips only once the vehicle has nearly stopped (see Update).
	/// </summary>
	private bool backwards;
	private float motorTorque;
	private float brakeTorque;
	
	/// <summary>
	/// Accumulated front-wheel spin in degrees, kept because those meshes get an absolute rotation
	/// each frame.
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
	/// A value of -1 means silent, 0 means the start clip is playing, and 1 means the run loop is
	/// active with a speed-dependent pitch.
	/// </summary>
	private int soundmode_motor;
	private float sound_counter_motor;
	
	private Fahrzeug_Beleuchtung_Normale_Fahrzeuge fahrzeug_beleuchtungsscript;
	
	/// <summary>
	/// Needs the child body_main/exit_position with a VehicleExit and body_main/sound_motor, and
	/// the scene objects Camera_Main and First_Person_Controller. If any is missing, later calls
	/// fail on null.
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
	/// Shifts the mesh's local y so its centre sits one collider radius above the ground contact.
	/// Example: centre 0.6 above the hit point along the vehicle up and radius 0.4, so y drops by
	/// 0.2. With no ground hit, the mesh keeps its last height.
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
	/// Mode 0 makes SoundControl switch to the run loop after a quarter second.
	/// </summary>
	public void fahrzeug_enter() {
		inputEnabled = true;
		motorsound[MOTOR_START].Play();
		soundmode_motor = 0;
		sound_counter_motor = 0.0f;
	}
	
	/// <summary>
	/// Refuses while the squared speed is 5 or more (about 2.24 units per second), or when
	/// VehicleExit finds no pose. The caller reactivates the player object afterwards.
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
			// Gains 4 per second, so it reaches 1 after 0.25 s.
			sound_counter_motor += Time.deltaTime * 4.0f;
			if (sound_counter_motor >= 1f) { 
				motorsound[MOTOR_RUN].Play();
				sound_counter_motor = 0.0f; 
				soundmode_motor = 1;
			}		
		}
		
		if (soundmode_motor == 1) {
			// Pitch goes from 0.7 at rest to 1.05 at maxSpeed, linearly in squared speed.
			motorsound[MOTOR_RUN].pitch = 0.7f + (speed / (maxSpeed * maxSpeed)) * 0.35f;
		}
	}
	
	/// <summary>
	/// All four wheels get motor and brake torque, but only axle 1 steers.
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
		
		// Rescales to exactly maxSpeed and keeps the direction.
		if (speed > maxSpeed * maxSpeed) rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
	}
	
	/// <summary>
	/// Y and C toggle one indicator and clear the other, and are ignored while hazards are on.
	/// Turning hazards on clears both indicators.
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
	/// The boarding toggle runs before the axes are read, so on the frame of leaving, full brake
	/// applies at once.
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
				float dist = Vector3.Distance(first_person_controller.transform.position, transform.position);
			
				if (dist < 3f) {
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
				
					first_person_controller.SetActiveRecursively(false);
					
					outside_camera_script.enabled = true;
					outside_camera_script.m_angleX = 0f;
					outside_camera_script.m_angleY = 0f;
					outside_camera_script.m_distance = 6f;
					outside_camera_script.m_minDistance = 4f;
					outside_camera_script.m_maxDistance = 8f;
					outside_camera_script.m_target = transform.Find("body_main/camera_target_outside").transform;
					
					fahrzeug_enter();
				} 
			}
		}
		
		if (inputEnabled) {
			steerInput = Input.GetAxis("Horizontal");
			torqueInput = Input.GetAxis("Vertical");
		}
		
		// Steering limit goes from maxSteerAngle at rest to minSteerAngle at maxSpeed. Example
		// with defaults at 10 units/s: 100/400 = 0.25, t = 0.75, limit 25 degrees.
		steer = steerInput * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1f - (speed / (maxSpeed*maxSpeed)));
		
		// No throttle means full brake. Throttle against the latched direction also brakes fully
		// until the squared speed falls below the threshold, then flips backwards. Motor torque
		// still follows the input while braking.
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
		
		// Brake lights show only while braking against travel and still moving. The idle brake
		// with no input leaves them off.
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
			
		// Converts rpm to degrees for this frame, as rpm × 6 × deltaTime. For example, 60 rpm at
		// 0.02 s gives 7.2 degrees.
		float wheelRodation = 360F / 60F * Time.deltaTime;
		achse2_reifen_links.Rotate(achse2_wheel_collider_links.rpm * wheelRodation, 0F, 0F, Space.Self);
		achse2_reifen_rechts.Rotate(achse2_wheel_collider_rechts.rpm * wheelRodation, 0F, 0F, Space.Self);
		
		// Rebuilt from the vehicle rotation each frame so that steering does not accumulate. The
		// mesh steers about the vehicle up and spins about its right using earlier frames' angle.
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
