/*
 * Drives an aircraft's engine rotors and engine sound from how fast it moves. Each frame, the
 * horizontal distance moved since the previous frame ramps a rotation speed between 5 and 50. That
 * speed spins up to four rotors and cross-fades two looping sound sources, one for standing and
 * one for moving. A static aircraft uses a single sound source instead.
 */
using UnityEngine;

public class FlugzeugScript : MonoBehaviour {
	
	// public				
	public bool flugzeug_static;
	public GameObject triebwerk_rotor_01;
	public GameObject triebwerk_rotor_02;
	public GameObject triebwerk_rotor_03;
	public GameObject triebwerk_rotor_04;
		
	
	// private
	private AudioSource triebwerk_sound;
	private AudioSource[] triebwerk_sounds;
	/// <summary>
	/// Indices into triebwerk_sounds, so a non-static aircraft's sound object needs at least two
	/// AudioSources.
	/// </summary>
	private int STILLSTAND = 0;
	private int BEWEGUNG = 1;
	private float triebwerk_angle;
	private float triebwerk_rotation_speed;
	private float last_frame_xpos;
	private float last_frame_zpos;
	private float volume_stillstand;
	private float volume_bewegung;
	
	
	// Use this for initialization
	void Start () {
		triebwerk_angle = 0.0f;
		triebwerk_rotation_speed = 5.0f;
		last_frame_xpos = transform.position.x;
		last_frame_zpos = transform.position.z;
		volume_stillstand = 1.0f;
		volume_bewegung = 0.0f;
			
		if (!flugzeug_static) {
			triebwerk_sounds[STILLSTAND].volume = volume_stillstand * Settings.Instance.SfxVolume;
			triebwerk_sounds[BEWEGUNG].volume = volume_bewegung * Settings.Instance.SfxVolume;
			triebwerk_sounds[STILLSTAND].Play();
			triebwerk_sounds[BEWEGUNG].Play();
		}
		else {
			triebwerk_sound.volume = volume_stillstand;
			triebwerk_sound.Play();
		}
		
	}
	
	// Awake is called on instantiation of the object
	void Awake () {
		
		// Awake runs before Start, which plays the sources found here.
		if (!flugzeug_static) {
			triebwerk_sounds = this.transform.Find("body_main/sound_triebwerk").gameObject.GetComponents<AudioSource>();
		}
		else {
			triebwerk_sound = this.transform.Find("body_main/sound_triebwerk").gameObject.GetComponent<AudioSource>();
		}
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		
		float delta_x, delta_z;
		
		delta_x = Mathf.Abs(transform.position.x - last_frame_xpos);
		delta_z = Mathf.Abs(transform.position.z - last_frame_zpos);
		
		last_frame_xpos = transform.position.x;
		last_frame_zpos = transform.position.z;
		
		// Movement is summed over x and z only, and up to 0.1 units per frame counts as standing.
		// The speed changes by 5 per second in either direction, within 5 to 50.
		if (delta_x + delta_z <= 0.1f) { 
			triebwerk_rotation_speed -= Time.deltaTime * 5f;
			if (triebwerk_rotation_speed <= 5.0f) {
				triebwerk_rotation_speed = 5.0f;
			}
		}
		else {
			triebwerk_rotation_speed += Time.deltaTime * 5.0f;
			if (triebwerk_rotation_speed >= 50.0f) {
				triebwerk_rotation_speed = 50.0f;
			}
		}
		
		// Below 15 only the standing sound is enabled, and above 35 only the moving one. In
		// between, both blend linearly; for example, speed 25 gives volume 0.5 to each.
		if (triebwerk_rotation_speed < 15.0f) {
			volume_stillstand = 1.0f;
			volume_bewegung = 0.0f;
				if (!flugzeug_static) {
					triebwerk_sounds[STILLSTAND].enabled = true;
					triebwerk_sounds[BEWEGUNG].enabled = false;
				}
		}
		else if (triebwerk_rotation_speed > 35.0f) {
			volume_stillstand = 0.0f;
			volume_bewegung = 1.0f;
				if (!flugzeug_static) {
					triebwerk_sounds[STILLSTAND].enabled = false;
					triebwerk_sounds[BEWEGUNG].enabled = true;
				}
		}
		else {
			volume_bewegung = (triebwerk_rotation_speed - 15.0f) / 20.0f;
			volume_stillstand = 1.0f - volume_bewegung;
		}
		
		if (!flugzeug_static) {
			
			
			// Restarts sources after they are re-enabled, because disabling an AudioSource stops
			// its playback.
			if (!triebwerk_sounds[STILLSTAND].isPlaying) {
				triebwerk_sounds[STILLSTAND].Play();
			}
			if (!triebwerk_sounds[BEWEGUNG].isPlaying) {
				triebwerk_sounds[BEWEGUNG].Play();
			}
					
			// Volumes are scaled by the global SFX setting every frame, so changes to that setting
			// apply at once.
			triebwerk_sounds[STILLSTAND].volume = volume_stillstand * Settings.Instance.SfxVolume;
			triebwerk_sounds[BEWEGUNG].volume = volume_bewegung * Settings.Instance.SfxVolume;
			
		}
		else if (!triebwerk_sound.isPlaying) {
			triebwerk_sound.Play();
		}
				
		
		triebwerk_angle += Time.deltaTime * triebwerk_rotation_speed;
		
		if (triebwerk_rotor_01 != null) {
			// The angle times 30 gives degrees, so speed 5 turns the rotors 150 degrees per second
			// and speed 50 turns them 1500.
			triebwerk_rotor_01.transform.localEulerAngles = new Vector3(0,0,triebwerk_angle * 30.0f);
		}
		if (triebwerk_rotor_02 != null) {
			triebwerk_rotor_02.transform.localEulerAngles = new Vector3(0,0,triebwerk_angle * 30.0f);
		}
		if (triebwerk_rotor_03 != null) {
			triebwerk_rotor_03.transform.localEulerAngles = new Vector3(0,0,triebwerk_angle * 30.0f);
		}
		if (triebwerk_rotor_04 != null) {
			triebwerk_rotor_04.transform.localEulerAngles = new Vector3(0,0,triebwerk_angle * 30.0f);
		}
		
    
    
		
    }
}
