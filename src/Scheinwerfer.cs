/*
 * Each frame, turns this object's Light on at night by VisSky's hour and off during the day.
 */
using UnityEngine;

public class Scheinwerfer : MonoBehaviour {

    VisSky visky_system;

    Light spot;

    void Awake()
    {
        GameObject gameobject_visky = GameObject.Find("VisSky");
        visky_system = gameobject_visky.GetComponent<VisSky>();
        
        spot = this.gameObject.GetComponent<Light>();
        
    }

	// Use this for initialization
	void Start () {

        spot.light.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

        // The light is on from hour 21 through hour 7. For example, hour 7 turns it on and hour 8
        // turns it off.
        if (visky_system.time_hour < 8 | visky_system.time_hour >= 21)
        {
            spot.light.enabled = true;
        }
        else
        {
            spot.light.enabled = false;
        }
		
	}
}
