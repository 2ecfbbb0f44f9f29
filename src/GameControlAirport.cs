/*
 * Runs the airport's AI traffic. At startup it builds a pool of 32 aircraft from the scene
 * hierarchy under AI_Flugzeuge, giving each one a runway and, for regular aircraft, arrival and
 * departure times. Every frame it moves each aircraft through an integer state machine stored in
 * Flugzeug.mode. The landebahnFrei array is the shared lock between aircraft and crash missions:
 * an aircraft claims its runway before its animation plays and releases it later. Mission requests
 * and results pass through GameGlobals flags (wanted, active, playable, done). Update also
 * switches the runway lighting and derives an hour and minute clock from VisSky, which the
 * schedules compare against.
 */
using System;
using UnityEngine;

public class GameControlAirport : MonoBehaviour {
	/// <summary>
	/// Upper bound for the arrival hour: Random.Range(0, SCHICHT_DAUER + 1) yields an hour from 0
	/// to 24 inclusive.
	/// </summary>
	private const int SCHICHT_DAUER = 24;

	/// <summary>
	/// Must equal the length of flugzeugNamen, which has 32 entries, because each pool slot takes
	/// one name through a shuffled index.
	/// </summary>
	private const int NUM_FLUGZEUGE = 32;

	public class Flugzeug {
		/// <summary>
		/// State of the aircraft in UpdateFlugzeuge: 0 waiting, 1 to 5 regular arrival, parking,
		/// departure and cooldown, 100/101 landing gear mission, 200/201 fire mission, 300/301/999
		/// emergency landing.
		/// </summary>
		public int mode;

		public GameGlobals.FLUGZEUG_TYP typ;

		/// <summary>
		/// Stays -1 until InitFlugzeuge derives it from the arrival runway end; it is used as the
		/// index into landebahnFrei.
		/// </summary>
		public int bahn; // 0/1/2 - Bahn06_24 / Bahn14L_32R / Bahn14R_32L

		public GameObject anflugGO;
		public int anflugHour;
		public int anflugMinute;
		public Animation anflugAnim;
		public FlugzeugPlayer anflugPlayerEinparken;
		/// <summary>
		/// The arrival end is the opposite end from the name suffix, so "747_06" arrives at
		/// ROLLFELD_24.
		/// </summary>
		public GameGlobals.UNFALLORT anflugUnfallort;

		public GameObject abflugGO;
		public int abflugHour;
		public int abflugMinute;
		public FlugzeugPlayer abflugPlayerAusparken;
		public GameGlobals.UNFALLORT abflugUnfallort;

		public bool freigabeFlag;
		/// <summary>
		/// freigabeTime accumulates seconds in modes 2 and 5; freigabeFlag becomes true once it
		/// reaches 20 seconds, so the runway is released only once per cooldown.
		/// </summary>
		public float freigabeTime;

		/// <summary>
		/// Landing gear reference points taken from the arrival hierarchy; modes 100 and 101 read
		/// them to place the markers.
		/// </summary>
		public Transform luefterVorne;
		public Transform luefterHintenLinks;
		public Transform luefterHintenRechts;

		/// <summary>
		/// Emergency aircraft get no departure object and no schedule, and only the first loop of
		/// UpdateFlugzeuge handles them.
		/// </summary>
		public bool notlandung;
	}

	public const int BAHN_06_24 = 0;
	public const int BAHN_14L_32R = 1;
	public const int BAHN_14R_32L = 2;

	public GameObject animated_helicopers;
	private GameObject ai_flugzeuge;

	private GameObject luefter_markierungen;

	private VisSky vissky_system;

	public Flugzeug[] flugzeuge;
	/// <summary>
	/// One entry per runway, indexed by the BAHN_ constants; an entry is false while an aircraft or
	/// a crash mission holds that runway.
	/// </summary>
	public bool[] landebahnFrei;

	/// <summary>
	/// For each gear point, the red marker shows while the gear is not yet placed and the green one
	/// shows after it is.
	/// </summary>
	private GameObject luefterRotVorne;
	private GameObject luefterRotHintenLinks;
	private GameObject luefterRotHintenRechts;
	private MeshRenderer luefterRotVorneRenderer;
	private MeshRenderer luefterRotHintenLinksRenderer;
	private MeshRenderer luefterRotHintenRechtsRenderer;
	private GameObject luefterGruenVorne;
	private GameObject luefterGruenHintenLinks;
	private GameObject luefterGruenHintenRechts;
	private MeshRenderer luefterGruenVorneRenderer;
	private MeshRenderer luefterGruenHintenLinksRenderer;
	private MeshRenderer luefterGruenHintenRechtsRenderer;

