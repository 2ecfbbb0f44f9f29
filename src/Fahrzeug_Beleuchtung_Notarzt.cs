/*
 * Drives an emergency vehicle's lights and siren each frame. Public on/off flags are combined with
 * two free-running blink timers into internal states. Those states are then applied as material
 * colours on the vehicle's renderer, as enabled flags on child Light components and as play/stop
 * on a child AudioSource. Awake must run first, because it looks up the renderer and child objects
 * by name. reset clears only the public flags, and the next Update applies the change.
 */
using UnityEngine;

public class Fahrzeug_Beleuchtung_Notarzt : MonoBehaviour {

	// Materialien (int) - diese werden im Fahrzeug dem Element Renderer.material supplied
	public int mat_frontscheinwerfer;
	/// <summary>
	/// Like the front headlight index above, each of these is an index into the renderer's
	/// materials array. It must be in range, or Update throws on every frame.
	/// </summary>
	public int mat_rueckleuchten;
	public int mat_nebelscheinwerfer;
	public int mat_bremslicht;
	public int mat_blinker_links;
	public int mat_blinker_rechts;
	public int mat_blinker_blaulicht_seite1;
	public int mat_blinker_blaulicht_seite2;
	public int mat_rueckfahrscheinwerfer;

	// Status (bool)
	public bool scheinwerfer_onoff;			// true: Licht an ; false: Licht aus
	public bool bremslichter_onoff;			// true: Bremslicht an ; false: Bremslicht aus
	public bool blinker_links_onoff;		// true: linker Blinker an ; false: linker Blinker aus
	public bool blinker_rechts_onoff;		// true: rechter Blinker an ; false: rechter Blinker aus
	/// <summary>
	/// The hazard flag lights both indicators in the same rhythm, regardless of the two direction
	/// flags.
	/// </summary>
	public bool warnblinklicht_onoff;		// true: Warnblinker an ; false: Warnblinker aus
	public bool blaulicht_onoff;			// true: Blaulicht an; false: Blaulicht aus
	public bool rueckfahrscheinwerfer_onoff;// true: Rückfahrscheinwerfer an; false: Rückfahrscheinwerfer aus
	public bool martinshorn_onoff;          // true: Martinshorn an; false: Martinshorn aus

	// Interne Parameter
	private bool status_scheinwerfer;
	private bool status_bremslichter;
	private bool status_blinker_links;
	private bool status_blinker_rechts;
	private bool status_blaulicht_links;
	private bool status_blaulicht_rechts;
	private bool status_rueckfahrscheinwerfer;

	private Renderer fahrzeug_renderer;

	/// <summary>
	/// Phase accumulator in the range 0 to 1; each time it reaches 1, the blue light pattern
	/// advances one step.
	/// </summary>
	private float blink_takt_blaulicht;
	private float blink_takt_blinker;
	private bool blink_takt_status_blinker;
	private bool blink_takt_status_blaulicht_links;
	private bool blink_takt_status_blaulicht_rechts;
	/// <summary>
	/// Step counter of the blue light pattern, cycling from 0 to 7.
	/// </summary>
	private int blink_takt_blaulicht_count;

	private GameObject audio_source_martinshorn;
	private AudioSource martinshorn;
	private Light spotlight_scheinwerfer_links;
	private Light spotlight_scheinwerfer_rechts;
	private Light blaulicht_links1;
	private Light blaulicht_rechts1;

	// Use this for initialization
	void Awake () {
		fahrzeug_renderer = gameObject.GetComponent<Renderer>();

		// transform.Find returns null for a missing child, so each named child object here must
		// exist or Awake throws.
		audio_source_martinshorn = transform.Find("sound_martinshorn").gameObject;
		martinshorn = audio_source_martinshorn.GetComponent<AudioSource>();
        // The volume is set only once here; Update does not read the setting again.
        martinshorn.volume = Settings.Instance.SfxVolume;

		status_scheinwerfer = false;
		status_bremslichter = false;
		status_blinker_links = false;
		status_blinker_rechts = false;
		status_blaulicht_links = false;
		status_blaulicht_rechts = false;
		status_rueckfahrscheinwerfer = false;

		spotlight_scheinwerfer_links = transform.Find("spotlight_scheinwerfer_links").GetComponent<Light>();
		spotlight_scheinwerfer_rechts = transform.Find("spotlight_scheinwerfer_rechts").GetComponent<Light>();
		blaulicht_links1 = transform.Find("blaulicht_links1").GetComponent<Light>();
		blaulicht_rechts1 = transform.Find("blaulicht_rechts1").GetComponent<Light>();

		blink_takt_blaulicht = 0.0f;
		blink_takt_blinker = 0.0f;
		blink_takt_status_blinker = false;
		blink_takt_status_blaulicht_links = false;
		blink_takt_status_blaulicht_rechts = false;
		blink_takt_blaulicht_count = 0;
	}

