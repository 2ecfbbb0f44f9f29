/*
 * Draws the game's heads-up display with Unity's immediate-mode GUI: one key-prompt line, an
 * optional mission description panel, and either a mission countdown or a clock-and-score field.
 * Other code sets the public draw_message_ and show_ flags; every GUI pass OnGUI reads them, picks
 * at most one prompt through a fixed priority chain, and turns the matching backdrop GameObjects
 * on or off. Update counts down the mission time held in GameGlobals while the countdown is shown
 * and raises mission_time_gone when it runs out. Prompt texts are fetched once in Start into an
 * array whose slot numbers OnGUI depends on.
 */
using UnityEngine;

public class MessageDisplay : MonoBehaviour
{
    /// <summary>
    /// Assigned to GUI.skin at the top of every OnGUI, so the label style cloned in each display
    /// method comes from this skin.
    /// </summary>
    public GUISkin skin;
    /// <summary>
    /// Each backdrop object is switched on by its display method and switched off in OnGUI's else
    /// branch, so its visibility follows the flags on every GUI pass.
    /// </summary>
    public GameObject message_box_tastenbeschreibung;
    public GameObject message_box_missionsbeschreibung;
    public GameObject message_box_stopuhr;

    /// <summary>
    /// Each draw_message_ flag selects one slot of message_texts in OnGUI; when several are true,
    /// only the one earliest in OnGUI's chain is drawn.
    /// </summary>
    public bool draw_message_enter_vehicle = false;
    public bool draw_message_exit_vehicle = false;
    public bool draw_message_open_gate = false;
    public bool draw_message_close_gate = false;
    public bool draw_message_fuel_fill_up = false;
    public bool draw_message_water_fill_up = false;
    public bool draw_message_take_cooler = false;
    public bool draw_message_take_fire_drencher = false;
    public bool draw_message_take_fire_hose = false;
    public bool draw_message_not_your_vehicle_today = false;
    public bool draw_message_open_side_doors = false;
    public bool draw_message_close_side_doors = false;
    public bool draw_message_put_back_cooler = false;
    public bool draw_message_put_back_fire_drencher = false;
    public bool draw_message_put_back_firehose = false;
    public bool draw_message_close_side_door_or_take_fire_drencher = false;
    public bool draw_message_close_side_door_or_take_firehose = false;
    public bool draw_message_close_side_door_or_take_cooler = false;
    public bool draw_message_close_side_door_or_put_back_fire_drencher = false;
    public bool draw_message_close_side_door_or_put_back_firehose = false;
    public bool draw_message_close_side_door_or_put_back_cooler = false;
    public bool draw_message_continue = false;
    public bool draw_message_follow_boss = false;
    public bool draw_message_open_the_gatest_now = false;
    public bool draw_message_enter_the_car_now = false;
    public bool draw_message_use_fire_drencher = false;
    public bool draw_message_use_firehose = false;
    public bool draw_message_fuel_getting_empty = false;
    public bool draw_message_water_getting_empty = false;
    public bool draw_message_report_fence_bug = false;
    public bool draw_message_place_cooler = false;
    public bool draw_message_fire_drencher_is_empty = false;
    public bool draw_message_fire_drencher_getting_empty = false;
    public bool draw_message_water_is_empty = false;
    public bool draw_message_mission_accepted = false;
    public bool draw_message_mission_goal_reached = false;
    public bool draw_message_enter_sleepmode = false;
    public bool draw_message_not_your_bed = false;
    public bool draw_message_slept_already = false;
    public bool draw_message_too_close = false;
    public bool draw_message_plane_fuel_up_running = false;

    /// <summary>
    /// Only slots 0 to 40 are filled in Start; the remaining slots stay null.
    /// </summary>
    private int MAX_TEXTS = 256;
    /// <summary>
    /// Allocated in Awake and filled in Start; the indices must stay in step with those used in
    /// OnGUI.
    /// </summary>
    private string[] message_texts;
    /// <summary>
    /// Drawn unchanged in the mission panel whenever show_mission_text is true.
    /// </summary>
    public string mission_text;

    /// <summary>
    /// show_std_hud only has an effect while show_mission_timer is false and
    /// GameGlobals.danger_energybar_enabled is false, because the countdown and the standard field
    /// share one screen region.
    /// </summary>
    public bool show_mission_text = false,
                show_mission_timer = false,
                show_std_hud = false;

