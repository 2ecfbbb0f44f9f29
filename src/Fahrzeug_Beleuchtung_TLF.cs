/*
 * Drives the lamp materials, child lights, siren and dashboard button objects of one TLF vehicle
 * from public request flags that other code sets. Awake resolves the renderer, the siren source,
 * six child lights and fourteen button objects by name. Update runs the same blinker and
 * blue-light clocks as Fahrzeug_Beleuchtung_RTW and derives per-frame lamp states. It then writes
 * material colors and Light.enabled, starts or stops the siren and finally calls ShowButtons.
 * ShowButtons mirrors the states onto an/aus button pairs, but only in vehicle player modes and
 * only on the instance whose florian matches the active vehicle.
 */
using UnityEngine;

public class Fahrzeug_Beleuchtung_TLF : MonoBehaviour {
	// Florian ID
	public enum Florian_ID {
		FLORIAN_3,
		FLORIAN_4,
		FLORIAN_5,
		FLORIAN_6,
	}
	public Florian_ID florian;
	// material nummern
	public int mat_frontscheinwerfer;
	public int mat_rueckleuchten;
	public int mat_bremslicht;
	public int mat_blinker_links;
	public int mat_blinker_rechts;
	public int mat_blinker_blaulicht_seite1;
	public int mat_blinker_blaulicht_seite2;
	public int mat_scheinwerfer_dach;
	public int mat_rueckfahrscheinwerfer;
	// FZ status
	public bool scheinwerfer_onoff = false;
	public bool bremslichter_onoff = false;
	public bool blinker_links_onoff = false;
	public bool blinker_rechts_onoff = false;
	/// <summary>
	/// Hazard flag: lights both blinkers on the shared clock and switches the hazard button pair
	/// into flashing mode.
	/// </summary>
	public bool warnblinklicht_onoff = false;
	public bool blaulicht_onoff = false;
	public bool rueckfahrscheinwerfer_onoff = false;
	public bool scheinwerfer_dach_onoff = false;
	public bool martinshorn_onoff = false;
	// internal status
	private bool status_scheinwerfer = false;
	/// <summary>
	/// Per-frame lamp states, recomputed in every Update from the request flags and clocks;
	/// ShowButtons reads several of them, so the button display follows the flashing lamps.
	/// </summary>
	private bool status_bremslichter = false;
	private bool status_blinker_links = false;
	private bool status_blinker_rechts = false;
	private bool status_blaulicht_links = false;
	private bool status_blaulicht_rechts = false;
	private bool status_rueckfahrscheinwerfer = false;
	private bool status_scheinwerfer_dach = false;
	
	// renderer component
	private Renderer fahrzeug_renderer;

	// generelle blink variablen
	private float blink_takt_blaulicht = 0.0f;
	/// <summary>
	/// Blink clocks: each accumulator grows with Time.deltaTime and, on reaching 1, resets to 0 and
	/// flips or steps its output state; the blue-light counter cycles 0 to 7.
	/// </summary>
	private float blink_takt_blinker = 0.0f;
	private bool blink_takt_status_blinker;
	private bool blink_takt_status_blaulicht_links; 
	private bool blink_takt_status_blaulicht_rechts;
	private int blink_takt_blaulicht_count;

	// Martinshorn Sound
	private GameObject audio_source_martinshorn;
	private AudioSource martinshorn;
	
