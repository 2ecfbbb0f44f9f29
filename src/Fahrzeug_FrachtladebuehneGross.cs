/*
 * Drives a six-wheeled platform vehicle. Update turns keyboard input into steering, motor and
 * brake values kept in fields, which FixedUpdate writes onto the six WheelColliders while capping
 * speed. The speed field is squared velocity, shared between both update loops, so its thresholds
 * are squared. F11 swaps between on-foot and driving through fahrzeug_enter and fahrzeug_exit,
 * which also start and stop the engine sounds. Platform movement runs through a four-state cycle
 * driven by two animation clips, and lights are set via flags on a child lighting component.
 */
using UnityEngine;

public class Fahrzeug_FrachtladebuehneGross : MonoBehaviour {
	/// <summary>
	/// Squared speed below which holding the opposite direction switches between forward and
	/// reverse mode.
	/// </summary>
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1f;
	private const int MOTOR_START = 0;
	private const int MOTOR_RUN = 1;
	private const int MOTOR_STOP = 2;
	private const int BLINKER_START = 0;
	private const int BLINKER_LOOP = 1;
	
	/// <summary>
	/// Unten and Oben accept key presses; Heben and Senken end when Update sees their clip finish.
	/// </summary>
	public enum LadebuehneState
	{
		Unten,
		Heben,
		Oben,
		Senken
	}
	
	/// <summary>
	/// True while the player is driving; controls whether axes and keys are read.
	/// </summary>
	public bool inputEnabled;
	
	public Transform centerOfMass;
	public Transform achse1_reifen_links;
	public Transform achse1_reifen_rechts;
	public Transform achse2_reifen_links;
	public Transform achse2_reifen_rechts;
	public Transform achse3_reifen_links;
	public Transform achse3_reifen_rechts;
	
	public WheelCollider achse1_wheel_collider_links;
	public WheelCollider achse1_wheel_collider_rechts;
	public WheelCollider achse2_wheel_collider_links;
	public WheelCollider achse2_wheel_collider_rechts;
	public WheelCollider achse3_wheel_collider_links;
	public WheelCollider achse3_wheel_collider_rechts;
	
	public float maxSpeed = 20;
	public float minSteerAngle = 10;
	public float maxSteerAngle = 30;
	public float maxMotorTorque = 30;
	public float maxBrakeTorque = 90;
		
	public LadebuehneState ladebuehneState;
	
	/// <summary>
	/// Squared velocity magnitude; 400 corresponds to the default maxSpeed of 20.
	/// </summary>
	private float speed;
	private float steer;
	/// <summary>
	/// Current driving mode; only changes once the vehicle is almost stationary.
	/// </summary>
	private bool backwards;
	
	private float motorTorque;
	private float brakeTorque;
	
	/// <summary>
	/// Roll angle in degrees accumulated for the two steered wheels, used to rebuild their rotation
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
	/// <summary>
	/// Expects start, run and stop clips at indices 0, 1 and 2 of sound_motor.
	/// </summary>
	private AudioSource[] motorsound;
	/// <summary>
	/// -1 while the engine is off.
	/// </summary>
	private int soundmode_motor;
	private float sound_counter_motor;
	
	private Fahrzeug_Beleuchtung_Normale_Fahrzeuge fahrzeug_beleuchtungsscript;
	
	private Animation animLadebuehne;
	private AnimationState animStateLadebuehneHeben;
	private AnimationState animStateLadebuehneSenken;
	