    private float mission_timer_msecs = 0f;

    /// <summary>
    /// Supplies time_hour and time_minutes for the clock in display_std_field.
    /// </summary>
    private VisSky visky_system;

    /// <summary>
    /// Allocates the text array before Start writes into it; the scene must contain an object named
    /// "VisSky" carrying a VisSky component, since GetComponent is called on the Find result
    /// directly.
    /// </summary>
    private void Awake()
    {
        message_texts = new string[MAX_TEXTS];
        visky_system = GameObject.Find("VisSky").GetComponent<VisSky>();
    }


    private void Start()
    {
        // Clears any flags that were set in the inspector, so no prompt or panel shows before game
        // code sets one; show_std_hud is not touched here.
        kill_all_message_flags();

        // Slot numbers here are the contract with OnGUI, e.g. draw_message_too_close displays slot
        // 39 and draw_message_plane_fuel_up_running displays slot 40.
        message_texts[0] = TextManager.Instance.GetText("KEYS_ENTER_VEHICLE");
        message_texts[1] = TextManager.Instance.GetText("KEYS_EXIT_VEHICLE");
        message_texts[2] = TextManager.Instance.GetText("KEYS_OPEN_GATE");
        message_texts[3] = TextManager.Instance.GetText("KEYS_CLOSE_GATE");
        message_texts[4] = TextManager.Instance.GetText("KEYS_FUEL_FILL_UP");
        message_texts[5] = TextManager.Instance.GetText("KEYS_WATER_FILL_UP");
        message_texts[6] = TextManager.Instance.GetText("KEYS_TAKE_COOLER");
        message_texts[7] = TextManager.Instance.GetText("KEYS_TAKE_FIRE_DRENCHER");
        message_texts[8] = TextManager.Instance.GetText("KEYS_TAKE_FIREHOSE");
        message_texts[9] = TextManager.Instance.GetText("KEYS_NOT_YOUR_VEHICLE_TODAY");
        message_texts[10] = TextManager.Instance.GetText("KEYS_OPEN_SIDE_DOOR");
        message_texts[11] = TextManager.Instance.GetText("KEYS_CLOSE_SIDE_DOOR");
        message_texts[12] = TextManager.Instance.GetText("KEYS_PUT_BACK_COOLER");
        message_texts[13] = TextManager.Instance.GetText("KEYS_PUT_BACK_FIRE_DRENCHER");
        message_texts[14] = TextManager.Instance.GetText("KEYS_PUT_BACK_FIREHOSE");
        message_texts[15] = TextManager.Instance.GetText("KEYS_CLOSE_OR_TAKE_FIRE_DRENCHER");
        message_texts[16] = TextManager.Instance.GetText("KEYS_CLOSE_OR_TAKE_FIREHOSE");
        message_texts[17] = TextManager.Instance.GetText("KEYS_CLOSE_OR_TAKE_COOLER");
        message_texts[18] = TextManager.Instance.GetText("KEYS_CLOSE_OR_PUT_BACK_FIRE_DRENCHER");
        message_texts[19] = TextManager.Instance.GetText("KEYS_CLOSE_OR_PUT_BACK_FIREHOSE");
        message_texts[20] = TextManager.Instance.GetText("KEYS_CLOSE_OR_PUT_BACK_COOLER");
        message_texts[21] = TextManager.Instance.GetText("KEYS_CONTINUE");
        message_texts[22] = TextManager.Instance.GetText("KEYS_FOLLOW_BOSS");
        message_texts[23] = TextManager.Instance.GetText("KEYS_OPEN_THE_GATES_NOW");
        message_texts[24] = TextManager.Instance.GetText("KEYS_ENTER_THE_CAR_NOW");
        message_texts[25] = TextManager.Instance.GetText("KEYS_USE_FIRE_DRENCHER");
        message_texts[26] = TextManager.Instance.GetText("KEYS_USE_FIREHOSE");
        message_texts[27] = TextManager.Instance.GetText("KEYS_FUEL_GETTING_EMPTY");
        message_texts[28] = TextManager.Instance.GetText("KEYS_WATER_GETTING_EMPTY");
        message_texts[29] = TextManager.Instance.GetText("KEYS_REPORT_FENCE_BUG");
        message_texts[30] = TextManager.Instance.GetText("KEYS_PLACE_COOLER");
        message_texts[31] = TextManager.Instance.GetText("KEYS_FIRE_DRENCHER_IS_EMPTY");
        message_texts[32] = TextManager.Instance.GetText("KEYS_FIRE_DRENCHER_GETTING_EMTPY");
        message_texts[33] = TextManager.Instance.GetText("KEYS_WATER_IS_EMPTY");
        message_texts[34] = TextManager.Instance.GetText("KEYS_MISSION_ACCEPTED");
        message_texts[35] = TextManager.Instance.GetText("KEYS_GOAL_POSITION_REACHED");
        message_texts[36] = TextManager.Instance.GetText("KEYS_ENTER_SLEEPMODE");
        message_texts[37] = TextManager.Instance.GetText("KEY_NOT_YOUR_BED");
        message_texts[38] = TextManager.Instance.GetText("KEY_SLEPT_ALREADY");
        message_texts[39] = TextManager.Instance.GetText("KEY_TOO_CLOSE");
        message_texts[40] = TextManager.Instance.GetText("KEY_PLANE_FUEL_UP_RUNNING");
    }