	// Scheinwerfer light objekte
	private Light spotlight_scheinwerfer_links;
	private Light spotlight_scheinwerfer_rechts;
	private Light blaulicht_links1;
	private Light blaulicht_rechts1;
	/// <summary>
	/// Second blue-light pair beside blaulicht_links1 and blaulicht_rechts1, looked up in Awake.
	/// </summary>
	private Light blaulicht_links2;
	private Light blaulicht_rechts2;
	// buttons
	public GameObject amaturenbrett_std_buttons;
	/// <summary>
	/// Each control has an an/aus pair of objects; whenever ShowButtons updates them it activates
	/// exactly one object of each pair.
	/// </summary>
	private GameObject button_abblendlich_aus;
	private GameObject button_abblendlich_an;
	private GameObject button_blaulicht_aus;
	private GameObject button_blaulicht_an;
	private GameObject button_blinker_links_aus;
	private GameObject button_blinker_links_an;
	private GameObject button_blinker_rechts_aus;
	private GameObject button_blinker_rechts_an;
	private GameObject button_warnblinklicht_aus;
	private GameObject button_warnblinklicht_an;
	private GameObject button_martinshorn_aus;
	private GameObject button_martinshorn_an;
	private GameObject button_scheinwerfer_aus;
	private GameObject button_scheinwerfer_an;
	

	/// <summary>
	/// Every child looked up here by name must exist as a direct child of the searched transform,
	/// otherwise the lookup throws. This includes blaulicht_links2, blaulicht_rechts2 and the
	/// fourteen button objects. The siren volume is read from Settings once, here.
	/// </summary>
	void Awake() {
		fahrzeug_renderer = (Renderer) gameObject.GetComponent("Renderer");
		
		audio_source_martinshorn = transform.Find("sound_martinshorn").gameObject;
		martinshorn = (AudioSource) audio_source_martinshorn.GetComponent("AudioSource");
		martinshorn.volume = Settings.Instance.SfxVolume;
		
		// FZ status löschen
		status_scheinwerfer = false;
		status_bremslichter = false;
		status_blinker_links = false;
		status_blinker_rechts = false;
		status_blaulicht_links = false;
		status_blaulicht_rechts = false;
		status_rueckfahrscheinwerfer = false;
		status_scheinwerfer_dach = false;
		
		// blink variablen
		blink_takt_blaulicht = 0.0f;
		blink_takt_blinker = 0.0f;
		blink_takt_status_blinker = false;
		blink_takt_status_blaulicht_links = false; 
		blink_takt_status_blaulicht_rechts = false;
		blink_takt_blaulicht_count = 0;
		
		// spotlight component holen
		spotlight_scheinwerfer_links = (Light) transform.Find("spotlight_scheinwerfer_links").GetComponent("Light");
		spotlight_scheinwerfer_rechts = (Light) transform.Find("spotlight_scheinwerfer_rechts").GetComponent("Light");
		blaulicht_links1 = (Light) transform.Find("blaulicht_links1").GetComponent("Light");
		blaulicht_rechts1 = (Light) transform.Find("blaulicht_rechts1").GetComponent("Light");
		blaulicht_links2 = (Light) transform.Find("blaulicht_links2").GetComponent("Light");
		blaulicht_rechts2 = (Light) transform.Find("blaulicht_rechts2").GetComponent("Light");
		
		button_abblendlich_aus = amaturenbrett_std_buttons.transform.Find("abblendlicht_aus").gameObject;
		button_abblendlich_an = amaturenbrett_std_buttons.transform.Find("abblendlicht_an").gameObject;
		button_blaulicht_aus = amaturenbrett_std_buttons.transform.Find("blaulicht_aus").gameObject;
		button_blaulicht_an = amaturenbrett_std_buttons.transform.Find("blaulicht_an").gameObject;
		button_blinker_links_aus = amaturenbrett_std_buttons.transform.Find("blinker_links_aus").gameObject;
		button_blinker_links_an = amaturenbrett_std_buttons.transform.Find("blinker_links_an").gameObject;
		button_blinker_rechts_aus = amaturenbrett_std_buttons.transform.Find("blinker_rechts_aus").gameObject;
		button_blinker_rechts_an = amaturenbrett_std_buttons.transform.Find("blinker_rechts_an").gameObject;
		button_warnblinklicht_aus = amaturenbrett_std_buttons.transform.Find("warnblinklicht_aus").gameObject;
		button_warnblinklicht_an = amaturenbrett_std_buttons.transform.Find("warnblinklicht_an").gameObject;
		button_martinshorn_aus = amaturenbrett_std_buttons.transform.Find("martinshorn_aus").gameObject;
		button_martinshorn_an = amaturenbrett_std_buttons.transform.Find("martinshorn_an").gameObject;
		button_scheinwerfer_aus = amaturenbrett_std_buttons.transform.Find("scheinwerfer_aus").gameObject;
		button_scheinwerfer_an = amaturenbrett_std_buttons.transform.Find("scheinwerfer_an").gameObject;
	}
	
