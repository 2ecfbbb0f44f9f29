/*
 * Drives the visible lights, siren and dashboard buttons of one command vehicle, identified as
 * FLORIAN_1 or FLORIAN_2. Other code sets the public on/off switches. Each frame Update advances
 * two blink clocks and combines them with the switches into per-light status flags. It then
 * recolors renderer material slots, toggles Light components, starts or stops the siren audio and
 * finally calls ShowButtons. Awake must run first, because it caches the renderer, child lights,
 * siren source and button objects that Update and ShowButtons then use without null checks.
 */
using UnityEngine;

public class Fahrzeug_Beleuchtung_Einsatzleitung : MonoBehaviour {

	/// <summary>
	/// Selects which of the two command vehicles this instance is. ShowButtons compares it with
	/// GameGlobals.active_vehicle, so only the matching instance writes to the dashboard buttons.
	/// </summary>
	public enum Florian_ID
	{
		FLORIAN_1,
		FLORIAN_2
	}
	
	// sichtbare Fahrzeuglichter
	public Florian_ID florian = Florian_ID.FLORIAN_1;
	/// <summary>
	/// Each mat_ value is an index into the renderer's materials array. Update indexes it without a
	/// range check, so every one must name an existing slot.
	/// </summary>
	public int mat_frontscheinwerfer;
	public int mat_rueckleuchten;
	public int mat_bremslicht;
	public int mat_blinker_links;
	public int mat_blinker_rechts;
	public int mat_blinker_blaulicht_seite1;
	public int mat_blinker_blaulicht_seite2;
	public int mat_rueckfahrscheinwerfer;
	public int mat_rundumleuchte;

	// Schalter
	[HideInInspector] public bool scheinwerfer_onoff;
	[HideInInspector] public bool bremslichter_onoff;
	[HideInInspector] public bool blinker_links_onoff;
	[HideInInspector] public bool blinker_rechts_onoff;
	[HideInInspector] public bool warnblinklicht_onoff;
	[HideInInspector] public bool blaulicht_onoff;
	[HideInInspector] public bool rueckfahrscheinwerfer_onoff;
    [HideInInspector] public bool martinshorn_onoff;

	// Lichtstatus
	bool status_scheinwerfer;
	bool status_bremslichter;
	bool status_blinker_links;
	bool status_blinker_rechts;
	bool status_blaulicht_links;
	bool status_blaulicht_rechts;
	bool status_rueckfahrscheinwerfer;
	
	// Fahrzeug
	Renderer fahrzeug_renderer;
	
	// Variablen Blinktakt
	float blink_takt_blaulicht;
	float blink_takt_blinker;
	bool blink_takt_status_blinker;
	bool blink_takt_status_blaulicht_links;
	bool blink_takt_status_blaulicht_rechts;
	/// <summary>
	/// Counts blue-light steps 0 to 7; the lit pattern per step is set in Update.
	/// </summary>
	int blink_takt_blaulicht_count;
	
    // Variablen Martinshorn
    GameObject audio_source_martinshorn;
    AudioSource martinshorn;
	
	Light spotlight_scheinwerfer_links;
	Light spotlight_scheinwerfer_rechts;
	Light blaulicht_links1;
	Light blaulicht_rechts1;
	
	// Armaturenbrett Buttons
	public GameObject amaturenbrett_std_buttons;
	GameObject button_abblendlich_aus;
	GameObject button_abblendlich_an;
	GameObject button_blaulicht_aus;
	GameObject button_blaulicht_an;
	GameObject button_blinker_links_aus;
	GameObject button_blinker_links_an;
	GameObject button_blinker_rechts_aus;
	GameObject button_blinker_rechts_an;
	GameObject button_warnblinklicht_aus;
	GameObject button_warnblinklicht_an;
	GameObject button_martinshorn_aus;
	GameObject button_martinshorn_an;
	
