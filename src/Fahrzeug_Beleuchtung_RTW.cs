/*
 * Switches a vehicle's lamp materials, child lights and siren sound on and off from public request
 * flags that other code sets. Awake looks up the renderer, the siren AudioSource and four child
 * lights by name. Each Update advances two blink clocks driven by Time.deltaTime and derives this
 * frame's lamp states from the flags and clocks. It then writes those states to material colors,
 * Light.enabled and the audio source. reset clears the request flags, and the lamps follow on the
 * next Update.
 */
using UnityEngine;

public class Fahrzeug_Beleuchtung_RTW : MonoBehaviour {
	// material nummern
	public int mat_frontscheinwerfer;
	public int mat_rueckleuchten;
	public int mat_bremslicht;
	public int mat_blinker_links;
	public int mat_blinker_rechts;
	public int mat_blinker_blaulicht_seite1;
	public int mat_blinker_blaulicht_seite2;
	public int mat_scheinwerfer_dach;
	public int mat_rundumleuchte;
	// FZ status
	public bool scheinwerfer_onoff = false;
	public bool bremslichter_onoff = false;
	public bool blinker_links_onoff = false;
	public bool blinker_rechts_onoff = false;
	/// <summary>
	/// Hazard flag: lights both blinkers on the same blink clock, in addition to each side's own
	/// flag.
	/// </summary>
	public bool warnblinklicht_onoff = false;
	public bool blaulicht_onoff = false;
	public bool rueckfahrscheinwerfer_onoff = false;
	public bool scheinwerfer_dach_onoff = false;
	public bool martinshorn_onoff = false;
	// internal status
	private bool status_scheinwerfer = false;
	/// <summary>
	/// Per-frame lamp states, recomputed near the start of every Update from the request flags and
	/// blink clocks and then read by the rendering steps below.
	/// </summary>
	private bool status_bremslichter = false;
	private bool status_blinker_links = false;
	private bool status_blinker_rechts = false;
	private bool status_blaulicht_links = false;
	private bool status_blaulicht_rechts = false;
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
	/// The children sound_martinshorn, spotlight_scheinwerfer_links, spotlight_scheinwerfer_rechts,
	/// blaulicht_links1 and blaulicht_rechts1 must exist as direct children of this transform,
	/// otherwise a lookup throws here. The siren volume is taken from Settings once, at this point.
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
		status_scheinwerfer_dach = false;
		
		
		// spotlight component holen
		spotlight_scheinwerfer_links = (Light) transform.Find("spotlight_scheinwerfer_links").GetComponent("Light");
		spotlight_scheinwerfer_rechts = (Light) transform.Find("spotlight_scheinwerfer_rechts").GetComponent("Light");
		blaulicht_links1 = (Light) transform.Find("blaulicht_links1").GetComponent("Light");
		blaulicht_rechts1 = (Light) transform.Find("blaulicht_rechts1").GetComponent("Light");
		
		// blink variablen
		blink_takt_blaulicht = 0.0f;
		blink_takt_blinker = 0.0f;
		blink_takt_status_blinker = false;
		blink_takt_status_blaulicht_links = false; 
		blink_takt_status_blaulicht_rechts = false;
		blink_takt_blaulicht_count = 0;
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
			// Counting runs 1 to 7 and then 0; 0 is even, so the left side is dark on that step.
			if(blink_takt_blaulicht_count >= 8) {
				blink_takt_blaulicht_count = 0;
			}
			
			// Counts 0 to 3 drive the left side and 4 to 7 the right, and only odd counts are lit:
			// left flashes at 1 and 3, right at 5 and 7, so the two sides never light together.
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
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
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
		// The Light follows the same state as the side-1 material, so glow and emitted light
		// switch together.
		blaulicht_links1.enabled = status_blaulicht_links;
		
		if(status_blaulicht_rechts) {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}	
		blaulicht_rechts1.enabled = status_blaulicht_rechts;
		
		
		if(status_scheinwerfer_dach) {
			fahrzeug_renderer.materials[mat_scheinwerfer_dach].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_scheinwerfer_dach].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
		}
		
		// The rotating beacon has no state of its own: it flashes with the left blue-light phase
		// and only while blaulicht_onoff is set.
		if((blaulicht_onoff) && (blink_takt_status_blaulicht_links)) {
			fahrzeug_renderer.materials[mat_rundumleuchte].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		else {
			fahrzeug_renderer.materials[mat_rundumleuchte].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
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
	}
}
