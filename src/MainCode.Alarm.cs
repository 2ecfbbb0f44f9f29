/*
 * Rolls a random mission when a countdown runs out and, once that mission is ready, raises the
 * alarm and sends AI vehicles toward it. The work runs in two phases joined by
 * GameGlobals.event_erzeugt. The first phase runs only while that flag is false: it picks the
 * mission kind from the player's vehicle of the day, chooses a preset and a location, and sets the
 * flag. The second phase runs on each call while the flag is true, and returns early for kinds
 * whose mission is not yet active, so the alarm can be raised on a later call. When it goes ahead
 * it creates fires and mission text, picks which of the eleven FLORIAN vehicles get route names,
 * starts their VehiclePlayer playback, switches the music and places the radius marker, sharing
 * state through GameGlobals and MainCode fields such as fire_preset, parent, einsatzort and
 * alarmierte_fahrzeuge.
 */
using UnityEngine;
using System.Xml.XPath;
using System.Xml.Serialization;

public partial class MainCode : MonoBehaviour {
	
	/// <summary>
	/// Takes no arguments and returns nothing; all input and output goes through GameGlobals and
	/// the partial class's fields. The countdown is cut by Time.deltaTime, so each call advances
	/// mission generation by one frame's time. A pending mission (event_erzeugt already true) is
	/// retried on every call until its kind-specific active flag lets the second phase finish.
	/// </summary>
	private void create_alarm()
	{
		// Holds a real distance in the tank branch, but in the crash branch it is reused as a 0/1
		// flag that picks one of two runways.
		float distance;
		
		// No new alarm is built while gates are being closed or while an alarm is already running;
		// the countdown does not move during that time either.
		if(GameGlobals.close_all_gates) return;
		if(GameGlobals.alarm) return;
		
		int mission_children;
		int temp;
		// Stays 0 unless a switch below assigns it. Each assigned value is an index into
		// fire_system.fire_preset_list.
		int mission_to_play = 0;
		int mission_position = 0;
		Vector3 mission_position_simple;
		Bounds mission_render_bound;
		// A mission that was rolled on an earlier call but is still waiting to become active keeps
		// event_erzeugt true. In that case no new roll is made and control goes straight to the
		// second phase.
		if(!GameGlobals.event_erzeugt)
		{
			alarm_create_timer = alarm_create_timer - Time.deltaTime;
			
			if(GameGlobals.main_game_state==GameGlobals.MAIN_GAME_STATE.SLEEPING)
			{
				// Together with the line above, the countdown falls by 2.2 × deltaTime per frame
				// while sleeping. With deltaTime 0.02 that is 0.044 per frame instead of 0.02.
				alarm_create_timer = alarm_create_timer - (Time.deltaTime*1.2f); // waehrend schlafen geht die uhr schneller
			}
				
			if(alarm_create_timer <= 0)
			{
				// Float Random.Range gives a new wait of 20 to 240 seconds. It is set before the
				// mission kind is known, so a roll that returns early below still waits a full new
				// interval.
				alarm_create_timer = Random.Range(20f, 240f);
				
				// All eleven alerted flags are cleared on each new roll, so a later small mission
				// never inherits vehicles from the previous alarm. The second phase sets them
				// again as needed.
				alarmierte_fahrzeuge [FLORIAN_1] = false;
				alarmierte_fahrzeuge [FLORIAN_2] = false;
				alarmierte_fahrzeuge [FLORIAN_3] = false;
				alarmierte_fahrzeuge [FLORIAN_4] = false;
				alarmierte_fahrzeuge [FLORIAN_5] = false;
				alarmierte_fahrzeuge [FLORIAN_6] = false;
				alarmierte_fahrzeuge [FLORIAN_7] = false;
				alarmierte_fahrzeuge [FLORIAN_8] = false;
				alarmierte_fahrzeuge [FLORIAN_9] = false;
				alarmierte_fahrzeuge [FLORIAN_10] = false;
				alarmierte_fahrzeuge [FLORIAN_11] = false;
				
				// Cleared on each roll and set to true again only by the NOTLANDUNG, CRASH and
				// FEUER_FLUGZEUG_LANDUNG kinds below.
				GameGlobals.ai_wasserwerfer_wanted = false;
				
				// The first of three vehicle groups: EINSATZLEITUNG players only ever get
				// FEUER_KLEIN missions from presets 0 to 3.
				if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 || GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
				{
					// Integer Random.Range excludes its upper bound, so 0..3 each come up with 25%
					// chance; the default case is only ever reached with 3.
					switch(Random.Range(0,4))
					{
				    case 0: mission_to_play = 0; break; // 0: FEUER_KLEIN: frachtterminal
					case 1: mission_to_play = 1; break; // 1: FEUER_KLEIN: airport terminal 1
					case 2: mission_to_play = 2; break; // 2: FEUER_KLEIN: airport terminal 2
					default: mission_to_play = 3; break;// 3: FEUER_KLEIN: hinter flughafen terminal 2
					}
					GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_KLEIN;

					GameGlobals.feuer_mission_active = true;
					// Integer range 0..99; values 85 to 99 are 15 of 100, so 15% of these missions
					// are false alarms.
					if(Random.Range(0,100)>=85) GameGlobals.fehlalarm = true;
					else GameGlobals.fehlalarm = false;
					GameGlobals.event_erzeugt = true;
					// Exactly one of the two running-mission flags is set, depending on the
					// false-alarm roll. The points on the next two lines follow the same choice.
					if(GameGlobals.fehlalarm==false) this.laufender_kleiner_einsatz = true;
					else this.laufender_fehlalarm = true;
					this.current_mission_points = GameGlobals.punkte_elf_kleinbrand;
					if(GameGlobals.fehlalarm) this.current_mission_points = GameGlobals.punkte_fehlalarm;
			
					// Each FireInfo preset has a fire_position array and an einsatzort array that
					// are read with the same random index, so einsatzort needs at least as many
					// entries as fire_position. The chosen transform becomes the parent for the
					// fire that the second phase creates.
					fire_preset = fire_system.fire_preset_list [mission_to_play];
					fire_info_script = fire_preset.GetComponent<FireInfo>();
					mission_children = fire_info_script.fire_position.Length;
					mission_position = Random.Range(0,mission_children);
					einsatzort = fire_info_script.einsatzort[mission_position];
					parent = fire_info_script.fire_position [mission_position];
					// Only x and z are stored; later code uses them for the radius marker and for
					// the nearest support point search.
					GameGlobals.alarm_xpos = parent.position.x;
					GameGlobals.alarm_zpos = parent.position.z;
					
					// Both cleared, so an EINSATZLEITUNG mission never alerts other AI vehicles in
					// the dispatch step.
					GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
					GameGlobals.alarm_grosseinsatz = false;
				}
				else if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 || GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 || GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 || GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) 
				{  
					// The second group (TLF_F03 to F06): either a preset fire or, about 15% of the
					// time, a FAHRWERKUEBERHITZUNG mission.
					GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
					GameGlobals.alarm_grosseinsatz = false;
					// Same 15% false-alarm chance as the first group.
					if(Random.Range(0,100)>=85) GameGlobals.fehlalarm = true;
					else GameGlobals.fehlalarm = false;
					
					GameGlobals.event_erzeugt = true;
					
					// Values 0..14 (15%) lead to the FAHRWERKUEBERHITZUNG branch and 15..99 to a
					// preset fire.
					temp = Random.Range(0,100);
					// 15 is exactly the threshold, so while rang is below 2 the preset fire branch
					// is always taken and FAHRWERKUEBERHITZUNG never comes up.
					if(GameGlobals.rang<2) temp = 15; // die ersten 2 tlf mission als ohren.decken einsaetze machen
					
					if(temp>=15)
					{
						// 22 equally likely cases 0..21; case 21 is the default and gives preset
						// 28. Preset indices 5, 6, 8, 19, 20, 23 and 24 are never picked in this
						// group.
						switch(Random.Range(0,22))
						{
						case 0: mission_to_play = 0; break; // 0: FEUER_KLEIN: 	vorwerk 1 
						case 1: mission_to_play = 1; break; // 1: FEUER_KLEIN: 	vorwerk 2
						case 2: mission_to_play = 2; break; // 2: FEUER_KLEIN: 	kleines alt & neues frachtterm
						case 3: mission_to_play = 3; break; // 3: FEUER_TLF:  	garage
						case 4: mission_to_play = 4; break; // 4: FEUER_BAUM: 	baum
						case 5: mission_to_play = 7; break; // 7: FEUER_GANGWAY: 	gangway
						case 6: mission_to_play = 9; break; 
						case 7: mission_to_play = 10; break; 
						case 8: mission_to_play = 11; break;
						case 9: mission_to_play = 12; break; 
						case 10: mission_to_play = 13; break; 
						case 11: mission_to_play = 14;break; // 14: FEUER_FAHRWERK_PassagierF
						case 12: mission_to_play = 15; break;
						case 13: mission_to_play = 16;break; // 16: FEUER_FAHRWERK_LinienF
						case 14: mission_to_play = 17;break; // 17: FEUER_HELICOPTER
						case 15: mission_to_play = 18;break; // 18: FEUER_HELICOPTER
						case 16: mission_to_play = 21;break; // 21: FEUER_SPORTMASCHINE
						case 17: mission_to_play = 22;break;
						case 18: mission_to_play = 25;break;
						case 19: mission_to_play = 26;break;
						case 20: mission_to_play = 27;break;
						default: mission_to_play = 28;break;
						}
					
					// Set to FEUER_KLEIN first so that presets 0 to 3, which match no test in the
					// chain below, keep that kind.
					GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_KLEIN;
					if(mission_to_play==4)		GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_BAUM;
					else if(mission_to_play==7)	GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_GANGWAY;
					else if(mission_to_play==9 || mission_to_play==10) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FAHRWERK_FRACHTMASCHINE;
					else if(mission_to_play==11 || mission_to_play==12 || mission_to_play==13 || mission_to_play==14) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FAHRWERK_PASSAGIERMASCHINE;
					else if(mission_to_play==15 || mission_to_play==16) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FAHRWERK_LINIENMASCHINE;
					else if(mission_to_play==17 || mission_to_play==18) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_HELICOPTER;
					else if(mission_to_play==21 || mission_to_play==22) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_SPORTMASCHINE;
					else if(mission_to_play==25 || mission_to_play==26 || mission_to_play==27 || mission_to_play==28) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FRACHTCONTAINER;
					// The kind decides whether this counts as a small or large mission and which
					// points it is worth. Only presets 0 to 3 end up small.
					if(GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_KLEIN) 
					{ 
						laufender_kleiner_einsatz = true; 
						this.current_mission_points = GameGlobals.punkte_tlf_kleinbrad;
					}
					else 
					{ 
						laufender_grosser_einsatz = true;
						this.current_mission_points = GameGlobals.punkte_tlf_grossbrand;
					}
					// A false alarm overrides both running flags and the points set just above,
					// whatever kind was rolled.
					if(GameGlobals.fehlalarm) { 
						this.laufender_fehlalarm = true; 
						this.laufender_kleiner_einsatz = false;
						this.laufender_grosser_einsatz = false;
						this.current_mission_points = GameGlobals.punkte_fehlalarm;
					}
					{
					// The preset pick below works the same way as in the first group, but uses the
					// wider TLF preset range.
					GameGlobals.feuer_mission_active = true;
					
					fire_preset = fire_system.fire_preset_list [mission_to_play];
					fire_info_script = fire_preset.GetComponent<FireInfo>();
					mission_children = fire_info_script.fire_position.Length;
					mission_position = Random.Range(0,mission_children);
					einsatzort = fire_info_script.einsatzort[mission_position];
					parent = fire_info_script.fire_position [mission_position];
					GameGlobals.alarm_xpos = parent.position.x;
					GameGlobals.alarm_zpos = parent.position.z;
					
					// Only non-FEUER_KLEIN kinds ask for support vehicles; the dispatch step still
					// needs a support point within 250 units before any are sent.
					if(GameGlobals.einsatzart == GameGlobals.EINSATZART.FEUER_KLEIN) GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
					else GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					}
					}
					else
					{
						// No preset or location is chosen here. The second phase waits until
						// GameGlobals.fahrwerk_mission_active is true and then takes the runway
						// from fahrwerk_mission_rollfeld.
						GameGlobals.einsatzart = GameGlobals.EINSATZART.FAHRWERKUEBERHITZUNG;
						GameGlobals.fahrwerk_mission_wanted = true;
						GameGlobals.fahrwerk_mission_done = false;
						GameGlobals.fahrwerk_mission_playable = false;
						GameGlobals.alarm_grosseinsatz = true;
						GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
						// A false alarm only swaps the points in this branch; the running flag set
						// below is laufender_grosser_einsatz either way.
						this.current_mission_points = GameGlobals.punkte_tlf_luefter;
						if(GameGlobals.fehlalarm) this.current_mission_points = GameGlobals.punkte_fehlalarm;
						this.laufender_grosser_einsatz = true;
					}
				}
				else
				{ 
					// The third group covers every other player vehicle. It offers six mission
					// families, and each one clears or sets the flags for its own later phase.
					GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
					GameGlobals.alarm_grosseinsatz = false;
					// Values 80..99 make a 20% false-alarm chance, higher than the 15% of the
					// other groups. Several families below force fehlalarm back to false.
					if(Random.Range(0,100)>=80) GameGlobals.fehlalarm = true;
					else GameGlobals.fehlalarm = false;
					
					// Mapping of the 0..99 roll: 44..99 (56%) preset fire, 40..43 (4%)
					// KABINENBRAND, 30..39 (10%) BETANKUNGSSICHERUNG, 20..29 (10%) NOTLANDUNG,
					// 10..19 (10%) CRASH, 0..9 (10%) FEUER_FLUGZEUG_LANDUNG.
					temp = Random.Range(0,100);
					if(temp>=44)
					{
						// 21 equally likely cases 0..20; case 20 is the default and gives preset
						// 28. Presets 0 to 3 are not offered here, so FEUER_KLEIN never comes up
						// in this group.
						switch(Random.Range(0,21))
						{
						case 0: mission_to_play = 4; break; // 4: FEUER_BAUM: baum
						case 1: mission_to_play = 5; break; // 5: FEUER_BAUM: baum
						case 2: mission_to_play = 6; break; // 6: FEUER_GEBAEUDE: pier 10 wartungsbüro
						case 3: mission_to_play = 7; break; // 7: FEUER_GANGWAY: 	gangway
						case 4: mission_to_play = 8; break; // 8: FEUER_GANGWAY: 	gangway diagonale
						case 5: mission_to_play = 9; break;
						case 6: mission_to_play = 10; break;
						case 7: mission_to_play = 11; break; 
						case 8: mission_to_play = 12; break; 
						case 9: mission_to_play = 13; break; 
						case 10: mission_to_play = 14;break; 
						case 11: mission_to_play = 15;break; // 15: FEUER_FAHRWERK_LinienF
						case 12: mission_to_play = 16;break; // 16: FEUER_FAHRWERK_LinienF
						case 13: mission_to_play = 17;break; // 17: FEUER_HELICOPTER
						case 14: mission_to_play = 18;break; // 18: FEUER_HELICOPTER
						case 15: mission_to_play = 21;break; // 21: FEUER_SPORTMASCHINE
						case 16: mission_to_play = 22;break;
						case 17: mission_to_play = 25;break;
						case 18: mission_to_play = 26;break;
						case 19: mission_to_play = 27;break;
						default: mission_to_play = 28;break;
						}
					
					
					// Every preset index the switch can produce matches exactly one test in this
					// chain, so einsatzart is always assigned even though it is not reset first.
					// For example, a roll of 6 gives preset 10 and FEUER_FAHRWERK_FRACHTMASCHINE.
					if(mission_to_play==4 || mission_to_play==5) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_BAUM;
					else if(mission_to_play==6) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_GEBAEUDE;
					else if(mission_to_play==7 || mission_to_play==8) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_GANGWAY;
					else if(mission_to_play==9 || mission_to_play==10) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FAHRWERK_FRACHTMASCHINE;
					else if(mission_to_play==11 || mission_to_play==12 || mission_to_play==13 || mission_to_play==14) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FAHRWERK_PASSAGIERMASCHINE;
					else if(mission_to_play==15 || mission_to_play==16) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FAHRWERK_LINIENMASCHINE;
					else if(mission_to_play==17 || mission_to_play==18) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_HELICOPTER;
					else if(mission_to_play==21 || mission_to_play==22) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_SPORTMASCHINE;
					else if(mission_to_play==25 || mission_to_play==26 || mission_to_play==27 || mission_to_play==28) GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FRACHTCONTAINER;
					
					// A false alarm clears both running flags; otherwise every kind here counts as
					// a small mission with the same points, large aircraft fires included.
					if(GameGlobals.fehlalarm) { 
						this.laufender_fehlalarm = true; 
						this.laufender_kleiner_einsatz = false;
						this.laufender_grosser_einsatz = false;
						this.current_mission_points = GameGlobals.punkte_fehlalarm;
					}
					else 
					{
						this.laufender_kleiner_einsatz = true;
						this.current_mission_points = GameGlobals.punkte_panther_kleinbrand;
					}
					
					// Same preset and location pick as the other groups; the fire itself is
					// created by the second phase once this call reaches it.
					GameGlobals.feuer_mission_active = true;
					fire_preset = fire_system.fire_preset_list [mission_to_play];
					fire_info_script = fire_preset.GetComponent<FireInfo>();
					mission_children = fire_info_script.fire_position.Length;
					mission_position = Random.Range(0,mission_children);
					einsatzort = fire_info_script.einsatzort[mission_position];
					parent = fire_info_script.fire_position [mission_position];
					GameGlobals.alarm_xpos = parent.position.x;
					GameGlobals.alarm_zpos = parent.position.z;
					
					
					// Always requests support vehicles in this group, false alarms included; the
					// 250-unit support point check in the dispatch step still decides whether any
					// are sent.
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					// Set last in this branch, which is harmless because the second phase only
					// runs after the whole roll has finished.
					GameGlobals.event_erzeugt = true;
					}
					else if (temp>=40)
					{
						// The KABINENBRAND family builds everything immediately: marker, fire and
						// text. The second phase has no branch for this kind, so it goes straight
						// on to raising the alarm in the same call.
						nadel_markierung = (GameObject) Instantiate(nadel_markierung_757);
						nadel_markierung.active=true;
						fire_preset = fire_system.fire_preset_list [29];
						fire_info_script = fire_preset.GetComponent<FireInfo>();
						// Only positions 0..6 of preset 29 are ever used, whatever the length of
						// its fire_position array.
						parent = fire_info_script.fire_position [Random.Range(0,7)];
						CreateMissionText.CreateNewMissionTextNadel(0);
						// The marker is parented to the chosen position and zeroed locally, so it
						// sits exactly at that transform with the same orientation.
						nadel_markierung.transform.parent = parent;
						nadel_markierung.transform.localPosition = new Vector3(0,0,0);
						nadel_markierung.transform.localEulerAngles = new Vector3(0,0,0);

						// Read after the marker has been placed, so the bounds centre is the
						// marker's world position at its new location. The centre is copied into a
						// fresh Vector3 one component at a time.
						mission_render_bound = nadel_markierung.renderer.bounds;
						mission_position_simple = new Vector3(mission_render_bound.center.x,mission_render_bound.center.y,mission_render_bound.center.z);
						GameGlobals.nadel_mission_position = mission_position_simple;
						GameGlobals.nadel_mission_active = true;
						// The fire is created here and not in the second phase, because the second
						// phase's fire branch does not include KABINENBRAND.
						fire_system.FireSystemCreateFire (fire_preset, parent);
						
						// alarm_state 1 and the cleared danger values match what the fire branches
						// of the second phase set for their missions.
						GameGlobals.alarm_state = 1;
						GameGlobals.danger_energybar_energy = 0;
						GameGlobals.danger_player_was_in_fire = false;
						GameGlobals.danger_vehicle_was_in_fire = false;
						GameGlobals.danger_abort_mission = false;
						message_display.show_mission_text = true;
						message_display.draw_message_mission_accepted = true;
						GameGlobals.event_erzeugt = true;
						GameGlobals.einsatzart = GameGlobals.EINSATZART.KABINENBRAND;
						current_mission_points = GameGlobals.punkte_panther_kabinenbrand;
						// Starts a 10-second timer, read elsewhere, for this marker mission.
						GameGlobals.nadel_mission_timer = 10f;
						
					}
					else if(temp>=30)
					{
						// A tanker already in use blocks this family. The call returns with
						// event_erzeugt still false, so no alarm is raised until the countdown
						// expires again.
						if(tankwagen!=null) return;
						// Picks one of the three tanker objects with equal chance; the choice
						// stays in the tankwagen field, which also drives the check above.
						switch(Random.Range(0,3))
						{
						 case 0: tankwagen = tankwagen_01; break;
						 case 1: tankwagen = tankwagen_02; break;
						 default: tankwagen = tankwagen_03; break;
						}
						mission_children = tank_mission_system.tankmission_presets.Length;
						this.current_mission_points = GameGlobals.punkte_panther_betankung;
						
						// Draws presets at random until one lies at least 500 units from the
						// current viewport position; the same preset can be drawn many times
						// before one qualifies.
						bool do_the_loop = false;
						while(!do_the_loop)
						{
							mission_position = Random.Range(0,mission_children);
							parent = tank_mission_system.tankmission_presets[mission_position];
							mission_position_simple = new Vector3(GameGlobals.viewport_xpos, GameGlobals.viewport_ypos, GameGlobals.viewport_zpos);
							distance = Vector3.Distance(mission_position_simple,parent.transform.position);
							if(distance>=500) do_the_loop = true;
						}
						
						// The tanker is placed at a fixed local offset inside the chosen preset
						// and then turned on with all its children.
						tankwagen.transform.parent = parent.transform;
						tankwagen.transform.localPosition = new Vector3(10.79724f, 0,-0.3483248f);
						tankwagen.transform.localEulerAngles = new Vector3(0,0,0);
						tankwagen.SetActiveRecursively(true);
						
						// Taken after reparenting so the alarm position is the tanker's world
						// position rather than the preset's.
						GameGlobals.alarm_xpos = tankwagen.transform.position.x;
						GameGlobals.alarm_zpos = tankwagen.transform.position.z;
						// From here parent refers to the tanker. Together with the fire_preset
						// chosen below it is left in the fields, because this method creates no
						// fire for BETANKUNGSSICHERUNG.
						parent = tankwagen.transform;
						
						// A PASSAGIERTERMINAL location selects preset 23; every other location
						// selects preset 24.
						if(tank_mission_system.einsatzort[mission_position] == TankMissionPresets.EINSATZORT.PASSAGIERTERMINAL) fire_preset = fire_system.fire_preset_list [23];
						else fire_preset = fire_system.fire_preset_list [24];
						GameGlobals.einsatzart = GameGlobals.EINSATZART.BETANKUNGSSICHERUNG;
						// The tanksicherungs flags and timer start from a clean state, since their
						// earlier values may come from a finished mission.
						GameGlobals.tanksicherungs_mission_active = true;
						GameGlobals.tanksicherungs_mission_done = false;
						GameGlobals.tanksicherungs_mission_chosen = false;
						GameGlobals.tanksicherungs_mission_burning = false;
						GameGlobals.tanksicherungs_mission_timer = 0f;
						GameGlobals.alarm_grosseinsatz = false;
						GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
						GameGlobals.danger_energybar_energy = 0;
						GameGlobals.danger_player_was_in_fire = false;
						GameGlobals.danger_vehicle_was_in_fire = false;
						GameGlobals.danger_abort_mission = false;
						// Forced off, so this family never plays as a false alarm even if the roll
						// above chose one.
						GameGlobals.fehlalarm = false;
						CreateMissionText.CreateNewMissionTextBetankung(tank_mission_system.einsatzort[mission_position]);
						message_display.show_mission_text = true;
						message_display.draw_message_mission_accepted = true;
						GameGlobals.event_erzeugt = true;
						// The mission text and accepted message are shown now; the second phase
						// has no branch for this kind and goes straight to the alarm.
						this.laufender_kleiner_einsatz = true;
					}
					else if(temp>=20)
					{
						// Only the wanted flag is set. The second phase returns until
						// notlandung_mission_active turns true, and on each of those calls
						// event_erzeugt stays true.
						GameGlobals.einsatzart = GameGlobals.EINSATZART.NOTLANDUNG;
						GameGlobals.notlandung_mission_wanted = true;
						GameGlobals.notlandung_mission_done = false;
						GameGlobals.notlandung_mission_playable = false;
						GameGlobals.notlandung_mission_active = false;
						GameGlobals.notlandung_mission_timer = 0f;
						GameGlobals.notlandung_feuer_active = false;
						GameGlobals.alarm_grosseinsatz = true;
						GameGlobals.event_erzeugt = true;
						GameGlobals.fehlalarm = false; 
						this.current_mission_points = GameGlobals.punkte_panther_notlandung;
						this.laufender_grosser_einsatz = true;
						// This family, CRASH and FEUER_FLUGZEUG_LANDUNG are the only ones that set
						// this flag after it was cleared at the start of the roll.
						GameGlobals.ai_wasserwerfer_wanted = true;
					}
					else if(temp>=10)
					{
						// Same waiting pattern as NOTLANDUNG: the second phase holds until
						// crash_mission_active is true.
						GameGlobals.einsatzart = GameGlobals.EINSATZART.CRASH;
						GameGlobals.crash_mission_wanted = true;
						GameGlobals.crash_mission_active = false;
						GameGlobals.crash_mission_done = false;
						GameGlobals.alarm_grosseinsatz = true;
						GameGlobals.event_erzeugt = true;
						GameGlobals.fehlalarm = false; 
						this.current_mission_points = GameGlobals.punkte_panther_flugzeugcrash;
						this.laufender_grosser_einsatz = true;
						GameGlobals.ai_wasserwerfer_wanted = true;
					}
					else
					{
						// Waits on burning_mission_active. Unlike NOTLANDUNG and CRASH, the
						// false-alarm roll is kept here and is read again when the fire is
						// created.
						GameGlobals.einsatzart = GameGlobals.EINSATZART.FEUER_FLUGZEUG_LANDUNG;
						GameGlobals.burning_mission_wanted = true;
						GameGlobals.burning_mission_done = false;
						GameGlobals.burning_mission_playable = false;
						GameGlobals.burning_mission_active = false;
						GameGlobals.alarm_grosseinsatz = true;
						GameGlobals.event_erzeugt = true;
						this.laufender_grosser_einsatz = true;
						this.current_mission_points = GameGlobals.punkte_panther_flugzeugbrand;
						// A false alarm only changes the points here; the second phase then skips
						// the fire but still shows the text.
						if(GameGlobals.fehlalarm) this.current_mission_points = GameGlobals.punkte_fehlalarm;
						GameGlobals.ai_wasserwerfer_wanted = true;
					}
				} 
			}
		}
		
