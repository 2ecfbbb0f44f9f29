/*
 * Replays a binary motion recording by moving this object's transform and driving its legacy
 * Animation component. Start checks for the Animation component, loads the keys through LoadMotion
 * and requires at least two of them, then places the object at startTime through SetTime. With
 * autoplay on, each Update adds the frame time, wraps or clamps it at the last key's time
 * according to playbackMode, and calls SetTime. SetTime finds the two keys around the time,
 * interpolates them, moves the object and hands the result to UpdateAnimations. lastTime and
 * lastIndex carry the previous lookup, so forward playback resumes the key search where it last
 * stopped.
 */
using System.IO;
using UnityEngine;

// System for playing back motion data.
public class MotionPlayer : MonoBehaviour
{
	public string	motionFilename;
	public bool		showPath;
	public float	startTime;
	public Color	pathColor = Color.red;
	public bool		autoplay = true;
	
	public enum PlaybackMode
	{
		Repeat = 0,
		Clamp
	}
	public PlaybackMode playbackMode;
	
	// Animation names
	public AnimationClip idleAnim;
	public AnimationClip walkAnim;
	public AnimationClip trotAnim;
	public AnimationClip runAnim;
	public AnimationClip jumpAnim;
	public AnimationClip specialAnim01;
	public AnimationClip specialAnim02;
	public AnimationClip specialAnim03;
	public AnimationClip specialAnim04;
	public AnimationClip specialAnim05;
	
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
	
	int numKeys;
	float time;
	float lastTime;
	int lastIndex;
	
	Animation anim;
	
	// The motion keys.
	MotionKey[] motionKeys;
	
	// Offset between the character root and the feet location.
	static Vector3 feetOffset = new Vector3(0.0f, -0.1f, 0.0f);
	
	//
	// Checks if the player has reached motion end.
	//
	public bool EndReached()
	{
		// The motion ends at the time stamp of the last loaded key.
		float endTime = motionKeys[numKeys-1].time;
		if(time >= endTime)
			return true;
		else
			return false;
	}
	
	//
	// MonoBehaviour::Start function.
	//
	public void Start()
	{
		anim = GetComponent<Animation>();
		if(anim == null)
		{
			Debug.LogError("MotionPlayer requires an animation component!");
			enabled = false;
			return;
		}
	
		if(!LoadMotion(motionFilename))
		{
			Debug.LogError("Could not open motion file!");
			enabled = false;
			return;
		}
		
		if(numKeys < 2)
		{
			Debug.LogError("MotionPlayer needs at least two keys!");
			enabled = false;
			return;
		}
		
		// Setting lastIndex to the last key makes SetTime skip its forward shortcut on the first
		// lookup, so the search starts from key 0.
		time = startTime;
		lastTime = 0.0f;
		lastIndex = numKeys-1;
		
		SetTime(time);
	}
	
	//
	// MonoBehaviour::Update function.
	//
	public void Update()
	{
		if(autoplay)
		{
			float endTime = motionKeys[numKeys-1].time;
			time += Time.deltaTime;
			
			if(time >= endTime)
			{
				switch(playbackMode)
				{
					case PlaybackMode.Repeat:
						// Wraps by whole lengths rather than by one, so a long frame still lands
						// inside the motion. For example, with endTime 4 and time 9.5, time
						// becomes 5.5 and then 1.5.
						while(time >= endTime)
							time -= endTime;
						break;
					
					case PlaybackMode.Clamp:
						// Holding time at endTime makes SetTime take its after-end branch and show
						// the last key on every frame.
						time = endTime;
						break;
				}
			}
			
			SetTime(time);
		}
	}
	
	//
	// Gets playback time.
	//
	public float GetTime()
	{
		return time;
	}
	
