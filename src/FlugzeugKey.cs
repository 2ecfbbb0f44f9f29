/*
 * Holds one sampled pose of an aircraft: the body, each wheel and the part named fahrwerk, stamped
 * with its time.
 */
using UnityEngine;

// One keyframe of a recorded aircraft motion
public class FlugzeugKey
{
	public float time;
	public Vector3 position;
	public Quaternion rotation;
	public Vector3[] wheelPosition;
	public Quaternion[] wheelRotation;
	public Vector3 fahrwerkPosition;
	public Quaternion fahrwerkRotation;

	/// <summary>
	/// The wheel arrays are sized here, so every reader and writer must index them below numWheels.
	/// </summary>
	public FlugzeugKey(int numWheels)
	{
		wheelPosition = new Vector3[numWheels];
		wheelRotation = new Quaternion[numWheels];
	}
}
