/*
 * Drives the main game scene as a per-frame state machine keyed on GameGlobals.main_game_state.
 * Each frame one branch of a long if/else chain runs, covering the tutorial, day start, briefing,
 * daily routine, alarm, mission and shift end, and it mostly reads key presses and GameGlobals
 * flags and writes the next state. Pause is handled first and returns early, as do the loading,
 * tutorial-end and day-end message states. FEIERABEND is tested by a separate if after the chain,
 * so a branch that sets it has it handled in the same frame. Otherwise a shared block then runs
 * player control, mission checks, resource warnings, abort checks, the sky camera and sky update,
 * and debug keys.
 */
using UnityEngine;

public partial class MainCode : MonoBehaviour
{
	// Update is called once per frame
	private void  Update ()
	{
			// Cleared at the start of every frame, so a true value set by a branch below holds
			// only until the next Update begins.
			GameGlobals.player_mode_has_changed = false;// setup for main game functions!
			
			
			
			//---------------------------------------
			//---PAUSE
			
			if(Input.GetKeyDown(KeyCode.Escape) && GameGlobals.main_game_state != GameGlobals.MAIN_GAME_STATE.PAUSE)
			{
				// pauseMode 0 means paused and waiting. The Escape press that pauses is this
				// frame's GetKeyDown, so it cannot also count as the resume press, which needs a
				// later Escape seen by the PAUSE branch.
				pauseMode = 0;
			
				//--------------------------
				// unlock mouse!
				if(!Application.isEditor)
					Screen.lockCursor = false;
			
				//------------
				//delactivate mouse control!
				Player.GetComponent<MouseLook>().enabled = false;
				// Both the player object's MouseLook and the one on its FirstPersonCamPos child
				// are switched off, so moving the mouse in the pause screen does not turn the
				// view.
				Player.transform.Find("FirstPersonCamPos").GetComponent<MouseLook>().enabled = false;

				// Remembered so that resuming can return to exactly the state that was running,
				// whether a tutorial step, the daily routine or a mission.
				gameStateBeforePause = GameGlobals.main_game_state;	
				// A time scale of 0 freezes scaled time, but Update still runs, which is why this
				// method has to bail out by hand while paused.
				Time.timeScale = 0;
				GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.PAUSE;
				// Returns so that no state logic or gameplay checks run in the frame that enters
				// pause.
				return;		
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.PAUSE)
			{
				// The first branch is skipped while already paused, so a second Escape lands here
				// and marks the pause for ending.
				if(pauseMode == 0 && Input.GetKeyDown(KeyCode.Escape))
				{
					pauseMode = 1;
				}
				
				// pauseMode 1 resumes in the same frame the Escape was read: time scale back to 1,
				// the saved state restored, and mouse lock and mouse look switched back on.
				if(pauseMode == 1)
				{
					
					Time.timeScale = 1;
					GameGlobals.main_game_state = gameStateBeforePause;

					//--------------------------
					// lock mouse!
					if(!Application.isEditor)
						Screen.lockCursor = true;
			
					//------------
					//reactivate mouse control!
					Player.GetComponent<MouseLook>().enabled = true;
					Player.transform.Find("FirstPersonCamPos").GetComponent<MouseLook>().enabled = true;
				}
				else if(pauseMode == 2)
				{
					// pauseMode 2 leaves the game: the day is recorded as escaped by the player
					// and the menu level is loaded.
					GameGlobals.day_result = GameGlobals.DAY_RESULT.ESCAPE_BY_PLAYER;
					Application.LoadLevel(GameGlobals.application_level_menu);	
				}
				
				// Every paused frame returns here, so none of the state branches or the gameplay
				// block below run until the pause ends.
				return;
			}
			
			
			// One-frame setup for the first tutorial. The player walks with dashboards, camera
			// scripts, minimap, interactions and mode changes disabled, then the state moves
			// straight on to TUTORIAL1_PART1.
			if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL1_INIT)
			{
				amaturenbrett_std_buttons.SetActiveRecursively(false);
				amaturenbrett_cobra_buttons.SetActiveRecursively(false);
				
				freeflight_camera_script.enabled = false;
				inside_camera_script.enabled = false;
				outside_camera_script.enabled = false;
				Player.SetActiveRecursively(true);
				GameGlobals.player_mode_has_changed = true;
				
				GameGlobals.minimap_enabled = false;
				GameGlobals.minimap_status = false;
				minimap_display.SetActiveRecursively(false);
				
				GameGlobals.player_interactions_enabled = false;
				GameGlobals.player_mode_change_enabled = false;
				GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01;		
				GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.NONE;		// init no vehicle choosen at the start!
				// The vehicle status and the character list are refreshed after
				// player_vehicle_today is set to NONE, so both start from the no-vehicle state.
				set_vehicle_status();
				get_characters();
				
				main_game_substate = 0;
				// main_game_substate and tutorial_station are the shared counters for the station
				// loop in TUTORIAL1_PART1, and both start at 0 here.
				GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART1;	
				
				tutorial_chef_motion.autoplay = true;
				tutorial_station = 0;					
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART1)
			{
				// Substate 0: the chef's motion plays until its time reaches the recorded time for
				// the current station, then the chef is stopped.
				if(main_game_substate == 0)
				{
					// tutorial1_station_time is indexed by tutorial_station, which reaches at most
					// 15 before the loop ends, so the array needs at least 16 entries.
					if(tutorial_chef_motion.GetTime() >= tutorial1_station_time[tutorial_station])
					{
						main_game_substate = 1;						
						tutorial_chef_motion.autoplay = false;
					}
				}
				
				// Substate 1 waits for the player to reach the stopped chef.
				if(main_game_substate == 1)
				{
					//-------------------------
					// chef laeuft dem Spieler entgegen
					
					float distance = ((Tutorial_Chef.transform.position.x - Player.transform.position.x) * (Tutorial_Chef.transform.position.x - Player.transform.position.x)) + ((Tutorial_Chef.transform.position.z - Player.transform.position.z) * (Tutorial_Chef.transform.position.z - Player.transform.position.z));						
					
					// The distance is the squared XZ distance with no square root and with height
					// ignored, so the threshold of 5 means about 2.24 units. With dx = 2 and dz =
					// 1 the sum is 4 + 1 = 5, which just passes.
					if(distance <= 5)
					{
						main_game_substate = 2;
					}
				}
				
				// Substate 2 rewrites the station's text and message flags every frame until E is
				// pressed.
				if(main_game_substate == 2)
				{	
					//----------------------
					// Tutorialsubstationen abhandeln
					
					message_display.mission_text = TextManager.Instance.GetText(tutorial1_station_text_id[tutorial_station]);
					// The station text comes from tutorial1_station_text_id at the same index as
					// the station time, so both arrays must line up entry for entry.
					message_display.show_mission_text = true;
					message_display.draw_message_continue = true;
					message_display.draw_message_follow_boss = false;
					
					// E confirms the station: the text is hidden, the counter advances and the
					// substate returns to 0, so the next station starts with the chef walking
					// again.
					if(Input.GetKeyDown(KeyCode.E))
					{
						main_game_substate = 0;	
						
						message_display.show_mission_text = false;
						message_display.draw_message_continue = false;
						
						// Sixteen stations are run, 0 to 15. Pressing E on station 15 makes the
						// counter 16 and ends the loop.
						tutorial_station += 1;
						
						// After the last station the player is told to open the gates and is given
						// the first command vehicle as today's vehicle, with interactions enabled
						// but mode changes still blocked.
						if(tutorial_station >= 16)
						{
							//---------------------
							// letzte Substation
							GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART2;
							GameGlobals.player_interactions_enabled = true;
							GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01;
							GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01;
							message_display.draw_message_open_the_gatest_now = true;						
						}
						else
						{
							tutorial_chef_motion.autoplay = true;
							
							// The follow-the-boss hint is only shown for stations below 15. After
							// E on station 14 the counter is 15, and 15 < 15 is false, so the
							// final walk shows no hint.
							if(tutorial_station < (16 - 1))
								message_display.draw_message_follow_boss = true;
						}
					}					
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART2)
			{			
				// Both entries of tor_status must read 2 before the tutorial moves on. Until then
				// the open-gates message is set again every frame.
				if(tor_motion_system.tor_status[0] == 2 && tor_motion_system.tor_status[1] == 2)
				{
					//-------------------------
					// beide Tore offen
					
					message_display.draw_message_open_the_gatest_now = false;			
					message_display.draw_message_enter_the_car_now = true;
					// Entering vehicles is allowed only from here on, and set_vehicle_status is
					// called again after the vehicle fields are set.
					GameGlobals.player_mode_change_enabled = true;
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART3;
					GameGlobals.active_vehicle = GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01;
					GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01;
					// The state moves to TUTORIAL1_PART3 in the same frame, so this block runs
					// only once.
					set_vehicle_status();
				}
				else
				{
					message_display.draw_message_open_the_gatest_now = true;			
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART3)
			{
		
				//------------------
				// Spieler steigt ins Fahrzeug
				
				if(GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE)
				{
					// Triggered by the player mode becoming FAHRZEUG_INSIDE, which happens outside
					// this method. Here the chef is hidden and the minimap turned on for driving.
					Tutorial_Chef.SetActiveRecursively(false);
			
					GameGlobals.minimap_enabled = true;
					GameGlobals.minimap_status = true;
					minimap_display.SetActiveRecursively(true);
			
					GameGlobals.player_interactions_enabled = false;
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART4;
					// The closing in-car text is a fixed key rather than a station-table entry,
					// and TUTORIAL1_PART4 waits for E on it.
					message_display.mission_text = TextManager.Instance.GetText("TUTORIAL_FIRESTATION_016");
					message_display.show_mission_text = true;
					message_display.draw_message_continue = true;
					message_display.draw_message_enter_the_car_now = false;
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL1_PART4)
			{
				//-------------------------------
				// tutorial1_part 4 : Abschlussgespraech im Fahrzeug
			
				if(Input.GetKeyDown(KeyCode.E))
				{
					//------------
					// Anweisung bestaetigt
			
					message_display.show_mission_text = false;
					message_display.draw_message_continue = false;
					
					// The second command vehicle is driven by a VehiclePlayer replaying the named
					// motion, with autoplay on, and it is the vehicle the player follows in
					// tutorial 2.
					VehiclePlayer vp1 = ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>();
					vp1.enabled = true;
					vp1.motionFilename = "einsatzleitfahrzeug_chef_tutorial2_01";
					vp1.autoplay = true;
	
					// The station counters are reset so that tutorial 2 reuses the same substate
					// loop as tutorial 1, this time with its own time and text tables.
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TUTORIAL2_PART1;
					message_display.draw_message_follow_boss = true;
					main_game_substate = 0;					
					tutorial_station = 0;	
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL2_PART1)
			{
				//-------------------------------
				// tutorial 2 : part1, Spieler im Einsatzleitfahrzeug, er soll folgen!			
				GameGlobals.florian2_auf_wache = false;
			
				// The boss vehicle's playback time is read once per frame and compared against
				// tutorial2_station_time in substate 0.
				VehiclePlayer v_boss = ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>();
				float AktZeit = v_boss.GetTime();
					
				if(main_game_substate == 0)
				{
					message_display.draw_message_follow_boss = true;
				
					// Space toggles the boss vehicle's autoplay, which lets the player pause and
					// restart it between stations.
					if(Input.GetKeyDown(KeyCode.Space))
					{
						v_boss.autoplay = !v_boss.autoplay;
					}				
						
					// Reaching the station time stops the boss vehicle, and substate 1 then waits
					// for the player's vehicle to close in.
					if(AktZeit >= tutorial2_station_time[tutorial_station])
					{
						main_game_substate = 1;						
						v_boss.autoplay = false;
					}
				}
				
				if(main_game_substate == 1)
				{
					//-------------------------
					// Einsatzleitfahrzeug laeuft dem Spieler entgegen
					
					float distance = Mathf.Sqrt((ai_fahrzeug_einsatzleitung_florian_02.transform.position.x - fahrzeug_einsatzleitung_florian_01.transform.position.x) * (ai_fahrzeug_einsatzleitung_florian_02.transform.position.x - fahrzeug_einsatzleitung_florian_01.transform.position.x) + (ai_fahrzeug_einsatzleitung_florian_02.transform.position.z - fahrzeug_einsatzleitung_florian_01.transform.position.z) * (ai_fahrzeug_einsatzleitung_florian_02.transform.position.z - fahrzeug_einsatzleitung_florian_01.transform.position.z));
					
					// Unlike tutorial 1, the square root is taken here, so 10 is a real XZ
					// distance in units between the boss vehicle and the player's command vehicle.
					// With dx = 6 and dz = 8 the distance is exactly 10 and passes.
					if(distance <= 10)
					{
						main_game_substate = 2;
					}
				}
				
				if(main_game_substate == 2)
				{	
					//----------------------
					// Tutorialsubstationen abhandeln
					
					message_display.mission_text = TextManager.Instance.GetText(tutorial2_station_text_id[tutorial_station]);
					// The text, continue prompt and hidden follow hint are set every frame while
					// waiting for E, just as in tutorial 1.
					message_display.show_mission_text = true;
					message_display.draw_message_continue = true;
					message_display.draw_message_follow_boss = false;
					
					if(Input.GetKeyDown(KeyCode.E))
					{
						main_game_substate = 0;	
						
						message_display.show_mission_text = false;
						message_display.draw_message_continue = false;
						
						tutorial_station += 1;
						
						// After 16 stations the player is switched back to walking and shown the
						// closing text, with minimap, interactions and mode changes all disabled.
						if(tutorial_station >= 16)
						{
							//---------------------
							// letzte Substation
							
							GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TUTORIAL2_ENDE;
							
							//-----------------------
							// Spieler wieder in player modus schalten
							switch_player_mode(GameGlobals.Player_Mode.LAUFEN);
							
							// The closing text is a fixed key, and TUTORIAL2_ENDE waits for E on
							// it.
							message_display.mission_text = TextManager.Instance.GetText("TUTORIAL_AIRPORT_016");
							message_display.show_mission_text = true;
							message_display.draw_message_continue = true;
							message_display.draw_message_follow_boss = false;
							
							GameGlobals.player_interactions_enabled = false;
							GameGlobals.player_mode_change_enabled = false;
							GameGlobals.minimap_enabled = false;
							GameGlobals.minimap_status = false;
							minimap_display.SetActiveRecursively(false);
							// Returns right away, so the gameplay checks do not run in the frame
							// the player mode is switched.
							return;
						}
						else
						{
							v_boss.autoplay = true;
							
							if(tutorial_station < (16 - 1))
								message_display.draw_message_follow_boss = true;
						}
					}					
				}									
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL2_ENDE)
			{
				//-------------------------------
				// Tutorial2 beenden
			
				if(Input.GetKeyDown(KeyCode.E))
				{
					message_display.show_mission_text = false;
					message_display.draw_message_continue = false;
					
					//------------
					// Zeige Ladebildschirm
					
					loading_camera.SetActiveRecursively(true);
					           
					// The main camera's AudioListener is switched off in the same step that
					// activates the loading camera.
					AudioListener hauptkamera = main_camera.GetComponent<AudioListener>();
					hauptkamera.enabled = false;
		
					// The level is not loaded here. LOADING_SCREEN loads it on the next Update, so
					// the loading camera is active for at least one rendered frame first.
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.LOADING_SCREEN;
					return;
				}							
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.LOADING_SCREEN)
			{
					// Finishing the tutorial turns on the skip option for this session and
					// persists it through Settings.Save before the main game level is loaded.
					GameGlobals.skip_tutorial_enabled = true;
					GameGlobals.neues_spiel = false;
					Settings.Instance.CanSkipTutorial = true;
					Settings.Instance.Save();
					// The return keeps the gameplay block from running during the frame the level
					// load is requested.
					Application.LoadLevel(GameGlobals.application_level_main_game);
					return;
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.NEUEN_TAG_STARTEN)
			{
					//--------------------------
					// neues spiel starten
					if(skip_besprechung)
					{
						// Both branches set up the same walking start with the minimap allowed but
						// hidden and interactions on. They differ only in the target state and in
						// whether walking input is blocked.
						amaturenbrett_std_buttons.SetActiveRecursively(false);
						amaturenbrett_cobra_buttons.SetActiveRecursively(false);
						
						freeflight_camera_script.enabled = false;
						inside_camera_script.enabled = false;
						outside_camera_script.enabled = false;
						Player.SetActiveRecursively(true);
						GameGlobals.player_mode = GameGlobals.Player_Mode.LAUFEN;
						GameGlobals.player_mode_has_changed = true;

						GameGlobals.minimap_enabled = true;
						GameGlobals.minimap_status = false;
						minimap_display.SetActiveRecursively(false);
			
						GameGlobals.player_interactions_enabled = true;
						GameGlobals.player_mode_change_enabled = true;
						get_characters();		
						// Cleared so that the daily routine treats the characters as not yet at
						// their idle positions.
						characters_all_at_idle_positions = false;
						
						// With skip_besprechung set, the briefing is skipped and the day starts
						// straight in TAGESABLAUF.
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TAGESABLAUF;	
						main_game_substate = 0;					
						tutorial_station = 0;	
					}
					else
					{
						amaturenbrett_std_buttons.SetActiveRecursively(false);
						amaturenbrett_cobra_buttons.SetActiveRecursively(false);
						
						freeflight_camera_script.enabled = false;
						inside_camera_script.enabled = false;
						outside_camera_script.enabled = false;
						Player.SetActiveRecursively(true);
						GameGlobals.player_mode = GameGlobals.Player_Mode.LAUFEN;

						GameGlobals.player_mode_has_changed = true;
						GameGlobals.minimap_enabled = true;
						GameGlobals.minimap_status = false;
						minimap_display.SetActiveRecursively(false);
			
						GameGlobals.player_interactions_enabled = true;
						GameGlobals.player_mode_change_enabled = true;
						get_characters();		
						
						// In BESPRECHUNG, tutorial_station counts briefing steps and
						// main_game_substate switches between playing and waiting for E.
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.BESPRECHUNG;	
						main_game_substate = 0;					
						tutorial_station = 0;		
	
						// Walking input is disabled for the whole briefing. It is enabled again
						// only when the last briefing step is confirmed.
						Player.GetComponent<FPSInputController>().enabled = false;
					}

			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.BESPRECHUNG)
			{
				// ai_character_list is filled by get_characters. Element 4's MotionPlayer sets the
				// briefing pace, and elements 4 to 9 are paused and resumed together.
				MotionPlayer besprechung_motion = GameGlobals.ai_character_list[4].GetComponent<MotionPlayer>();
					
				if(main_game_substate == 0)
				{
					//---------------
					// Charaktere starten mit reden


					float aktuelle_zeit = besprechung_motion.GetTime();
				
					// besprechung_time is indexed up to 4 because the briefing ends at 5 steps.
					if(aktuelle_zeit >= besprechung_time[tutorial_station])
					{
						// All six characters are stopped at the step time, so the scene holds
						// still while the text is read.
						GameGlobals.ai_character_list[4].GetComponent<MotionPlayer>().autoplay = false; 
						GameGlobals.ai_character_list[5].GetComponent<MotionPlayer>().autoplay = false; 
						GameGlobals.ai_character_list[6].GetComponent<MotionPlayer>().autoplay = false; 
						GameGlobals.ai_character_list[7].GetComponent<MotionPlayer>().autoplay = false; 
						GameGlobals.ai_character_list[8].GetComponent<MotionPlayer>().autoplay = false; 
						GameGlobals.ai_character_list[9].GetComponent<MotionPlayer>().autoplay = false; 
						
						// The step text is taken from the table for today's vehicle. If
						// player_vehicle_today matches none of the nine cases, mission_text keeps
						// its previous value.
						if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f01_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f02_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f03_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f04_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f05_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f06_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f09_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f10_text_id[tutorial_station]);
						}
						else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11)
						{
							message_display.mission_text = TextManager.Instance.GetText(besprechung_f11_text_id[tutorial_station]);
						}
						
						// Substate 1 then waits for E before the characters move on.
						message_display.show_mission_text = true;
						message_display.draw_message_continue = true;
						main_game_substate = 1;										
					}
				}
				else if(main_game_substate == 1)
				{
					//------------
					// Besprechung laeuft, auf Spielereingabe warten
					
					if(Input.GetKeyDown(KeyCode.E))
					{
						message_display.show_mission_text = false;
						message_display.draw_message_continue = false;
						
						// E restarts all six characters and goes back to substate 0, where the
						// next step time is awaited.
						GameGlobals.ai_character_list[4].GetComponent<MotionPlayer>().autoplay = true;
						GameGlobals.ai_character_list[5].GetComponent<MotionPlayer>().autoplay = true;
						GameGlobals.ai_character_list[6].GetComponent<MotionPlayer>().autoplay = true;
						GameGlobals.ai_character_list[7].GetComponent<MotionPlayer>().autoplay = true;
						GameGlobals.ai_character_list[8].GetComponent<MotionPlayer>().autoplay = true;
						GameGlobals.ai_character_list[9].GetComponent<MotionPlayer>().autoplay = true;
						
						main_game_substate = 0;
						tutorial_station += 1;
						
						// The fifth confirmation (counter reaching 5) ends the briefing: the daily
						// routine starts, idle positions are marked as not reached, and walking
						// input is restored.
						if(tutorial_station >= (5))
						{
							GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TAGESABLAUF;
							main_game_substate = 0;
							characters_all_at_idle_positions = false;
							Player.GetComponent<FPSInputController>().enabled = true;
						}
					}
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TAGESABLAUF)
			{
				// The daily routine keeps characters moving to idle spots, runs the fence control
				// and lets create_alarm raise alarms. The alarm branches themselves are reached by
				// a state change made outside this method.
				move_all_characters_to_idle_positions();
				zaunkontrolle_main();
				create_alarm();
				
				// The shift end is handled in this same frame by the separate FEIERABEND check
				// after the chain.
				if(GameGlobals.feierabend)
				{
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.FEIERABEND;
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.ALARMIERUNG)
			{
				// create_alarm is not called while an alarm is already running, but the idle
				// movement and fence control go on.
				move_all_characters_to_idle_positions();
				zaunkontrolle_main();
				
				// Once check_alarm_enter_vehicles reports true, the state moves to the drive to
				// the scene.
				if(check_alarm_enter_vehicles())
				{
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ANFAHRT;
				}
				
				// F accepts the mission: the accept prompt and text are hidden and alarm_state
				// becomes 2. It can be pressed here or during the drive.
				if(Input.GetKeyDown(KeyCode.F))
				{
					message_display.draw_message_mission_accepted = false;
					message_display.show_mission_text = false;
					GameGlobals.alarm_state = 2;
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.EINSATZ_ANFAHRT)
			{
				move_all_characters_to_idle_positions();
				zaunkontrolle_main();

				if(Input.GetKeyDown(KeyCode.F))
				{
					message_display.draw_message_mission_accepted = false;
					message_display.show_mission_text = false;
					GameGlobals.alarm_state = 2;
				}
				
				// Arrival counts only after the mission was accepted with F (alarm_state 2), so
				// reaching the goal earlier does nothing.
				if(GameGlobals.alarm_state == 2)
				{
					if(check_player_reached_goal_position())
					{
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_AM_ZIELORT_EINTREFFEN;
						
						if(!GameGlobals.fehlalarm && GameGlobals.fahrwerk_mission_active)
							GameGlobals.fahrwerk_mission_show_positions = true;
						
						// The goal-reached message is the prompt that the next state waits on for
						// F.
						message_display.draw_message_mission_goal_reached = true;
					}
				}
			}
			else if(GameGlobals.main_game_state ==  GameGlobals.MAIN_GAME_STATE.EINSATZ_AM_ZIELORT_EINTREFFEN)
			{
				//--------------------------
				// Meldung ob der Einsatz beginnen der nicht, nachdem der Fahrzeugfuehrer die Zielposition erreicht hat!
				
				if(Input.GetKeyDown(KeyCode.F))
				{
					// F starts the mission proper. The mission timer display is hidden and the
					// mission radius object is deactivated.
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_MAIN;
					message_display.draw_message_mission_goal_reached = false;	
					message_display.show_mission_timer = false;
					
					if(!GameGlobals.fehlalarm && !GameGlobals.fahrwerk_mission_active)
						GameGlobals.danger_energybar_enabled = true;
					
					// The danger energy bar is turned on only for a real alarm that is not the
					// undercarriage mission.
					einsatzradius.active = false;
					// alarm_state 3 marks the mission as running. Completion checks in
					// EINSATZ_MAIN mostly wait for alarm_state 4.
					GameGlobals.alarm_state = 3;
				}
				
			}
			else if(GameGlobals.main_game_state ==  GameGlobals.MAIN_GAME_STATE.EINSATZ_MAIN)
			{	
				//-------------
				// Ein GrossEinsatz und die Unterstuetzungsfahrzeuge sind da, Panther koennen loswerfen!
				if(GameGlobals.alarm_grosseinsatz)
				{
					// For a large operation, each alerted Panther vehicle may use its launcher
					// only once its VehiclePlayer has reached the end of its route.
					if(alarmierte_fahrzeuge[FLORIAN_9])
					{
						if(ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().EndReached())
						{					
							GameGlobals.ai_panther_9_werfer_enabled = true;
						}
					}
					
					if(alarmierte_fahrzeuge[FLORIAN_10])
					{
						if(ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().EndReached())
						{
							GameGlobals.ai_panther_10_werfer_enabled = true;
						}
					}
					
					if(alarmierte_fahrzeuge[FLORIAN_11])
					{
						if(ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().EndReached())
						{
							GameGlobals.ai_panther_11_werfer_enabled = true;
						}
					}
				}
				
				
				
				//-------------
				// Spieler wartet darauf, daß Nadel Mission durchgefuehrt wird!
				if(GameGlobals.nadel_mission_active && GameGlobals.nadel_mission_done)
				{
					// The individual mission checks below are separate ifs, not an else chain, so
					// several can fire in one frame, and the last one to write mission_text wins.
					GameGlobals.nadel_mission_active = false;
					message_display.mission_text = TextManager.Instance.GetText("MISSION_FIRE_DONE_ALONE");
					message_display.show_mission_text = true;
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;
				}
				
				//-------------
				// Spieler wartet darauf, daß Betankung gesichert wird!!
				if(GameGlobals.tanksicherungs_mission_active)
				{
					// The refuelling mission ends in one of two ways: it is marked done, or it
					// caught fire and alarm_state has reached 4.
					if(GameGlobals.tanksicherungs_mission_done)
					{
						GameGlobals.tanksicherungs_mission_active = false;
						message_display.mission_text = TextManager.Instance.GetText("MISSION_BETANKUNG_PROBLEMLOS");
						message_display.show_mission_text = true;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;						
					}
					else if(GameGlobals.tanksicherungs_mission_burning)
					{
						// A burning refuelling job that has not reached alarm_state 4 keeps the
						// state in EINSATZ_MAIN.
						if(GameGlobals.alarm_state == 4)
						{
							GameGlobals.tanksicherungs_mission_active = false;
							message_display.mission_text = TextManager.Instance.GetText("MISSION_BETANKUNG_FEUER_GELOESCHT");
							message_display.show_mission_text = true;
							GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;																		
						}
					}
				}
				
				//-------------
				// Spieler wartet auf Abschluss der Fahrwerksueberhitzung
				if(GameGlobals.fahrwerk_mission_active)
				{
					// On a real alarm, the undercarriage mission succeeds once all three fans
					// (front, left, right) are placed. On a false alarm it fails at once with the
					// aircraft leaving.
					if(!GameGlobals.fehlalarm)
					{
						// Success sets alarm_state to 4 itself, because here completion is decided
						// by fan placement rather than by an alarm_state set elsewhere.
						if(GameGlobals.luefter_vorne_placed && GameGlobals.luefter_links_placed && GameGlobals.luefter_rechts_placed)
						{
							GameGlobals.alarm_state = 4;
							GameGlobals.fahrwerk_mission_show_positions = false;
							
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FAHRWERKUEBERHITZUNG_DONE");
							message_display.show_mission_text = true;
							GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;
							
							GameGlobals.fahrwerk_mission_active = false;
						}
					}
					else
					{
						//-------------
						// Flugzeug verlaesst Feuerwehrbereich!
						
						GameGlobals.alarm_state = 4;
						// The marker positions are hidden on both outcomes, undoing the show flag
						// set on arrival.
						GameGlobals.fahrwerk_mission_show_positions = false;
						
						message_display.mission_text = TextManager.Instance.GetText("MISSION_FAIL_ALERT_FAHRWERKUEBERHITZUNG");
						message_display.show_mission_text = true;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;
						
						GameGlobals.fahrwerk_mission_active = false;
					}
				}
				
				//-------------
				// Spieler wartet auf Abschluss der Feuerloeschung
				if(GameGlobals.feuer_mission_active)
				{
					// Fire success needs alarm_state 4 on a real alarm. The message depends on
					// whether supporting vehicles were involved.
					if(GameGlobals.alarm_state == 4 && !GameGlobals.fehlalarm)
					{
						GameGlobals.danger_energybar_enabled = false;
						
						// "MISSION_FIRE_DONE" is used when a large operation or supporting
						// vehicles were alerted, and "MISSION_FIRE_DONE_ALONE" otherwise.
						if(GameGlobals.alarm_grosseinsatz || GameGlobals.alarm_unterstuetzende_fahrzeuge)
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FIRE_DONE");
							message_display.show_mission_text = true;
						}
						else
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FIRE_DONE_ALONE");
							message_display.show_mission_text = true;			
						}
						
						GameGlobals.feuer_mission_active = false;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;						
					}
					else if(GameGlobals.fehlalarm)
					{
						//---------------------
						// Kleiner Einsatz wird von den Unterstuetzungsfahrzeugen aufgeloest, daher gibt es fuer den Spieler eine Fehlalarmmeldung!
						GameGlobals.danger_energybar_enabled = false;
						// On a false alarm, alarm_state is forced to 4 and a false-alarm text is
						// chosen by the same support-vehicle test as on success.
						GameGlobals.alarm_state = 4;
						
						if(GameGlobals.alarm_grosseinsatz || GameGlobals.alarm_unterstuetzende_fahrzeuge)
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FAIL_ALERT_SMALL_FIRE");
							message_display.show_mission_text = true;
						}
						else
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FAIL_ALERT_SMALL_FIRE_ALONE");
							message_display.show_mission_text = true;			
						}
						
						GameGlobals.feuer_mission_active = false;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;						
					}
				}
				
				//-------------
				// Spieler wartet auf Abschluss der Anflugbrandbekaempfung
				if(GameGlobals.burning_mission_active)
				{
					// The approach-fire mission uses the same success and false-alarm split as the
					// fire mission. Only the success path sets burning_mission_done here.
					if(GameGlobals.alarm_state == 4 && !GameGlobals.fehlalarm)
					{						
						GameGlobals.danger_energybar_enabled = false;					
						
						if(GameGlobals.alarm_grosseinsatz || GameGlobals.alarm_unterstuetzende_fahrzeuge)
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FIRE_DONE");
							message_display.show_mission_text = true;
						}
						else
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FIRE_DONE_ALONE");
							message_display.show_mission_text = true;			
						}
						
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;	
						GameGlobals.burning_mission_active = false;
						// burning_mission_done is also set to true in EINSATZ_ENDE, whichever way
						// the mission ended.
						GameGlobals.burning_mission_done = true;
					}	
					else if(GameGlobals.fehlalarm)
					{
						//---------------
						// Grosser Einsatz wird von den Unterstuetzungsfahrzeugen aufgeloest: KEIN FEUER machte große Einsatzvorbereitung unnötig!
						// daher gibt es fuer den Spieler eine Fehlalarmmeldung!
						
						GameGlobals.danger_energybar_enabled = false;
						// The false-alarm texts are chosen by the same large-operation or
						// support-vehicle test as the success texts.
						GameGlobals.alarm_state = 4;
						
						if(GameGlobals.alarm_grosseinsatz || GameGlobals.alarm_unterstuetzende_fahrzeuge)
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FAIL_ALERT_ANFLUGBRAND");
							message_display.show_mission_text = true;
						}
						else
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_FAIL_ALERT_ANFLUGBRAND_ALONE");
							message_display.show_mission_text = true;						
						}
						
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;	
						GameGlobals.burning_mission_active = false;
					}
				}
				
				//-------------
				// Spieler wartet auf Beendigung der Notlandungshilfe
				if(GameGlobals.notlandung_mission_active)
				{
					// The emergency landing and crash missions have no false-alarm split. They end
					// as soon as alarm_state reaches 4.
					if(GameGlobals.alarm_state == 4)
					{
						GameGlobals.danger_energybar_enabled = false;
						
						message_display.mission_text = TextManager.Instance.GetText("MISSION_NOTLANDUNG_DONE");
						message_display.show_mission_text = true;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;	
						GameGlobals.notlandung_mission_active = false;
						
					}					
				}
				
				//-------------
				// Spieler wartet auf Bekaempfung Crash im Abflugbereich
				if(GameGlobals.crash_mission_active)
				{
					if(GameGlobals.alarm_state == 4)
					{
						GameGlobals.danger_energybar_enabled = false;
						
						message_display.mission_text = TextManager.Instance.GetText("MISSION_CRASH_DONE");
						message_display.show_mission_text = true;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE;	
						// crash_mission_active stays set until the end of the mission (F), which
						// then sets crash_mission_done and hides the wreck.
						
					}						
				}
				
			}
			else if(GameGlobals.main_game_state ==  GameGlobals.MAIN_GAME_STATE.EINSATZ_ENDE)
			{
				//--------------------
				// Einsatz ist zu Ende und wartet darauf daß die feuerwehr zur Wache zurueckkehrt!
				
				if(Input.GetKeyDown(KeyCode.F))
				{					
					// Vehicles are reset only after a large or supported operation and only if the
					// shift is not ending.
					if((GameGlobals.alarm_grosseinsatz || GameGlobals.alarm_unterstuetzende_fahrzeuge) && !GameGlobals.feierabend)
					{
						//---------------------
						// Gosser Einsatz und Unterstuetzungsfahrzeuge sind vorhanden, daher nach dem Einsatzls die fahrzeuge zurueck setzen
						// tatsaechlich ist es auch als Korekturmassnahme falls sich die Feuerwehrauto im Einsatz verfahren sollten!
						
						reset_all_vehicles();
					}
					
					
					GameGlobals.danger_energybar_enabled = false;

					// The laufender_* flags mark which kind of operation ran, and each one adds to
					// its own counter before all three are cleared below.
					if(laufender_grosser_einsatz){
						GameGlobals.erfolgreicheGrosseinsaetze++;
					}

					if(laufender_kleiner_einsatz){
						GameGlobals.erfolgreicheEinsaetze++;
					}

					if(laufender_fehlalarm){
						GameGlobals.fehlalarmEinsaetze++;
					}
					
					// current_mission_points can lower the score, and the clamp keeps the total
					// from going below 0. For example, a score of 40 with -100 points becomes -60
					// and is set to 0.
					GameGlobals.score = GameGlobals.score + current_mission_points;
					
					if(GameGlobals.score < 0)
					{
						GameGlobals.score = 0;
					}
					
					//------------------------
					// einsatz ist vorbei Aufraeumarbeiten
					
					GameGlobals.fahrwerk_mission_done = true;
					// Every mission's flags are cleared whichever mission ran. The undercarriage,
					// emergency landing and approach-fire missions are marked done, and the needle
					// mission is fully reset, including done and its timer.
					GameGlobals.fahrwerk_mission_wanted = false;
					GameGlobals.fahrwerk_mission_active = false;
					GameGlobals.fahrwerk_mission_playable = false;
					
					GameGlobals.notlandung_mission_done = true;
					GameGlobals.notlandung_mission_active = false;
					GameGlobals.notlandung_mission_wanted = false;
					GameGlobals.notlandung_mission_playable = false;
					
					GameGlobals.burning_mission_done = true;
					GameGlobals.burning_mission_active = false;
					GameGlobals.burning_mission_wanted = false;
					
					GameGlobals.nadel_mission_active = false;
					GameGlobals.nadel_mission_nadel_aufgesetzt = false;
					GameGlobals.nadel_mission_done = false;
					GameGlobals.nadel_mission_timer = 0;					
					GameGlobals.nadel_aktiviert = false;
					
					// The crash flags and the wreck object are cleared only if a crash mission was
					// active.
					if(GameGlobals.crash_mission_active)
					{
						GameGlobals.crash_mission_done = true;
						GameGlobals.crash_mission_active = false;
						GameGlobals.crash_mission_wanted = false;
						wrack_mission_active_object.SetActiveRecursively(false);					
					}					
					
					// The three fan objects placed for the undercarriage mission are hidden for
					// the next alarm.
					fahrwerk_luefter1.SetActiveRecursively(false);
					fahrwerk_luefter2.SetActiveRecursively(false);
					fahrwerk_luefter3.SetActiveRecursively(false);		
					
					GameGlobals.luefter_vorne_placed = false;
					GameGlobals.luefter_links_placed = false;
					GameGlobals.luefter_rechts_placed = false;

					
					// The mission music stops and the normal in-game track plays again.
					ingame_music[EINSATZ].Stop();
					ingame_music[INGAME].Play();
					
					// The state returns to the daily routine with the alarm cleared and
					// alarm_state set to 0, ready for the next create_alarm.
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TAGESABLAUF;
			
					GameGlobals.alarm = false;
					GameGlobals.alarm_state = 0;
					message_display.show_mission_text = false;
					
					GameGlobals.luefter_vorne_placed = false;
					GameGlobals.luefter_links_placed = false;
					GameGlobals.luefter_rechts_placed = false;

					laufender_kleiner_einsatz = false;
					laufender_grosser_einsatz = false;
					laufender_fehlalarm = false;
				
					//--------------------
					// Abschluss des Einsatzes: Dienstschluß am Ende des Einsatzes wenn das Dienstende ueberschritten wurde!
					if(GameGlobals.feierabend)
					{
						// If the shift ended during the mission, the state moves to FEIERABEND,
						// and the separate check below handles it in this same frame.
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.FEIERABEND;
					}
											
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.SLEEPING)
			{
				//-------------
				// Wenn alarm kommt muss dieser beruecksichtigt werden!!!
				//----------------
				// Alarmausloesung
				create_alarm();

				// spieler aufwecken wenn bestimmte Zeit vorbei ist, oder die sleep_maximum_time abgelaufen ist!
				if( ( vissky_system.time_hour == sleeping_endtime_hours && vissky_system.time_minutes >= sleeping_endtime_minutes) || 
					( vissky_system.time_hour == 6 && vissky_system.time_minutes == 0 ) ||
					GameGlobals.alarm == true)
				{	
					//-----------------------
					// Schlafzeit ist zu Ende
					
					message_display.show_std_hud = true;
					
					//-------------
					// Tagesende, dienstende setzen!
					if(vissky_system.time_hour == 6 && vissky_system.time_minutes == 0)
					{
						// Waking at exactly 6:00 (hour 6, minute 0) also ends the day. Waking also
						// happens when the chosen wake time is reached or when an alarm comes in.
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.FEIERABEND;
						GameGlobals.feierabend = true;
					}
					
					// The sky time speed and cloud wind speeds are restored from the values stored
					// in the sleeping_original_* fields.
					vissky_system.time_speed = sleeping_original_time_spread;
					vissky_system.wind_xspeed = sleeping_original_cloud_xspeed;
					vissky_system.wind_zspeed = sleeping_original_cloud_zspeed;
					
					GameGlobals.sleeping_active = false;
					GameGlobals.sleeping_allowed = false;
									
					sleep_camera.active = false;
					main_camera.active = true;
					
					// This choice replaces the FEIERABEND state set just above. The feierabend
					// flag stays true, so TAGESABLAUF moves to FEIERABEND on the next frame, and
					// an alarm goes to ALARMIERUNG instead.
					if(!GameGlobals.alarm)
					{
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.TAGESABLAUF;
					}
					else
					{
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.ALARMIERUNG;						
					}
				}
			}						
			

			// This is a plain if, so a state set to FEIERABEND earlier in this frame is handled
			// now. Afterwards the gameplay block also runs this frame because there is no return.
			if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.FEIERABEND)
			{
				//------------------------------
				// Dienstende ist gekommen, Spieler soll seine Schicht beenden!
				//
				// Sicherheitscheck bei Florian1: Zaeune muessen geprueft werden (sind alle Loecher geflickt?)
				// Sicherheitscheck bei Florian2: dito
				
				if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 || GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
				{
					//---------------
					// Sicherheitscheck auf flicken aller Zaeune!
					
					if(GameGlobals.holes_in_fence_left == 0)
					{
						//-------------
						// alle loecher geflickt! gutgemacht!
						
						GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_BEENDET_GUT_GEMACHT;
						// With either command vehicle the day result depends on the fence: 0 holes
						// left counts as well done, and any other number as a poor fence check.
						// The text is the same in both cases.
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE;
						message_display.mission_text = TextManager.Instance.GetText("DAY_END_NORMAL");
					}
					else
					{
						GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_BEENDET_ZAUNKONTROLLE_MANGELHAFT;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE;
						message_display.mission_text = TextManager.Instance.GetText("DAY_END_NORMAL");
					}
				}
				else
				{
					//------------
					// falls Spieler mal nicht gefahren ist, dann auch dann Dienstende!
					
					GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_BEENDET_GUT_GEMACHT;
					// With any other vehicle, or none, the shift always counts as well done.
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE;
					message_display.mission_text = TextManager.Instance.GetText("DAY_END_NORMAL");			
				}
			}
			else if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE)
			{
				//--------------
				// Spieler weiter druecken lassen
				message_display.show_mission_text = true;
				message_display.draw_message_continue = true;

				// E applies the day's result to the score, advances the day counter, checks for a
				// rank-up, unlocks the cursor and loads the menu.
				if(Input.GetKeyDown(KeyCode.E))
				{
					
					//--------------------------
					// Punkteabzug nachdem die Schicht schon den Spieler beendet und endscore ist!!
					
					if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_BESCHAEDIGT)
					{
						// Each punktabzug value is added as it is, and the clamp below keeps the
						// total from going below 0.
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_fahrzeug_beschaedigt);
					}
					
					if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_CRASH_FLUGZEUG)
					{
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_flugzeug_crash);
					}

					// Only one day_result can match, so the split between the two single ifs and
					// this else-if chain never applies more than one deduction.
					if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_UNFALL)
					{
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_fahrzeug_beschaedigt);
					}
					else if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT)
					{						
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_spieler_verletzt);
					}
					else if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT_UND_FAHRZEUG_BESCHAEDIGT)
					{
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_spieler_verletzt_fahrzeug_beschaedigt);
					}
					else if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_KRAFTSTOFFMANGEL )
					{
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_kraftstoff_leer);
						// The accident-free day counter grows for out-of-fuel, poor fence check
						// and well-done days. The abort paths set it to 0 in the gameplay block.
						GameGlobals.unfallfreieTage += 1;
					}
					else if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_BEENDET_VORGABEZEIT_NICHT_EINGEHALTEN)
					{
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_zu_spaet);
					}
					else if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_BEENDET_ZAUNKONTROLLE_MANGELHAFT)
					{
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_zaunkontrolle);
						GameGlobals.unfallfreieTage += 1;
					}
					else if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_BEENDET_GUT_GEMACHT)
					{
						GameGlobals.unfallfreieTage += 1;
					}
					else if(GameGlobals.day_result == GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FEUER_NICHT_GELOESCHT_BEKOMMEN)
					{
						GameGlobals.score = GameGlobals.score + (GameGlobals.punktabzug_feuer_ausser_kontrolle);
					}
					
					// For example, a score of 30 with a deduction of -50 would be -20 and is set
					// to 0.
					if(GameGlobals.score < 0)
					{
						GameGlobals.score = 0;
					}
					
					
					// score_reset is cleared each day and set true only when a rank-up happens
					// below.
					GameGlobals.spieltage += 1;
					GameGlobals.score_reset = false;
					
					//-------------
					// neuer RANG
					if(GameGlobals.score >= GameGlobals.PUNKTE_RANG[1] && GameGlobals.rang == 0)
					{
						// The rank rises by at most one step per day, because each test requires
						// the current rank to be the one just below. With rang 0 and a score past
						// PUNKTE_RANG[3], the rank becomes 1 only.
						GameGlobals.rang = 1;
						GameGlobals.score_reset = true;
					}
					else if(GameGlobals.score >= GameGlobals.PUNKTE_RANG[2] && GameGlobals.rang == 1)
					{
						GameGlobals.rang = 2;
						GameGlobals.score_reset = true;
					}
					else if(GameGlobals.score >= GameGlobals.PUNKTE_RANG[3] && GameGlobals.rang == 2)
					{			
						GameGlobals.rang = 3;
						GameGlobals.score_reset = true;
					}
					else if(GameGlobals.score >= GameGlobals.PUNKTE_RANG[4] && GameGlobals.rang == 3)
					{
						GameGlobals.rang = 4;
						GameGlobals.score_reset = true;
					}
					else if(GameGlobals.score >= GameGlobals.PUNKTE_RANG[5] && GameGlobals.rang == 4)
					{
						GameGlobals.rang = 5;
						GameGlobals.score_reset = true;
					}
					else if(GameGlobals.score >= GameGlobals.PUNKTE_RANG[6] && GameGlobals.rang == 5)
					{
						GameGlobals.rang = 6;
						GameGlobals.score_reset = true;
					}
					else if(GameGlobals.score >= GameGlobals.PUNKTE_RANG[7] && GameGlobals.rang == 6)
					{
						GameGlobals.rang = 7;
						GameGlobals.score_reset = true;
					}

					// unlock mouse!
					if(!Application.isEditor)
						Screen.lockCursor = false;
					
					// The cursor is unlocked only outside the editor, before the menu level is
					// loaded.
					Application.LoadLevel(GameGlobals.application_level_menu);
				}
				
				//------------------
				// Position "Viewort_Position" vor den Tagesstatistiken, winkel gleich der zielkamera
				GameGlobals.viewort_obj = main_camera;	
				// The main camera's position and angles are written to the viewport globals every
				// frame of this state, even though the gameplay block that normally does this is
				// skipped by the return.
				GameGlobals.viewport_xpos = main_camera.transform.position.x;
				GameGlobals.viewport_ypos = main_camera.transform.position.y;
				GameGlobals.viewport_zpos = main_camera.transform.position.z;
				GameGlobals.viewport_xrot = main_camera.transform.localEulerAngles.x;
				GameGlobals.viewport_yrot = main_camera.transform.localEulerAngles.y;
				GameGlobals.viewport_zrot = main_camera.transform.localEulerAngles.z;
				// This return skips the gameplay block, so no new abort or shift-end check can
				// overwrite the day result shown here.
				return;
			}// end of feierabend

			{	
				//------------------
				// Ueberpruefungen waehrend des normalen Spielverlaufs
				
				//------------
				// Hauptcode fuer den Spieler
				main_player_control();
				
				//------------
				// Missionsverifikationen!
				mission_betankungssicherung();
				// The mission check methods run every gameplay frame whatever the state, so each
				// has to decide for itself whether its mission applies.
				mission_notlandung();
				mission_nadel();
				
				//------------
				// allgemein 
				vehicle_ground_slowdown();
				
				// Anything that drops the player below height 0 is put back at height 2.01 with x
				// and z kept.
				if(Player.transform.position.y < 0.0f)
				{
					Player.transform.position = new Vector3(Player.transform.position.x, (2.01f), Player.transform.position.z);
				}
				
				//--------------
				// falls die Einsatzline nachkommt
				if(GameGlobals.kraftstofftank_reserve)
				{
					// The fuel and water flags are copied to the HUD every frame, so each warning
					// shows exactly while its flag is set.
					message_display.draw_message_fuel_getting_empty = true;
				}
				else
				{
					message_display.draw_message_fuel_getting_empty = false;
				}
				if(GameGlobals.wassertank_reserve)
				{
					message_display.draw_message_water_getting_empty = true;
				}
				else
				{
					message_display.draw_message_water_getting_empty = false;
				}
				
				if(GameGlobals.wassertank_leer)
				{
					message_display.draw_message_water_is_empty = true;
				}
				else
				{
					message_display.draw_message_water_is_empty = false;
				}
				
				
				//---------------
				// Kraftstoff, Wassertank overchecks und Zeit Overchecks)
				if(GameGlobals.mission_time_gone)
				{
					// Running out of mission time comes first and returns at once, so the fuel,
					// danger and crash checks are not reached that frame.
					message_display.mission_text = TextManager.Instance.GetText("MISSION_ABORT_02");
					GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_BEENDET_VORGABEZEIT_NICHT_EINGEHALTEN;
					GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE;
					return;
				}
				else
				{
					// An empty tank shows its text right away, but the day ends only once the
					// vehicle speed is below 0.5, so a rolling vehicle can coast to a stop first.
					if(GameGlobals.kraftstofftank_leer)
					{
						message_display.mission_text = TextManager.Instance.GetText("MISSION_ABORT_01");
						
						// Unlike the time-out, this abort and the ones below set
						// SHOW_DAY_END_MESSAGE without returning, so the rest of this block still
						// runs in that frame.
						if(GameGlobals.fahrzeug_speed < 0.5f)
						{
							GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_KRAFTSTOFFMANGEL;
							GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE;
							return;
						}
					}
					else if(GameGlobals.danger_abort_mission)
					{			
						// Player in fire only gives text 04, vehicle in fire only gives text 05,
						// and both, or neither of the two flags, give the combined text 06. Every
						// case resets the accident-free days to 0.
						if(GameGlobals.danger_player_was_in_fire && !GameGlobals.danger_vehicle_was_in_fire)
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_ABORT_04");
							GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT;
							GameGlobals.unfallfreieTage = 0;
						}
						else if(!GameGlobals.danger_player_was_in_fire && GameGlobals.danger_vehicle_was_in_fire)
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_ABORT_05");
							GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_BESCHAEDIGT;
							GameGlobals.unfallfreieTage = 0;
						}
						else
						{
							message_display.mission_text = TextManager.Instance.GetText("MISSION_ABORT_06");
							GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_SPIELER_VERLETZT_UND_FAHRZEUG_BESCHAEDIGT;
							GameGlobals.unfallfreieTage = 0;
						}
						
						// The danger abort reaches the day-end message through the same state
						// change as the other aborts.
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE;
					}
					else if(GameGlobals.spielerfahrzeug_zerstoert)
					{
						// A destroyed player vehicle counts as an aircraft crash result and also
						// resets the accident-free days.
						message_display.mission_text = TextManager.Instance.GetText("MISSION_ABORT_07");
						GameGlobals.day_result = GameGlobals.DAY_RESULT.SCHICHT_ABGEBROCHEN_FAHRZEUG_CRASH_FLUGZEUG;
						GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SHOW_DAY_END_MESSAGE;
						GameGlobals.unfallfreieTage = 0;
					}
				}
				
				//----------
				// das richtige Kamera fuer sky_system benutzen: SLEEP_CAMERSA wird nur beim Schlafen benutzt
				if(GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.SLEEPING)
				{
					// sleep_camera vir viskysystem nehmen
			
					GameGlobals.viewort_obj = sleep_camera;
					// While sleeping, the sleep camera's position and angles are written to the
					// viewport globals, because it is the active camera then.
					GameGlobals.viewport_xpos = sleep_camera.transform.position.x;
					GameGlobals.viewport_ypos = sleep_camera.transform.position.y;
					GameGlobals.viewport_zpos = sleep_camera.transform.position.z;
					GameGlobals.viewport_xrot = sleep_camera.transform.localEulerAngles.x;
					GameGlobals.viewport_yrot = sleep_camera.transform.localEulerAngles.y;
					GameGlobals.viewport_zrot = sleep_camera.transform.localEulerAngles.z;			
				}
				else
				{
					// main_camera verwenden
					
					GameGlobals.viewort_obj = main_camera;	
					// In every other state the main camera is written. These globals are set
					// before ViskyUpdate runs.
					GameGlobals.viewport_xpos = main_camera.transform.position.x;
					GameGlobals.viewport_ypos = main_camera.transform.position.y;
					GameGlobals.viewport_zpos = main_camera.transform.position.z;
					GameGlobals.viewport_xrot = main_camera.transform.localEulerAngles.x;
					GameGlobals.viewport_yrot = main_camera.transform.localEulerAngles.y;
					GameGlobals.viewport_zrot = main_camera.transform.localEulerAngles.z;
					
				}
				
				//-----------
				// Sky-system updaten
				vissky_system.ViskyUpdate();
				
				//--------------------
				// Dienstschluß wenn 
				if(vissky_system.time_hour == 6 && vissky_system.time_minutes == 0)
				{
					// At 6:00 the feierabend flag is set. TAGESABLAUF or EINSATZ_ENDE then moves
					// to FEIERABEND.
					GameGlobals.feierabend = true;
				}
				
				
	
				// With cheat_version set, the alarm flags and the eleven entries of
				// alarmierte_fahrzeuge are copied to the debugflag fields every frame, and extra
				// keys become active.
				if(cheat_version)
				{
					//------------
					// DEBUGGING AREA
	
					debugflag_alarm_unterstuetzende = GameGlobals.alarm_unterstuetzende_fahrzeuge;
					debugflag_alarm_grosseinsatz = GameGlobals.alarm_grosseinsatz;
					debugflag_open_all_gates = GameGlobals.open_all_gates;
					debugflag_alarm = GameGlobals.alarm;

					debugflag_alarmierung_florian1 = alarmierte_fahrzeuge[FLORIAN_1];
					debugflag_alarmierung_florian2 = alarmierte_fahrzeuge[FLORIAN_2];
					debugflag_alarmierung_florian3 = alarmierte_fahrzeuge[FLORIAN_3];
					debugflag_alarmierung_florian4 = alarmierte_fahrzeuge[FLORIAN_4];
					debugflag_alarmierung_florian5 = alarmierte_fahrzeuge[FLORIAN_5];
					debugflag_alarmierung_florian6 = alarmierte_fahrzeuge[FLORIAN_6];
					debugflag_alarmierung_florian7 = alarmierte_fahrzeuge[FLORIAN_7];
					debugflag_alarmierung_florian8 = alarmierte_fahrzeuge[FLORIAN_8];
					debugflag_alarmierung_florian9 = alarmierte_fahrzeuge[FLORIAN_9];
					debugflag_alarmierung_florian10 = alarmierte_fahrzeuge[FLORIAN_10];
					debugflag_alarmierung_florian11 = alarmierte_fahrzeuge[FLORIAN_11];

					// PageUp and PageDown only set the global open or close flags for all gates.
					if(Input.GetKeyDown(KeyCode.PageUp))
					{
						//------------
						// Tueren oeffnen tester
						GameGlobals.open_all_gates = true;
					}
					
					if(Input.GetKeyDown(KeyCode.PageDown))
					{
						//------------
						// Tueren schliessen tester
						GameGlobals.close_all_gates = true;
					}
					
					if(Input.GetKeyDown(KeyCode.KeypadDivide))
					{
						// KeypadDivide steps today's vehicle forward through the enum. Going past
						// PANTHER_F11 wraps to EINSATZLEITUNG_F01, and set_vehicle_status is
						// called after each change.
						GameGlobals.player_vehicle_today ++;
						if(GameGlobals.player_vehicle_today > GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11)
							GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01;

						set_vehicle_status();
						
					}
					
					if(Input.GetKeyDown(KeyCode.KeypadMultiply))
					{
						GameGlobals.player_vehicle_today --;
						// KeypadMultiply steps backward. Going below EINSATZLEITUNG_F01 sets NONE,
						// which goes through set_vehicle_status like any other value.
						if(GameGlobals.player_vehicle_today < GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
							GameGlobals.player_vehicle_today = GameGlobals.PLAYER_VEHICLE_TODAY.NONE;
						
						set_vehicle_status();
						
					}										
				}
			}
	}
}
