/*
 * Drives one of two player-controllable vehicles with WheelColliders, and handles getting in and
 * out, the motor and indicator sounds, the lights, and a fuel level kept in GameGlobals. Update
 * reads input and turns it into the steer, motorTorque and brakeTorque fields. FixedUpdate copies
 * those fields onto the wheel colliders, caps velocity and refreshes speed, which holds the
 * squared velocity magnitude and is read by the exit, sound, fuel and Update logic. Light,
 * indicator and siren states are written to the child Fahrzeug_Beleuchtung_Einsatzleitung
 * component. fahrzeug_enter must come before driving, because inputEnabled gates all steering,
 * throttle and key handling, while fahrzeug_exit and reset restore the exterior model.
 */
using UnityEngine;

public class Fahrzeug_Einsatzleitung : MonoBehaviour {
/// <summary>
/// Selects which pair of GameGlobals values (florian1_* or florian2_*) this instance uses for fuel
/// and speed.
/// </summary>
public enum Florian_ID {FLORIAN_1, FLORIAN_2};
public Florian_ID florian;
/// <summary>
/// Compared against speed, which is squared, so 0.1 corresponds to roughly 0.32 units per second of
/// real speed.
/// </summary>
private const float DIRECTION_CHANGE_THRESHOLD = 0.1f;

/// <summary>
/// Indices into motorsound, in the component order on the sound_motor child. They also serve as
/// soundmode_motor states, with -1 meaning no motor sound is being sequenced.
/// </summary>
private const int MOTOR_START = 0;
private const int MOTOR_RUN = 1;
private const int MOTOR_STOP = 2;

/// <summary>
/// maxSpeed is used directly as the velocity cap in FixedUpdate, but it is squared wherever it is
/// compared with speed.
/// </summary>
public float maxSpeed = 20.0f; 
/// <summary>
/// Steering limit blends from maxSteerAngle at standstill down to minSteerAngle at maxSpeed.
/// </summary>
public float minSteerAngle = 10.0f;
public float maxSteerAngle = 30.0f;
public float maxMotorTorque = 30.0f; 
public float maxBrakeTorque = 90.0f;
public bool inputEnabled;
public Transform centerOfMass;

public Transform achse1_reifen_links, achse1_reifen_rechts, achse2_reifen_links, achse2_reifen_rechts;
public WheelCollider achse1_wheel_collider_links, achse1_wheel_collider_rechts, achse2_wheel_collider_links, achse2_wheel_collider_rechts;
/// <summary>
/// Refuelling positions resolved in Awake. If one is absent, GameObject.Find yields null and the
/// distance checks in einsatzleitung_main_control throw.
/// </summary>
GameObject zapfsaeule_01,zapfsaeule_02,zapfsaeule_03,zapfsaeule_04;
private MessageDisplay message_display;

/// <summary>
/// speed is rigidbody.velocity.sqrMagnitude from the last FixedUpdate. backwards remembers the
/// current drive direction for the brake-before-reverse logic in Update.
/// </summary>
private float speed, steer;
private bool backwards;
private float motorTorque, brakeTorque;
/// <summary>
/// Accumulated roll angles of the front wheel meshes, kept here because their rotation is rebuilt
/// from scratch every frame.
/// </summary>
private float achse1_reifen_links_angle, achse1_reifen_rechts_angle;

	//Vehicle exit
	GameObject vehicle_exit_object;
	VehicleExit vehicle_exit_script;
	GameObject first_person_controller;

	//Sounds
	public AudioClip blinker_clip;
	
	Fahrzeug_Beleuchtung_Einsatzleitung fahrzeug_beleuchtungsscript;
	GameObject audio_source_motor;
	GameObject audio_source_blinker;
	AudioSource[] motorsound;
	AudioSource blinker_sound;
		
	/// <summary>
	/// Motor sound state (-1, MOTOR_START or MOTOR_RUN) and the timer that sound_control uses to
	/// move from start to run.
	/// </summary>
	int soundmode_motor;
	float sound_counter_motor;

	//Model stuff, Lenkrad
	MeshRenderer mesh_body_main;	
	GameObject mesh_reifen_vorne_links;
	GameObject mesh_reifen_vorne_rechts;
	GameObject mesh_reifen_hinten_links;
	GameObject mesh_reifen_hinten_rechts;
	MeshRenderer mesh_cockpit;
	MeshRenderer mesh_cockpit_lenkrad;
	GameObject lenkrad;

