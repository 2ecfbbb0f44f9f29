/*
 * Controls an enterable emergency vehicle. Update maps the Horizontal and Vertical axes to a steer
 * angle and motor and brake torque, and FixedUpdate hands these to four wheel colliders,
 * recomputes the squared speed and caps velocity. F11 moves control between the first person
 * controller and the vehicle by toggling camera scripts on Camera_Main. fahrzeug_enter and
 * fahrzeug_exit set the motor sound state that SoundControl steps through. NotarztMainControl and
 * the driving logic write light, blue light and siren flags on a Fahrzeug_Beleuchtung_Notarzt
 * child component.
 */
using UnityEngine;
public class Fahrzeug_Notarzt : MonoBehaviour 
{
	/// <summary>
	/// This limit applies to squared speed, so a direction change needs real speed below roughly
	/// 0.32 units per second.
	/// </summary>
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1F;
	/// <summary>
	/// Positions in motorsound, in the order the AudioSource components sit on the sound_motor
	/// child; three components are expected.
	/// </summary>
	private const int MOTOR_START = 0;
	private const int MOTOR_RUN = 1;
	private const int MOTOR_STOP = 2;
	private const int BLINKER_START = 0;
	private const int BLINKER_LOOP = 1;
	public bool inputEnabled = false;
	public Transform centerOfMass;
	public Transform achse1_reifen_links;	
	public Transform achse1_reifen_rechts;	
	public Transform achse2_reifen_links;
	public Transform achse2_reifen_rechts;
	public float maxSpeed = 20;
	public float minSteerAngle = 10;
	public float maxSteerAngle = 30;
	public float maxMotorTorque = 30;
	public float maxBrakeTorque = 90;
	public WheelCollider achse1_wheel_collider_links;
	public WheelCollider achse1_wheel_collider_rechts;
	public WheelCollider achse2_wheel_collider_links;
	public WheelCollider achse2_wheel_collider_rechts;
	/// <summary>
	/// Holds velocity.sqrMagnitude, written in FixedUpdate and read by Update, SoundControl and
	/// fahrzeug_exit.
	/// </summary>
	private float speed = 0;
	private float steer = 0;
	/// <summary>
	/// Tells whether negative Vertical input currently means reversing. It changes only near
	/// standstill.
	/// </summary>
	private bool backwards = false;	
	private float motorTorque = 0;
	private float brakeTorque = 0;
	/// <summary>
	/// Front wheel spin angle carried between frames, because each frame those wheels get an
	/// absolute rotation.
	/// </summary>
	private float achse1_reifen_links_angle = 0;
	private float achse1_reifen_rechts_angle = 0;
	private GameObject vehicle_exit_object;
	private VehicleExit vehicle_exit_script;
	private GameObject main_camera;
	private GameObject first_person_controller;
	private FreeflightCamera freeflight_camera_script;
	private VehicleInsideCamera inside_camera_script;
	private VehicleOutsideCamera outside_camera_script;
	private Fahrzeug_Beleuchtung_Notarzt fahrzeug_beleuchtungsscript;
	/// <summary>
	/// Child object holding the motor AudioSources.
	/// </summary>
	private GameObject audio_source_motor;
	private AudioSource[] motorsound;
	/// <summary>
	/// -1 is silent or exited, 0 is the start clip playing, 1 is the running loop with speed-driven
	/// pitch.
	/// </summary>
	private int soundmode_motor;
	private float sound_counter_motor;
	/// <summary>
	/// Caches scene objects found by name and child path. A missing name or path leaves a null that
	/// throws at the next member access.
	/// </summary>
	void Awake()
	{
		vehicle_exit_object = transform.Find("body_main/exit_position").gameObject;
		vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();		
		first_person_controller = GameObject.Find("First_Person_Controller");
		main_camera = GameObject.Find("Camera_Main");
		freeflight_camera_script = main_camera.GetComponent<FreeflightCamera>();
		inside_camera_script = main_camera.GetComponent<VehicleInsideCamera>();
		outside_camera_script = main_camera.GetComponent<VehicleOutsideCamera>();
		fahrzeug_beleuchtungsscript = (Fahrzeug_Beleuchtung_Notarzt)GetComponentInChildren(typeof(Fahrzeug_Beleuchtung_Notarzt));	
		audio_source_motor = transform.Find("body_main/sound_motor").gameObject;
		motorsound = audio_source_motor.GetComponents<AudioSource>();
	}
	void Start()
	{
		soundmode_motor = -1;
		sound_counter_motor = 0;
	}
	/// <summary>
	/// Sets the visual wheel's local y so that its centre lies one radius above the collider's
	/// ground hit along the vehicle's up axis, and leaves it alone when the wheel is airborne.
	/// Example: a measured height of 0.5 with radius 0.35 moves it down 0.15.
	/// </summary>
	void AdjustWheelHeight(Transform wheelTransform, WheelCollider wheelCollider)
	{
		WheelHit wheel_hit;
		Vector3 w = wheelTransform.localPosition;
		if (wheelCollider.GetGroundHit(out wheel_hit))
		{
			w.y = w.y - (Vector3.Dot(wheelTransform.position - wheel_hit.point, transform.up) - wheelCollider.radius);
			wheelTransform.localPosition = w;
		}
	}
	/// <summary>
	/// Enables driving input and starts the start clip, with the counter reset so SoundControl can
	/// time the switch to the running loop.
	/// </summary>
	public void fahrzeug_enter()
	{
		inputEnabled = true;
		motorsound[MOTOR_START].Play();
		soundmode_motor = MOTOR_START;
		sound_counter_motor = 0;
	}		
	/// <summary>
	/// Returns false while the squared speed is 5 or more, or when CheckExit reports no free exit.
	/// Otherwise it moves the player to the exit pose, switches from the running clip to the stop
	/// clip and returns true.
	/// </summary>
	public bool fahrzeug_exit()
	{
		Vector3 exit_position = Vector3.zero;
		Quaternion exit_orientation = Quaternion.identity;	
		if(speed >= 5) {return false;}
		if(vehicle_exit_script.CheckExit(ref exit_position, ref exit_orientation))
		{
			inputEnabled = false;
			first_person_controller.transform.position = exit_position;
			first_person_controller.transform.rotation = exit_orientation;			
			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();
			// With -1, SoundControl leaves all clips alone until the next fahrzeug_enter.
			soundmode_motor = -1;
			return true;
		}
		else	
		{
			return false;
		}
	}
	/// <summary>
	/// The counter rises by 4 per second, so about 0.25 s after entering the running loop starts
	/// and the state moves to MOTOR_RUN.
	/// </summary>
	void SoundControl()
	{
		if(soundmode_motor == MOTOR_START)
		{
			sound_counter_motor += Time.deltaTime * 4;
			if (sound_counter_motor >= 1)
			{
				motorsound[MOTOR_RUN].Play();
				sound_counter_motor = 0;
				soundmode_motor = MOTOR_RUN;
			}
		}
		if (soundmode_motor == MOTOR_RUN)
		{
			// Pitch is 0.7 plus 0.35 times squared speed over the squared cap. Example with
			// maxSpeed 20: squared speed 100 gives 0.7875, and the cap gives 1.05.
			motorsound[MOTOR_RUN].pitch =  0.7f + (speed/(maxSpeed*maxSpeed))*0.35f;
		}
	}			
	/// <summary>
	/// Pushes the torque and steer from Update into the colliders: drive and brake on all four
	/// wheels, steer on the front axle only. The centre of mass comes from the centerOfMass
	/// transform's local position every step.
	/// </summary>
	void FixedUpdate () 
	{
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
		// Squared speed above the squared cap rescales velocity to length maxSpeed, keeping its
		// direction.
		if(speed > maxSpeed*maxSpeed)
		{
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}
	/// <summary>
	/// Handles light, blue light and siren keys, each press toggling its flag, only while occupied.
	/// </summary>
	void NotarztMainControl()
	{
		//licht an/aus
		if (inputEnabled)
		{
			if (Input.GetKeyDown(KeyCode.Q))
			{
				fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff;	
			}
		}			
		if (inputEnabled)
		{		
			//blinker links an/aus
			if (Input.GetKeyDown(KeyCode.Y))
			{
				// With the hazard lights on, indicator keys are ignored. Otherwise a side toggles
				// and the opposite side is cleared.
				if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false)
				{			
					fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
					fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
				}
			}	
			//blinker rechts an/aus
			if (Input.GetKeyDown(KeyCode.C))
			{
				if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false)
				{
					fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
					fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
				}
			}			
		}		
		//warnblinklicht an/aus
		if (inputEnabled)
		{
			if (Input.GetKeyDown(KeyCode.X))
			{
				fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
				// Switching the hazard lights on turns off both indicators; switching them off
				// does not restore them.
				if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff == true)
				{
					fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
					fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;					
				}	
			}
		}		
		if (inputEnabled)
		{
			//blaulicht an/aus
			if (Input.GetKeyDown(KeyCode.V))
			{
				// V toggles the blue light and B the siren, independently of each other and of the
				// other lights.
				fahrzeug_beleuchtungsscript.blaulicht_onoff = !fahrzeug_beleuchtungsscript.blaulicht_onoff;
			}
			//martinshorn an/aus
			if (Input.GetKeyDown(KeyCode.B))
			{
				fahrzeug_beleuchtungsscript.martinshorn_onoff = !fahrzeug_beleuchtungsscript.martinshorn_onoff;
			}		
		}	
	}		
	/// <summary>
	/// Per frame: F11 enter or exit, input mapping, brake and reversing-light logic, wheel visuals,
	/// then SoundControl and NotarztMainControl.
	/// </summary>
	void Update()
	{
		float steer_factor = 0f;
		float motor_factor = 0f;
		//einsteigen/aussteigen
		if (Input.GetKeyDown(KeyCode.F11))
		{
			if (inputEnabled)
			{
				if (fahrzeug_exit())
				{
					// After a successful exit all three camera scripts are turned off and the
					// first person controller is reactivated.
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					outside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(true);
				}
			}
			else
			{
				float distance = Vector3.Distance(first_person_controller.transform.position, transform.position);
				// Entry is allowed only within 2 units of the vehicle's pivot. It sets up the
				// outside orbit camera at distance 6 (4 to 8) on camera_target_outside, then calls
				// fahrzeug_enter.
				if(distance < 2)
				{
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(false);
					outside_camera_script.enabled = true;
					outside_camera_script.m_angleX = 0;
					outside_camera_script.m_angleY = 0;
					outside_camera_script.m_distance = 6f;
					outside_camera_script.m_minDistance = 4;
					outside_camera_script.m_maxDistance = 8;
					outside_camera_script. m_target = transform.Find("body_main/camera_target_outside").transform;
					fahrzeug_enter();
				}
			}			
		}	
		//Vehicle Input
		if(inputEnabled)
		{
			// Without a driver, both factors stay 0 and the code below applies full brake torque.
			steer_factor = Input.GetAxis("Horizontal");
			motor_factor = Input.GetAxis("Vertical");
		}
		// The steering limit runs from maxSteerAngle at standstill to minSteerAngle at the cap.
		// Example, defaults 10 to 30 and maxSpeed 20: squared speed 100 gives t = 0.75 and 25
		// degrees at full input. Lerp clamps t to 0..1.
		steer = steer_factor * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1 - speed/(maxSpeed*maxSpeed));
		// No throttle input means full braking, which also holds a parked vehicle.
		if(motor_factor == 0)
		{
			brakeTorque = maxBrakeTorque;
		}
		else
		{	
			brakeTorque = 0;	
			// Holding the opposite direction brakes first. When squared speed drops below
			// DIRECTION_CHANGE_THRESHOLD the flag flips, and from the next frame brakeTorque stays
			// 0 for that input.
			if(backwards && motor_factor > 0)
			{
				brakeTorque = maxBrakeTorque;
				if(speed < DIRECTION_CHANGE_THRESHOLD) {backwards = false;}
			}
			if(!backwards && motor_factor < 0)
			{
				brakeTorque = maxBrakeTorque;
				if(speed < DIRECTION_CHANGE_THRESHOLD) {backwards = true;}
			}
		}
		// Motor torque is set from the input even while brakeTorque is nonzero.
		motorTorque = motor_factor * maxMotorTorque;	
		// Brake lights mean braking against held input while still moving. The parking brake with
		// no input does not light them.
		if(brakeTorque > 0 && motor_factor != 0 && speed > DIRECTION_CHANGE_THRESHOLD)
		{
			fahrzeug_beleuchtungsscript.bremslichter_onoff = true;
		}
		else
		{
			fahrzeug_beleuchtungsscript.bremslichter_onoff = false;
		}
		// Reversing lights need backwards and no brake light, so they stay dark during the braking
		// part of a direction change.
		if(backwards && !fahrzeug_beleuchtungsscript.bremslichter_onoff)
		{
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
		}
		else
		{
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;
		}
		// Degrees per rpm for this frame: 360/60 turns rpm into degrees per second. Example: 120
		// rpm at deltaTime 0.02 turns 14.4 degrees.
		float w = 360 * Time.deltaTime / 60f;
		// Each rear wheel turns step by step from its own collider's rpm.
		achse2_reifen_links.Rotate(achse2_wheel_collider_links.rpm * w, 0f, 0f, Space.Self);	
		achse2_reifen_rechts.Rotate(achse2_wheel_collider_rechts.rpm * w, 0f, 0f, Space.Self);
		// Quaternions apply right to left: vehicle rotation, then the spin about the vehicle's
		// right axis, then the steer about its up axis.
		achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right) * transform.rotation;
		achse1_reifen_links_angle += achse1_wheel_collider_links.rpm * w;
		achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right) * transform.rotation;
		achse1_reifen_rechts_angle += achse1_wheel_collider_rechts.rpm * w;
		// All four visual wheels follow their colliders' ground contact.
		AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
		AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);
		AdjustWheelHeight(achse2_reifen_links, achse2_wheel_collider_links);
		AdjustWheelHeight(achse2_reifen_rechts, achse2_wheel_collider_rechts);				
		SoundControl();
		NotarztMainControl();
	}	
}
