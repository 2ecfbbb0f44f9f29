/*
 * Renders a camera on demand: once at start, then every renderinterval seconds while the viewer is
 * near a fixed point and inside a height band.
 */
using UnityEngine;

public class Ueberwachungskamera : MonoBehaviour {

    public float renderinterval = 10;

    private float counter = 0;

    private Camera ueberwachungskamera;

    

    // Use this for initialization
    void Start() {
        if( GameGlobals.monitor_cameras==1) {
            renderinterval /= 40.0f;
        }
        else if( GameGlobals.monitor_cameras==2) {
            renderinterval /= 80.0f;
        }
        // Starting 2 below the interval delays the first periodic render; e.g. 10 with setting 1
        // becomes 0.25, so the counter starts at -1.75 and the camera renders after 2 s of
        // qualifying time.
        counter = renderinterval-2.0f;
        ueberwachungskamera = gameObject.GetComponent<Camera>();
        ueberwachungskamera.Render();
    }
	
	// Update is called once per frame
	void Update () {
        float dist = Mathf.Sqrt((182.0f - GameGlobals.viewport_xpos) * (182.0f - GameGlobals.viewport_xpos) + (87.0f - GameGlobals.viewport_zpos) * (87.0f - GameGlobals.viewport_zpos));
        if( dist>20.0f) {
            return;
        }
        if( GameGlobals.viewport_ypos<6 || GameGlobals.viewport_ypos>12){ //die hausdecke!
            return;
        }
        counter += Time.deltaTime*1;
        if ( counter>=renderinterval) {
            counter = 0;
            ueberwachungskamera.Render();
        }
    }
}