	Fahrzeug_Beleuchtung_Einsatzleitung fahrzeug_beleuchtung_einsatzleitung;

	/// <summary>
	/// Every transform.Find path must exist under this vehicle, or .gameObject on the null result
	/// throws. The vehicle starts in the exterior view, with the body and wheels visible and the
	/// cockpit hidden.
	/// </summary>
	void Awake(){ 
		vehicle_exit_object = transform.Find ("body_main/exit_position").gameObject;
		vehicle_exit_script = vehicle_exit_object.GetComponent<VehicleExit>();

		first_person_controller = GameObject.Find ("First_Person_Controller");

		fahrzeug_beleuchtungsscript = gameObject.GetComponentInChildren<Fahrzeug_Beleuchtung_Einsatzleitung> ();

		message_display = GameObject.Find ("Main").GetComponent<MessageDisplay> ();
			
		audio_source_motor = transform.Find ("body_main/sound_motor").gameObject;
		audio_source_blinker = transform.Find ("body_main/sound_blinker").gameObject;
		motorsound = audio_source_motor.GetComponents<AudioSource>();
		blinker_sound = audio_source_blinker.GetComponent<AudioSource>();
		// Requires at least three AudioSources on sound_motor. All volumes are taken once from
		// Settings here, so later changes to SfxVolume do not reach these sources.
		motorsound[MOTOR_RUN].volume = Settings.Instance.SfxVolume;
		motorsound[MOTOR_START].volume = Settings.Instance.SfxVolume;
		motorsound[MOTOR_STOP].volume = Settings.Instance.SfxVolume;
		blinker_sound.volume = Settings.Instance.SfxVolume;

		mesh_body_main = transform.Find ("body_main").gameObject.GetComponent<MeshRenderer>();
		mesh_reifen_vorne_links = transform.Find ("body_main/reifen_vorne_links").gameObject;
		mesh_reifen_vorne_rechts = transform.Find ("body_main/reifen_vorne_rechts").gameObject;
		mesh_reifen_hinten_links = transform.Find ("body_main/reifen_hinten_links").gameObject;
		mesh_reifen_hinten_rechts = transform.Find ("body_main/reifen_hinten_rechts").gameObject;
		mesh_cockpit = transform.Find ("body_main/cockpit").gameObject.GetComponent<MeshRenderer>();
		mesh_cockpit_lenkrad = transform.Find ("body_main/cockpit/lenkrad_rotation_axis/lenkrad").gameObject.GetComponent<MeshRenderer>();
		lenkrad = transform.Find ("body_main/cockpit/lenkrad_rotation_axis/lenkrad").gameObject;

		mesh_cockpit.enabled = false;
		mesh_cockpit_lenkrad.enabled = false;
		mesh_body_main.enabled = true;
		
		mesh_reifen_vorne_links.SetActiveRecursively(true);
		mesh_reifen_vorne_rechts.SetActiveRecursively(true);
		mesh_reifen_hinten_links.SetActiveRecursively(true);
		mesh_reifen_hinten_rechts.SetActiveRecursively(true);

		//Tankstelle
		zapfsaeule_01 = GameObject.Find  ("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos1");
		zapfsaeule_02 = GameObject.Find  ("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos2");
		zapfsaeule_03 = GameObject.Find  ("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos3");
		zapfsaeule_04 = GameObject.Find  ("Gebaeude/Tankstelle/zapfsaeulen_fahrzeug_pos4");
	}

	void Start () {
		// -1 keeps sound_control idle until fahrzeug_enter starts the motor sequence.
		soundmode_motor = -1;
		sound_counter_motor = 0.0f;
	}

	/// <summary>
	/// Returns the vehicle to a parked, exterior-visible state without moving it. Zeroing the
	/// control fields means the next FixedUpdate applies no torque, no brake and no steer.
	/// </summary>
	public void reset(){
		inputEnabled = false;
		motorsound[MOTOR_RUN].Stop();
		motorsound[MOTOR_STOP].Stop();
		blinker_sound.Stop();
		soundmode_motor = -1;

		mesh_cockpit.enabled = false;
		mesh_cockpit_lenkrad.enabled = false;	
		mesh_body_main.enabled = true;

		mesh_reifen_vorne_links.SetActiveRecursively(true);
		mesh_reifen_vorne_rechts.SetActiveRecursively(true);
		mesh_reifen_hinten_links.SetActiveRecursively(true);
		mesh_reifen_hinten_rechts.SetActiveRecursively(true);

		message_display.draw_message_fuel_fill_up = false;

		speed = 0.0f;
		steer = 0.0f;
		backwards = false;
		motorTorque = 0.0f;
		brakeTorque = 0.0f;		
	}
	
