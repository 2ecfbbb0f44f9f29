/*
 * Holds the game's shared state as public static fields, so every script reads and writes the same
 * values directly, with no references passed around and no change notification. The values belong
 * to the class rather than to a scene object, so they survive level loads and change only when
 * some code assigns them. Named constants, current values and per-mission flags sit side by side,
 * and all of them are writable. Among the scripts shown, Intro reads a level index, the LOD
 * scripts read object_detail and the viewport x and z, and HelicopterOverflight and Lautsprecher
 * poll sleeping_active, main_game_state and two alarm flags every frame.
 */
using UnityEngine;

public static class GameGlobals {

    /// <summary>
    /// Intro passes application_level_menu to Application.LoadLevel, which takes a build index, so
    /// these three values must match the scene order in the build settings.
    /// </summary>
    public static int application_level_intro = 0;
    public static int application_level_menu = 1;
    public static int application_level_main_game = 2;


    /// <summary>
    /// Starts null, so readers must check it before use.
    /// </summary>
    public static GameObject viewort_obj = null;
    /// <summary>
    /// The three LOD scripts read only viewport_xpos and viewport_zpos, every frame. All six fields
    /// default to 0, so until something writes them, each object's distance is measured from the
    /// world origin.
    /// </summary>
    public static float viewport_xpos;
    public static float viewport_ypos;
    public static float viewport_zpos;
    public static float viewport_xrot;
    public static float viewport_yrot;
    public static float viewport_zrot;

    /// <summary>
    /// realtime_reflections starts at 0, the same value as reflection_quality_off below.
    /// </summary>
    public static int realtime_reflections = 0;
    public static int reflection_quality_off = 0;
    public static int reflection_quality_low = 1;
    public static int reflection_quality_high = 2;

    // objektdichte 0 - niedrig 1 - mittel 2 - hoch
    public static int object_detail = 1;
    
    // gibt an, ob die monitorkameras immer aufgenommen werden sollen
    public static int monitor_cameras = 0;

    /// <summary>
    /// Members are numbered from 0 by position, so inserting or reordering one changes the integer
    /// value of every later member. Lautsprecher reacts to ALARMIERUNG and EINSATZ_ANFAHRT.
    /// </summary>
    public enum MAIN_GAME_STATE {
        TUTORIAL1_INIT,
        TUTORIAL1_PART1,
        TUTORIAL1_PART2,
        TUTORIAL1_PART3,
        TUTORIAL1_PART4,
        TUTORIAL2_PART1,
        TUTORIAL2_ENDE,
        LOADING_SCREEN,
        NEUEN_TAG_STARTEN,
        BESPRECHUNG,
        TAGESABLAUF,
        ALARMIERUNG,
        EINSATZ_ANFAHRT,
        EINSATZ_AM_ZIELORT_EINTREFFEN,
        EINSATZ_MAIN,
        EINSATZ_ENDE,
        FEIERABEND,
        SLEEPING,
        SHOW_DAY_END_MESSAGE,
        PAUSE
    };

    /// <summary>
    /// TUTORIAL1_INIT is member 0, so this initializer gives the same value the field would have
    /// without one.
    /// </summary>
    public static MAIN_GAME_STATE main_game_state = MAIN_GAME_STATE.TUTORIAL1_INIT;

    public static bool ai_wasserwerfer_wanted = false;

    public static bool neues_spiel = false;
    public static bool skip_tutorial_enabled = false;
    public static bool skip_tutorial = false;

    /// <summary>
    /// HelicopterOverflight moves 25 times faster while sleeping_active is true. sleeping_allowed
    /// starts true and sleeping_active starts false.
    /// </summary>
    public static bool sleeping_allowed = true;
    public static bool sleeping_active = false;
    
    public static int holes_in_fence_left = 0;
    public static int holes_in_fence_today = 0;

    public static bool spielerfahrzeug_zerstoert = false;

    public static bool fehlalarm = false;

    public static bool event_erzeugt = false;
    

    //panther already switched on? switched on, second tube ?
    public static bool ai_panther_9_werfer_enabled = false;
    public static bool ai_panther_10_werfer_enabled = false;
    public static bool ai_panther_11_werfer_enabled = false;