	//
	// Sets playback time.
	//
	public void SetTime(float t)
	{
		// Without two keys, SetTime returns and leaves time, transform and animation unchanged.
		if(numKeys < 2)
		{
			// No motion data.
			return;
		}
		
		MotionKey key;
		
		// A negative time shows the first key as stored, without interpolation.
		if(t < 0.0f)
		{
			// Before beginning of motion.
			key = motionKeys[0];
			lastTime = t;
			lastIndex = 0;
		}
		else if(t >= motionKeys[numKeys-1].time)
		{
			// After end of motion.
			key = motionKeys[numKeys-1];
			lastTime = t;
			lastIndex = numKeys-1;
		}
		else
		{
			// In the middle of the motion sequence.
			
			int k1;
			
			// If time has not gone backwards, the search starts at the key found last time. It is
			// not started from the last key, because k2 would then fall outside the array.
			// Otherwise the search starts again from key 0.
			if( t>= lastTime && lastIndex != (numKeys-1))
			{
				// Play forwards.
				k1 = lastIndex;
			}
			else
			{
				// Play backwards.
				k1 = 0;
			}
			
			// Look for data
			int k2 = k1 + 1;
			
			// Moves the pair forward until t is no later than k2's time, and stops at the last
			// key. For example, with keys at 0, 1, 2 and 3 and t = 1.5 from k1 = 0, the pair
			// becomes keys 1 and 2, and they are interpolated.
			while(k2 != numKeys-1 && t > motionKeys[k2].time)
			{
				k1++;
				k2++;
			}
			
			key = Interpolate(k1, k2, t);
			
			lastTime = t;
			lastIndex = k1;
		}
		
		// feetOffset lowers the recorded position by 0.1 on y to place the root.
		transform.position = key.position + feetOffset;
		transform.rotation = key.rotation;
		UpdateAnimations(key);
		
		// time is stored last, so a direct call from outside also moves the playback point that
		// Update and EndReached use.
		time = t;
	}
	
	//
	// Reads a .motion file.
	//
	public bool LoadMotion(string name)
	{
		// Loads the named TextAsset from Resources. The bytes are ten float animation speeds, an
		// Int32 key count, then 54 bytes per key: time, position xyz, angle, axis xyz, velocity
		// xyz, a state byte and a special byte. This order must match MotionRecorder.SaveMotion
		// field for field.
		bool	done;
		TextAsset	textAsset = Resources.Load(name) as TextAsset;
		if(textAsset == null)
			return false;
		
		done = true;
		
		// Any exception while reading, for example data cut short, makes the method return false
		// and sets motionKeys to null.
		try
		{
			Stream	s = new MemoryStream(textAsset.bytes);
			
			using(BinaryReader br = new BinaryReader(s))
			{
				// Read the animation speeds.
				walkAnimSpeed = br.ReadSingle();
				trotAnimSpeed = br.ReadSingle();
				runAnimSpeed = br.ReadSingle();
				jumpAnimSpeed = br.ReadSingle();
				landAnimSpeed = br.ReadSingle();
				specialAnim01Speed = br.ReadSingle();
				specialAnim02Speed = br.ReadSingle();
				specialAnim03Speed = br.ReadSingle();
				specialAnim04Speed = br.ReadSingle();
				specialAnim05Speed = br.ReadSingle();
			
				// Read the number of keys.
				numKeys = br.ReadInt32();
				
				// Read the keys.
				motionKeys = new MotionKey[numKeys];
				
				for(int i=0; i<numKeys; ++i)
				{
					MotionKey key = new MotionKey();
					float 	axisX, axisY, axisZ, angle;
					 
					// Time and position
					key.time = br.ReadSingle();
					key.position.x = br.ReadSingle();
					key.position.y = br.ReadSingle();
					key.position.z = br.ReadSingle();
					
					// Rotation
					angle = br.ReadSingle();
					axisX = br.ReadSingle();
					axisY = br.ReadSingle();
					axisZ = br.ReadSingle();
					
					// The angle is in degrees, the form Quaternion.ToAngleAxis produces when the
					// recorder writes the key.
					key.rotation = Quaternion.AngleAxis(angle, new Vector3(axisX, axisY, axisZ));
					
					// Velocity
					key.controllerVelocity.x= br.ReadSingle();
					key.controllerVelocity.y = br.ReadSingle();
					key.controllerVelocity.z = br.ReadSingle();
					
					// State
					key.controllerState = br.ReadByte();
					key.controllerSpecial = br.ReadByte();
					
					motionKeys[i] = key;
				}
			}
		}
		catch
		{
			done = false;
		}
		
		if(!done)
			motionKeys = null;
		
		return done;
	}
	
	//
	// helper: Interpolates between two motion keys.
	//
	MotionKey Interpolate(int index1, int index2, float time)
	{
		// Get keys.
		MotionKey	key1 = motionKeys[index1];
		MotionKey	key2 = motionKeys[index2];
		
		// Calculate the alpha.		
		float	time1 = motionKeys[index1].time;
		float	time2 = motionKeys[index2].time;
		// The blend fraction is the position of time between the two key times. For example, keys
		// at 2 and 3 with time 2.25 give 0.25.
		float	t = (time - time1) / (time2 - time1);
		
		// Interpolate.
		MotionKey	key = new MotionKey();
		
		key.time = time;
		key.position = Vector3.Lerp(key1.position, key2.position, t);
		key.rotation = Quaternion.Slerp(key1.rotation, key2.rotation, t);
		key.controllerVelocity = Vector3.Lerp(key1.controllerVelocity, key2.controllerVelocity, t);
		// The state and special bytes are discrete, so they come from the earlier key instead of
		// being blended.
		key.controllerState = key1.controllerState;
		key.controllerSpecial = key1.controllerSpecial;
		
		return key;
	}
	
