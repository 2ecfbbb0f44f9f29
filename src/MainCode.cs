/*
 * Declares the state of MainCode, a Unity MonoBehaviour. It holds references to the player's and
 * the AI fire-brigade vehicles, with their controllers, lighting, flap animations and entry
 * points, plus cameras, audio, HUD objects and mission systems. Public fields can be set in the
 * Unity inspector and serve as game and debug switches, while private fields hold scene references
 * and runtime counters. Static tables at the end pair localisation text IDs for the two tutorials
 * and the per-vehicle briefings with times, index for index. Vehicles are numbered florian 1 to
 * 11, and the FLORIAN_n fields turn those numbers into zero-based array slots.
 */
using UnityEngine;

public partial class MainCode : MonoBehaviour {

	///////////////////////////////////////////////////////////////////////////////////
	//Main Code Controls AI, Player Control, Game Logic, In "charge" variables ------//
	///////////////////////////////////////////////////////////////////////////////////
	private GameObject main_camera;
	private GameObject Player;
	public Texture2D ground_speed_map;

	public GUISkin guiSkinMenu;

	//game_stuff
	public GameObject ai_fahrzeuge; //parent für die Fahrzeuge

	/// <summary>
	/// These three public mission flags are separate bools rather than one enum, so the code itself
	/// does not stop more than one from being true at once.
	/// </summary>
	public bool laufender_kleiner_einsatz;
	public bool laufender_grosser_einsatz;
	public bool laufender_fehlalarm;
	private int current_mission_points; //states score for "individual" missions

	//--------------------------------//
	//Fahrzeugalarmierung
	//--------------------------------//
	float alarm_create_timer = 0;

	//FlorianEinsatzleitung1
	GameObject fahrzeug_einsatzleitung_florian_01;
	GameObject fahrzeug_einsatzleitung_florian_02;
	/// <summary>
	/// Each controller field pairs with the GameObject carrying the same florian number suffix,
	/// typed by vehicle class: command vehicles 1 and 2, TLF 3 to 6 and Panther 9 to 11.
	/// </summary>
	private Fahrzeug_Einsatzleitung fahrzeug_controller_einsatzleitung_f01;
	private Fahrzeug_Einsatzleitung fahrzeug_controller_einsatzleitung_f02;

	/// <summary>
	/// Only florian 01 of the two command vehicles has a lighting reference, just as only TLF 04
	/// and Panther 11 do in their groups.
	/// </summary>
	private Fahrzeug_Beleuchtung_Einsatzleitung fahrzeug_beleuchtung_einsatzleitung_f01;

	GameObject fahrzeug_tlf_florian_03;
	GameObject fahrzeug_tlf_florian_04;
	GameObject fahrzeug_tlf_florian_05;
	GameObject fahrzeug_tlf_florian_06;
	private Fahrzeug_TLF fahrzeug_controller_tlf_f03;
	private Fahrzeug_TLF fahrzeug_controller_tlf_f04;
	private Fahrzeug_TLF fahrzeug_controller_tlf_f05;
	private Fahrzeug_TLF fahrzeug_controller_tlf_f06;
	
	private Fahrzeug_Beleuchtung_TLF fahrzeug_beleuchtung_tlf_f04;
	
	GameObject fahrzeug_panther_florian_09;
	GameObject fahrzeug_panther_florian_10;
	GameObject fahrzeug_panther_florian_11;
	private Fahrzeug_Panther fahrzeug_controller_panther_f09;
	private Fahrzeug_Panther fahrzeug_controller_panther_f10;
	private Fahrzeug_Panther fahrzeug_controller_panther_f11;

	private Fahrzeug_Beleuchtung_Panther fahrzeug_beleuchtung_panther_f11;