	// Awake
	void Awake () {

		fahrzeug_renderer = gameObject.GetComponent<Renderer>();
        // Children are looked up by exact name; a missing child throws here and leaves the cached
        // references unset.
        audio_source_martinshorn = transform.Find("sound_martinshorn").gameObject;
        martinshorn = audio_source_martinshorn.GetComponent<AudioSource>();
		// Volume is read from the settings only once here, so later settings changes do not reach
		// this source.
		martinshorn.volume = Settings.Instance.SfxVolume;

		status_scheinwerfer = false;
		status_bremslichter = false;
		status_blinker_links = false;
		status_blinker_rechts = false;
		status_blaulicht_links = false;
		status_blaulicht_rechts = false;
		status_rueckfahrscheinwerfer = false;
		
		blink_takt_blaulicht = 0;
		blink_takt_blinker = 0;
		blink_takt_status_blinker = false;
		blink_takt_status_blaulicht_links = false;
		blink_takt_status_blaulicht_rechts = false;
		blink_takt_blaulicht_count = 0;

		spotlight_scheinwerfer_links = transform.Find("spotlight_scheinwerfer_links").GetComponent<Light>();
		spotlight_scheinwerfer_rechts = transform.Find("spotlight_scheinwerfer_rechts").GetComponent<Light>();
		blaulicht_links1 = transform.Find("blaulicht_links1").GetComponent<Light>();
		blaulicht_rechts1 = transform.Find("blaulicht_rechts1").GetComponent<Light>();
		
		// amaturenbrett_std_buttons must be assigned in the Inspector before Awake and must
		// contain every named on/off button child.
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
	}
	
    /// <summary>
    /// Clears only the switches. Status flags and the siren follow on the next Update, which stops
    /// the siren because martinshorn_onoff is then false. The blink clocks keep running.
    /// </summary>
    public void reset() {
		
		scheinwerfer_onoff = false;
		bremslichter_onoff = false;
		blinker_links_onoff = false;
		blinker_rechts_onoff = false;
		warnblinklicht_onoff = false;
		blaulicht_onoff = false;
		rueckfahrscheinwerfer_onoff = false;
        martinshorn_onoff = false;
    }
	
	void ShowButtons ()
	{
		// The buttons are left untouched unless the player mode is one of the two vehicle modes
		// and this instance's florian ID matches the active vehicle.
		if (GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_INSIDE && GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)
			return;
		if ( (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01 && florian == Florian_ID.FLORIAN_1) | (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02 && florian == Florian_ID.FLORIAN_2) )
		{
		// Each control is an on/off pair with exactly one object shown. The headlight and
		// indicator pairs follow the status flags, so the indicator buttons flash in step with the
		// lamps. The blue-light and siren pairs follow the switches directly.
		button_abblendlich_an.SetActive(status_scheinwerfer);
		button_abblendlich_aus.SetActive(!status_scheinwerfer);
		
		button_blaulicht_an.SetActive(blaulicht_onoff);
		button_blaulicht_aus.SetActive(!blaulicht_onoff);
		
		button_blinker_links_an.SetActive(status_blinker_links);
		button_blinker_links_aus.SetActive(!status_blinker_links);
		
		button_blinker_rechts_an.SetActive(status_blinker_rechts);
		button_blinker_rechts_aus.SetActive(!status_blinker_rechts);
		
		// With hazard lights on, this pair alternates opposite to the left indicator's current
		// phase. With them off, the off object is shown.
		if (warnblinklicht_onoff){
			button_warnblinklicht_an.SetActive(!status_blinker_links);
			button_warnblinklicht_aus.SetActive(status_blinker_links);
		} else {
			button_warnblinklicht_an.SetActive(false);
			button_warnblinklicht_aus.SetActive(true);
			}
		
		button_martinshorn_an.SetActive(martinshorn_onoff);
		button_martinshorn_aus.SetActive(!martinshorn_onoff);
		}	
	}
	
