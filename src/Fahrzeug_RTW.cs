/*
 * Drives a four-wheeled ambulance through Unity WheelColliders and moves the first-person player
 * in and out of it with F3. Update turns input axes into steering, motor torque and brake torque
 * fields, and FixedUpdate hands those to the colliders and caps the velocity. Speed is the squared
 * velocity magnitude, so all speed limits and the steering and pitch blends use squared values.
 * Each frame Update also animates and grounds the wheel meshes and steps the engine sound. While
 * input is enabled, it forwards keys for lights, blue light and siren to the lighting component.
 */
using UnityEngine;

public class Fahrzeug_RTW : MonoBehaviour
{
	/// <summary>
	/// Applies to the squared speed, about 0.32 units per second actually; below it the direction
	/// flag may flip, above it braking lights the brake lamps.
	/// </summary>
	private const float DIRECTION_CHANGE_THRESHOLD=0.1f;
	
	/// <summary>
	/// Index positions in motorsound; the AudioSource components must be ordered start, run, stop.
	/// </summary>
	private const int MOTOR_START=0;
	private const int MOTOR_RUN=1;
	private const int MOTOR_STOP=2;
	
	private const int BLINKER_START=0;
	private const int BLINKER_LOOP=1;

	// deaktiviert Fahrzeugeingabe wenn false
	public bool inputEnabled;	
	
	public Transform centerOfMass;
	public Transform achse1_reifen_links;
    public Transform achse1_reifen_rechts;
    public Transform achse2_reifen_links;
    public Transform achse2_reifen_rechts;
   
	public WheelCollider achse1_wheel_collider_links;
	public WheelCollider achse1_wheel_collider_rechts;
	public WheelCollider achse2_wheel_collider_links;
	public WheelCollider achse2_wheel_collider_rechts;
	
	public float maxSpeed=20.0f;
	/// <summary>
	/// Lock used at top speed, widening to maxSteerAngle when stopped.
	/// </summary>
	public float minSteerAngle=15.0f;
	public float maxSteerAngle=30.0f;
	public float maxMotorTorque=20.0f;
	public float maxBrakeTorque=50.0f;

    /// <summary>
    /// Squared velocity magnitude from FixedUpdate; compare it only with squared limits.
    /// </summary>
    private float speed;
	private float steer;
 	/// <summary>
 	/// Set or cleared only near standstill while input opposes it; selects whether opposite input
 	/// brakes or drives.
 	/// </summary>
 	private bool backwards;
	
	/// <summary>
	/// Computed in Update and applied in FixedUpdate.
	/// </summary>
	private float motorTorque;
	private float brakeTorque;

	// Drehwinkel Vorderachse
	private float achse1_reifen_links_angle;
	/// <summary>
	/// Roll angles in degrees that build up without bound, needed because the front meshes'
	/// rotation is recomposed each frame.
	/// </summary>
	private float achse1_reifen_rechts_angle;
		
	private GameObject vehicle_exit_object;
	private VehicleExit vehicle_exit_script;

	private GameObject main_camera;
	private GameObject first_person_controller;
	
	private FreeflightCamera freeflight_camera_script;
	private VehicleInsideCamera inside_camera_script;
	private VehicleOutsideCamera outside_camera_script;
	private Fahrzeug_Beleuchtung_RTW fahrzeug_beleuchtungsscript;

	/// <summary>
	/// Holds the AudioSources read once in Awake.
	/// </summary>
	private GameObject audio_source_motor;

	/// <summary>
	/// soundmode_motor is -1 when the engine is off, and the counter times the start sound.
	/// </summary>
	private AudioSource[] motorsound;
	private int soundmode_motor;
	private float sound_counter_motor;

	/// <summary>
	/// Name lookups need body_main/exit_position and body_main/sound_motor under this vehicle and
	/// Camera_Main and First_Person_Controller in the scene; a missing one leaves a null that fails
	/// when used.
	/// </summary>
	private void Awake()
	{
		vehicle_exit_object=transform.Find("body_main/exit_position").gameObject;
		vehicle_exit_script=vehicle_exit_object.GetComponent<VehicleExit>();
		
		first_person_controller=GameObject.Find("First_Person_Controller");
		main_camera=GameObject.Find("Camera_Main");
		freeflight_camera_script=main_camera.GetComponent<FreeflightCamera>();
		inside_camera_script=main_camera.GetComponent<VehicleInsideCamera>();
		outside_camera_script=main_camera.GetComponent<VehicleOutsideCamera>();
		fahrzeug_beleuchtungsscript=gameObject.GetComponentInChildren<Fahrzeug_Beleuchtung_RTW>();

		audio_source_motor=transform.Find("body_main/sound_motor").gameObject;
		
		motorsound=audio_source_motor.GetComponents<AudioSource>();
	}