    // danger bar
    public static bool danger_energybar_enabled = false;
    /// <summary>
    /// The energy starts at 0 out of a maximum of 100. Nothing in this class clamps it to that
    /// range.
    /// </summary>
    public static float danger_energybar_energy = 0.0f;
    public static float danger_energybar_energy_max = 100.0f;
    public static bool danger_player_was_in_fire = false;
    public static bool danger_vehicle_was_in_fire = false;
    public static bool danger_abort_mission = false;
    
    public enum DAY_RESULT {
        ESCAPE_BY_PLAYER,
        SCHICHT_ABGEBROCHEN_FEUER_NICHT_GELOESCHT_BEKOMMEN,
        SCHICHT_ABGEBROCHEN_KRAFTSTOFFMANGEL,
        SCHICHT_ABGEBROCHEN_FAHRZEUG_BESCHAEDIGT,
        SCHICHT_ABGEBROCHEN_FAHRZEUG_UNFALL,
        SCHICHT_ABGEBROCHEN_FAHRZEUG_CRASH_FLUGZEUG,
        SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT,
        SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT_UND_FAHRZEUG_BESCHAEDIGT,
        SCHICHT_BEENDET_VORGABEZEIT_NICHT_EINGEHALTEN,
        SCHICHT_BEENDET_GUT_GEMACHT,
        SCHICHT_BEENDET_ZAUNKONTROLLE_MANGELHAFT
    };
    
    /// <summary>
    /// day_result starts on the success member SCHICHT_BEENDET_GUT_GEMACHT, not on member 0.
    /// </summary>
    public static DAY_RESULT day_result = DAY_RESULT.SCHICHT_BEENDET_GUT_GEMACHT;

    /// <summary>
    /// Eight ascending thresholds, at indices 0 to 7. readonly fixes only the array reference; the
    /// elements can still be overwritten.
    /// </summary>
    public static readonly int[] PUNKTE_RANG = new int[] { 0, 1000, 2500, 5000, 10000, 25000, 50000, 100000 };

    // punktabzug bei ejeder misseinsatz pflichtaufgabe
    public static int punktabzug_zaunkontrolle = -100;

    // punktabzug bei ejeder grossen misseinsatz pflichtaufgabe
    public static int punktabzug_zu_spaet = -500;
    /// <summary>
    /// Every deduction carries its own minus sign, unlike the positive punkte_ awards below.
    /// Subtracting a deduction instead of adding it would therefore raise the score.
    /// </summary>
    public static int punktabzug_kraftstoff_leer = -100;

    public static int punktabzug_flugzeug_crash = -500;

    // punktabzug, wenn das spielerfahrzeug danach beschädigt ist,
    // ein kleiner misseinsatz gewertet wird
    public static int punktabzug_fahrzeug_beschaedigt = -200;

    // punktabzug, wenn der spieler am ende eines kleine misseinsatz
    // verletzt ist (ist unverletzt ueberprüft)
    public static int punktabzug_spieler_verletzt = -300;

    // punktabzug, wenn der spieler am ende eines kleine misseinsatz
    // verletzt ist, das fahrzeug allerdings unbescädig ist
    public static int punktabzug_spieler_verletzt_fahrzeug_beschaedigt = -400;

    public static int punktabzug_feuer_ausser_kontrolle = -500;

    public static int punkte_fehlalarm = 100;

    public static int punkte_elf_kleinbrand = 250;
    public static int punkte_tlf_kleinbrad = 200;
    public static int punkte_tlf_grossbrand = 300;
    public static int punkte_tlf_luefter = 500;

    public static int punkte_panther_kleinbrand = 100;
    public static int punkte_panther_betankung = 200;
    public static int punkte_panther_flugzeugbrand = 250;
    public static int punkte_panther_notlandung = 500;
    public static int punkte_panther_flugzeugcrash = 1000;
    public static int punkte_panther_kabinenbrand = 300;


    /// <summary>
    /// score, rang and the statistics counters are plain ints starting at 0. Nothing here keeps
    /// score from going below zero once negative deductions are added.
    /// </summary>
    public static int score = 0;
    public static bool score_reset = false;
    public static int rang = 0;
    public static int spieltage = 0;
    public static int unfallfreieTage = 0;
    public static int erfolgreicheEinsaetze = 0;
    public static int erfolgreicheGrosseinsaetze = 0;
    public static int fehlalarmEinsaetze = 0;

    public static bool minimap_status = false;
    public static bool minimap_enabled = false;

