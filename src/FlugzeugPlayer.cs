/*
 * Replays a recorded aircraft motion on this object's transform and on its wheel and fahrwerk
 * children. Start loads a binary TextAsset from Resources and rejects it if it has fewer than two
 * keys. It then finds the child parts for the aircraft type stored in the file and poses the
 * object at startTime. With autoplay on, each Update advances the clock, wraps or clamps it at the
 * last key's time and passes it to SetTime. SetTime finds the surrounding pair of keys,
 * interpolates between them and writes the result into the transforms. lastTime and lastIndex
 * carry the previous search position from one SetTime call to the next.
 */
using UnityEngine;
using System.IO;

// Playback of aircraft animation from motion files
public class FlugzeugPlayer : MonoBehaviour
{
	// Resource name (without the extension!)
	public string motionFilename;
	
	// Draw the aircraft path in the Editor
	public bool showPath;

	public Color pathColor = Color.red;

	// Autostart animation on startup?
	public bool autoplay				= true;
	/// <summary>
	/// Playback clock value in seconds at which playback begins. Negative values hold the first key
	/// until the clock reaches zero.
	/// </summary>
	public float startTime				= 0;
	public PlaybackMode playbackMode 	= PlaybackMode.Repeat;

	// Used to temporarily slow down the clock
	[HideInInspector]
	public float speedFactor			= 1.0f;

	/// <summary>
	/// Repeat wraps the clock back to the start after the last key. Clamp holds the last key.
	/// </summary>
	public enum PlaybackMode { Repeat, Clamp }

	// Aircraft type found in motion file
	private int flugzeugType;

	// The keyframes
	private FlugzeugKey[] keyframes;
	
	// Aircraft parts
	private Transform[] wheels;
	private Transform fahrwerk;
	
	// Current time of animation
	private float time;
	
	// Performance
	private float lastTime;
	/// <summary>
	/// Index of the earlier key found by the last search. The next search starts from it when time
	/// has not moved backward.
	/// </summary>
	private int lastIndex;
	
	// -----------------------------------------------------------------------------
	public float GetTime()
	{
		return time;
	}
	
	// -----------------------------------------------------------------------------
	public bool EndReached()
	{
		// Playback runs from zero to the time of the final key. This relies on keyframes having
		// been loaded.
		float lastKeyTime = keyframes[keyframes.Length-1].time;
		return (time >= lastKeyTime);
	}

	// Initialize and check data
	// -----------------------------------------------------------------------------
	public void Start()
	{
		// Load aircraft motion
		if(!LoadMotion(motionFilename))
		{
			Debug.LogError("Could not open motion file!");
			enabled = false;
			return;
		}
		
		// Interpolation needs a pair of keys, so with fewer the component disables itself instead
		// of playing.
		if(keyframes.Length < 2)
		{
			Debug.LogError("VehiclePlayer needs at least two keys!");
			enabled = false;
			return;
		}
		
		// Find wheels and such
		InitFlugzeug();

		// Start animation
		time 		= startTime;
		lastTime	= 0;
		// Setting lastIndex to the final key with lastTime zero makes the first SetTime search
		// start at key zero.
		lastIndex	= keyframes.Length - 1;
		SetTime(time);
	}
	
	// -----------------------------------------------------------------------------
	public void Update()
	{
		if(autoplay)
		{
			float lastKeyTime = keyframes[keyframes.Length-1].time;

			// The render clock always goes forward (time values too high are handled below)
			time += Time.deltaTime * speedFactor;

			// Stop or repeat if end has been reached
			if(time >= lastKeyTime)
			{
				if(playbackMode == PlaybackMode.Repeat)
				{
					// Subtracts the full duration until the clock is back inside it. For example,
					// with a duration of 10, a time of 23.5 becomes 3.5. The loop also handles a
					// single frame long enough to pass the end more than once.
					while(time >= lastKeyTime)
						time -= lastKeyTime;
				}
				else if(playbackMode == PlaybackMode.Clamp)
				{
					// The clock stays at the final key, so EndReached keeps returning true.
					time = lastKeyTime;
				}
			}
			
			SetTime(time);
		}
	}
	