	/// <summary>
	/// No sound mode until fahrzeug_enter, so SoundControl stays idle.
	/// </summary>
	private void Start(){
		soundmode_motor=-1;
		sound_counter_motor=0.0f;
	}
	
	
	/// <summary>
	/// Lowers or raises the mesh on its local y until its center is one collider radius above the
	/// contact point along the vehicle's up axis. Example: 0.45 above with radius 0.5 moves it up
	/// 0.05. If the wheel is airborne, nothing changes.
	/// </summary>
	private void AdjustWheelHeight(Transform wheelTransform,WheelCollider wheelCollider){
		WheelHit wheelhit;
		Vector3 wheelLocalPosition=wheelTransform.localPosition;
			
		if(wheelCollider.GetGroundHit(out wheelhit)){
			wheelLocalPosition.y-=Vector3.Dot(wheelTransform.position-wheelhit.point,transform.up)-wheelCollider.radius;
			wheelTransform.localPosition=wheelLocalPosition;
		}
	}
	
	
	/// <summary>
	/// Enables input and begins the start sound; the switch to the run loop happens in
	/// SoundControl.
	/// </summary>
	public void fahrzeug_enter()
	{
		inputEnabled=true;
		motorsound[MOTOR_START].Play();
		soundmode_motor=MOTOR_START;
		sound_counter_motor=0.0f;
	}
	
	/// <summary>
	/// Refuses when the squared speed is 5 or more (about 2.24 units per second) or CheckExit
	/// fails, and changes nothing then. On success it places the player at the exit pose, disables
	/// input and swaps the run sound for the stop sound. Cameras and player activation stay with
	/// the caller.
	/// </summary>
	public bool fahrzeug_exit()
	{
		Vector3 exitPosition=Vector3.zero;
		Quaternion exitRotation=Quaternion.identity;
		
		// prüfen ob Geschwindigkeit ausserhalb Toleranz
		if(speed>=5.0f)
		{
			return false;	
		}
		
		// Positionsprüfung
		if(vehicle_exit_script.CheckExit(ref exitPosition,ref exitRotation)==true)
		{
			inputEnabled=false;
			
			first_person_controller.transform.position=exitPosition;
			first_person_controller.transform.rotation=exitRotation;
			
			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();
			soundmode_motor=-1;
			
			return true;
		}
		
		return false;
	}

	
	/// <summary>
	/// The counter reaches 1 after 0.25 s, then the run loop starts. Pitch is 0.7 plus 0.35 times
	/// the squared speed over maxSpeed squared. Example at 10 of 20 units per second: 0.7+0.25*0.35
	/// = 0.7875, and 1.05 at top speed.
	/// </summary>
	private void SoundControl()
	{
		if(soundmode_motor==MOTOR_START)
		{		
			sound_counter_motor+=Time.deltaTime*4;
			if(sound_counter_motor>=1.0f)
			{
				motorsound[MOTOR_RUN].Play();
				sound_counter_motor=0.0f;
				soundmode_motor=MOTOR_RUN;
			}
		}
			
			
		if(soundmode_motor==MOTOR_RUN)
		{
			motorsound[MOTOR_RUN].pitch=0.7f+speed/(maxSpeed*maxSpeed)*0.35f;		
		}
	}
	

