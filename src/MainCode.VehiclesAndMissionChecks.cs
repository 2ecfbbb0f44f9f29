/*
 * Routines of MainCode that tie the vehicle driven today to the terrain map, the station layout
 * and the timed missions. The driven vehicle is picked from GameGlobals.player_vehicle_today by
 * the same if-chain in both the ground lookup and the goal check. vehicle_ground_slowdown samples
 * ground_speed_map under that vehicle. reset_all_vehicles returns alerted AI vehicles and the
 * driven vehicle to fixed parking spots and puts the player back on foot.
 * check_player_reached_goal_position hides einsatzradius once the vehicle, or for command vehicles
 * the camera, is inside the alarm radius. The mission_ methods add Time.deltaTime to GameGlobals
 * timers and flip flags, so their thresholds are in seconds only if they run once per frame.
 */
using UnityEngine; // diese Zeile einfuegen um auf die Bibliotheken unity scripting reference zuzugreifen
using System.Xml; // XML-Funktionen freigeben
using System.Collections.Generic; // for Lists

public partial class MainCode : MonoBehaviour
{
	// Fahrbahngeschwindigkeiten
	void vehicle_ground_slowdown()
	{
		// Runs only in the two vehicle modes, inside or outside view; in any other mode
		// GameGlobals.ground_slow_down keeps whatever value it last had.
		if (GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE || GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)
		{
			Vector3 translate;
			// Picks the player's own vehicle; any value not listed here, PANTHER_F11 included,
			// falls through to florian_11.
			if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
			{
				translate = fahrzeug_einsatzleitung_florian_01.transform.position;
			}
			else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
			{
				translate = fahrzeug_einsatzleitung_florian_02.transform.position;
			}
			else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
			{
				translate = fahrzeug_tlf_florian_03.transform.position;
			}
			else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
			{
				translate = fahrzeug_tlf_florian_04.transform.position;
			}
			else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
			{
				translate = fahrzeug_tlf_florian_05.transform.position;
			}
			else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
			{
				translate = fahrzeug_tlf_florian_06.transform.position;
			}
			else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
			{
				translate = fahrzeug_panther_florian_09.transform.position;
			}
			else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
			{
				translate = fahrzeug_panther_florian_10.transform.position;
			}
			else
			{
				translate = fahrzeug_panther_florian_11.transform.position;
			}
			
			// World-space bounds on x and z of the area that ground_speed_map covers; both spans
			// come out equal, 2816.8 + 2479.8 = 5296.6 and 2 × 2648.3 = 5296.6, so the covered
			// area is square.
			float xmin = -2816.8f;
			float xmax = 2479.8f;
			float ymax = 2648.3f;
			float ymin = -2648.3f;
			
			float map_width = -xmin+xmax;
			float map_depth = -ymin+ymax;
			
			int bitmap_width = ground_speed_map.width;
			int bitmap_height = ground_speed_map.height;
			
			// Shifts x so that the western edge xmin becomes 0 and the eastern edge becomes
			// map_width.
			float map_offset_x = -xmin+translate.x;
			// World z is turned into a row index that grows towards the south: (z - ymin -
			// map_depth) * -1 equals ymax - z. For example, z = 0 gives 2648.3, which is half of
			// map_depth, so pixy lands in the middle row.
			float map_offset_y = ((translate.z + -ymin)-map_depth)*-1f;
			
			// Offsets are scaled to pixels and truncated by the int cast. Example with a
			// 1024-pixel map at world x = 0: 2816.8 / 5296.6 ≈ 0.5318, times 1024 ≈ 544.6, so pixx
			// = 544.
			int pixx = (int)((map_offset_x/map_width)*bitmap_width);
			int pixy = (int)((map_offset_y/map_depth)*bitmap_height);

			// Clamps both indices to 0..1023, so a vehicle outside the bounds samples the nearest
			// edge pixel instead of reading out of range.
			if (pixx >= 1024)
			{
				pixx = 1023;
			}
			if (pixx < 0)
			{
				pixx = 0;
			}
			if (pixy >= 1024)
			{
				pixy = 1023;
			}
			if (pixy < 0)
			{
				pixy = 0;
			}
			// Unity's GetPixel counts rows from the bottom of the texture, so 1023 - pixy turns
			// the top-down row back around; only the alpha channel is stored, not the colour.
			Color color = ground_speed_map.GetPixel(pixx,1023-pixy);
			GameGlobals.ground_slow_down = color.a;
		}
	}
	
	
	// Fahrzeuge setzen
	void reset_all_vehicles()
	{
		// Every alerted AI vehicle gets the same steps: VehiclePlayer driving is stopped and the
		// component disabled, its lights are reset, the first two AudioSources under
		// body_main/sound_motor are stopped, which needs at least two there, and it goes back to
		// its fixed parking spot with yaw 180. Vehicles not flagged in alarmierte_fahrzeuge are
		// left where they are.
		if (alarmierte_fahrzeuge[FLORIAN_1] == true)
		{
			ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().enabled = false;	
			ai_fahrzeug_einsatzleitung_florian_01.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Einsatzleitung>().reset();
			AudioSource[] asources = ai_fahrzeug_einsatzleitung_florian_01.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_einsatzleitung_florian_01.transform.position = new Vector3 (193.924f, 0f, 106.3634f);
			ai_fahrzeug_einsatzleitung_florian_01.transform.localEulerAngles = new Vector3 (0f,180,0f);
		}
		if (alarmierte_fahrzeuge[FLORIAN_2] == true)
		{
			ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_einsatzleitung_florian_02.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Einsatzleitung>().reset();
			AudioSource[] asources = ai_fahrzeug_einsatzleitung_florian_02.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_einsatzleitung_florian_02.transform.position = new Vector3 (198.5438f, 0f, 106.0851f);
			ai_fahrzeug_einsatzleitung_florian_02.transform.localEulerAngles = new Vector3 (0f,180,0f);
		}
		if (alarmierte_fahrzeuge[FLORIAN_3] == true)
		{
			ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_tlf_florian_03.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			AudioSource[] asources = ai_fahrzeug_tlf_florian_03.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_tlf_florian_03.transform.position = new Vector3 (203.6992f, 0f, 106.7675f);
			ai_fahrzeug_tlf_florian_03.transform.localEulerAngles = new Vector3 (0f,180,0f);			
		}
		if (alarmierte_fahrzeuge[FLORIAN_4] == true)
		{
			ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_tlf_florian_04.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			AudioSource[] asources = ai_fahrzeug_tlf_florian_04.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_tlf_florian_04.transform.position = new Vector3 (208.4828f, 0f, 106.9558f);
			ai_fahrzeug_tlf_florian_04.transform.localEulerAngles = new Vector3 (0f,180,0f);			
		}
		if (alarmierte_fahrzeuge[FLORIAN_5] == true)
		{
			ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_tlf_florian_05.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			AudioSource[] asources = ai_fahrzeug_tlf_florian_05.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_tlf_florian_05.transform.position = new Vector3 (213.3485f, 0f, 106.854f);
			ai_fahrzeug_tlf_florian_05.transform.localEulerAngles = new Vector3 (0f,180,0f);			
		}
		if (alarmierte_fahrzeuge[FLORIAN_6] == true)
		{
			ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_tlf_florian_06.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			AudioSource[] asources = ai_fahrzeug_tlf_florian_06.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_tlf_florian_06.transform.position = new Vector3 (218.2129f, 0f, 107.2396f);
			ai_fahrzeug_tlf_florian_06.transform.localEulerAngles = new Vector3 (0f,180,0f);			
		}
		// FLORIAN_7 and FLORIAN_8 appear only as AI vehicles; the player branch below has no case
		// for them.
		if (alarmierte_fahrzeuge[FLORIAN_7] == true)
		{
			ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_rtw_florian_07.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_RTW>().reset();
			AudioSource[] asources = ai_fahrzeug_rtw_florian_07.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_rtw_florian_07.transform.position = new Vector3 (222.9899f, 0f, 105.9343f);
			ai_fahrzeug_rtw_florian_07.transform.localEulerAngles = new Vector3 (0f,180,0f);
		}
		if (alarmierte_fahrzeuge[FLORIAN_8] == true)
		{
			ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_naw_florian_08.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Notarzt>().reset();
			AudioSource[] asources = ai_fahrzeug_naw_florian_08.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_naw_florian_08.transform.position = new Vector3 (227.6256f, 0f, 105.2535f);
			ai_fahrzeug_naw_florian_08.transform.localEulerAngles = new Vector3 (0f,180,0f);			
		}
		if (alarmierte_fahrzeuge[FLORIAN_9] == true)
		{
			ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_panther_florian_09.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Panther>().reset();
			AudioSource[] asources = ai_fahrzeug_panther_florian_09.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_panther_florian_09.transform.position = new Vector3 (235.0176f, 0f, 103.4597f);
			ai_fahrzeug_panther_florian_09.transform.localEulerAngles = new Vector3 (0f,180,0f);			
		}
		if (alarmierte_fahrzeuge[FLORIAN_10] == true)
		{
			ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_panther_florian_10.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Panther>().reset();
			AudioSource[] asources = ai_fahrzeug_panther_florian_10.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_panther_florian_10.transform.position = new Vector3 (241.2325f, 0f, 103.4485f);
			ai_fahrzeug_panther_florian_10.transform.localEulerAngles = new Vector3 (0f,180,0f);			
		}
		if (alarmierte_fahrzeuge[FLORIAN_11] == true)
		{
			ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().autoplay = false;
			ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().enabled = false;
			ai_fahrzeug_panther_florian_11.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Panther>().reset();
			AudioSource[] asources = ai_fahrzeug_panther_florian_11.transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
			asources[0].Stop();
			asources[1].Stop();
			ai_fahrzeug_panther_florian_11.transform.position = new Vector3 (247.4511f, 0f, 103.4485f);
			ai_fahrzeug_panther_florian_11.transform.localEulerAngles = new Vector3 (0f,180,0f);
		}
		// The AI water cannon flags of all three Panthers are cleared whether or not those
		// vehicles were alerted.
		GameGlobals.ai_wasserwerfer_wanted = false;
		GameGlobals.ai_panther_9_werfer_enabled = false;
		GameGlobals.ai_panther_10_werfer_enabled = false;
		GameGlobals.ai_panther_11_werfer_enabled = false;
		// spieler hin und her
		if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			// The driven vehicle is placed on the same spot and heading as its AI counterpart
			// above, then its lighting and its vehicle component are reset.
			fahrzeug_einsatzleitung_florian_01.transform.position = new Vector3 (193.924f, 0f, 106.3634f);
			fahrzeug_einsatzleitung_florian_01.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_einsatzleitung_florian_01.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Einsatzleitung>().reset();
			fahrzeug_einsatzleitung_florian_01.GetComponent<Fahrzeug_Einsatzleitung>().reset();
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			fahrzeug_einsatzleitung_florian_02.transform.position = new Vector3 (198.5438f, 0f, 106.0851f);
			fahrzeug_einsatzleitung_florian_02.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_einsatzleitung_florian_02.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Einsatzleitung>().reset();
			fahrzeug_einsatzleitung_florian_02.GetComponent<Fahrzeug_Einsatzleitung>().reset();
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			fahrzeug_tlf_florian_03.transform.position = new Vector3 (203.6992f, 0f, 106.7675f);
			fahrzeug_tlf_florian_03.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_tlf_florian_03.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			fahrzeug_tlf_florian_03.GetComponent<Fahrzeug_TLF>().reset();
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			fahrzeug_tlf_florian_04.transform.position = new Vector3 (208.4828f, 0f, 106.9558f);
			fahrzeug_tlf_florian_04.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_tlf_florian_04.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			fahrzeug_tlf_florian_04.GetComponent<Fahrzeug_TLF>().reset();
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			fahrzeug_tlf_florian_05.transform.position = new Vector3 (213.3485f, 0f, 106.854f);
			fahrzeug_tlf_florian_05.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_tlf_florian_05.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			fahrzeug_tlf_florian_05.GetComponent<Fahrzeug_TLF>().reset();
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			fahrzeug_tlf_florian_06.transform.position = new Vector3 (218.2129f, 0f, 107.2396f);
			fahrzeug_tlf_florian_06.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_tlf_florian_06.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_TLF>().reset();
			fahrzeug_tlf_florian_06.GetComponent<Fahrzeug_TLF>().reset();
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			// For a driven Panther, its roof, small roof, monitor and ground nozzle flags in
			// GameGlobals are also switched off and the monitor angle set to 0; the other
			// Panthers' flags are not touched.
			fahrzeug_panther_florian_09.transform.position = new Vector3 (235.0176f, 0f, 103.4597f);
			fahrzeug_panther_florian_09.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_panther_florian_09.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Panther>().reset();
			fahrzeug_panther_florian_09.GetComponent<Fahrzeug_Panther>().reset();
			// werfer zurueck auf vorher
			GameGlobals.florian9_dachwerfer_gross_active = false;
			GameGlobals.florian9_dachwerfer_klein_active = false;
			GameGlobals.florian9_monitorwerfer_active = false;
			GameGlobals.florian9_monitorwerfer_angle = 0f;
			GameGlobals.florian9_bodenduesen_active = false;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			fahrzeug_panther_florian_10.transform.position = new Vector3 (241.2325f, 0f, 103.4485f);
			fahrzeug_panther_florian_10.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_panther_florian_10.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Panther>().reset();
			fahrzeug_panther_florian_10.GetComponent<Fahrzeug_Panther>().reset();
			// werfer zurueck auf vorher
			GameGlobals.florian10_dachwerfer_gross_active = false;
			GameGlobals.florian10_dachwerfer_klein_active = false;
			GameGlobals.florian10_monitorwerfer_active = false;
			GameGlobals.florian10_monitorwerfer_angle = 0f;
			GameGlobals.florian10_bodenduesen_active = false;
		}
		if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11)
		{
			fahrzeug_panther_florian_11.transform.position = new Vector3 (247.4511f, 0f, 103.4485f);
			fahrzeug_panther_florian_11.transform.localEulerAngles = new Vector3 (0f,180,0f);
			fahrzeug_panther_florian_11.transform.Find("body_main").GetComponent<Fahrzeug_Beleuchtung_Panther>().reset();
			fahrzeug_panther_florian_11.GetComponent<Fahrzeug_Panther>().reset();
			// werfer zurueck auf vorher
			GameGlobals.florian11_dachwerfer_gross_active = false;
			GameGlobals.florian11_dachwerfer_klein_active = false;
			GameGlobals.florian11_monitorwerfer_active = false;
			GameGlobals.florian11_monitorwerfer_angle = 0f;
			GameGlobals.florian11_bodenduesen_active = false;
		}
		// The player is set back on foot at a fixed spot with yaw 314; the dashboard buttons are
		// hidden and all three camera scripts disabled before Player is reactivated.
		Player.transform.position = new Vector3 (223.7929f, 7.67f, 115.5f);
		Player.transform.localEulerAngles = new Vector3 (0f,314f,0f);
		
		amaturenbrett_std_buttons.SetActiveRecursively(false);	
		amaturenbrett_cobra_buttons.SetActiveRecursively(false);
		freeflight_camera_script.enabled = false;
		inside_camera_script.enabled = false;
		outside_camera_script.enabled = false;	
		Player.SetActiveRecursively(true);
		// With the mode set to LAUFEN, vehicle_ground_slowdown stops updating until a vehicle mode
		// is set again.
		GameGlobals.player_mode = GameGlobals.Player_Mode.LAUFEN;
		GameGlobals.minimap_status = false;
		minimap_display.SetActiveRecursively(false);
		GameGlobals.player_interactions_enabled = true;
		GameGlobals.player_mode_change_enabled = true;
		// Tageszeit
		vissky_system.time_hour = vissky_system.time_hour + 1;
		if (vissky_system.time_hour >= 24)
		{
			vissky_system.time_hour = 0;
		}
		if (vissky_system.time_hour == 6)
		{
			vissky_system.time_hour = 6;
			vissky_system.time_minutes = 0;
		}
		// helfer setzen
		hud_feuerloescher.SetActiveRecursively(false);
		// The extinguisher, hose and fan HUD items are hidden and the player's held item is
		// cleared, so nothing carried over from the mission stays in hand.
		hud_schlauch.SetActiveRecursively(false);
		hud_fahrwerkluefter.SetActiveRecursively(false);
		GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
		// Tore schliessen
		GameGlobals.close_all_gates = true;
	}
	
	/// <summary>
	/// Returns false only while einsatzradius is still active and the checks below do not put the
	/// player inside the radius; otherwise true. Reaching the radius deactivates einsatzradius, so
	/// every later call returns true without measuring again.
	/// </summary>
	bool check_player_reached_goal_position()
	{
		bool reached = true;
		
		// The alarm site sits at height 0 while the vehicle keeps its own y, so Vector3.Distance
		// measures in 3D and height adds to the gap.
		Vector3 einsatzort_position = new Vector3(GameGlobals.alarm_xpos,0,GameGlobals.alarm_zpos);
		// Strecke zwischen Einsatzort und Fahrzeug mit Fahrer
		Vector3 translate;
		// Same vehicle chain as in vehicle_ground_slowdown, with florian_11 as the fallback.
		if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			translate = fahrzeug_einsatzleitung_florian_01.transform.position;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			translate = fahrzeug_einsatzleitung_florian_02.transform.position;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			translate = fahrzeug_tlf_florian_03.transform.position;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			translate = fahrzeug_tlf_florian_04.transform.position;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			translate = fahrzeug_tlf_florian_05.transform.position;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			translate = fahrzeug_tlf_florian_06.transform.position;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			translate = fahrzeug_panther_florian_09.transform.position;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			translate = fahrzeug_panther_florian_10.transform.position;
		}
		else
		{
			translate = fahrzeug_panther_florian_11.transform.position;
		}
		
		// The switch-off radius is one of two DISTANZ_ constants, chosen by alarm_grosseinsatz.
		float ABSTAND_AUSSCHALTEN = DISTANZ_KLEINER_EINSATZ;
		if (GameGlobals.alarm_grosseinsatz == true)
		{
			ABSTAND_AUSSCHALTEN = DISTANZ_GROSSEINSATZ;
		}
		
		// einsatzradius nur am anfang sichtbar bis das eigene fahrzeug den ort erreicht hat
		if (einsatzradius.active == true)
		{
			if (Vector3.Distance(einsatzort_position, translate) > ABSTAND_AUSSCHALTEN)
			{
				// im fahrzeug inside und outside kann auch von anderen fahrzeugen aus agiert werden
				if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 || GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
				{
					// For the two command vehicles it is enough that the main camera is within the
					// radius, even when the vehicle itself is still far away.
					if (Vector3.Distance(einsatzort_position, main_camera.transform.position) > ABSTAND_AUSSCHALTEN)
					{	
						reached = false;
					}
					else
					{
						einsatzradius.active = false;
					}
				}
				else
				{
					reached = false;
				}
			}
			else
			{
				einsatzradius.active = false;
			}
		}
		
		return reached;
	}
	
	
	/// <summary>
	/// Counts seconds only while the mission is active and no fire burns yet. At 29 s a fire is
	/// created at the plane's transform and notlandung_feuer_active is set, which stops the timer
	/// and prevents a second fire; alarm_state becomes 2.
	/// </summary>
	void mission_notlandung()
	{
		// einsatz aktiv zeit feuer starten
		if (GameGlobals.notlandung_mission_active == true)
		{
			if (GameGlobals.notlandung_feuer_active == false)
			{
				GameGlobals.notlandung_mission_timer += Time.deltaTime*1f;
				if (GameGlobals.notlandung_mission_timer >= 29f)
				{
					fire_system.FireSystemCreateFire(fire_preset, GameGlobals.notlandung_flugzeug_transform);
					GameGlobals.notlandung_feuer_active = true;
					GameGlobals.alarm_state = 2;
				}
			}
		}
	}
	
	/// <summary>
	/// While the mission is active and the game is in EINSATZ_MAIN, a timer runs every call: at 10
	/// s the outcome is drawn once, at 20 s a mission without fire ends. When the mission is
	/// inactive, the only work is dropping the fuel truck once the viewer is far enough away.
	/// </summary>
	void mission_betankungssicherung()
	{
		if (GameGlobals.tanksicherungs_mission_active == true)
		{
			if (GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.EINSATZ_MAIN)
			{
				// Zeit ablaufen lassen. Start Benzin an Flugzeug
				if (GameGlobals.tanksicherungs_mission_chosen == false)
				{
					// The fuelling message is raised on every call until the outcome has been
					// drawn.
					message_display.draw_message_plane_fuel_up_running = true;
				}
				GameGlobals.tanksicherungs_mission_timer += Time.deltaTime*1f;
				// Setting tanksicherungs_mission_chosen inside makes this draw happen exactly once
				// per mission.
				if (GameGlobals.tanksicherungs_mission_timer >= 10f && GameGlobals.tanksicherungs_mission_chosen == false)
				{
					GameGlobals.tanksicherungs_mission_chosen = true;
					// Random.Range with ints excludes the upper bound, so it yields 0 to 9 and
					// only 7, 8 or 9 mean fire: a 3 in 10 chance.
					if (Random.Range (0,10) >= 7)
					{
						// Feuer
						fire_system.FireSystemCreateFire(fire_preset, parent);
						// The burning flag keeps the 20 s ending below from running; a fire marks
						// laufender_grosser_einsatz, no fire marks laufender_kleiner_einsatz.
						GameGlobals.tanksicherungs_mission_burning = true;
						message_display.draw_message_plane_fuel_up_running = false;
						laufender_grosser_einsatz = true;
					}
					else
					{
						// kein Feuer
						laufender_kleiner_einsatz = true;
					}
				}
				// nach 20sec Betankung beendet wenn kein feuer
				if (GameGlobals.tanksicherungs_mission_chosen == true && GameGlobals.tanksicherungs_mission_burning == false && GameGlobals.tanksicherungs_mission_timer >= 20f)
				{
					// Ends a fire-free mission with alarm off and alarm_state 4. The condition
					// stays true on later calls, so these assignments repeat while the mission
					// flag stays set.
					message_display.draw_message_plane_fuel_up_running = false;
					GameGlobals.tanksicherungs_mission_done = true;
					GameGlobals.alarm = false;
					GameGlobals.alarm_state = 4;
				}
			}
		}
		else
		{
			// Setting tankwagen to null after hiding it makes this a one-time step, since the
			// distance check is skipped from then on.
			if (tankwagen != null)
			{
				// The viewer position is built from the three GameGlobals viewport fields.
				Vector3 viewer_position = new Vector3(GameGlobals.viewport_xpos,GameGlobals.viewport_ypos,GameGlobals.viewport_zpos);
				// Strecke zwischen Betrachter und Tankwagen
				if (Vector3.Distance(viewer_position, tankwagen.transform.position) >= 300f)
				{
					// The truck is hidden only at 300 units or more, so it never vanishes in front
					// of a nearby viewer.
					tankwagen.SetActiveRecursively(false);
					tankwagen = null;
				}
			}
		}
	}

	/// <summary>
	/// Destroys nadel_markierung on every call made while nadel_mission_active is false; nothing
	/// happens while the mission is active.
	/// </summary>
	void mission_nadel()
	{
		// rote killermarkierung weg
		if (GameGlobals.nadel_mission_active == false)
		{
			Destroy(nadel_markierung);
		}
	}
	
}
