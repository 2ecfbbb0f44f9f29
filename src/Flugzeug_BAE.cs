/*
 * Handles ground driving of a two-axle aircraft and boarding and leaving it with F11. Each frame
 * Update maps keyboard axes to steer, drive and brake values and spins the wheel meshes. Each
 * physics step FixedUpdate hands those values to the colliders, limits speed and stores the
 * squared speed that steering, direction changes and exiting read. Axle 2 gets drive and brake,
 * and axle 1 steers. Entering makes the outside camera orbit the plane and hides the player.
 */
using UnityEngine;

public class Flugzeug_BAE : MonoBehaviour {

	//Constants
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1f;
	private const int MOTOR_START = 0;
	private const int MOTOR_RUN = 1;
	private const int MOTOR_STOP = 2;
	private const int BLINKER_START = 0;
	private const int BLINKER_LOOP = 1;

	//mutable fields
	public bool inputEnabled;
	public float maxSpeed = 20f;
	public float minSteerAngle = 10f;
	public float maxSteerAngle = 30f;
	public float maxMotorTorque = 30f;
	public float maxBrakeTorque = 90f;

	//Spieldaten Unity
	public Transform centerOfMass;
	public Transform fahrwerk_vorne;
	public Transform achse1_reifen;
	public Transform achse2_reifen;
	public WheelCollider achse1_links_wheel_collider;
	public WheelCollider achse1_rechts_wheel_collider;
	public WheelCollider achse2_links_wheel_collider;
	public WheelCollider achse2_rechts_wheel_collider;

	/// <summary>
	/// Squared speed from the rigidbody, updated in FixedUpdate.
	/// </summary>
	private float speed;
	private float steer;
	private bool backwards;
	private float motorTorque;
	private float brakeTorque;
	private float achse1_reifen_angle;

	private GameObject vehicle_exit_object;
	private VehicleExit vehicle_exit_script;
	private GameObject main_camera;
	private GameObject first_person_controller;
	private FreeflightCamera freeflight_camera_script;
	private VehicleInsideCamera inside_camera_script;
	private VehicleOutsideCamera outside_camera_script;

	/// <summary>
	/// The child exit_position and the scene objects Camera_Main and First_Person_Controller must
	/// exist before this runs.
	/// </summary>
	private void Awake(){
		this.vehicle_exit_object = this.transform.Find("body_main/exit_position").gameObject;
		this.vehicle_exit_script = this.vehicle_exit_object.GetComponent<VehicleExit>();
		this.main_camera = GameObject.Find("Camera_Main");
		this.first_person_controller = GameObject.Find("First_Person_Controller");
		this.freeflight_camera_script = this.main_camera.GetComponent<FreeflightCamera>();
		this.inside_camera_script = this.main_camera.GetComponent<VehicleInsideCamera>();
		this.outside_camera_script = this.main_camera.GetComponent<VehicleOutsideCamera>();

	}


	// Use this for initialization
	void Start() {
		this.achse1_reifen_angle = 0f;
	}