	// -----------------------------------------------------------------------------
	public void SetTime(float time)
	{
		// Guards against a motion with fewer than two keys.
		if(keyframes.Length < 2)
			return;
		
		// Find keyframes
		FlugzeugKey key;
		// Times before zero show the first key unchanged, and times at or past the last key show
		// the last key. Only times in between are interpolated.
		if(time < 0.0f)
		{
			key			= keyframes[0];
			lastTime	= time;
			lastIndex	= 0;
		}
		else if(time >= keyframes[keyframes.Length-1].time)
		{
			key 		= keyframes[keyframes.Length-1];
			lastTime	= time;
			lastIndex	= keyframes.Length-1;
		}
		else
		{
			int lastMatch;
			int start;

			// Performance: Try not to start searching at zero
			if(time >= lastTime && lastIndex != (keyframes.Length-1))
				lastMatch = lastIndex;
			else
				lastMatch = 0;

			// Consider previous position first (FPS often come in bursts)
			start = lastMatch + 1;
			// Walks forward until start is the first key whose time is at least the requested
			// time, or is the last key, with lastMatch one behind. For example, with key times 0,
			// 1, 2, 3, time 1.5 and a search from 0: start 1 fails (1.5 > 1), start 2 stops, so
			// keys 1 and 2 are blended.
			while(!(start == keyframes.Length-1 || time <= keyframes[start].time))
			{
				lastMatch++;
				start++;
			}
			
			key 		= Interpolate(lastMatch, start, time);
			lastTime	= time;
			lastIndex	= lastMatch;
		}

		transform.position 		= key.position;
        transform.rotation      = key.rotation;
		// The body is posed before its parts, so moving the body cannot shift parts already
		// placed. Parts are set in world space, in the order InitFlugzeug filled the array.
		for(int i=0; i<wheels.Length; ++i)
		{
			wheels[i].position 		= key.wheelPosition[i];
            wheels[i].rotation      = key.wheelRotation[i];
		}
		
		fahrwerk.position		= key.fahrwerkPosition;
		fahrwerk.rotation		= key.fahrwerkRotation;
		
		// Stores the value actually applied, so GetTime also reflects direct calls from outside.
		this.time = time;
	}

	// -----------------------------------------------------------------------------
	public bool LoadMotion(string name)
	{
		// Load from Assets/Resources/<name>
		TextAsset textAsset = Resources.Load(name) as TextAsset;
		// Returns false when no TextAsset with that name exists under a Resources folder.
		if(textAsset == null)
			return false;

		bool ok = true;
		try
		{
			Stream stream = new MemoryStream(textAsset.bytes);
			
			// Binary reader
			using(BinaryReader br = new BinaryReader(stream))
			{
				// Aircraft type
				flugzeugType = br.ReadInt32();

				// Aircraft has wheels
				int numWheels, numKeys;
				numWheels	= br.ReadInt32();
				numKeys		= br.ReadInt32();
				
				// ...and keys
				keyframes = new FlugzeugKey[numKeys];
				for(int i=0; i<numKeys; ++i)
				{
					FlugzeugKey key = new FlugzeugKey(numWheels);
					key.time 			= br.ReadSingle();
					key.position.x 		= br.ReadSingle();
					key.position.y 		= br.ReadSingle();
					key.position.z 		= br.ReadSingle();

                    float tmpAngle = br.ReadSingle();
                    Vector3 tmpAxis;
                    tmpAxis.x = br.ReadSingle();
                    tmpAxis.y = br.ReadSingle();
                    tmpAxis.z = br.ReadSingle();

                    // Rotations are stored as angle and axis, and AngleAxis turns them back into a
                    // quaternion.
                    key.rotation = Quaternion.AngleAxis(tmpAngle, tmpAxis);

					// Wheel matrices
					for(int j=0; j<numWheels; ++j)
					{
						key.wheelPosition[j].x 	= br.ReadSingle();
						key.wheelPosition[j].y 	= br.ReadSingle();
						key.wheelPosition[j].z 	= br.ReadSingle();

                        tmpAngle = br.ReadSingle();
                        tmpAxis.x = br.ReadSingle();
                        tmpAxis.y = br.ReadSingle();
                        tmpAxis.z = br.ReadSingle();

                        key.wheelRotation[j]    = Quaternion.AngleAxis(tmpAngle, tmpAxis); 
					}

					// Fahrwerk
					key.fahrwerkPosition.x	= br.ReadSingle();
					key.fahrwerkPosition.y	= br.ReadSingle();
					key.fahrwerkPosition.z	= br.ReadSingle();

                    tmpAngle = br.ReadSingle();
                    tmpAxis.x = br.ReadSingle();
                    tmpAxis.y = br.ReadSingle();
                    tmpAxis.z = br.ReadSingle();

                    key.fahrwerkRotation = Quaternion.AngleAxis(tmpAngle, tmpAxis);

					keyframes[i] = key;
				}
			}
		}
		catch
		{
			// Any read error, such as data shorter than the header promises, ends loading and
			// reports failure.
			ok = false;
		}

		if(!ok)
		{
			// Partial data is discarded, so keyframes is either null or fully filled.
			wheels = null;
			keyframes = null;
		}
		else
		{
			Debug.Log("Motion loaded ("+keyframes.Length+" keyframes).");
		}

		return ok;
	}
	