	void OnDrawGizmos()
	{
		if(!showPath)
			return;
		
		if(motionKeys == null)
			return;
		
		if(numKeys < 2)
			return;
		
		// Draws cubes at the first and last key and a line between each pair of consecutive keys.
		Gizmos.color = pathColor;
		
		Gizmos.DrawCube(motionKeys[0].position, new Vector3(0.2f, 0.2f, 0.2f));
		Gizmos.DrawCube(motionKeys[numKeys-1].position, new Vector3(0.2f, 0.2f, 0.2f));
		
		for(int i=0; i<numKeys-1; ++i)
			Gizmos.DrawLine(motionKeys[i].position, motionKeys[i+1].position);
	}
	
	//
	// Updates the character animation from motion key.
	//
	void UpdateAnimations(MotionKey key)
	{
		if(!anim)
			return;
		
		// Special animations.
		int specialIndex = key.controllerSpecial;
		
		// Special values 1 to 5 play the matching clip once at its file speed, cross-fading over
		// 0.2 seconds. A special clip that is not assigned is skipped.
		switch(specialIndex)
		{
		case 1:
			if(specialAnim01)
			{
				anim[specialAnim01.name].wrapMode = WrapMode.Once;
				anim[specialAnim01.name].speed = specialAnim01Speed;
				anim.CrossFade(specialAnim01.name, 0.2f);
			}
			break;
		case 2:
			if(specialAnim02)
			{
				anim[specialAnim02.name].wrapMode = WrapMode.Once;
				anim[specialAnim02.name].speed = specialAnim02Speed;
				anim.CrossFade(specialAnim02.name, 0.2f);
			}
			break;
		case 3:
			if(specialAnim03)
			{
				anim[specialAnim03.name].wrapMode = WrapMode.Once;
				anim[specialAnim03.name].speed = specialAnim03Speed;
				anim.CrossFade(specialAnim03.name, 0.2f);
			}
			break;
		case 4:
			if(specialAnim04)
			{
				anim[specialAnim04.name].wrapMode = WrapMode.Once;
				anim[specialAnim04.name].speed = specialAnim04Speed;
				anim.CrossFade(specialAnim04.name, 0.2f);
			}
			break;
		case 5:
			if(specialAnim05)
			{
				anim[specialAnim05.name].wrapMode = WrapMode.Once;
				anim[specialAnim05.name].speed = specialAnim05Speed;
				anim.CrossFade(specialAnim05.name, 0.2f);
			}
			break;
		}
				
		// Any nonzero special value returns here, including values above 5, so locomotion never
		// replaces a special clip on the same key.
		if(specialIndex != 0)
			return;
		
		// Movement.
		float	speed = key.controllerVelocity.sqrMagnitude;
		
		// The squared speed is compared against 0.1, which means below about 0.316 units per
		// second the character idles. The square root is taken only when it is needed.
		if(speed < 0.1f)
		{
			anim.CrossFade(idleAnim.name);
		}
		else
		{
			speed = Mathf.Sqrt(speed);
					
			// The clip speed is the ground speed capped at the file speed for that gait. For
			// example, speed 3 with walkAnimSpeed 1.5 plays the walk clip at 1.5. State values
			// other than 1 to 3 leave the current animation playing.
			switch(key.controllerState)
			{
				case 1:	// Walking.
					anim[walkAnim.name].wrapMode = WrapMode.Loop;
					anim[walkAnim.name].speed = Mathf.Clamp(speed, 0.0f, walkAnimSpeed);
					anim.CrossFade(walkAnim.name);
					break;
					
				case 2:	// Trotting.
					anim[trotAnim.name].wrapMode = WrapMode.Loop;
					anim[trotAnim.name].speed = Mathf.Clamp(speed, 0.0f, trotAnimSpeed);
					anim.CrossFade(trotAnim.name);
					break;
				
				case 3:	// Running
					anim[runAnim.name].wrapMode = WrapMode.Loop;
					anim[runAnim.name].speed = Mathf.Clamp(speed, 0.0f, runAnimSpeed);
					anim.CrossFade(runAnim.name);
					break;
			}
		}
	}
}
