using UnityEngine;

// Third person input controller for recording character motion with MotionRecorder.
// Vertical moves forward/back, Horizontal turns, Shift runs. Walking turns into trotting after
// trotAfterSeconds of moving. Keys 1 to 5 (held) play the special animations, standing still.
//
// GetState():   0 = idle, 1 = walk, 2 = trot, 3 = run   (MotionPlayer.UpdateAnimations)
// GetSpecial(): 0 = none, 1..5 = specialAnim01..specialAnim05
public class HackedThirdPersonController : MonoBehaviour
{
	// Movement speeds in units per second.
	public float walkSpeed = 2.0f;
	public float trotSpeed = 4.0f;
	public float runSpeed = 6.0f;
	public float trotAfterSeconds = 3.0f;
	public float turnSpeed = 120.0f;	// degrees per second
	
	// The animation speeds (stored by MotionRecorder in the .motion file).
	public float walkAnimSpeed = 1.0f;
	public float trotAnimSpeed = 1.0f;
	public float runAnimSpeed = 1.0f;
	public float jumpAnimSpeed = 1.0f;
	public float landAnimSpeed = 1.0f;
	public float specialAnim01Speed = 1.0f;
	public float specialAnim02Speed = 1.0f;
	public float specialAnim03Speed = 1.0f;
	public float specialAnim04Speed = 1.0f;
	public float specialAnim05Speed = 1.0f;
	
	Vector3	velocity = Vector3.zero;
	int		state;
	int		special;
	float	movingTime;
	
	public Vector3 GetVelocity()
	{
		return velocity;
	}
	
	public int GetState()
	{
		return state;
	}
	
	public int GetSpecial()
	{
		return special;
	}
	
	void Update()
	{
		float dt = Time.deltaTime;
		
		special = 0;
		if(Input.GetKey(KeyCode.Alpha1)) special = 1;
		else if(Input.GetKey(KeyCode.Alpha2)) special = 2;
		else if(Input.GetKey(KeyCode.Alpha3)) special = 3;
		else if(Input.GetKey(KeyCode.Alpha4)) special = 4;
		else if(Input.GetKey(KeyCode.Alpha5)) special = 5;
		
		float v = 0.0f;
		if(special == 0)
		{
			transform.Rotate(0.0f, Input.GetAxis("Horizontal") * turnSpeed * dt, 0.0f);
			v = Mathf.Clamp(Input.GetAxis("Vertical"), -1.0f, 1.0f);
		}
		
		float speed;
		if(Mathf.Abs(v) < 0.1f)
		{
			// Standing (or playing a special animation).
			state = 0;
			speed = 0.0f;
			movingTime = 0.0f;
		}
		else
		{
			movingTime += dt;
			if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				state = 3;
				speed = runSpeed;
			}
			else if(movingTime >= trotAfterSeconds)
			{
				state = 2;
				speed = trotSpeed;
			}
			else
			{
				state = 1;
				speed = walkSpeed;
			}
		}
		
		velocity = transform.forward * (v * speed);
		transform.position = transform.position + velocity * dt;
	}
}