	//--------------------------------// 
	//KI_Fahrzeuge
	//--------------------------------//
	private GameObject ai_fahrzeug_einsatzleitung_florian_01;
	/// <summary>
	/// The AI set covers all eleven numbers, including the RTW (07) and NAW (08), which have no
	/// player-side vehicle or controller fields above.
	/// </summary>
	private GameObject ai_fahrzeug_einsatzleitung_florian_02;
	private GameObject ai_fahrzeug_tlf_florian_03;
	private GameObject ai_fahrzeug_tlf_florian_04;
	private GameObject ai_fahrzeug_tlf_florian_05;
	private GameObject ai_fahrzeug_tlf_florian_06;
	private GameObject ai_fahrzeug_rtw_florian_07;
	private GameObject ai_fahrzeug_naw_florian_08;
	private GameObject ai_fahrzeug_panther_florian_09;
	private GameObject ai_fahrzeug_panther_florian_10;
	private GameObject ai_fahrzeug_panther_florian_11;
	private GameObject AI_Characters;



	//--------------------------------//
	//KI_Figuren
	//--------------------------------//
	private GameObject[] bett_positionen;
	
	/// <summary>
	/// Declared without a size, so this stays null until it is assigned.
	/// </summary>
	private Transform[] anfahrtspunkte_unterstuetzung;






	//--------------------------------//
	//Public Flags - spiel
	//--------------------------------//
	public bool cheat_version; //schaltet auch fahrzeug-cheats ein bei True
	public bool skip_tutorial;
	public bool skip_besprechung;





	//--------------------------------//
	//Public Flags - Debug
	//--------------------------------//
	public bool debugflag_alarm_unterstuetzende; //alarmiert die unterstützenden fahrzeuge direkt ohne türaufklappen etc
	public bool debugflag_alarm_grosseinsatz; //schalte zwischen kleinem und grossen einsatz um
	public bool debugflag_open_all_gates; 



	public bool debugflag_alarm;

	/// <summary>
	/// These per-vehicle alarm switches run from 1 to 11, like the FLORIAN_n fields, where number n
	/// maps to array slot n-1.
	/// </summary>
	public bool debugflag_alarmierung_florian1;
	public bool debugflag_alarmierung_florian2;
	public bool debugflag_alarmierung_florian3;
	public bool debugflag_alarmierung_florian4;
	public bool debugflag_alarmierung_florian5;
	public bool debugflag_alarmierung_florian6;
	public bool debugflag_alarmierung_florian7;
	public bool debugflag_alarmierung_florian8;
	public bool debugflag_alarmierung_florian9;
	public bool debugflag_alarmierung_florian10;
	public bool debugflag_alarmierung_florian11;




	//--------------------------------//
	//Private flags - grundlegend
	//--------------------------------//
	private FreeflightCamera freeflight_camera_script;
	private VehicleInsideCamera inside_camera_script;
	private VehicleOutsideCamera outside_camera_script;

	public GameObject sleep_camera;
	
	//Fahrzeugfenster-Animationen
	private Animation panther_f09_klappe_links_anim;
	private Animation panther_f10_klappe_links_anim;
	private Animation panther_f11_klappe_links_anim;
	private Animation panther_f09_klappe_rechts_anim;
	private Animation panther_f10_klappe_rechts_anim;
	private Animation panther_f11_klappe_rechts_anim;
	private Animation tlf_f03_klappe_links_anim;
	private Animation tlf_f04_klappe_links_anim;
	private Animation tlf_f05_klappe_links_anim;
	private Animation tlf_f06_klappe_links_anim;
	private Animation tlf_f03_klappe_rechts_anim;
	private Animation tlf_f04_klappe_rechts_anim;
	private Animation tlf_f05_klappe_rechts_anim;
	private Animation tlf_f06_klappe_rechts_anim;
	private Animation tlf_f03_klappe_hinten_anim;
	private Animation tlf_f04_klappe_hinten_anim;
	private Animation tlf_f05_klappe_hinten_anim;
	private Animation tlf_f06_klappe_hinten_anim;
	
	/// <summary>
	/// The vehicle to enter and the interaction target are kept as int values alongside these
	/// position arrays, not as object references.
	/// </summary>
	private GameObject[] vehicle_enter_positions;
	private int vehicle_to_enter;
	