	// Update
	void Update ()
	{
		// Blinktakte
		blink_takt_blinker += Time.deltaTime*3;
		if(blink_takt_blinker >= 1)
		{
			blink_takt_blinker = 0;
			if(blink_takt_status_blinker == true)
			{
				blink_takt_status_blinker = false;
			} else {
				blink_takt_status_blinker = true;
			}
		}
		
		// The blue-light clock steps about every 1/15 s, and the counter cycles 0 to 7. On steps 1
		// and 3 only the left flag is set, on steps 5 and 7 only the right one, and even steps are
		// dark. Each side thus double-flashes in turn, with a full cycle of about 0.53 s.
		blink_takt_blaulicht += Time.deltaTime*15;
		if(blink_takt_blaulicht >= 1)
		{
			blink_takt_blaulicht = 0;
			
			blink_takt_blaulicht_count += 1;
			if(blink_takt_blaulicht_count >= 8)
				blink_takt_blaulicht_count = 0;
				
			if(blink_takt_blaulicht_count < 4)
			{
				if( (blink_takt_blaulicht_count%2) == 0)
				{
					blink_takt_status_blaulicht_links = false;
				} else {
					blink_takt_status_blaulicht_links = true;
				}
				blink_takt_status_blaulicht_rechts = false;
			} else {
				if( (blink_takt_blaulicht_count%2) == 0)
				{
					blink_takt_status_blaulicht_rechts = false;
				} else {
					blink_takt_status_blaulicht_rechts = true;
				}
				blink_takt_status_blaulicht_links = false;
			}
		}
		
		// interne Statuse setzen
		
		status_scheinwerfer = scheinwerfer_onoff;
		status_bremslichter = bremslichter_onoff;
		status_rueckfahrscheinwerfer = rueckfahrscheinwerfer_onoff;
		
		// The hazard switch feeds both indicators from the same clock, so left and right flash
		// together.
		if( (blinker_links_onoff | warnblinklicht_onoff) && blink_takt_status_blinker)
		{
			status_blinker_links = true;
		} else {
			status_blinker_links = false;
		}
		
		if( (blinker_rechts_onoff | warnblinklicht_onoff) && blink_takt_status_blinker)
		{
			status_blinker_rechts = true;
		} else {
			status_blinker_rechts = false;
		}
		
		if( blaulicht_onoff && blink_takt_status_blaulicht_links)
		{
			status_blaulicht_links = true;
		} else {
			status_blaulicht_links = false;
		}
		
		if( blaulicht_onoff && blink_takt_status_blaulicht_rechts)
		{
			status_blaulicht_rechts = true;
		} else {
			status_blaulicht_rechts = false;
		}
		
		// Lichtstatus setzen
		
		if(status_scheinwerfer)
		{
			// Lit slots get a white material colour and dark ones 0.3 grey. Reading materials
			// gives this renderer its own material instances, so other objects sharing the
			// material are not recolored. The headlight switch also drives the rear-light slot and
			// both spotlights.
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(1,1,1,1);
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(1,1,1,1);
			
			spotlight_scheinwerfer_links.enabled = true;
			spotlight_scheinwerfer_rechts.enabled = true;
		} else {
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(0.3f,0.3f,0.3f,1);
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.3f,0.3f,0.3f,1);
			
			spotlight_scheinwerfer_links.enabled = false;
			spotlight_scheinwerfer_rechts.enabled = false;
		}
		
		if(status_bremslichter)
		{
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(1,1,1,1);
		} else {
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(0.3f,0.3f,0.3f,1);
		}
		
		if(status_blinker_links)
		{
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(1,1,1,1);
		} else {
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(0.3f,0.3f,0.3f,1);
		}
		
		if(status_blinker_rechts)
		{
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(1,1,1,1);
		} else {
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(0.3f,0.3f,0.3f,1);
		}
		
		if(status_blaulicht_links)
		{
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(1,1,1,1);
		} else {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(0.3f,0.3f,0.3f,1);
		}
		blaulicht_rechts1.enabled=status_blaulicht_links;
		
		if(status_blaulicht_rechts)
		{
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(1,1,1,1);
		} else {
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(0.3f,0.3f,0.3f,1);
		}
		blaulicht_links1.enabled=status_blaulicht_rechts;
		
		if(status_rueckfahrscheinwerfer)
		{
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(1,1,1,1);
		} else {
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(0.3f,0.3f,0.3f,1);
		}
		
		// This slot is lit only while hazard lights are on and the right indicator is in its dark
		// phase, so it alternates against the indicators.
		if(!status_blinker_rechts && warnblinklicht_onoff)
		{
			fahrzeug_renderer.materials[mat_rundumleuchte].color = new Color(1,1,1,1);
		} else {
			fahrzeug_renderer.materials[mat_rundumleuchte].color = new Color(0.3f,0.3f,0.3f,1);
		}
		
		// Play is called only when not already playing, so the clip is not restarted every frame;
		// likewise Stop is called only while it plays.
		if (martinshorn_onoff) {
            if (!martinshorn.isPlaying) {
                martinshorn.Play();
            }
        } else {
            if (martinshorn.isPlaying) {
                martinshorn.Stop();
            }   
        }
		
		// ShowButtons runs last so the buttons reflect the statuses computed in this frame.
		ShowButtons();
	}
}
