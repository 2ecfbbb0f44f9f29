/*
 * Drives the lights of an ordinary vehicle from switches set elsewhere; the headlights are
 * switched by the time of day taken from the VisSky component. Each frame Update advances an
 * indicator clock and a warning-light clock and derives status flags from them. It then recolors
 * only the material slots whose index is not -1 and toggles the two headlight spotlights. Awake
 * must run first to cache the renderer, spotlights and sky component, and to draw this vehicle's
 * switching times.
 */
using UnityEngine;

public class Fahrzeug_Beleuchtung_Normale_Fahrzeuge : MonoBehaviour {

	// sichtbare Fahrzeuglichter
	public int mat_frontscheinwerfer = -1;
	public int mat_rueckleuchten = -1;
	public int mat_nebelscheinwerfer = -1;
	public int mat_bremslicht = -1;
	public int mat_blinker_links = -1;
	public int mat_blinker_rechts = -1;
	public int mat_warnleuchte_seite1 = -1;
	public int mat_warnleuchte_seite2 = -1;
	public int mat_rueckfahrscheinwerfer = -1;
	
	// Schalter
	[HideInInspector] public bool scheinwerfer_onoff;
	[HideInInspector] public bool bremslichter_onoff;
	[HideInInspector] public bool blinker_links_onoff;
	[HideInInspector] public bool blinker_rechts_onoff;
	[HideInInspector] public bool warnblinklicht_onoff;
	[HideInInspector] public bool warnleuchten_onoff;
	[HideInInspector] public bool rueckfahrscheinwerfer_onoff;

	// Lichtstatus
	bool status_scheinwerfer;
	bool status_bremslichter;
	bool status_blinker_links;
	bool status_blinker_rechts;
	bool status_warnleuchte_seite1;
	bool status_warnleuchte_seite2;
	bool status_rueckfahrscheinwerfer;
	
	// Fahrzeug
	Renderer fahrzeug_renderer;
	
	// Variablen Blinktakt
	float blink_takt_warnleuchte;
	float blink_takt_blinker;
	bool blink_takt_status_blinker;
	bool blink_takt_status_warnleuchte_seite1;
	bool blink_takt_status_warnleuchte_seite2;
	int blink_takt_warnleuchte_count;

	Light spotlight_scheinwerfer_links;
	Light spotlight_scheinwerfer_rechts;
	
	// Awake
	void Awake () {
		
		fahrzeug_renderer = gameObject.GetComponent<Renderer>();
		
		status_scheinwerfer = false;
		status_bremslichter = false;
		status_blinker_links = false;
		status_blinker_rechts = false;
		status_warnleuchte_seite1 = false;
		status_warnleuchte_seite2 = false;
		status_rueckfahrscheinwerfer = false;
		
		blink_takt_warnleuchte = 0;
		blink_takt_blinker = 0;
		blink_takt_status_blinker = false;
		blink_takt_status_warnleuchte_seite1 = false;
		blink_takt_status_warnleuchte_seite2 = false;
		blink_takt_warnleuchte_count = 0;

		spotlight_scheinwerfer_links = transform.Find("spotlight_scheinwerfer_links").GetComponent<Light>();
		spotlight_scheinwerfer_rechts = transform.Find("spotlight_scheinwerfer_rechts").GetComponent<Light>();

		// Finds the sky object by name; if no object named VisSky exists, this line throws.
		visky_system = GameObject.Find("VisSky").GetComponent<VisSky>();
		// Integer Random.Range excludes its upper bound. Headlights therefore switch on at minute
		// 1230 to 1289 (20:30 to 21:29) and off at minute 420 to 479 (7:00 to 7:59). Each vehicle
		// draws its own pair of times.
		light_on_minutes = Random.Range(0,60) + ( (20*60) + (30) );
		light_off_minutes = Random.Range(0,60) + (7*60);
	}

	/// <summary>
	/// Both switching times are minutes since midnight, fixed once Awake has run.
	/// </summary>
	VisSky visky_system;
	int light_on_minutes;
	int light_off_minutes;
		