	private GameObject[] vehicle_interaction_positions;
	private int vehicle_interaction;



	//Minimap-Kamera-Messenger
	private GameObject minimap_display;
	
	//Amaturenbrett - Buttons
	public GameObject amaturenbrett_std_buttons;
	public GameObject amaturenbrett_cobra_buttons;




	//Feuersystem
	private FireSystem fire_system;

	//Tankwagen-Missionspresets
	private GameObject tankwagen_01; //tankwagen*(yexxx)
	private GameObject tankwagen_02;
	private GameObject tankwagen_03;
	private TankMissionPresets tank_mission_system;











	//Wrackmissions-Presets
	private GameObject wrackmissionen;
	private GameObject wrack_mission_active_object; 






	//Nachrichten (absolviere den TÄGLICHEN TANKWAGENTEST bitte ;) )
	private MessageDisplay message_display;


	//Textanzeige in der Mitte des Spielerfahrzeugs
	private GameObject textanzeige_spielerfahrzeug;


	
	private VisSky vissky_system;

	private int main_game_substate;

	/// <summary>
	/// Both tutorial text tables and both time tables hold 16 entries, so any value from 0 to 15
	/// indexes a matching text and time.
	/// </summary>
	int tutorial_station;
	GameObject Tutorial_Chef;
	MotionPlayer tutorial_chef_motion;
	GameObject nadel_markierung;

	GameObject nadel_missionen_presets;
	GameObject nadel_markierung_757;

	private TorMotion tor_motion_system;

	private AudioSource halle_luefter1;
	private AudioSource halle_luefter2;
	private AudioSource halle_luefter3;
	private AudioSource halle_luefter4;
	
	
	private AudioSource[] ingame_music;
	/// <summary>
	/// This plain int sits next to the music source array and is not marked const.
	/// </summary>
	int INGAME;

	//für ladekameras : #### LOW-POLY-MODUS ####
	public GameObject loading_camera;
	public GameObject boden_lod_planes;
	bool characters_all_at_idle_positions;


	GameObject nadelmarkierung_757;
	GameObject nadelmarkierung_antonov;
	
	
	
	///////FEUERLOESCHER///////
	GameObject hud_feuerloescher;
	GameObject hud_schlauch;
	GameObject hud_fahrwerkluefter;

	AudioSource hud_sound_feuerloescher;
	AudioSource hud_sound_schlauch;

	GameObject fahrwerk_luefter1;
	GameObject fahrwerk_luefter2;
	GameObject fahrwerk_luefter3;

	
	/// <summary>
	/// The mission location is kept as a FireInfo.EINSATZORT enum value, not as a scene object.
	/// </summary>
	private FireInfo.EINSATZORT einsatzort; //bestimmt den Einsatzort
	

	//Fire-Count-Einsatzspezifisches Hilfesystem
	private GameObject fire_preset;
	private FireInfo fire_info_script;
	private Transform parent;
	
	//vergessenes Modul
	private GameObject tankwagen;

	// Pause
	int pauseMode;
	/// <summary>
	/// This stores a GameGlobals.MAIN_GAME_STATE value separately from pauseMode, which is a plain
	/// int.
	/// </summary>
	GameGlobals.MAIN_GAME_STATE gameStateBeforePause;
	
	/// <summary>
	/// The large-mission distance of 125 is 3.125 times the small one of 40, because 125 / 40 =
	/// 3.125.
	/// </summary>
	float DISTANZ_KLEINER_EINSATZ = 40;
	float DISTANZ_GROSSEINSATZ = 125;
	private int EINSATZ = 1;
	/// <summary>
	/// These limits are private instance ints, not const, so code in the class can reassign them.
	/// 128 is four times 32.
	/// </summary>
	private int MAX_AUSRUFEZEICHEN = 128;
	private int MAX_LOECHER = 32;
	