    public enum Player_Mode {
        FREEFLIGHT,
        LAUFEN,
        FAHRZEUG_INSIDE,
        FAHRZEUG_OUTSIDE
    };

    /// <summary>
    /// The starting mode is LAUFEN, not member 0 (FREEFLIGHT).
    /// </summary>
    public static Player_Mode player_mode = Player_Mode.LAUFEN;

    // globale variabeln fuer die spiellogik

    public enum EINSATZART {
        FEUER_KLEIN,
        FEUER_BAUM,
        FEUER_HELICOPTER,
        FEUER_SPORTMASCHINE,
        FEUER_PRIVATJET,
        FEUER_FAHRWERK_PASSAGIERMASCHINE,
        FEUER_FAHRWERK_FRACHTMASCHINE,
        FEUER_FAHRWERK_LINIENMASCHINE,
        FEUER_GANGWAY,
        FEUER_GEBAEUDE,
        FEUER_FRACHTCONTAINER,
        BETANKUNGSSICHERUNG,
        KABINENBRAND,
        NOTLANDUNG,
        CRASH,
        FEUER_FLUGZEUG_LANDUNG,
        FAHRWERKUEBERHITZUNG
    };
    
    /// <summary>
    /// EINSATZART members are numbered 0 to 16 by position; FEUER_KLEIN is both member 0 and the
    /// default here.
    /// </summary>
    public static GameGlobals.EINSATZART einsatzart = GameGlobals.EINSATZART.FEUER_KLEIN;
    
    /// <summary>
    /// The extinguisher starts full, at 20 of 20. The maximum is a separate writable field, so the
    /// two values can drift apart.
    /// </summary>
    public static float fuellstand_feuerloescher = 20.0f;
    public static float fuellstand_feuerloescher_max = 20.0f;
    public static bool feuerloescher_active = false;
    public static bool wasserschlauch_active = false;
    /// <summary>
    /// These three flags start false, so player interactions and mode changes stay off until some
    /// script enables them.
    /// </summary>
    public static bool player_interactions_enabled = false;
    public static bool player_mode_change_enabled = false;
    public static bool player_mode_has_changed = false;
    
    // beginn neue einsätze
    public static bool alarm = false;
    /// <summary>
    /// alarm_state is a bare int with no named values here. alarm_xpos and alarm_zpos hold only a
    /// ground position, with no height, and start at 0.
    /// </summary>
    public static int alarm_state = 0;
    /// <summary>
    /// Lautsprecher plays its clip during ALARMIERUNG when either alarm_grosseinsatz or
    /// alarm_unterstuetzende_fahrzeuge is true.
    /// </summary>
    public static bool alarm_grosseinsatz = false;
    public static bool alarm_unterstuetzende_fahrzeuge = false;
    public static float alarm_xpos;
    public static float alarm_zpos;
    
    // BEGINN: globale variabeln für den aktuell benutzten spielercharakter (fahrzeug)
    
    public enum Active_Vehicle {
        EINSATZLEITUNG_F01,
        EINSATZLEITUNG_F02,
        TLF_F03,
        TLF_F04,
        TLF_F05,
        TLF_F06,
        PANTHER_F09,
        PANTHER_F10,
        PANTHER_F11
    };
    
    /// <summary>
    /// active_vehicle starts on EINSATZLEITUNG_F01 while player_vehicle_today starts on NONE, so
    /// the two fields need not agree.
    /// </summary>
    public static Active_Vehicle active_vehicle = Active_Vehicle.EINSATZLEITUNG_F01;

    // derzeit angewähltes fahrzeug
    public enum PLAYER_VEHICLE_TODAY {
        EINSATZLEITUNG_F01,
        EINSATZLEITUNG_F02,
        TLF_F03,
        TLF_F04,
        TLF_F05,
        TLF_F06,
        PANTHER_F09,
        PANTHER_F10,
        PANTHER_F11,
        /// <summary>
        /// NONE comes last, with value 9, so the nine names above keep the values 0 to 8 that they
        /// have in Active_Vehicle. Adding a member before NONE would break that one-to-one match by
        /// value between the two enums.
        /// </summary>
        NONE
    };
    
    public static PLAYER_VEHICLE_TODAY player_vehicle_today = PLAYER_VEHICLE_TODAY.NONE;
    