    /// <summary>
    /// Resets show_mission_text, show_mission_timer and every draw_message_ flag to false;
    /// show_std_hud and mission_text keep their values.
    /// </summary>
    private void kill_all_message_flags()
    {
        show_mission_text = false;
        show_mission_timer = false;

        // message flags for overlay messages.
        draw_message_enter_vehicle = false;
        draw_message_exit_vehicle = false;
        draw_message_open_gate = false;
        draw_message_close_gate = false;
        draw_message_fuel_fill_up = false;
        draw_message_water_fill_up = false;
        draw_message_take_cooler = false;
        draw_message_take_fire_drencher = false;
        draw_message_take_fire_hose = false;
        draw_message_not_your_vehicle_today = false;
        draw_message_open_side_doors = false;
        draw_message_close_side_doors = false;
        draw_message_put_back_cooler = false;
        draw_message_put_back_fire_drencher = false;
        draw_message_put_back_firehose = false;
        draw_message_close_side_door_or_take_fire_drencher = false;
        draw_message_close_side_door_or_take_firehose = false;
        draw_message_close_side_door_or_take_cooler = false;
        draw_message_close_side_door_or_put_back_fire_drencher = false;
        draw_message_close_side_door_or_put_back_firehose = false;
        draw_message_close_side_door_or_put_back_cooler = false;
        draw_message_continue = false;
        draw_message_follow_boss = false;
        draw_message_open_the_gatest_now = false;
        draw_message_enter_the_car_now = false;
        draw_message_use_fire_drencher = false;
        draw_message_use_firehose = false;
        draw_message_fuel_getting_empty = false;
        draw_message_water_getting_empty = false;
        draw_message_report_fence_bug = false;
        draw_message_place_cooler = false;
        draw_message_fire_drencher_is_empty = false;
        draw_message_fire_drencher_getting_empty = false;
        draw_message_water_is_empty = false;
        draw_message_mission_accepted = false;
        draw_message_mission_goal_reached = false;
        draw_message_enter_sleepmode = false;
        draw_message_not_your_bed = false;
        draw_message_slept_already = false;
        draw_message_too_close = false;
        draw_message_plane_fuel_up_running = false;
    }


    /// <summary>
    /// Draws the in-game clock and the score as two centred lines in a 320 by 80 region near the
    /// top-right of the 1920 by 1080 reference layout, e.g. hour 7 and minute 5 give the TIME text
    /// followed by "07:05".
    /// </summary>
    private void display_std_field()
    {
        // A copy of the skin's label style, so the size, colour and alignment changes below do not
        // alter the shared style used by other labels.
        var Anzeige = new GUIStyle(GUI.skin.GetStyle("label"));
        Anzeige.alignment = TextAnchor.UpperCenter;

        GUI.BeginGroup(new Rect(1536f, 24f, 320f, 80f));
        {
            Anzeige.fontSize = 32;
            Anzeige.fontStyle = FontStyle.Bold;
            Anzeige.normal.textColor = new Color(1f, 1f, 1f, 1f);
            string Uhrzeit = " " + TextManager.Instance.GetText("TIME") + visky_system.time_hour.ToString("00") + ":" + visky_system.time_minutes.ToString("00");
            GUI.Label(new Rect(0f, 0f, 320f, 80f), Uhrzeit, Anzeige);
            string Score = " " + TextManager.Instance.GetText("SCORE") + GameGlobals.score;
            // Placed 40 units below the clock inside the same group, so the two lines do not
            // overlap.
            GUI.Label(new Rect(0f, 40f, 320f, 80f), Score, Anzeige);
        }
        GUI.EndGroup();

        // Uses the legacy active property to show the stopwatch backdrop for as long as this field
        // is drawn.
        message_box_stopuhr.active = true;
    }


