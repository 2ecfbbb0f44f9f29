/*
 * Keeps a top-down minimap in step with the game each frame. Awake looks up the map camera, eleven
 * AI vehicles under the linked container and all icon children by name. Start sets the first zoom
 * and icon scale. While GameGlobals.minimap_status is true, Update zooms with the keypad; it also
 * keeps the camera over the viewport position and heading and writes a per-vehicle at-station flag
 * into GameGlobals. Later in the same frame, Update reads those flags back to place or park each
 * vehicle icon, then turns and scales the icons and pulses the incident marker while an alarm
 * runs.
 */
using UnityEngine;

/// <summary>
/// Every reference is null until Awake runs. If Find cannot match a child name, it returns null,
/// and reading .gameObject on that null throws.
/// </summary>
public class MinimapControl : MonoBehaviour {

	// references
	private GameObject minimap_camera;

	/// <summary>
	/// Has to be assigned before Awake, which searches its direct children by exact name for the
	/// eleven vehicles.
	/// </summary>
	public GameObject ai_fahrzeuge; // public, ist im Prefab verlinkt
	// AI Fahrzeuge Einsatzleitung
	private GameObject ai_fahrzeug_einsatzleitung_florian_01;
	private GameObject ai_fahrzeug_einsatzleitung_florian_02;
	// AI Fahrzeuge TLF
	private GameObject ai_fahrzeug_tlf_florian_03;
	private GameObject ai_fahrzeug_tlf_florian_04;
	private GameObject ai_fahrzeug_tlf_florian_05;
	private GameObject ai_fahrzeug_tlf_florian_06;
	// AI Fahrzeuge RTW
	private GameObject ai_fahrzeug_rtw_florian_07;
	// AI Fahrzeuge NAW
	private GameObject ai_fahrzeug_naw_florian_08;
	// AI Fahrzeuge Panther
	private GameObject ai_fahrzeug_panther_florian_09;
	private GameObject ai_fahrzeug_panther_florian_10;
	private GameObject ai_fahrzeug_panther_florian_11;

	// Icons
	private GameObject icon_feuerwache;
	/// <summary>
	/// Landmark icons; like the vehicle icons, they get the same turn and scale every frame.
	/// </summary>
	private GameObject icon_hydrant;
	private GameObject icon_tankstelle;
	private GameObject icon_rollfeld_06;
	private GameObject icon_rollfeld_24;
	private GameObject icon_rollfeld_14l;
	private GameObject icon_rollfeld_14r;
	private GameObject icon_rollfeld_32l;
	private GameObject icon_rollfeld_32r;

	// Icons Fahrzeuge
	private GameObject icon_f01;
	/// <summary>
	/// icon_f01 to icon_f11 pair by number with the vehicles above, as the placement code in Update
	/// shows: icon_fNN follows florian NN.
	/// </summary>
	private GameObject icon_f02;
	private GameObject icon_f03;
	private GameObject icon_f04;
	private GameObject icon_f05;
	private GameObject icon_f06;
	private GameObject icon_f07;
	private GameObject icon_f08;
	private GameObject icon_f09;
	private GameObject icon_f10;
	private GameObject icon_f11;
	private GameObject icon_einsatzort;

	// variables
	private float icon_size;
	/// <summary>
	/// Phase in radians for the incident marker's pulse; it only advances while GameGlobals.alarm
	/// is true and is only reset in Start.
	/// </summary>
	private float fade_counter;