    // derzeit benutztes objekt (feuerloescher, hydrant oder spirud)
    public enum PLAYER_USING {
        NOTHING,
        FIRE_DRENCHER,
        FIRE_HOSE,
        COOLER
    };
    
    /// <summary>
    /// feuerloescher_active and wasserschlauch_active are separate flags, and nothing here keeps
    /// them consistent with player_using.
    /// </summary>
    public static  PLAYER_USING player_using = PLAYER_USING.NOTHING;

    /// <summary>
    /// Reserve and empty are independent flags rather than one level, so both can be true at the
    /// same time. All four start false.
    /// </summary>
    public static bool kraftstofftank_leer = false;
    public static bool kraftstofftank_reserve = false;
    public static bool wassertank_leer = false;
    public static bool wassertank_reserve = false;

    // geschwindigkeit des fahrzeugs
    public static float fahrzeug_speed = 0.0f;

    // einsatzzeit
    public static bool mission_time_gone = false;
    /// <summary>
    /// Mission time is split into three fields with no carrying between them here; all start at 0
    /// and mission_time_gone starts false.
    /// </summary>
    public static int mission_time_minutes = 0;
    public static int mission_time_seconds = 0;
    public static float mission_time_mseconds = 0.0f;

    // globale variablen für das missionsrollfeld
    // das missionsrollfeld ist dabei immer der ort
    // an dem derzeit ein ein fahrwerk oder ein flugzeugbrand bekämpft wird
    
    // anflugfeuer und unterflurfeuer
    
    // gleitwinkelfeuer
    public static int gleitwinkel_feuer_status_rollfeld_06 = 0;
    public static int gleitwinkel_feuer_status_rollfeld_24 = 0;
    public static int gleitwinkel_feuer_status_rollfeld_32l = 0;
    public static int gleitwinkel_feuer_status_rollfeld_32r = 0;
    public static int gleitwinkel_feuer_status_rollfeld_14l = 0;
    public static int gleitwinkel_feuer_status_rollfeld_14r = 0;
    
    /// <summary>
    /// The six runway fields above start at 0, this off value. The values 1 to 5 run from much too
    /// high to much too low, with 3 in the middle meaning ok.
    /// </summary>
    public static int gleitwinkel_feuer_status_off = 0;
    public static int gleitwinkel_feuer_status_much_to_high = 1;
    public static int gleitwinkel_feuer_status_to_high = 2;
    public static int gleitwinkel_feuer_status_ok = 3;
    public static int gleitwinkel_feuer_status_to_low = 4;
    public static int gleitwinkel_feuer_status_much_to_low = 5;

    // startbahn endfeuer
    public static  int startbahn_endfeuer_status_rollfeld_06 = 0;
    public static  int startbahn_endfeuer_status_rollfeld_24 = 0;
    public static  int startbahn_endfeuer_status_rollfeld_32l = 0;
    public static  int startbahn_endfeuer_status_rollfeld_32r = 0;
    public static  int startbahn_endfeuer_status_rollfeld_14l = 0;
    public static  int startbahn_endfeuer_status_rollfeld_14r = 0;
    
    /// <summary>
    /// Every startbahn_endfeuer runway field starts at 0, the same value as
    /// startbahn_endfeuer_status_landung.
    /// </summary>
    public static int startbahn_endfeuer_status_landung = 0;
    public static  int startbahn_endfeuer_status_start = 1;

    // unterflurfeuer
    public static  int unterflurfeuer_status_rollfeld_06 = 0;
    public static  int unterflurfeuer_status_rollfeld_24 = 0;
    public static  int unterflurfeuer_status_rollfeld_32l = 0;
    public static  int unterflurfeuer_status_rollfeld_32r = 0;
    public static  int unterflurfeuer_status_rollfeld_14l = 0;
    public static  int unterflurfeuer_status_rollfeld_14r = 0;
    
    /// <summary>
    /// Every unterflurfeuer runway field starts at 0, which is off. Value 2 selects the mode that
    /// uses the shared lauflicht fields below.
    /// </summary>
    public static  int unterflurfeuer_status_off = 0;
    public static  int unterflurfeuer_status_on = 1;
    public static  int unterflurfeuer_status_lauflicht = 2;

    // um alle unterflurlampen so zu synchronisieren, dass sie gemeinsam an bzw.ausgehen
    public static int unterflurfeuer_lauflicht_active = 0;
    public static float unterflurfeuer_lauflicht_timer = 0.0f;