	/// <summary>
	/// Resolves children and scene objects by name once; Find on a missing exit_position,
	/// sound_motor, main_null or Camera_Main makes the chained call throw.
	/// </summary>
	void Awake() {
		vehicle_exit_object = transform.Find("exit_position").gameObject;
		vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();

		main_camera = GameObject.Find("Camera_Main");
		first_person_controller = GameObject.Find("First_Person_Controller");		
		
		freeflight_camera_script = main_camera.GetComponent<FreeflightCamera>();
		inside_camera_script = main_camera.GetComponent<VehicleInsideCamera>();
		outside_camera_script = main_camera.GetComponent<VehicleOutsideCamera>();
		
		fahrzeug_beleuchtungsscript = gameObject.GetComponentInChildren<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>();
		
		motorsound = transform.Find("sound_motor").gameObject.GetComponents<AudioSource>();
		
		achse1_reifen_links_angle = 0;
		achse1_reifen_rechts_angle = 0;
			
		ladebuehneState = LadebuehneState.Unten;
		animLadebuehne = transform.Find("main_null").GetComponent<Animation>();
		animStateLadebuehneHeben = animLadebuehne["heben"];
		// ClampForever freezes each clip on its last frame, keeping the platform in the reached
		// position.
		animStateLadebuehneHeben.wrapMode = WrapMode.ClampForever;
		animStateLadebuehneSenken = animLadebuehne["senken"];
		animStateLadebuehneSenken.wrapMode = WrapMode.ClampForever;
	}

	void Start()
	{
		soundmode_motor = -1;
		sound_counter_motor = 0;
	}
	