    /// <summary>
    /// Draws the mission countdown in the same region as display_std_field, large digits at the top
    /// with a smaller caption along the bottom edge.
    /// </summary>
    private void display_mission_timer()
    {
        var Anzeige = new GUIStyle(GUI.skin.GetStyle("label"));
        Anzeige.alignment = TextAnchor.UpperCenter;

        GUI.BeginGroup(new Rect(1536f, 24f, 320f, 80f));
        {
            Anzeige.fontSize = 48;
            Anzeige.fontStyle = FontStyle.Bold;
            // The digits stay white at 30 seconds or more and turn red below that, e.g. 1:05 is
            // white, 0:30 is white and 0:29 is red; the non-short-circuit | gives the same result
            // as || on these bools.
            if (GameGlobals.mission_time_minutes >= 1 | GameGlobals.mission_time_seconds >= 30)
            {
                Anzeige.normal.textColor = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                Anzeige.normal.textColor = new Color(1f, 0f, 0f, 1f);
            }
            // mission_time_mseconds holds the milliseconds left in the current second; rounding,
            // dividing by ten and taking modulo 100 gives hundredths, e.g. 456.7 becomes 457, then
            // 45, and 999.6 becomes 1000, then 100, then 0, so the value never prints as three
            // digits.
            int hundredths = Mathf.RoundToInt(GameGlobals.mission_time_mseconds);
            hundredths = (hundredths / 10) % 100;
            // Minutes are not zero-padded while seconds and hundredths are, e.g. 2 minutes, 5
            // seconds and 45 hundredths reads "2:05:45".
            string Zeitanzeige = " " + GameGlobals.mission_time_minutes + ":" + GameGlobals.mission_time_seconds.ToString("00") + ":" + hundredths.ToString("00");
            GUI.Label(new Rect(0f, 0f, 320f, 80f), Zeitanzeige, Anzeige);
            // The caption reuses the same style object and rectangle but is anchored LowerCenter,
            // so it sits under the large digits.
            Anzeige.fontSize = 16;
            Anzeige.fontStyle = FontStyle.Italic;
            Anzeige.normal.textColor = new Color(1f, 1f, 1f, 1f);
            Anzeige.alignment = TextAnchor.LowerCenter;
            GUI.Label(new Rect(0f, 0f, 320f, 80f), TextManager.Instance.GetText("MISSION_TIME_LEFT"), Anzeige);
        }
        GUI.EndGroup();

        message_box_stopuhr.active = true;
    }


    /// <summary>
    /// Draws one prompt in the 661 by 76 box near the top-left corner and shows the key-description
    /// backdrop behind it.
    /// </summary>
    private void display_single_message(string message_text)
    {
        var Anzeige = new GUIStyle(GUI.skin.GetStyle("label"));
        Anzeige.alignment = TextAnchor.UpperLeft;

        GUI.BeginGroup(new Rect(22f, 24f, 661f, 76f));
        {
            Anzeige.fontSize = 28;
            Anzeige.fontStyle = FontStyle.Italic;
            GUI.Label(new Rect(0f, 0f, 661f, 76f), message_text, Anzeige);
        }
        GUI.EndGroup();

        message_box_tastenbeschreibung.active = true;
    }


    /// <summary>
    /// Draws the mission description across a 1370 by 316 panel in the middle of the reference
    /// layout and shows its backdrop.
    /// </summary>
    private void display_mission_text()
    {
        var Anzeige = new GUIStyle(GUI.skin.GetStyle("label"));
        Anzeige.alignment = TextAnchor.UpperLeft;

        GUI.BeginGroup(new Rect(268f, 280f, 1370f, 316f));
        {
            Anzeige.fontSize = 28;
            Anzeige.fontStyle = FontStyle.Italic;
            GUI.Label(new Rect(0f, 0f, 1370f, 316f), mission_text, Anzeige);
        }
        GUI.EndGroup();

        message_box_missionsbeschreibung.active = true;
    }