    // globale schalter, um alle gates zu oeffnen bzw. zu schliessen oder den feierabend-befehl zu geben
    // sie koennen abgefragt werden, um zu bestimmen, dass alle gates sich oeffnen bzw. schließen
    public static bool open_all_gates = false;
    /// <summary>
    /// open_all_gates and close_all_gates are separate flags, so both can be true at once. Each
    /// stays set until some code clears it.
    /// </summary>
    public static bool close_all_gates = false;

    // feierabend erfolgt, wenn ein ereignis nicht geschafft wurde bzw. zeit um ist
    public static bool feierabend = false;
    
    // globale variable, welche den status der anflughilfsfeuer widerspiegelt
    public static int anflugfeuersystem_atr_signalfarbe_rollfeld_06 = 0;
    /// <summary>
    /// The signal colours are bare ints with no named values here; all six runways start at 0.
    /// </summary>
    public static int anflugfeuersystem_atr_signalfarbe_rollfeld_24 = 0;
    public static int anflugfeuersystem_atr_signalfarbe_rollfeld_14l = 0;
    public static int anflugfeuersystem_atr_signalfarbe_rollfeld_14r = 0;
    public static int anflugfeuersystem_atr_signalfarbe_rollfeld_32l = 0;
    public static int anflugfeuersystem_atr_signalfarbe_rollfeld_32r = 0;
    
    // globale variable, welche die farbe des taxiways wider spiegelt
    // 0 gruen, nicht aktiv
    // 1 gelb, taxiway auf seite 2
    // 2 gelb, taxiway auf seite 24
    // 3 rot, taxiway gesperrt (unterflurfeuer aktiv)
    public static int taxiway_atr_signalfarbe = 0;

    // variable, ob der fahrzeugscheinwerfer an ist
    public static bool scheinwerfer_onoff = false;

    public static float ground_slow_down = 0.0f;

    /// <summary>
    /// Enum fields without an initializer default to member 0. So unfallort and every
    /// *_mission_rollfeld field start as ROLLFELD_06, flugzeug_typ and burning_flugzeug_typ start
    /// as PASSAGIERMASCHINE_707, and the Transform fields start null.
    /// </summary>
    public enum UNFALLORT {
        ROLLFELD_06,
        ROLLFELD_24,
        ROLLFELD_14L,
        ROLLFELD_14R,
        ROLLFELD_32L,
        ROLLFELD_32R
    };

    // flugzeugbrand

    // ortsinformationen für das Fahzeug
    public static UNFALLORT unfallort;
    public static Transform flugzeug_transform;

    public enum FLUGZEUG_TYP {
        PASSAGIERMASCHINE_707,
        PASSAGIERMASCHINE_747,
        PASSAGIERMASCHINE_A320,
        PASSAGIERMASCHINE_BAE,
        FRACHTMASCHINE_ANTONOV,
        FRACHTMASCHINE_757,
        PRIVATJET_1,
        PRIVATJET_2
    };

    // welche flugzeugtyp eingesetzt werden soll
    public static FLUGZEUG_TYP flugzeug_typ;

    /// <summary>
    /// Each of the three gear positions holds only x and z, and all start at 0.
    /// </summary>
    public static float fahrwerk_vorne_xpos;
    public static float fahrwerk_vorne_zpos;

    public static float fahrwerk_links_xpos;
    public static float fahrwerk_links_zpos;

    public static float fahrwerk_rechts_xpos;
    public static float fahrwerk_rechts_zpos;

    public static UNFALLORT fahrwerk_mission_rollfeld;

    public static Transform burning_flugzeug_transform;
    public static FLUGZEUG_TYP burning_flugzeug_typ;
    public static UNFALLORT burning_mission_rollfeld;
    public static Transform notlandung_flugzeug_transform;
    public static UNFALLORT notlandung_mission_rollfeld;
    /// <summary>
    /// The fahrwerk, burning, notlandung and crash missions each keep their own runway field, so
    /// they can name different runways at the same time.
    /// </summary>
    public static UNFALLORT crash_mission_rollfeld;

    // oeffnungszustaende der laeden fuer die wasserbehaelter des fahrzeug-menus
    public enum STATUS_KLAPPE {
        CLOSED,
        OPENING,
        OPEN,
        CLOSING
    };
    
