using UnityEngine;

/// <summary>
/// Spins the object about its local Z axis at a constant rate.
/// </summary>
public class LuefterRotation : MonoBehaviour
{
	private float angle;
	
	// Use this for initialization
	void Awake()
	{
		angle = 0.0f;
	}

	// Update is called once per frame
	void Update()
	{
        transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);

        // The angle grows without bound; Unity wraps Euler angles when they are set.
        angle += Time.deltaTime * 734.0f; // ~2 rots per second
	}
}