	// resetet die FZ status
	public void reset() {
		scheinwerfer_onoff = false;
		bremslichter_onoff = false;
		blinker_links_onoff = false;
		blinker_rechts_onoff = false;
		warnblinklicht_onoff = false;
		blaulicht_onoff = false;
		rueckfahrscheinwerfer_onoff = false;
		martinshorn_onoff = false;
		scheinwerfer_dach_onoff = false;
	}
	
	/// <summary>
	/// Returns at once unless the player mode is FAHRZEUG_INSIDE or FAHRZEUG_OUTSIDE, and changes
	/// nothing unless this instance's florian matches the active TLF; in both cases the buttons
	/// keep their previous state. It is called at the end of Update, after this frame's states are
	/// computed, so the buttons show the current frame.
	/// </summary>
	private void ShowButtons() {
		if((GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_INSIDE) && (GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)) {
			return;
		}
		
		if( ((GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03) && (florian == Florian_ID.FLORIAN_3)) || 
			((GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04) && (florian == Florian_ID.FLORIAN_4)) || 
			((GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05) && (florian == Florian_ID.FLORIAN_5)) || 
			((GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06) && (florian == Florian_ID.FLORIAN_6))) {
			// abblendlich
			button_abblendlich_an.active = status_scheinwerfer;
			button_abblendlich_aus.active = ! status_scheinwerfer;
			// blaulicht
			button_blaulicht_an.active = blaulicht_onoff;
			button_blaulicht_aus.active = ! blaulicht_onoff;
			// blinker links
			button_blinker_links_an.active = status_blinker_links;
			button_blinker_links_aus.active = ! status_blinker_links;
			// blinker rechts
			button_blinker_rechts_an.active = status_blinker_rechts;
			button_blinker_rechts_aus.active = ! status_blinker_rechts;
			// warnblinklicht
			if(warnblinklicht_onoff == true) {
				button_warnblinklicht_an.active = ! status_blinker_links;
				button_warnblinklicht_aus.active = status_blinker_links;
			}
			else {
				button_warnblinklicht_an.active = false;
				button_warnblinklicht_aus.active = true;
			}
			// martinshorn
			button_martinshorn_an.active = martinshorn_onoff;
			button_martinshorn_aus.active = ! martinshorn_onoff;
			// scheinwerfer dach
			button_scheinwerfer_an.active = scheinwerfer_dach_onoff;
			button_scheinwerfer_aus.active = ! scheinwerfer_dach_onoff;
		}

	}

