/*
 * Drives the lights, siren and dashboard buttons of one vehicle, chosen by florian. Other code
 * sets the public *_onoff inputs and the cobra status flags. Each Update advances two blink clocks
 * and turns the inputs into per-frame lit states. It then recolors renderer materials, enables
 * lights and the ground nozzle mesh, starts or stops the siren, and calls ShowButtons last.
 * ShowButtons mirrors that state onto two button panels, activating one object of each _an/_aus
 * pair, but only for the vehicle that is currently active. Awake must run before any of this,
 * because it caches every child and button object by name.
 */
using UnityEngine;

public class Fahrzeug_Beleuchtung_Panther : MonoBehaviour {
	
	/// <summary>
	/// Lists the three vehicles this script can serve; FLORIAN_9 pairs with PANTHER_F09, FLORIAN_10
	/// with PANTHER_F10 and FLORIAN_11 with PANTHER_F11 in ShowButtons.
	/// </summary>
	public enum Florian_ID { FLORIAN_9, FLORIAN_10, FLORIAN_11 };
	
	/// <summary>
	/// Compared with GameGlobals.active_vehicle in ShowButtons to decide whether this instance
	/// writes the dashboard panels.
	/// </summary>
	public Florian_ID florian;
	/// <summary>
	/// Each mat_ field is an index into the renderer's materials array, read every frame in Update,
	/// so an index outside the array throws there. If two fields share an index, the later write in
	/// Update decides that material's color.
	/// </summary>
	public int mat_frontscheinwerfer;
	public int mat_rueckleuchten;
	public int mat_bremslicht;
	public int mat_blinker_links;
	public int mat_blinker_rechts;
	public int mat_blinker_blaulicht_seite1;
	public int mat_blinker_blaulicht_seite2;
	public int mat_scheinwerfer_dach;
	public int mat_rueckfahrscheinwerfer;
	public int mat_rundumleuchte;
	
	/// <summary>
	/// Input switches that this class only reads, apart from reset clearing them; Update turns them
	/// into the private status values each frame.
	/// </summary>
	public bool scheinwerfer_onoff;
	public bool bremslichter_onoff;
	public bool blinker_links_onoff;
	public bool blinker_rechts_onoff;
	public bool warnblinklicht_onoff;
	public bool blaulicht_onoff;
	public bool rueckfahrscheinwerfer_onoff;
	public bool scheinwerfer_dach_onoff;
	public bool martinshorn_onoff;
	public bool bodenduese_onoff;
	/// <summary>
	/// Per-frame lit states recomputed at the start of each Update; for indicators and blue lights
	/// they are false during the dark part of the blink pattern.
	/// </summary>
	private bool status_scheinwerfer;
	private bool status_bremslichter;
	private bool status_blinker_links;
	private bool status_blinker_rechts;
	private bool status_blaulicht_links;
	private bool status_blaulicht_rechts;
	private bool status_rueckfahrscheinwerfer;
	private bool status_scheinwerfer_dach;
	private bool status_bodenduese;
	/// <summary>
	/// Cobra system flags that this class only reads, apart from Awake and reset setting them
	/// false; the _starting and _shutdown flags make ShowButtons flash the matching button with the
	/// indicator clock.
	/// </summary>
	public bool status_cobrasystem;
	public bool status_cobrasystem_starting;
	public bool status_cobrasystem_shutdown;
	public bool status_monitor_an_aus;
	public bool status_monitor_starting;
	public bool status_monitor_shutdown;
	public bool status_nadel_an_aus;
	public bool status_nadel_shutdown;
	public bool status_nadel_starting;
	public bool status_cobra_arm;
	public bool status_cobraduese_gross;
	public bool status_cobraduese_klein;
	