	private bool crashMissionDone;
	/// <summary>
	/// Stays -1 until TriggerCrashMission claims a runway; UpdateFlugzeuge frees that index once
	/// the crash mission reports done.
	/// </summary>
	private int crashMissionLandebahn;

	/// <summary>
	/// Each name has a type prefix and a runway end suffix, and InitFlugzeuge parses both. With
	/// "_anflug" or "_abflug" appended, the name matches a child object under AI_Flugzeuge.
	/// </summary>
	private static readonly string[] flugzeugNamen = new string[] {
		"707_06",
		"707_14l",
		"707_24",
		"707_32r",
		"747_06",
		"747_14l",
		"747_24",
		"747_32r",
		"757_06",
		"757_14l",
		"757_24",
		"757_32r",
		"a320_06",
		"a320_14l",
		"a320_24",
		"a320_32r",
		"bae146_06",
		"bae146_14l",
		"bae146_24",
		"bae146_32r",
		"antonov_06",
		"antonov_14l",
		"antonov_24",
		"antonov_32r",
		"privatjet1_14r",
		"privatjet1_32l",
		"privatjet2_14r",
		"privatjet2_32l",
		"notlandung_757_06",
		"notlandung_757_14l",
		"notlandung_757_24",
		"notlandung_757_32r"
	};

	/// <summary>
	/// timeHour never wraps: it counts hours since Awake, so an arrival hour of 24 falls about a
	/// day after start.
	/// </summary>
	private int timeHour;
	private int timeMinute;
	private int minutesLast;

	void Awake() {
		timeHour = 0;
		timeMinute = 0;

		animated_helicopers.SetActiveRecursively(true);

		vissky_system = GameObject.Find("VisSky").GetComponent<VisSky>();
		// Seeded with VisSky's current minute so the first Update does not count a minute that has
		// not passed.
		minutesLast = vissky_system.time_minutes;

		ai_flugzeuge = GameObject.Find("AI_Flugzeuge");

		luefter_markierungen = GameObject.Find("Markierungen_Luefter_Positionen");

		luefterRotVorne = luefter_markierungen.transform.Find("rot1").gameObject;
		luefterRotHintenLinks = luefter_markierungen.transform.Find("rot2").gameObject;
		luefterRotHintenRechts = luefter_markierungen.transform.Find("rot3").gameObject;
		luefterRotVorneRenderer = luefterRotVorne.GetComponent<MeshRenderer>();
		luefterRotHintenLinksRenderer = luefterRotHintenLinks.GetComponent<MeshRenderer>();
		luefterRotHintenRechtsRenderer = luefterRotHintenRechts.GetComponent<MeshRenderer>();
		luefterGruenVorne = luefter_markierungen.transform.Find("gruen1").gameObject;
		luefterGruenHintenLinks = luefter_markierungen.transform.Find("gruen2").gameObject;
		luefterGruenHintenRechts = luefter_markierungen.transform.Find("gruen3").gameObject;
		luefterGruenVorneRenderer = luefterGruenVorne.GetComponent<MeshRenderer>();
		luefterGruenHintenLinksRenderer = luefterGruenHintenLinks.GetComponent<MeshRenderer>();
		luefterGruenHintenRechtsRenderer = luefterGruenHintenRechts.GetComponent<MeshRenderer>();

		// Runs last because InitFlugzeuge needs ai_flugzeuge, which is found above.
		InitFlugzeuge();
	}

	// Use this for initialization
	void Start() {
	}

	/// <summary>
	/// Turns the floodlights off from 8:00 to 20:59 by VisSky's hour and on otherwise, writing the
	/// flag only when it changes; it then advances the running light of the in-ground lights.
	/// </summary>
	private void rollfeld_befeuerung() {
		// zwischen 8 und 21 uhr aus
		if (vissky_system.time_hour >= 8 && vissky_system.time_hour < 21 && GameGlobals.scheinwerfer_onoff) {
			GameGlobals.scheinwerfer_onoff = false;
		}

		if ( (vissky_system.time_hour < 8 || vissky_system.time_hour >= 21) && !GameGlobals.scheinwerfer_onoff) {
			GameGlobals.scheinwerfer_onoff = true;
		}


		// unterfluferfeuer

		GameGlobals.unterflurfeuer_lauflicht_timer += 12 * Time.deltaTime;

		// The timer grows by 12 per second, so the index steps about 12 times a second through
		// 0..15, one sweep in roughly 1.33 s. Resetting to 0 drops any overshoot.
		if (GameGlobals.unterflurfeuer_lauflicht_timer >= 1.0f) {
			GameGlobals.unterflurfeuer_lauflicht_timer = 0.0f;
			GameGlobals.unterflurfeuer_lauflicht_active++;
			if (GameGlobals.unterflurfeuer_lauflicht_active >= 16) {
				GameGlobals.unterflurfeuer_lauflicht_active = 0;
			}
		}
	}