	// Update is called once per frame
	void Update() {
		// blink takt fuer blinker
		blink_takt_blinker = blink_takt_blinker + Time.deltaTime * 3.0f;
		if(blink_takt_blinker >= 1.0f) {
			blink_takt_blinker = 0.0f;
			if(blink_takt_status_blinker) {
				blink_takt_status_blinker = false;
			}
			else {
				blink_takt_status_blinker = true;
			}
		}
		
		// blink takt fuer Blaulicht
		blink_takt_blaulicht = blink_takt_blaulicht + Time.deltaTime * 15.0f;
		if(blink_takt_blaulicht >= 1.0f) {
			blink_takt_blaulicht = 0.0f;
			blink_takt_blaulicht_count = blink_takt_blaulicht_count + 1;
			if(blink_takt_blaulicht_count >= 8) {
				blink_takt_blaulicht_count = 0;
			}
			
			// Left is lit only at counts 1 and 3, right only at 5 and 7, so the sides alternate in
			// double flashes and never light together.
			if(blink_takt_blaulicht_count < 4) {
				if((blink_takt_blaulicht_count & 1) == 0) {
					blink_takt_status_blaulicht_links = false;
				}
				else {
					blink_takt_status_blaulicht_links = true;
				}
				blink_takt_status_blaulicht_rechts = false;
			}
			else {
				if((blink_takt_blaulicht_count & 1) == 0) {
					blink_takt_status_blaulicht_rechts = false;
				}
				else {
					blink_takt_status_blaulicht_rechts = true;
				}
				blink_takt_status_blaulicht_links = false;
			}
		}
		
		
		
		// interne FZ status setzen
		status_scheinwerfer = scheinwerfer_onoff;
		status_bremslichter = bremslichter_onoff;
		status_rueckfahrscheinwerfer = rueckfahrscheinwerfer_onoff;
		status_scheinwerfer_dach =  scheinwerfer_dach_onoff;
		
		// blinker berechnen
		if(blinker_links_onoff || warnblinklicht_onoff) {
			if(blink_takt_status_blinker) {
				status_blinker_links = true;
			}
			else {
				status_blinker_links = false;
			}
		}
		else {
			status_blinker_links = false;
		}
		if(blinker_rechts_onoff || warnblinklicht_onoff) {
			if(blink_takt_status_blinker) {
				status_blinker_rechts = true;
			}
			else {
				status_blinker_rechts = false;
			}
		}
		else {
			status_blinker_rechts = false;
		}
		
		// blaulicht berechnen
		if(blaulicht_onoff) {
			if(blink_takt_status_blaulicht_links) {
				status_blaulicht_links = true;
			}
			else {
				status_blaulicht_links = false;
			}
		}
		else {
			status_blaulicht_links = false;
		}
		if(blaulicht_onoff) {
			if(blink_takt_status_blaulicht_rechts) {
				status_blaulicht_rechts = true;
			}
			else {
				status_blaulicht_rechts = false;
			}
		}
		else {
			status_blaulicht_rechts = false;
		}
		
		
		// beleuchtung an/aus
		if(status_scheinwerfer) {
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			spotlight_scheinwerfer_links.enabled = true;
			spotlight_scheinwerfer_rechts.enabled = true;
		}
		else {
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
			spotlight_scheinwerfer_links.enabled = false;
			spotlight_scheinwerfer_rechts.enabled = false;
		}
		
		if(status_bremslichter) {
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}
		
		if(status_blinker_links) {
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}		
		
		if(status_blinker_rechts) {
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}
		
		if(status_blaulicht_links) {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}
		blaulicht_links1.enabled = status_blaulicht_links;
		// The second blue lights are left untouched in FAHRZEUG_INSIDE mode, so they keep the
		// state from the last frame outside that mode.
		if(GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_INSIDE)
			blaulicht_links2.enabled = status_blaulicht_links;
		
		if(status_blaulicht_rechts) {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}	
		blaulicht_rechts1.enabled = status_blaulicht_rechts;
		if(GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_INSIDE)
			blaulicht_rechts2.enabled = status_blaulicht_rechts;
		
		// The reverse lamp material follows rueckfahrscheinwerfer_onoff through its status copy.
		if(status_rueckfahrscheinwerfer) {
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}
		
		if(status_scheinwerfer_dach) {
			fahrzeug_renderer.materials[mat_scheinwerfer_dach].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_scheinwerfer_dach].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}
	
		// martinshorn an/aus
		if(martinshorn_onoff == true) {
			if(martinshorn.isPlaying == false) {
				martinshorn.Play();
			}
		}
		else {
			if(martinshorn.isPlaying == true) {
				martinshorn.Stop();
			}
		}
		
		// buttons anzeigen
		ShowButtons();
	}
}
