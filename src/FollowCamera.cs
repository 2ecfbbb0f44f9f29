/*
 * Keeps the camera a fixed distance behind a target, easing its yaw and height toward the target
 * each frame and always facing it.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 3.0f;
    public float height = 2.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 2.0f;
    void Start()
    {
       if (rigidbody)
       {
     	   rigidbody.freezeRotation = true; 
       }
    }
    void LateUpdate()
    {
	    if (target)
	    {
		    float currentHeight = transform.position.y;
		    // Only yaw follows the target, closing rotationDamping·deltaTime of the remaining
		    // angle per frame; pitch and roll stay zero.
		    Quaternion currentRotation = Quaternion.Euler(0, Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime), 0);
		    currentHeight = Mathf.Lerp(currentHeight, target.position.y + height, heightDamping * Time.deltaTime);
		    Vector3 pos = target.position - (currentRotation * Vector3.forward * distance);
		    transform.position = new Vector3(pos.x, currentHeight, pos.z);
		    transform.LookAt(target);
	    }
    }
}