	/// <summary>
	/// Moves a visual wheel along its local y so its centre sits one collider radius above the
	/// ground contact. The mesh is left unchanged when the collider is airborne.
	/// </summary>
	void AdjustWheelHeight (Transform wheelTransform, WheelCollider wheelCollider) {
		WheelHit wheelhit;
		Vector3 pos = wheelTransform.localPosition;
		
		if (wheelCollider.GetGroundHit(out wheelhit)){
			// Example: the centre is 0.6 above the hit point along the vehicle's up axis and the
			// radius is 0.5, so pos.y drops by 0.1.
			pos.y -= Vector3.Dot(wheelTransform.position - wheelhit.point, transform.up) - wheelCollider.radius;
			wheelTransform.localPosition = pos;
			} 
		}	

	/// <summary>
	/// Switches to driving. It enables input, starts the motor start clip that sound_control later
	/// hands over to the run loop, and swaps the exterior body and wheels for the cockpit meshes.
	/// </summary>
	public void fahrzeug_enter () {
	//Script Infos

		inputEnabled = true;
	//Sound	
		motorsound[MOTOR_START].Play();
		soundmode_motor = MOTOR_START;
		sound_counter_motor = 0.0f;
		
	//Model 
		mesh_body_main.enabled = false;	
		mesh_reifen_vorne_links.SetActiveRecursively(false);
		mesh_reifen_vorne_rechts.SetActiveRecursively(false);
		mesh_reifen_hinten_links.SetActiveRecursively(false);
		mesh_reifen_hinten_rechts.SetActiveRecursively(false);
		mesh_cockpit.enabled = true;
		mesh_cockpit_lenkrad.enabled = true;
				
		// An indicator or hazard light left on while outside resumes its ticking sound on entry.
		if (fahrzeug_beleuchtungsscript.blinker_links_onoff | fahrzeug_beleuchtungsscript.blinker_rechts_onoff | fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
			blinker_sound.Play();
			}
	}

	//Exit
	public bool fahrzeug_exit () {
		// Only leaves the vehicle when it is almost stopped and VehicleExit reports a free spot;
		// otherwise it returns false and nothing changes.
		Vector3 exit_pos = Vector3.zero;
		Quaternion exit_rot = Quaternion.identity;
		// speed is squared, so 5.0 means about 2.24 units per second.
		if (speed >= 5.0) {return false;}

		// CheckExit fills exit_pos and exit_rot through ref, and the player controller is moved
		// there.
		if (vehicle_exit_script.CheckExit(ref exit_pos, ref exit_rot)) {
			inputEnabled = false;
			first_person_controller.transform.position = exit_pos;
			first_person_controller.transform.rotation = exit_rot;
			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();
			blinker_sound.Stop();
			soundmode_motor = -1;

			mesh_cockpit.enabled = false;
			mesh_cockpit_lenkrad.enabled = false;	
			mesh_body_main.enabled = true;

			mesh_reifen_vorne_links.SetActiveRecursively(true);
			mesh_reifen_vorne_rechts.SetActiveRecursively(true);
			mesh_reifen_hinten_links.SetActiveRecursively(true);
			mesh_reifen_hinten_rechts.SetActiveRecursively(true);

			message_display.draw_message_fuel_fill_up = false;
			return true;
			}
		return false;
		}

	/// <summary>
	/// Advances the motor sound sequence once per frame from Update. The start clip runs first,
	/// then the run loop, whose pitch follows speed.
	/// </summary>
	void sound_control() {		

/*Sound Management Motor	
	Positionen
		0: Start
		1: Run 
		2: Stop
*/
					
		if(soundmode_motor == MOTOR_START) //Start
			{
			// The counter gains 4 per second and reaches 1.0 after 0.25 s, at which point the run
			// loop takes over.
			sound_counter_motor += Time.deltaTime * 4;
			
			if (sound_counter_motor >= 1.00) {
				motorsound[MOTOR_RUN].Play();
				sound_counter_motor = 0.0f;
				soundmode_motor = MOTOR_RUN;
				}
			}
		
		if (soundmode_motor == MOTOR_RUN) { // LOOP
			// Example with maxSpeed 20: at 10 units per second speed is 100, and 100/400 × 0.35
			// gives pitch 0.7875. The pitch ranges from 0.7 at rest to 1.05 at the cap.
			motorsound[MOTOR_RUN].pitch = 0.7f + ((speed / (maxSpeed * maxSpeed)) * 0.35f);
			}
		}
		