		// Reached both right after a roll and on later calls while a mission is pending. Without a
		// pending event there is nothing to dispatch.
		if(!GameGlobals.event_erzeugt) return;
		
		int dynamic_fire_prefab;
		
		// Second phase, chosen by kind. Kinds without a branch here (KABINENBRAND,
		// BETANKUNGSSICHERUNG) fall straight through to raising the alarm.
		if(GameGlobals.einsatzart==GameGlobals.EINSATZART.FAHRWERKUEBERHITZUNG)
		{
			// Returning here keeps event_erzeugt true, so this check runs again on each call until
			// the mission becomes active.
			if(!GameGlobals.fahrwerk_mission_active) return;
			
			CreateMissionText.CreateNewMissionTextFahrwerk();
			message_display.show_mission_text = true;
			message_display.draw_message_mission_accepted = true;
			// Each runway value maps to fixed alarm coordinates and to the same unfallort; any
			// value not tested, including ROLLFELD_14L itself, ends in the last else.
			if(GameGlobals.fahrwerk_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_24)
			{
				GameGlobals.alarm_xpos = -576.6925f;
				GameGlobals.alarm_zpos = -1040.357f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_24;
			}
			else if(GameGlobals.fahrwerk_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_06)
			{
				GameGlobals.alarm_xpos = -6.238177f;
				GameGlobals.alarm_zpos = 904.046f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_06;
			}
			else if(GameGlobals.fahrwerk_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_32R)
			{
				GameGlobals.alarm_xpos = -1933.564f;
				GameGlobals.alarm_zpos = -612.2332f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_32R;
			}
			else if(GameGlobals.fahrwerk_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_32L)
			{
				GameGlobals.alarm_xpos = -667.2237f;
				GameGlobals.alarm_zpos = 548.5189f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_32L;
			}
			else if(GameGlobals.fahrwerk_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_14R)
			{
				GameGlobals.alarm_xpos = 847.4698f;
				GameGlobals.alarm_zpos = 564.997f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_14R;
			}
			else
			{
				GameGlobals.alarm_xpos = 1264.564f;
				GameGlobals.alarm_zpos = -585.9617f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_14L;
			}
			// The three fan placement flags restart as unplaced for each new FAHRWERKUEBERHITZUNG
			// mission.
			GameGlobals.luefter_vorne_placed = false;
			GameGlobals.luefter_links_placed = false;
			GameGlobals.luefter_rechts_placed = false;
			GameGlobals.fahrwerk_mission_playable = false;
		}
		else if(GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_KLEIN || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_BAUM
			 || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_HELICOPTER || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_SPORTMASCHINE
			  || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_PRIVATJET || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_FAHRWERK_PASSAGIERMASCHINE
			   || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_FAHRWERK_FRACHTMASCHINE || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_FAHRWERK_LINIENMASCHINE
				||  GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_GANGWAY || GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_GEBAEUDE
				||  GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_FRACHTCONTAINER)
		{
			// Uses the fire_preset and parent fields chosen in the first phase, so that phase has
			// to have run for the same mission. FEUER_PRIVATJET is listed here although no roll in
			// this method produces it.
			fire_system.FireSystemCreateFire (fire_preset, parent);
			GameGlobals.alarm_state = 1;
			GameGlobals.danger_energybar_energy = 0;
			GameGlobals.danger_player_was_in_fire = false;
			GameGlobals.danger_vehicle_was_in_fire = false;
			GameGlobals.danger_abort_mission = false;
			// einsatzort was read in the first phase from the same index as parent, so the text
			// matches the fire's location.
			CreateMissionText.CreateNewMissionTextFire(GameGlobals.einsatzart, einsatzort );
			message_display.show_mission_text = true;
			message_display.draw_message_mission_accepted = true;
		}
		else if(GameGlobals.einsatzart==GameGlobals.EINSATZART.FEUER_FLUGZEUG_LANDUNG)
		{
			// Waits until burning_mission_active is set; event_erzeugt stays true in the meantime.
			if(!GameGlobals.burning_mission_active) return;
			
			GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
			GameGlobals.alarm_grosseinsatz = true;
			mission_position = Random.Range(0,3);
			
			temp = (int) GameGlobals.burning_flugzeug_typ;
			// Each aircraft type has three fire variants stored one after another. For example,
			// type 2 with variant 1 gives index 2*3+1 = 7 in fire_preset_list_dynamics.
			dynamic_fire_prefab = temp*3+mission_position;
			
			fire_preset = fire_system.fire_preset_list_dynamics [dynamic_fire_prefab];
			
			// On a false alarm no fire is created and alarm_state is not set here, but the mission
			// text and alarm still go ahead.
			if(GameGlobals.fehlalarm==false)
			{
				fire_system.FireSystemCreateFire (fire_preset, GameGlobals.burning_flugzeug_transform);
				GameGlobals.alarm_state = 1;
			}
			
			// The same variant index picks the mission text, so the text matches the fire variant.
			CreateMissionText.CreateNewMissionTextAnflugbrand(mission_position);
			message_display.show_mission_text = true;
			message_display.draw_message_mission_accepted = true;
			GameGlobals.danger_energybar_energy = 0;
			GameGlobals.danger_player_was_in_fire = false;
			GameGlobals.danger_vehicle_was_in_fire = false;
			GameGlobals.danger_abort_mission = false; 
			
			
			// Same runway-to-coordinates mapping as in the FAHRWERKUEBERHITZUNG branch, here read
			// from burning_mission_rollfeld.
			if(GameGlobals.burning_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_24)
			{
				GameGlobals.alarm_xpos = -576.6925f;
				GameGlobals.alarm_zpos = -1040.357f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_24;
			}
			else if(GameGlobals.burning_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_06)
			{
				GameGlobals.alarm_xpos = -6.238177f;
				GameGlobals.alarm_zpos = 904.046f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_06;
			}
			else if(GameGlobals.burning_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_32R)
			{
				GameGlobals.alarm_xpos = -1933.564f;
				GameGlobals.alarm_zpos = -612.2332f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_32R;
			}
			else if(GameGlobals.burning_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_32L)
			{
				GameGlobals.alarm_xpos = -667.2237f;
				GameGlobals.alarm_zpos = 548.5189f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_32L;
			}
			else if(GameGlobals.burning_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_14R)
			{
				GameGlobals.alarm_xpos = 847.4698f;
				GameGlobals.alarm_zpos = 564.997f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_14R;
			}
			else
			{
				GameGlobals.alarm_xpos = 1264.564f;
				GameGlobals.alarm_zpos = -585.9617f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_14L;
			}
		}
		else if(GameGlobals.einsatzart == GameGlobals.EINSATZART.NOTLANDUNG)
		{
			// Waits until notlandung_mission_active is set; event_erzeugt stays true until then.
			if(!GameGlobals.notlandung_mission_active) return;
			
			GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
			GameGlobals.alarm_grosseinsatz = true;

			dynamic_fire_prefab = 24;

			// Preset 24 of the dynamic list is stored in fire_preset, but this branch creates no
			// fire.
			fire_preset = fire_system.fire_preset_list_dynamics [dynamic_fire_prefab];

			GameGlobals.alarm_state = 1;
			CreateMissionText.CreateNewMissionTextNotlandung();
			message_display.show_mission_text = true;
			message_display.draw_message_mission_accepted = true;
			GameGlobals.danger_energybar_energy = 0;
			GameGlobals.danger_player_was_in_fire = false;
			GameGlobals.danger_vehicle_was_in_fire = false;
			GameGlobals.danger_abort_mission = false; 
			GameGlobals.notlandung_mission_timer = 0f;

			// Only 24, 06 and 32R are tested here; any other value, ROLLFELD_32L and ROLLFELD_14R
			// included, gets the ROLLFELD_14L coordinates and unfallort.
			if(GameGlobals.notlandung_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_24)
			{
				GameGlobals.alarm_xpos = -576.6925f;
				GameGlobals.alarm_zpos = -1040.357f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_24;
			}
			else if(GameGlobals.notlandung_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_06)
			{
				GameGlobals.alarm_xpos = -6.238177f;
				GameGlobals.alarm_zpos = 904.046f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_06;
			}
			else if(GameGlobals.notlandung_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_32R)
			{
				GameGlobals.alarm_xpos = -1933.564f;
				GameGlobals.alarm_zpos = -612.2332f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_32R;
			}
			else
			{
				GameGlobals.alarm_xpos = 1264.564f;
				GameGlobals.alarm_zpos = -585.9617f;
				GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_14L;
			}
		}
		else if(GameGlobals.einsatzart == GameGlobals.EINSATZART.CRASH)
		{
			// Waits until crash_mission_active is set. The runway value is then used only to
			// choose a pair of runways.
			if(!GameGlobals.crash_mission_active) return;
			
			GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
			GameGlobals.alarm_grosseinsatz = true;
			GameGlobals.fehlalarm = false;
			GameGlobals.danger_energybar_energy = 0;
			GameGlobals.danger_player_was_in_fire = false;
			GameGlobals.danger_vehicle_was_in_fire = false;
			GameGlobals.danger_abort_mission = false; 
			
			// From the pair 24/06 the runway farther from the viewport is chosen. If the viewport
			// is nearer 06, its distance to 24 is larger, distance becomes 0 and 24 is used; at
			// equal distance 06 is used.
			if(GameGlobals.crash_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_24 || GameGlobals.crash_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_06)
			{
				distance = 1;
				Vector3 unfallort_24_position = new Vector3(-576.6925f,0f,-1040.357f);
				Vector3 unfallort_06_position = new Vector3(-6.238177f,0f,904.046f);
				Vector3 player_position = new Vector3(GameGlobals.viewport_xpos,GameGlobals.viewport_ypos,GameGlobals.viewport_zpos);
				if(Vector3.Distance(player_position, unfallort_24_position)>Vector3.Distance(player_position, unfallort_06_position)) distance = 0;
				
				if(distance == 0)
				{
					GameGlobals.alarm_xpos = -576.6925f;
					GameGlobals.alarm_zpos = -1040.357f;
					GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_24;
					fire_preset = fire_system.fire_preset_list_dynamics [25];
					// Transform.Find looks up the wreck by child name under wrackmissionen, so
					// these names have to match the scene hierarchy.
					wrack_mission_active_object = wrackmissionen.transform.Find("wrack_mission_24").gameObject;
				}
				else
				{
					GameGlobals.alarm_xpos = -6.238177f;
					GameGlobals.alarm_zpos = 904.046f;
					GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_06;
					fire_preset = fire_system.fire_preset_list_dynamics [25];
					wrack_mission_active_object = wrackmissionen.transform.Find("wrack_mission_06").gameObject;
				}
			}
			else if(GameGlobals.crash_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_32R || GameGlobals.crash_mission_rollfeld==GameGlobals.UNFALLORT.ROLLFELD_14L)
			{
				// Same farthest-runway rule for the pair 32R/14L.
				distance = 1;
				Vector3 unfallort_32R_position = new Vector3(-1933.564f,0f,-612.2332f);
				Vector3 unfallort_14L_position = new Vector3(1264.564f,0f,-585.9617f);
				Vector3 player_position = new Vector3(GameGlobals.viewport_xpos,GameGlobals.viewport_ypos,GameGlobals.viewport_zpos);
				if(Vector3.Distance(player_position, unfallort_32R_position)>Vector3.Distance(player_position, unfallort_14L_position)) distance = 0;
				
				if(distance == 0)
				{
					GameGlobals.alarm_xpos = -1933.564f;
					GameGlobals.alarm_zpos = -612.2332f;
					GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_32R;
					fire_preset = fire_system.fire_preset_list_dynamics [25];
					wrack_mission_active_object = wrackmissionen.transform.Find("wrack_mission_32R").gameObject;
				}
				else
				{
					GameGlobals.alarm_xpos = 1264.564f;
					GameGlobals.alarm_zpos = -585.9617f;
					GameGlobals.unfallort = GameGlobals.UNFALLORT.ROLLFELD_14L;
					fire_preset = fire_system.fire_preset_list_dynamics [25];
					wrack_mission_active_object = wrackmissionen.transform.Find("wrack_mission_14L").gameObject;
				}
			}
			
			CreateMissionText.CreateNewMissionTextCrash();
			message_display.show_mission_text = true;
			message_display.draw_message_mission_accepted = true;
			// The wreck is turned on before the fire, and its transform becomes the fire's parent.
			wrack_mission_active_object.SetActiveRecursively(true);
			fire_info_script = fire_preset.GetComponent<FireInfo>();
			parent = wrack_mission_active_object.transform;
			fire_system.FireSystemCreateFire (fire_preset, parent);
			GameGlobals.alarm_state = 1;
		}
		
		
		// From here on no branch returns, so the alarm is raised and event_erzeugt is cleared
		// together.
		GameGlobals.alarm = true;
		GameGlobals.event_erzeugt = false;
		