	//Zeitabhaengiges setzen der Reifenhoehe, damit Reifen nach Abreisen vom Boden wieder beim Boden sind 
	void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider) 
	{
		WheelHit _hit;
		Vector3 _localPosition = wheelTransform.localPosition;
		if (wheelCollider.GetGroundHit(out _hit))
		{
			_localPosition.y -= Vector3.Dot(wheelTransform.position - _hit.point, transform.up) - wheelCollider.radius;
			wheelTransform.localPosition = _localPosition;
		}
	}


	public void fahrzeug_enter() {
		this.inputEnabled = true;
	}

	/// <summary>
	/// Returns true only when slow enough and the exit script supplies a position and rotation;
	/// otherwise the pilot stays aboard.
	/// </summary>
	public bool fahrzeug_exit() {
		Vector3 out_pos = Vector3.zero;
		Quaternion out_rot = Quaternion.identity;

		// Squared speed, so exit only below about 2.24 units per second.
		if (this.speed>=5) {
			return false;
		}

		// CheckExit writes its result through the ref arguments.
		if (this.vehicle_exit_script.CheckExit(ref out_pos, ref out_rot)) {
			this.inputEnabled = false;
			this.first_person_controller.transform.position = out_pos;
			this.first_person_controller.transform.rotation = out_rot;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Pushes the values stored by Update onto the colliders.
	/// </summary>
	void FixedUpdate() {
		speed = rigidbody.velocity.sqrMagnitude;
		rigidbody.centerOfMass = centerOfMass.localPosition;
		// Only axle 2 is driven and braked; the front axle only steers.
		achse2_links_wheel_collider.motorTorque = motorTorque;
		achse2_rechts_wheel_collider.motorTorque = motorTorque;
		achse2_links_wheel_collider.brakeTorque = brakeTorque;
		achse2_rechts_wheel_collider.brakeTorque = brakeTorque;
		achse1_links_wheel_collider.steerAngle = steer;
		achse1_rechts_wheel_collider.steerAngle = steer;
		
		// With maxSpeed 20, any squared speed above 400 is rescaled to 20 units/s.
		if (speed > maxSpeed * maxSpeed) {
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}

	/// <summary>
	/// Runs once per frame.
	/// </summary>
	void Update() {
		float horizontal = 0f;
		float vertical = 0f;
		// Boarding needs the player within 10 units; leaving goes through fahrzeug_exit.
		if (Input.GetKeyDown(KeyCode.F11)) {
			if (this.inputEnabled) {
				if (this.fahrzeug_exit()) {
					this.freeflight_camera_script.enabled = false;
					this.inside_camera_script.enabled = false;
					this.outside_camera_script.enabled = false;
					this.first_person_controller.SetActiveRecursively(true);
				}
				
			}
			else {
				
				float distance = Vector3.Distance(this.first_person_controller.transform.position, this.transform.position);
				// The distance is measured to the vehicle's origin.
				if (distance<10f) {
		
					this.freeflight_camera_script.enabled = false;
					this.inside_camera_script.enabled = false;
					this.first_person_controller.SetActiveRecursively(false);
					this.outside_camera_script.enabled = true;
					this.outside_camera_script.m_angleX = 0f;
					this.outside_camera_script.m_angleY = 0f;
					this.outside_camera_script.m_distance = 15f;
					this.outside_camera_script.m_minDistance = 10f;
					this.outside_camera_script.m_maxDistance = 30f;
					this.outside_camera_script.m_target = this.transform.Find("body_main/camera_target_outside").transform;
					this.fahrzeug_enter();
				}
			}
		}

		// Without a pilot the axes stay 0, holding the plane with full brake.
		if (this.inputEnabled) {
			horizontal = Input.GetAxis("Horizontal");
			vertical = Input.GetAxis("Vertical");
		}


		// At rest this gives maxSteerAngle; at maxSpeed it gives minSteerAngle. For example, at
		// squared speed 300, t is 0.25 and the range is 15°.
		steer = horizontal * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1f - speed / (maxSpeed * maxSpeed));


		// Zero input applies the full brake.
		if (vertical==0f) {
			brakeTorque = maxBrakeTorque;
		}
		else { 
			brakeTorque = 0f;
			// Opposite input brakes first; below squared speed 0.1 the direction flips, and the
			// brake releases from the next frame.
			if (backwards && vertical > 0f) {
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD) {
					backwards = false;
				}
			}
			if (!backwards && vertical < 0f) {
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD) {
					backwards = true;
				}
			}
		}

		// Torque scales linearly with input, reaching ±maxMotorTorque at full input.
		motorTorque = vertical * maxMotorTorque;


		// Collider rpm × 6 gives degrees per second, scaled here to one frame.
		float roll1 = 6f * Time.deltaTime;

		//hinten
		achse2_reifen.Rotate(0.5f*(achse2_links_wheel_collider.rpm + achse2_rechts_wheel_collider.rpm)* roll1, 0, 0, Space.Self);

		//lenkrad und fahrwerk vorne
		fahrwerk_vorne.localRotation = Quaternion.AngleAxis(steer, transform.up);
		//reifen voren mit lenkung drehen
		achse1_reifen.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_angle, transform.right) * transform.rotation;
		// The front wheel's roll angle, advanced here, is used when its full rotation is rebuilt
		// from steer and body rotation next frame.
		achse1_reifen_angle += 0.5f * (achse1_links_wheel_collider.rpm + achse1_rechts_wheel_collider.rpm) * roll1;






	}


}