	void FixedUpdate () {
		// speed is refreshed only here, so Update always works with the value from the last
		// physics step.
		speed = rigidbody.velocity.sqrMagnitude;	
		rigidbody.centerOfMass = centerOfMass.localPosition;
		
		// All four wheels receive the same motor and brake torque, but only the first axle steers.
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
			
		// Example: at 25 units per second speed is 625, which exceeds 400, so velocity keeps its
		// direction and is rescaled to 20.
		if (speed > maxSpeed * maxSpeed) { 
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
			}
		}
	
	/// <summary>
	/// Drains this vehicle's fuel in proportion to squared speed each frame and publishes shared
	/// empty and reserve flags. Nearly stationary vehicles (speed below 0.0005) consume nothing.
	/// </summary>
	void kraftstoff_verbrauch() {
		if(speed < 0.0005f){
			return;
		}
		
		bool tmp_Tank_Leer = false;
		bool tmp_Tank_Reserve = false;
		if(florian == Florian_ID.FLORIAN_1) {
			// Example: at 10 units per second speed is 100, which drains about 0.0059 per second.
			// FLORIAN_2 uses 16000, so it drains slightly faster.
			GameGlobals.florian1_tankstand -= Time.deltaTime*(speed/17000);
				// The level is clamped at zero when it runs out; reserve means below one eighth of
				// the maximum.
				if(GameGlobals.florian1_tankstand <= 0.0f) {GameGlobals.florian1_tankstand = 0.0f; tmp_Tank_Leer = true;}  else
			        if(GameGlobals.florian1_tankstand < GameGlobals.florian1_tankstand_max/8) {tmp_Tank_Reserve = true;}
			}
		if(florian == Florian_ID.FLORIAN_2) {
			GameGlobals.florian2_tankstand -= Time.deltaTime*(speed/16000);
				if(GameGlobals.florian2_tankstand <= 0.0f) {GameGlobals.florian2_tankstand = 0.0f; tmp_Tank_Leer = true;}  else
			        if(GameGlobals.florian2_tankstand < GameGlobals.florian2_tankstand_max/8) {tmp_Tank_Reserve = true;}
			}

		// The empty and reserve flags are global rather than per vehicle, and every call that
		// passes the early return overwrites both.
		if (tmp_Tank_Leer == true) {
			GameGlobals.kraftstofftank_leer = true;
			GameGlobals.kraftstofftank_reserve = false;
			}
		else if (tmp_Tank_Reserve == true) {
			GameGlobals.kraftstofftank_reserve = true;
			GameGlobals.kraftstofftank_leer = false;
			}
		else {
			GameGlobals.kraftstofftank_reserve = false;
			GameGlobals.kraftstofftank_leer = false;
			}	
		}
	
	/// <summary>
	/// Handles key toggles for lights, indicators, hazard lights, blue light and siren, plus
	/// refuelling near a pump. It does nothing unless inputEnabled is set.
	/// </summary>
	void einsatzleitung_main_control() {
			
		if (inputEnabled == false) {
			return;
			}
				
		if (Input.GetKeyDown(KeyCode.Q)) {
			fahrzeug_beleuchtungsscript.scheinwerfer_onoff = !fahrzeug_beleuchtungsscript.scheinwerfer_onoff;
			}
			
		// Indicators only respond while hazard lights are off. Toggling one side forces the other
		// side off, and the ticking sound follows the side just toggled.
		if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false) {
			if (Input.GetKeyDown(KeyCode.Y) & fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false) {
				AudioSource.PlayClipAtPoint(blinker_clip, gameObject.transform.position, Settings.Instance.SfxVolume);
				fahrzeug_beleuchtungsscript.blinker_links_onoff = !fahrzeug_beleuchtungsscript.blinker_links_onoff;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
				if (fahrzeug_beleuchtungsscript.blinker_links_onoff) {
					blinker_sound.Play();
					}
				else {
					blinker_sound.Stop();
					}
				}

			if (Input.GetKeyDown(KeyCode.C) & fahrzeug_beleuchtungsscript.warnblinklicht_onoff == false) {
				AudioSource.PlayClipAtPoint(blinker_clip, gameObject.transform.position, Settings.Instance.SfxVolume);
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = !fahrzeug_beleuchtungsscript.blinker_rechts_onoff;
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
				if (fahrzeug_beleuchtungsscript.blinker_rechts_onoff) {
					blinker_sound.Play();
					}
				else {
					blinker_sound.Stop();
					}
				}	
			}
			