    /// <summary>
    /// All three flaps start CLOSED. The in-between states OPENING and CLOSING are stored here as
    /// well.
    /// </summary>
    public static STATUS_KLAPPE status_klappe_links = STATUS_KLAPPE.CLOSED;
    public static STATUS_KLAPPE status_klappe_rechts = STATUS_KLAPPE.CLOSED;
    public static STATUS_KLAPPE status_klappe_hinten = STATUS_KLAPPE.CLOSED;

    // variablen für den Fahrzeugstatus
    public static bool florian1_auf_wache = true;
    
    /// <summary>
    /// Each vehicle group pairs a current value with a _max that starts equal to it, so every
    /// vehicle starts with auf_wache true and full tanks. Groups 1 and 2 have 60 fuel and no water
    /// fields, groups 3 to 6 have 120 fuel and 8000 water, and groups 9 to 11 have 120 fuel and
    /// 12000 water.
    /// </summary>
    public static float florian1_tankstand = 60.0f;
    public static float florian1_tankstand_max = 60.0f;
    public static float florian1_speed = 0.0f;
    
    public static bool florian2_auf_wache = true;
    
    public static float florian2_tankstand = 60.0f;
    public static float florian2_tankstand_max = 60.0f;
    public static float florian2_speed = 0.0f;
    
    public static bool florian3_auf_wache = true;

    public static float florian3_tankstand = 120.0f;
    public static float florian3_tankstand_max = 120.0f;
    public static float florian3_speed = 0.0f;
    public static float florian3_wasserfuellstand = 8000.0f;
    public static float florian3_wasserfuellstand_max = 8000.0f;
    
    public static bool florian4_auf_wache = true;

    public static float florian4_tankstand = 120.0f;
    public static float florian4_tankstand_max = 120.0f;
    public static float florian4_speed = 0.0f;
    public static float florian4_wasserfuellstand = 8000.0f;
    public static float florian4_wasserfuellstand_max = 8000.0f;
    
    public static bool florian5_auf_wache = true;

    public static float florian5_tankstand = 120.0f;
    public static float florian5_tankstand_max = 120.0f;
    public static float florian5_speed = 0.0f;
    public static float florian5_wasserfuellstand = 8000.0f;
    public static float florian5_wasserfuellstand_max = 8000.0f;
    
    public static bool florian6_auf_wache = true;

    public static float florian6_tankstand = 120.0f;
    public static float florian6_tankstand_max = 120.0f;
    public static float florian6_speed = 0.0f;
    public static float florian6_wasserfuellstand = 8000.0f;
    public static float florian6_wasserfuellstand_max = 8000.0f;

    /// <summary>
    /// florian7 and florian8 have only the auf_wache flag, with no tank or speed fields.
    /// </summary>
    public static bool florian7_auf_wache = true;
    
    public static bool florian8_auf_wache = true;
    
    public static bool florian9_auf_wache = true;

    public static float florian9_tankstand = 120.0f;
    public static float florian9_tankstand_max = 120.0f;
    public static float florian9_speed = 0.0f;
    /// <summary>
    /// Groups 9 to 11 have identical fields and start values: four nozzle flags that start off, and
    /// a monitorwerfer_angle that starts at 0.
    /// </summary>
    public static bool florian9_dachwerfer_gross_active = false;
    public static bool florian9_dachwerfer_klein_active = false;
    public static bool florian9_monitorwerfer_active = false;
    public static float florian9_monitorwerfer_angle = 0.0f;
    public static bool florian9_bodenduesen_active = false;
    public static float florian9_wasserfuellstand = 12000.0f;
    public static float florian9_wasserfuellstand_max = 12000.0f;
    
    public static bool florian10_auf_wache = true;
    
    public static float florian10_tankstand = 120.0f;
    public static float florian10_tankstand_max = 120.0f;
    public static float florian10_speed = 0.0f;
    public static bool florian10_dachwerfer_gross_active = false;
    public static bool florian10_dachwerfer_klein_active = false;
    public static bool florian10_monitorwerfer_active = false;
    public static float florian10_monitorwerfer_angle = 0.0f;
    public static bool florian10_bodenduesen_active = false;
    public static float florian10_wasserfuellstand = 12000.0f;
    public static float florian10_wasserfuellstand_max = 12000.0f;
    
    public static bool florian11_auf_wache = true;
    
