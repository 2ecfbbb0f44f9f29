/*
 * Drives thirteen child objects through a four-state open and close cycle, and plays a positional
 * sound each time one starts moving. Awake allocates the arrays and finds the message component
 * and the sound template. Start binds each slot to a named child and its Animation, so Update
 * depends on both having run. Each frame Update either carries out a global open-all or close-all
 * request and returns, or handles the E key for a nearby gate and sets the open and close prompt
 * flags on the message component.
 */
using UnityEngine;

public class TorMotion : MonoBehaviour {

	private GameObject[] tor_object;
	private Animation[] tor_anim;
	/// <summary>
	/// Per-gate state: 0 closed, 1 opening, 2 open, 3 closing; states 1 and 3 advance only once the
	/// matching clip has stopped playing.
	/// </summary>
	public int[] tor_status;

	/// <summary>
	/// Sizes all three arrays; Start fills exactly this many slots by name, so changing it needs a
	/// matching change there.
	/// </summary>
	private int MAX_TORE = 13;

	private MessageDisplay message_display;
	
	private GameObject dynamic_sounds;
	private GameObject sound_object_gate;

	void Awake()
	{
		tor_object = new GameObject[MAX_TORE];
		tor_anim = new Animation[MAX_TORE];
		tor_status = new int[MAX_TORE];
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		dynamic_sounds = GameObject.Find("dynamic_created_soundfx");
		sound_object_gate = dynamic_sounds.transform.Find("gate").gameObject;
	}

	void Start()
	{
	    this.tor_object[ 0] = transform.Find("tor_01").gameObject;
	    this.tor_object[ 1] = transform.Find("tor_02").gameObject;
	    this.tor_object[ 2] = transform.Find("tor_03").gameObject;
	    this.tor_object[ 3] = transform.Find("tor_04").gameObject;
	    this.tor_object[ 4] = transform.Find("tor_05").gameObject;
	    this.tor_object[ 5] = transform.Find("tor_06").gameObject;
	    this.tor_object[ 6] = transform.Find("tor_07").gameObject;
	    this.tor_object[ 7] = transform.Find("tor_08").gameObject;
	    this.tor_object[ 8] = transform.Find("tor_09").gameObject;
	    this.tor_object[ 9] = transform.Find("tor_10").gameObject;
	    this.tor_object[10] = transform.Find("tor_11").gameObject;
	    // Slots 11 and 12 are the two waschanlage gates; the order here fixes the index each gate
	    // has in every array.
	    this.tor_object[11] = transform.Find("tor_waschanlage_01").gameObject;
	    this.tor_object[12] = transform.Find("tor_waschanlage_02").gameObject;

		for(int i=0; i<MAX_TORE; i++) {
			this.tor_anim[ i] = tor_object[ i].GetComponent<Animation>();
			this.tor_status[ i] = 0;
		}

	}

