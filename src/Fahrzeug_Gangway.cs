/*
 * Drives a player-enterable vehicle with four wheel colliders. Update turns keyboard axes into a
 * steer angle and motor and brake torque, and FixedUpdate writes those fields to the colliders,
 * refreshes the squared speed and caps velocity. Because speed is written only in FixedUpdate,
 * Update uses the value from the latest physics step, or 0 before the first one. F11 switches
 * between the first person controller and the vehicle and swaps camera scripts, while
 * fahrzeug_enter and fahrzeug_exit start and stop a three-clip motor sound that SoundControl
 * advances each frame. MainControl and the driving code set light flags on a
 * Fahrzeug_Beleuchtung_Normale_Fahrzeuge found among the children.
 */
using UnityEngine;
public class Fahrzeug_Gangway : MonoBehaviour 
{
	/// <summary>
	/// Compared against squared speed, so the direction flip happens below about 0.32 units per
	/// second.
	/// </summary>
	private const float DIRECTION_CHANGE_THRESHOLD = 0.1F;
	/// <summary>
	/// Index into motorsound, which follows the order of the AudioSource components on
	/// body_main/sound_motor, so at least three are needed.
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
	public Transform achse2_reifen;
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
	/// Squared velocity magnitude rather than speed, so every limit it is compared with is squared
	/// too: maxSpeed*maxSpeed is 400 for the default 20.
	/// </summary>
	private float speed = 0;
	private float steer = 0;
	/// <summary>
	/// Flips only after the vehicle has nearly stopped while the opposite direction is held, and
	/// decides whether Vertical input drives or brakes.
	/// </summary>
	private bool backwards = false;	
	private float motorTorque = 0;
	private float brakeTorque = 0;
	/// <summary>
	/// Accumulated front wheel spin in degrees. It is needed because the front wheel rotation is
	/// rebuilt from scratch each frame rather than rotated step by step.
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
	private AudioSource[] motorsound;
	/// <summary>
	/// -1 is idle, MOTOR_START while the start clip plays, and MOTOR_RUN once the running clip
	/// loops.
	/// </summary>
	private int soundmode_motor;
	private float sound_counter_motor;
	private Fahrzeug_Beleuchtung_Normale_Fahrzeuge fahrzeug_beleuchtungsscript;
	/// <summary>
	/// Finds scene objects by name and by child path. If Camera_Main, First_Person_Controller or a
	/// child path is missing, the member access that follows throws.
	/// </summary>
	void Awake()
	{
		vehicle_exit_object = transform.Find("body_main/exit_position").gameObject;
		vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();
		main_camera = GameObject.Find("Camera_Main");
		first_person_controller = GameObject.Find("First_Person_Controller");
		freeflight_camera_script = main_camera.GetComponent<FreeflightCamera>();
		inside_camera_script = main_camera.GetComponent<VehicleInsideCamera>();
		outside_camera_script = main_camera.GetComponent<VehicleOutsideCamera>();
		fahrzeug_beleuchtungsscript = (Fahrzeug_Beleuchtung_Normale_Fahrzeuge)GetComponentInChildren(typeof(Fahrzeug_Beleuchtung_Normale_Fahrzeuge));
		motorsound = transform.Find("body_main/sound_motor").gameObject.GetComponents<AudioSource>();
		achse1_reifen_links_angle = 0;
		achse1_reifen_rechts_angle = 0;
	}
	void Start()
	{
		soundmode_motor = -1;
		sound_counter_motor = 0;
	}
	/// <summary>
	/// Moves the visual wheel along its local y so that its centre sits one collider radius above
	/// the ground contact, measured along the vehicle's up axis. With no ground hit the wheel stays
	/// put. Example: a centre 0.6 above the hit point with radius 0.4 lowers it by 0.2.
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
	public void fahrzeug_enter()
	{
		inputEnabled = true;
		motorsound[MOTOR_START].Play();
		soundmode_motor = MOTOR_START;
		sound_counter_motor = 0;
	}
	/// <summary>
	/// Refuses while the squared speed is 5 or more (about 2.24 units per second) or when CheckExit
	/// finds no exit pose. On success it places the player at that pose and plays the stop clip.
	/// The return value tells Update whether to switch cameras.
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
			// Keeps SoundControl from touching the clips until the next fahrzeug_enter.
			soundmode_motor = -1;
			return true;
		}
		else	
		{
			return false;
		}
	}
	/// <summary>
	/// After entering, the counter grows by four per second, so the running clip starts about 0.25
	/// s after the start clip; from then on its pitch follows speed.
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
			// Pitch rises linearly with squared speed, from 0.7 at rest to 1.05 at the cap. With
			// maxSpeed 20 and squared speed 200 it is 0.875.
			motorsound[MOTOR_RUN].pitch =  0.7f + (speed/(maxSpeed*maxSpeed))*0.35f;
		}			
	}
	/// <summary>
	/// Applies the values from Update: motor and brake torque go to all four colliders, and
	/// steering goes only to the front pair. The centre of mass is set again every step from the
	/// centerOfMass transform's local position.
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
		// Rescales velocity to exactly maxSpeed and keeps its direction.
		if(speed > maxSpeed*maxSpeed)
		{
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}
	/// <summary>
	/// Toggles light flags on key presses, but only while the player is inside.
	/// </summary>
	void MainControl()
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
				// Indicators cannot be switched while the hazard lights are on, and switching one
				// side clears the other.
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
				// Turning the hazard lights on clears both indicators; turning them off does not
				// restore them.
				if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff == true)
				{
					fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
					fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;					
				}	
			}
		}		
		//warnleuchten an/aus
		if (inputEnabled)
		{
			if (Input.GetKeyDown(KeyCode.V))
			{
				fahrzeug_beleuchtungsscript.warnleuchten_onoff = !fahrzeug_beleuchtungsscript.warnleuchten_onoff;
			}
		}				
	}		
	/// <summary>
	/// Order each frame: F11 enter or exit, input to steer, torque and light flags, visual wheels,
	/// then sound and light keys.
	/// </summary>
	void Update()
	{
		float steer_factor = 0f;
		float motor_factor = 0f;
		//ein-/aussteigen
		if (Input.GetKeyDown(KeyCode.F11))
		{
			if (inputEnabled)
			{
				if (fahrzeug_exit())
				{
					// A successful exit disables all three camera scripts on the main camera and
					// reactivates the first person controller.
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					outside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(true);
				}
			}
			else
			{
				float distance = Vector3.Distance(first_person_controller.transform.position, transform.position);
				// Entering works only within 3 units of the vehicle's pivot. The outside orbit
				// camera is aimed at camera_target_outside before input is enabled.
				if(distance < 3)
				{
					freeflight_camera_script.enabled = false;
					inside_camera_script.enabled = false;
					first_person_controller.SetActiveRecursively(false);
					outside_camera_script.enabled = true;
					outside_camera_script.m_angleX = 0;
					outside_camera_script.m_angleY = 0;
					outside_camera_script.m_distance = 10f;
					outside_camera_script.m_minDistance = 5;
					outside_camera_script.m_maxDistance = 20;
					outside_camera_script. m_target = transform.Find("body_main/camera_target_outside").transform;
					fahrzeug_enter();
				}
			}
		}	
		//Vehicle Input
		if(inputEnabled)
		{
			// Axes are read only while someone is inside. Otherwise both factors stay 0, so an
			// empty vehicle is held by full brake torque.
			steer_factor = Input.GetAxis("Horizontal");
			motor_factor = Input.GetAxis("Vertical");
		}
		// The steering range shrinks with squared speed, from maxSteerAngle at rest to
		// minSteerAngle at the cap. With the defaults 10 to 30 and maxSpeed 20, a squared speed of
		// 200 gives t = 0.5 and 20 degrees at full input. Lerp clamps t, so past the cap the angle
		// stays at minSteerAngle.
		steer = steer_factor * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1 - speed/(maxSpeed*maxSpeed));
		// Releasing the throttle axis brakes fully instead of coasting.
		if(motor_factor == 0)
		{
			brakeTorque = maxBrakeTorque;
		}
		else
		{	
			brakeTorque = 0;	
			// Input against the current direction brakes. The flag flips only once the squared
			// speed is below DIRECTION_CHANGE_THRESHOLD, and from the next frame the same input
			// drives with no brake.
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
		// Motor torque follows the input sign even while braking, so both torques reach the
		// colliders together.
		motorTorque = motor_factor * maxMotorTorque;	
		// Brake lights come on only when braking against held input while the vehicle still moves.
		// The idle brake with no input leaves them off.
		if(brakeTorque > 0 && motor_factor != 0 && speed > DIRECTION_CHANGE_THRESHOLD)
		{
			fahrzeug_beleuchtungsscript.bremslichter_onoff = true;
		}
		else
		{
			fahrzeug_beleuchtungsscript.bremslichter_onoff = false;
		}
		// Reversing lights need the backwards flag and no brake light, so they stay off while a
		// direction change is braking.
		if(backwards && !fahrzeug_beleuchtungsscript.bremslichter_onoff)
		{
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
		}
		else
		{
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;
		}
		// Turns rpm into degrees for this frame, since rpm*360/60 is degrees per second. At 60 rpm
		// and a deltaTime of 0.02, a wheel turns 7.2 degrees.
		float w = 360 * Time.deltaTime / 60f;
		// The single rear wheel transform turns step by step, driven by the left rear collider's
		// rpm.
		achse2_reifen.Rotate(achse2_wheel_collider_links.rpm * w, 0f, 0f, Space.Self);	
		// Rotation is applied right to left: first the vehicle rotation, then the spin about the
		// vehicle's right axis, then the steer about its up axis.
		achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right) * transform.rotation;
		achse1_reifen_links_angle += achse1_wheel_collider_links.rpm * w;
		achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right) * transform.rotation;
		achse1_reifen_rechts_angle += achse1_wheel_collider_rechts.rpm * w;
		// Only the front wheels get their height corrected.
		AdjustWheelHeight(achse1_reifen_links, achse1_wheel_collider_links);
		AdjustWheelHeight(achse1_reifen_rechts, achse1_wheel_collider_rechts);		
		SoundControl();
		MainControl();
	}	
}