	/// <summary>
	/// Only the requested flags are cleared; timers and internal states keep running. The lights go
	/// dark and the siren stops during the next Update.
	/// </summary>
	public void reset () {
		scheinwerfer_onoff = false;
		bremslichter_onoff = false;
		blinker_links_onoff = false;
		blinker_rechts_onoff = false;
		warnblinklicht_onoff = false;
		blaulicht_onoff = false;
		rueckfahrscheinwerfer_onoff = false;
		martinshorn_onoff = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Frequenz des Blinkers
		blink_takt_blinker = blink_takt_blinker + Time.deltaTime*3.0f;
		// At 3 units per second the phase reaches 1 after about a third of a second. The indicator
		// therefore toggles about three times a second, a full on/off cycle of roughly two thirds
		// of a second. Resetting to 0 discards any overshoot.
		if(blink_takt_blinker >= 1) {
			blink_takt_blinker = 0;
			if(blink_takt_status_blinker == true) {
				blink_takt_status_blinker = false;
			} else {
				blink_takt_status_blinker = true;
			}
		}

		// Frequenz und Takt der Blaulichteinheit
		blink_takt_blaulicht = blink_takt_blaulicht + (Time.deltaTime*15.0f);
		// At 15 steps per second, the 8-step pattern repeats about every 0.53 seconds.
		if(blink_takt_blaulicht >= 1) {
			blink_takt_blaulicht = 0;

			blink_takt_blaulicht_count = blink_takt_blaulicht_count+1;
			if(blink_takt_blaulicht_count >= 8) {
				blink_takt_blaulicht_count = 0;
			}

			// Counts 0 to 3 belong to the left side, which is on at 1 and 3. Counts 4 to 7 belong
			// to the right side, which is on at 5 and 7. This gives two left flashes, then two
			// right flashes, and the sides are never on together.
			if(blink_takt_blaulicht_count < 4) {
				if((blink_takt_blaulicht_count & 1) == 0) {
					blink_takt_status_blaulicht_links = false;
				} else {
					blink_takt_status_blaulicht_links = true;
				}
				blink_takt_status_blaulicht_rechts = false;
			}else{
				if((blink_takt_blaulicht_count & 1) == 0) {
					blink_takt_status_blaulicht_rechts = false;
				} else {
					blink_takt_status_blaulicht_rechts = true;
				}
				blink_takt_status_blaulicht_links = false;
			}
		}
		

		// Interner Status neu berechnen
		// Scheinwerfer für die Strasse
		status_scheinwerfer = scheinwerfer_onoff;

		// Bremslichter
		status_bremslichter = bremslichter_onoff;
		status_rueckfahrscheinwerfer = rueckfahrscheinwerfer_onoff;

		// Blinker (optionen: links, rechts, Warnblinklicht)
		if( (blinker_links_onoff || warnblinklicht_onoff) && (blink_takt_status_blinker == true) ) {
			status_blinker_links = true;
		} else {
			status_blinker_links = false;
		}
		if( (blinker_rechts_onoff || warnblinklicht_onoff) && (blink_takt_status_blinker == true) ) {
			status_blinker_rechts = true;
		} else {
			status_blinker_rechts = false;
		}


		// Blaulicht 
		if((blaulicht_onoff == true) && (blink_takt_status_blaulicht_links == true)) {
			status_blaulicht_links = true;
		}else{
			status_blaulicht_links = false;
		}
		if((blaulicht_onoff == true) && (blink_takt_status_blaulicht_rechts == true)) {
			status_blaulicht_rechts = true;
		}else{
			status_blaulicht_rechts = false;
		}
		

		// Anpassung der Materialien
		// Scheinwerfer
		if(status_scheinwerfer == true) {
			// Accessing materials gives this renderer its own material instances, so these colour
			// changes affect only this vehicle. On is full white and off is 0.3 grey.
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(1.0f, 1.0f, 1.0f);
			// With the headlights on, the rear and fog lights glow at 0.6 rather than full
			// brightness.
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.6f, 0.6f, 0.6f);
			fahrzeug_renderer.materials[mat_nebelscheinwerfer].color = new Color(0.6f, 0.6f, 0.6f);
			// Strassenlicht auf Spotlight
			spotlight_scheinwerfer_links.enabled = true;
			spotlight_scheinwerfer_rechts.enabled = true;
		} else {
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(0.3f, 0.3f, 0.3f);
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.3f, 0.3f, 0.3f);
			fahrzeug_renderer.materials[mat_nebelscheinwerfer].color = new Color(0.3f, 0.3f, 0.3f);
			// Strassenlicht aus
			spotlight_scheinwerfer_links.enabled = false;
			spotlight_scheinwerfer_rechts.enabled = false;
		}

		// Bremslichter
		if(status_bremslichter == true) {
			// The brake light has no off-state of its own beyond 0.3 grey, just like every other
			// lamp here.
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(1.0f, 1.0f, 1.0f);
		} else {
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(0.3f, 0.3f, 0.3f);
		}

		// Blinker links
		if(status_blinker_links == true) {
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(1.0f, 1.0f, 1.0f);
		} else {
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(0.3f, 0.3f, 0.3f);
		}
		// Blinker rechts
		if(status_blinker_rechts == true) {
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(1.0f, 1.0f, 1.0f);
		} else {
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(0.3f, 0.3f, 0.3f);
		}

		// Blaulicht
		if(status_blaulicht_links == true) {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(1.0f, 1.0f, 1.0f);
		} else {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(0.3f, 0.3f, 0.3f);
		}
		// The Light component follows the same state as the material, so the flash and the
		// emissive colour stay in step.
		blaulicht_links1.enabled = status_blaulicht_links;

		if(status_blaulicht_rechts == true) {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(1.0f, 1.0f, 1.0f);
		} else {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(0.3f, 0.3f, 0.3f);
		}
		blaulicht_rechts1.enabled = status_blaulicht_rechts;

		// Rückfahrscheinwerfer
		if(status_rueckfahrscheinwerfer == true) {
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(1.0f, 1.0f, 1.0f);
		} else {
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(0.3f, 0.3f, 0.3f);
		}

		// Martinshorn
        if (martinshorn_onoff)
        {
            // Play is called only when the clip is not already playing, so setting the flag on
            // every frame does not restart the sound.
            if(martinshorn.isPlaying == false) {
                martinshorn.Play();
            }
		}
		else
		{
			// The siren is likewise stopped only while it is playing, so leaving the flag off
			// costs nothing per frame.
			if(martinshorn.isPlaying == true) {
				martinshorn.Stop();
			}
		}
        
	}
}