	//Zaunkontrolle
	GameObject einsatzradius;
	GameObject zaunkontrolle;
	/// <summary>
	/// This array and loch_id are declared without a size and stay null until allocated.
	/// </summary>
	private GameObject[] ausrufezeichen;
	private bool zaunkontrolle_active;
	private int[] loch_id;
	
	
	
	
	/// <summary>
	/// Indexed by the FLORIAN_n fields, so each array needs at least 11 slots. For example,
	/// FLORIAN_11 = 10 is the last slot of an 11-element array.
	/// </summary>
	private bool[] alarmierte_fahrzeuge;
	private int[] alarm_character_florian_id;

	private int FLORIAN_1 = 0; //Indices für den "alarmierte fahrzeuge"-Array
	
	/// <summary>
	/// Each FLORIAN_n equals n-1, so FLORIAN_7 = 6 and FLORIAN_10 = 9.
	/// </summary>
	private int FLORIAN_2 = 1;
	private int FLORIAN_3 = 2;
	private int FLORIAN_4 = 3;
	private int FLORIAN_5 = 4;
	private int FLORIAN_6 = 5;
	private int FLORIAN_7 = 6;
	private int FLORIAN_8 = 7;
	private int FLORIAN_9 = 8;
	private int FLORIAN_10 = 9;
	private int FLORIAN_11 = 10;
	
	
	//######## AUFWACHEN #########
	private int sleeping_endtime_minutes;
	private int sleeping_endtime_hours;
	
	/// <summary>
	/// The time spread and the two cloud speeds are kept under original_ names alongside the sleep
	/// end time.
	/// </summary>
	private float sleeping_original_time_spread;
	private float sleeping_original_cloud_xspeed;
	private float sleeping_original_cloud_zspeed;
	
	
	
	//####Tutorial-Stationen####
	
	private static string[] tutorial1_station_text_id = new string[] { //Die Texte sind hinterlegt in Assets/Player/Localized/Tutorial_Firestation+DE.xml
																		"TUTORIAL_FIRESTATION_000","TUTORIAL_FIRESTATION_001",
																		"TUTORIAL_FIRESTATION_002","TUTORIAL_FIRESTATION_003",
																		"TUTORIAL_FIRESTATION_004","TUTORIAL_FIRESTATION_005",
																		"TUTORIAL_FIRESTATION_006","TUTORIAL_FIRESTATION_007",
																		"TUTORIAL_FIRESTATION_008","TUTORIAL_FIRESTATION_009",
																		"TUTORIAL_FIRESTATION_010","TUTORIAL_FIRESTATION_011",
																		"TUTORIAL_FIRESTATION_012","TUTORIAL_FIRESTATION_013",
																		"TUTORIAL_FIRESTATION_014","TUTORIAL_FIRESTATION_015"
																		};
	
	/// <summary>
	/// Entry i gives the time for tutorial1_station_text_id[i]. The 16 values rise from 2.44 to
	/// 517, and the last two are only 1 apart (516 and 517).
	/// </summary>
	private static float[] tutorial1_station_time = new float[] {	//Position des Chefs im Video im pingu-DCC-Animations-Tool, zum Lippensynchrondingsen^^
																	2.44f, 
																	28.00f ,
																	53.00f, 
																	85.00f,
																	128.5f,
																	141.00f,
																	162.00f,
																	179.00f,
																	268.00f,
																	325.00f,
																	333.00f,
																	351.00f,
																	362.00f,
																	425.00f,
																	516.00f,
																	517.00f
		};
	
	/// <summary>
	/// Same 16-entry layout as the first tutorial, but using the AIRPORT key prefix.
	/// </summary>
	private static string[] tutorial2_station_text_id = new string[] { 
																		"TUTORIAL_AIRPORT_000","TUTORIAL_AIRPORT_001",
																		"TUTORIAL_AIRPORT_002","TUTORIAL_AIRPORT_003",
																		"TUTORIAL_AIRPORT_004","TUTORIAL_AIRPORT_005",
																		"TUTORIAL_AIRPORT_006","TUTORIAL_AIRPORT_007",
																		"TUTORIAL_AIRPORT_008","TUTORIAL_AIRPORT_009",
																		"TUTORIAL_AIRPORT_010","TUTORIAL_AIRPORT_011",
																		"TUTORIAL_AIRPORT_012","TUTORIAL_AIRPORT_013",
																		"TUTORIAL_AIRPORT_014","TUTORIAL_AIRPORT_015"
	};
	