	// Use this for initialization
	void Awake () {
		// Find with a plain name only searches direct children, so the camera and every icon must
		// sit directly under this object.
		this.minimap_camera = this.transform.Find("minimap_camera").gameObject;

		// These child names must match the prefab exactly; they are looked up only once here, not
		// every frame.
		ai_fahrzeug_einsatzleitung_florian_01 = ai_fahrzeuge.transform.Find("AI_Einsatzleitfahrzeug_Florian1").gameObject;
		ai_fahrzeug_einsatzleitung_florian_02 = ai_fahrzeuge.transform.Find("AI_Einsatzleitfahrzeug_Florian2").gameObject;
		// TLF
		ai_fahrzeug_tlf_florian_03 = ai_fahrzeuge.transform.Find("AI_TLF_Florian3").gameObject;
		ai_fahrzeug_tlf_florian_04 = ai_fahrzeuge.transform.Find("AI_TLF_Florian4").gameObject;
		ai_fahrzeug_tlf_florian_05 = ai_fahrzeuge.transform.Find("AI_TLF_Florian5").gameObject;
		ai_fahrzeug_tlf_florian_06 = ai_fahrzeuge.transform.Find("AI_TLF_Florian6").gameObject;
		// RTW
		ai_fahrzeug_rtw_florian_07 = ai_fahrzeuge.transform.Find("AI_RTW_Florian7").gameObject;
		// NAW
		ai_fahrzeug_naw_florian_08 = ai_fahrzeuge.transform.Find("AI_Notarzt_Florian8").gameObject;
		// Panther
		ai_fahrzeug_panther_florian_09 = ai_fahrzeuge.transform.Find("AI_Panther_Florian9").gameObject;
		ai_fahrzeug_panther_florian_10 = ai_fahrzeuge.transform.Find("AI_Panther_Florian10").gameObject;
		ai_fahrzeug_panther_florian_11 = ai_fahrzeuge.transform.Find("AI_Panther_Florian11").gameObject;

		// Icons
		icon_feuerwache = this.transform.Find("icon_feuerwache").gameObject;
		icon_hydrant = this.transform.Find("icon_hydrant").gameObject;
		icon_tankstelle = this.transform.Find("icon_tankstelle").gameObject;

		icon_rollfeld_06 = this.transform.Find("icon_rollfeld_06").gameObject;
		icon_rollfeld_24 = this.transform.Find("icon_rollfeld_24").gameObject;
		icon_rollfeld_14l = this.transform.Find("icon_rollfeld_14l").gameObject;
		icon_rollfeld_14r = this.transform.Find("icon_rollfeld_14r").gameObject;
		icon_rollfeld_32l = this.transform.Find("icon_rollfeld_32l").gameObject;
		icon_rollfeld_32r = this.transform.Find("icon_rollfeld_32r").gameObject;

		// Icons Fahrzeuge
		icon_f01 = this.transform.Find("icon_f01").gameObject;
		icon_f02 = this.transform.Find("icon_f02").gameObject;
		icon_f03 = this.transform.Find("icon_f03").gameObject;
		icon_f04 = this.transform.Find("icon_f04").gameObject;
		icon_f05 = this.transform.Find("icon_f05").gameObject;
		icon_f06 = this.transform.Find("icon_f06").gameObject;
		icon_f07 = this.transform.Find("icon_f07").gameObject;
		icon_f08 = this.transform.Find("icon_f08").gameObject;
		icon_f09 = this.transform.Find("icon_f09").gameObject;
		icon_f10 = this.transform.Find("icon_f10").gameObject;
		icon_f11 = this.transform.Find("icon_f11").gameObject;

		icon_einsatzort = this.transform.Find("icon_einsatzort").gameObject;
	}

	/// <summary>
	/// Runs after Awake, so minimap_camera is already set. In Update, zoom changes at 500 per
	/// second and icon_size at 100 per second, a 5:1 ratio. From these start values, a full zoom
	/// out to 2300 takes 0.6 s and adds about 60 to icon_size, giving about 490.
	/// </summary>
	public void Start () {
		minimap_camera.camera.orthographicSize = 2000f;
		icon_size = 430f;
		// Sin(0) is 0, so the first alarm frame draws the marker with alpha 0.
		fade_counter = 0;
	}