	/// <summary>
	/// Shifts the visual wheel on local y by the gap between rim and ground. The gap is measured
	/// along the vehicle's up axis as centre-to-hit distance minus radius. A centre 0.55 above the
	/// hit with radius 0.5 moves it down 0.05. With no ground hit, the position is unchanged.
	/// </summary>
	void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider) {
		
		WheelHit	hit;
		Vector3		dummyCenter = wheelTransform.localPosition;

		if (wheelCollider.GetGroundHit(out hit)) {
			dummyCenter.y -= Vector3.Dot(wheelTransform.position - hit.point, transform.up) - wheelCollider.radius;
			wheelTransform.localPosition = dummyCenter;
		}
	}
	
	/// <summary>
	/// Enables input and starts the start sound; SoundControl follows it with the running loop.
	/// </summary>
	public void fahrzeug_enter() {
		inputEnabled = true;
		
		motorsound[MOTOR_START].Play();
		
		soundmode_motor = MOTOR_START;
		sound_counter_motor = 0;
	}
	
	/// <summary>
	/// Leaving needs squared speed under 5 (about 2.24 units per second) and a free spot from
	/// VehicleExit. Otherwise it returns false and the player stays inside with input enabled.
	/// </summary>
	public bool fahrzeug_exit() {
		Vector3 playerExitPos = Vector3.zero;
		Quaternion playerExitRotation = Quaternion.identity;
		
		if ( speed >= 5 ) return false;
		
		if ( vehicle_exit_script.CheckExit(ref playerExitPos, ref playerExitRotation) ) {
			inputEnabled = false;
			first_person_controller.transform.position = playerExitPos;
			first_person_controller.transform.rotation = playerExitRotation;
			
			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();
			
			soundmode_motor = -1;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// With the counter rising four units per second, the run loop begins after about 0.25 s. Its
	/// pitch is 0.7 plus 0.35 times the squared-speed fraction, e.g. squared speed 200 of 400 gives
	/// 0.875.
	/// </summary>
	private void SoundControl()  {
		if ( soundmode_motor == MOTOR_START ) {
			sound_counter_motor+=Time.deltaTime*4;
			
			if ( sound_counter_motor >= 1 ) {
				motorsound[MOTOR_RUN].Play();
				sound_counter_motor = 0;
				soundmode_motor = MOTOR_RUN;
			}
		}
		
		if ( soundmode_motor == MOTOR_RUN ) {
			motorsound[MOTOR_RUN].pitch = 0.7f + speed/(maxSpeed*maxSpeed)*0.35f;
		}
	}

	/// <summary>
	/// Uses values Update set last frame: all six wheels get the same motor and brake torque, only
	/// axle 1 steers. Velocity above maxSpeed is scaled back to maxSpeed in the same direction.
	/// </summary>
	void FixedUpdate() {
		
		speed = rigidbody.velocity.sqrMagnitude;

		// Set every step so the centerOfMass transform can be moved at runtime.
		rigidbody.centerOfMass = centerOfMass.localPosition;
		
		achse1_wheel_collider_links.motorTorque			= motorTorque;
		achse1_wheel_collider_rechts.motorTorque		= motorTorque;
		achse2_wheel_collider_links.motorTorque			= motorTorque;
		achse2_wheel_collider_rechts.motorTorque		= motorTorque;
		achse3_wheel_collider_links.motorTorque			= motorTorque;
		achse3_wheel_collider_rechts.motorTorque		= motorTorque;
		
		achse1_wheel_collider_links.brakeTorque			= brakeTorque;
		achse1_wheel_collider_rechts.brakeTorque		= brakeTorque;
		achse2_wheel_collider_links.brakeTorque			= brakeTorque;
		achse2_wheel_collider_rechts.brakeTorque		= brakeTorque;
		achse3_wheel_collider_links.brakeTorque			= brakeTorque;
		achse3_wheel_collider_rechts.brakeTorque		= brakeTorque;
						
		achse1_wheel_collider_links.steerAngle 			= steer;
		achse1_wheel_collider_rechts.steerAngle 		= steer;

		if (speed > maxSpeed*maxSpeed) {
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
		
	}
	
	private void MainControl()  {
		// Keys are handled only while driving.
		if (!inputEnabled) return;
		
		// Raising starts only from Unten and lowering (on PageDown release) only from Oben, so the
		// platform cannot reverse mid-movement.
		if ( Input.GetKeyDown(KeyCode.PageUp) ) {
			if ( ladebuehneState == LadebuehneState.Unten ) {
				animLadebuehne.Stop("senken");
				animLadebuehne.Play("heben");
				ladebuehneState = LadebuehneState.Heben;
			}
		}
		
		if ( Input.GetKeyUp(KeyCode.PageDown) ) {
			if ( ladebuehneState == LadebuehneState.Oben) {
				animLadebuehne.Stop("heben");
				animLadebuehne.Play("senken");
				ladebuehneState = LadebuehneState.Senken;
			}
		}
		
		if ( Input.GetKeyDown(KeyCode.Q) ) {
			fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff;
		}
		
		// Hazard lights lock the indicators; each indicator key turns the opposite side off.
		if ( !fahrzeug_beleuchtungsscript.warnblinklicht_onoff ) 
		{
			if ( Input.GetKeyDown(KeyCode.Y) && !fahrzeug_beleuchtungsscript.warnblinklicht_onoff ) {
				fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
			}
			
			if ( Input.GetKeyDown(KeyCode.C) && !fahrzeug_beleuchtungsscript.warnblinklicht_onoff ) {
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
			}
		}
		
		// Enabling hazards clears both indicators so they do not stay set underneath.
		if ( Input.GetKeyDown(KeyCode.X) )
		{
			fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
			
			if ( fahrzeug_beleuchtungsscript.warnblinklicht_onoff == true )
			{
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
			}
		}
		
		if ( Input.GetKeyDown(KeyCode.V) )
		{
			fahrzeug_beleuchtungsscript.warnleuchten_onoff = !fahrzeug_beleuchtungsscript.warnleuchten_onoff;
		}
	}
	
	void Update() {
		float steerInput = 0;
		float torque = 0;
		
		// Clamping lets the end-of-clip checks below compare against exactly 1.
		animStateLadebuehneHeben.normalizedTime = Mathf.Clamp01( animStateLadebuehneHeben.normalizedTime );
		animStateLadebuehneSenken.normalizedTime = Mathf.Clamp01( animStateLadebuehneSenken.normalizedTime );
		
		if ( ladebuehneState == LadebuehneState.Heben ) {
			if ( animStateLadebuehneHeben.normalizedTime >= 1 ) {
				ladebuehneState = LadebuehneState.Oben; 
			}
		}
		else if ( ladebuehneState == LadebuehneState.Senken ) {
			if ( animStateLadebuehneSenken.normalizedTime >= 1 ) {
				ladebuehneState = LadebuehneState.Unten; 
			}
		}
		
		// Exit swaps back to the on-foot controller only when fahrzeug_exit succeeds. Entry
		// requires a distance under 3 and sets the outside camera to distance 6 within 4 to 8.
		if ( Input.GetKeyDown(KeyCode.F11) ) {
			if ( inputEnabled ) {
				if ( fahrzeug_exit() )	{
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					outside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(true);
				}
			}
			else
			{
				float distance = Vector3.Distance(first_person_controller.transform.position,transform.position);
				if ( distance < 3 ) {
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(false);
					outside_camera_script.enabled = true;
					outside_camera_script.m_angleX = 0;
					outside_camera_script.m_angleY = 0;
					outside_camera_script.m_distance = 6;
					outside_camera_script.m_minDistance = 4;
					outside_camera_script.m_maxDistance = 8;
					outside_camera_script.m_target = transform.Find("camera_target_outside").transform;
					
					fahrzeug_enter();
				}
			}
		}
		
		// Zero input when not driving means full brakes hold the vehicle.
		if ( inputEnabled ) {
			steerInput = Input.GetAxis("Horizontal");
			torque = Input.GetAxis("Vertical");
		}
		

		
		// The limit falls from maxSteerAngle at rest to minSteerAngle at maxSpeed. With defaults
		// and squared speed 200, t is 0.5 and the limit is 20 degrees; input 0.5 then steers 10.
		steer = steerInput * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1 - speed/(maxSpeed*maxSpeed));
			
		// Input against the current mode brakes fully until nearly stopped, then flips backwards
		// so the same input starts driving that way. No input brakes fully without flipping.
		if (torque == 0)
			brakeTorque = maxBrakeTorque;
		else
		{
			brakeTorque = 0;		
	
			if (backwards && torque > 0) {
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD)
					backwards = false;
			}
			if (!backwards && torque < 0) {
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD)
					backwards = true;
			}
		}
		
		// Applied alongside any brake torque set above.
		motorTorque = torque * maxMotorTorque;
		
		// Brake lights only while braking against held input and still moving; resting brakes with
		// no input leave them off.
		if ( brakeTorque > 0 && torque != 0 && speed > DIRECTION_CHANGE_THRESHOLD) {
			fahrzeug_beleuchtungsscript.bremslichter_onoff = true;
		} else {
			fahrzeug_beleuchtungsscript.bremslichter_onoff = false;
		}
		
		// Reversing lights while in reverse mode and not braking.
		if ( backwards && fahrzeug_beleuchtungsscript.bremslichter_onoff == false ) {
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
		} else {
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;
		}
	
		
		// Multiplying rpm by 6 gives degrees per second; 100 rpm at 0.01 s turns 6 degrees.
		float refVelocity = 6 * Time.deltaTime;
		
		achse2_reifen_links.Rotate( achse2_wheel_collider_links.rpm * refVelocity, 0, 0, Space.Self );
		achse2_reifen_rechts.Rotate( achse2_wheel_collider_rechts.rpm * refVelocity, 0, 0, Space.Self );
		achse3_reifen_links.Rotate( achse3_wheel_collider_links.rpm * refVelocity, 0, 0, Space.Self );
		achse3_reifen_rechts.Rotate( achse3_wheel_collider_rechts.rpm * refVelocity, 0, 0, Space.Self );
		
		// Each steered wheel's rotation is rebuilt from steer about the vehicle's up axis and
		// accumulated roll about its right axis, applied to the body rotation.
		achse1_reifen_links.rotation = (Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right)) * transform.rotation;
		achse1_reifen_links_angle += achse1_wheel_collider_links.rpm * refVelocity;

		achse1_reifen_rechts.rotation = (Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right)) * transform.rotation;		
		achse1_reifen_rechts_angle += achse1_wheel_collider_rechts.rpm * refVelocity; 
		
		
		
		// Height adjustment runs for axles 1 and 2 here.
		AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
		AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);
		AdjustWheelHeight(achse2_reifen_links, achse2_wheel_collider_links);
		AdjustWheelHeight(achse2_reifen_rechts, achse2_wheel_collider_rechts);
		
		// Engine sound and key handling run after driving values are set for this frame.
		SoundControl();
		
		MainControl();
	}
}
