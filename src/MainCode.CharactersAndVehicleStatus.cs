/*
 * Fills the shared AI character table for the current game phase, runs the fence check where the
 * player's command vehicle reports marked holes, switches station characters to looping idle
 * motions once their current motions end, and decides which vehicles are player-driven and which
 * stay as AI models. State is shared through GameGlobals (ai_character_list, ai_character_count,
 * holes_in_fence_left and holes_in_fence_today, player_vehicle_today) and through MainCode fields
 * such as alarmierte_fahrzeuge, alarm_character_florian_id, loch_id and ausrufezeichen.
 * move_all_characters_to_idle_positions expects slots 4 to 9 as get_characters lays them out for
 * NEUEN_TAG_STARTEN, and the ALARMIERUNG case appends after those same ten slots.
 * set_vehicle_status finishes all activation changes before it calls
 * get_vehicle_interact_positions.
 */
using UnityEngine;
using System;

public partial class MainCode : MonoBehaviour
{
	/// <summary>
	/// Fills GameGlobals.ai_character_list from children of AI_Characters according to
	/// main_game_state and sets ai_character_count to the number of slots written. In any other
	/// state the list and count are left unchanged. Every lookup goes through
	/// transform.Find(...).gameObject, so a renamed or missing child makes Find return null and the
	/// .gameObject access throws.
	/// </summary>
	void get_characters()
	{
		GameObject character;
		// Tutorial layout: one group is activated and its seven named children fill slots 0 to 6.
		if( GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TUTORIAL1_INIT )
		{
			character = AI_Characters.transform.Find( "Tutorial1" ).gameObject;
			character.SetActiveRecursively( true );
			GameGlobals.ai_character_list[ 0 ] = character.transform.Find( "chef" ).gameObject;
			GameGlobals.ai_character_list[ 1 ] = character.transform.Find( "kollege1" ).gameObject;
			GameGlobals.ai_character_list[ 2 ] = character.transform.Find( "kollege2" ).gameObject;
			GameGlobals.ai_character_list[ 3 ] = character.transform.Find( "kollege3" ).gameObject;
			GameGlobals.ai_character_list[ 4 ] = character.transform.Find( "kollege4" ).gameObject;
			GameGlobals.ai_character_list[ 5 ] = character.transform.Find( "kollege5" ).gameObject;
			GameGlobals.ai_character_list[ 6 ] = character.transform.Find( "kollege6" ).gameObject;
			GameGlobals.ai_character_count = 7;
		}
		else if( GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.NEUEN_TAG_STARTEN)
		{
			// The int overload of Random.Range excludes the upper bound, so r is 0 to 3 and the
			// default case is the "_4" variant.
			int r = UnityEngine.Random.Range( 0, 4 );
			switch( r )
			{
				case 0:
					character = AI_Characters.transform.Find( "Arbeitstag_normal_1" ).gameObject;
					break;
				case 1:
					character = AI_Characters.transform.Find( "Arbeitstag_normal_2" ).gameObject;
					break;
				case 2:
					character = AI_Characters.transform.Find( "Arbeitstag_normal_3" ).gameObject;
					break;
				default:
					character = AI_Characters.transform.Find( "Arbeitstag_normal_4" ).gameObject;
					break;
			}

			character.SetActiveRecursively( true );
			// Slots 0 to 3 come from the randomly chosen group. Slots 4 to 9 come from a second
			// group that is activated alongside it, so both groups are visible at the same time.
			GameGlobals.ai_character_list[ 0 ] = character.transform.Find( "kollege1" ).gameObject;
			GameGlobals.ai_character_list[ 1 ] = character.transform.Find( "kollege2" ).gameObject;
			GameGlobals.ai_character_list[ 2 ] = character.transform.Find( "kollege3" ).gameObject;
			GameGlobals.ai_character_list[ 3 ] = character.transform.Find( "kollege4" ).gameObject;

			// This slot order (4 to 9) is what move_all_characters_to_idle_positions indexes into,
			// so reordering these lines changes which character receives which idle motion.
			character = AI_Characters.transform.Find( "Arbeitstag_Besprechung" ).gameObject;
			character.SetActiveRecursively( true );
			
			GameGlobals.ai_character_list[ 4 ] = character.transform.Find( "chef" ).gameObject;
			GameGlobals.ai_character_list[ 5 ] = character.transform.Find( "kollege1" ).gameObject;
			GameGlobals.ai_character_list[ 6 ] = character.transform.Find( "kollege2" ).gameObject;
			GameGlobals.ai_character_list[ 7 ] = character.transform.Find( "kollege3" ).gameObject;
			GameGlobals.ai_character_list[ 8 ] = character.transform.Find( "kollege4" ).gameObject;
			GameGlobals.ai_character_list[ 9 ] = character.transform.Find( "kollege5" ).gameObject;
			// Ten slots here is also the base offset that the ALARMIERUNG case appends to.
			GameGlobals.ai_character_count = 10;	
		}
		else if( GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.ALARMIERUNG)
		{
			// Starts at 10 so alarm characters go after the ten slots filled at day start. Slots 0
			// to 9 are not rewritten here, so they keep whatever an earlier call stored.
			// alarm_character_florian_id is indexed with character_count - 10, which makes it a
			// zero-based list that runs in parallel with the alarm slots.
			int character_count = 10;			
			
			// Each alerted vehicle adds its characters in fixed FLORIAN order. Example: with only
			// FLORIAN_1 and FLORIAN_3 alerted, slot 10 holds the f01 driver with id[0]=FLORIAN_1,
			// slot 11 holds the f03 driver with id[1]=FLORIAN_3, slot 12 holds the f03 second
			// character with id[2]=FLORIAN_3, and the final count is 13.
			if( alarmierte_fahrzeuge[ FLORIAN_1 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f01_fahrer" ).gameObject;
				// The motion is rewound to time 0 and set to autoplay so the alarm animation
				// starts from the beginning whenever the character is used.
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				character.SetActiveRecursively( true );
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_1;
				character_count++;
			}
			if( alarmierte_fahrzeuge[ FLORIAN_2 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f02_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_2;
				character_count++;
			}

			// Vehicles 3 to 7 add two characters each, and both carry the same FLORIAN id so both
			// map back to one vehicle. Vehicles 1, 2 and 8 to 11 add one each. With all eleven
			// alerted the count reaches 10 + 2 + 10 + 4 = 26, so ai_character_list needs at least
			// 26 entries and alarm_character_florian_id at least 16.
			if( alarmierte_fahrzeuge[ FLORIAN_3 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f03_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_3;
				character_count++;
				
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f03_beifahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_3;
				character_count++;	
			}

			if( alarmierte_fahrzeuge[ FLORIAN_4 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f04_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_4;
				character_count++;
				
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f04_beifahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_4;
				character_count++;	
			}

			if( alarmierte_fahrzeuge[ FLORIAN_5 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f05_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_5;
				character_count++;
				
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f05_beifahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_5;
				character_count++;	
			}
			
			if( alarmierte_fahrzeuge[ FLORIAN_6 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f06_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_6;
				character_count++;
				
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f06_beifahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_6;
				character_count++;	
			}

			if( alarmierte_fahrzeuge[ FLORIAN_7 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f07_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_7;
				character_count++;
				
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f07_beifahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_7;
				character_count++;	
			}
			
			if( alarmierte_fahrzeuge[ FLORIAN_8 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f08_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_8;
				character_count++;
			}

			if( alarmierte_fahrzeuge[ FLORIAN_9 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f09_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_9;
				character_count++;
			}

			if( alarmierte_fahrzeuge[ FLORIAN_10 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f10_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_10;
				character_count++;
			}

			if( alarmierte_fahrzeuge[ FLORIAN_11 ] == true )
			{
				character = AI_Characters.transform.Find( "Arbeitstag_Alarm/kollege_alarm_f11_fahrer" ).gameObject;
				character.SetActiveRecursively( true );
				character.GetComponent<MotionPlayer>().SetTime( 0.0f );
				character.GetComponent<MotionPlayer>().autoplay = true;
				GameGlobals.ai_character_list[ character_count ] = character;
				alarm_character_florian_id[ character_count - 10 ] = FLORIAN_11;
				character_count++;
			}

			// The published count equals the highest filled slot plus one. It is 10 if no vehicle
			// is alerted.
			GameGlobals.ai_character_count = character_count;
		}
	}
	
		
	/// <summary>
	/// Input.GetKeyDown is true only in the frame the key goes down, so this check must run every
	/// frame to catch the F press. It does nothing unless the check is active, holes remain, and
	/// today's vehicle is one of the two EINSATZLEITUNG vehicles.
	/// </summary>
	void zaunkontrolle_main()
	{
		int 	i;
		float 	player_x;
		float 	player_z;
		float	entfernung;
		
		
		// holes_in_fence_left counts down as holes are reported. At 0 the method returns before it
		// touches the message flag, so the flag keeps its last value.
		if( zaunkontrolle_active == false || GameGlobals.holes_in_fence_left == 0 )
			return;

		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01
				&&
	       	GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02 )
		return;
		

		// The player position comes from whichever of the two command vehicles is driven today.
		// The guard above rules out any other vehicle.
		if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 )
		{
			player_x = fahrzeug_einsatzleitung_florian_01.transform.position.x;
			player_z = fahrzeug_einsatzleitung_florian_01.transform.position.z;
		}
		else
		{
			player_x = fahrzeug_einsatzleitung_florian_02.transform.position.x;
			player_z = fahrzeug_einsatzleitung_florian_02.transform.position.z;
		}


		// The flag is cleared on each pass and set again only while some unreported hole is in
		// range, so the prompt disappears as soon as the vehicle drives away.
		message_display.draw_message_report_fence_bug = false; 
		// loch_id has holes_in_fence_today entries, and each holds an index into ausrufezeichen. A
		// value of -1 marks a hole that has already been reported, and the loop skips it.
		for( i = 0; i < GameGlobals.holes_in_fence_today; i++ )
		{
			if( loch_id[ i ] != -1 )
			{
				// Distance is measured in the horizontal x/z plane only, so height differences are
				// ignored. Example: player at (0, 0) and marker at (6, 8) gives sqrt(36 + 64) =
				// 10.
				entfernung = Mathf.Sqrt( 	(player_x - ausrufezeichen[ loch_id[ i ] ].transform.position.x)
						                    *
						                    (player_x - ausrufezeichen[ loch_id[ i ] ].transform.position.x)
						                    + 
						                    (player_z - ausrufezeichen[ loch_id[ i ] ].transform.position.z)
						                    *
						                    (player_z - ausrufezeichen[ loch_id[ i ] ].transform.position.z)
				                         );

				// The comparison is strict, so the distance of exactly 10 in the example above is
				// out of range.
				if( entfernung < 10 )
				{
					message_display.draw_message_report_fence_bug = true;
					// Reporting hides the marker, sets the slot to -1 so it is not counted again,
					// and decrements holes_in_fence_left. The loop keeps going, so a later
					// in-range hole can set the flag again. Because GetKeyDown stays true for the
					// whole frame, one press reports every hole in range.
					if( Input.GetKeyDown( KeyCode.F ) )
					{
						ausrufezeichen[ loch_id[ i ] ].active = false;
						loch_id[ i ] = -1;
						message_display.draw_message_report_fence_bug = false; 
						GameGlobals.holes_in_fence_left--;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Meant to be polled: it returns early until every character in slots 4 to 9 has reached the
	/// end of its current motion. Once that happens it sets the guard flag first, so the idle setup
	/// below runs only once. Slots 4 to 9 must be filled, as get_characters does for
	/// NEUEN_TAG_STARTEN, or GetComponent is called on a null entry.
	/// </summary>
	void move_all_characters_to_idle_positions()
	{
		int i;
		
		if( characters_all_at_idle_positions == true )
			return;
		
		// A single slot whose motion is still running delays the switch for all six characters.
		for( i = 4; i < 10; i++ )
		{
			if( GameGlobals.ai_character_list[ i ].GetComponent<MotionPlayer>().EndReached() == false )
				return;
		}
		
		// chef sitzt im Büro
		characters_all_at_idle_positions = true;
		// motionFilename and playbackMode are changed before Start() is invoked, so Start sees the
		// new motion and repeat mode.
		GameGlobals.ai_character_list[ 4 ].GetComponent<MotionPlayer>().motionFilename = "chef_idle_buero";
		GameGlobals.ai_character_list[ 4 ].GetComponent<MotionPlayer>().playbackMode =
		    MotionPlayer.PlaybackMode.Repeat;
		GameGlobals.ai_character_list[ 4 ].GetComponent<MotionPlayer>().Start();

		// Disabling the MotionPlayer component stops Unity from calling its update methods, so
		// slots 5 and 6 stay in the pose where their last motion ended.
		GameGlobals.ai_character_list[ 5 ].GetComponent<MotionPlayer>().enabled = false;
		GameGlobals.ai_character_list[ 6 ].GetComponent<MotionPlayer>().enabled = false;

		// Kollege 3 sitzt auf WC
		GameGlobals.ai_character_list[ 7 ].GetComponent<MotionPlayer>().motionFilename = "feuerwehrmann_idle_wc";
		GameGlobals.ai_character_list[ 7 ].GetComponent<MotionPlayer>().playbackMode =
		    MotionPlayer.PlaybackMode.Repeat;
		GameGlobals.ai_character_list[ 7 ].GetComponent<MotionPlayer>().Start();
		
		// Kollege 4 schaut auf Leitstelle
		GameGlobals.ai_character_list[ 8 ].GetComponent<MotionPlayer>().motionFilename = "feuerwehrmann_idle_zentrale_01";
		GameGlobals.ai_character_list[ 8 ].GetComponent<MotionPlayer>().playbackMode =
		    MotionPlayer.PlaybackMode.Repeat;
		GameGlobals.ai_character_list[ 8 ].GetComponent<MotionPlayer>().Start();
		
		// Kollege 5 in der Zentrale
		GameGlobals.ai_character_list[ 9 ].GetComponent<MotionPlayer>().motionFilename = "feuerwehrmann_idle_zentrale_02";
		GameGlobals.ai_character_list[ 9 ].GetComponent<MotionPlayer>().playbackMode =
		    MotionPlayer.PlaybackMode.Repeat;
		GameGlobals.ai_character_list[ 9 ].GetComponent<MotionPlayer>().Start();
		
	}

	/// <summary>
	/// Works in three passes. First every AI vehicle model is activated. Then every drivable
	/// vehicle except today's has its controller disabled, its body_main hierarchy deactivated and
	/// its root deactivated. Finally, for today's vehicle, its AI twin is hidden and the drivable
	/// copy is switched back on. RTW florian_07 and NAW florian_08 have only AI models here and are
	/// never hidden. If player_vehicle_today matches none of the nine drivable vehicles, all AI
	/// models stay active and all drivable copies stay off.
	/// </summary>
	void set_vehicle_status()
	{
		GameObject body_main;


		// Reactivating every AI model first undoes any hiding from an earlier call, so only the
		// player branch below decides which one is off.
		ai_fahrzeug_einsatzleitung_florian_01.SetActiveRecursively( true );
		ai_fahrzeug_einsatzleitung_florian_02.SetActiveRecursively( true );
		ai_fahrzeug_tlf_florian_03.SetActiveRecursively( true );
		ai_fahrzeug_tlf_florian_04.SetActiveRecursively( true );
		ai_fahrzeug_tlf_florian_05.SetActiveRecursively( true );
		ai_fahrzeug_tlf_florian_06.SetActiveRecursively( true );
		ai_fahrzeug_rtw_florian_07.SetActiveRecursively( true );
		ai_fahrzeug_naw_florian_08.SetActiveRecursively( true );
		ai_fahrzeug_panther_florian_09.SetActiveRecursively( true );
		ai_fahrzeug_panther_florian_10.SetActiveRecursively( true );
		ai_fahrzeug_panther_florian_11.SetActiveRecursively( true );

		// The same four steps repeat for each drivable vehicle: controller off, body_main found
		// and deactivated with its children, then the root object deactivated.
		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 )
		{
			fahrzeug_controller_einsatzleitung_f01.enabled = false;
			body_main = fahrzeug_einsatzleitung_florian_01.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_einsatzleitung_florian_01.active = false;
		}

		if (GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02 )
		{
			fahrzeug_controller_einsatzleitung_f02.enabled = false;
			body_main = fahrzeug_einsatzleitung_florian_02.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_einsatzleitung_florian_02.active = false;
		}
		
		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 )
		{
			fahrzeug_controller_tlf_f03.enabled = false;
			body_main = fahrzeug_tlf_florian_03.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_tlf_florian_03.active = false;
		}
		
		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 )
		{
			fahrzeug_controller_tlf_f04.enabled = false;
			body_main = fahrzeug_tlf_florian_04.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_tlf_florian_04.active = false;
		}
		
		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 )
		{
			fahrzeug_controller_tlf_f05.enabled = false;
			body_main = fahrzeug_tlf_florian_05.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_tlf_florian_05.active = false;
		}
		
		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 )
		{
			fahrzeug_controller_tlf_f06.enabled = false;
			body_main = fahrzeug_tlf_florian_06.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_tlf_florian_06.active = false;
		}
		
		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 )
		{
			fahrzeug_controller_panther_f09.enabled = false;
			body_main = fahrzeug_panther_florian_09.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_panther_florian_09.active = false;
		}
		
		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 )
		{
			fahrzeug_controller_panther_f10.enabled = false;
			body_main = fahrzeug_panther_florian_10.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_panther_florian_10.active = false;
		}
		
		if( GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 )
		{
			fahrzeug_controller_panther_f11.enabled = false;
			body_main = fahrzeug_panther_florian_11.transform.Find("body_main").gameObject;
			body_main.SetActiveRecursively( false );
			fahrzeug_panther_florian_11.active = false;
		}

		// Only one branch can match. The drivable copy is reactivated from root to body_main and
		// then recursively, which restores it even if an earlier call with a different vehicle had
		// hidden it. The controller is enabled last, after the object it drives is active.
		if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 )
		{
			// The AI twin of the player's vehicle is turned off so the vehicle does not appear
			// twice.
			ai_fahrzeug_einsatzleitung_florian_01.SetActiveRecursively( false );
			body_main = fahrzeug_einsatzleitung_florian_01.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_einsatzleitung_florian_01.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_einsatzleitung_f01.enabled = true;
		}
		else if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02 )
		{
			ai_fahrzeug_einsatzleitung_florian_02.SetActiveRecursively( false );
			body_main = fahrzeug_einsatzleitung_florian_02.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_einsatzleitung_florian_02.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_einsatzleitung_f02.enabled = true;
		}
		else if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03 )
		{
			ai_fahrzeug_tlf_florian_03.SetActiveRecursively( false );
			body_main = fahrzeug_tlf_florian_03.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_tlf_florian_03.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_tlf_f03.enabled = true;
		}
		else if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04 )
		{
			ai_fahrzeug_tlf_florian_04.SetActiveRecursively( false );
			body_main = fahrzeug_tlf_florian_04.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_tlf_florian_04.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_tlf_f04.enabled = true;
		}
		else if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05 )
		{
			ai_fahrzeug_tlf_florian_05.SetActiveRecursively( false );
			body_main = fahrzeug_tlf_florian_05.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_tlf_florian_05.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_tlf_f05.enabled = true;
		}
		else if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06 )
		{
			ai_fahrzeug_tlf_florian_06.SetActiveRecursively( false );
			body_main = fahrzeug_tlf_florian_06.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_tlf_florian_06.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_tlf_f06.enabled = true;
		}
		else if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09 )
		{
			ai_fahrzeug_panther_florian_09.SetActiveRecursively( false );
			body_main = fahrzeug_panther_florian_09.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_panther_florian_09.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_panther_f09.enabled = true;
		}
		else if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10 )
		{
			ai_fahrzeug_panther_florian_10.SetActiveRecursively( false );
			body_main = fahrzeug_panther_florian_10.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_panther_florian_10.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_panther_f10.enabled = true;
		}
		else if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11 )
		{
			ai_fahrzeug_panther_florian_11.SetActiveRecursively( false );
			body_main = fahrzeug_panther_florian_11.transform.Find("body_main").gameObject;
			body_main.active = true;
			fahrzeug_panther_florian_11.active = true;
			body_main.SetActiveRecursively( true );
			fahrzeug_controller_panther_f11.enabled = true;
		}
		
		// Runs after every active/inactive change above, so the interaction positions are gathered
		// from the final vehicle setup.
		get_vehicle_interact_positions();
	}
}