	/// <summary>
	/// The steps run each frame in a fixed order: zoom, camera follow, at-station flags, icon turn
	/// and scale, icon placement, incident marker. Placement needs the flags written earlier in the
	/// same call.
	/// </summary>
	private void Update () {
		// zoomen nur wenn minimap offen ist
		if (GameGlobals.minimap_status == true) {
			// zoom out
			if (Input.GetKey(KeyCode.KeypadMinus)) {
				// The size may overshoot 2300 by one frame's step and is snapped back on the next
				// held frame, e.g. 2290 + 0.05 s × 500 = 2315, then 2300. The snap does not touch
				// icon_size. Holding both keypad keys applies both branches, and their steps
				// cancel out.
				if (minimap_camera.camera.orthographicSize < 2300) { // maximaler Zoom-Out
					minimap_camera.camera.orthographicSize += Time.deltaTime * 500;
					icon_size += Time.deltaTime * 100;
				} else {
					minimap_camera.camera.orthographicSize = 2300;
				}
			}
			// zoom in
			if (Input.GetKey(KeyCode.KeypadPlus)) {
				// Same clamp for zoom in: at 230 with a 0.05 s frame the size drops to 205, then
				// snaps to 220 on the next held frame.
				if (minimap_camera.camera.orthographicSize > 220) { // maximaler Zoom-In
					minimap_camera.camera.orthographicSize -= Time.deltaTime * 500;
					icon_size -= Time.deltaTime * 100;
				} else {
					minimap_camera.camera.orthographicSize = 220;
				}
			}
		}

		// die Minimap-Camera hängt immer am Spieler
		minimap_camera.transform.localPosition = new Vector3(GameGlobals.viewport_xpos,250,GameGlobals.viewport_zpos);
		// The camera sits 250 units up at the viewport's x and z. Rotating 90 degrees about X
		// points it straight down, and the yaw copies the viewport heading, so the map turns with
		// the player's view.
		minimap_camera.transform.localEulerAngles = new Vector3(90,GameGlobals.viewport_yrot,0);

		// prüfen, ob KI-Fahrzeuge auf ihrer Wache herumstehen:
		// wenn ja sollen sie nicht in der Minimap gezeigt werden.
		float abstand;
		// Skipped for the vehicle the player drives today, whose flag then keeps its last value.
		// The flag is true when the distance in the x/z plane from (187, 123) is under 80; y is
		// ignored. For example, a vehicle at x 235, z 187 gives dx 48 and dz 64, a distance of
		// exactly 80. That is not under 80, so the flag is false.
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01) {
			abstand = Mathf.Sqrt((ai_fahrzeug_einsatzleitung_florian_01.transform.position.x - 187) * (ai_fahrzeug_einsatzleitung_florian_01.transform.position.x - 187) + (ai_fahrzeug_einsatzleitung_florian_01.transform.position.z - 123) * (ai_fahrzeug_einsatzleitung_florian_01.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian1_auf_wache = true;
			} else {
				GameGlobals.florian1_auf_wache = false;
			}
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02) {
			abstand = Mathf.Sqrt((ai_fahrzeug_einsatzleitung_florian_02.transform.position.x - 187) * (ai_fahrzeug_einsatzleitung_florian_02.transform.position.x - 187) + (ai_fahrzeug_einsatzleitung_florian_02.transform.position.z - 123) * (ai_fahrzeug_einsatzleitung_florian_02.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian2_auf_wache = true;
			} else {
				GameGlobals.florian2_auf_wache = false;
			}
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03) {
			abstand = Mathf.Sqrt((ai_fahrzeug_tlf_florian_03.transform.position.x - 187) * (ai_fahrzeug_tlf_florian_03.transform.position.x - 187) + (ai_fahrzeug_tlf_florian_03.transform.position.z - 123) * (ai_fahrzeug_tlf_florian_03.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian3_auf_wache = true;
			} else {
				GameGlobals.florian3_auf_wache = false;
			}
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04) {
			abstand = Mathf.Sqrt((ai_fahrzeug_tlf_florian_04.transform.position.x - 187) * (ai_fahrzeug_tlf_florian_04.transform.position.x - 187) + (ai_fahrzeug_tlf_florian_04.transform.position.z - 123) * (ai_fahrzeug_tlf_florian_04.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian4_auf_wache = true;
			} else {
				GameGlobals.florian4_auf_wache = false;
			}
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05) {
			abstand = Mathf.Sqrt((ai_fahrzeug_tlf_florian_05.transform.position.x - 187) * (ai_fahrzeug_tlf_florian_05.transform.position.x - 187) + (ai_fahrzeug_tlf_florian_05.transform.position.z - 123) * (ai_fahrzeug_tlf_florian_05.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian5_auf_wache = true;
			} else {
				GameGlobals.florian5_auf_wache = false;
			}
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) {
			abstand = Mathf.Sqrt((ai_fahrzeug_tlf_florian_06.transform.position.x - 187) * (ai_fahrzeug_tlf_florian_06.transform.position.x - 187) + (ai_fahrzeug_tlf_florian_06.transform.position.z - 123) * (ai_fahrzeug_tlf_florian_06.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian6_auf_wache = true;
			} else {
				GameGlobals.florian6_auf_wache = false;
			}
		}
		// Florian 7 and 8 have no player-vehicle condition in this check, so their flags are
		// computed every frame.
		abstand = Mathf.Sqrt((ai_fahrzeug_rtw_florian_07.transform.position.x - 187) * (ai_fahrzeug_rtw_florian_07.transform.position.x - 187) + (ai_fahrzeug_rtw_florian_07.transform.position.z - 123) * (ai_fahrzeug_rtw_florian_07.transform.position.z - 123));
		if (abstand < 80) {
			GameGlobals.florian7_auf_wache = true;
		} else {
			GameGlobals.florian7_auf_wache = false;
		}
		abstand = Mathf.Sqrt((ai_fahrzeug_naw_florian_08.transform.position.x - 187) * (ai_fahrzeug_naw_florian_08.transform.position.x - 187) + (ai_fahrzeug_naw_florian_08.transform.position.z - 123) * (ai_fahrzeug_naw_florian_08.transform.position.z - 123));
		if (abstand < 80) {
			GameGlobals.florian8_auf_wache = true;
		} else {
			GameGlobals.florian8_auf_wache = false;
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09) {
			abstand = Mathf.Sqrt((ai_fahrzeug_panther_florian_09.transform.position.x - 187) * (ai_fahrzeug_panther_florian_09.transform.position.x - 187) + (ai_fahrzeug_panther_florian_09.transform.position.z - 123) * (ai_fahrzeug_panther_florian_09.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian9_auf_wache = true;
			} else {
				GameGlobals.florian9_auf_wache = false;
			}
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10) {
			abstand = Mathf.Sqrt((ai_fahrzeug_panther_florian_10.transform.position.x - 187) * (ai_fahrzeug_panther_florian_10.transform.position.x - 187) + (ai_fahrzeug_panther_florian_10.transform.position.z - 123) * (ai_fahrzeug_panther_florian_10.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian10_auf_wache = true;
			} else {
				GameGlobals.florian10_auf_wache = false;
			}
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11) {
			abstand = Mathf.Sqrt((ai_fahrzeug_panther_florian_11.transform.position.x - 187) * (ai_fahrzeug_panther_florian_11.transform.position.x - 187) + (ai_fahrzeug_panther_florian_11.transform.position.z - 123) * (ai_fahrzeug_panther_florian_11.transform.position.z - 123));
			if (abstand < 80) {
				GameGlobals.florian11_auf_wache = true;
			} else {
				GameGlobals.florian11_auf_wache = false;
			}
		}

		// die Icons immer so drehen, dass sie nach oben zeigen
		icon_feuerwache.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		// Every icon gets yaw viewport_yrot + 180 to follow the camera's turn and a uniform scale
		// of icon_size, so icons grow on zoom out and shrink on zoom in along with the map.
		icon_feuerwache.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_hydrant.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_hydrant.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_tankstelle.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_tankstelle.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_rollfeld_06.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_rollfeld_06.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_rollfeld_24.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_rollfeld_24.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_rollfeld_14l.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_rollfeld_14l.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_rollfeld_14r.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_rollfeld_14r.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_rollfeld_32l.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_rollfeld_32l.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_rollfeld_32r.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_rollfeld_32r.transform.localScale = new Vector3(icon_size,icon_size,icon_size);


		// Vehicle icons get the same turn and scale as the landmark icons above.
		icon_f01.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f01.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f02.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f02.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f03.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f03.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f04.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f04.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f05.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f05.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f06.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f06.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f07.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f07.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f08.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f08.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f09.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f09.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f10.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f10.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		icon_f11.transform.localEulerAngles = new Vector3(0, GameGlobals.viewport_yrot + 180, 0);
		icon_f11.transform.localScale = new Vector3(icon_size,icon_size,icon_size);

		// The incident marker is scaled but not turned, so it rotates along with the map.
		icon_einsatzort.transform.localScale = new Vector3(icon_size,icon_size,icon_size);


		// die Fahrzeug-Icons immer an den Positionen der Fahrzeuge platzieren.
		// Wenn die KI-Fahrzeuge auf ihrer Wache herumstehen, sollen sie nicht angezeigt werden.
		// Wenn ein Spieler-Fahrzeug genutzt wird, muss ebenfalls das jeweilige Icon weggelassen werden.
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 && GameGlobals.florian1_auf_wache == false) {
			// Shown only when this vehicle is neither the player's vehicle today nor flagged at
			// the station. The vehicle's world x and z become the icon's local x and z, at height
			// 0.5.
			icon_f01.transform.localPosition = new Vector3(ai_fahrzeug_einsatzleitung_florian_01.transform.position.x,0.5f,ai_fahrzeug_einsatzleitung_florian_01.transform.position.z);
		} else {
			// Hidden icons are moved to -20000 on every axis rather than deactivated, so the same
			// objects are reused on the next frame in which the vehicle leaves the station.
			icon_f01.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02 && GameGlobals.florian2_auf_wache == false) {
			icon_f02.transform.localPosition = new Vector3(ai_fahrzeug_einsatzleitung_florian_02.transform.position.x,0.5f,ai_fahrzeug_einsatzleitung_florian_02.transform.position.z);
		} else {
			icon_f02.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && GameGlobals.florian3_auf_wache == false) {
			icon_f03.transform.localPosition = new Vector3(ai_fahrzeug_tlf_florian_03.transform.position.x,0.5f,ai_fahrzeug_tlf_florian_03.transform.position.z);
		} else {
			icon_f03.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && GameGlobals.florian4_auf_wache == false) {
			icon_f04.transform.localPosition = new Vector3(ai_fahrzeug_tlf_florian_04.transform.position.x,0.5f,ai_fahrzeug_tlf_florian_04.transform.position.z);
		} else {
			icon_f04.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && GameGlobals.florian5_auf_wache == false) {
			icon_f05.transform.localPosition = new Vector3(ai_fahrzeug_tlf_florian_05.transform.position.x,0.5f,ai_fahrzeug_tlf_florian_05.transform.position.z);
		} else {
			icon_f05.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && GameGlobals.florian6_auf_wache == false) {
			icon_f06.transform.localPosition = new Vector3(ai_fahrzeug_tlf_florian_06.transform.position.x,0.5f,ai_fahrzeug_tlf_florian_06.transform.position.z);
		} else {
			icon_f06.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		// Icons 7 and 8 depend on the at-station flag only, matching the flag checks for those two
		// vehicles.
		if (GameGlobals.florian7_auf_wache == false) {
			icon_f07.transform.localPosition = new Vector3(ai_fahrzeug_rtw_florian_07.transform.position.x,0.5f,ai_fahrzeug_rtw_florian_07.transform.position.z);
		} else {
			icon_f07.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.florian8_auf_wache == false) {
			icon_f08.transform.localPosition = new Vector3(ai_fahrzeug_naw_florian_08.transform.position.x,0.5f,ai_fahrzeug_naw_florian_08.transform.position.z);
		} else {
			icon_f08.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 && GameGlobals.florian9_auf_wache == false) {
			icon_f09.transform.localPosition = new Vector3(ai_fahrzeug_panther_florian_09.transform.position.x,0.5f,ai_fahrzeug_panther_florian_09.transform.position.z);
		} else {
			icon_f09.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 && GameGlobals.florian10_auf_wache == false) {
			icon_f10.transform.localPosition = new Vector3(ai_fahrzeug_panther_florian_10.transform.position.x,0.5f,ai_fahrzeug_panther_florian_10.transform.position.z);
		} else {
			icon_f10.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 && GameGlobals.florian11_auf_wache == false) {
			icon_f11.transform.localPosition = new Vector3(ai_fahrzeug_panther_florian_11.transform.position.x,0.5f,ai_fahrzeug_panther_florian_11.transform.position.z);
		} else {
			icon_f11.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}

		// den Marker des Einsatzortes nur einblenden, wenn der Alarm ausgelöst wurde
		if (GameGlobals.alarm == true) {
			// Placed at the alarm's x and z each frame, so a changed alarm position is picked up
			// at once.
			icon_einsatzort.transform.localPosition = new Vector3(GameGlobals.alarm_xpos,0.5f,GameGlobals.alarm_zpos);
			// Fading
			float fade_value = Mathf.Sin(fade_counter);
			Color color_variable = new Color(1, 1, 1, fade_value);
			// Reading renderer.material gives this renderer its own material instance, so the
			// colour change only affects this marker; it is written to the shader's _TintColor
			// property.
			icon_einsatzort.transform.renderer.material.SetColor ("_TintColor", color_variable);
			// The % 360 applies to the per-frame step, not to the counter. At 0.02 s per frame the
			// step is 0.3 and stays 0.3, so fade_counter keeps growing, and one full sine cycle
			// takes 2π / 15, about 0.42 s.
			fade_counter += (15f * Time.deltaTime) % 360;
		} else {
			// Without an alarm the marker is parked away and fade_counter keeps its value, so a
			// new alarm resumes the pulse at that phase.
			icon_einsatzort.transform.localPosition = new Vector3(-20000,-20000,-20000);
		}
	}
}
