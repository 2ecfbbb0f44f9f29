/*
 * Prepares the MainCode component when Unity loads the scene. It copies graphics settings into
 * GameGlobals and decides whether the tutorial is skipped. It loads the texts if needed, then
 * caches scene objects by name or hierarchy path: cameras, player and AI vehicles with their
 * controllers and hatch animations, fan markers, approach points and beds. It also resets the
 * mission, tank, fan and hatch flags in GameGlobals to their start values and allocates the
 * fixed-size arrays other parts of MainCode index into. Unity calls Awake before this component's
 * Start, so later methods of the partial class find these fields filled.
 */
using UnityEngine;

public partial class MainCode : MonoBehaviour {

	void Awake() {

		// The settings are copied into GameGlobals on every scene load, so the rest of the game
		// reads these shared globals rather than Settings directly.
		GameGlobals.object_detail = Settings.Instance.ObjectDetail;
		GameGlobals.realtime_reflections = Settings.Instance.RealtimeReflections;
		GameGlobals.monitor_cameras = Settings.Instance.MonitoringCameras;

		// With cheat_version set, the inspector value of skip_tutorial decides: true also enables
		// skipping globally. Otherwise skip_tutorial is overwritten. A new game skips only if both
		// global flags are true, and a continued game (neues_spiel false) always skips.
		if (cheat_version) {
			if (skip_tutorial) {
				GameGlobals.skip_tutorial_enabled = true; 	// Das Spiel kann Tutorial überspringen
				GameGlobals.skip_tutorial = true;			// Tutorial wird jetzt übersprungen
			}
		} else {
			// GameObject.Find only returns active objects, so the player vehicle text display is
			// looked up while still active and hidden right after; this happens only outside
			// cheat_version.
			textanzeige_spielerfahrzeug = GameObject.Find ("Textanzeige_Spielerfahrzeug");
			textanzeige_spielerfahrzeug.SetActiveRecursively(false);
			skip_besprechung = false;
			// Example: neues_spiel true, skip_tutorial_enabled true, skip_tutorial false gives
			// skip_tutorial = false, so the tutorial plays.
			if (GameGlobals.neues_spiel) {
				if (GameGlobals.skip_tutorial_enabled && GameGlobals.skip_tutorial) {
					skip_tutorial = true;
				} else {
					skip_tutorial = false;
				}
			} else {
				skip_tutorial = true;
			}
		}

		TextManager texts = TextManager.Instance;
		// The TextsLoaded guard keeps an already loaded TextManager from reading the "Texts"
		// resource again; the language comes from Settings.
		if (!texts.TextsLoaded) {
			texts.LoadTexts ("Texts", Settings.Instance.Language);
		}

		// boden_lod_planes, loading_camera, ai_fahrzeuge and the two dashboard button objects are
		// not looked up in Awake, so they must already hold references or these calls throw
		// NullReferenceException.
		boden_lod_planes.SetActiveRecursively(true);

		// VisSky
		vissky_system = GameObject.Find ("VisSky").GetComponent<VisSky>();




		// für das Musik Skript
		ingame_music = gameObject.GetComponents<AudioSource>();
		// INGAME and EINSATZ index the AudioSource components in the order they sit on this
		// GameObject; if there are fewer sources than the larger index, this throws
		// IndexOutOfRangeException.
		ingame_music[INGAME].volume = Settings.Instance.MusicVolume;
		ingame_music[EINSATZ].volume = Settings.Instance.MusicVolume;

		// Track "Ingame" kann jetzt schon spielen
		ingame_music[INGAME].Play();



		// Damit Animationen für Player belegt werden (bevor sie animiert werden)
		GameGlobals.ai_character_count = -1;
		
		// Wichtig für diverse Auslösungsbedingungen
		AI_Characters = GameObject.Find ("AI_Characters");
		// AI_Characters must be found before the tutorial chief lookup further down, which
		// searches beneath it.
		Player = GameObject.Find("First_Person_Controller");



		// Alle Markirerungsbojen für die Fahrzeug HUDs holen (und deaktivieren)

		GameObject Luefter_Positionen = GameObject.Find("Markierungen_Luefter_Positionen");

		// Transform.Find searches only direct children unless given a path, and it also finds
		// inactive children, so these markers can be fetched first and then hidden.
		einsatzradius = Luefter_Positionen.transform.Find("einsatzradius").gameObject;

		fahrwerk_luefter1 = Luefter_Positionen.transform.Find("fahrwerkkuehler1").gameObject;
		fahrwerk_luefter2 = Luefter_Positionen.transform.Find("fahrwerkkuehler2").gameObject;
		fahrwerk_luefter3 = Luefter_Positionen.transform.Find("fahrwerkkuehler3").gameObject;

		fahrwerk_luefter1.SetActiveRecursively(false);
		fahrwerk_luefter2.SetActiveRecursively(false);
		fahrwerk_luefter3.SetActiveRecursively(false);

		einsatzradius.active = false;

		// The slash path finds each fan sound as a child of Feuerwache; a missing name makes
		// GetComponent fail with NullReferenceException.
		halle_luefter1 = GameObject.Find("Feuerwache/sound_atmo_luefter1").GetComponent<AudioSource>();
		halle_luefter2 = GameObject.Find("Feuerwache/sound_atmo_luefter2").GetComponent<AudioSource>();
		halle_luefter3 = GameObject.Find("Feuerwache/sound_atmo_luefter3").GetComponent<AudioSource>();
		halle_luefter4 = GameObject.Find("Feuerwache/sound_atmo_luefter4").GetComponent<AudioSource>();

		// The effect volume is read from Settings once here, so the four hall fan sounds start at
		// the configured level.
		halle_luefter1.volume = Settings.Instance.SfxVolume;
		halle_luefter2.volume = Settings.Instance.SfxVolume;
		halle_luefter3.volume = Settings.Instance.SfxVolume;
		halle_luefter4.volume = Settings.Instance.SfxVolume;

		loading_camera.SetActiveRecursively(false);

		// The chief's MotionPlayer is cached so tutorial code can drive its animation without
		// repeated lookups.
		Tutorial_Chef = AI_Characters.transform.Find("Tutorial1/chef").gameObject;
		tutorial_chef_motion = Tutorial_Chef.GetComponent<MotionPlayer>(); 

		// Sixteen slots are allocated fresh on every Awake, so no ids from an earlier scene carry
		// over.
		alarm_character_florian_id = new int[16];

		// Starting state: no event generated, player walking (LAUFEN), and player_mode_has_changed
		// set so the mode counts as freshly changed.
		GameGlobals.event_erzeugt = false;
		GameGlobals.player_mode = GameGlobals.Player_Mode.LAUFEN;
		GameGlobals.player_mode_has_changed = true;

		// Tank, fan and mission flags live in static GameGlobals and would otherwise keep values
		// from a previous session, so each is reset here.
		GameGlobals.kraftstofftank_leer = false;
		GameGlobals.kraftstofftank_reserve = false;

		GameGlobals.wassertank_leer = false;
		GameGlobals.wassertank_reserve = false;

		GameGlobals.luefter_vorne_placed = false;
		GameGlobals.luefter_links_placed = false;
		GameGlobals.luefter_rechts_placed = false;

		GameGlobals.fahrwerk_mission_wanted = false;
		GameGlobals.fahrwerk_mission_active = false;
		GameGlobals.fahrwerk_mission_playable = false;
		GameGlobals.fahrwerk_mission_done = false;

		GameGlobals.burning_flugzeug_geloescht = false;
		GameGlobals.burning_mission_wanted = false;
		GameGlobals.burning_mission_active = false;
		GameGlobals.burning_mission_playable = false;
		GameGlobals.burning_mission_done = false;

		GameGlobals.feuer_mission_active = false;
		GameGlobals.fehlalarm = false;
		GameGlobals.feuer_mission_active = false;


		// Fourteen approach points: index i holds anfahrtspunkt number i+1, e.g. index 0 is
		// anfahrtspunkt_01 and index 13 is anfahrtspunkt_14.
		anfahrtspunkte_unterstuetzung = new Transform[14];

		// Dies sind die Anfahrtspunkte, in der Mitte der Kreuzungen, da alle Straßen zu einer Kreuzung fuehren
		anfahrtspunkte_unterstuetzung[0] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_01").transform;
		anfahrtspunkte_unterstuetzung[1] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_02").transform;
		anfahrtspunkte_unterstuetzung[2] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_03").transform;
		anfahrtspunkte_unterstuetzung[3] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_04").transform;
		anfahrtspunkte_unterstuetzung[4] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_05").transform;
		anfahrtspunkte_unterstuetzung[5] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_06").transform;
		anfahrtspunkte_unterstuetzung[6] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_07").transform;
		anfahrtspunkte_unterstuetzung[7] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_08").transform;
		anfahrtspunkte_unterstuetzung[8] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_09").transform;		
		anfahrtspunkte_unterstuetzung[9] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_10").transform;		
		anfahrtspunkte_unterstuetzung[10] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_11").transform;
		anfahrtspunkte_unterstuetzung[11] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_12").transform;
		anfahrtspunkte_unterstuetzung[12] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_13").transform;		
		anfahrtspunkte_unterstuetzung[13] = GameObject.Find("Unterstuetzende_Fahrzeuge/anfahrtspunkt_14").transform;
		





		// Anderweitige Objekte holen...
		wrackmissionen = GameObject.Find("Wrackmissionen");

		// The minimap display is switched on together with GameGlobals.minimap_status = true, so
		// flag and object start out matching.
		minimap_display = GameObject.Find("Camera_HUD/minimap_display"); // Wird für Minimap gebraucht (Initial)

		GameGlobals.minimap_status = true;
		
		minimap_display.SetActiveRecursively(true);




		// Nadelmissionen bzw Wachendiensetssachen

		tor_motion_system = GameObject.Find("Feuerwache/Tueren_und_Tore").GetComponent<TorMotion>();



		// Das sind alle Kameras

		main_camera = GameObject.Find ("Camera_Main");
		// All three camera scripts sit on Camera_Main, so switching views means choosing among
		// components of one object.
		freeflight_camera_script = main_camera.GetComponent<FreeflightCamera>();
		inside_camera_script = main_camera.GetComponent<VehicleInsideCamera>();
		outside_camera_script = main_camera.GetComponent<VehicleOutsideCamera>();

		// Alle Fahrzeuge (habe divese Änderungen gemacht)

		GameObject Fahrzeuge_Spieler = GameObject.Find("Fahrzeuge_Spieler");

		// Player vehicles are found by name under Fahrzeuge_Spieler. Florian 7 and 8 have no
		// player vehicle and appear only among the AI vehicles below.
		fahrzeug_einsatzleitung_florian_01 = Fahrzeuge_Spieler.transform.Find("Einsatzleitfahrzeug_Florian1").gameObject;
		fahrzeug_einsatzleitung_florian_02 = Fahrzeuge_Spieler.transform.Find("Einsatzleitfahrzeug_Florian2").gameObject;

		fahrzeug_tlf_florian_03 = Fahrzeuge_Spieler.transform.Find ("TLF_Florian3").gameObject;
		fahrzeug_tlf_florian_04 = Fahrzeuge_Spieler.transform.Find ("TLF_Florian4").gameObject;
		fahrzeug_tlf_florian_05 = Fahrzeuge_Spieler.transform.Find ("TLF_Florian5").gameObject;
		fahrzeug_tlf_florian_06 = Fahrzeuge_Spieler.transform.Find ("TLF_Florian6").gameObject;

		fahrzeug_panther_florian_09 = Fahrzeuge_Spieler.transform.Find ("Panther_Florian9").gameObject;
		fahrzeug_panther_florian_10 = Fahrzeuge_Spieler.transform.Find ("Panther_Florian10").gameObject;
		fahrzeug_panther_florian_11 = Fahrzeuge_Spieler.transform.Find ("Panther_Florian11").gameObject;

		// Für Fahrzeugsteuerung

		fahrzeug_controller_einsatzleitung_f01 = fahrzeug_einsatzleitung_florian_01.GetComponent<Fahrzeug_Einsatzleitung>();
		fahrzeug_controller_einsatzleitung_f02 = fahrzeug_einsatzleitung_florian_02.GetComponent<Fahrzeug_Einsatzleitung>();

		fahrzeug_controller_tlf_f03 = fahrzeug_tlf_florian_03.GetComponent<Fahrzeug_TLF>();
		fahrzeug_controller_tlf_f04 = fahrzeug_tlf_florian_04.GetComponent<Fahrzeug_TLF>();
		fahrzeug_controller_tlf_f05 = fahrzeug_tlf_florian_05.GetComponent<Fahrzeug_TLF>();
		fahrzeug_controller_tlf_f06 = fahrzeug_tlf_florian_06.GetComponent<Fahrzeug_TLF>();

		fahrzeug_controller_panther_f09 = fahrzeug_panther_florian_09.GetComponent<Fahrzeug_Panther>();
		fahrzeug_controller_panther_f10 = fahrzeug_panther_florian_10.GetComponent<Fahrzeug_Panther>();
		fahrzeug_controller_panther_f11 = fahrzeug_panther_florian_11.GetComponent<Fahrzeug_Panther>();
		
		// Werfer für die Löschpanther

		GameGlobals.ai_panther_9_werfer_enabled = false;
		GameGlobals.ai_panther_10_werfer_enabled = false;
		GameGlobals.ai_panther_11_werfer_enabled = false;

		// Both dashboard button sets start hidden.
		amaturenbrett_std_buttons.SetActiveRecursively(false);
		amaturenbrett_cobra_buttons.SetActiveRecursively(false);

		// Neues System mit dem FireSystem

		fire_system = GameObject.Find("FireSystem").gameObject.GetComponent<FireSystem>();

		GameObject Tankmissionen = GameObject.Find("Tankmissionen");
		// The TankMissionPresets component and the three tankers hang under the same Tankmissionen
		// object.
		tank_mission_system = Tankmissionen.GetComponent<TankMissionPresets>(); // Presets

		// Variablen aus Presets (Wird derzeit nur zum kontrollieren verwendet :P)

		tankwagen_01 = Tankmissionen.transform.Find("Tankwagen_01").gameObject; 	// Presets
		tankwagen_02 = Tankmissionen.transform.Find("Tankwagen_02").gameObject; 	// Presets
		tankwagen_03 = Tankmissionen.transform.Find("Tankwagen_03").gameObject;  	 // Presets

		// null here means no tanker is currently selected.
		tankwagen = null;


		// für Einsatzmanager! Variabel mit überprüft

		message_display = GameObject.Find ("Main").GetComponent<MessageDisplay>();

		// Klappensteuerung für TLF und MTW - Stützt sich auf Panther! - Benötigt in HUD

		GameGlobals.status_klappe_links = GameGlobals.STATUS_KLAPPE.CLOSED;
		GameGlobals.status_klappe_rechts = GameGlobals.STATUS_KLAPPE.CLOSED;
		GameGlobals.status_klappe_hinten = GameGlobals.STATUS_KLAPPE.CLOSED;

		// Für die Nadelmissionen

		nadel_missionen_presets = GameObject.Find("Markierungen_Nadelmission");
		
		// Only the 757 needle marker is cached from the needle mission presets.
		nadel_markierung_757 = nadel_missionen_presets.transform.Find("nadelmarkierung_757").gameObject;

		// ----------------------------- ARRAYS ----------------------------------------------------------------------------

		// Kann man hier initialisieren (sodass es nur 1x gemacht wird)
		vehicle_enter_positions = new GameObject[18];
		vehicle_interaction_positions = new GameObject[20];

		// Ist dreckig muss ich sagen...
		get_vehicle_interact_positions();





		// ---------------------------------------------------- ANIMATIONEN ----------------------------------------------
		// Animationsobjekte für MTW und Panther

		// Panther
		panther_f09_klappe_links_anim = fahrzeug_panther_florian_09.transform.Find ("body_main/klappe_links").gameObject.GetComponent<Animation>();
		panther_f09_klappe_rechts_anim = fahrzeug_panther_florian_09.transform.Find ("body_main/klappe_rechts").gameObject.GetComponent<Animation>();

		panther_f10_klappe_links_anim = fahrzeug_panther_florian_10.transform.Find ("body_main/klappe_links").gameObject.GetComponent<Animation>();
		panther_f10_klappe_rechts_anim = fahrzeug_panther_florian_10.transform.Find ("body_main/klappe_rechts").gameObject.GetComponent<Animation>();

		panther_f11_klappe_links_anim = fahrzeug_panther_florian_11.transform.Find ("body_main/klappe_links").gameObject.GetComponent<Animation>();
		panther_f11_klappe_rechts_anim = fahrzeug_panther_florian_11.transform.Find ("body_main/klappe_rechts").gameObject.GetComponent<Animation>();

		// TLF
		tlf_f03_klappe_links_anim = fahrzeug_tlf_florian_03.transform.Find ("body_main/tlf_klappe_links").gameObject.GetComponent<Animation>();
		tlf_f03_klappe_rechts_anim = fahrzeug_tlf_florian_03.transform.Find ("body_main/tlf_klappe_rechts").gameObject.GetComponent<Animation>();
		tlf_f03_klappe_hinten_anim = fahrzeug_tlf_florian_03.transform.Find ("body_main/tlf_klappe_hinten").gameObject.GetComponent<Animation>();

		tlf_f04_klappe_links_anim = fahrzeug_tlf_florian_04.transform.Find ("body_main/tlf_klappe_links").gameObject.GetComponent<Animation>();
		tlf_f04_klappe_rechts_anim = fahrzeug_tlf_florian_04.transform.Find ("body_main/tlf_klappe_rechts").gameObject.GetComponent<Animation>();
		tlf_f04_klappe_hinten_anim = fahrzeug_tlf_florian_04.transform.Find ("body_main/tlf_klappe_hinten").gameObject.GetComponent<Animation>();

		tlf_f05_klappe_links_anim = fahrzeug_tlf_florian_05.transform.Find ("body_main/tlf_klappe_links").gameObject.GetComponent<Animation>();
		tlf_f05_klappe_rechts_anim = fahrzeug_tlf_florian_05.transform.Find ("body_main/tlf_klappe_rechts").gameObject.GetComponent<Animation>();
		tlf_f05_klappe_hinten_anim = fahrzeug_tlf_florian_05.transform.Find ("body_main/tlf_klappe_hinten").gameObject.GetComponent<Animation>();

		tlf_f06_klappe_links_anim = fahrzeug_tlf_florian_06.transform.Find ("body_main/tlf_klappe_links").gameObject.GetComponent<Animation>();
		tlf_f06_klappe_rechts_anim = fahrzeug_tlf_florian_06.transform.Find ("body_main/tlf_klappe_rechts").gameObject.GetComponent<Animation>();
		tlf_f06_klappe_hinten_anim = fahrzeug_tlf_florian_06.transform.Find ("body_main/tlf_klappe_hinten").gameObject.GetComponent<Animation>();



		// ----------------------------------------------------------------------------------------------------------------
		// Neue Notruffahrzeuge - die AI wird beim Alarm gespawnt, die Spielerfahrzeuge in der alten Variable deaktiviert

		ai_fahrzeug_einsatzleitung_florian_01 = ai_fahrzeuge.transform.Find("AI_Einsatzleitfahrzeug_Florian1").gameObject;
		ai_fahrzeug_einsatzleitung_florian_02 = ai_fahrzeuge.transform.Find("AI_Einsatzleitfahrzeug_Florian2").gameObject;

		ai_fahrzeug_tlf_florian_03 = ai_fahrzeuge.transform.Find("AI_TLF_Florian3").gameObject;
		ai_fahrzeug_tlf_florian_04 = ai_fahrzeuge.transform.Find("AI_TLF_Florian4").gameObject;
		ai_fahrzeug_tlf_florian_05 = ai_fahrzeuge.transform.Find("AI_TLF_Florian5").gameObject;
		ai_fahrzeug_tlf_florian_06 = ai_fahrzeuge.transform.Find("AI_TLF_Florian6").gameObject;

		ai_fahrzeug_rtw_florian_07 = ai_fahrzeuge.transform.Find("AI_RTW_Florian7").gameObject;
		ai_fahrzeug_naw_florian_08 = ai_fahrzeuge.transform.Find("AI_Notarzt_Florian8").gameObject;

		ai_fahrzeug_panther_florian_09 = ai_fahrzeuge.transform.Find("AI_Panther_Florian9").gameObject;
		ai_fahrzeug_panther_florian_10 = ai_fahrzeuge.transform.Find("AI_Panther_Florian10").gameObject;
		ai_fahrzeug_panther_florian_11 = ai_fahrzeuge.transform.Find("AI_Panther_Florian11").gameObject;



		// HUD Objekte holen, welche den Spielerfahrzeugen zugeordnet sind

		// Luefter hier inbegriffen
		
		hud_feuerloescher = main_camera.transform.Find("feuerloescher").gameObject;
		hud_schlauch = main_camera.transform.Find("schlauch").gameObject;
		hud_fahrwerkluefter = main_camera.transform.Find("luefter").gameObject;

		// The extinguisher and hose sounds sit on their HUD objects and are set to the current
		// effect volume.
		hud_sound_feuerloescher = hud_feuerloescher.GetComponent<AudioSource>();
		hud_sound_schlauch = hud_schlauch.GetComponent<AudioSource>();

		hud_sound_feuerloescher.volume = Settings.Instance.SfxVolume;
		hud_sound_schlauch.volume = Settings.Instance.SfxVolume;

		// Daten für die Aktive RC Missionen holen...
		
		zaunkontrolle = GameObject.Find ("Zaun_Loecher");
		
		// Sizes come from MAX_AUSRUFEZEICHEN and MAX_LOECHER, so changing those constants resizes
		// these arrays.
		ausrufezeichen = new GameObject[ MAX_AUSRUFEZEICHEN ];
		
		// loch_id gets one int per possible hole; a new int array starts at zero in every slot.
		loch_id = new int [ MAX_LOECHER ]; // Index zum suchen nach freien Locations

		// Betten holen, für die Kommunikation zw Player und Ai

		bett_positionen = new GameObject[ 18 ];

		// Index 0 is the player's bed. Indices 1 to 17 are AI beds whose name number equals the
		// index, e.g. bett_positionen[5] is Bett_ai_05.
		bett_positionen[0] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_Spieler");

		bett_positionen[1] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_01");
		bett_positionen[2] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_02");
		bett_positionen[3] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_03");
		bett_positionen[4] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_04");
		bett_positionen[5] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_05");
		bett_positionen[6] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_06");
		bett_positionen[7] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_07");
		bett_positionen[8] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_08");
		bett_positionen[9] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_09");

		bett_positionen[10] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_10");
		bett_positionen[11] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_11");
		bett_positionen[12] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_12");
		bett_positionen[13] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_13");
		bett_positionen[14] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_14");
		bett_positionen[15] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_15");
		bett_positionen[16] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_16");

		bett_positionen[17] = GameObject.Find("Feuerwache/Bett_Positionen/Bett_ai_17");

		// Eleven flags, the same count as the AI vehicles Florian 1 to 11 found above; all start
		// false.
		alarmierte_fahrzeuge = new bool[11];
		
	} // End Awake()


	
} // MainCode Skript zu Ende...
