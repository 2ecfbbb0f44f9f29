/*
 * Shows this object's renderer only while the camera's ground distance lies inside a near-to-far
 * band. It measures from the bounds centre captured once in Start, so it suits objects that do not
 * move. Distances are compared squared to avoid a square root, and the renderer is changed only
 * when the status flips.
 */
using UnityEngine;

public class LOD : MonoBehaviour
{
    public float dist_near = 0.0f;
    public float dist_far = 200.0f;
    public bool show_distance = false;

    private Bounds bounding_box;
    private Renderer obj_renderer;
	private float obj_xpos;
	private float obj_zpos;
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
		// object_detail scales the squared limits, so the distance scales by the square root. A
		// dist_far of 200 gives 40000; doubled to 80000 that is about 283 units, and halved to
		// 20000 it is about 141.
		if (GameGlobals.object_detail == 0) {
			dist_near_quad *= 2.0f;
			dist_far_quad *= 2.0f;
		} else {
			if (GameGlobals.object_detail == 2) {
				dist_near_quad /= 2.0f;
				dist_far_quad /= 2.0f;
			}
		}


        bounding_box = renderer.bounds;
        obj_renderer = GetComponent<Renderer>();

        obj_xpos = bounding_box.center.x;
		obj_zpos = bounding_box.center.z;
		// This assumes the renderer starts enabled. If it does not, it stays off while inside the
		// band until the object leaves the band once.
		last_frame_status = true;
    }
	
	// Update is called once per frame
	void Update ()
	{
		// Only x and z count, so height above the object never hides it.
		float distance = (obj_xpos - GameGlobals.viewport_xpos) * (obj_xpos - GameGlobals.viewport_xpos) 
                + (obj_zpos - GameGlobals.viewport_zpos) * (obj_zpos - GameGlobals.viewport_zpos);

        if (show_distance == true) {
            Debug.Log("distance:" + Mathf.Sqrt(distance));
        }

        // The near limit is inclusive and the far limit exclusive. With dist_near 0, anything
        // closer than dist_far is shown.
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
