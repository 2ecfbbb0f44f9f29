/*
 * Drives a multi-axle aircraft on the ground through Unity wheel colliders, and lets a
 * first-person player board and leave it with F11. Update reads the keyboard axes, turns them into
 * the steer, motorTorque and brakeTorque fields, and spins the wheel meshes. FixedUpdate pushes
 * those fields onto the colliders and records the squared speed, which Update and fahrzeug_exit
 * read back. Axles 2 and 3 receive drive and brake torque, axle 1 steers, and axles 4 and 5 are
 * only turned visually. Boarding hands the main camera to the orbiting outside camera and hides
 * the player; leaving shows the player again.
 */
using UnityEngine;

public class Flugzeug_747 : MonoBehaviour {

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
	public Transform achse4_reifen;
	public Transform achse5_reifen;
	public WheelCollider achse1_links_wheel_collider;
	public WheelCollider achse1_rechts_wheel_collider;
	public WheelCollider achse2_links_wheel_collider;
	public WheelCollider achse2_rechts_wheel_collider;
	public WheelCollider achse3_links_wheel_collider;
	public WheelCollider achse3_rechts_wheel_collider;
	public WheelCollider achse4_links_wheel_collider;
	public WheelCollider achse4_rechts_wheel_collider;
	public WheelCollider achse5_links_wheel_collider;
	public WheelCollider achse5_rechts_wheel_collider;

	/// <summary>
	/// Squared velocity magnitude, refreshed each physics step, so every threshold compared against
	/// it is squared too.
	/// </summary>
	private float speed;
	private float steer;
	/// <summary>
	/// Flips only once the vehicle is nearly stopped, so opposite input first brakes and then
	/// drives.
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
	/// Needs a child at body_main/exit_position and scene objects named Camera_Main and
	/// First_Person_Controller; if any lookup finds nothing, the dereference here throws.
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
	/// Refuses while squared speed is 5 or more, which is about 2.24 units per second. It also
	/// refuses when the exit script finds no spot; in both cases inputEnabled stays true.
	/// </summary>
	public bool fahrzeug_exit() {
		Vector3 out_pos = Vector3.zero;
		Quaternion out_rot = Quaternion.identity;

		if (this.speed>=5) {
			return false;
		}

		// CheckExit writes the player's placement into out_pos and out_rot through ref.
		if (this.vehicle_exit_script.CheckExit(ref out_pos, ref out_rot)) {
			this.inputEnabled = false;
			this.first_person_controller.transform.position = out_pos;
			this.first_person_controller.transform.rotation = out_rot;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the torques and steer angle that Update last stored; nothing else hands them to the
	/// colliders.
	/// </summary>
	void FixedUpdate() {
		speed = rigidbody.velocity.sqrMagnitude;
		// Read from the marker transform every step, so moving that child takes effect on the next
		// step.
		rigidbody.centerOfMass = centerOfMass.localPosition;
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
		
		// Both sides are squared: with maxSpeed 20, a velocity of 25 units/s (625 > 400) is
		// rescaled to 20 along the same direction.
		if (speed > maxSpeed * maxSpeed) {
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}

	void Update() {
		float horizontal = 0f;
		float vertical = 0f;
		// F11 toggles: while driving it tries to leave; otherwise it boards if the player stands
		// within 10 units of the vehicle's origin.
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
				if (distance<10f) {
		
					this.freeflight_camera_script.enabled = false;
					this.inside_camera_script.enabled = false;
					this.first_person_controller.SetActiveRecursively(false);
					// Orbit starts level at distance 15 and is clamped between 10 and 30 around
					// the body's outside camera target.
					this.outside_camera_script.enabled = true;
					this.outside_camera_script.m_angleX = 0f;
					this.outside_camera_script.m_angleY = 0f;
					this.outside_camera_script.m_distance = 15f;
					this.outside_camera_script.m_minDistance = 10f;
					this.outside_camera_script.m_maxDistance = 30f;
					this.outside_camera_script.m_target = this.transform.Find("body_main/camera_target_outside").transform;
					// Turning input on here means the axes below are already read in this same
					// frame.
					this.fahrzeug_enter();
				}
			}
		}

		// With input off, both axes stay 0, so an unoccupied vehicle gets full brake, zero motor
		// torque and straight wheels.
		if (this.inputEnabled) {
			horizontal = Input.GetAxis("Horizontal");
			vertical = Input.GetAxis("Vertical");
		}


		// Steering range narrows with speed, using t = 1 − speed/maxSpeed². At rest the range is
		// maxSteerAngle 30°; at 10 units/s, speed is 100, t is 0.75 and the range is 25°, so full
		// input steers 25°.
		steer = horizontal * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1f - speed / (maxSpeed * maxSpeed));


		// Releasing the throttle brakes fully.
		if (vertical==0f) {
			brakeTorque = maxBrakeTorque;
		}
		else { 
			brakeTorque = 0f;
			// Forward input while in reverse mode brakes until squared speed falls below 0.1
			// (about 0.32 units/s). Then the mode switches, and the next frame releases the brake;
			// the block below mirrors this for reverse.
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

		// Negative input gives negative torque for reversing, and torque is set even on frames
		// where the brake is on.
		motorTorque = vertical * maxMotorTorque;


		// rpm × 6 is degrees per second (360 / 60), so times deltaTime it gives this frame's turn;
		// each mesh uses the mean of its left and right colliders.
		float roll1 = 6f * Time.deltaTime;

		//hinten
		achse2_reifen.Rotate(0.5f*(achse2_links_wheel_collider.rpm + achse2_rechts_wheel_collider.rpm)* roll1, 0, 0, Space.Self);
		achse3_reifen.Rotate(0.5f*(achse3_links_wheel_collider.rpm + achse3_rechts_wheel_collider.rpm)* roll1, 0, 0, Space.Self);
		achse4_reifen.Rotate(0.5f*(achse4_links_wheel_collider.rpm + achse4_rechts_wheel_collider.rpm)* roll1, 0, 0, Space.Self);
		achse5_reifen.Rotate(0.5f*(achse5_links_wheel_collider.rpm + achse5_rechts_wheel_collider.rpm)* roll1, 0, 0, Space.Self);

		//lenkrad und fahrwerk vorne
		fahrwerk_vorne.localRotation = Quaternion.AngleAxis(steer, transform.up);
		//reifen voren mit lenkung drehen
		achse1_reifen.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_angle, transform.right) * transform.rotation;
		// The front mesh rotation is rebuilt each frame from steer, this roll angle and the body
		// rotation, rather than through Rotate, so steering does not pile up; the angle advanced
		// here shows next frame.
		achse1_reifen_angle += 0.5f * (achse1_links_wheel_collider.rpm + achse1_rechts_wheel_collider.rpm) * roll1;






	}


}