    public static float florian11_tankstand = 120.0f;
    public static float florian11_tankstand_max = 120.0f;
    public static float florian11_speed = 0.0f;
    public static bool florian11_dachwerfer_gross_active = false;
    public static bool florian11_dachwerfer_klein_active = false;
    public static bool florian11_monitorwerfer_active = false;
    public static float florian11_monitorwerfer_angle = 0.0f;
    public static bool florian11_bodenduesen_active = false;
    public static float florian11_wasserfuellstand = 12000.0f;
    public static float florian11_wasserfuellstand_max = 12000.0f;
    
    //
    // die tages-missionen
    //
    
    // alle missions-variablen mit drin

    //
    // einsatz: fahrwerksbrand niederhalten
    //
    
    // mission installiert ?
    public static bool feuer_mission_active = false;

    // luefter deployed ?
    public static bool luefter_vorne_placed = false;
    /// <summary>
    /// The three placement flags are set independently, so any subset of the three can be placed.
    /// </summary>
    public static bool luefter_links_placed = false;
    public static bool luefter_rechts_placed = false;

    // mission winsch wanted (not yet deployed)
    public static bool fahrwerk_mission_wanted = false;
    
    // mission activated, fahrzeug noch unterwegs
    public static bool fahrwerk_mission_active = false;
    
    // luefter spielbereit, fahrzeug an der brandstelle
    public static bool fahrwerk_mission_playable = false;
    
    /// <summary>
    /// Like the other mission flags, these two start false. Nothing in this class enforces the
    /// wanted, active, playable, done order.
    /// </summary>
    public static bool fahrwerk_mission_show_positions = false;
    
    public static bool fahrwerk_mission_done = false;

    //
    // einsatz: flugzeugbrand
    //
    
    // brennendes flugzeug geloescht ?
    public static bool burning_flugzeug_geloescht = false;
    
    // mission winsch wanted (not yet deployed)
    public static bool burning_mission_wanted = false;
    
    // mission activated
    public static bool burning_mission_active = false;
    
    // spielbereit
    public static bool burning_mission_playable = false;

    // mission erfolgreich abgeschlossen
    public static bool burning_mission_done = false;

    //
    // einsatz: notlandung
    //
    
    // mission aktiv / inaktiv
    public static bool notlandung_mission_wanted = false;
    /// <summary>
    /// notlandung follows the same wanted, active, playable, done pattern, plus a fire flag and a
    /// float timer starting at 0.
    /// </summary>
    public static bool notlandung_mission_active = false;
    public static bool notlandung_mission_playable = false;
    public static bool notlandung_mission_done = false;
    public static bool notlandung_feuer_active = false;
    public static float notlandung_mission_timer = 0.0f;

    //
    // einsatz: tanksicherung auf flugzeug zwischen forderwerk vorne - links vorne - rechts vorne
    //
    public static bool tanksicherungs_mission_active = false;
    public static bool tanksicherungs_mission_done = false;
    // welcher der drei flugzeugtanks wird für den einsatz ausgewählt?
    public static bool tanksicherungs_mission_chosen = false;
    // flugzeugtank brennt
    public static bool tanksicherungs_mission_burning = false;
    public static float tanksicherungs_mission_timer = 0.0f;


    //
    // einsatz: flugzeugcrash
    //
    public static bool crash_mission_wanted = false;
    /// <summary>
    /// The crash mission has only wanted, active and done flags; it has no playable flag.
    /// </summary>
    public static bool crash_mission_active = false;
    public static bool crash_mission_done = false;

    //
    // einsatz: nadel an messen auf landebahn
    //

    public static bool nadel_mission_active = false;
    public static bool nadel_mission_nadel_aufgesetzt = false;
    public static bool nadel_mission_done = false;
    /// <summary>
    /// nadel_mission_position has no initializer, so it starts as the zero vector.
    /// </summary>
    public static Vector3 nadel_mission_position;
    public static float nadel_mission_timer = 0.0f;

    // haupteinsatz: nadel "erkannt"
    public static bool nadel_aktiviert = false;

    // verwaltung der ki-charaktere
    public static int ai_character_count = -1;

    /// <summary>
    /// The list has a fixed 32 slots, indices 0 to 31, all null at start, and it never grows.
    /// ai_character_count above starts at -1, below any valid index.
    /// </summary>
    public static GameObject[] ai_character_list = new GameObject[32];

}
