using UnityEngine;

/// <summary>
/// Free camera for the cheat version (key 7): the mouse turns the camera, Vertical flies it
/// forward and back along the view direction and Horizontal sideways.
/// </summary>
public class FreeflightCamera : MonoBehaviour
{
	public float speed = 20f;			// Flugtempo in Einheiten pro Sekunde
	public float xSpeed = 5f;			// Maus X
	public float ySpeed = 5f;			// Maus Y
	public float yMinAngle = -89f;		// nach unten schauen
	public float yMaxAngle = 89f;		// nach oben schauen

	void Update ()
	{
		// Continues from the current orientation, so switching over from another camera does not
		// jump.
		Vector3 angles = transform.eulerAngles;
		float y = angles.x > 180f ? angles.x - 360f : angles.x;
		float x = angles.y + Input.GetAxis("Mouse X") * xSpeed;
		// Subtracting makes moving the mouse up tilt the view upward.
		y = Mathf.Clamp(y - Input.GetAxis("Mouse Y") * ySpeed, yMinAngle, yMaxAngle);
		transform.rotation = Quaternion.Euler(y, x, 0);

		Vector3 move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
		transform.position = transform.position + move * speed * Time.deltaTime;
	}
}
