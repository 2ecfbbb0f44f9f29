/*
 * Handles the player's per-frame input and moves the player between free flight, walking, and the
 * inside and outside vehicle views. main_player_control reads keys and mouse buttons and calls
 * switch_player_mode. That method calls enter or exit on the vehicle controller picked by
 * GameGlobals.active_vehicle, turns the matching camera script and the Player object on or off,
 * clears the tool HUDs, and then stores the new mode in GameGlobals.player_mode. Nearly all shared
 * state lives in GameGlobals flags and in the draw flags of message_display, which are set or
 * cleared every frame. check_alarm_enter_vehicles watches the alarm characters from list index 10
 * upward and starts each AI vehicle's playback once its characters have reached their destination.
 */
using UnityEngine;

public partial class MainCode : MonoBehaviour {

/// <summary>
/// Every branch compares the requested mode against GameGlobals.player_mode, which still holds the
/// old mode here because it is only overwritten at the very end. The ifs are not chained with else,
/// but only one can match since new_player_mode is a single value. Only the LAUFEN branch can
/// return early and leave the stored mode unchanged.
/// </summary>
void switch_player_mode(GameGlobals.Player_Mode new_player_mode)
{
    // When mode changes are disabled the method does nothing at all, not even the final store of
    // the new mode.
    if (GameGlobals.player_mode_change_enabled == false)
    {
        return;
    }

    // Only the LAUFEN branch reads this. It starts false, so asking for LAUFEN while already
    // walking falls into the return further down and changes nothing.
    bool vehicle_exit_enabled = false;

    // FREEFLIGHT ACTIVE
    if (new_player_mode == GameGlobals.Player_Mode.FREEFLIGHT)
    {
        //if a vehicle is active: Fahrzeug exit
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE || GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)
        {
            // Only one of these comparisons can match. If active_vehicle is none of them, no
            // controller is called. The bool that fahrzeug_exit returns is discarded here, so free
            // flight is entered whatever the controller answers, unlike the LAUFEN branch below.
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01) fahrzeug_controller_einsatzleitung_f01.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02) fahrzeug_controller_einsatzleitung_f02.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03) fahrzeug_controller_tlf_f03.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04) fahrzeug_controller_tlf_f04.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05) fahrzeug_controller_tlf_f05.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06) fahrzeug_controller_tlf_f06.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09) fahrzeug_controller_panther_f09.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10) fahrzeug_controller_panther_f10.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11) fahrzeug_controller_panther_f11.fahrzeug_exit();
        }

        // Dashboard buttons and all three tool HUDs are hidden and player_using is reset. This
        // stops a held extinguisher, hose or cooler from staying selected while flying.
        amaturenbrett_std_buttons.SetActiveRecursively(false);
        amaturenbrett_cobra_buttons.SetActiveRecursively(false);
        hud_feuerloescher.SetActiveRecursively(false);
        hud_schlauch.SetActiveRecursively(false);
        hud_fahrwerkluefter.SetActiveRecursively(false);
        GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;

        // The free flight camera script becomes the only active camera script. The walking Player
        // object is deactivated so it no longer takes input or moves.
        freeflight_camera_script.enabled = true;
        inside_camera_script.enabled = false;
        outside_camera_script.enabled = false;
        Player.SetActiveRecursively(false);

        // This is raised for other code that reads GameGlobals. Nothing in this file clears it.
        GameGlobals.player_mode_has_changed = true;
    }

    // LAUFEN ACTIVE
    if (new_player_mode == GameGlobals.Player_Mode.LAUFEN)
    {
        //if a vehicle is active: Fahrzeug exit
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE || GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)
        {
            // Unlike the free flight branch, the bool from fahrzeug_exit decides the outcome here.
            // A false result leaves vehicle_exit_enabled false, and the method returns with the
            // player still in the vehicle.
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01) vehicle_exit_enabled = fahrzeug_controller_einsatzleitung_f01.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02) vehicle_exit_enabled = fahrzeug_controller_einsatzleitung_f02.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03) vehicle_exit_enabled = fahrzeug_controller_tlf_f03.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04) vehicle_exit_enabled = fahrzeug_controller_tlf_f04.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05) vehicle_exit_enabled = fahrzeug_controller_tlf_f05.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06) vehicle_exit_enabled = fahrzeug_controller_tlf_f06.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09) vehicle_exit_enabled = fahrzeug_controller_panther_f09.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10) vehicle_exit_enabled = fahrzeug_controller_panther_f10.fahrzeug_exit();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11) vehicle_exit_enabled = fahrzeug_controller_panther_f11.fahrzeug_exit();
        }
        else if (GameGlobals.player_mode == GameGlobals.Player_Mode.FREEFLIGHT)
        {
            // Free flight has no vehicle to leave, so switching to walking from it always goes
            // ahead.
            vehicle_exit_enabled = true;
        }
        
        // All camera scripts are disabled because walking uses the Player object's own view, which
        // is reactivated here. As when entering a vehicle, the tool HUDs are hidden and
        // player_using is reset.
        if (vehicle_exit_enabled == true)
        {
            amaturenbrett_std_buttons.SetActiveRecursively(false);
            amaturenbrett_cobra_buttons.SetActiveRecursively(false);
            freeflight_camera_script.enabled = false;
            inside_camera_script.enabled = false;
            outside_camera_script.enabled = false;
            Player.SetActiveRecursively(true);

            GameGlobals.player_mode_has_changed = true;
            hud_feuerloescher.SetActiveRecursively(false);
            hud_schlauch.SetActiveRecursively(false);
            hud_fahrwerkluefter.SetActiveRecursively(false);
            GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
        }
        else
        {
            // This returns before player_mode is stored, so a refused exit keeps the old vehicle
            // mode. main_player_control depends on this: after requesting LAUFEN, it checks
            // player_mode to decide whether to hide the minimap.
            return;
        }
    }

    // FAHRZEUG_INSIDE ACTIVE
    if (new_player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE)
    {
        //if the player is in LAUFEN or FREEFLIGHT, enter a vehicle
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.LAUFEN || GameGlobals.player_mode == GameGlobals.Player_Mode.FREEFLIGHT)
        {
            // fahrzeug_enter is only called when coming from walking or free flight. Switching
            // between the inside and outside views does not enter the vehicle again. The return
            // value of fahrzeug_enter is not used.
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01) fahrzeug_controller_einsatzleitung_f01.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02) fahrzeug_controller_einsatzleitung_f02.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03) fahrzeug_controller_tlf_f03.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04) fahrzeug_controller_tlf_f04.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05) fahrzeug_controller_tlf_f05.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06) fahrzeug_controller_tlf_f06.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09) fahrzeug_controller_panther_f09.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10) fahrzeug_controller_panther_f10.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11) fahrzeug_controller_panther_f11.fahrzeug_enter();
        }

        // This is guarded so that asking for the current view again does nothing. Coming from
        // FAHRZEUG_OUTSIDE skips the enter call above but still runs this block, which swaps to
        // the inside camera and resets it.
        if (GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_INSIDE)
        {
            freeflight_camera_script.enabled = false;
            inside_camera_script.enabled = true;
            outside_camera_script.enabled = false;
            Player.SetActiveRecursively(false);
            GameGlobals.player_mode_has_changed = true;
            hud_feuerloescher.SetActiveRecursively(false);
            hud_schlauch.SetActiveRecursively(false);
            hud_fahrwerkluefter.SetActiveRecursively(false);
            GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;

            //stop sounds
            hud_sound_feuerloescher.Stop();
            // Both tool sounds are stopped and both active flags cleared. player_using has just
            // been set to NOTHING, so the HUD code in main_player_control would no longer stop
            // them itself.
            hud_sound_schlauch.Stop();
            GameGlobals.feuerloescher_active = false;
            GameGlobals.wasserschlauch_active = false;

            //reset inside camera
            inside_camera_script.Reset();
        }
    }

    // FAHRZEUG_OUTSIDE ACTIVE
    if (new_player_mode == GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)
    {
        //if the player is in LAUFEN or FREEFLIGHT, enter a vehicle
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.LAUFEN || GameGlobals.player_mode == GameGlobals.Player_Mode.FREEFLIGHT)
        {
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01) fahrzeug_controller_einsatzleitung_f01.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02) fahrzeug_controller_einsatzleitung_f02.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03) fahrzeug_controller_tlf_f03.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04) fahrzeug_controller_tlf_f04.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05) fahrzeug_controller_tlf_f05.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06) fahrzeug_controller_tlf_f06.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09) fahrzeug_controller_panther_f09.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10) fahrzeug_controller_panther_f10.fahrzeug_enter();
            if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11) fahrzeug_controller_panther_f11.fahrzeug_enter();
        }

        //start outside camera
        if (GameGlobals.player_mode != GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)
        {
            // This mirrors the inside view with the outside camera script. For example, going from
            // FAHRZEUG_INSIDE to FAHRZEUG_OUTSIDE skips the enter call but swaps cameras, stops
            // the tool sounds and resets the outside camera.
            freeflight_camera_script.enabled = false;
            inside_camera_script.enabled = false;
            outside_camera_script.enabled = true;
            Player.SetActiveRecursively(false);
            GameGlobals.player_mode_has_changed = true;
            hud_feuerloescher.SetActiveRecursively(false);
            hud_schlauch.SetActiveRecursively(false);
            hud_fahrwerkluefter.SetActiveRecursively(false);
            GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;

            //stop all sounds
            hud_sound_feuerloescher.Stop();
            hud_sound_schlauch.Stop();
            GameGlobals.feuerloescher_active = false;
            GameGlobals.wasserschlauch_active = false;

            //reset outside camera
            outside_camera_script.Reset();
        }
    }

    //save a player mode copy
    GameGlobals.player_mode = new_player_mode;
}

    /// <summary>
    /// Input.GetKeyDown is only true in the frame the key goes down, so this method expects to run
    /// once per frame. The steps run in a fixed order: the minimap toggle, the mode keys, the
    /// message reset, the early return when interactions are disabled, then sleeping, entering or
    /// leaving a vehicle, and the hand tools.
    /// </summary>
    void main_player_control()
    {
        //Minimap enable / disable key binding
        if (Input.GetKeyDown(KeyCode.J) == true & GameGlobals.minimap_enabled == true) 
        {
            // Key J flips minimap_status and shows or hides the minimap object to match. It only
            // responds while minimap_enabled is set.
            if (GameGlobals.minimap_status == true)
            {
                GameGlobals.minimap_status = false;
                minimap_display.SetActiveRecursively(false);
            }
            else 
            {
                GameGlobals.minimap_status = true;
                minimap_display.SetActiveRecursively(true);
            }
        }

        //switch between player modes
        if (GameGlobals.player_mode_change_enabled == true)
        {
            // Key 7 for free flight only works when cheat_version is set.
            if (Input.GetKeyDown(KeyCode.Alpha7) == true & cheat_version == true)
            {
                switch_player_mode(GameGlobals.Player_Mode.FREEFLIGHT);
            }

            // Keys 9 and 0 are ignored while walking. They only switch between the two vehicle
            // views, or enter the active vehicle from free flight. Walking into a vehicle goes
            // through E and check_vehicle_interact_positions below.
            if (GameGlobals.player_mode != GameGlobals.Player_Mode.LAUFEN)
            {
                if (Input.GetKeyDown(KeyCode.Alpha9) == true)
                {
                    switch_player_mode(GameGlobals.Player_Mode.FAHRZEUG_INSIDE);
                }

                if (Input.GetKeyDown(KeyCode.Alpha0) == true)
                {
                    switch_player_mode(GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE);
                }
            }
        }

        //reset sleeping message
        message_display.draw_message_not_your_bed = false;
        // The sleep messages are cleared every frame, before the early return, so they disappear
        // as soon as the player walks away or interactions are disabled. The checks below set them
        // again while their conditions still hold.
        message_display.draw_message_enter_sleepmode = false;
        message_display.draw_message_slept_already = false;

        // With interactions disabled, sleeping, entering or leaving a vehicle and the tools are
        // all skipped. The minimap and mode keys above still work.
        if (GameGlobals.player_interactions_enabled == false) return;

        //************************ Go to Sleep **********************
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.LAUFEN & GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.TAGESABLAUF)
        {
            // Only bett_positionen[0] allows sleeping, and only within 2 units of the main camera.
            // Indices 1 to 17 only show the not-your-bed message, so the array needs at least 18
            // entries.
            if (Vector3.Distance(bett_positionen[0].transform.position, main_camera.transform.position) < 2.0f)
            {
                // When sleeping is not allowed, the slept-already message is shown in place of the
                // sleep prompt.
                if (GameGlobals.sleeping_allowed == true)
                {
                    message_display.draw_message_enter_sleepmode = true;
                    message_display.draw_message_not_your_bed = false;

                    if (Input.GetKeyDown(KeyCode.E) == true)
                    {
                        //switch to main state sleeping
                        GameGlobals.sleeping_active = true;
                        // Switching main_game_state away from TAGESABLAUF stops this whole block
                        // from running on later frames, so E cannot start sleeping twice.
                        GameGlobals.main_game_state = GameGlobals.MAIN_GAME_STATE.SLEEPING;

                        //hide hud display
                        message_display.show_std_hud = false;

                        //save timespread, wind and clouds
                        sleeping_original_time_spread = vissky_system.time_speed;
                        // These values are stored in MainCode fields because the lines below
                        // overwrite the same vissky_system speeds with multiplied values.
                        sleeping_original_cloud_xspeed = vissky_system.wind_xspeed;
                        sleeping_original_cloud_zspeed = vissky_system.wind_zspeed;

                        //save current endtime of the game
                        sleeping_endtime_minutes = vissky_system.time_minutes;
                        // The wake-up time is the current time plus 4 hours, with the minutes
                        // unchanged. For example, 22:35 gives 26, which the wrap below turns into
                        // 2:35.
                        sleeping_endtime_hours = vissky_system.time_hour + 4;

                        //check if hour goes past 24
                        if (sleeping_endtime_hours >= 24) sleeping_endtime_hours -= 24;

                        //set timespread speed, clouds and wind speed speed up based on the settings selected
                        int length_of_day_multiplier;
                        // LengthOfDay 0 gives a multiplier of 12, 1 gives 25, and any other value
                        // gives 50. For example, a time_speed of 2 on a normal day becomes 50
                        // while sleeping.
                        if (Settings.Instance.LengthOfDay == 0) length_of_day_multiplier = 12; //very short day
                        else
                            if (Settings.Instance.LengthOfDay == 1) length_of_day_multiplier = 25; //normal day
                        else
                            length_of_day_multiplier = 50; //long day

                        vissky_system.time_speed = vissky_system.time_speed * length_of_day_multiplier;
                        // The wind speeds that move the clouds are always multiplied by a fixed
                        // 25, whatever the length of day.
                        vissky_system.wind_xspeed = vissky_system.wind_xspeed * 25;
                        vissky_system.wind_zspeed = vissky_system.wind_zspeed * 25;

                        //change to sleeping cam
                        sleep_camera.active = true;
                        // The sleep camera object is activated and the main camera deactivated,
                        // which switches the view that renders.
                        main_camera.active = false;

                        // Both prompts are cleared in the same frame, so the sleep prompt does not
                        // stay on top of the sleep view.
                        message_display.draw_message_enter_sleepmode = false;
                        message_display.draw_message_not_your_bed = false;
                    }
                }
                else
                {
                    message_display.draw_message_slept_already = true;
                }
            }
            else
            {
                // With the player away from bed 0, the sleep prompt is cleared and only the other
                // beds are checked.
                message_display.draw_message_enter_sleepmode = false;

                //if a bed is within 2 meters, inform player
                for (int i = 1; i < 18; i++)
                {
                    // Being near several beds just sets the same flag again, so one message is
                    // shown however many beds are close.
                    if (Vector3.Distance(bett_positionen[i].transform.position, main_camera.transform.position) < 2.0f)
                    {
                        message_display.draw_message_not_your_bed = true;
                    }
                }
            }
        }


        //*********************** Vehicle Interactions  *********************

        //Press E to enter or exit a vehicle
        //Press E  to enter a vehicle or exit a vehicle if it is standing Still
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.LAUFEN)
        {
            // vehicle_to_enter is read straight after this call, with -1 meaning no vehicle is in
            // reach.
            check_vehicle_interact_positions();
            if (Input.GetKeyDown(KeyCode.E) == true && vehicle_to_enter != -1) //-1 = no vehicle active
            {
                // The int index is cast directly to Active_Vehicle, so its values must match the
                // enum's underlying values. active_vehicle has to be set before
                // switch_player_mode, because that method picks the controller from it.
                GameGlobals.active_vehicle = (GameGlobals.Active_Vehicle)vehicle_to_enter;

                switch_player_mode(GameGlobals.Player_Mode.FAHRZEUG_INSIDE);
                // After the switch, the enter prompt is hidden. The minimap is turned on when it
                // is enabled at all.
                message_display.draw_message_enter_vehicle = false;

                //switch minimap on after entering the vehicle
                if (GameGlobals.minimap_enabled == true)
                {
                    GameGlobals.minimap_status = true;
                    minimap_display.SetActiveRecursively(true);
                }

                //set player current using to nothing
                GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
            }
        }
        else
        {
            // Pressing E in either vehicle view asks to walk. Whether the player actually leaves
            // depends on the vehicle controller's fahrzeug_exit answer inside switch_player_mode.
            if ((GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_INSIDE || GameGlobals.player_mode == GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE) & Input.GetKeyDown(KeyCode.E) == true)
            {
                switch_player_mode(GameGlobals.Player_Mode.LAUFEN);

                //switch minimap off after time between exiting and player actually reaching the LAUFEN state
                if (GameGlobals.player_mode == GameGlobals.Player_Mode.LAUFEN)
                {
                    // The minimap is only turned off when player_mode really became LAUFEN. After
                    // a refused exit, switch_player_mode returns before storing the mode, so the
                    // minimap stays on.
                    GameGlobals.minimap_status = false;
                    minimap_display.SetActiveRecursively(false);
                }
            }
        }


        //********************************** HUD Controlls ***************************

        //******** Feuerlöscher **********
        if (GameGlobals.player_using == GameGlobals.PLAYER_USING.FIRE_DRENCHER)
        {
            // The extinguisher only works while its fill level is above zero and the left mouse
            // button is held.
            if (GameGlobals.fuellstand_feuerloescher > 0)
            {
                if (Input.GetMouseButton(0))
                {
                    // Play is only called when the sound is not already playing, so the sound is
                    // not restarted every frame while the button is held.
                    if (hud_sound_feuerloescher.isPlaying == false)
                    {
                        hud_sound_feuerloescher.Play();
                    }

                    message_display.draw_message_use_fire_drencher = false;
                    GameGlobals.feuerloescher_active = true;
                    // The level drains by 1.0 per second, made frame-rate independent by
                    // Time.deltaTime. A level of 5 lasts 5 seconds of spraying.
                    GameGlobals.fuellstand_feuerloescher = GameGlobals.fuellstand_feuerloescher - (1.0f * Time.deltaTime);


                    // The level is clamped to 0 and the spraying stops in the frame it runs out.
                    // On later frames the outer check above fails, and only the sound stop runs.
                    if (GameGlobals.fuellstand_feuerloescher <= 0.0f)
                    {
                        GameGlobals.fuellstand_feuerloescher = 0.0f;
                        message_display.draw_message_fire_drencher_is_empty = true;
                        message_display.draw_message_fire_drencher_getting_empty = false;
                        GameGlobals.feuerloescher_active = false;
                    }
                    else if (GameGlobals.fuellstand_feuerloescher < (GameGlobals.fuellstand_feuerloescher_max / 10.0f))
                    {
                        // The warning appears below a tenth of the maximum. With
                        // fuellstand_feuerloescher_max at 20, it shows once the level drops under
                        // 2.
                        message_display.draw_message_fire_drencher_getting_empty = true;
                    }
                }
                else
                {
                    // When the button is released, spraying stops, the sound stops and the usage
                    // hint comes back.
                    GameGlobals.feuerloescher_active = false;
                    message_display.draw_message_use_fire_drencher = true;
                    hud_sound_feuerloescher.Stop();
                }
            }
            else
            {
                // feuerloescher_active was already cleared in the frame the level reached zero, so
                // only the sound needs stopping here.
                hud_sound_feuerloescher.Stop();
            }
        }
        else
        {
            // When the extinguisher is not selected, all of its messages are cleared so none stay
            // on screen after switching tools.
            message_display.draw_message_use_fire_drencher = false;
            message_display.draw_message_fire_drencher_is_empty = false;
            message_display.draw_message_fire_drencher_getting_empty = false;
        }

        ////********** Wasserschlauch *************

        if (GameGlobals.player_using == GameGlobals.PLAYER_USING.FIRE_HOSE)
        {
            //if the water tank is not empty
            if (GameGlobals.wassertank_leer == false)
            {
                // The hose has no fill level in this file. It is only blocked by the
                // wassertank_leer flag.
                if (Input.GetMouseButton(0))
                {
                    if (hud_sound_schlauch.isPlaying == false)
                    {
                        hud_sound_schlauch.Play();
                    }
                    GameGlobals.wasserschlauch_active = true;
                    message_display.draw_message_use_firehose = false;
                }
                else
                {
                    // Releasing the button stops the sound and the spraying and shows the usage
                    // hint again.
                    hud_sound_schlauch.Stop();
                    GameGlobals.wasserschlauch_active = false;
                    message_display.draw_message_use_firehose = true;
                }
            }
            else
            {
                // With an empty tank the hose stops even while the button is held, but no hint is
                // shown.
                GameGlobals.wasserschlauch_active = false;
                hud_sound_schlauch.Stop();
            }
        }
        else
        {
            // This clears the hose hint when another tool or nothing is selected.
            message_display.draw_message_use_firehose = false;
        }

        ////********** Fahrwerkluefter einstecken *************
        if (GameGlobals.player_using == GameGlobals.PLAYER_USING.COOLER && GameGlobals.fahrwerk_mission_playable == true && GameGlobals.fahrwerk_mission_show_positions == true)
        {
            // Each flag marks a landing gear spot that is within 3 units and has no cooler yet. A
            // spot that already has a cooler can never be found again.
            bool vorne_found = false;
            bool links_found = false;
            bool rechts_found = false;

            Vector3 frontCoor = new Vector3(GameGlobals.fahrwerk_vorne_xpos, 0, GameGlobals.fahrwerk_vorne_zpos);
            // Only x and z are set, so the distance is measured against ground level y = 0 and
            // depends on the camera's height too.
            Vector3 leftCoor = new Vector3(GameGlobals.fahrwerk_links_xpos, 0, GameGlobals.fahrwerk_links_zpos);
            Vector3 rightCoor = new Vector3(GameGlobals.fahrwerk_rechts_xpos, 0, GameGlobals.fahrwerk_rechts_zpos);

            // The distance is measured from the main camera, not from the Player object.
            if (Vector3.Distance(main_camera.transform.position, frontCoor) < 3.0f && GameGlobals.luefter_vorne_placed == false)
            {
                vorne_found = true;
            }

            if (Vector3.Distance(main_camera.transform.position, leftCoor) < 3.0f && GameGlobals.luefter_links_placed == false)
            {
                links_found = true;
            }

            if (Vector3.Distance(main_camera.transform.position, rightCoor) < 3.0f && GameGlobals.luefter_rechts_placed == false)
            {
                rechts_found = true;
            }

            // The place prompt shows when at least one free spot is in range. The F key below also
            // requires this prompt, so F does nothing away from the spots.
            if (links_found == true || rechts_found == true || vorne_found == true)
            {
                message_display.draw_message_place_cooler = true;
            }
            else
            {
                message_display.draw_message_place_cooler = false;
            }

            // The cooler goes 1 unit in front of the camera along its view direction, at a fixed
            // height.
            Vector3 lueftePos = main_camera.transform.position;
            lueftePos += main_camera.transform.forward * 1.0f;
            lueftePos.y = 0.4967155f;

            //place cooler
            if (Input.GetKeyDown(KeyCode.F) && message_display.draw_message_place_cooler == true)
            {
                // The prompt is cleared right away. The found flags were computed earlier in this
                // frame, so the checks below still see them.
                message_display.draw_message_place_cooler = false;

                // These checks are independent. If two free spots are in range at once, both
                // coolers are activated at the same lueftePos.
                if (vorne_found == true)
                {
                    fahrwerk_luefter1.SetActiveRecursively(true);
                    fahrwerk_luefter1.transform.position = lueftePos;
                    // Only the camera's yaw is copied, so the cooler stands upright and faces the
                    // way the player is looking.
                    fahrwerk_luefter1.transform.localEulerAngles = new Vector3(0.0f, main_camera.transform.localEulerAngles.y, 0.0f);
                    GameGlobals.luefter_vorne_placed = true;
                }

                if (links_found == true)
                {
                    fahrwerk_luefter2.SetActiveRecursively(true);
                    fahrwerk_luefter2.transform.position = lueftePos;
                    fahrwerk_luefter2.transform.localEulerAngles = new Vector3(0.0f, main_camera.transform.localEulerAngles.y, 0.0f);
                      GameGlobals.luefter_links_placed = true;
                }

                if (rechts_found == true)
                {
                    fahrwerk_luefter3.SetActiveRecursively(true);
                    fahrwerk_luefter3.transform.position = lueftePos;
                    fahrwerk_luefter3.transform.localEulerAngles = new Vector3(0.0f, main_camera.transform.localEulerAngles.y, 0.0f);
                    GameGlobals.luefter_rechts_placed = true;
                }

                //Reset hud
                GameGlobals.player_using = GameGlobals.PLAYER_USING.NOTHING;
                // After any placement the cooler tool is deselected and its HUD hidden. The next
                // spot needs the cooler selected again, because this block only runs while
                // player_using is COOLER.
                hud_fahrwerkluefter.SetActiveRecursively(false);

            }//pressed button
        }//enable kuehler einstecken fahrwerk mission
    }

    /// <summary>
    /// When neither alarm flag is set, this returns true at once. Otherwise it scans the list from
    /// index 10 up to ai_character_count - 1, where alarm_character_florian_id[i - 10] holds each
    /// character's vehicle id. A character that has reached the end of its path is deactivated, its
    /// slot set to null, and its vehicle started. Null slots are skipped on later calls, so each
    /// arrival is handled once.
    /// </summary>
    bool check_alarm_enter_vehicles()
    {
        if (GameGlobals.alarm_grosseinsatz == false && GameGlobals.alarm_unterstuetzende_fahrzeuge == false) return true;
        
        int i;
        // This stays false when every slot is null or has just arrived, and that ends the alarm
        // below.
        bool character_still_walking = false;

        for (i = 10; i < GameGlobals.ai_character_count; i++)
        {
            if (GameGlobals.ai_character_list[i] != null)
            {
                //remove the character at destination and play vehicle next to it
                if (GameGlobals.ai_character_list[i].GetComponent<MotionPlayer>().EndReached() == true)
                {
                    // The slot is set to null so later calls skip it, and so the neighbour checks
                    // for the two-person vehicles below can see that this partner has arrived.
                    GameGlobals.ai_character_list[i].SetActiveRecursively(false);
                    GameGlobals.ai_character_list[i] = null;

                    //Einsatzleitung 1
                    if (alarm_character_florian_id[i - 10] == FLORIAN_1)
                    {
                        // Each vehicle is started the same way: clamped playback, autoplay on,
                        // component enabled, then an explicit Start call.
                        ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                        ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().autoplay = true;
                        ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().enabled = true;
                        ai_fahrzeug_einsatzleitung_florian_01.GetComponent<VehiclePlayer>().Start();
                    }

                    //einsatzleitung 2
                    if (alarm_character_florian_id[i - 10] == FLORIAN_2)
                    {
                        ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                        ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().autoplay = true;
                        ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().enabled = true;
                        ai_fahrzeug_einsatzleitung_florian_02.GetComponent<VehiclePlayer>().Start();
                    }

                    //TLF
                    if (alarm_character_florian_id[i - 10] == FLORIAN_3)
                    {
                        // TLF and RTW vehicles wait for two characters with the same id in
                        // neighbouring slots, and start when the other one is already null. Take
                        // characters 12 and 13, both FLORIAN_3. If 12 arrives first, list[13] is
                        // not null yet, so nothing starts. When 13 arrives, list[12] is null and
                        // matches, so the vehicle starts. If both arrive in the same call, slot
                        // 13's check sees slot 12 already cleared.
                        if ((GameGlobals.ai_character_list[i + 1] == null && alarm_character_florian_id[i + 1 - 10] == FLORIAN_3) || (GameGlobals.ai_character_list[i - 1] == null && alarm_character_florian_id[i - 1 - 10] == FLORIAN_3))
                        {
                            ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                            ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().autoplay = true;
                            ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().enabled = true;
                            ai_fahrzeug_tlf_florian_03.GetComponent<VehiclePlayer>().Start();
                        }
                    }

                    if (alarm_character_florian_id[i - 10] == FLORIAN_4)
                    {
                        if ((GameGlobals.ai_character_list[i + 1] == null && alarm_character_florian_id[i + 1 - 10] == FLORIAN_4) || (GameGlobals.ai_character_list[i - 1] == null && alarm_character_florian_id[i - 1 - 10] == FLORIAN_4))
                        {
                            ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                            ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().autoplay = true;
                            ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().enabled = true;
                            ai_fahrzeug_tlf_florian_04.GetComponent<VehiclePlayer>().Start();
                        }
                    }

                    if (alarm_character_florian_id[i - 10] == FLORIAN_5)
                    {
                       if ((GameGlobals.ai_character_list[i + 1] == null && alarm_character_florian_id[i + 1 - 10] == FLORIAN_5) || (GameGlobals.ai_character_list[i - 1] == null && alarm_character_florian_id[i - 1 - 10] == FLORIAN_5))
                        {
                            ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                            ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().autoplay = true;
                            ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().enabled = true;
                            ai_fahrzeug_tlf_florian_05.GetComponent<VehiclePlayer>().Start();
                        }
                    }

                    if (alarm_character_florian_id[i - 10] == FLORIAN_6)
                    {
                        if ((GameGlobals.ai_character_list[i + 1] == null && alarm_character_florian_id[i + 1 - 10] == FLORIAN_6) || (GameGlobals.ai_character_list[i - 1] == null && alarm_character_florian_id[i - 1 - 10] == FLORIAN_6))
                        {
                            ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                            ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().autoplay = true;
                            ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().enabled = true;
                            ai_fahrzeug_tlf_florian_06.GetComponent<VehiclePlayer>().Start();
                        }
                    }

                    //RTW
                    if (alarm_character_florian_id[i - 10] == FLORIAN_7)
                    {
                        if ((GameGlobals.ai_character_list[i + 1] == null && alarm_character_florian_id[i + 1 - 10] == FLORIAN_7) || (GameGlobals.ai_character_list[i - 1] == null && alarm_character_florian_id[i - 1 - 10] == FLORIAN_7))
                        {
                            ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                            ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().autoplay = true;
                            ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().enabled = true;
                            ai_fahrzeug_rtw_florian_07.GetComponent<VehiclePlayer>().Start();
                        }
                    }

                    //NAW
                    if (alarm_character_florian_id[i - 10] == FLORIAN_8)
                    {
                        // NAW, the Einsatzleitung vehicles and the Panther vehicles start on a
                        // single arriving character.
                        ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                        ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().autoplay = true;
                        ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().enabled = true;
                        ai_fahrzeug_naw_florian_08.GetComponent<VehiclePlayer>().Start();
                    }

                    //PANTHER
                    if (alarm_character_florian_id[i - 10] == FLORIAN_9)
                    {
                        ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                        ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().autoplay = true;
                        ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().enabled = true;
                        ai_fahrzeug_panther_florian_09.GetComponent<VehiclePlayer>().Start();
                    }

                    if (alarm_character_florian_id[i - 10] == FLORIAN_10)
                    {
                        ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                        ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().autoplay = true;
                        ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().enabled = true;
                        ai_fahrzeug_panther_florian_10.GetComponent<VehiclePlayer>().Start();
                    }

                    if (alarm_character_florian_id[i - 10] == FLORIAN_11)
                    {
                        ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().playbackMode = VehiclePlayer.PlaybackMode.Clamp;
                        ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().autoplay = true;
                        ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().enabled = true;
                        ai_fahrzeug_panther_florian_11.GetComponent<VehiclePlayer>().Start();
                    }
                }
                else //character is still in motion, vehicle can not start yet
                {
                    // Any slot that is not null and has not arrived keeps the alarm running. That
                    // character is checked again on the next call.
                    character_still_walking = true;                
                }
            }
        }

        //if no one is active anymore, the alarm is over
        if (character_still_walking == false)
        {
            // The count is set back to 10, so the loop covers no slots until new alarm characters
            // are added from index 10 again.
            GameGlobals.ai_character_count = 10;
            return true;
        }
        else
        {
            // False means at least one character is still walking to its vehicle.
            return false;
        }
    }
}