	/// <summary>
	/// The vehicle's own Renderer, whose materials array the mat_ indices refer to.
	/// </summary>
	private Renderer  fahrzeug_renderer;
	/// <summary>
	/// Blink clock accumulators, each advanced by its rate times Time.deltaTime and set back to 0
	/// once it reaches 1.
	/// </summary>
	private float blink_takt_blaulicht;
	private float blink_takt_blinker;
	private bool blink_takt_status_blinker;
	/// <summary>
	/// Which side's blue light is in a lit step of the eight-step pattern; Update never sets both
	/// true at once.
	/// </summary>
	private bool blink_takt_status_blaulicht_links;
	private bool blink_takt_status_blaulicht_rechts;
	/// <summary>
	/// Current step of the blue-light pattern, kept in 0 to 7.
	/// </summary>
	private int blink_takt_blaulicht_count;
	private GameObject audio_source_martinshorn;
	private AudioSource martinshorn;
	private Light spotlight_scheinwerfer_links;
	private Light spotlight_scheinwerfer_rechts;
	private Light blaulicht_links1;
	private Light blaulicht_rechts1;
	private Light blaulicht_links2;
	private Light blaulicht_rechts2;
	private MeshRenderer bodenduese;	
	
	
	/// <summary>
	/// Parent of the standard dashboard buttons; must be assigned before Awake, which looks up its
	/// children by name.
	/// </summary>
	public GameObject amaturenbrett_std_buttons;
	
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
	private GameObject button_bodenspruehsystem_aus;
	private GameObject button_bodenspruehsystem_an;
	private GameObject button_cobrasystem_aus;
	private GameObject button_cobrasystem_an;
	private GameObject button_martinshorn_aus;
	private GameObject button_martinshorn_an;
	private GameObject button_scheinwerfer_aus;
	private GameObject button_scheinwerfer_an;
	
	/// <summary>
	/// Parent of the cobra system buttons; must be assigned before Awake as well.
	/// </summary>
	public GameObject amaturenbrett_cobrasystem;
	
	private GameObject button_cobra_system_aktivieren_aus;
	private GameObject button_cobra_system_aktivieren_an;
	private GameObject button_monitor_aktivieren_aus;
	private GameObject button_monitor_aktivieren_an;
	private GameObject button_monitor_links_rechts_aus;
	private GameObject button_monitor_links_rechts_an;
	private GameObject button_monitor_hoch_runter_aus;
	private GameObject button_monitor_hoch_runter_an;
	private GameObject button_monitor_spruehstrahl_aus;
	private GameObject button_monitor_spruehstrahl_an;
	private GameObject button_nadel_ausfahren_aus;
	private GameObject button_nadel_ausfahren_an;
	private GameObject button_nadel_aktivieren_aus;
	private GameObject button_nadel_aktivieren_an;
	private GameObject button_cobra_arm_ausfahren_aus;
	private GameObject button_cobra_arm_ausfahren_an;
	private GameObject button_cobraduese_gross_aktivieren_aus;
	private GameObject button_cobraduese_gross_aktivieren_an;
	private GameObject button_cobraduese_gross_links_rechts_aus;
	private GameObject button_cobraduese_gross_links_rechts_an;
	private GameObject button_cobraduese_gross_hoch_runter_aus;
	private GameObject button_cobraduese_gross_hoch_runter_an;
	private GameObject button_cobraduese_klein_aktivieren_aus;
	private GameObject button_cobraduese_klein_aktivieren_an;
	private GameObject button_cobraduese_klein_links_rechts_aus;
	private GameObject button_cobraduese_klein_links_rechts_an;
	private GameObject button_cobraduese_klein_hoch_runter_aus;
	private GameObject button_cobraduese_klein_hoch_runter_an;

	

