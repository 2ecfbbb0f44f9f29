using UnityEngine;

public class Wanduhr : MonoBehaviour {

	GameObject visky_obj;
	VisSky vissky_script;

	GameObject minutenzeiger;
	GameObject stundenzeiger;

	// Use this for initialization
	void Start () {
		// A scene object named VisSky must exist when this starts.
		visky_obj = GameObject.Find ("VisSky");
		vissky_script = visky_obj.GetComponent<VisSky> ();
		minutenzeiger = transform.Find ("rotation_axis_minutenzeiger").gameObject;
		stundenzeiger = transform.Find ("rotation_axis_stundenzeiger").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		int std = vissky_script.time_hour;
		int min = vissky_script.time_minutes;

		//1 Minute = 1/60 Umdrehung = 6 Grad
		float mz = 6.0f * min;

		//1 Stunde = 1/12 Umdrehung = 30 Grad
		//1 Min = 1/60 Umdrehung = 1/12 * 1/60 = 1/720 Std = 1/2 Grad
		float sz = 30.0f * std + 0.5f * min;

		minutenzeiger.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, mz);
		stundenzeiger.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, sz);
	}
}
