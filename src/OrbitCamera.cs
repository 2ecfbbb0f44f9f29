using UnityEngine;

public class OrbitCamera : MonoBehaviour
{
	public Transform target;
	
	private float x;
	private float y;
	
	public float distance = 7f;		
	public float minDistance = 1f;		// Minimum distance to target.
	public float maxDistance = 15f;		// Maximum distance to target
	
	public float xSpeed = 5f;			// Mouse Patten X
	public float ySpeed = 5f;			// Maus Pattern Y
	public float yMinAngle = -90f;		// nach unten schauen
	public float yMaxAngle = 90f;		// nach oben schauen
	

	//
	// Use this for initialization
	//
	void Start ()
	{
		// Starts from the current orientation so the camera does not jump on the first frame; yaw
		// comes from the y euler angle and pitch from x.
		x = transform.eulerAngles.y;
		y = transform.eulerAngles.x;
		
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
	
	//
	// Update is called once per frame
	//
	void Update ()
	{
		if(!target)
			return;
		// Kamera-Steuerung kalibrieren
		x += Input.GetAxis("Mouse X") * xSpeed;
		// Subtracting makes moving the mouse up tilt the view upward.
		y -= Input.GetAxis("Mouse Y") * ySpeed;
		
		y = MathUtil.ClampAngle (y, yMinAngle, yMaxAngle);
		distance -= Input.GetAxis("Mouse ScrollWheel");	// Abstand zum Ziel mit Scrollrad
		distance = Mathf.Clamp(distance, minDistance, maxDistance);	// Extremwerte setzen (Minimum & Maximum)
		
		Quaternion rotation = Quaternion.Euler(y,x,0);	// Orientierung in x- & y-Richtung
		// Places the camera distance units behind the target along the rotated forward axis,
		// looking at it.
		Vector3 position = rotation * new Vector3(0, 0, -distance) + target.position;
		
		transform.rotation = rotation;
		transform.position = position;
	}
}
