/*
 * Lets a player drive a three-axle aircraft on the ground and get in or out with F11. Update
 * converts keyboard axes into stored steer, drive and brake values and animates the wheel meshes.
 * FixedUpdate copies those values onto the wheel colliders, caps the speed and records the squared
 * speed that Update and fahrzeug_exit depend on. Boarding switches the main camera to an orbiting
 * outside view and deactivates the first-person player; exiting places the player at a spot from
 * the exit script.
 */
using UnityEngine;

public class Flugzeug_Antonov : MonoBehaviour {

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
	public Transform achse3_reifen;
	public WheelCollider achse1_links_wheel_collider;
	public WheelCollider achse1_rechts_wheel_collider;
	public WheelCollider achse2_links_wheel_collider;
	public WheelCollider achse2_rechts_wheel_collider;
	public WheelCollider achse3_links_wheel_collider;
	public WheelCollider achse3_rechts_wheel_collider;

	/// <summary>
	/// Holds velocity.sqrMagnitude, not the speed itself; compare against squared values.
	/// </summary>
	private float speed;
	private float steer;
	/// <summary>
	/// Travel direction used to decide whether opposite input brakes or drives.
	/// </summary>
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
	/// Requires body_main/exit_position under this vehicle and the Camera_Main and
	/// First_Person_Controller scene objects; a missing one throws here.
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

	public bool fahrzeug_exit() {
		Vector3 out_pos = Vector3.zero;
		Quaternion out_rot = Quaternion.identity;

		// Squared threshold, so leaving is allowed only below about 2.24 units per second.
		if (this.speed>=5) {
			return false;
		}

		// On success the player is moved to the spot CheckExit wrote into the ref arguments, and
		// driving input is turned off.
		if (this.vehicle_exit_script.CheckExit(ref out_pos, ref out_rot)) {
			this.inputEnabled = false;
			this.first_person_controller.transform.position = out_pos;
			this.first_person_controller.transform.rotation = out_rot;
			return true;
		}
		return false;
	}

	void FixedUpdate() {
		// Written here and read in Update, so steering and direction changes use the speed from
		// the latest physics step.
		speed = rigidbody.velocity.sqrMagnitude;
		rigidbody.centerOfMass = centerOfMass.localPosition;
		// Drive and brake go to axles 2 and 3; axle 1 only steers.
		achse2_links_wheel_collider.motorTorque = motorTorque;
		achse2_rechts_wheel_collider.motorTorque = motorTorque;
		achse3_links_wheel_collider.motorTorque = motorTorque;
		achse3_rechts_wheel_collider.motorTorque = motorTorque;
		achse2_links_wheel_collider.brakeTorque = brakeTorque;
		achse2_rechts_wheel_collider.brakeTorque = brakeTorque;
		achse3_links_wheel_collider.brakeTorque = brakeTorque;
		achse3_rechts_wheel_collider.brakeTorque = brakeTorque;
		achse1_links_wheel_collider.steerAngle = steer;
		achse1_rechts_wheel_collider.steerAngle = steer;
		
		// Rescales an over-fast velocity to exactly maxSpeed while keeping its direction.
		if (speed > maxSpeed * maxSpeed) {
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}

	void Update() {
		float horizontal = 0f;
		float vertical = 0f;
		// Exiting disables all three camera scripts and reactivates the player; entering is
		// allowed only within 20 units.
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
				if (distance<20f) {
		
					this.freeflight_camera_script.enabled = false;
					this.inside_camera_script.enabled = false;
					this.first_person_controller.SetActiveRecursively(false);
					// The outside camera orbits body_main/camera_target_outside, starting at
					// distance 15 and kept between 10 and 30.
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

		// Axes stay 0 when nobody is aboard, which gives full brake and no drive.
		if (this.inputEnabled) {
			horizontal = Input.GetAxis("Horizontal");
			vertical = Input.GetAxis("Vertical");
		}


		// t runs from 1 at rest to 0 at maxSpeed, so steering shrinks from 30° to 10°; at squared
		// speed 200 with maxSpeed 20, t is 0.5 and the range is 20°.
		steer = horizontal * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1f - speed / (maxSpeed * maxSpeed));


		// No throttle means full brake.
		if (vertical==0f) {
			brakeTorque = maxBrakeTorque;
		}
		else { 
			brakeTorque = 0f;
			// Braking against the reverse motion continues until squared speed is under 0.1; then
			// backwards clears and the brake lifts on the next frame.
			if (backwards && vertical > 0f) {
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD) {
					backwards = false;
				}
			}
			// Mirror case: reverse input while moving forward brakes, then switches to reverse
			// once nearly stopped.
			if (!backwards && vertical < 0f) {
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD) {
					backwards = true;
				}
			}
		}

		// Sign of the input sets the drive direction.
		motorTorque = vertical * maxMotorTorque;


		// Multiplying collider rpm by 6 × deltaTime turns revolutions per minute into degrees for
		// this frame.
		float roll1 = 6f * Time.deltaTime;

		//hinten
		achse2_reifen.Rotate(0.5f*(achse2_links_wheel_collider.rpm + achse2_rechts_wheel_collider.rpm)* roll1, 0, 0, Space.Self);
		// Each mesh spins by the mean of its left and right colliders' rpm.
		achse3_reifen.Rotate(0.5f*(achse3_links_wheel_collider.rpm + achse3_rechts_wheel_collider.rpm)* roll1, 0, 0, Space.Self);

		//lenkrad und fahrwerk vorne
		fahrwerk_vorne.localRotation = Quaternion.AngleAxis(steer, transform.up);
		//reifen voren mit lenkung drehen
		achse1_reifen.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_angle, transform.right) * transform.rotation;
		// Accumulated roll used when the front wheel's absolute rotation is composed from steer,
		// roll and body rotation next frame.
		achse1_reifen_angle += 0.5f * (achse1_links_wheel_collider.rpm + achse1_rechts_wheel_collider.rpm) * roll1;






	}


}