	void Update()
	{
		// A pending global request takes priority over player input for the whole frame; if both
		// flags are set, the open request is served first and the close request waits.
		if( GameGlobals.open_all_gates==true || GameGlobals.close_all_gates==true) {
			// Tore automatisch öffnen oder schließen...
			bool continue_check = true;
			if( GameGlobals.open_all_gates) {
				// Tore sollen automatisch geöffnet werden
				for( int iti=0; iti<MAX_TORE; iti++) {
					if( tor_status[ iti]!=2) {
						continue_check = false;
					}
				}
				// The request flag clears only once every gate is in state 2, which takes several
				// frames while the clips play.
				if( continue_check) {
					GameGlobals.open_all_gates = false;
				}
				else {
					for( int iti=0; iti<MAX_TORE; iti++) {
						// Only closed gates start opening; a gate that is closing finishes first
						// and is picked up on a later frame, once it is back at 0.
						if( tor_status[ iti]==0) {
							tor_status[ iti] = 1;
							this.tor_anim[iti].Play("open");
							GameObject helper = (GameObject)GameObject.Instantiate( sound_object_gate);
							helper.transform.parent = dynamic_sounds.transform;
							helper.transform.position = tor_object[ iti].transform.position;
							helper.active = true;
						}
					}
				}
			}
			else {
				// Tore sollen automatisch geschlossen werden
				for( int iti=0; iti<MAX_TORE; iti++) {
					if( tor_status[ iti]!=0) {
						continue_check = false;
					}
				}
				if( continue_check) {
					GameGlobals.close_all_gates = false;
				}
				else {
					for( int iti=0; iti<MAX_TORE; iti++) {
						if( tor_status[ iti]==2) {
							tor_status[ iti] = 3;
							this.tor_anim[iti].Play("close");
							GameObject helper = (GameObject)GameObject.Instantiate( sound_object_gate);
							helper.transform.parent = dynamic_sounds.transform;
							helper.transform.position = tor_object[ iti].transform.position;
							helper.active = true;
						}
					}
				}
			}
			// Torstatus aktualisieren...
			for( int iti=0; iti<MAX_TORE; iti++) {
				if( tor_status[ iti]==1 && !tor_anim[ iti].IsPlaying("open")) {
					tor_status[ iti] = 2;
				}
				if( tor_status[ iti]==3 && !tor_anim[ iti].IsPlaying("close")) {
					tor_status[ iti] = 0;
				}
			}
			// und Zyklus beenden...
			return;
		}
		bool draw_message_open = false;
		bool draw_message_close = false;
		if( !GameGlobals.player_interactions_enabled) {
			return;
		}
		if( GameGlobals.alarm && (GameGlobals.alarm_grosseinsatz==true || GameGlobals.alarm_unterstuetzende_fahrzeuge==true)) {
			return;
		}
		for( int i=0; i<MAX_TORE; i++) {
			// Ist ein Tor per Hand zu bewegen?
			float dst = 1000;
			if( tor_status[ i]==0 || tor_status[ i]==2) {
				// Abstand zum Spieler berechnen, nur das Quadrat, da kommt man ohne Wurzelziehen schneller!
				float xdist = Mathf.Abs( GameGlobals.viewport_xpos-this.tor_object[ i].transform.position.x);
				float zdist = Mathf.Abs( GameGlobals.viewport_zpos-this.tor_object[ i].transform.position.z);
				// Squared horizontal distance; the 4.0 test below means within 2 units, e.g.
				// offsets 1.5 and 1.2 give 2.25 + 1.44 = 3.69, which is in range.
				dst = xdist*xdist + zdist*zdist;
				if( GameGlobals.viewport_ypos>=2) {
					// Wenn Spieler auf das Tor geklettert ist, dann wirkt die Taste "E" nicht...
					dst = 10;
				}
			}
			if( dst<4.0) {
				if( tor_status[ i]==0) {
					// GetKeyDown stays true for the whole frame, so one press toggles every gate
					// in range at once; outside LAUFEN mode a press does nothing.
					if( (Input.GetKeyDown(KeyCode.E)) && (GameGlobals.player_mode==GameGlobals.Player_Mode.LAUFEN)) {
						tor_status[ i] = 1;
						this.tor_anim[i].Play("open");
						GameObject helper = (GameObject)GameObject.Instantiate( sound_object_gate);
						helper.transform.parent = dynamic_sounds.transform;
						helper.transform.position = tor_object[ i].transform.position;
						helper.active = true;
					}
					else {
						draw_message_open = true;
					}
				}
				else if( tor_status[ i]==2) {
					if( (Input.GetKeyDown(KeyCode.E)) && (GameGlobals.player_mode==GameGlobals.Player_Mode.LAUFEN)) {
						tor_status[ i] = 3;
						this.tor_anim[i].Play("close");
						GameObject helper = (GameObject)GameObject.Instantiate( sound_object_gate);
						helper.transform.parent = dynamic_sounds.transform;
						helper.transform.position = tor_object[ i].transform.position;
						helper.active = true;
					}
					else {
						draw_message_close = true;
					}
				}
			}
			// Torstatus aktualisieren...
			if( tor_status[ i]==1 && !tor_anim[ i].IsPlaying("open")) {
				tor_status[ i] = 2;
			}
			if( tor_status[ i]==3 && !tor_anim[ i].IsPlaying("close")) {
				tor_status[ i] = 0;
			}
		}
		// The prompt flags are only written in LAUFEN mode; in other modes they keep whatever
		// value they last had.
		if( GameGlobals.player_mode==GameGlobals.Player_Mode.LAUFEN) {
			if( draw_message_open == true) {
				this.message_display.draw_message_open_gate = true;
			}
			else {
				this.message_display.draw_message_open_gate = false;
			}
			if( draw_message_close == true) {
				this.message_display.draw_message_close_gate = true;
			}
			else {
				this.message_display.draw_message_close_gate = false;
			}
		}
	}

}