		// Sized for the eleven FLORIAN indices; C# starts each entry as null, and a null entry
		// means that vehicle gets no route.
		string[]dispatch_wegpunkte = new string[11];
		
		// A large mission alerts all eleven vehicles and gives each a route name built from the
		// runway in unfallort and the vehicle number. If unfallort matches none of the six
		// runways, every name stays null.
		if(GameGlobals.alarm_grosseinsatz)
		{
			alarmierte_fahrzeuge [FLORIAN_1] = true;
			alarmierte_fahrzeuge [FLORIAN_2] = true;
			alarmierte_fahrzeuge [FLORIAN_3] = true;
			alarmierte_fahrzeuge [FLORIAN_4] = true;
			alarmierte_fahrzeuge [FLORIAN_5] = true;
			alarmierte_fahrzeuge [FLORIAN_6] = true;
			alarmierte_fahrzeuge [FLORIAN_7] = true;
			alarmierte_fahrzeuge [FLORIAN_8] = true;
			alarmierte_fahrzeuge [FLORIAN_9] = true;
			alarmierte_fahrzeuge [FLORIAN_10] = true;
			alarmierte_fahrzeuge [FLORIAN_11] = true;
			
			if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_06)
			{
				dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_06_florian1";
				dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_06_florian2";
				dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_06_florian3";
				dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_06_florian4";
				dispatch_wegpunkte[FLORIAN_5] = "einsatzfahrt_06_florian5";
				dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_06_florian6";
				dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_06_florian7";
				dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_06_florian8";
				dispatch_wegpunkte[FLORIAN_9] = "einsatzfahrt_06_florian9";
				dispatch_wegpunkte[FLORIAN_10] = "einsatzfahrt_06_florian10";
				dispatch_wegpunkte[FLORIAN_11] = "einsatzfahrt_06_florian11";
			}
			if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_24)
			{
				dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_24_florian1";
				dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_24_florian2";
				dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_24_florian3";
				dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_24_florian4";
				dispatch_wegpunkte[FLORIAN_5] = "einsatzfahrt_24_florian5";
				dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_24_florian6";
				dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_24_florian7";
				dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_24_florian8";
				dispatch_wegpunkte[FLORIAN_9] = "einsatzfahrt_24_florian9";
				dispatch_wegpunkte[FLORIAN_10] = "einsatzfahrt_24_florian10";
				dispatch_wegpunkte[FLORIAN_11] = "einsatzfahrt_24_florian11";
			}
			if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_14L)
			{
				dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_14L_florian1";
				dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_14L_florian2";
				dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_14L_florian3";
				dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_14L_florian4";
				dispatch_wegpunkte[FLORIAN_5] = "einsatzfahrt_14L_florian5";
				dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_14L_florian6";
				dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_14L_florian7";
				dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_14L_florian8";
				dispatch_wegpunkte[FLORIAN_9] = "einsatzfahrt_14L_florian9";
				dispatch_wegpunkte[FLORIAN_10] = "einsatzfahrt_14L_florian10";
				dispatch_wegpunkte[FLORIAN_11] = "einsatzfahrt_14L_florian11";
			}
			if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_14R)
			{
				dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_14R_florian1";
				dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_14R_florian2";
				dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_14R_florian3";
				dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_14R_florian4";
				dispatch_wegpunkte[FLORIAN_5] = "einsatzfahrt_14R_florian5";
				dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_14R_florian6";
				dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_14R_florian7";
				dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_14R_florian8";
				dispatch_wegpunkte[FLORIAN_9] = "einsatzfahrt_14R_florian9";
				dispatch_wegpunkte[FLORIAN_10] = "einsatzfahrt_14R_florian10";
				dispatch_wegpunkte[FLORIAN_11] = "einsatzfahrt_14R_florian11";
			}
			if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_32L)
			{
				dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_32L_florian1";
				dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_32L_florian2";
				dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_32L_florian3";
				dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_32L_florian4";
				dispatch_wegpunkte[FLORIAN_5] = "einsatzfahrt_32L_florian5";
				dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_32L_florian6";
				dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_32L_florian7";
				dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_32L_florian8";
				dispatch_wegpunkte[FLORIAN_9] = "einsatzfahrt_32L_florian9";
				dispatch_wegpunkte[FLORIAN_10] = "einsatzfahrt_32L_florian10";
				dispatch_wegpunkte[FLORIAN_11] = "einsatzfahrt_32L_florian11";
			}
			if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_32R)
			{
				dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_32R_florian1";
				dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_32R_florian2";
				dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_32R_florian3";
				dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_32R_florian4";
				dispatch_wegpunkte[FLORIAN_5] = "einsatzfahrt_32R_florian5";
				dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_32R_florian6";
				dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_32R_florian7";
				dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_32R_florian8";
				dispatch_wegpunkte[FLORIAN_9] = "einsatzfahrt_32R_florian9";
				dispatch_wegpunkte[FLORIAN_10] = "einsatzfahrt_32R_florian10";
				dispatch_wegpunkte[FLORIAN_11] = "einsatzfahrt_32R_florian11";
			}
		}
		else if(GameGlobals.alarm_unterstuetzende_fahrzeuge)
		{
			// finde naechsten punkt
			float temp_number = 10000f;
			int temp_position_number = -1;
			
			Vector3 fahrzeug_position = new Vector3(GameGlobals.alarm_xpos,0f,GameGlobals.alarm_zpos);
			// Finds the nearest of the 14 support approach points to the alarm position. If none
			// is closer than 10000, temp_position_number stays -1 and no case below matches.
			for(int i=0; i<14; i++)
			{
				if(Vector3.Distance(fahrzeug_position, anfahrtspunkte_unterstuetzung[i].position)<temp_number) 
				{
					temp_number = Vector3.Distance(fahrzeug_position, anfahrtspunkte_unterstuetzung[i].position);
					temp_position_number = i;
				}
			}
			
			// Support dispatch starts from nobody alerted, overriding whatever the flags held
			// before.
			alarmierte_fahrzeuge [FLORIAN_1] = false;
			alarmierte_fahrzeuge [FLORIAN_2] = false;
			alarmierte_fahrzeuge [FLORIAN_3] = false;
			alarmierte_fahrzeuge [FLORIAN_4] = false;
			alarmierte_fahrzeuge [FLORIAN_5] = false;
			alarmierte_fahrzeuge [FLORIAN_6] = false;
			alarmierte_fahrzeuge [FLORIAN_7] = false;
			alarmierte_fahrzeuge [FLORIAN_8] = false;
			alarmierte_fahrzeuge [FLORIAN_9] = false;
			alarmierte_fahrzeuge [FLORIAN_10] = false;
			alarmierte_fahrzeuge [FLORIAN_11] = false;
			
			// Only slots 1 to 8 are cleared; the support cases below never fill slots 9 to 11.
			dispatch_wegpunkte[FLORIAN_1] = null;
			dispatch_wegpunkte[FLORIAN_2] = null;
			dispatch_wegpunkte[FLORIAN_3] = null;
			dispatch_wegpunkte[FLORIAN_4] = null;
			dispatch_wegpunkte[FLORIAN_5] = null;
			dispatch_wegpunkte[FLORIAN_6] = null;
			dispatch_wegpunkte[FLORIAN_7] = null;
			dispatch_wegpunkte[FLORIAN_8] = null;
			
			// Cleared first and set true again only by a matching case, so it ends up true only
			// when vehicles are actually sent.
			GameGlobals.alarm_unterstuetzende_fahrzeuge = false;
			// Support vehicles go out only when the nearest approach point is within 250 units.
			// For example, a nearest point at 180 dispatches and one at 300 dispatches nobody.
			if(temp_number < 250f)
			{
				// With an EINSATZLEITUNG player each case below fills a TLF slot (3 to 6 or 5)
				// instead of slot 1 or 2.
				bool player_is_funk_leitung = false; 
				if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 
				   || GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
					player_is_funk_leitung = true;
				
				// FRACHTTERMINAL
				if(temp_position_number==0)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_altesFrachtterminalCD_florian1";
					else dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_altesFrachtterminalCD_florian3";
					
					// Random.Range(0,2) gives 0 or 1, so slots 7 and 8 get routes together with
					// 50% chance.
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_altesFrachtterminalCD_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_altesFrachtterminalCD_florian8";
					}

				}
				
				// E775425
				if(temp_position_number==1)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_Frachtmaschine01_florian2";
					else dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_Frachtmaschine01_florian3";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_Frachtmaschine01_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_Frachtmaschine01_florian8";
					}

				}
				
				// E775429
				if(temp_position_number==2)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_Frachtmaschine02_florian1";
					else dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_Frachtmaschine02_florian4";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_Frachtmaschine02_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_Frachtmaschine02_florian8";
					}

				}
				
				// HELI BRAND 01
				if(temp_position_number==3)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_Helibrand01_florian1";
					else dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_Helibrand01_florian6";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_Helibrand01_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_Helibrand01_florian8";
					}

				}
				
				// HELI BRAND 02
				if(temp_position_number==4)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_Helibrand02_florian1";
					else dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_Helibrand02_florian3";
					if(Random.Range(0,2)==0)
					{ 
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_Helibrand02_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_Helibrand02_florian8";
					}

				}
				// ABFERTIGUNGSZENTRUM
				if(temp_position_number==5)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_HeliPortVerwaltung_florian2";
					else dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_HeliPortVerwaltung_florian3";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_HeliPortVerwaltung_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_HeliPortVerwaltung_florian8";
					}
				}
				
				// neues FRACHTTERMINAL
				if(temp_position_number==6)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_neuFrachtVerwaltung_florian1";
					else dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_neuFrachtVerwaltung_florian3";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_neuFrachtVerwaltung_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_neuFrachtVerwaltung_florian8";
					}

				}
				
				// PAX747 1
				if(temp_position_number==7)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_PersTerm747_florian1";
					else dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_PersTerm747_florian6";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_PersTerm747_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_PersTerm747_florian8";
					}

				}
				
				// PAX747 2
				if(temp_position_number==8)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_PersTermGangway_florian2";
					else dispatch_wegpunkte[FLORIAN_4] = "einsatzfahrt_PersTermGangway_florian4";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_PersTermGangway_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_PersTermGangway_florian8";
					}

				}
				
				// PRIVATJET 1
				if(temp_position_number==9)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_Privatjet01_florian2";
					else dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_Privatjet01_florian3";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_Privatjet01_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_Privatjet01_florian8";
					}

				}
				
				// PRIVATJET 2
				if(temp_position_number==10)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_Privatjet02_florian2";
					else dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_Privatjet02_florian6";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_Privatjet02_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_Privatjet02_florian8";
					}

				}
				
				// SPORTFLUGZEUG 1
				if(temp_position_number==11)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_SportflugzeugBrand01_florian1";
					else dispatch_wegpunkte[FLORIAN_5] = "einsatzfahrt_SportflugzeugBrand01_florian5";
					
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_SportflugzeugBrand01_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_SportflugzeugBrand01_florian8";
					}

				}
				
				// SPORTFLUGZEUG 2
				if(temp_position_number==12)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_2] = "einsatzfahrt_SportflugzeugBrand02_florian2";
					else dispatch_wegpunkte[FLORIAN_3] = "einsatzfahrt_SportflugzeugBrand02_florian3";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_SportflugzeugBrand02_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_SportflugzeugBrand02_florian8";
					}

				}
				
				// SPORTFLUGZEUG HANGAR
				if(temp_position_number==13)
				{
					GameGlobals.alarm_unterstuetzende_fahrzeuge = true;
					if(player_is_funk_leitung == false) 
						dispatch_wegpunkte[FLORIAN_1] = "einsatzfahrt_SportflugzeugHangar_florian1";
					else dispatch_wegpunkte[FLORIAN_6] = "einsatzfahrt_SportflugzeugHangar_florian6";
					if(Random.Range(0,2)==0) 
					{
						dispatch_wegpunkte[FLORIAN_7] = "einsatzfahrt_SportflugzeugHangar_florian7";
						dispatch_wegpunkte[FLORIAN_8] = "einsatzfahrt_SportflugzeugHangar_florian8";
					}

				}
				
				// The alerted flags follow exactly the non-null route names, so slots 9 to 11 are
				// never alerted on this path.
				if(dispatch_wegpunkte[FLORIAN_1]!=null) alarmierte_fahrzeuge [FLORIAN_1] = true;
				if(dispatch_wegpunkte[FLORIAN_2]!=null) alarmierte_fahrzeuge [FLORIAN_2] = true;
				if(dispatch_wegpunkte[FLORIAN_3]!=null) alarmierte_fahrzeuge [FLORIAN_3] = true;
				if(dispatch_wegpunkte[FLORIAN_4]!=null) alarmierte_fahrzeuge [FLORIAN_4] = true;
				if(dispatch_wegpunkte[FLORIAN_5]!=null) alarmierte_fahrzeuge [FLORIAN_5] = true;
				if(dispatch_wegpunkte[FLORIAN_6]!=null) alarmierte_fahrzeuge [FLORIAN_6] = true;
				if(dispatch_wegpunkte[FLORIAN_7]!=null) alarmierte_fahrzeuge [FLORIAN_7] = true;
				if(dispatch_wegpunkte[FLORIAN_8]!=null) alarmierte_fahrzeuge [FLORIAN_8] = true;
			}
		}
		
		// Each alerted vehicle's VehiclePlayer gets startTime 0 and the route name as
		// motionFilename. Vehicles that are not alerted keep their earlier settings.
		if(alarmierte_fahrzeuge [FLORIAN_1])
		{
			ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_1];
		}
		if(alarmierte_fahrzeuge [FLORIAN_2])
		{
			ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_2];
		}
		if(alarmierte_fahrzeuge [FLORIAN_3])
		{
			ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_3];
		}
		if(alarmierte_fahrzeuge [FLORIAN_4])
		{
			ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_4];
		}
		if(alarmierte_fahrzeuge [FLORIAN_5])
		{
			ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_5];
		}
		if(alarmierte_fahrzeuge [FLORIAN_6])
		{
			ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_6];
		}
		if(alarmierte_fahrzeuge [FLORIAN_7])
		{
			ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_7];
		}
		if(alarmierte_fahrzeuge [FLORIAN_8])
		{
			ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_8];
		}
		if(alarmierte_fahrzeuge [FLORIAN_9])
		{
			ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_9];
		}
		if(alarmierte_fahrzeuge [FLORIAN_10])
		{
			ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_10];
		}
		if(alarmierte_fahrzeuge [FLORIAN_11])
		{
			ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().startTime = 0;
			ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().motionFilename = dispatch_wegpunkte[FLORIAN_11];
		}
		
		// Switches from the normal track to the mission track; both are picked from ingame_music
		// by the INGAME and EINSATZ indices.
		ingame_music[INGAME].Stop();
		ingame_music[EINSATZ].Play();
		GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.ALARMIERUNG;
		
		// Gates are opened and get_characters is called only when other vehicles take part; a
		// small mission handled by the player alone skips both.
		if(GameGlobals.alarm_grosseinsatz || GameGlobals.alarm_unterstuetzende_fahrzeuge) 
		{
			GameGlobals.open_all_gates = true;
			get_characters();
		}
		
		// Every raised alarm restarts the mission timer at 3:00 with mission_time_gone cleared.
		message_display.show_mission_timer = true;
		GameGlobals.mission_time_minutes = 3;
		GameGlobals.mission_time_seconds = 0;
		GameGlobals.mission_time_mseconds = 0f;
		GameGlobals.mission_time_gone = false;
		einsatzradius.active = true;
		// The marker is placed at the stored alarm x and z, slightly above ground at y 0.1, and
		// scaled by the large or small radius constant.
		einsatzradius.transform.position = new Vector3(GameGlobals.alarm_xpos,0.1f,GameGlobals.alarm_zpos);
		if(GameGlobals.alarm_grosseinsatz) einsatzradius.transform.localScale = new Vector3(DISTANZ_GROSSEINSATZ,DISTANZ_GROSSEINSATZ,DISTANZ_GROSSEINSATZ);
		else einsatzradius.transform.localScale = new Vector3(DISTANZ_KLEINER_EINSATZ,DISTANZ_KLEINER_EINSATZ,DISTANZ_KLEINER_EINSATZ);

		// Cleared again at the end, matching the clear after the alarm was raised, so the next
		// call goes back to the countdown.
		GameGlobals.event_erzeugt = false;
	}
}
