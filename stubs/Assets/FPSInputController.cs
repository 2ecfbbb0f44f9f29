// Stand-in for the Standard Assets FPSInputController script, not the real thing: while enabled
// it moves its object on the ground plane by the "Horizontal" and "Vertical" axes.
using UnityEngine;

public class FPSInputController : MonoBehaviour
{
	public float speed = 4.0f;

	void Update()
	{
		Vector3 direction = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical")));
		direction.y = 0.0f;
		transform.position = transform.position + direction * speed * Time.deltaTime;
	}
}