	/// <summary>
	/// Drive and brake torque go to every wheel, while steering goes to the front axle only. The
	/// speed sample precedes the clamp, so it may exceed the squared limit for one step.
	/// </summary>
	private void FixedUpdate()
	{
		// Geschwindigkeit ermitteln
		speed=rigidbody.velocity.sqrMagnitude;
		// Reassigned every step so the centerOfMass transform's current position is used.
		rigidbody.centerOfMass=centerOfMass.localPosition;
	
		// Antriebsrad
		achse1_wheel_collider_links.motorTorque=motorTorque;
		achse1_wheel_collider_rechts.motorTorque=motorTorque;
		achse2_wheel_collider_links.motorTorque=motorTorque;
		achse2_wheel_collider_rechts.motorTorque=motorTorque;
		
		// Bremsen
		achse1_wheel_collider_links.brakeTorque=brakeTorque;
		achse1_wheel_collider_rechts.brakeTorque=brakeTorque;
		achse2_wheel_collider_links.brakeTorque=brakeTorque;
		achse2_wheel_collider_rechts.brakeTorque=brakeTorque;
		
		// Lenkung
		achse1_wheel_collider_links.steerAngle=steer;
		achse1_wheel_collider_rechts.steerAngle=steer;
		
		
		// Squared comparison; keeps the direction and sets the length to maxSpeed.
		if(speed>maxSpeed*maxSpeed)
		{
			rigidbody.velocity=rigidbody.velocity.normalized*maxSpeed;
		}
	}

	
	/// <summary>
	/// Turn signals switch only while the hazards are off, and one clears the other. Turning the
	/// hazards on clears both signals. V and B toggle the blue light and siren flags regardless of
	/// the other lights.
	/// </summary>
	private void RTWMainControl()
	{
		// Fahrzeug wurde verlassen
		if(!inputEnabled)
		{
			return;	
		}
		
		// 'q'-> Licht an/aus
		if(Input.GetKeyDown(KeyCode.Q))
		{
			fahrzeug_beleuchtungsscript.scheinwerfer_onoff=!fahrzeug_beleuchtungsscript.scheinwerfer_onoff;
		}
		
		// Blinker nur ohne Warnblinklicht schaltbar
		if(fahrzeug_beleuchtungsscript.warnblinklicht_onoff==false)
		{
			// 'y'-> Blinker links an/aus
			if(Input.GetKeyDown(KeyCode.Y) && fahrzeug_beleuchtungsscript.warnblinklicht_onoff==false)
			{
				fahrzeug_beleuchtungsscript.blinker_links_onoff=!fahrzeug_beleuchtungsscript.blinker_links_onoff;
		
				// rechten Blinker ausschalten
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff=false;
			}
		
			// 'c'-> Blinker rechts an/aus
			if(Input.GetKeyDown(KeyCode.C) && fahrzeug_beleuchtungsscript.warnblinklicht_onoff==false)
			{
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff=!fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
				// linken Blinker ausschalten
				fahrzeug_beleuchtungsscript.blinker_links_onoff=false;
			}
		}


		// 'x'-> Warnblinklicht an/aus
		if(Input.GetKeyDown(KeyCode.X))
		{
			fahrzeug_beleuchtungsscript.warnblinklicht_onoff=!fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
			if(fahrzeug_beleuchtungsscript.warnblinklicht_onoff==true)
			{
				fahrzeug_beleuchtungsscript.blinker_links_onoff=false;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff=false;
			}
		}
		
		
		// 'v'-> Blaulicht  an/aus
		if(Input.GetKeyDown(KeyCode.V))
		{
			fahrzeug_beleuchtungsscript.blaulicht_onoff=!fahrzeug_beleuchtungsscript.blaulicht_onoff;
		}

		// 'b'-> Martinshorn an/aus
		if(Input.GetKeyDown(KeyCode.B))
		{
			fahrzeug_beleuchtungsscript.martinshorn_onoff=!fahrzeug_beleuchtungsscript.martinshorn_onoff;
		}		
	}
	
	
	/// <summary>
	/// The F3 handling runs first, so after leaving the vehicle this frame's axes stay 0 and it
	/// brakes fully, and after entering the axes are read immediately.
	/// </summary>
	private void Update()
	{
		float angle=0;
		float force=0;
				
		// Fahrzeug ein/aussteigen
		if(Input.GetKeyDown(KeyCode.F3))
		{
			// aussteigen
			if(inputEnabled==true)
			{
			   // Main-camera scripts are turned off and the player reactivated only on a
			   // successful exit.
			   if(fahrzeug_exit()==true)
				{
			   	freeflight_camera_script.enabled=false;
		    	inside_camera_script.enabled=false;
			  	outside_camera_script.enabled=false;
			  	first_person_controller.SetActiveRecursively(true);
				}
			}
			// einsteigen
			else
			{
				// Entry needs the player within 3 units of the vehicle's origin.
				float distance=Vector3.Distance(first_person_controller.transform.position,transform.position);
					
				if(distance<3.0f)
				{
					// alte Kamera deaktivieren
			   	freeflight_camera_script.enabled=false;
	      	inside_camera_script.enabled=false;
					first_person_controller.SetActiveRecursively(false);
						
				  // Fahrzeugkamera aktivieren
					outside_camera_script.enabled=true;
	
					outside_camera_script.m_angleX=0;
					outside_camera_script.m_angleY=0;
					outside_camera_script.m_distance=6.0f;
					outside_camera_script.m_minDistance=4.0f;
					outside_camera_script.m_maxDistance=8.0f;
					outside_camera_script.m_target=transform.Find("body_main/camera_target_outside").transform;
						
		      fahrzeug_enter();	
				}					
			}		
		}
		
		// Zero axes when input is off cause full braking below, so a vehicle that was left holds
		// still. The steering lock goes from maxSteerAngle at rest down to minSteerAngle at top
		// speed, with Lerp clamping t. Example at 10 units per second: t = 0.75, lock 15+0.75*15 =
		// 26.25 degrees at full axis.
		if(inputEnabled==true)
		{
			angle=Input.GetAxis("Horizontal");
			force=Input.GetAxis("Vertical");	
		}
		
		// Fahrzeuglenkung
		steer=angle*Mathf.Lerp(minSteerAngle,maxSteerAngle,1-(speed/(maxSpeed*maxSpeed)));
		
		// Fahrzeugbremse
		// 1.keine Eingabe
		if(force==0.0f)
		{
			// Without throttle input all wheels get full brake torque.
			brakeTorque=maxBrakeTorque;
		}
		
		// 2.Eingabe
		else
		{
			// Input normally releases the brake; the checks below re-apply it when input opposes
			// the direction.
			brakeTorque=0.0f;
			
			// im Rückwärtsgang auf Vorwarts schalten
			if(backwards==true && force>0.0f)
			{
				// Brakes until the squared speed is under the threshold, then flips to forward;
				// motorTorque below already follows the input meanwhile.
				brakeTorque=maxBrakeTorque;
				if(speed<DIRECTION_CHANGE_THRESHOLD) backwards=false;
			}
			
			
			// im Vorwärtsgang auf Rückwärtsgang schalten
			if(backwards==false && force<0.0f)
			{
				// Same braking rule for switching into reverse.
				brakeTorque=maxBrakeTorque;
				if(speed<DIRECTION_CHANGE_THRESHOLD) backwards=true;	
			}
		}
		
		
		// Fahrzeugantrieb
		motorTorque=force*maxMotorTorque;
		
		
		// Bremslicht
		if(brakeTorque>0.0f && force!=0 && speed>DIRECTION_CHANGE_THRESHOLD)
		{
			// Lit only while braking against input and still moving; standing brake without input
			// keeps them off.
			fahrzeug_beleuchtungsscript.bremslichter_onoff=true;
		}
		else
		{
			fahrzeug_beleuchtungsscript.bremslichter_onoff=false;		
		}
		
		
		// Rückfahrscheinwerfer
		if(backwards==true && fahrzeug_beleuchtungsscript.bremslichter_onoff==false)
		{
			// Reversing lamps need the backwards flag and no brake lights.
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff=true;
		}
		else
		{
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff=false;		
		}
		
		
		// Räder rotieren lassen
		float time=6*Time.deltaTime;
		// rpm*6 converts to degrees per second, so rpm*6*deltaTime is this frame's roll for the
		// rear meshes.
		achse2_reifen_links.Rotate(achse2_wheel_collider_links.rpm*time,0,0,Space.Self);
		achse2_reifen_rechts.Rotate(achse2_wheel_collider_rechts.rpm*time,0,0,Space.Self);
		
       // Rotationswinkel Vorderräder links und rechts
        achse1_reifen_links.rotation=Quaternion.AngleAxis(steer,transform.up)*Quaternion.AngleAxis(achse1_reifen_links_angle,transform.right)*transform.rotation;
       	// Front meshes combine body rotation, roll about the body's right axis and steer about its
       	// up axis, because incremental rotation would compound the steer. The roll is advanced
       	// after use, so it lags by one frame.
       	achse1_reifen_links_angle+=achse1_wheel_collider_links.rpm*time;

       achse1_reifen_rechts.rotation=Quaternion.AngleAxis(steer,transform.up)*Quaternion.AngleAxis(achse1_reifen_rechts_angle,transform.right)*transform.rotation;
        achse1_reifen_rechts_angle+=achse1_wheel_collider_rechts.rpm*time;
		
		// After rotating, each wheel mesh is seated on its ground contact.
		AdjustWheelHeight(achse1_reifen_links,achse1_wheel_collider_links); 
		AdjustWheelHeight(achse1_reifen_rechts,achse1_wheel_collider_rechts);
		AdjustWheelHeight(achse2_reifen_links,achse2_wheel_collider_links); 
		AdjustWheelHeight(achse2_reifen_rechts,achse2_wheel_collider_rechts);
		
		
		// Sound
		SoundControl();
		
		
		// Fahrzeugsteuerung
		RTWMainControl();
	}    
}