	// Use this for initialization
	void Awake () {
		
		// Transform.Find returns null for a missing child, so a renamed or absent child makes the
		// following .gameObject or GetComponent call throw, and Awake stops before the remaining
		// fields are cached.
		fahrzeug_renderer = gameObject.GetComponent<Renderer>();
		
		
		audio_source_martinshorn = gameObject.transform.Find("sound_martinshorn").gameObject;
		martinshorn = audio_source_martinshorn.GetComponent<AudioSource>();
		// The siren volume is read from Settings once here; this class applies no later change to
		// SfxVolume.
		martinshorn.volume = Settings.Instance.SfxVolume;
		
		
		// The private status values are overwritten by the first Update anyway, but the cobra
		// flags keep these false values until other code sets them.
		status_scheinwerfer = false;
		status_bremslichter = false;
		status_blinker_links = false;
		status_blinker_rechts = false;
		status_blaulicht_links = false;
		status_blaulicht_rechts = false;
		status_rueckfahrscheinwerfer = false;
		status_scheinwerfer_dach = false;
		status_bodenduese = false;
		
		status_cobrasystem = false;
		status_cobrasystem_starting = false;
		status_cobrasystem_shutdown = false;
		status_monitor_an_aus = false;
		status_monitor_starting = false;
		status_monitor_shutdown = false;
		status_nadel_an_aus = false;
		status_nadel_starting = false;
		status_nadel_shutdown = false;
		status_cobraduese_gross = false;
		status_cobraduese_klein = false;
		status_cobra_arm = false;
		
		// Both blink clocks start at phase 0 in their dark state.
		blink_takt_blaulicht = 0;
		blink_takt_blinker = 0;
		blink_takt_status_blinker = false;
		blink_takt_status_blaulicht_links = false;
		blink_takt_status_blaulicht_rechts = false;
		blink_takt_blaulicht_count = 0;		
		
		// Light and nozzle children must exist directly under this object with exactly these
		// names.
		spotlight_scheinwerfer_links = gameObject.transform.Find("spotlight_scheinwerfer_links").GetComponent<Light>();
		spotlight_scheinwerfer_rechts = gameObject.transform.Find("spotlight_scheinwerfer_rechts").GetComponent<Light>();
		blaulicht_links1 = gameObject.transform.Find("blaulicht_links1").GetComponent<Light>();
		blaulicht_rechts1 = gameObject.transform.Find("blaulicht_rechts1").GetComponent<Light>();
		blaulicht_links2 = gameObject.transform.Find("blaulicht_links2").GetComponent<Light>();
		blaulicht_rechts2 = gameObject.transform.Find("blaulicht_rechts2").GetComponent<Light>();
		bodenduese = gameObject.transform.Find("bodenduese").GetComponent<MeshRenderer>();
		
		// Each dashboard control is looked up as an _aus/_an pair; ShowButtons later activates one
		// object of each pair.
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
		button_bodenspruehsystem_aus = amaturenbrett_std_buttons.transform.Find("bodenspruehanlage_aus").gameObject;
		button_bodenspruehsystem_an = amaturenbrett_std_buttons.transform.Find("bodenspruehanlage_an").gameObject;
		button_cobrasystem_aus = amaturenbrett_std_buttons.transform.Find("cobra_system_aus").gameObject;
		button_cobrasystem_an = amaturenbrett_std_buttons.transform.Find("cobra_system_an").gameObject;
		button_martinshorn_aus = amaturenbrett_std_buttons.transform.Find("martinshorn_aus").gameObject;
		button_martinshorn_an = amaturenbrett_std_buttons.transform.Find("martinshorn_an").gameObject;
		button_scheinwerfer_aus = amaturenbrett_std_buttons.transform.Find("scheinwerfer_aus").gameObject;
		button_scheinwerfer_an = amaturenbrett_std_buttons.transform.Find("scheinwerfer_an").gameObject;
		
		button_cobra_system_aktivieren_aus = amaturenbrett_cobrasystem.transform.Find("cobra_system_aus").gameObject;
		button_cobra_system_aktivieren_an = amaturenbrett_cobrasystem.transform.Find("cobra_system_an").gameObject;
		button_monitor_aktivieren_aus = amaturenbrett_cobrasystem.transform.Find("monitor_aktivieren_aus").gameObject;
		button_monitor_aktivieren_an = amaturenbrett_cobrasystem.transform.Find("monitor_aktivieren_an").gameObject;
		button_monitor_links_rechts_aus = amaturenbrett_cobrasystem.transform.Find("monitor_links_rechts_aus").gameObject;
		button_monitor_links_rechts_an = amaturenbrett_cobrasystem.transform.Find("monitor_links_rechts_an").gameObject;
		button_monitor_hoch_runter_aus = amaturenbrett_cobrasystem.transform.Find("monitor_hoch_runter_aus").gameObject;
		button_monitor_hoch_runter_an = amaturenbrett_cobrasystem.transform.Find("monitor_hoch_runter_an").gameObject;
		button_monitor_spruehstrahl_aus = amaturenbrett_cobrasystem.transform.Find("monitor_strahlverstellung_aus").gameObject;
		button_monitor_spruehstrahl_an = amaturenbrett_cobrasystem.transform.Find("monitor_strahlverstellung_an").gameObject;
		button_nadel_ausfahren_aus = amaturenbrett_cobrasystem.transform.Find("nadel_ausfahren_aus").gameObject;
		button_nadel_ausfahren_an = amaturenbrett_cobrasystem.transform.Find("nadel_ausfahren_an").gameObject;
		button_nadel_aktivieren_aus = amaturenbrett_cobrasystem.transform.Find("nadel_aktivieren_aus").gameObject;
		button_nadel_aktivieren_an = amaturenbrett_cobrasystem.transform.Find("nadel_aktivieren_an").gameObject;
		button_cobra_arm_ausfahren_aus = amaturenbrett_cobrasystem.transform.Find("cobra_ausfahren_aus").gameObject;
		button_cobra_arm_ausfahren_an = amaturenbrett_cobrasystem.transform.Find("cobra_ausfahren_an").gameObject;
		button_cobraduese_gross_aktivieren_aus = amaturenbrett_cobrasystem.transform.Find("cobraduese_gross_aktivieren_aus").gameObject;
		button_cobraduese_gross_aktivieren_an = amaturenbrett_cobrasystem.transform.Find("cobraduese_gross_aktivieren_an").gameObject;
		button_cobraduese_gross_links_rechts_aus = amaturenbrett_cobrasystem.transform.Find("cobraduese_gross_links_rechts_aus").gameObject;
		button_cobraduese_gross_links_rechts_an = amaturenbrett_cobrasystem.transform.Find("cobraduese_gross_links_rechts_an").gameObject;
		button_cobraduese_gross_hoch_runter_aus = amaturenbrett_cobrasystem.transform.Find("cobraduese_gross_hoch_runter_aus").gameObject;
		button_cobraduese_gross_hoch_runter_an = amaturenbrett_cobrasystem.transform.Find("cobraduese_gross_hoch_runter_an").gameObject;
		button_cobraduese_klein_aktivieren_aus = amaturenbrett_cobrasystem.transform.Find("cobraduese_klein_aktivieren_aus").gameObject;
		button_cobraduese_klein_aktivieren_an = amaturenbrett_cobrasystem.transform.Find("cobraduese_klein_aktivieren_an").gameObject;
		button_cobraduese_klein_links_rechts_aus = amaturenbrett_cobrasystem.transform.Find("cobraduese_klein_links_rechts_aus").gameObject;
		button_cobraduese_klein_links_rechts_an = amaturenbrett_cobrasystem.transform.Find("cobraduese_klein_links_rechts_an").gameObject;
		button_cobraduese_klein_hoch_runter_aus = amaturenbrett_cobrasystem.transform.Find("cobraduese_klein_hoch_runter_aus").gameObject;
		button_cobraduese_klein_hoch_runter_an = amaturenbrett_cobrasystem.transform.Find("cobraduese_klein_hoch_runter_an").gameObject;
	}
	
