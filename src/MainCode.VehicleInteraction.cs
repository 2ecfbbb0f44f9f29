/*
 * Finds which vehicle entry point and which equipment point the main camera is nearest, raises the
 * matching on-screen prompts, and reacts to E and F key presses for the player's vehicle of the
 * day. Entry and interaction positions are fixed arrays of scene objects, and their array indices
 * encode both the vehicle and the part of the vehicle. Results go to the fields vehicle_to_enter
 * and vehicle_interaction, to the prompt flags on message_display, and to the shared door and
 * equipment state in GameGlobals. Door state moves from OPEN or CLOSED through OPENING or CLOSING,
 * then settles once the matching animation stops playing.
 */
using UnityEngine;

public partial class MainCode : MonoBehaviour {
	
	/// <summary>
	/// Reads the camera position and key input and writes prompt flags and global state.
	/// Input.GetKeyDown is true only in the frame a key went down, so presses are caught only if
	/// this runs every frame.
	/// </summary>
	private void check_vehicle_interact_positions ()
	{
		// Find nearest vehicle-enter position
		int i;
		
		// Scratch list of position indices that gets sorted by distance. Only the first 18 or 20
		// slots are used, and the array is reused for both searches.
		int[] index = new int[64];
		// Stays -1 unless a close enough entry point belongs to today's vehicle.
		vehicle_to_enter = -1;
		bool sorted;
		// Holds one distance for each of the 18 entry positions. Two positions belong to each of
		// the 9 vehicles.
		float[] vehicle_enter_distance = new float[18];
		float x, y, z;

		// Measures the straight-line distance from the camera to each entry position. Taking the
		// absolute value of each axis difference has no effect once it is squared.
		for (i = 0; i < 18; i += 1) {
			x = Mathf.Abs(main_camera.transform.position.x - vehicle_enter_positions[i].transform.position.x);
			y = Mathf.Abs(main_camera.transform.position.y - vehicle_enter_positions[i].transform.position.y);
			z = Mathf.Abs(main_camera.transform.position.z - vehicle_enter_positions[i].transform.position.z);

			vehicle_enter_distance[i] = Mathf.Sqrt(x * x + y * y + z * z);
		}
		// Starts the index list as the identity, so the sort reorders indices and leaves the
		// distances where they are.
		for (i = 0; i < 18; i += 1) {
			index[i] = i;
		}
		sorted = false;
		// Bubble sort that repeats full passes until a pass makes no swap. The comparison is
		// strict, so equal distances keep their original order and the lower index wins a tie.
		// Only index[0], the nearest position, is read afterwards.
		while (!sorted) {
			bool swapped = false;
			
			for (i = 0; i < 17; i += 1) {
				if (vehicle_enter_distance[index[i]] > vehicle_enter_distance[index[i+1]]) {
					int temp;
					temp = index[i];
					index[i] = index[i+1];
					index[i+1] = temp;
					swapped = true;
				}
			}
			if (!swapped) {
				sorted = true;
			}
		}
		// An entry point counts only within 1.4 units. Integer division by 2 turns a position into
		// a vehicle number, e.g. position 7 gives vehicle 3 and position 16 gives vehicle 8.
		if (vehicle_enter_distance[index[0]] < 1.4f) {
			vehicle_to_enter = index[0] / 2;
		}
		// When no vehicle is in range, both entry prompts are cleared.
		if (vehicle_to_enter == -1) {
			message_display.draw_message_enter_vehicle = false;
			message_display.draw_message_not_your_vehicle_today = false;
		}
		else if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 && vehicle_to_enter == 0)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02 && vehicle_to_enter == 1)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && vehicle_to_enter == 2)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && vehicle_to_enter == 3)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && vehicle_to_enter == 4)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && vehicle_to_enter == 5)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 && vehicle_to_enter == 6)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 && vehicle_to_enter == 7)
			||	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 && vehicle_to_enter == 8)) {
			
			// This is today's vehicle, but entering is allowed only while a player mode change is
			// enabled. In the disabled case, draw_message_not_your_vehicle_today is not touched
			// here.
			if (GameGlobals.player_mode_change_enabled == true) {
				message_display.draw_message_enter_vehicle = true;
				message_display.draw_message_not_your_vehicle_today = false;
			}
			else {
				message_display.draw_message_enter_vehicle = false;
			}
		}
		else {
			// The nearest vehicle is not today's, so the not-yours prompt is shown.
			// vehicle_to_enter is reset so that only today's vehicle can ever be reported as
			// enterable.
			message_display.draw_message_enter_vehicle = false;
			message_display.draw_message_not_your_vehicle_today = true;
			vehicle_to_enter = -1;
		}
		
		// Find nearest vehicle-interact position
		vehicle_interaction = -1;
		// Holds one distance for each of the 20 equipment and door interaction points, found the
		// same way as the entry points but with a 2 unit range.
		float[] vehicle_interaction_distance = new float[20];
		
		for (i = 0; i < 20; i += 1) {
			x = Mathf.Abs(main_camera.transform.position.x - vehicle_interaction_positions[i].transform.position.x);
			y = Mathf.Abs(main_camera.transform.position.y - vehicle_interaction_positions[i].transform.position.y);
			z = Mathf.Abs(main_camera.transform.position.z - vehicle_interaction_positions[i].transform.position.z);

			vehicle_interaction_distance[i] = Mathf.Sqrt(x * x + y * y + z * z);
		}
		// Reuses the index array from the entry search. Only its first 20 slots are rewritten,
		// which covers every slot this search reads.
		for (i = 0; i < 20; i += 1) {
			index[i] = i;
		}
		sorted = false;
		while (!sorted) {
			bool swapped = false;
			
			// Same stable bubble sort as above over 20 entries, so 19 neighbour comparisons per
			// pass.
			for (i = 0; i < 19; i += 1) {
				if (vehicle_interaction_distance[index[i]] > vehicle_interaction_distance[index[i+1]]) {
					int temp;
					temp = index[i];
					index[i] = index[i+1];
					index[i+1] = temp;
					swapped = true;
				}
			}
			if (!swapped) {
				sorted = true;
			}
		}
		// vehicle_interaction keeps the raw position index (0 to 19), because the door and
		// equipment logic below needs to know which side of the vehicle it is.
		if (vehicle_interaction_distance[index[0]] < 2f) {
			vehicle_interaction = index[0];
		}
		
		// Virtual vehicle-interact position based on class of vehicle
		int	vi;
		
		// All equipment and door prompts are cleared on every call, so a prompt stays visible only
		// while the branches below keep setting it. draw_message_not_your_vehicle_today is not in
		// this list.
		message_display.draw_message_take_cooler = false;
		message_display.draw_message_take_fire_drencher = false;
		message_display.draw_message_take_fire_hose = false;
		message_display.draw_message_put_back_cooler = false;
		message_display.draw_message_put_back_fire_drencher = false;
		message_display.draw_message_put_back_firehose = false;
		message_display.draw_message_open_side_doors = false;
		message_display.draw_message_close_side_doors = false;
		message_display.draw_message_close_side_door_or_take_fire_drencher = false;
		message_display.draw_message_close_side_door_or_take_firehose = false;
		message_display.draw_message_close_side_door_or_take_cooler = false;
		message_display.draw_message_close_side_door_or_put_back_fire_drencher = false;
		message_display.draw_message_close_side_door_or_put_back_firehose = false;
		message_display.draw_message_close_side_door_or_put_back_cooler = false;
		// Everything from here to the end, including the door state updates, runs only while some
		// interaction point is within 2 units.
		if (vehicle_interaction != -1) {
			// Maps the position index to a vehicle number vi in the same 0 to 8 order as the entry
			// points. Vehicles 0 and 1 have one point each, vehicles 2 to 5 have three (left,
			// right, back), and vehicles 6 to 8 have two (left, right). For example, index 9 gives
			// vi 4, and 18 or 19 fall to the final else and give vi 8.
			if (vehicle_interaction == 0) {
				vi = 0;
			}
			else if (vehicle_interaction == 1) {
				vi = 1;
			}
			else if (vehicle_interaction == 2 || vehicle_interaction == 3 || vehicle_interaction == 4) {
				vi = 2;
			}
			else if (vehicle_interaction == 5 || vehicle_interaction == 6 || vehicle_interaction == 7) {
				vi = 3;
			}
			else if (vehicle_interaction == 8 || vehicle_interaction == 9 || vehicle_interaction == 10) {
				vi = 4;
			}
			else if (vehicle_interaction == 11 || vehicle_interaction == 12 || vehicle_interaction == 13) {
				vi = 5;
			}
			else if (vehicle_interaction == 14 || vehicle_interaction == 15) {
				vi = 6;
			}
			else if (vehicle_interaction == 16 || vehicle_interaction == 17) {
				vi = 7;
			}
			else {
				vi = 8;
			}
		
			// Checks
			bool		side_door_left_open;
			// Requests gathered from this frame's key presses. They are acted on later, in the
			// Actions section, which picks the animation for today's vehicle.
			bool		side_door_right_open;
			bool		side_door_back_open;
			bool		side_door_left_close;
			bool		side_door_right_close;
			bool		side_door_back_close;
			
			side_door_left_open = false;
			side_door_right_open = false;
			side_door_back_open = false;
			side_door_left_close = false;
			side_door_right_close = false;
			side_door_back_close = false;
			// Vehicles 0 and 1 have no doors. The single point toggles the fire drencher with F,
			// depending on whether the player holds nothing.
			if (((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 &&	vi == 0) ||
				 (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02 &&	vi == 1))) {
				
				// Any held item other than NOTHING leads to the put-back branch, which sets the
				// state to NOTHING and hides the drencher HUD.
				if (GameGlobals.player_using == GameGlobals.PLAYER_USING.NOTHING) {
					message_display.draw_message_take_fire_drencher = true;
					message_display.draw_message_put_back_fire_drencher = false;
					if (Input.GetKeyDown(KeyCode.F)) {
						GameGlobals.player_using = GameGlobals.PLAYER_USING.FIRE_DRENCHER;
						// Taking the drencher always refills it to its maximum level.
						GameGlobals.fuellstand_feuerloescher = GameGlobals.fuellstand_feuerloescher_max;
						hud_feuerloescher.SetActiveRecursively(true);
					}
				}
				else {
					message_display.draw_message_take_fire_drencher = false;
					message_display.draw_message_put_back_fire_drencher = true;
					if (Input.GetKeyDown(KeyCode.F)) {
						GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
						hud_feuerloescher.SetActiveRecursively(false);
						hud_sound_feuerloescher.Stop();
						GameGlobals.feuerloescher_active = false;
					}
				}
			}
			else if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && vi == 2) ||
					(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && vi == 3) ||
					(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && vi == 4) ||
					(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && vi == 5)) {
				// The first point of each three-point group (2, 5, 8, 11) is the left door, which
				// gives access to the fire drencher. Nothing is offered for equipment until the
				// door state is exactly OPEN.
				if (vehicle_interaction == 2 || vehicle_interaction == 5 || vehicle_interaction == 8 || vehicle_interaction == 11) {
					// While the door is OPENING or CLOSING, neither branch matches, so every
					// prompt stays cleared for that frame.
					if (GameGlobals.status_klappe_links == GameGlobals.STATUS_KLAPPE.CLOSED) {
						message_display.draw_message_open_side_doors = true;
						message_display.draw_message_close_side_doors = false;
						if (Input.GetKeyDown(KeyCode.E)) {
							side_door_left_open = true;
						}
					}
					else if (GameGlobals.status_klappe_links == GameGlobals.STATUS_KLAPPE.OPEN) {
						// With the left door open, E and F are checked on their own, so one frame
						// can both request a close and swap the drencher.
						if (GameGlobals.player_using == GameGlobals.PLAYER_USING.FIRE_DRENCHER) {
							message_display.draw_message_close_side_door_or_put_back_fire_drencher = true;
							if (Input.GetKeyDown(KeyCode.E)) {
								side_door_left_close = true;
							}
							if (Input.GetKeyDown(KeyCode.F)) {
								GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
								hud_feuerloescher.SetActiveRecursively(false);
								hud_sound_feuerloescher.Stop();
								GameGlobals.feuerloescher_active = false;
							}
						}
						else {
							message_display.draw_message_close_side_door_or_take_fire_drencher = true;
							if (Input.GetKeyDown(KeyCode.E)) {
								side_door_left_close = true;
							}
							// Taking the drencher also hides the hose and cooler HUDs, so at most
							// one of the three shows after this.
							if (Input.GetKeyDown(KeyCode.F)) {
								GameGlobals.player_using = GameGlobals.PLAYER_USING.FIRE_DRENCHER;
								GameGlobals.fuellstand_feuerloescher = GameGlobals.fuellstand_feuerloescher_max;
								hud_feuerloescher.SetActiveRecursively(true);
								hud_schlauch.SetActiveRecursively(false);
								hud_fahrwerkluefter.SetActiveRecursively(false);
							}
						}
					}
				}
				// The second point of each group (3, 6, 9, 12) is the right door, where the fire
				// hose is taken or put back.
				if (vehicle_interaction == 3 || vehicle_interaction == 6 || vehicle_interaction == 9 || vehicle_interaction == 12) {
					if (GameGlobals.status_klappe_rechts == GameGlobals.STATUS_KLAPPE.CLOSED) {
						message_display.draw_message_open_side_doors = true;
						message_display.draw_message_close_side_doors = false;
						if (Input.GetKeyDown(KeyCode.E)) {
							side_door_right_open = true;
						}
					}
					else if (GameGlobals.status_klappe_rechts == GameGlobals.STATUS_KLAPPE.OPEN) {
						// Putting back the hose stops its sound and clears its active flag,
						// mirroring what is done for the drencher.
						if (GameGlobals.player_using == GameGlobals.PLAYER_USING.FIRE_HOSE) {
							message_display.draw_message_close_side_door_or_put_back_firehose = true;
							if (Input.GetKeyDown(KeyCode.E)) {
								side_door_right_close = true;
							}
							if (Input.GetKeyDown(KeyCode.F)) {
								GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
								hud_schlauch.SetActiveRecursively(false);
								hud_sound_schlauch.Stop();
								GameGlobals.wasserschlauch_active = false;
							}
						}
						else {
							message_display.draw_message_close_side_door_or_take_firehose = true;
							if (Input.GetKeyDown(KeyCode.E)) {
								side_door_right_close = true;
							}
							if (Input.GetKeyDown(KeyCode.F)) {
								GameGlobals.player_using = GameGlobals.PLAYER_USING.FIRE_HOSE;
								hud_schlauch.SetActiveRecursively(true);
								hud_fahrwerkluefter.SetActiveRecursively(false);
								hud_feuerloescher.SetActiveRecursively(false);
							}
						}
					}
				}
				// The third point of each group (4, 7, 10, 13) is the back door, where the cooler
				// is handled. Only the four TLF vehicles have a back door.
				if (vehicle_interaction == 4 || vehicle_interaction == 7 || vehicle_interaction == 10 || vehicle_interaction == 13) {
					if (GameGlobals.status_klappe_hinten == GameGlobals.STATUS_KLAPPE.CLOSED) {
						message_display.draw_message_open_side_doors = true;
						message_display.draw_message_close_side_doors = false;
						if (Input.GetKeyDown(KeyCode.E)) {
							side_door_back_open = true;
						}
					}
					else if (GameGlobals.status_klappe_hinten == GameGlobals.STATUS_KLAPPE.OPEN) {
						// Putting back the cooler only resets the held item and hides its HUD. No
						// sound or active flag is touched here.
						if (GameGlobals.player_using == GameGlobals.PLAYER_USING.COOLER) {
							message_display.draw_message_close_side_door_or_put_back_cooler = true;
							if (Input.GetKeyDown(KeyCode.E)) {
								side_door_back_close = true;
							}
							if (Input.GetKeyDown(KeyCode.F)) {
								GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
								hud_fahrwerkluefter.SetActiveRecursively(false);
							}
						}
						else {
							message_display.draw_message_close_side_door_or_take_cooler = true;
							if (Input.GetKeyDown(KeyCode.E)) {
								side_door_back_close = true;
							}
							// Taking the cooler hides the drencher and hose HUDs, but it does not
							// stop their sounds or clear their active flags.
							if (Input.GetKeyDown(KeyCode.F)) {
								GameGlobals.player_using = GameGlobals.PLAYER_USING.COOLER;
								hud_fahrwerkluefter.SetActiveRecursively(true);
								hud_feuerloescher.SetActiveRecursively(false);
								hud_schlauch.SetActiveRecursively(false);
							}
						}
					}
				}
			}
			else if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 && vi == 6) ||
					(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 && vi == 7) ||
					(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 && vi == 8)) {

				// Panther vehicles offer doors only, with no equipment. An even index (14, 16, 18)
				// is the left door and an odd index (15, 17, 19) is the right door.
				if (vehicle_interaction == 14 || vehicle_interaction == 16 || vehicle_interaction == 18) {
					if (GameGlobals.status_klappe_links == GameGlobals.STATUS_KLAPPE.CLOSED) {
						message_display.draw_message_open_side_doors = true;
						message_display.draw_message_close_side_doors = false;
						if (Input.GetKeyDown(KeyCode.E)) {
							side_door_left_open = true;
						}
					}
					else if (GameGlobals.status_klappe_links == GameGlobals.STATUS_KLAPPE.OPEN) {
						message_display.draw_message_open_side_doors = false;
						message_display.draw_message_close_side_doors = true;
						if (Input.GetKeyDown(KeyCode.E)) {
							side_door_left_close = true;
						}
					}
					else {
						message_display.draw_message_open_side_doors = false;
						message_display.draw_message_close_side_doors = false;
					}
				}
				// Unlike the TLF branch, an OPENING or CLOSING door explicitly clears both door
				// prompts.
				if (vehicle_interaction == 15 || vehicle_interaction == 17 || vehicle_interaction == 19) {
					if (GameGlobals.status_klappe_rechts == GameGlobals.STATUS_KLAPPE.CLOSED) {
						message_display.draw_message_open_side_doors = true;
						message_display.draw_message_close_side_doors = false;
						if (Input.GetKeyDown(KeyCode.E)) {
							side_door_right_open = true;
						}
					}
					else if (GameGlobals.status_klappe_rechts == GameGlobals.STATUS_KLAPPE.OPEN) {
						message_display.draw_message_open_side_doors = false;
						message_display.draw_message_close_side_doors = true;
						if (Input.GetKeyDown(KeyCode.E)) {
							side_door_right_close = true;
						}
					}
					else {
						message_display.draw_message_open_side_doors = false;
						message_display.draw_message_close_side_doors = false;
					}
				}
			}
			else {
				// The nearest interaction point belongs to a vehicle other than today's, so the
				// not-yours prompt is raised even when the entry-point search cleared it.
				message_display.draw_message_not_your_vehicle_today = true;
			}
			
			
			// Actions
			if (side_door_left_open) {
				// The door status fields in GameGlobals are shared by all vehicles. Which
				// vehicle's animation runs is chosen from player_vehicle_today alone, not from vi.
				// For vehicles 0 and 1 no animation matches, but the status would still be set.
				if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09) {
					panther_f09_klappe_links_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10) {
					panther_f10_klappe_links_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11) {
					panther_f11_klappe_links_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03) {
					tlf_f03_klappe_links_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04) {
					tlf_f04_klappe_links_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05) {
					tlf_f05_klappe_links_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) {
					tlf_f06_klappe_links_anim.Play("open");
				}
				// The status becomes OPENING whether or not an animation was started. It becomes
				// OPEN only through the animation check below.
				GameGlobals.status_klappe_links = GameGlobals.STATUS_KLAPPE.OPENING;
			}
			if (side_door_right_open) {
				if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09) {
					panther_f09_klappe_rechts_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10) {
					panther_f10_klappe_rechts_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11) {
					panther_f11_klappe_rechts_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03) {
					tlf_f03_klappe_rechts_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04) {
					tlf_f04_klappe_rechts_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05) {
					tlf_f05_klappe_rechts_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) {
					tlf_f06_klappe_rechts_anim.Play("open");
				}
				GameGlobals.status_klappe_rechts = GameGlobals.STATUS_KLAPPE.OPENING;
			}
			// The back door list holds only the TLF vehicles, matching the only branch that can
			// set side_door_back_open.
			if (side_door_back_open) {
				if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03) {
					tlf_f03_klappe_hinten_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04) {
					tlf_f04_klappe_hinten_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05) {
					tlf_f05_klappe_hinten_anim.Play("open");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) {
					tlf_f06_klappe_hinten_anim.Play("open");
				}
				// The back door enters OPENING, which the check below later settles to OPEN.
				GameGlobals.status_klappe_hinten = GameGlobals.STATUS_KLAPPE.OPENING;
			}
			// Closing mirrors opening: the "close" clip is played and the status becomes CLOSING
			// until the clip ends.
			if (side_door_left_close) {
				if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09) {
					panther_f09_klappe_links_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10) {
					panther_f10_klappe_links_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11) {
					panther_f11_klappe_links_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03) {
					tlf_f03_klappe_links_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04) {
					tlf_f04_klappe_links_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05) {
					tlf_f05_klappe_links_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) {
					tlf_f06_klappe_links_anim.Play("close");
				}
				GameGlobals.status_klappe_links = GameGlobals.STATUS_KLAPPE.CLOSING;
			}
			if (side_door_right_close) {
				if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09) {
					panther_f09_klappe_rechts_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10) {
					panther_f10_klappe_rechts_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11) {
					panther_f11_klappe_rechts_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03) {
					tlf_f03_klappe_rechts_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04) {
					tlf_f04_klappe_rechts_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05) {
					tlf_f05_klappe_rechts_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) {
					tlf_f06_klappe_rechts_anim.Play("close");
				}
				GameGlobals.status_klappe_rechts = GameGlobals.STATUS_KLAPPE.CLOSING;
			}
			if (side_door_back_close) {
				if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03) {
					tlf_f03_klappe_hinten_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04) {
					tlf_f04_klappe_hinten_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05) {
					tlf_f05_klappe_hinten_anim.Play("close");
				}
				else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06) {
					tlf_f06_klappe_hinten_anim.Play("close");
				}
				GameGlobals.status_klappe_hinten = GameGlobals.STATUS_KLAPPE.CLOSING;
			}
		
		// Check state of side doors
		if (GameGlobals.status_klappe_links == GameGlobals.STATUS_KLAPPE.OPENING) {
		    // An OPENING door becomes OPEN on the first check where today's vehicle's "open" clip
		    // is not playing. If today's vehicle is not in this list, no clause can be true and
		    // the status stays OPENING.
		    if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 && !panther_f09_klappe_links_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 && !panther_f10_klappe_links_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 && !panther_f11_klappe_links_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && !tlf_f03_klappe_links_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && !tlf_f04_klappe_links_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && !tlf_f05_klappe_links_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && !tlf_f06_klappe_links_anim.IsPlaying("open"))) {
				GameGlobals.status_klappe_links = GameGlobals.STATUS_KLAPPE.OPEN;
		    }
		}
		// The same settling rule for closing: CLOSING becomes CLOSED once today's "close" clip
		// stops.
		if (GameGlobals.status_klappe_links == GameGlobals.STATUS_KLAPPE.CLOSING) {
		    if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 && !panther_f09_klappe_links_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 && !panther_f10_klappe_links_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 && !panther_f11_klappe_links_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && !tlf_f03_klappe_links_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && !tlf_f04_klappe_links_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && !tlf_f05_klappe_links_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && !tlf_f06_klappe_links_anim.IsPlaying("close"))) {
				GameGlobals.status_klappe_links = GameGlobals.STATUS_KLAPPE.CLOSED;
		    }
		}
		// The right door settles the same way as the left, using the right-door animations.
		if (GameGlobals.status_klappe_rechts == GameGlobals.STATUS_KLAPPE.OPENING) {
		    if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 && !panther_f09_klappe_rechts_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 && !panther_f10_klappe_rechts_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 && !panther_f11_klappe_rechts_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && !tlf_f03_klappe_rechts_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && !tlf_f04_klappe_rechts_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && !tlf_f05_klappe_rechts_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && !tlf_f06_klappe_rechts_anim.IsPlaying("open"))) {
				GameGlobals.status_klappe_rechts = GameGlobals.STATUS_KLAPPE.OPEN;
		    }
		}
		if (GameGlobals.status_klappe_rechts == GameGlobals.STATUS_KLAPPE.CLOSING) {
		    if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 && !panther_f09_klappe_rechts_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 && !panther_f10_klappe_rechts_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 && !panther_f11_klappe_rechts_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && !tlf_f03_klappe_rechts_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && !tlf_f04_klappe_rechts_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && !tlf_f05_klappe_rechts_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && !tlf_f06_klappe_rechts_anim.IsPlaying("close"))) {
				GameGlobals.status_klappe_rechts = GameGlobals.STATUS_KLAPPE.CLOSED;
		    }
		}
		// The back door settles only for the TLF vehicles, because only they have back-door
		// animations.
		if (GameGlobals.status_klappe_hinten == GameGlobals.STATUS_KLAPPE.OPENING) {
		    if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && !tlf_f03_klappe_hinten_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && !tlf_f04_klappe_hinten_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && !tlf_f05_klappe_hinten_anim.IsPlaying("open")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && !tlf_f06_klappe_hinten_anim.IsPlaying("open"))) {
				GameGlobals.status_klappe_hinten = GameGlobals.STATUS_KLAPPE.OPEN;
		    }
		}
		// The back door's CLOSING state becomes CLOSED once the TLF close clip stops. This is the
		// last state step and runs after any new request made in this same call.
		if (GameGlobals.status_klappe_hinten == GameGlobals.STATUS_KLAPPE.CLOSING) {
		    if ((GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 && !tlf_f03_klappe_hinten_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 && !tlf_f04_klappe_hinten_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 && !tlf_f05_klappe_hinten_anim.IsPlaying("close")) ||
		    	(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 && !tlf_f06_klappe_hinten_anim.IsPlaying("close"))) {
				GameGlobals.status_klappe_hinten = GameGlobals.STATUS_KLAPPE.CLOSED;
		    }
		}
		}
	}
}