	/// <summary>
	/// A coin flip decides whether 06/24 or 14L/32R is tried first, and the other runway is the
	/// fallback. If both are taken, nothing changes and crash_mission_wanted stays set, so the next
	/// runway release in mode 2 or 5 tries again. Runway 14R/32L is never chosen.
	/// </summary>
	private void TriggerCrashMission() {
		if (GameGlobals.crash_mission_wanted && !GameGlobals.crash_mission_active) {
			// start crash mission

			if (UnityEngine.Random.Range(0, 2) == 0) {
				if (landebahnFrei[BAHN_06_24]) {
					GameGlobals.crash_mission_active = true;
					GameGlobals.crash_mission_wanted = false;
					GameGlobals.crash_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_06;
					landebahnFrei[BAHN_06_24] = false;

					crashMissionDone = false;
					crashMissionLandebahn = BAHN_06_24;

					Debug.Log("Flugzeug Crash: " + GameGlobals.crash_mission_rollfeld);
				} else if (landebahnFrei[BAHN_14L_32R]) {
					GameGlobals.crash_mission_active = true;
					GameGlobals.crash_mission_wanted = false;
					GameGlobals.crash_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_14L;
					landebahnFrei[BAHN_14L_32R] = false;

					crashMissionDone = false;
					crashMissionLandebahn = BAHN_14L_32R;

					Debug.Log("Flugzeug Crash: " + GameGlobals.crash_mission_rollfeld);
				}
			} else {
				if (landebahnFrei[BAHN_14L_32R]) {
					GameGlobals.crash_mission_active = true;
					GameGlobals.crash_mission_wanted = false;
					GameGlobals.crash_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_14L;
					landebahnFrei[BAHN_14L_32R] = false;

					crashMissionDone = false;
					crashMissionLandebahn = BAHN_14L_32R;

					Debug.Log("Flugzeug Crash: " + GameGlobals.crash_mission_rollfeld);
				} else if (landebahnFrei[BAHN_06_24]) {
					GameGlobals.crash_mission_active = true;
					GameGlobals.crash_mission_wanted = false;
					GameGlobals.crash_mission_rollfeld = GameGlobals.UNFALLORT.ROLLFELD_06;
					landebahnFrei[BAHN_06_24] = false;

					crashMissionDone = false;
					crashMissionLandebahn = BAHN_06_24;

					Debug.Log("Flugzeug Crash: " + GameGlobals.crash_mission_rollfeld);
				}
			}
		}
	}

