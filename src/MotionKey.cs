/*
 * One timed motion sample: pose, controller velocity and two state bytes.
 */
using UnityEngine;

public class MotionKey
{
	public float time;
	
	public Vector3 position;
	public Quaternion rotation;
	
	public Vector3 controllerVelocity;
	
	public byte controllerState;
	public byte controllerSpecial;
}