	/// <summary>
	/// Switches every input and cobra flag off. Private status values and blink clocks are left as
	/// they are; the next Update recomputes the status values from the cleared inputs, so lights
	/// and siren go off one frame later.
	/// </summary>
	public void reset()
	{
		scheinwerfer_onoff = false;
		bremslichter_onoff = false;
		blinker_links_onoff = false;
		blinker_rechts_onoff = false;
		warnblinklicht_onoff = false;
		blaulicht_onoff = false;
		rueckfahrscheinwerfer_onoff = false;
		scheinwerfer_dach_onoff = false;
		martinshorn_onoff = false;
		bodenduese_onoff = false;
		status_cobrasystem = false;
		status_cobrasystem_starting = false;
		status_cobrasystem_shutdown = false;
		status_monitor_an_aus = false;
		status_monitor_starting = false;
		status_monitor_shutdown = false;
		status_nadel_an_aus = false;
		status_nadel_starting = false;
		status_nadel_shutdown = false;
		status_cobraduese_gross = false;
		status_cobraduese_klein = false;
		status_cobra_arm = false;
	}
	
	/// <summary>
	/// Writes the active state of both dashboard panels from the current inputs, status values and
	/// indicator clock. When the player mode is neither FAHRZEUG_INSIDE nor FAHRZEUG_OUTSIDE, or
	/// another vehicle is active, nothing is written and the buttons keep their last state.
	/// </summary>
	void ShowButtons(){
		if(GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE | GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE){
			// Only a matching pair passes, e.g. active PANTHER_F10 with florian FLORIAN_9 writes
			// nothing; the non-short-circuit | gives the same result here as ||.
			if( (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09 && florian == Florian_ID.FLORIAN_9) | 
					(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10 && florian == Florian_ID.FLORIAN_10) | 
				(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11 && florian == Florian_ID.FLORIAN_11)){
				// With the cobra system off, the standard panel is shown and every cobra panel
				// object is hidden; the else branch does the reverse.
				if(!status_cobrasystem){
					// Indicator buttons follow the blinking status values, so they flash with the
					// lamps; the blue light button uses the input blaulicht_onoff and stays
					// steady.
					button_abblendlich_an.active = status_scheinwerfer;
					button_abblendlich_aus.active = !status_scheinwerfer;
					button_blaulicht_an.active = blaulicht_onoff;
					button_blaulicht_aus.active = !blaulicht_onoff;
					button_blinker_links_an.active = status_blinker_links;
					button_blinker_links_aus.active = !status_blinker_links;
					button_blinker_rechts_an.active = status_blinker_rechts;
					button_blinker_rechts_aus.active = !status_blinker_rechts;
					
					// During hazard lights the _an object shows while the left indicator is dark,
					// so this button flashes opposite the lamps; with hazard off it always shows
					// _aus.
					if(warnblinklicht_onoff){
						button_warnblinklicht_an.active = !status_blinker_links;
						button_warnblinklicht_aus.active = status_blinker_links;
					}
					else{
						button_warnblinklicht_an.active = false;
						button_warnblinklicht_aus.active = true;
					}
					
					button_martinshorn_an.active = martinshorn_onoff;
					button_martinshorn_aus.active = !martinshorn_onoff;
					button_scheinwerfer_an.active = scheinwerfer_dach_onoff;
					button_scheinwerfer_aus.active = !scheinwerfer_dach_onoff;
					button_bodenspruehsystem_an.active = bodenduese_onoff;
					button_bodenspruehsystem_aus.active = !bodenduese_onoff;
					
					// While status_cobrasystem_starting is set, the cobra button flashes with the
					// indicator clock; otherwise it shows _aus.
					if(status_cobrasystem_starting && blink_takt_status_blinker){
						button_cobrasystem_aus.active = false;
						button_cobrasystem_an.active = true;
					}
					else{
						button_cobrasystem_aus.active = true;
						button_cobrasystem_an.active = false;
					}
					
					// Hide every cobra panel object so that only the standard panel is visible.
					button_cobra_system_aktivieren_aus.active = false;
					button_cobra_system_aktivieren_an.active = false;
					button_monitor_aktivieren_aus.active = false;
					button_monitor_aktivieren_an.active = false;
					button_monitor_links_rechts_aus.active = false;
					button_monitor_links_rechts_an.active = false;
					button_monitor_hoch_runter_aus.active = false;
					button_monitor_hoch_runter_an.active = false;
					button_monitor_spruehstrahl_aus.active = false;
					button_monitor_spruehstrahl_an.active = false;
					button_nadel_ausfahren_aus.active = false;
					button_nadel_ausfahren_an.active = false;
					button_nadel_aktivieren_aus.active = false;
					button_nadel_aktivieren_an.active = false;
					button_cobra_arm_ausfahren_aus.active = false;
					button_cobra_arm_ausfahren_an.active = false;
					button_cobraduese_gross_aktivieren_aus.active = false;
					button_cobraduese_gross_aktivieren_an.active = false;
					button_cobraduese_gross_links_rechts_aus.active = false;
					button_cobraduese_gross_links_rechts_an.active = false;
					button_cobraduese_gross_hoch_runter_aus.active = false;
					button_cobraduese_gross_hoch_runter_an.active = false;
					button_cobraduese_klein_aktivieren_aus.active = false;
					button_cobraduese_klein_aktivieren_an.active = false;
					button_cobraduese_klein_links_rechts_aus.active = false;
					button_cobraduese_klein_links_rechts_an.active = false;
					button_cobraduese_klein_hoch_runter_aus.active = false;
					button_cobraduese_klein_hoch_runter_an.active = false;
				}
				else{
					// Flashes the system button during cobra shutdown, otherwise shows _aus.
					if(status_cobrasystem_shutdown && blink_takt_status_blinker){
						button_cobra_system_aktivieren_aus.active = false;
						button_cobra_system_aktivieren_an.active = true;
					}
					else{
						button_cobra_system_aktivieren_aus.active = true;
						button_cobra_system_aktivieren_an.active = false;
					}
					
					// Shows _aus when the monitor is on, or when it is starting or shutting down
					// in the lit blink phase. It shows _an only when the arm, both nozzles and the
					// needle are idle, and _aus otherwise. Example: monitor starting with
					// everything else idle gives _aus in the lit phase and _an in the dark phase,
					// so the button alternates during startup.
					if(status_monitor_an_aus == true | (status_monitor_starting && blink_takt_status_blinker == true) | (status_monitor_shutdown && blink_takt_status_blinker == true)){
						button_monitor_aktivieren_aus.active = true;
						button_monitor_aktivieren_an.active = false;
					}
					else if(!status_cobra_arm && !status_cobraduese_gross && !status_cobraduese_klein && !status_nadel_an_aus && !status_nadel_shutdown && !status_nadel_starting){
						button_monitor_aktivieren_aus.active = false;
						button_monitor_aktivieren_an.active = true;
					}
					else{
						button_monitor_aktivieren_aus.active = true;
						button_monitor_aktivieren_an.active = false;
					}
							
					// The three monitor adjustment buttons show _an only while
					// status_monitor_an_aus is true.
					if(status_monitor_an_aus){
						button_monitor_links_rechts_aus.active = false;
						button_monitor_links_rechts_an.active = true;
						button_monitor_hoch_runter_aus.active = false;
						button_monitor_hoch_runter_an.active = true;
						button_monitor_spruehstrahl_aus.active = false;
						button_monitor_spruehstrahl_an.active = true;
					}
					else{
						button_monitor_links_rechts_aus.active = true;
						button_monitor_links_rechts_an.active = false;
						button_monitor_hoch_runter_aus.active = true;
						button_monitor_hoch_runter_an.active = false;
						button_monitor_spruehstrahl_aus.active = true;
						button_monitor_spruehstrahl_an.active = false;
					}
					
					// The arm button shows _an only with the system on and no monitor or needle
					// state set; the nozzle flags are not part of this check.
					if(status_cobrasystem && !status_monitor_an_aus && !status_monitor_shutdown && !status_monitor_starting && !status_nadel_an_aus && !status_nadel_shutdown && !status_nadel_starting){
						button_cobra_arm_ausfahren_aus.active = false;
						button_cobra_arm_ausfahren_an.active = true;
					}
					else{
						button_cobra_arm_ausfahren_aus.active = true;
						button_cobra_arm_ausfahren_an.active = false;
					}
					
					// && binds tighter than ||, so this reads as (system on, monitor idle, no
					// nozzle, needle not on) or (needle starting and lit phase) or (needle
					// shutting down and lit phase). Example: needle starting with the monitor on
					// fails the first group, so the button shows _an only in the lit phase and
					// flashes.
					if(	status_cobrasystem && !status_monitor_an_aus && !status_monitor_shutdown && !status_monitor_starting && !status_cobraduese_gross &&
						!status_cobraduese_klein && !status_nadel_an_aus || (status_nadel_starting && blink_takt_status_blinker == true) || (status_nadel_shutdown && blink_takt_status_blinker == true)){
						button_nadel_ausfahren_aus.active = false;
						button_nadel_ausfahren_an.active = true;
					}
					else{
						button_nadel_ausfahren_aus.active = true;
						button_nadel_ausfahren_an.active = false;
					}
					
					// The needle activation button flashes only while the needle is on and neither
					// starting nor shutting down; in every other case it shows _aus.
					if(status_nadel_an_aus && !status_nadel_starting && !status_nadel_shutdown){
						if(blink_takt_status_blinker){
							button_nadel_aktivieren_aus.active = false;
							button_nadel_aktivieren_an.active = true;
						}
						else{
							button_nadel_aktivieren_aus.active = true;
							button_nadel_aktivieren_an.active = false;				
						}
					}
					else{
						button_nadel_aktivieren_aus.active = true;
						button_nadel_aktivieren_an.active = false;					
					}
					
					// Both nozzle buttons use the same condition: system on and monitor, both
					// nozzles and needle idle. Once either nozzle is active, both show _aus;
					// status_cobra_arm is not part of the check.
					if(	status_cobrasystem && !status_monitor_an_aus && !status_monitor_shutdown && !status_monitor_starting && !status_cobraduese_gross &&
						!status_cobraduese_klein && !status_nadel_an_aus && !status_nadel_shutdown && !status_nadel_starting){
						button_cobraduese_gross_aktivieren_aus.active = false;
						button_cobraduese_gross_aktivieren_an.active = true;
					}
					else{
						button_cobraduese_gross_aktivieren_aus.active = true;
						button_cobraduese_gross_aktivieren_an.active = false;
					}
					
					if(	status_cobrasystem && !status_monitor_an_aus && !status_monitor_shutdown && !status_monitor_starting && !status_cobraduese_gross &&
						!status_cobraduese_klein && !status_nadel_an_aus && !status_nadel_shutdown && !status_nadel_starting){
						button_cobraduese_klein_aktivieren_aus.active = false;
						button_cobraduese_klein_aktivieren_an.active = true;
					}
					else{
						button_cobraduese_klein_aktivieren_aus.active = true;
						button_cobraduese_klein_aktivieren_an.active = false;
					}
					
					// Each nozzle's two adjustment buttons show _an while that nozzle's flag is
					// set.
					if(status_cobraduese_gross){
						button_cobraduese_gross_links_rechts_aus.active = false;
						button_cobraduese_gross_links_rechts_an.active = true;
						button_cobraduese_gross_hoch_runter_aus.active = false;
						button_cobraduese_gross_hoch_runter_an.active = true;
					}
					else{
						button_cobraduese_gross_links_rechts_aus.active = true;
						button_cobraduese_gross_links_rechts_an.active = false;
						button_cobraduese_gross_hoch_runter_aus.active = true;
						button_cobraduese_gross_hoch_runter_an.active = false;
					}
					
					if(status_cobraduese_klein){
						button_cobraduese_klein_links_rechts_aus.active = false;
						button_cobraduese_klein_links_rechts_an.active = true;
						button_cobraduese_klein_hoch_runter_aus.active = false;
						button_cobraduese_klein_hoch_runter_an.active = true;
					}
					else{
						button_cobraduese_klein_links_rechts_aus.active = true;
						button_cobraduese_klein_links_rechts_an.active = false;
						button_cobraduese_klein_hoch_runter_aus.active = true;
						button_cobraduese_klein_hoch_runter_an.active = false;
					}
					
					// Hide the standard panel while the cobra panel is shown.
					button_abblendlich_aus.active = false;
					button_abblendlich_an.active = false;
					button_blaulicht_aus.active = false;
					button_blaulicht_an.active = false;
					button_blinker_links_aus.active = false;
					button_blinker_links_an.active = false;
					button_blinker_rechts_aus.active = false;
					button_blinker_rechts_an.active = false;
					button_warnblinklicht_aus.active = false;
					button_warnblinklicht_an.active = false;
					button_bodenspruehsystem_aus.active = false;
					button_bodenspruehsystem_an.active = false;
					button_cobrasystem_aus.active = false;
					button_cobrasystem_an.active = false;
					button_martinshorn_aus.active = false;
					button_martinshorn_an.active = false;
					button_scheinwerfer_aus.active = false;
					button_scheinwerfer_an.active = false;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Indicator clock: it gains 3 per second and toggles at 1. At 60 fps it adds about 0.05
		// per frame and toggles after about 20 frames, roughly every 0.33 s. Resetting to 0 drops
		// any overshoot, so at 4 fps it adds 0.75, needs two frames and toggles every 0.5 s.
		blink_takt_blinker += 3 * Time.deltaTime;
		if(blink_takt_blinker >= 1){
			blink_takt_blinker = 0;
			if(blink_takt_status_blinker){
				blink_takt_status_blinker = false;
			}
			else{
				blink_takt_status_blinker = true;
			}
		}
		
		// Blue-light clock: it gains 15 per second, giving one step about every 0.067 s. At 60 fps
		// that is about 4 frames per step and about 0.53 s for all 8 steps.
		blink_takt_blaulicht += 15 * Time.deltaTime;
		if(blink_takt_blaulicht >= 1){
			blink_takt_blaulicht = 0;
			// The count runs 1 to 7 and then wraps to 0; steps 0 to 3 belong to the left side and
			// steps 4 to 7 to the right.
			blink_takt_blaulicht_count++;
			if(blink_takt_blaulicht_count >= 8){
				blink_takt_blaulicht_count = 0;
			}
			// Within each half only odd steps are lit, giving two flashes per side: left on steps
			// 1 and 3, right on steps 5 and 7, with the other side forced dark.
			if(blink_takt_blaulicht_count < 4){
				if((blink_takt_blaulicht_count & 1) == 0){
					blink_takt_status_blaulicht_links = false;
				}
				else{
					blink_takt_status_blaulicht_links = true;
				}
				blink_takt_status_blaulicht_rechts = false;
			}
			else{
				if((blink_takt_blaulicht_count & 1) == 0){
					blink_takt_status_blaulicht_rechts = false;
				}
				else{
					blink_takt_status_blaulicht_rechts = true;
				}
				blink_takt_status_blaulicht_links = false;
			}
		}
		
		// Steady lamps copy their inputs directly.
		status_scheinwerfer = scheinwerfer_onoff;
		status_bremslichter = bremslichter_onoff;
		status_rueckfahrscheinwerfer = rueckfahrscheinwerfer_onoff;
		status_scheinwerfer_dach = scheinwerfer_dach_onoff;
		status_bodenduese = bodenduese_onoff;
		
		// Indicators are lit only in the lit blink phase; hazard lights set both sides, so both
		// flash together on the same clock.
		if((blinker_links_onoff == true | warnblinklicht_onoff == true) && blink_takt_status_blinker == true){
			status_blinker_links = true;
		}
		else{
			status_blinker_links = false;
		}
		
		if((blinker_rechts_onoff == true | warnblinklicht_onoff == true) && blink_takt_status_blinker == true){
			status_blinker_rechts = true;
		}
		else{
			status_blinker_rechts = false;
		}
		
		// Blue lights combine the input with the eight-step pattern, so left and right never light
		// in the same frame.
		if(blaulicht_onoff == true && blink_takt_status_blaulicht_links == true){
			status_blaulicht_links = true;
		}
		else{
			status_blaulicht_links = false;
		}
		
		if(blaulicht_onoff == true && blink_takt_status_blaulicht_rechts == true){
			status_blaulicht_rechts = true;
		}
		else{
			status_blaulicht_rechts = false;
		}
		
		// Lit materials get white 1.0 and unlit ones 0.3 grey; headlights also raise the rear
		// lights to 0.6 and enable both headlight spotlights.
		if(status_scheinwerfer == true){
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(1.0F, 1.0F, 1.0F, 1F);
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.6F, 0.6F, 0.6F, 1F);
			spotlight_scheinwerfer_links.enabled = true;
			spotlight_scheinwerfer_rechts.enabled = true;
		}
		else{
			fahrzeug_renderer.materials[mat_frontscheinwerfer].color = new Color(0.3F, 0.3F, 0.3F, 1F);
			fahrzeug_renderer.materials[mat_rueckleuchten].color = new Color(0.3F, 0.3F, 0.3F, 1F);
			spotlight_scheinwerfer_links.enabled = false;
			spotlight_scheinwerfer_rechts.enabled = false;
		}
		
		if(status_bremslichter == true){
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_bremslicht].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		
		if(status_blinker_links == true){
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_blinker_links].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		
		if(status_blinker_rechts == true){
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_blinker_rechts].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		
		if(status_blaulicht_links == true){
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite1].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		// status_blaulicht_links drives material seite1 and the lights named blaulicht_rechts1 and
		// blaulicht_rechts2. The second light is updated only outside FAHRZEUG_INSIDE; while
		// inside, it keeps its last enabled state.
		blaulicht_rechts1.enabled = status_blaulicht_links;
		if(GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_INSIDE){
			blaulicht_rechts2.enabled = status_blaulicht_links;
		}
		
		if(status_blaulicht_rechts == true){
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_blinker_blaulicht_seite2].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		// Same pairing on this side: status_blaulicht_rechts drives seite2 and the lights named
		// blaulicht_links1 and blaulicht_links2, with the second again held while inside.
		blaulicht_links1.enabled = status_blaulicht_rechts;
		if(GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_INSIDE){
			blaulicht_links2.enabled = status_blaulicht_rechts;
		}
		
		if(status_rueckfahrscheinwerfer == true){
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_rueckfahrscheinwerfer].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		
		if(status_scheinwerfer_dach == true){
			fahrzeug_renderer.materials[mat_scheinwerfer_dach].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_scheinwerfer_dach].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		
		// mat_rundumleuchte lights only during hazard lights, and only while the right indicator
		// is dark, so it alternates with the indicators; with hazard off it stays at 0.3.
		if(status_blinker_rechts == false && warnblinklicht_onoff){
			fahrzeug_renderer.materials[mat_rundumleuchte].color = new Color(1.0F, 1.0F, 1.0F, 1F);
		}
		else{
			fahrzeug_renderer.materials[mat_rundumleuchte].color = new Color(0.3F, 0.3F, 0.3F, 1F);
		}
		
		// The ground nozzle is shown or hidden by enabling its MeshRenderer.
		if(status_bodenduese == true){
			bodenduese.enabled = true;
		}
		else{
			bodenduese.enabled = false;
		}
		
		// Play is called only when the siren is not already playing, so it is not restarted every
		// frame; Stop is likewise called only while it plays.
		if(martinshorn_onoff){
			if(!martinshorn.isPlaying){
				martinshorn.Play();
			}
		}
		else{
			if(martinshorn.isPlaying){
				martinshorn.Stop();
			}
		}
		
		
		// Called last so the buttons match the states computed above in this same frame.
		ShowButtons();
		
	}
}
