// Stand-in for the Standard Assets MouseLook script, not the real thing: while enabled it turns
// its object by the "Mouse X" (yaw) and "Mouse Y" (pitch, clamped) axes.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public bool useMouseX = true;
	public bool useMouseY = true;
	public float sensitivityX = 15.0f;
	public float sensitivityY = 15.0f;
	public float minimumY = -60.0f;
	public float maximumY = 60.0f;

	void Update()
	{
		// Starts from the current angles each frame, so placements by other scripts are kept.
		Vector3 angles = transform.localEulerAngles;
		float pitch = angles.x > 180.0f ? angles.x - 360.0f : angles.x;
		if (useMouseX)
			angles.y += Input.GetAxis("Mouse X") * sensitivityX;
		if (useMouseY)
			pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * sensitivityY, -maximumY, -minimumY);
		transform.localEulerAngles = new Vector3(pitch, angles.y, angles.z);
	}
}