	// -----------------------------------------------------------------------------
	FlugzeugKey Interpolate(int index1, int index2, float timey)
	{
		FlugzeugKey key1 		= keyframes[index1];
		FlugzeugKey key2 		= keyframes[index2];
		float time1				= keyframes[index1].time;
		float time2				= keyframes[index2].time;
		// t is the fraction of the way from key1 to key2. For example, keys at 1.0 and 2.0 with
		// timey 1.5 give t = 0.5. Lerp and Slerp clamp t to the range 0 to 1.
		float t					= (timey - time1) / (time2 - time1);
		// The result is sized from the scene's wheel count, so the file's wheel count must be at
		// least that large.
		FlugzeugKey result 	= new FlugzeugKey(wheels.Length);
		
		result.time				= timey;
		result.position			= Vector3.Lerp( key1.position, key2.position, t );
		result.rotation			= Quaternion.Slerp( key1.rotation, key2.rotation, t );

		for(int i=0; i<wheels.Length; ++i)
		{
			result.wheelPosition[i] 	= Vector3.Lerp( key1.wheelPosition[i], key2.wheelPosition[i], t );
			result.wheelRotation[i]		= Quaternion.Slerp( key1.wheelRotation[i], key2.wheelRotation[i], t );
		}
		
		// Fahrwerk
		result.fahrwerkPosition				= Vector3.Lerp( key1.fahrwerkPosition, key2.fahrwerkPosition, t );
		result.fahrwerkRotation				= Quaternion.Slerp( key1.fahrwerkRotation, key2.fahrwerkRotation, t );
		return result;
	}

	// -----------------------------------------------------------------------------
	void OnDrawGizmos()
	{
		if(!showPath)
			return;
		
		// keyframes exists only after Start has loaded it, so no path is drawn before then.
		if(keyframes == null || keyframes.Length < 2)
			return;

		Gizmos.color = pathColor;
		Gizmos.DrawCube(keyframes[0].position, new Vector3(0.2f, 0.2f, 0.2f));
		Gizmos.DrawCube(keyframes[keyframes.Length-1].position, new Vector3(0.2f, 0.2f, 0.2f));
		for(int i=0; i<keyframes.Length-1; ++i)
		{
			Gizmos.DrawLine(keyframes[i].position,
				 			keyframes[i+1].position);
		}
	}
	
	// -----------------------------------------------------------------------------
	// Wheels
	private void InitFlugzeug()
	{
		wheels				= null;
        // The type read from the file is matched against FlugzeugRecorder's enum values. The child
        // paths here must follow the same order as DetectFlugzeugType so that recorded wheel data
        // lands on the right wheel.
        switch(flugzeugType)
        {
            case (int)FlugzeugRecorder.FlugzeugType.Antonov:
                wheels = new Transform[3];
                wheels[0] = transform.FindChild("body_main/achse1_reifen");
                wheels[1] = transform.FindChild("body_main/achse2_reifen");
                wheels[2] = transform.FindChild("body_main/achse3_reifen");
                fahrwerk = transform.FindChild("body_main/fahrwerk_vorne");
                break;

            case (int)FlugzeugRecorder.FlugzeugType.Boeing747:
                wheels = new Transform[5];
                wheels[0] = transform.FindChild("body_main/achse1_reifen");
                wheels[1] = transform.FindChild("body_main/achse2_reifen");
                wheels[2] = transform.FindChild("body_main/achse3_reifen");
                wheels[3] = transform.FindChild("body_main/achse4_reifen");
                wheels[4] = transform.FindChild("body_main/achse5_reifen");
                fahrwerk = transform.FindChild("body_main/fahrwerk_vorne");
                break;

            case (int)FlugzeugRecorder.FlugzeugType.BAE146:
                wheels = new Transform[2];
                wheels[0] = transform.FindChild("body_main/achse1_reifen");
                wheels[1] = transform.FindChild("body_main/achse2_reifen");
                fahrwerk = transform.FindChild("body_main/fahrwerk_vorne");
                break;

            default: // unknown
                break;
        }
	}
}
