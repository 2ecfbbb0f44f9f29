/*
 * Samples the pose of an aircraft, its wheels and its fahrwerk at a fixed interval while
 * recording, which F12 toggles, and can write the samples to a binary motion file. Start
 * identifies the aircraft by which marker component is present and collects its child parts.
 * Update then counts down the interval and calls AddKey. SaveMotion writes the header and keys in
 * the layout FlugzeugPlayer.LoadMotion reads, converting rotations to angle and axis.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class FlugzeugRecorder : MonoBehaviour
{
	/// <summary>
	/// Bounds applied by the Interval setter: 0.01 to 1 second between keys.
	/// </summary>
	const float MIN_INTERVAL = 0.01f;
	const float MAX_INTERVAL = 1.00f;
	
	/// <summary>
	/// These numbers are written into motion files and read back by FlugzeugPlayer, so they must
	/// stay fixed.
	/// </summary>
	public enum FlugzeugType { Unknown = 0, Antonov = 1, Boeing747 = 2, BAE146 = 3 };
	
	public bool IsRecording					{ get { return recording; } }
	public float Interval 					{ get { return interval; } set { interval = Mathf.Clamp(value, MIN_INTERVAL, MAX_INTERVAL); } }
	/// <summary>
	/// Zero before the first recording and after Reset.
	/// </summary>
	public int NumKeys						{ get { return (keyframes != null) ? keyframes.Count : 0; } }
	public int NumWheels					{ get { return (wheels != null) ? wheels.Length : 0; } }
	
	/// <summary>
	/// Recording clock; it advances only while recording, so pauses leave no gap in key times.
	/// </summary>
	float time;						
	/// <summary>
	/// Seconds until the next key. Starting at zero makes the first recorded frame add a key at
	/// once.
	/// </summary>
	float countDown;
	float interval							= 0.1f;

	bool recording;	
	FlugzeugType flugzeugType;						// The type of the aircraft
	
	Transform[] wheels;						// The aircraft's wheels
	Transform fahrwerk;

	List<FlugzeugKey> keyframes;	// List of keyframes

	public FlugzeugType GetFlugzeugType()
	{
		return flugzeugType;
	}
	
	public void Start()
	{
		DetectFlugzeugType();
		
		if(flugzeugType == FlugzeugType.Unknown)
		{
			Debug.LogError("Could not detect aircraft type!");
			enabled = false;
			return;
		}
		
		Debug.Log("Found " + wheels.Length + " wheels.");
		
		recording = false;
		keyframes = null;
	}
	
	public void Update()
	{
		// F12 to start/pause recording
		if(Input.GetKeyDown(KeyCode.F12))
		{
			if(!IsRecording)
				StartRecording();
			else
				PauseRecording();
		}
		
		// Record keyframe
		if(recording)
		{
			float delta = Time.deltaTime;

			// With interval 0.1 and frames of 0.03 s, the first frame adds a key at time 0.
			// countDown then runs 0.07, 0.04, 0.01, -0.02, adding the next key at time 0.12. The
			// leftover is dropped, so spacing rounds up to whole frames.
			countDown -= delta;
			if(countDown <= 0)
			{
				// The key receives the clock value from before this frame's delta is added.
				AddKey(time);
				countDown = interval;
			}
			
			time += delta;
		}
	}
	
	// -----------------------------------------------------------------------------
	public void Reset()
	{
		// Discards all keys and rewinds the clock, so the next StartRecording begins a new list.
		recording	= false;
		keyframes 	= null;
		time		= 0;
		countDown	= 0;
	}
	
	// -----------------------------------------------------------------------------
	public void StartRecording()
	{
		// A list kept from an earlier pause is reused, so resuming appends to the same recording.
		if(keyframes == null)
			keyframes = new List<FlugzeugKey>();
		
		recording = true;
	}
	
	// -----------------------------------------------------------------------------
	public void PauseRecording()
	{
		recording = false;
	}
	
	// -----------------------------------------------------------------------------
	public void AddKey(float time)
	{
		// Needs the parts found in Start. Poses are taken in world space.
		int numWheels = wheels.Length;
		
		FlugzeugKey key = new FlugzeugKey(numWheels);
		key.time        = time;
		key.position    = transform.position;
        key.rotation    = transform.rotation;
		for(int i=0; i<numWheels; ++i)
		{
			key.wheelPosition[i]    = wheels[i].position;
            key.wheelRotation[i]    = wheels[i].rotation;
		}
		
		key.fahrwerkPosition        = fahrwerk.position;
        key.fahrwerkRotation        = fahrwerk.rotation;
		keyframes.Add(key);
	}
	
	// -----------------------------------------------------------------------------
	public bool SaveMotion(string path)
	{
		bool ok = true;
		try
		{
			// File
			using(BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
			{
				// Header
				int numWheels		= wheels.Length;
				// If nothing was ever recorded, keyframes is null; the resulting exception is
				// caught and the method returns false.
				int numKeys 		= keyframes.Count;
				writer.Write((int)flugzeugType);
				writer.Write(numWheels);
				writer.Write(numKeys);
				
				// Keys
				for(int i=0; i<numKeys; ++i)
				{
					FlugzeugKey key = keyframes[i];
					
					writer.Write(key.time);
					writer.Write(key.position.x);
					writer.Write(key.position.y);
					writer.Write(key.position.z);

                    // Write quaternion as axis and angle
                    float tmpAngle;
                    Vector3 tmpAxis;
                    // ToAngleAxis gives an angle in degrees and an axis, the form FlugzeugPlayer
                    // passes back to Quaternion.AngleAxis.
                    key.rotation.ToAngleAxis(out tmpAngle, out tmpAxis);

                    writer.Write(tmpAngle);
                    writer.Write(tmpAxis.x);
                    writer.Write(tmpAxis.y);
                    writer.Write(tmpAxis.z);
					
					for(int j=0; j<numWheels; ++j)
					{
						writer.Write(key.wheelPosition[j].x);
						writer.Write(key.wheelPosition[j].y);
						writer.Write(key.wheelPosition[j].z);

                        key.wheelRotation[j].ToAngleAxis(out tmpAngle, out tmpAxis);

                        writer.Write(tmpAngle);
                        writer.Write(tmpAxis.x);
                        writer.Write(tmpAxis.y);
                        writer.Write(tmpAxis.z);
					}
					
					// Fahrwerk
					writer.Write(key.fahrwerkPosition.x);
					writer.Write(key.fahrwerkPosition.y);
					writer.Write(key.fahrwerkPosition.z);

                    key.fahrwerkRotation.ToAngleAxis(out tmpAngle, out tmpAxis);
                    writer.Write(tmpAngle);
                    writer.Write(tmpAxis.x);
                    writer.Write(tmpAxis.y);
                    writer.Write(tmpAxis.z);
				}
			}
		}
		catch
		{
			// Failures are reported only through the false return value.
			ok = false;
		}
		return ok;
	}
	
	// -----------------------------------------------------------------------------
	public void OnGUI()
	{
		Rect rect = new Rect(10, 10, 400, 70);
		GUI.Box(rect, "Aircraft Recorder");
		// Controls inside the group are positioned relative to this box.
		GUI.BeginGroup(rect);
		{
			if(!recording)
				GUI.Label(new Rect(10, 20, 380, 20), "Press F12 to start recording.");
			else
			{
				GUI.Label(new Rect(10, 20, 380, 20), "Recording. Press F12 to stop.");
				GUI.Label(new Rect(10, 40, 380, 20), "Time: " + time.ToString("f2") + ", Keys: " + NumKeys);
			}
		}
		GUI.EndGroup();
	}

	// -----------------------------------------------------------------------------
	public void OnDrawGizmos()
	{
		int numKeys = NumKeys;
		if(numKeys < 2)
			return;
		
		// Red while recording, green when paused or stopped.
		Gizmos.color = (IsRecording ? Color.red : Color.green);
		for(int i=0; i<numKeys-1; ++i)
		{
			Gizmos.DrawLine(keyframes[i].position, keyframes[i+1].position);
		}
		
		Gizmos.DrawCube(keyframes[0].position, new Vector3(0.2f, 0.2f, 0.2f));
		Gizmos.DrawCube(keyframes[numKeys-1].position, new Vector3(0.2f, 0.2f, 0.2f));
	}
		
	// -----------------------------------------------------------------------------
	private void DetectFlugzeugType()
	{
		flugzeugType = FlugzeugType.Unknown;
		
		// Marker components are checked in this order and the first match wins. The child paths
		// must match FlugzeugPlayer.InitFlugzeug so that wheel indices agree in both classes.
		if(GetComponent<Flugzeug_Antonov>())
		{
			flugzeugType = FlugzeugType.Antonov;
			
			wheels    = new Transform[3];
			wheels[0] = transform.FindChild("body_main/achse1_reifen");
			wheels[1] = transform.FindChild("body_main/achse2_reifen");
			wheels[2] = transform.FindChild("body_main/achse3_reifen");
			
			fahrwerk = transform.FindChild("body_main/fahrwerk_vorne");
		}
		else if(GetComponent<Flugzeug_747>())
		{
			flugzeugType = FlugzeugType.Boeing747;
			
			wheels    = new Transform[5];
			wheels[0] = transform.FindChild("body_main/achse1_reifen");
			wheels[1] = transform.FindChild("body_main/achse2_reifen");
			wheels[2] = transform.FindChild("body_main/achse3_reifen");
			wheels[3] = transform.FindChild("body_main/achse4_reifen");
			wheels[4] = transform.FindChild("body_main/achse5_reifen");
			
			fahrwerk = transform.FindChild("body_main/fahrwerk_vorne");
		}
		else if(GetComponent<Flugzeug_BAE>())
		{
			flugzeugType = FlugzeugType.BAE146;
			
			wheels    = new Transform[2];
			wheels[0] = transform.FindChild("body_main/achse1_reifen");
			wheels[1] = transform.FindChild("body_main/achse2_reifen");
			
			fahrwerk = transform.FindChild("body_main/fahrwerk_vorne");
		}
	}
}