		if (Input.GetKeyDown(KeyCode.X)) {
			// Turning hazard lights on clears both indicators, so they cannot be active together.
			fahrzeug_beleuchtungsscript.warnblinklicht_onoff = !fahrzeug_beleuchtungsscript.warnblinklicht_onoff;
			AudioSource.PlayClipAtPoint(blinker_clip, gameObject.transform.position, Settings.Instance.SfxVolume);
			if (fahrzeug_beleuchtungsscript.warnblinklicht_onoff) {
				fahrzeug_beleuchtungsscript.blinker_links_onoff = false;
				fahrzeug_beleuchtungsscript.blinker_rechts_onoff = false;
				blinker_sound.Play();
				}
			else {
				blinker_sound.Stop();
				}
			}
			
		if (Input.GetKeyDown(KeyCode.V)) {
			fahrzeug_beleuchtungsscript.blaulicht_onoff = !fahrzeug_beleuchtungsscript.blaulicht_onoff;
			}
			
		if (Input.GetKeyDown(KeyCode.B)) {
			fahrzeug_beleuchtungsscript.martinshorn_onoff = !fahrzeug_beleuchtungsscript.martinshorn_onoff;
			}

		// Distances are measured in the horizontal XZ plane, so height differences to a pump are
		// ignored.
		float dist_pos1 = Mathf.Sqrt((transform.position.x - zapfsaeule_01.transform.position.x) * (transform.position.x - zapfsaeule_01.transform.position.x) + (transform.position.z - zapfsaeule_01.transform.position.z) * (transform.position.z - zapfsaeule_01.transform.position.z));			
		float dist_pos2 = Mathf.Sqrt((transform.position.x - zapfsaeule_02.transform.position.x) * (transform.position.x - zapfsaeule_02.transform.position.x) + (transform.position.z - zapfsaeule_02.transform.position.z) * (transform.position.z - zapfsaeule_02.transform.position.z));			
		float dist_pos3 = Mathf.Sqrt((transform.position.x - zapfsaeule_03.transform.position.x) * (transform.position.x - zapfsaeule_03.transform.position.x) + (transform.position.z - zapfsaeule_03.transform.position.z) * (transform.position.z - zapfsaeule_03.transform.position.z));			
		float dist_pos4 = Mathf.Sqrt((transform.position.x - zapfsaeule_04.transform.position.x) * (transform.position.x - zapfsaeule_04.transform.position.x) + (transform.position.z - zapfsaeule_04.transform.position.z) * (transform.position.z - zapfsaeule_04.transform.position.z));	
		bool condition_check = false;	
			
		if(florian == Florian_ID.FLORIAN_1 && GameGlobals.florian1_tankstand < GameGlobals.florian1_tankstand_max ) condition_check = true;
		if(florian == Florian_ID.FLORIAN_2 && GameGlobals.florian2_tankstand < GameGlobals.florian2_tankstand_max ) condition_check = true;

