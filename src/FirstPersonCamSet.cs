/*
 * Each frame copies this object's world position and rotation onto the scene object named
 * Camera_Main, which is looked up once in Start.
 */
using UnityEngine;

public class FirstPersonCamSet : MonoBehaviour
{	
    private GameObject main_camera;

	void Start ()
	{
        main_camera = GameObject.Find("Camera_Main");
	
	}
	
	void Update () 
    {
        main_camera.transform.position = gameObject.transform.position;
        main_camera.transform.rotation = gameObject.transform.rotation;
	}
}
