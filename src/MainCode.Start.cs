/*
 * Resets the game's shared and per-scene state when the scene starts, then prepares either the
 * first tutorial step or a new working day. Start clears flags in the static GameGlobals and in
 * fields of this partial class, picks main_game_state from skip_tutorial, and only when
 * GameGlobals.neues_spiel is set zeroes the career values and refills the listed tanks. The
 * NEUEN_TAG_STARTEN path configures vissky_system, draws the day's player vehicle from
 * GameGlobals.rang, raises low fuel tanks to a tenth of their maximum, calls set_vehicle_status
 * and, for the two command vehicles, activates a random set of fence-hole markers.
 * get_vehicle_interact_positions fills the enter and interaction anchor arrays, choosing the
 * player or AI copy of each vehicle from player_vehicle_today, so it reflects the day's choice
 * only after Start has set that value.
 */
using UnityEngine;

public partial class  MainCode : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		// The cursor is locked only in a built player; inside the editor it stays free.
		if(Application.isEditor == false)
		{
			Screen.lockCursor = true;
		}
		
		// Every flag below is reset on each scene start, so state from a previous day or mission
		// does not carry over; the tutorial branch further down turns the standard HUD off again.
		message_display.show_std_hud = true;
		GameGlobals.spielerfahrzeug_zerstoert = false;
		GameGlobals.feierabend = false;
		
		laufender_kleiner_einsatz = false;
		laufender_grosser_einsatz = false;
		laufender_fehlalarm = false;
		
		// Per-day mission counters start at zero here, independent of neues_spiel, while the
		// career values (rang, score, spieltage, unfallfreieTage) are reset only in the
		// neues_spiel block.
		GameGlobals.erfolgreicheEinsaetze = 0;
		GameGlobals.erfolgreicheGrosseinsaetze = 0;
		GameGlobals.fehlalarmEinsaetze = 0;
		
		GameGlobals.alarm = false;
		GameGlobals.alarm_state = 0;
		GameGlobals.alarm_grosseinsatz = false;
		GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
		
		zaunkontrolle_active = false;
		
		// The player starts on foot with no tool or vehicle in use.
		GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
		
		// -1 lies outside every index of the position arrays filled by
		// get_vehicle_interact_positions, so no vehicle slot is selected at start.
		vehicle_to_enter = -1;
		vehicle_interaction = -1;
		
		GameGlobals.open_all_gates = false;
		GameGlobals.close_all_gates = false;
		
		GameGlobals.feuerloescher_active = false;
		GameGlobals.wasserschlauch_active = false;
		
		// Both dashboard button sets start hidden; SetActiveRecursively also deactivates all their
		// children.
		amaturenbrett_std_buttons.SetActiveRecursively(false);
		amaturenbrett_cobra_buttons.SetActiveRecursively(false);
	
		// All three camera scripts start disabled; player_mode_has_changed is raised below
		// alongside activating Player.
		freeflight_camera_script.enabled = false;
		inside_camera_script.enabled = false;
		outside_camera_script.enabled = false;
		
		// Player is activated here, and player_mode_has_changed is set right after it, while both
		// interactions and mode changes stay disabled further down.
		Player.SetActiveRecursively(true);
		GameGlobals.player_mode_has_changed = true;
		
		hud_feuerloescher.SetActiveRecursively(false);
		hud_schlauch.SetActiveRecursively(false);
		hud_fahrwerkluefter.SetActiveRecursively(false);
		
		GameGlobals.fehlalarm = false;
		
		GameGlobals.event_erzeugt = false;
		
		// The danger bar starts empty at 0 of 100, and the extinguisher starts full at 20 of 20.
		GameGlobals.alarm = false;
		GameGlobals.alarm_state = 0;
		GameGlobals.alarm_grosseinsatz = false;
		GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
		GameGlobals.alarm_xpos = 0.0f;
		GameGlobals.alarm_zpos = 0.0f;
		
		GameGlobals.ai_wasserwerfer_wanted = false;
		
		GameGlobals.ai_panther_9_werfer_enabled = false;
		GameGlobals.ai_panther_10_werfer_enabled = false;
		GameGlobals.ai_panther_11_werfer_enabled = false;
		
		GameGlobals.danger_energybar_enabled = false;
		
		// Energy 0.0 with a maximum of 100.0 gives an empty bar.
		GameGlobals.danger_energybar_energy = 0.0f;
		GameGlobals.danger_energybar_energy_max = 100.0f;
		
		GameGlobals.danger_player_was_in_fire = false;
		GameGlobals.danger_vehicle_was_in_fire = false;
		GameGlobals.danger_abort_mission = false;
		
		// The extinguisher starts full: level equals its maximum of 20.
		GameGlobals.fuellstand_feuerloescher = 20.0f;
		GameGlobals.fuellstand_feuerloescher_max = 20.0f;
		
		GameGlobals.feuerloescher_active = false;
		GameGlobals.wasserschlauch_active = false;
		
		// Interaction and mode switching both begin disabled.
		GameGlobals.player_interactions_enabled = false;
		GameGlobals.player_mode_change_enabled = false;
		
		GameGlobals.kraftstofftank_leer = false;
		GameGlobals.kraftstofftank_reserve = false;
		
		GameGlobals.wassertank_leer = false;
		GameGlobals.wassertank_reserve = false;
		
		GameGlobals.fahrzeug_speed = 0.0f;
		
		GameGlobals.mission_time_gone = false;
		GameGlobals.mission_time_minutes = 0;
		GameGlobals.mission_time_seconds = 0;
		GameGlobals.mission_time_mseconds = 0.0f;
		
		GameGlobals.status_klappe_links = GameGlobals.STATUS_KLAPPE.CLOSED;
		GameGlobals.status_klappe_rechts = GameGlobals.STATUS_KLAPPE.CLOSED;
		GameGlobals.status_klappe_hinten = GameGlobals.STATUS_KLAPPE.CLOSED;
		
		GameGlobals.open_all_gates = false;
		GameGlobals.close_all_gates = false;
		
		GameGlobals.tanksicherungs_mission_active = false;
		GameGlobals.tanksicherungs_mission_done = false;
		
		GameGlobals.notlandung_mission_wanted = false;
		GameGlobals.notlandung_mission_active = false;
		GameGlobals.notlandung_mission_playable = false;
		GameGlobals.notlandung_mission_done = false;
		
		GameGlobals.crash_mission_wanted = false;
		GameGlobals.crash_mission_active = false;
		GameGlobals.crash_mission_done = false;
		
		GameGlobals.nadel_mission_active = false;
		GameGlobals.nadel_mission_nadel_aufgesetzt = false;
		GameGlobals.nadel_mission_done = false;
		GameGlobals.nadel_mission_timer = 0.0f;
		
		GameGlobals.nadel_aktiviert = false;
		
		// Clears the alarm flag for each of the eleven FLORIAN_ indices so no vehicle begins the
		// scene as alerted.
		alarmierte_fahrzeuge[FLORIAN_1] = false;
		alarmierte_fahrzeuge[FLORIAN_2] = false;
		alarmierte_fahrzeuge[FLORIAN_3] = false;
		alarmierte_fahrzeuge[FLORIAN_4] = false;
		alarmierte_fahrzeuge[FLORIAN_5] = false;
		alarmierte_fahrzeuge[FLORIAN_6] = false;
		alarmierte_fahrzeuge[FLORIAN_7] = false;
		alarmierte_fahrzeuge[FLORIAN_8] = false;
		alarmierte_fahrzeuge[FLORIAN_9] = false;
		alarmierte_fahrzeuge[FLORIAN_10] = false;
		alarmierte_fahrzeuge[FLORIAN_11] = false;
		
		// skip_tutorial jumps straight to a new day; otherwise the scene begins at the first
		// tutorial state.
		if(skip_tutorial == true)
		{
			GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.NEUEN_TAG_STARTEN;
		}
		else
		{
			GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TUTORIAL1_INIT;
		}
		
		// This reset runs after the state is chosen but before the branch that reads rang, so a
		// new game always enters the day with rang 0 and therefore gets a command vehicle.
		if(GameGlobals.neues_spiel == true)
		{
			GameGlobals.rang = 0;
			GameGlobals.score = 0;
			GameGlobals.spieltage = 0;
			GameGlobals.unfallfreieTage = 0;
			
			// Fuel is refilled for vehicles 1 to 6 and 9 to 11; water only for 3 to 6 and 9 to 11.
			GameGlobals.florian1_tankstand = GameGlobals.florian1_tankstand_max;
			GameGlobals.florian2_tankstand = GameGlobals.florian2_tankstand_max;
			
			GameGlobals.florian3_tankstand = GameGlobals.florian3_tankstand_max;
			GameGlobals.florian4_tankstand = GameGlobals.florian4_tankstand_max;
			GameGlobals.florian5_tankstand = GameGlobals.florian5_tankstand_max;
			GameGlobals.florian6_tankstand = GameGlobals.florian6_tankstand_max;
			
			GameGlobals.florian9_tankstand = GameGlobals.florian9_tankstand_max;
			GameGlobals.florian10_tankstand = GameGlobals.florian10_tankstand_max;
			GameGlobals.florian11_tankstand = GameGlobals.florian11_tankstand_max;
			
			// Water tanks exist only for the TLF and Panther vehicles, so Florian 1 and 2 have no
			// water level to refill.
			GameGlobals.florian3_wasserfuellstand = GameGlobals.florian3_wasserfuellstand_max;
			GameGlobals.florian4_wasserfuellstand = GameGlobals.florian4_wasserfuellstand_max;
			GameGlobals.florian5_wasserfuellstand = GameGlobals.florian5_wasserfuellstand_max;
			GameGlobals.florian6_wasserfuellstand = GameGlobals.florian6_wasserfuellstand_max;
			
			GameGlobals.florian9_wasserfuellstand = GameGlobals.florian9_wasserfuellstand_max;
			GameGlobals.florian10_wasserfuellstand = GameGlobals.florian10_wasserfuellstand_max;
			GameGlobals.florian11_wasserfuellstand = GameGlobals.florian11_wasserfuellstand_max;
		}
		
		// Exactly one of these two branches runs, since main_game_state was set to one of these
		// two values above.
		if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL1_INIT)
		{
			// The tutorial always starts at 9:00 with speed 20, 300 clouds and contrails on, and
			// no random weather.
			vissky_system.time_hour = 9;
			vissky_system.time_minutes = 0;
			vissky_system.time_speed = 20.0f;
			vissky_system.dynamic_weather_change = false;
			vissky_system.MAX_CLOUDS = 300;
			vissky_system.contrails_active = true;
			// ViskyAwake and ViskyStart are called after the fields are assigned, so the new
			// values are in place before them.
			vissky_system.ViskyAwake();
			vissky_system.ViskyStart();
			
			message_display.show_std_hud = false;
		}
		else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.NEUEN_TAG_STARTEN)
		{
			// Sleeping is allowed on a normal day but not active yet.
			GameGlobals.sleeping_allowed = true;
			GameGlobals.sleeping_active = false;
			
			message_display.show_std_hud = true;
			
			// The day starts at 6:01; the speed of 50 set here is replaced by the LengthOfDay
			// mapping just below.
			vissky_system.time_hour = 6;
			vissky_system.time_minutes = 1;
			vissky_system.time_speed = 50.0f;
			
			// LengthOfDay 1 gives 50, 0 gives 100, and any other value gives 25.
			if(Settings.Instance.LengthOfDay == 1)
			{
				vissky_system.time_speed = 50.0f;
			}
			else if(Settings.Instance.LengthOfDay == 0)
			{
				vissky_system.time_speed = 100.0f;
			}
			else
			{
				vissky_system.time_speed = 25.0f;
			}
			
			vissky_system.dynamic_weather_change = false;
			// Integer Random.Range excludes the upper bound, so cloud count is 300 to 2399; wind
			// components are floats in -50 to 50 inclusive on each axis.
			vissky_system.MAX_CLOUDS = Random.Range(300, 2400);
			vissky_system.wind_xspeed = Random.Range(-50.0f, 50.0f);
			vissky_system.wind_zspeed = Random.Range(-50.0f, 50.0f);
			// Contrails are shown only for skies with fewer than 800 clouds, e.g. 650 clouds turns
			// them on and 800 turns them off.
			if(vissky_system.MAX_CLOUDS < 800)
			{
				vissky_system.contrails_active = true;
			}
			else
			{
				vissky_system.contrails_active = false;
			}
			vissky_system.ViskyAwake();
			vissky_system.ViskyStart();
			
			// When the briefing is not skipped, the player is placed at a fixed spot facing 290
			// degrees around the vertical axis.
			if(skip_besprechung == false)
			{
				Player.transform.position = new Vector3(172.93f, 4.31f, 104.4f);
				Player.transform.localEulerAngles = new Vector3(0f, 290.0f, 0.0f);
			}
			
			// qq is reused as a counter for both the marker collection and the hole selection
			// below.
			int qq;
			
			// The player's vehicle depends on rank: rang 0 gets a command vehicle, 1 or 2 a TLF,
			// and any other value (including negatives) a Panther.
			if(GameGlobals.rang == 0)
			{
				// Random.Range(0, 2) returns 0 or 1, each selecting one of the two command
				// vehicles.
				int random_einsatzvehicle = Random.Range(0, 2);
				
				if(random_einsatzvehicle == 0)
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01;
				}
				else
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02;
				}
			}
			else if(GameGlobals.rang == 1 || GameGlobals.rang == 2)
			{
				// Random.Range(0, 4) returns 0 to 3, one value per TLF from F03 to F06.
				int random_tlf = Random.Range(0, 4);
				
				if(random_tlf == 0)
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03;
				}
				else if(random_tlf == 1)
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04;
				}
				else if(random_tlf == 2)
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05;
				}
				else
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06;
				}
			}
			else
			{
				// Random.Range(0, 3) returns 0 to 2, one value per Panther from F09 to F11.
				int random_panther = Random.Range(0, 3);
				
				if(random_panther == 0)
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09;
				}
				else if(random_panther == 1)
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10;
				}
				else
				{
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11;
				}
			}
			
			// Each fuel tank is raised to at least a tenth of its maximum, e.g. with a maximum of
			// 200 a level of 5 becomes 20, while 35 stays 35; vehicles 7 and 8 are not touched.
			if(GameGlobals.florian1_tankstand <= GameGlobals.florian1_tankstand_max / 10.0f)
			{
				GameGlobals.florian1_tankstand = GameGlobals.florian1_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian2_tankstand <= GameGlobals.florian2_tankstand_max / 10.0f)
			{
				GameGlobals.florian2_tankstand = GameGlobals.florian2_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian3_tankstand <= GameGlobals.florian3_tankstand_max / 10.0f)
			{
				GameGlobals.florian3_tankstand = GameGlobals.florian3_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian4_tankstand <= GameGlobals.florian4_tankstand_max / 10.0f)
			{
				GameGlobals.florian4_tankstand = GameGlobals.florian4_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian5_tankstand <= GameGlobals.florian5_tankstand_max / 10.0f)
			{
				GameGlobals.florian5_tankstand = GameGlobals.florian5_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian6_tankstand <= GameGlobals.florian6_tankstand_max / 10.0f)
			{
				GameGlobals.florian6_tankstand = GameGlobals.florian6_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian9_tankstand <= GameGlobals.florian9_tankstand_max / 10.0f)
			{
				GameGlobals.florian9_tankstand = GameGlobals.florian9_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian10_tankstand <= GameGlobals.florian10_tankstand_max / 10.0f)
			{
				GameGlobals.florian10_tankstand = GameGlobals.florian10_tankstand_max / 10.0f;
			}
			if(GameGlobals.florian11_tankstand <= GameGlobals.florian11_tankstand_max / 10.0f)
			{
				GameGlobals.florian11_tankstand = GameGlobals.florian11_tankstand_max / 10.0f;
			}
			
			// The active vehicle is set to Florian 1 whatever vehicle the player drew today.
			GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01;
			
			// Runs after the vehicle choice, the tank minimums and active_vehicle are in place.
			set_vehicle_status();
			
			zaunkontrolle_active = false;
			
			// Fence control runs only on days when the player has a command vehicle; otherwise
			// zaunkontrolle_active stays false from just above.
			if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 || 
				GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
			{
				zaunkontrolle_active = true;
				
				qq = 0;
				// Collects only the direct children named ausrufezeichen, in hierarchy order;
				// ausrufezeichen must have room for all of them.
				foreach (Transform child in zaunkontrolle.transform) 
				{
					if(child.name == "ausrufezeichen")
					{
						ausrufezeichen[qq] = child.gameObject;
						qq++;
					}
				}
				
				// x_anz is the number of markers found and bounds the random index below.
				int x_anz = qq;
				
				{
					// Random.Range(1, 8) gives 1 to 7 holes; both the remaining count and the
					// day's total start at that value.
					int random_holes_in_fence = Random.Range(1, 8);
					GameGlobals.holes_in_fence_left = random_holes_in_fence;
					GameGlobals.holes_in_fence_today = random_holes_in_fence;
					
					// Filling the used slots with -1 keeps stale ids from a previous day from
					// blocking a pick, since every drawn index is 0 or more.
					for(qq = 0; qq < GameGlobals.holes_in_fence_left; qq++)
					{
						loch_id[qq] = -1;
					}

					qq = 0;
					
					// Draws marker indices until enough distinct ones are found; this needs x_anz
					// to be at least the hole count, or no new index can ever be found. Example: 3
					// holes, 10 markers, draws 4, 4, 7, 1 give loch_id {4, 7, 1}, the second 4
					// being rejected.
					while(qq < random_holes_in_fence)
					{
						bool is_new_id = true;
						
						// temp is a marker index from 0 to x_anz - 1.
						int temp = Random.Range(0, x_anz);
						
						// Unfilled slots still hold -1, so scanning all slots only matches ids
						// already chosen.
						for(int qqq = 0; qqq < GameGlobals.holes_in_fence_left; qqq++)
						{
							if(loch_id[qqq] == temp)
							{
								is_new_id = false;
							}
						}
						
						// Only a new index activates its marker and advances qq, so each hole
						// shows a different marker.
						if(is_new_id == true)
						{
							ausrufezeichen[temp].active = true;
							
							loch_id[qq] = temp;
							qq++;
						}
						
					}
				}
			}
		}
		
		// The first alarm timer is a float from 15 to 300 inclusive.
		alarm_create_timer = Random.Range(15.0f, 300.0f);
	}


	/// <summary>
	/// Fills vehicle_enter_positions with two anchors (left, right) per vehicle, 18 in all, and
	/// vehicle_interaction_positions with one anchor for each command vehicle, three doors for each
	/// TLF and two for each Panther, 20 in all. For each vehicle the copy under Fahrzeuge_Spieler
	/// is used only if it is today's player vehicle; otherwise the AI_ prefixed copy under
	/// AI_Fahrzeuge is used.
	/// </summary>
	void get_vehicle_interact_positions()
	{
		// Both roots are looked up by name each call; each Find path below must exist, because
		// .gameObject is read straight from its result.
		GameObject player_pos = GameObject.Find("Fahrzeuge_Spieler");
		GameObject ai_pos = GameObject.Find("AI_Fahrzeuge");
		
		
		// FLORIAN 1 

		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			// Slots 0 and 1 hold Florian 1's doors and interaction slot 0 its kofferraum anchor.
			vehicle_enter_positions[0] = player_pos.transform.Find("Einsatzleitfahrzeug_Florian1/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[1] = player_pos.transform.Find("Einsatzleitfahrzeug_Florian1/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[0] = player_pos.transform.Find("Einsatzleitfahrzeug_Florian1/body_main/interact_position_kofferraum").gameObject;
		}
		else
		{
			// The AI copy uses the same slots, so index meaning never depends on which copy was
			// chosen.
			vehicle_enter_positions[0] = ai_pos.transform.Find("AI_Einsatzleitfahrzeug_Florian1/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[1] = ai_pos.transform.Find("AI_Einsatzleitfahrzeug_Florian1/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[0] = ai_pos.transform.Find("AI_Einsatzleitfahrzeug_Florian1/body_main/interact_position_kofferraum").gameObject;
		}

		// FLORIAN 2 
		
		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			// Florian 2 uses enter slots 2 and 3 and interaction slot 1.
			vehicle_enter_positions[2] = player_pos.transform.Find("Einsatzleitfahrzeug_Florian2/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[3] = player_pos.transform.Find("Einsatzleitfahrzeug_Florian2/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[1] = player_pos.transform.Find("Einsatzleitfahrzeug_Florian2/body_main/interact_position_kofferraum").gameObject;
		}
		else
		{
			vehicle_enter_positions[2] = ai_pos.transform.Find("AI_Einsatzleitfahrzeug_Florian2/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[3] = ai_pos.transform.Find("AI_Einsatzleitfahrzeug_Florian2/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[1] = ai_pos.transform.Find("AI_Einsatzleitfahrzeug_Florian2/body_main/interact_position_kofferraum").gameObject;
		}
			
		// FLORIAN 3 

		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			// Each TLF takes two enter slots and three interaction slots (links, rechts, hinten);
			// Florian 3 uses enter 4 and 5 and interaction 2 to 4.
			vehicle_enter_positions[4] = player_pos.transform.Find("TLF_Florian3/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[5] = player_pos.transform.Find("TLF_Florian3/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[2] = player_pos.transform.Find("TLF_Florian3/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[3] = player_pos.transform.Find("TLF_Florian3/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[4] = player_pos.transform.Find("TLF_Florian3/body_main/interact_position_klappe_hinten").gameObject;
		}
		else
		{
			vehicle_enter_positions[4] = ai_pos.transform.Find("AI_TLF_Florian3/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[5] = ai_pos.transform.Find("AI_TLF_Florian3/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[2] = ai_pos.transform.Find("AI_TLF_Florian3/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[3] = ai_pos.transform.Find("AI_TLF_Florian3/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[4] = ai_pos.transform.Find("AI_TLF_Florian3/body_main/interact_position_klappe_hinten").gameObject;
		}

		// FLORIAN 4 

		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			vehicle_enter_positions[6] = player_pos.transform.Find("TLF_Florian4/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[7] = player_pos.transform.Find("TLF_Florian4/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[5] = player_pos.transform.Find("TLF_Florian4/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[6] = player_pos.transform.Find("TLF_Florian4/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[7] = player_pos.transform.Find("TLF_Florian4/body_main/interact_position_klappe_hinten").gameObject;
		}
		else
		{
			vehicle_enter_positions[6] = ai_pos.transform.Find("AI_TLF_Florian4/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[7] = ai_pos.transform.Find("AI_TLF_Florian4/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[5] = ai_pos.transform.Find("AI_TLF_Florian4/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[6] = ai_pos.transform.Find("AI_TLF_Florian4/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[7] = ai_pos.transform.Find("AI_TLF_Florian4/body_main/interact_position_klappe_hinten").gameObject;
		}

		// FLORIAN 5 

		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			vehicle_enter_positions[8] = player_pos.transform.Find("TLF_Florian5/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[9] = player_pos.transform.Find("TLF_Florian5/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[8] = player_pos.transform.Find("TLF_Florian5/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[9] = player_pos.transform.Find("TLF_Florian5/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[10] = player_pos.transform.Find("TLF_Florian5/body_main/interact_position_klappe_hinten").gameObject;
		}
		else
		{
			vehicle_enter_positions[8] = ai_pos.transform.Find("AI_TLF_Florian5/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[9] = ai_pos.transform.Find("AI_TLF_Florian5/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[8] = ai_pos.transform.Find("AI_TLF_Florian5/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[9] = ai_pos.transform.Find("AI_TLF_Florian5/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[10] = ai_pos.transform.Find("AI_TLF_Florian5/body_main/interact_position_klappe_hinten").gameObject;
		}

		// FLORIAN 6 

		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			vehicle_enter_positions[10] = player_pos.transform.Find("TLF_Florian6/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[11] = player_pos.transform.Find("TLF_Florian6/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[11] = player_pos.transform.Find("TLF_Florian6/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[12] = player_pos.transform.Find("TLF_Florian6/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[13] = player_pos.transform.Find("TLF_Florian6/body_main/interact_position_klappe_hinten").gameObject;
		}
		else
		{
			vehicle_enter_positions[10] = ai_pos.transform.Find("AI_TLF_Florian6/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[11] = ai_pos.transform.Find("AI_TLF_Florian6/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[11] = ai_pos.transform.Find("AI_TLF_Florian6/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[12] = ai_pos.transform.Find("AI_TLF_Florian6/body_main/interact_position_klappe_rechts").gameObject;
			vehicle_interaction_positions[13] = ai_pos.transform.Find("AI_TLF_Florian6/body_main/interact_position_klappe_hinten").gameObject;
		}		
		
		// FLORIAN 9 

		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			// Panthers have no hinten anchor; Florian 9 uses enter 12 and 13 and interaction 14
			// and 15.
			vehicle_enter_positions[12] = player_pos.transform.Find("Panther_Florian9/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[13] = player_pos.transform.Find("Panther_Florian9/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[14] = player_pos.transform.Find("Panther_Florian9/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[15] = player_pos.transform.Find("Panther_Florian9/body_main/interact_position_klappe_rechts").gameObject;
		}
		else
		{
			vehicle_enter_positions[12] = ai_pos.transform.Find("AI_Panther_Florian9/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[13] = ai_pos.transform.Find("AI_Panther_Florian9/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[14] = ai_pos.transform.Find("AI_Panther_Florian9/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[15] = ai_pos.transform.Find("AI_Panther_Florian9/body_main/interact_position_klappe_rechts").gameObject;
		}

		// FLORIAN 10 
		
		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			vehicle_enter_positions[14] = player_pos.transform.Find("Panther_Florian10/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[15] = player_pos.transform.Find("Panther_Florian10/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[16] = player_pos.transform.Find("Panther_Florian10/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[17] = player_pos.transform.Find("Panther_Florian10/body_main/interact_position_klappe_rechts").gameObject;
		}
		else
		{
			vehicle_enter_positions[14] = ai_pos.transform.Find("AI_Panther_Florian10/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[15] = ai_pos.transform.Find("AI_Panther_Florian10/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[16] = ai_pos.transform.Find("AI_Panther_Florian10/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[17] = ai_pos.transform.Find("AI_Panther_Florian10/body_main/interact_position_klappe_rechts").gameObject;
		}
		
		// FLORIAN 11 
		
		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11)
		{
			// Florian 11 fills the last slots: enter 16 and 17 and interaction 18 and 19, so both
			// arrays need at least 18 and 20 entries.
			vehicle_enter_positions[16] = player_pos.transform.Find("Panther_Florian11/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[17] = player_pos.transform.Find("Panther_Florian11/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[18] = player_pos.transform.Find("Panther_Florian11/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[19] = player_pos.transform.Find("Panther_Florian11/body_main/interact_position_klappe_rechts").gameObject;
		}
		else
		{
			// When Florian 11 is not the player's vehicle today, its AI copy fills the same final
			// slots.
			vehicle_enter_positions[16] = ai_pos.transform.Find("AI_Panther_Florian11/body_main/enter_position_left").gameObject;
			vehicle_enter_positions[17] = ai_pos.transform.Find("AI_Panther_Florian11/body_main/enter_position_right").gameObject;
			vehicle_interaction_positions[18] = ai_pos.transform.Find("AI_Panther_Florian11/body_main/interact_position_klappe_links").gameObject;
			vehicle_interaction_positions[19] = ai_pos.transform.Find("AI_Panther_Florian11/body_main/interact_position_klappe_rechts").gameObject;
		}	
	}
}
