/*
 * Renders the scene into a cubemap from this object's camera. The camera is placed at the main
 * camera when the player is on foot, or at a marker on today's player vehicle. Awake finds the
 * main camera and nine vehicle markers by name, and Start does one full render. When reflections
 * are off, Update renders only during its first nine calls and again whenever VisSky's hour
 * changes. Otherwise it renders every frame, and the low setting renders just one face per frame.
 * The camera is enabled only around each RenderToCubemap call, so it does not draw in normal
 * frames.
 */
using UnityEngine;

public class RenderCubemap : MonoBehaviour
{
    public Cubemap cubemap;
    GameObject main_camera;
    GameObject vehicle_einsatzleitung_florian_01;
    GameObject vehicle_einsatzleitung_florian_02;
    GameObject vehicle_tlf_florian_03;
    GameObject vehicle_tlf_florian_04;
    GameObject vehicle_tlf_florian_05;
    GameObject vehicle_tlf_florian_06;
    GameObject vehicle_panther_florian_09;
    GameObject vehicle_panther_florian_10;
    GameObject vehicle_panther_florian_11;

    int times_to_render;
    int last_frame_hour;

    private void Awake()
    {
        // Finds these objects by name in Awake, so Start and Update can use them.
        main_camera = GameObject.Find("Camera_Main");

        GameObject player_vehicles =  GameObject.Find("Fahrzeuge_Spieler");
        
        Transform temp_trans = player_vehicles.transform.Find("Einsatzleitfahrzeug_Florian1/body_main/camera_pos_cubemap_cam");
        vehicle_einsatzleitung_florian_01 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("Einsatzleitfahrzeug_Florian2/body_main/camera_pos_cubemap_cam");
        vehicle_einsatzleitung_florian_02 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("TLF_Florian3/body_main/camera_pos_cubemap_cam");
        vehicle_tlf_florian_03 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("TLF_Florian4/body_main/camera_pos_cubemap_cam");
        vehicle_tlf_florian_04 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("TLF_Florian5/body_main/camera_pos_cubemap_cam");
        vehicle_tlf_florian_05 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("TLF_Florian6/body_main/camera_pos_cubemap_cam");
        vehicle_tlf_florian_06 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("Panther_Florian9/body_main/camera_pos_cubemap_cam");
        vehicle_panther_florian_09 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("Panther_Florian10/body_main/camera_pos_cubemap_cam");
        vehicle_panther_florian_10 = temp_trans.gameObject;

        temp_trans = player_vehicles.transform.Find("Panther_Florian11/body_main/camera_pos_cubemap_cam");
        vehicle_panther_florian_11 = temp_trans.gameObject;
    }

    // Use this for initialization
    void Start()
    {
        times_to_render = 0;
        camera.enabled = true;

        if (GameGlobals.realtime_reflections == GameGlobals.reflection_quality_off)
        {
            // With reflections off, the first render is taken from a fixed point 7 units up. Later
            // Update calls move the camera to the player.
            transform.position = new Vector3(0, 7, 0);
        }
        else
        {
            set_camera_position();
        }
        // The mask 63 has all six low bits set, so every face of the cubemap is rendered.
        camera.RenderToCubemap(cubemap, 63);
        camera.enabled = false;
    }

    void set_camera_position()
    {
        // On foot, the main camera's position is used and no vehicle is checked. If no vehicle
        // value matches, the position stays unchanged.
        if (GameGlobals.player_mode == GameGlobals.Player_Mode.LAUFEN)
        {
            transform.position = main_camera.transform.position;
            return;
        }
        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
        {
            transform.position = vehicle_einsatzleitung_florian_01.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
        {
            transform.position = vehicle_einsatzleitung_florian_02.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
        {
            transform.position = vehicle_tlf_florian_03.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
        {
            transform.position = vehicle_tlf_florian_04.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
        {
            transform.position = vehicle_tlf_florian_05.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
        {
            transform.position = vehicle_tlf_florian_06.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
        { 
            transform.position = vehicle_panther_florian_09.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
        {
            transform.position = vehicle_panther_florian_10.transform.position;
        }

        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11)
        {
            transform.position = vehicle_panther_florian_11.transform.position;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (GameGlobals.realtime_reflections == GameGlobals.reflection_quality_off)
        {
            // The counter is incremented before the check, so the first nine Update calls render.
            this.times_to_render++;
            if (times_to_render < 10)
            {
                camera.enabled = true;

                set_camera_position();

                camera.RenderToCubemap(cubemap, 63);
                camera.enabled = false;
            }
            // VisSky is looked up every frame. last_frame_hour starts at 0, so the first check
            // renders unless the hour is 0.
            VisSky script = GameObject.Find("VisSky").GetComponent<VisSky>();
            if (script.time_hour != this.last_frame_hour)
            {
                this.last_frame_hour = script.time_hour;
                camera.enabled = true;
                set_camera_position();
                camera.RenderToCubemap(cubemap, 63);
                camera.enabled = false;
            }
            return;
        }

        camera.enabled = true;

        set_camera_position();
        if (GameGlobals.realtime_reflections == GameGlobals.reflection_quality_low)
        {
            // Low quality renders one face, chosen from the frame count, so the whole cubemap
            // refreshes over six frames. For example, frame 14 gives 14 % 6 = 2, the mask 4, and
            // the third face.
            camera.RenderToCubemap(cubemap, 1 << (Time.frameCount % 6));
        }
        else
        {
            camera.RenderToCubemap(cubemap, 63);
        }
        camera.enabled = false;
    }
}