		// The | operators bind tighter than &&, so the condition reads as near any pump and the
		// tank not full.
		if ((dist_pos1 < 5.0f) | (dist_pos2 < 5.0f) | (dist_pos3 < 5.0f) | (dist_pos4 < 5.0f) && condition_check != false) {	
			message_display.draw_message_fuel_fill_up = true;
			// Holding F adds 4 units per second, clamped to the maximum. Once full,
			// condition_check fails and the prompt disappears on the next frame.
			if (Input.GetKey(KeyCode.F)) {
				if (florian == Florian_ID.FLORIAN_1) {
					GameGlobals.florian1_tankstand += Time.deltaTime*4;
					if (GameGlobals.florian1_tankstand >= GameGlobals.florian1_tankstand_max) {
						GameGlobals.florian1_tankstand = GameGlobals.florian1_tankstand_max;
						}
					}
				if(florian == Florian_ID.FLORIAN_2 ) {
					GameGlobals.florian2_tankstand += Time.deltaTime*4;
					if (GameGlobals.florian2_tankstand >= GameGlobals.florian2_tankstand_max) {
						GameGlobals.florian2_tankstand = GameGlobals.florian2_tankstand_max;
						}
					}
				}
			}
		else {
			message_display.draw_message_fuel_fill_up = false;
			}	
		}
	
	void OnCollisionEnter (Collision other) {
		
		// Contact with any object on physics layer 8 raises the global destroyed flag; the vehicle
		// itself is not changed.
		if (other.gameObject.layer == 8) {
			GameGlobals.spielerfahrzeug_zerstoert = true;
			}
		}
	
	void Update () {
		// Inputs stay at zero when disabled or out of fuel, so the code below applies full brake.
		float torqueInput = 0.0f, steerInput = 0.0f;
		GameGlobals.fahrzeug_speed = speed;     


		if (inputEnabled && !GameGlobals.kraftstofftank_leer) {
			// The horizontal axis drives steering and the vertical axis drives throttle and brake.
			steerInput = Input.GetAxis("Horizontal");
			torqueInput = Input.GetAxis("Vertical");
			}

		////////RESET VEHICLE///////////

		if(inputEnabled && speed <= 0.05f && Input.GetKeyDown(KeyCode.Backspace)) {
			Rigidbody tmp_rigi = this.gameObject.GetComponent<Rigidbody>();
			// Impulse divided by mass gives the velocity change: 5 units per second upward and 10
			// backward, independent of the vehicle's mass.
			float mass_y = 5.0f * tmp_rigi.mass;
			float mass_z = 10.0f * tmp_rigi.mass;
			tmp_rigi.AddForce((transform.up * mass_y) - (transform.forward * mass_z), ForceMode.Impulse);
		}

		/////////////////////////////////

		if (GameGlobals.kraftstofftank_leer == true && speed < 0.5) {
			// With an empty tank and speed below 0.5, the early return skips steering, torque
			// updates, lights, wheel visuals, key handling and fuel consumption, while FixedUpdate
			// keeps applying the last torques.
			motorsound[MOTOR_RUN].Stop();
			motorsound[MOTOR_STOP].Play();	
			return;		
			}

		// Mathf.Lerp clamps its factor. At rest the limit is 30; at 10 units per second the factor
		// is 1 − 100/400 = 0.75, giving 25; at or above maxSpeed it is 10.
		steer = steerInput * Mathf.Lerp(minSteerAngle, maxSteerAngle, 1-(speed/(maxSpeed*maxSpeed)));
		
		// Releasing the pedal holds the vehicle with full brake.
		if (torqueInput == 0.0f) { //KEIN GAS UND KEIN BREMSEN
			brakeTorque = maxBrakeTorque;
			}
		else { //GAS ODER BREMSEN
			brakeTorque = 0.0f;
			
			// Pressing against the current direction brakes first. Only once squared speed drops
			// below the threshold does backwards flip, so the next press drives the other way.
			if (backwards == true & torqueInput > 0.0f) {
				brakeTorque = maxBrakeTorque;
				if (speed < DIRECTION_CHANGE_THRESHOLD) {backwards = false;}
				}
			
			if (backwards == false & torqueInput < 0.0f) {
				brakeTorque = maxBrakeTorque;
				if(speed < DIRECTION_CHANGE_THRESHOLD) {backwards = true;}
				}	
			}

		// Motor torque is still applied during the brake-to-reverse phase. A ground_slow_down of 1
		// cuts torque to 75%.
		motorTorque = torqueInput * maxMotorTorque;
		motorTorque *= 1 - GameGlobals.ground_slow_down/4.0f;
				
		//Bremslichter etc:
		if (brakeTorque > 0.0f & torqueInput != 0.0f & speed > DIRECTION_CHANGE_THRESHOLD) {
			// Brake lights show only when braking against the pedal while moving, not during the
			// hold brake with no input.
			fahrzeug_beleuchtungsscript.bremslichter_onoff = true;
			}
		else {
			fahrzeug_beleuchtungsscript.bremslichter_onoff = false;
			}

		// Reversing lights show while driving backwards, unless the brake lights are on.
		if (backwards & !fahrzeug_beleuchtungsscript.bremslichter_onoff) {
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = true;
			}
		else{
			fahrzeug_beleuchtungsscript.rueckfahrscheinwerfer_onoff = false;
			}	
		
		//Reifen:
		float tmp_time = 6.0f * Time.deltaTime;
		// rpm × 6 equals degrees per second (360/60), so the rear meshes spin incrementally to
		// match their colliders.
		achse2_reifen_links.Rotate(achse2_wheel_collider_links.rpm * tmp_time, 0, 0, Space.Self);
		achse2_reifen_rechts.Rotate(achse2_wheel_collider_rechts.rpm * tmp_time, 0, 0, Space.Self);
		// Front wheels are rebuilt from the body rotation each frame, so steer never accumulates
		// while the roll angle does.
		achse1_reifen_links.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_links_angle, transform.right) * transform.rotation;
		achse1_reifen_links_angle += achse1_wheel_collider_links.rpm * tmp_time;
		achse1_reifen_rechts.rotation = Quaternion.AngleAxis(steer, transform.up) * Quaternion.AngleAxis(achse1_reifen_rechts_angle, transform.right) * transform.rotation;
		achse1_reifen_rechts_angle += achse1_wheel_collider_rechts.rpm * tmp_time;

		AdjustWheelHeight (achse1_reifen_links, achse1_wheel_collider_links);
		AdjustWheelHeight (achse1_reifen_rechts, achse1_wheel_collider_rechts);
		AdjustWheelHeight (achse2_reifen_links, achse2_wheel_collider_links);
		AdjustWheelHeight (achse2_reifen_rechts, achse2_wheel_collider_rechts);
		
		// Both calls run after the torque and steer values for this frame are set.
		sound_control();
		einsatzleitung_main_control();		
        
		if(florian == Florian_ID.FLORIAN_1) {
			// Published as speed/1600; for example speed 400 (20 units per second) gives 0.25.
			GameGlobals.florian1_speed = speed/1600;
			}
        else {
			GameGlobals.florian2_speed = speed/1600;
			}    
        
        
		// The cockpit steering wheel turns opposite to the steer angle around its local z axis.
		lenkrad.transform.localEulerAngles = new Vector3(0, 0,-steer);       
        
        
        
        // The cockpit is shown only while the player is inside and this instance matches the
        // active vehicle. Body and wheel meshes are toggled only on frames where
        // player_mode_has_changed is set.
        if(GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE) {				

			if((GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01 && florian == Florian_ID.FLORIAN_1) | (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02 && florian == Florian_ID.FLORIAN_2)) {		
				mesh_cockpit.enabled = true;
				mesh_cockpit_lenkrad.enabled = true;
				
				if (GameGlobals.player_mode_has_changed) {
					mesh_body_main.enabled = false;	
					mesh_reifen_vorne_links.SetActiveRecursively(false);
					mesh_reifen_vorne_rechts.SetActiveRecursively(false);
					mesh_reifen_hinten_links.SetActiveRecursively(false);
					mesh_reifen_hinten_rechts.SetActiveRecursively(false);
					}
				}
			else	
				{
				mesh_cockpit.enabled = false;
				mesh_cockpit_lenkrad.enabled = false;
				
				if (GameGlobals.player_mode_has_changed) {
					mesh_body_main.enabled = true;		
					mesh_reifen_vorne_links.SetActiveRecursively(true);
					mesh_reifen_vorne_rechts.SetActiveRecursively(true);
					mesh_reifen_hinten_links.SetActiveRecursively(true);
					mesh_reifen_hinten_rechts.SetActiveRecursively(true);
					}	
				}	
			}
		else
			{
			mesh_cockpit.enabled = false;
			mesh_cockpit_lenkrad.enabled = false;
			
			if (GameGlobals.player_mode_has_changed) {
				mesh_body_main.enabled = true;		
				mesh_reifen_vorne_links.SetActiveRecursively(true);
				mesh_reifen_vorne_rechts.SetActiveRecursively(true);
				mesh_reifen_hinten_links.SetActiveRecursively(true);
				mesh_reifen_hinten_rechts.SetActiveRecursively(true);
				}			
			}
			
		// Runs last, and only on frames that did not take the empty-tank early return.
		kraftstoff_verbrauch();
		}
	}
