/*
 * Samples this object's position and rotation, along with the controller's velocity, state and
 * special values, as time-stamped keys at a fixed interval while recording is on. It writes them
 * in the layout that MotionPlayer.LoadMotion reads. Start requires a HackedThirdPersonController
 * and an Animation component, then clears everything through Reset. F12 in Update toggles between
 * StartRecording and PauseRecording. While recording, a countdown decides when AddKey samples.
 * Pausing keeps the keys and the clock, so starting again appends to the same recording.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

// System that records motion data to a file.
public class MotionRecorder : MonoBehaviour
{
	// Whether we are recording or not.
	public bool IsRecording
	{
		get
		{
			return recording;
		}
	}
	
	// Sampling interval
	public float Interval
	{
		get
		{
			return interval;
		}
		set
		{
			// Values outside 0.01 to 1 seconds are clamped. For example, 5 becomes 1.
			interval = Mathf.Clamp(value, 0.01f, 1.0f);
		}
	}
	
	// Number of stored motion keys.
	public int NumKeys
	{
		get
		{
			if(motionKeys == null)
				return 0;
			else
				return motionKeys.Count;
		}
	}
	
	float	time;
	float	interval = 0.1f;
	float	countDown;
	bool	recording;
	
	// The animation speeds.
	float walkAnimSpeed;
	float trotAnimSpeed;
	float runAnimSpeed;
	float jumpAnimSpeed;
	float landAnimSpeed;
	float specialAnim01Speed;
	float specialAnim02Speed;
	float specialAnim03Speed;
	float specialAnim04Speed;
	float specialAnim05Speed;
	
	// Recorded motion keys.
	List<MotionKey> motionKeys;
	
	// The input controller component.
	HackedThirdPersonController controller;
	
	//
	// Resets everything.
	//
	public void Reset()
	{
		// Drops all keys; the next StartRecording allocates a new list. Because countDown is 0,
		// the first recorded frame takes a key at once.
		recording = false;
		motionKeys = null;
		time = 0;
		countDown = 0;
	}
	
	//
	// Starts/continues recording.
	//
	public void StartRecording()
	{
		// An existing list is kept, so resuming after a pause appends to it.
		if(motionKeys == null)
			motionKeys = new List<MotionKey>();
		
		// Get animation speeds
		walkAnimSpeed = controller.walkAnimSpeed;
		trotAnimSpeed = controller.trotAnimSpeed;
		runAnimSpeed = controller.runAnimSpeed;
		jumpAnimSpeed = controller.jumpAnimSpeed;
		landAnimSpeed = controller.landAnimSpeed;
		specialAnim01Speed = controller.specialAnim01Speed;
		specialAnim02Speed = controller.specialAnim02Speed;
		specialAnim03Speed = controller.specialAnim03Speed;
		specialAnim04Speed = controller.specialAnim04Speed;
		specialAnim05Speed = controller.specialAnim05Speed;
		
		recording = true;
	}
	
	//
	// Stops recording (almost equivalent to pause).
	//
	public void PauseRecording()
	{
		recording = false;
	}
	
	//
	// Adds one motion key.
	//
	public void AddKey(float time)
	{
		// Needs the list that StartRecording creates, and reads the controller set in Start.
		MotionKey	key = new MotionKey();
		
		key.time = time;
		key.position = transform.position;
		key.rotation = transform.rotation;
		key.controllerVelocity = controller.GetVelocity();
		key.controllerState = (byte)controller.GetState();
		key.controllerSpecial = (byte)controller.GetSpecial();
		
		motionKeys.Add(key);
	}
	
	//
	// Writes the recorded motion to .motion file.
	//
	public bool SaveMotion(string path)
	{
		bool	done;
		
		done = true;
		
		try
		{
			// FileMode.Create replaces an existing file. Any exception, including the null list
			// before any recording, is caught, and the method returns false.
			using(BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Create)))
			{
				// Write the animation speeds.
				bw.Write(walkAnimSpeed);
				bw.Write(trotAnimSpeed);
				bw.Write(runAnimSpeed);
				bw.Write(jumpAnimSpeed);
				bw.Write(landAnimSpeed);
				bw.Write(specialAnim01Speed);
				bw.Write(specialAnim02Speed);
				bw.Write(specialAnim03Speed);
				bw.Write(specialAnim04Speed);
				bw.Write(specialAnim05Speed);
				
				
				// Write the number of keys.
				bw.Write(motionKeys.Count);
				
				// Write the keys.
				for(int i=0; i<motionKeys.Count; ++i)
				{
					MotionKey	key = motionKeys[i];
					
					float angle;
					Vector3 axis;

					// Each rotation is written as an angle in degrees plus an axis, which
					// MotionPlayer rebuilds with Quaternion.AngleAxis.
					key.rotation.ToAngleAxis(out angle, out axis);
										
					// Time and position
					bw.Write(key.time);
					bw.Write(key.position.x);
					bw.Write(key.position.y);
					bw.Write(key.position.z);
					
					// Rotation (angle-axis)
					bw.Write(angle);
					bw.Write(axis.x);
					bw.Write(axis.y);
					bw.Write(axis.z);
					 
					// Velocity
					bw.Write(key.controllerVelocity.x);
					bw.Write(key.controllerVelocity.y);
					bw.Write(key.controllerVelocity.z);
					
					// State
					bw.Write(key.controllerState);
					bw.Write(key.controllerSpecial);
				}
			}
		}
		catch
		{
			done = false;
		}
		
		return done;
	}
	
	//
	// MonoBehaviour::Start
	//
	void Start()
	{
		controller = GetComponent<HackedThirdPersonController>();
		
		if(controller == null)
		{
			Debug.LogError("MotionRecorder requires an input controller!");
			enabled = false;
			return;
		}
		
		if(animation == null)
		{
			Debug.LogError("MotionRecorder requires an animation component!");
			enabled = false;
			return;
		}
		
		Reset();
	}
	
	//
	// MonoBehaviour::Update
	//
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.F12))
		{
			if(!IsRecording)
				StartRecording();
			else
				PauseRecording();
		}
		
		if(recording)
		{
			// Sample motion data and store in buffer.
			
			float	dt = Time.deltaTime;
			
			countDown -= dt;
			
			// The key gets the clock value from before this frame's time is added. For example,
			// with interval 0.1 at about 0.0167 seconds per frame, the countdown reaches zero on
			// every sixth frame.
			if(countDown <= 0.0f)
			{
				AddKey(time);
				countDown = interval;
			}
			
			// The clock advances only while recording, so time spent paused leaves no gap in the
			// key times.
			time += dt;
		}
	}
	
	//
	// MonoBehaviour::OnGUI
	//
	void OnGUI()
	{
		Rect r = new Rect(10.0f, 10.0f, 400.0f, 70.0f);
		
		GUI.Box(r, "Motion Recorder");
		
		GUI.BeginGroup(r);
		
		if(!recording)
		{
			GUI.Label(new Rect(10.0f, 20.0f, 380.0f, 20.0f),
				"Press F12 to start recording.");
		}
		else
		{
			GUI.Label(new Rect(10.0f, 20.0f, 380.0f, 20.0f),
				"Recording. Press F12 to stop.");
				
			// The elapsed time is shown with two decimals.
			GUI.Label(new Rect(10.0f, 40.0f, 380.0f, 20.0f),
				"Time: " + time.ToString("f2") + ", Keys: " + NumKeys);
		}
		
		GUI.EndGroup();
	}
	
	//
	// MonoBehaviour::OnDrawGizmos
	//
	void OnDrawGizmos()
	{
		int numKeys = NumKeys;
		
		if(numKeys < 2)
			return;
		
		// The path is red while recording and green otherwise.
		if(IsRecording)
			Gizmos.color = Color.red;
		else
			Gizmos.color = Color.green;
		
		for(int i=0; i<numKeys-1; ++i)
			Gizmos.DrawLine(motionKeys[i].position, motionKeys[i+1].position);
		
		Gizmos.DrawCube(motionKeys[0].position, new Vector3(0.2f, 0.2f, 0.2f));
		Gizmos.DrawCube(motionKeys[numKeys-1].position, new Vector3(0.2f, 0.2f, 0.2f));
	}
}
