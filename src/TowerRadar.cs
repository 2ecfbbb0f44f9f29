using UnityEngine;

/// <summary>
/// Rotates the antenna around Y at 93 degrees per second, independent of frame rate.
/// </summary>
public class TowerRadar : MonoBehaviour {

    private float angle;

    // Use this for initialization
    void Start () {
        angle = 0;
    }
	
	// Update is called once per frame
	void Update () {
        gameObject.transform.localEulerAngles = new Vector3(0, angle, 0);
        angle += Time.deltaTime * 93.0f;
        // Wrapping keeps the angle in 0..360 so float precision does not degrade over a long
        // session.
        if (angle >= 360.0f) {
            angle -= 360.0f;
        }
	}
}
