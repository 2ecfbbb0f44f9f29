/*
 * Applies the same near-to-far renderer culling as LOD, but reads the transform position every
 * frame, so the object may move. Distance is measured from the pivot rather than the bounds
 * centre.
 */
using UnityEngine;

public class LODDynamics : MonoBehaviour
{
    public float dist_near = 0.0f;
    public float dist_far = 800.0f;
    public bool show_distance = false;

    private Renderer obj_renderer;
    private float dist_near_quad;
	private float dist_far_quad;
	private bool last_frame_status;
	
	// Use this for initialization
	void Start ()
	{
		// 0 - niedrig -> also die häufigkeit verdoppeln
		// 1 - mittel
		// 2 - hoch -> also die häufigkeit halbieren
		
		dist_near_quad = dist_near * dist_near;
		dist_far_quad = dist_far * dist_far;
		// With object_detail 0, dist_far 800 gives 640000 doubled to 1280000, about 1131 units.
		// With object_detail 2 it is halved to about 566 units.
		if (GameGlobals.object_detail == 0) {
			dist_near_quad *= 2.0f;
			dist_far_quad *= 2.0f;
		} else {
			if (GameGlobals.object_detail == 2) {
				dist_near_quad /= 2.0f;
				dist_far_quad /= 2.0f;
			}
		}

        obj_renderer = GetComponent<Renderer>();

        // The renderer is assumed to start enabled; only a status change touches it.
        last_frame_status = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		float obj_xpos = gameObject.transform.position.x;
		float obj_zpos = gameObject.transform.position.z;

		float distance = (obj_xpos - GameGlobals.viewport_xpos) * (obj_xpos - GameGlobals.viewport_xpos) 
                       + (obj_zpos - GameGlobals.viewport_zpos) * (obj_zpos - GameGlobals.viewport_zpos);

        if (show_distance == true) {
            Debug.Log("distance:" + Mathf.Sqrt(distance));
        }

        // The near limit is inclusive and the far limit exclusive, and only ground distance
        // counts.
        if (distance >= dist_near_quad && distance < dist_far_quad) {
			if (last_frame_status == false) {
                obj_renderer.enabled = true;
                last_frame_status = true;
			}
		} else {
			if (last_frame_status == true) {
                obj_renderer.enabled = false;
                last_frame_status = false;
            }
        }
	}
}