	// Update
	void Update () {
		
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
		
		blink_takt_warnleuchte += Time.deltaTime*15;
		if(blink_takt_warnleuchte >= 1)
		{
			blink_takt_warnleuchte = 0;
			
			blink_takt_warnleuchte_count += 1;
			if(blink_takt_warnleuchte_count >= 8)
				blink_takt_warnleuchte_count = 0;
				
			if(blink_takt_warnleuchte_count < 4)
			{
				if( (blink_takt_warnleuchte_count%2) == 0)
				{
					blink_takt_status_warnleuchte_seite1 = false;
				} else {
					blink_takt_status_warnleuchte_seite1 = true;
				}
				blink_takt_status_warnleuchte_seite2 = false;
			} else {
				if( (blink_takt_warnleuchte_count%2) == 0)
				{
					blink_takt_status_warnleuchte_seite2 = false;
				} else {
					blink_takt_status_warnleuchte_seite2 = true;
				}
				blink_takt_status_warnleuchte_seite1 = false;
			}
		}
		
		// interne Statuse setzen
		int minuten_des_tages=visky_system.time_hour*60+visky_system.time_minutes;
		if (minuten_des_tages>=light_off_minutes && minuten_des_tages<light_on_minutes)
			scheinwerfer_onoff = false;
		else
			scheinwerfer_onoff = true;
		
		status_scheinwerfer = scheinwerfer_onoff;
		status_bremslichter = bremslichter_onoff;
		status_rueckfahrscheinwerfer = rueckfahrscheinwerfer_onoff;
		
		// The hazard switch feeds both indicators from one clock, so they flash together.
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
		
		// Warning lights use the 8-step count: side 1 is lit on counts 1 and 3, side 2 on counts 5
		// and 7, and even counts are dark.
		if( warnleuchten_onoff && blink_takt_status_warnleuchte_seite1)
		{
			status_warnleuchte_seite1 = true;
		} else {
			status_warnleuchte_seite1 = false;
		}
		
		if( warnleuchten_onoff && blink_takt_status_warnleuchte_seite2)
		{
			status_warnleuchte_seite2 = true;
		} else {
			status_warnleuchte_seite2 = false;
		}
		
		// Lichtstatus setzen
		
		if(status_scheinwerfer)
		{
			// With headlights on, the front slot goes white while the rear and fog slots get a
			// dimmer 0.6 grey; with headlights off, all three drop to 0.3. The spotlights are
			// toggled whether or not those slots exist.
			if(mat_frontscheinwerfer != -1){				
				fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(1,1,1,1);
			}
			if(mat_rueckleuchten != -1){
				fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.6f,0.6f,0.6f,1);
			}
			if(mat_nebelscheinwerfer != -1){
				fahrzeug_renderer.materials[mat_nebelscheinwerfer].color = new Color(0.6f,0.6f,0.6f,1);
			}
			spotlight_scheinwerfer_links.enabled = true;
			spotlight_scheinwerfer_rechts.enabled = true;
		} else {
			if(mat_frontscheinwerfer != -1){
				fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(0.3f,0.3f,0.3f,1);
			}
			if(mat_rueckleuchten != -1){
				fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.3f,0.3f,0.3f,1);
			}
			if(mat_nebelscheinwerfer != -1){
				fahrzeug_renderer.materials[mat_nebelscheinwerfer].color = new Color(0.3f,0.3f,0.3f,1);
			}
			spotlight_scheinwerfer_links.enabled = false;
			spotlight_scheinwerfer_rechts.enabled = false;
		}
		
		// Each remaining slot follows the same pattern: white while its status is lit, 0.3 grey
		// while dark, and skipped when its index is -1.
		if(mat_bremslicht != -1){
			if(status_bremslichter)
			{
				fahrzeug_renderer.materials[mat_bremslicht].color = new Color(1,1,1,1);
			} else {
				fahrzeug_renderer.materials[mat_bremslicht].color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
		
		if(mat_blinker_links != -1){
			if(status_blinker_links)
			{
				fahrzeug_renderer.materials[mat_blinker_links].color = new Color(1,1,1,1);
			} else {
				fahrzeug_renderer.materials[mat_blinker_links].color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
		
		if(mat_blinker_rechts != -1){
			if(status_blinker_rechts)
			{
				fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(1,1,1,1);
			} else {
				fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
		
		if(mat_warnleuchte_seite1 != -1){
			if(status_warnleuchte_seite1)
			{
				fahrzeug_renderer.materials[mat_warnleuchte_seite1].color = new Color(1,1,1,1);
			} else {
				fahrzeug_renderer.materials[mat_warnleuchte_seite1].color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
		
		if(mat_warnleuchte_seite2 != -1){
			if(status_warnleuchte_seite2)
			{
				fahrzeug_renderer.materials[mat_warnleuchte_seite2].color = new Color(1,1,1,1);
			} else {
				fahrzeug_renderer.materials[mat_warnleuchte_seite2].color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
		
		if(mat_rueckfahrscheinwerfer != -1){		
			if(status_rueckfahrscheinwerfer)
			{
				fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(1,1,1,1);
			} else {
				fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(0.3f,0.3f,0.3f,1);
			}
		}
		
	}
}