    /// <summary>
    /// Counts the mission time down only while the countdown is shown; mseconds absorbs deltaTime
    /// and borrows from seconds and minutes as each unit drops below zero, e.g. mseconds 10 minus
    /// 16 ms gives -6, then 994, and seconds drops by one.
    /// </summary>
    private void Update()
    {
        if (show_mission_timer)
        {
            GameGlobals.mission_time_mseconds -= Time.deltaTime * 1000f;
            // At most one second is borrowed per frame, so a frame longer than one second leaves
            // mseconds negative and the rest is borrowed on the following frames.
            if (GameGlobals.mission_time_mseconds < 0f)
            {
                GameGlobals.mission_time_mseconds += 1000f;
                GameGlobals.mission_time_seconds -= 1;
                if (GameGlobals.mission_time_seconds < 0)
                {
                    GameGlobals.mission_time_seconds = 59;
                    GameGlobals.mission_time_minutes -= 1;
                    // Once minutes would go negative, the whole time is pinned at zero and
                    // mission_time_gone is set; while show_mission_timer stays true, the next
                    // frames wrap and reset again, so the display keeps showing 0:00:00 and the
                    // flag is set again every frame.
                    if (GameGlobals.mission_time_minutes < 0)
                    {
                        GameGlobals.mission_time_minutes = 0;
                        GameGlobals.mission_time_seconds = 0;
                        GameGlobals.mission_time_mseconds = 0f;
                        GameGlobals.mission_time_gone = true;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Scales every control from the 1920 by 1080 reference layout to the current window, then
    /// draws at most one prompt, the mission panel if requested, and either the countdown or the
    /// standard field.
    /// </summary>
    private void OnGUI()
    {
        float TargetWidth = 1920.0f;
        float TargetHeight = 1080.0f;
        float targetAspect = TargetWidth / TargetHeight;
        float windowaspect = (float)Screen.width / (float)Screen.height;
        float scalewidth = windowaspect / targetAspect;
        // The height scale follows the width ratio to keep 16:9. On windows narrower than 16:9 the
        // content is letterboxed, offset vertically by half of the leftover height; on wider
        // windows it is capped at the full screen height.
        float scaleheight = Mathf.Min(scalewidth * Screen.height, Screen.height);

        GUI.skin = skin;

        // Worked example for a 1920 by 1200 window: aspect 1.6 against 1.777 gives scalewidth 0.9,
        // scaleheight min(1080, 1200) = 1080, a vertical offset of (1200 - 1080) / 2 = 60 and a
        // scale of 1 on both axes; the horizontal scale always uses the full screen width.
        GUI.matrix = Matrix4x4.TRS(new Vector3(1f, (Screen.height - scaleheight) / 2f, 1f),
                                   Quaternion.identity,
                                   new Vector3((Screen.width / TargetWidth), scaleheight / TargetHeight, 1));

        // The first true flag in this chain wins, and the order differs from the slot order, e.g.
        // mission_accepted beats enter_vehicle, the "is empty" warnings for water and fire
        // drencher come before their "getting empty" versions, and use_fire_drencher is checked
        // only after both drencher warnings.
        if (draw_message_mission_accepted == true)
        {
            display_single_message(message_texts[34]);
        }
        else if (draw_message_mission_goal_reached == true)
        {
            display_single_message(message_texts[35]);
        }
        else if (draw_message_too_close == true)
        {
            display_single_message(message_texts[39]);
        }
        else if (draw_message_enter_vehicle == true)
        {
            display_single_message(message_texts[0]);
        }
        else if (draw_message_exit_vehicle == true)
        {
            display_single_message(message_texts[1]);
        }
        else if (draw_message_plane_fuel_up_running == true)
        {
            display_single_message(message_texts[40]);
        }
        else if (draw_message_open_gate == true)
        {
            display_single_message(message_texts[2]);
        }
        else if (draw_message_close_gate == true)
        {
            display_single_message(message_texts[3]);
        }
        else if (draw_message_fuel_fill_up == true)
        {
            display_single_message(message_texts[4]);
        }
        else if (draw_message_water_fill_up == true)
        {
            display_single_message(message_texts[5]);
        }
        else if (draw_message_take_cooler == true)
        {
            display_single_message(message_texts[6]);
        }
        else if (draw_message_take_fire_drencher == true)
        {
            display_single_message(message_texts[7]);
        }
        else if (draw_message_take_fire_hose == true)
        {
            display_single_message(message_texts[8]);
        }
        else if (draw_message_not_your_vehicle_today == true)
        {
            display_single_message(message_texts[9]);
        }
        else if (draw_message_open_side_doors == true)
        {
            display_single_message(message_texts[10]);
        }
        else if (draw_message_close_side_doors == true)
        {
            display_single_message(message_texts[11]);
        }
        else if (draw_message_put_back_cooler == true)
        {
            display_single_message(message_texts[12]);
        }
        else if (draw_message_put_back_fire_drencher == true)
        {
            display_single_message(message_texts[13]);
        }
        else if (draw_message_put_back_firehose == true)
        {
            display_single_message(message_texts[14]);
        }
        else if (draw_message_close_side_door_or_take_fire_drencher == true)
        {
            display_single_message(message_texts[15]);
        }
        else if (draw_message_close_side_door_or_take_firehose == true)
        {
            display_single_message(message_texts[16]);
        }
        else if (draw_message_close_side_door_or_take_cooler == true)
        {
            display_single_message(message_texts[17]);
        }
        else if (draw_message_close_side_door_or_put_back_fire_drencher == true)
        {
            display_single_message(message_texts[18]);
        }
        else if (draw_message_close_side_door_or_put_back_firehose == true)
        {
            display_single_message(message_texts[19]);
        }
        else if (draw_message_close_side_door_or_put_back_cooler == true)
        {
            display_single_message(message_texts[20]);
        }
        else if (draw_message_continue == true)
        {
            display_single_message(message_texts[21]);
        }
        else if (draw_message_follow_boss == true)
        {
            display_single_message(message_texts[22]);
        }
        else if (draw_message_open_the_gatest_now == true)
        {
            display_single_message(message_texts[23]);
        }
        else if (draw_message_enter_the_car_now == true)
        {
            display_single_message(message_texts[24]);
        }
        else if (draw_message_fuel_getting_empty == true)
        {
            display_single_message(message_texts[27]);
        }
        else if (draw_message_water_is_empty == true)
        {
            display_single_message(message_texts[33]);
        }
        else if (draw_message_water_getting_empty == true)
        {
            display_single_message(message_texts[28]);
        }
        else if (draw_message_use_firehose == true)
        {
            display_single_message(message_texts[26]);
        }
        else if (draw_message_report_fence_bug == true)
        {
            display_single_message(message_texts[29]);
        }
        else if (draw_message_place_cooler == true)
        {
            display_single_message(message_texts[30]);
        }
        else if (draw_message_fire_drencher_is_empty == true)
        {
            display_single_message(message_texts[31]);
        }
        else if (draw_message_fire_drencher_getting_empty == true)
        {
            display_single_message(message_texts[32]);
        }
        else if (draw_message_use_fire_drencher == true)
        {
            display_single_message(message_texts[25]);
        }
        else if (draw_message_enter_sleepmode == true)
        {
            display_single_message(message_texts[36]);
        }
        else if (draw_message_not_your_bed == true)
        {
            display_single_message(message_texts[37]);
        }
        else if (draw_message_slept_already == true)
        {
            display_single_message(message_texts[38]);
        }
        else
        {
            // With no prompt flag set, the key-description backdrop is hidden so no empty box
            // remains on screen.
            message_box_tastenbeschreibung.active = false;
        }

        if (show_mission_text == true)
        {
            display_mission_text();
        }
        else
        {
            // Hides the mission panel backdrop whenever the mission text is not requested.
            message_box_missionsbeschreibung.active = false;
        }

        // The countdown takes precedence over the standard field, and the standard field is also
        // held back while the danger energy bar is enabled; with neither drawn, the stopwatch
        // backdrop is hidden.
        if (show_mission_timer)
        {
            display_mission_timer();
        }
        else if (show_std_hud && !GameGlobals.danger_energybar_enabled)
        {
            display_std_field();
        }
        else
        {
            message_box_stopuhr.active = false;
        }
    }
}