	/// <summary>
	/// Fills the pool once. Each slot gets a distinct name index, a random spawn variant, its type,
	/// its gear points, its arrival and departure objects, a schedule and a runway.
	/// </summary>
	private void InitFlugzeuge() {

		crashMissionDone = false;
		crashMissionLandebahn = -1;

		// All three runways start free.
		landebahnFrei = new bool[3];
		for (int i = 0; i < 3; i++) {
			landebahnFrei[i] = true;
		}

		flugzeuge = new Flugzeug[NUM_FLUGZEUGE];

		int[] randoms = new int[NUM_FLUGZEUGE];
		for (int i = 0; i < NUM_FLUGZEUGE; i++) {
			randoms[i] = i;
		}

		// randoms holds 0..31 before the shuffle; afterwards randoms[i] chooses the name for slot
		// i, so the pool order differs between runs.
		MathUtil.ShuffleIntArray(randoms);

		for (int i = 0; i < NUM_FLUGZEUGE; i++) {
			// spawn_variante = 1-2
			// anflug_XX hat als parent "AI_Flugzeuge_Anflug_XX"
			// abflug_XX hat als parent "AI_Flugzeuge_Abflug_XX"

			Flugzeug a = new Flugzeug();

			a.mode = 0;
			a.bahn = -1;
			a.freigabeFlag = false;
			a.freigabeTime = 0.0f;

			a.notlandung = false;

			a.anflugHour = 0;
			a.anflugMinute = 0;

			a.abflugHour = 0;
			a.abflugMinute = 0;

			int findex = randoms[i];
			int spawn = UnityEngine.Random.Range(1, 3); // 1-2
			string fName = flugzeugNamen[findex];
			// Example: spawn 2 and "747_14l" give "AI_Flugzeuge_Anflug_02/747_14l_anflug".
			string anflugPath = "AI_Flugzeuge_Anflug_" + spawn.ToString("00") + "/" + fName + "_anflug";
			string abflugPath = "AI_Flugzeuge_Abflug_" + spawn.ToString("00") + "/" + fName + "_abflug";

			/* Analyse object name */
			// types
			if (fName.StartsWith("707_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_707;

			else if (fName.StartsWith("747_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_747;

			else if (fName.StartsWith("a320_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_A320;

			else if (fName.StartsWith("bae146_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_BAE;

			else if (fName.StartsWith("antonov_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_ANTONOV;

			else if (fName.StartsWith("757_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_757;

			else if (fName.StartsWith("privatjet1_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.PRIVATJET_1;

			else if (fName.StartsWith("privatjet2_"))
				a.typ = GameGlobals.FLUGZEUG_TYP.PRIVATJET_2;

			else if (fName.StartsWith("notlandung_757_")) {
				// "notlandung_757_" names do not start with "757_", so they reach this branch;
				// they are typed as 757 cargo aircraft and flagged for emergency landing.
				a.typ = GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_757;
				a.notlandung = true;
			}

			// has lüfter drölf?
			a.luefterVorne = FindRecursively(ai_flugzeuge.transform.Find(anflugPath), "fahrwerk_luefer_refpos_vorne");
			// Each lookup searches the whole arrival hierarchy depth-first; a model without a
			// point leaves its field null.
			a.luefterHintenLinks = FindRecursively(ai_flugzeuge.transform.Find(anflugPath), "fahrwerk_luefer_refpos_hinten_links");
			a.luefterHintenRechts = FindRecursively(ai_flugzeuge.transform.Find(anflugPath), "fahrwerk_luefer_refpos_hinten_rechts");

			// Anflug
			a.anflugGO = ai_flugzeuge.transform.Find(anflugPath).gameObject;
			// GetComponentInChildren without includeInactive skips inactive objects, so the
			// hierarchy is activated briefly and then deactivated, and every arrival starts
			// hidden.
			a.anflugGO.SetActiveRecursively(true);
			a.anflugAnim = a.anflugGO.GetComponent<Animation>();
			a.anflugPlayerEinparken = a.anflugGO.transform.Find("MasterNull").GetComponentInChildren<FlugzeugPlayer>();
			a.anflugGO.SetActiveRecursively(false);

			// Abflug
			if (!a.notlandung) {
				a.abflugGO = ai_flugzeuge.transform.Find(abflugPath).gameObject;
				a.abflugPlayerAusparken = a.abflugGO.GetComponent<FlugzeugPlayer>();
			}

			if (!a.notlandung) {
				// timing 
				// anflug
				a.anflugHour = UnityEngine.Random.Range(0, SCHICHT_DAUER + 1);
				// The arrival time lies within 0:00 to 24:59 of the clock in Update.
				a.anflugMinute = UnityEngine.Random.Range(0, 60);

				// abflug
				a.abflugHour = a.anflugHour;
				// Departure comes 30 to 59 minutes after arrival, and the loop carries minutes
				// into hours. Example: 23:50 plus 45 gives 95 minutes, which becomes 24:35.
				a.abflugMinute = a.anflugMinute + UnityEngine.Random.Range(30, 60);
				while (a.abflugMinute >= 60) {
					a.abflugHour++;
					a.abflugMinute -= 60;
				}
			}

			// The last two characters are checked for 06 or 24 first, then the last three,
			// ignoring case. Example: for "a320_32r", "2r" matches neither, but "32r" matches 32R,
			// so the arrival is at 14L and the departure at 32R.
			string fName_suffix = fName.Substring(fName.Length - 2, 2);
			if (String.Compare(fName_suffix, "06", true) == 0) {
				a.anflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_24;
				a.abflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_06;
			} else if (String.Compare(fName_suffix, "24", true) == 0) {
				a.anflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_06;
				a.abflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_24;
			} else {
				fName_suffix = fName.Substring(fName.Length - 3, 3);
				if (String.Compare(fName_suffix, "14L", true) == 0) {
					a.anflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_32R;
					a.abflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_14L;
				} else if (String.Compare(fName_suffix, "14R", true) == 0) {
					a.anflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_32L;
					a.abflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_14R;
				} else if (String.Compare(fName_suffix, "32L", true) == 0) {
					a.anflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_14R;
					a.abflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_32L;
				} else if (String.Compare(fName_suffix, "32R", true) == 0) {
					a.anflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_14L;
					a.abflugUnfallort = GameGlobals.UNFALLORT.ROLLFELD_32R;
				}
			}

			// bahn
			if (a.anflugUnfallort == GameGlobals.UNFALLORT.ROLLFELD_06 || a.anflugUnfallort == GameGlobals.UNFALLORT.ROLLFELD_24) {
				// Both ends of a strip share one lock, so "a320_32r" gets BAHN_14L_32R.
				a.bahn = BAHN_06_24;
			} else if (a.anflugUnfallort == GameGlobals.UNFALLORT.ROLLFELD_14L || a.anflugUnfallort == GameGlobals.UNFALLORT.ROLLFELD_32R) {
				a.bahn = BAHN_14L_32R;
			} else if (a.anflugUnfallort == GameGlobals.UNFALLORT.ROLLFELD_14R || a.anflugUnfallort == GameGlobals.UNFALLORT.ROLLFELD_32L) {
				a.bahn = BAHN_14R_32L;
			}

			// add to list
			flugzeuge[i] = a;
		}
	}

	/// <summary>
	/// Called once per frame. It first frees a finished crash mission's runway, then steps the
	/// emergency aircraft, then the regular ones. Each aircraft makes at most one state change per
	/// call.
	/// </summary>
	private void UpdateFlugzeuge() {
		// die notlandung flugzeuge sind etwas anders veranlagt

		if (GameGlobals.crash_mission_done && !crashMissionDone) {
			// The flag makes the release happen once per crash mission, even while
			// crash_mission_done stays set.
			crashMissionDone = true;
			landebahnFrei[crashMissionLandebahn] = true;
		}

		for (int i = 0; i < NUM_FLUGZEUGE; i++) {
			Flugzeug a = flugzeuge[i];
			if (!a.notlandung) {
				continue;
			}

			if (a.mode == 0) {
				// show time? flugzeug+audio starten und auf das ende warten
				if (GameGlobals.notlandung_mission_wanted && !GameGlobals.notlandung_mission_active && landebahnFrei[a.bahn]) {
					// notlandung_mission_active is set in this same pass, so a single request
					// starts at most one emergency aircraft.
					a.anflugGO.SetActiveRecursively(true);
					// The parking player stays disabled for emergency aircraft; no later state
					// enables it.
					a.anflugPlayerEinparken.enabled = false;

					GameGlobals.notlandung_flugzeug_transform = FindRecursively(a.anflugGO.transform, "flugzeug");
					GameGlobals.notlandung_mission_rollfeld = a.anflugUnfallort;
					GameGlobals.notlandung_mission_active = true;
					GameGlobals.notlandung_mission_wanted = false;

					// Sets a random status from 1 to 5 on the glide slope lights;
					// SetGleitwinkelFeuerStatus maps it to the opposite runway end.
					SetGleitwinkelFeuerStatus(a.anflugUnfallort, UnityEngine.Random.Range(1, 6));

					a.anflugAnim.Play();
					landebahnFrei[a.bahn] = false;

					Debug.Log("Notlandung: " + a.typ + ", Rollbahnende: " + a.anflugUnfallort);

					// No branch handles 999, so after its mission the aircraft stays hidden and
					// idle for the rest of the session.
					a.mode = 300;
				}
			}
			else if (a.mode == 300) {
				// The mission becomes playable only after the approach animation ends.
				if (!a.anflugAnim.isPlaying) {
					GameGlobals.notlandung_mission_playable = true;
					a.mode = 301;
				}
			}

			else if (a.mode == 301) {
				if (GameGlobals.notlandung_mission_done) {
					// und weg das ding
					SetGleitwinkelFeuerStatus(a.anflugUnfallort, GameGlobals.gleitwinkel_feuer_status_off);
					a.anflugGO.SetActiveRecursively(false);
					landebahnFrei[a.bahn] = true;
					a.mode = 999;
				}
			}
		}

		for (int i = 0; i < NUM_FLUGZEUGE; i++) {
			Flugzeug a = flugzeuge[i];
			if (a.notlandung) {
				continue;
			}

			if (a.mode == 0) {
				// show time? flugzeug starten und auf das ende warten
				if (landebahnFrei[a.bahn]) {
					// Example: an arrival at 1:05 starts when timeHour is 1 and timeMinute is at
					// least 5, or at any minute once timeHour is 2 or more. A late aircraft starts
					// as soon as its runway frees.
					if ((timeHour > a.anflugHour) || ((timeHour == a.anflugHour) && (timeMinute >= a.anflugMinute))) {
						// show it
						a.anflugGO.SetActiveRecursively(true);
						a.anflugPlayerEinparken.enabled = false;
						a.anflugAnim.Play();
						
						SetGleitwinkelFeuerStatus(a.anflugUnfallort, UnityEngine.Random.Range(1, 6));

						// The runway is locked before a mission is attached, so it stays held
						// through the mission and the later cooldown.
						landebahnFrei[a.bahn] = false;


						// The gear mission takes precedence over the fire mission, and a regular
						// arrival carries at most one of them.
						if (GameGlobals.fahrwerk_mission_wanted && !GameGlobals.fahrwerk_mission_active) {
							// start fahrwerk mission
							GameGlobals.flugzeug_typ = a.typ;
							GameGlobals.flugzeug_transform = FindRecursively(a.anflugGO.transform, "flugzeug");
							GameGlobals.fahrwerk_mission_rollfeld = a.anflugUnfallort;
							GameGlobals.fahrwerk_mission_active = true;
							GameGlobals.fahrwerk_mission_wanted = false;

							Debug.Log("Fahrwerk kuehlen: " + a.typ + ", Rollbahnende " + a.anflugUnfallort);

							a.mode = 100;
						} else if (GameGlobals.burning_mission_wanted && !GameGlobals.burning_mission_active) {
							// start brand mission
							GameGlobals.burning_flugzeug_typ = a.typ;
							GameGlobals.burning_flugzeug_transform = FindRecursively(a.anflugGO.transform, "flugzeug");
							GameGlobals.burning_mission_rollfeld = a.anflugUnfallort;
							GameGlobals.burning_mission_active = true;
							GameGlobals.burning_mission_wanted = false;

							Debug.Log("Flugzeugbrand: " + a.typ + ", Rollbahnende " + a.anflugUnfallort);

							a.mode = 200;
						} else {
							a.mode = 1;
						}
					}
				}
			} else if (a.mode == 1) {
				// warten bis das ende der animation erreicht ist
				if (!a.anflugAnim.isPlaying) {
					a.freigabeFlag = false;
					a.freigabeTime = 0.0f; // freigabe nach 20 seunden
					a.anflugPlayerEinparken.enabled = true;
					// The parking player is enabled only after the approach animation has
					// finished.
					a.mode = 2; // warten bis das objekt abrollen darf
				}
			} else if (a.mode == 2) {
				// das objekt wird solange durch den player gesteuert
				// manche haben einen fahrwerkmission

				if (!a.freigabeFlag) {
					a.freigabeTime += Time.deltaTime;
					// 20 s after parking starts, the glide slope lights go off, the runway is
					// freed, and a pending crash mission gets a chance to claim a runway.
					if (a.freigabeTime >= 20.0f) {
						// freigabe hat sich wieder beruhigt
						SetGleitwinkelFeuerStatus(a.anflugUnfallort, GameGlobals.gleitwinkel_feuer_status_off);
						a.freigabeFlag = true;
						landebahnFrei[a.bahn] = true;

						TriggerCrashMission();
					}
				}

				// Reaching the end of parking moves the aircraft on to wait for its departure
				// time.
				if (a.anflugPlayerEinparken.EndReached()) {
					a.mode = 3;
				}
			} else if (a.mode == 3) {
				// Departure uses the same clock comparison and also needs the runway free; the
				// arrival object is then hidden and the departure object shown.
				if ((timeHour > a.abflugHour) || ((timeHour == a.abflugHour) && (timeMinute >= a.abflugMinute))) {
					if (landebahnFrei[a.bahn]) {
						// show it
						a.anflugGO.SetActiveRecursively(false);
						a.abflugGO.SetActiveRecursively(true);

						landebahnFrei[a.bahn] = false;

						// The timer is reset for the cooldown in mode 5.
						a.freigabeFlag = false;
						a.freigabeTime = 0.0f;

						a.mode = 4;
					}
				}
			} else if (a.mode == 4) {
				// das objekt wird solange durch den spieler gesteuert
				if (!a.abflugPlayerAusparken.enabled) {
					// event ist nicht abspielbar
					a.mode = 5;
				}
				else if (a.abflugPlayerAusparken.EndReached()) {
					// A disabled departure player (event not playable) and a finished one both
					// lead to the cooldown.
					a.mode = 5;
				}
			} else if (a.mode == 5) {
				// warten bis der bahn wieder frei ist

				if (!a.freigabeFlag) {
					// After 20 s the runway is freed and a crash mission is retried; the aircraft
					// then stays in mode 5 with nothing more to do.
					a.freigabeTime += Time.deltaTime;
					if (a.freigabeTime >= 20.0f) {
						// freigabe hat sich wieder beruhigt
						a.freigabeFlag = true;
						landebahnFrei[a.bahn] = true;

						TriggerCrashMission();
					}
				}
			} else if (a.mode == 100) {
				// warten bis das ende der animation des anflugs erreicht ist
				if (!a.anflugAnim.isPlaying) {
					// Positionen ermitteln
					GameGlobals.fahrwerk_vorne_xpos = a.luefterVorne.position.x;
					// Only x and z are copied, and they are read after the animation ends, so they
					// are the positions where the aircraft has stopped.
					GameGlobals.fahrwerk_vorne_zpos = a.luefterVorne.position.z;
					GameGlobals.fahrwerk_links_xpos = a.luefterHintenLinks.position.x;
					GameGlobals.fahrwerk_links_zpos = a.luefterHintenLinks.position.z;
					GameGlobals.fahrwerk_rechts_xpos = a.luefterHintenRechts.position.x;
					GameGlobals.fahrwerk_rechts_zpos = a.luefterHintenRechts.position.z;

					// 3 anzeigen (rot/gruen) und an den positionen stellen
					luefterRotVorne.SetActiveRecursively(true);
					luefterRotHintenLinks.SetActiveRecursively(true);
					luefterRotHintenRechts.SetActiveRecursively(true);
					// The markers are active but their renderers are hidden; mode 101 decides each
					// frame which ones show.
					luefterRotVorneRenderer.enabled = false;
					luefterRotHintenLinksRenderer.enabled = false;
					luefterRotHintenRechtsRenderer.enabled = false;

					luefterGruenVorne.SetActiveRecursively(true);
					luefterGruenHintenLinks.SetActiveRecursively(true);
					luefterGruenHintenRechts.SetActiveRecursively(true);
					luefterGruenVorneRenderer.enabled = false;
					luefterGruenHintenLinksRenderer.enabled = false;
					luefterGruenHintenRechtsRenderer.enabled = false;

					GameGlobals.fahrwerk_mission_playable = true;
					a.mode = 101;
				}
			} else if (a.mode == 101) {
				if (GameGlobals.fahrwerk_mission_done) {
					// und weg die ganze scheisse
					luefterRotVorne.SetActiveRecursively(false);
					// When the mission is done the markers are hidden and the aircraft goes back
					// to mode 2 with a reset timer, so the runway is freed 20 s later.
					luefterRotHintenLinks.SetActiveRecursively(false);
					luefterRotHintenRechts.SetActiveRecursively(false);

					luefterGruenVorne.SetActiveRecursively(false);
					luefterGruenHintenLinks.SetActiveRecursively(false);
					luefterGruenHintenRechts.SetActiveRecursively(false);

					a.freigabeFlag = false;
					a.freigabeTime = 0.0f;
					a.anflugPlayerEinparken.enabled = true;

					a.mode = 2;
				} else {
					// position indikator nach status einschalten
					if (!GameGlobals.fahrwerk_mission_show_positions) {
						// When show_positions is off, all six markers are hidden whatever the
						// placement state.
						luefterRotVorneRenderer.enabled = false;
						luefterRotHintenLinksRenderer.enabled = false;
						luefterRotHintenRechtsRenderer.enabled = false;
						luefterGruenVorneRenderer.enabled = false;
						luefterGruenHintenLinksRenderer.enabled = false;
						luefterGruenHintenRechtsRenderer.enabled = false;
					} else {
						// Exactly one colour shows per gear point: green once that gear is placed,
						// red before.
						if (GameGlobals.luefter_vorne_placed) {
							luefterRotVorneRenderer.enabled = false;
							luefterGruenVorneRenderer.enabled = true;
						} else {
							luefterRotVorneRenderer.enabled = true;
							luefterGruenVorneRenderer.enabled = false;
						}

						if (GameGlobals.luefter_links_placed) {
							luefterRotHintenLinksRenderer.enabled = false;
							luefterGruenHintenLinksRenderer.enabled = true;
						} else {
							luefterRotHintenLinksRenderer.enabled = true;
							luefterGruenHintenLinksRenderer.enabled = false;
						}

						if (GameGlobals.luefter_rechts_placed) {
							luefterRotHintenRechtsRenderer.enabled = false;
							luefterGruenHintenRechtsRenderer.enabled = true;
						} else {
							luefterRotHintenRechtsRenderer.enabled = true;
							luefterGruenHintenRechtsRenderer.enabled = false;
						}
					}

					// update positions
					Vector3 offset = new Vector3(0.0f, -0.1f, 0.0f);
					// The markers follow the gear points every frame, sitting 0.1 below them and
					// turning at 30 degrees per second around the y axis.
					luefterRotVorne.transform.position = a.luefterVorne.position + offset;
					luefterRotHintenLinks.transform.position = a.luefterHintenLinks.position + offset;
					luefterRotHintenRechts.transform.position = a.luefterHintenRechts.position + offset;
					luefterRotVorne.transform.Rotate(Vector3.up, 30.0f * Time.deltaTime);
					luefterRotHintenLinks.transform.Rotate(Vector3.up, 30.0f * Time.deltaTime);
					luefterRotHintenRechts.transform.Rotate(Vector3.up, 30.0f * Time.deltaTime);

					luefterGruenVorne.transform.position = a.luefterVorne.position + offset;
					luefterGruenHintenLinks.transform.position = a.luefterHintenLinks.position + offset;
					luefterGruenHintenRechts.transform.position = a.luefterHintenRechts.position + offset;
					luefterGruenVorne.transform.Rotate(Vector3.up, 30.0f * Time.deltaTime);
					luefterGruenHintenLinks.transform.Rotate(Vector3.up, 30.0f * Time.deltaTime);
					luefterGruenHintenRechts.transform.Rotate(Vector3.up, 30.0f * Time.deltaTime);
				}
			} else if (a.mode == 200) {
				// warten bis das ende der animation des anflugs erreicht ist
				if (!a.anflugAnim.isPlaying) {
					GameGlobals.burning_mission_playable = true;
					a.mode = 201;
				}
			} else if (a.mode == 201) {
				// warten bis die brandmission erledigt ist
				if (GameGlobals.burning_mission_done) {
					// und event freigeben
					a.freigabeFlag = false;
					// Same return to mode 2 as after the gear mission, so parking resumes and the
					// runway is freed after the cooldown.
					a.freigabeTime = 0.0f;
					a.anflugPlayerEinparken.enabled = true;

					a.mode = 2;
				}
			}
		}
	}

	// Update is called once per frame
	void Update() {
		// The clock is advanced after the aircraft update, so the aircraft see the time from the
		// previous frame.
		rollfeld_befeuerung();
		UpdateFlugzeuge();

		// uhr zeit berechnen
		if (vissky_system.time_minutes != minutesLast) {
			// minutesLast moves one step per frame toward VisSky's minute, and crossing 60 adds an
			// hour. Example: minutesLast 59 and VisSky showing 2 give 60, which wraps to 0 and
			// adds one hour; the next frames step to 1 and then 2.
			minutesLast++;

			while (minutesLast >= 60) {
				timeHour++;
				minutesLast -= 60;
			}

			// timeMinute is copied directly from VisSky, so only timeHour depends on the stepping
			// above.
			timeMinute = vissky_system.time_minutes;
		}
	}

	/// <summary>
	/// Depth-first search in pre-order: it returns current when the name matches, otherwise the
	/// first match among the children in index order, or null if there is none.
	/// </summary>
	public Transform FindRecursively(Transform current, string name) {
		if (current.name == name) {
			return current;
		}

		for (int i = 0; i < current.GetChildCount(); i++) {
			Transform t = FindRecursively(current.GetChild(i), name);
			if (t != null) {
				return t;
			}
		}

		return null;
	}

	/// <summary>
	/// Writes the status for the end opposite the given one. Since an arrival end is opposite its
	/// name suffix, "747_06" arriving at ROLLFELD_24 sets the status for runway 06.
	/// </summary>
	private void SetGleitwinkelFeuerStatus(GameGlobals.UNFALLORT unfallort, int status) {
		switch(unfallort) {
			case GameGlobals.UNFALLORT.ROLLFELD_06:
				GameGlobals.gleitwinkel_feuer_status_rollfeld_24 = status;
				break;

			case GameGlobals.UNFALLORT.ROLLFELD_24:
				GameGlobals.gleitwinkel_feuer_status_rollfeld_06 = status;
				break;

			case GameGlobals.UNFALLORT.ROLLFELD_14L:
				GameGlobals.gleitwinkel_feuer_status_rollfeld_32r = status;
				break;

			case GameGlobals.UNFALLORT.ROLLFELD_14R:
				GameGlobals.gleitwinkel_feuer_status_rollfeld_32l = status;
				break;

			case GameGlobals.UNFALLORT.ROLLFELD_32L:
				GameGlobals.gleitwinkel_feuer_status_rollfeld_14r = status;
				break;

			case GameGlobals.UNFALLORT.ROLLFELD_32R:
				GameGlobals.gleitwinkel_feuer_status_rollfeld_14l = status;
				break;
		}
	}
}