	/// <summary>
	/// Pairs index for index with tutorial2_station_text_id. The 16 values rise from 33 to 932.
	/// </summary>
	private static float[] tutorial2_station_time = new float[] {
																33f,
																75.6f,
																93f,
																177.4f,
																206f,
																275.3f,
																396f,
																425f,
																510f,
																637f,
																742.6f,
																763f,		//Den Schaumlöscher mitbestellt hat er wohl vergessen (Aufgabe)
																784f,
																804f,
																850f,
																932f
																};
	
	/// <summary>
	/// Every briefing table has five entries: a shared START, a vehicle-specific _01, two entries
	/// shared by the vehicle type (_02 and _03) and a shared ENDE.
	/// </summary>
	private static string[] besprechung_f01_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_EINSATZLEITFAHRZEUG1_01",
		"BESPRECHUNG_EINSATZLEITFAHRZEUG_02",
		"BESPRECHUNG_EINSATZLEITFAHRZEUG_03",
		"BESPRECHUNG_ENDE"};
	
	private static string[] besprechung_f02_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_EINSATZLEITFAHRZEUG2_01",
		"BESPRECHUNG_EINSATZLEITFAHRZEUG_02",
		"BESPRECHUNG_EINSATZLEITFAHRZEUG_03",
		"BESPRECHUNG_ENDE"};
	
	/// <summary>
	/// TLF tables 3 to 6 differ only in the number in their _01 key, for example
	/// BESPRECHUNG_TLF3_01.
	/// </summary>
	private static string[] besprechung_f03_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_TLF3_01",
		"BESPRECHUNG_TLF_02",
		"BESPRECHUNG_TLF_03",
		"BESPRECHUNG_ENDE"};
	
	private static string[] besprechung_f04_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_TLF4_01",
		"BESPRECHUNG_TLF_02",
		"BESPRECHUNG_TLF_03",
		"BESPRECHUNG_ENDE"};
	
	private static string[] besprechung_f05_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_TLF5_01",
		"BESPRECHUNG_TLF_02",
		"BESPRECHUNG_TLF_03",
		"BESPRECHUNG_ENDE"};
	
	private static string[] besprechung_f06_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_TLF6_01",
		"BESPRECHUNG_TLF_02",
		"BESPRECHUNG_TLF_03",
		"BESPRECHUNG_ENDE"};
	
	/// <summary>
	/// Panther tables follow the same pattern, with numbers 9, 10 and 11 in their _01 key. There
	/// are no tables for florian 07 or 08.
	/// </summary>
	private static string[] besprechung_f09_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_PANTHER9_01",
		"BESPRECHUNG_PANTHER_02",
		"BESPRECHUNG_PANTHER_03",
		"BESPRECHUNG_ENDE"};
	
	private static string[] besprechung_f10_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_PANTHER10_01",
		"BESPRECHUNG_PANTHER_02",
		"BESPRECHUNG_PANTHER_03",
		"BESPRECHUNG_ENDE"};

	private static string[] besprechung_f11_text_id = new string[] {
		"BESPRECHUNG_START",
		"BESPRECHUNG_PANTHER11_01",
		"BESPRECHUNG_PANTHER_02",
		"BESPRECHUNG_PANTHER_03",
		"BESPRECHUNG_ENDE"};
	
	
	/// <summary>
	/// One time table serves all eight five-entry briefing tables. Entry i is 5 × (i + 1), so
	/// BESPRECHUNG_ENDE at index 4 maps to 25.
	/// </summary>
	private static float[] besprechung_time = new float[] {	5.00f,
															10.00f,
															15.00f,
															20.00f,
															25.00f};
} //ende MainCode
