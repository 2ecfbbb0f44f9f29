/*
 * Records a vehicle's motion as timed keyframes and writes them to a binary file. Start calls
 * DetectVehicleType, which picks the vehicle kind from the first matching Fahrzeug_ component,
 * collects its wheel transforms and motor AudioSources, and binds GetBeleuchtung to the matching
 * light reader; if no kind matches, the component disables itself. While recording, Update calls
 * AddKey every Interval seconds, and each key captures the body and wheel poses, the playing motor
 * sound, the light flags and the loading-platform state. SaveMotion serializes the collected keys,
 * while OnGUI and OnDrawGizmos show the status and the recorded path.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleRecorder : MonoBehaviour
{
	/// <summary>
	/// SaveMotion writes these values as an int in the file header, so reordering or inserting
	/// members changes what existing files mean; Unknown (0) marks a failed detection.
	/// </summary>
	public enum VehicleType
	{
		Unknown,
		Einsatzleitung,
		TLF,
		Panther,
		Notarzt,
		RTW,
		Vorfeldaufsicht,
		Einweiser,
		Catering,
		CateringTruck,
		Flugzeugschlepper,
		Passagierbus,
		Tankwagen,
		Gangway,
		Ladebuehne,
		LadebuehneGross
	}

	//--------------------------------------------------------------------------

	float interval = 0.1f;
	/// <summary>
	/// Recording time in seconds.
	/// </summary>
	float time;
	/// <summary>
	/// Seconds left until the next key. It starts at 0, so the first Update after recording starts
	/// adds a key at once.
	/// </summary>
	float countDown;

	public float Interval
	{
		get { return interval; }
		// Values outside the range are clamped, so 5 becomes 1 and 0 becomes 0.01. A new value
		// only takes effect once the current countDown runs out.
		set { interval = Mathf.Clamp(value, 0.01f, 1f); }
	}

	/// <summary>
	/// Starts false, so keys are only collected after F12 or StartRecording.
	/// </summary>
	bool recording = false;

	public bool IsRecording
	{
		get { return recording; }
	}

	VehicleType vehicleType = VehicleType.Unknown;
	/// <summary>
	/// Order and length are fixed per vehicle kind by DetectVehicleType, and the saved file depends
	/// on both, because wheel data is written in this order.
	/// </summary>
	Transform[] wheels;
	/// <summary>
	/// Stays null until the first StartRecording, and pausing keeps it, so a resumed recording
	/// appends to the same list.
	/// </summary>
	List<VehicleKey> keyframes;
	AudioSource[] motorSounds;

	//--------------------------------------------------------------------------

	delegate void GetBeleuchtungDelegate(VehicleKey key);
	/// <summary>
	/// Bound to one of the GetBeleuchtung* methods by DetectVehicleType; AddKey skips the light
	/// capture while it is null.
	/// </summary>
	GetBeleuchtungDelegate GetBeleuchtung;

	public VehicleType GetVehicleType()
	{
		return vehicleType;
	}

	public int NumKeys
	{
		// Gives 0 before any recording, so the GUI and gizmo code can use it without checking for
		// null.
		get { return keyframes == null ? 0 : keyframes.Count; }
	}

	public int NumWheels
	{
		get { return wheels == null ? 0 : wheels.Length; }
	}

	//--------------------------------------------------------------------------

	public void Start()
	{
		DetectVehicleType();

		// With no match, wheels and motorSounds stay unset, so disabling the component stops
		// Update before AddKey could read them.
		if (vehicleType == VehicleType.Unknown)
		{
			Debug.LogError("Could not detect vehicle type!");
			enabled = false;
			return;
		}
		Debug.Log("Found " + wheels.Length + " wheels.");

		recording = false;
		keyframes = null;
	}

	public void Update()
	{
		// F12 toggles between recording and pausing. Pausing keeps time and the keys, so resuming
		// continues the same timeline.
		if (Input.GetKeyDown(KeyCode.F12))
		{
			if (!IsRecording)
				StartRecording();
			else
				PauseRecording();
		}

		if (recording)
		{
			// Each key is stamped with time before this frame's delta is added. The overshoot past
			// zero is dropped, not carried over. With an interval of 0.1 and frames of 0.04 s, the
			// keys fall at 0 and 0.12, not at 0.1.
			float delta = Time.deltaTime;
			countDown -= delta;
			if (countDown <= 0f)
			{
				AddKey(time);
				countDown = interval;
			}
			time += delta;
		}
	}

	/// <summary>
	/// Unity also calls Reset from the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		// Clears the recording completely, unlike PauseRecording. With countDown at 0, the next
		// recording takes its first key at once.
		recording = false;
		keyframes = null;
		time = 0;
		countDown = 0;
	}

	public void StartRecording()
	{
		if (keyframes == null)
			keyframes = new List<VehicleKey>();
		recording = true;
	}

	public void PauseRecording()
	{
		recording = false;
	}

	public void AddKey(float time)
	{
		// The key's wheel arrays are sized from the current wheel count, and every entry of wheels
		// must be set, because each one's position and rotation is read.
		int numWheels = wheels.Length;
		VehicleKey key = new VehicleKey(numWheels);
		key.time = time;
		key.position = transform.position;
		key.rotation = transform.rotation;
		for (int i = 0; i < numWheels; ++i)
		{
			key.wheelPosition[i] = wheels[i].position;
			key.wheelRotation[i] = wheels[i].rotation;
		}
		// GetMotorSounds always sets both sound fields first. The light fields are set only when a
		// light component is found; otherwise they keep whatever VehicleKey's constructor gives
		// them.
		GetMotorSounds(key);
		if (GetBeleuchtung != null)
			GetBeleuchtung(key);

		// Only the two loading-platform kinds record an animation state, cast to a byte. Every
		// other kind stores 0.
		if (vehicleType == VehicleType.Ladebuehne)
			key.animState = (byte) GetComponent<Fahrzeug_Frachtladebuehne>().ladebuehneState;
		else if (vehicleType == VehicleType.LadebuehneGross)
			key.animState = (byte) GetComponent<Fahrzeug_FrachtladebuehneGross>().ladebuehneState;
		else
			key.animState = 0;

		keyframes.Add(key);
	}

	/// <summary>
	/// The file layout is a header of three ints (vehicle type, wheel count, key count). Each key
	/// then holds its time, its position and its rotation as angle plus axis. Next come seven
	/// floats per wheel in the same form, followed by the sound index and pitch, the seven light
	/// flags and animState, in the written order. Returns false on any exception.
	/// </summary>
	public bool SaveMotion(string path)
	{
		bool success = true;
		try
		{
			// FileMode.Create replaces an existing file. It is opened before keyframes is read, so
			// a failed save can leave an empty or partly written file behind.
			using (var file = new System.IO.BinaryWriter(new System.IO.FileStream(path, System.IO.FileMode.Create)))
			{
				int numWheels = wheels.Length;
				int numKeys = keyframes.Count;
				file.Write((int) vehicleType);
				file.Write(numWheels);
				file.Write(numKeys);
				for (int i = 0; i < numKeys; ++i)
				{
					VehicleKey key = keyframes[i];
					file.Write(key.time);
					file.Write(key.position.x);
					file.Write(key.position.y);
					file.Write(key.position.z);
					float angle;
					Vector3 axis;
					// Rotations are stored as an angle and an axis, not as quaternion components,
					// so a reader has to rebuild them with the same convention.
					key.rotation.ToAngleAxis(out angle, out axis);
					file.Write(angle);
					file.Write(axis.x);
					file.Write(axis.y);
					file.Write(axis.z);
					for (int wheel = 0; wheel < numWheels; ++wheel)
					{
						file.Write(key.wheelPosition[wheel].x);
						file.Write(key.wheelPosition[wheel].y);
						file.Write(key.wheelPosition[wheel].z);
						key.wheelRotation[wheel].ToAngleAxis(out angle, out axis);
						file.Write(angle);
						file.Write(axis.x);
						file.Write(axis.y);
						file.Write(axis.z);
					}
					file.Write(key.motorSound);
					file.Write(key.motorSoundPitch);
					file.Write(key.scheinwerfer);
					file.Write(key.bremslichter);
					file.Write(key.blinkerLinks);
					file.Write(key.blinkerRechts);
					file.Write(key.warnblinklicht);
					file.Write(key.warnleuchte);
					file.Write(key.martinshorn);
					file.Write(key.animState);
				}
			}
		}
		catch
		{
			success = false;
		}
		return success;
	}

	public void OnGUI()
	{
		// Fixed 400×70 box at the top left. The label rects after BeginGroup are relative to this
		// box.
		Rect rect = new Rect(10.0f, 10.0f, 400.0f, 70.0f);
		GUI.Box(rect, "Vehicle Recorder");
		GUI.BeginGroup(rect);

		if (!recording)
		{
			GUI.Label(new Rect(10.0f, 20.0f, 380.0f, 20.0f), "Press F12 to start recording.");
		}
		else
		{
			GUI.Label(new Rect(10.0f, 20.0f, 380.0f, 20.0f), "Recording. Press F12 to stop.");
			// Shows the time with two decimals, for example "Time: 3.47, Keys: 35".
			GUI.Label(new Rect(10.0f, 40.0f, 380.0f, 20.0f), "Time: " + time.ToString("f2") + ", Keys: " + NumKeys);
		}

		GUI.EndGroup();
	}

	public void OnDrawGizmos()
	{
		int numKeys = NumKeys;
		// A path needs at least two keys. It is drawn red while recording and green otherwise,
		// with small cubes marking the first and last keys.
		if (numKeys >= 2)
		{
			Gizmos.color = IsRecording ? Color.red : Color.green;
			for (int i = 0; i < numKeys - 1; ++i)
				Gizmos.DrawLine(keyframes[i].position, keyframes[i + 1].position);
			Gizmos.DrawCube(keyframes[0].position, new Vector3(0.2f, 0.2f, 0.2f));
			Gizmos.DrawCube(keyframes[numKeys - 1].position, new Vector3(0.2f, 0.2f, 0.2f));
		}
	}

	//--------------------------------------------------------------------------

	void DetectVehicleType()
	{
		// Branches are tested in order and the first attached component wins. Each branch fixes
		// the wheel count and the child paths, and it requires a sound_motor child, because Find's
		// result is used directly.
		vehicleType = VehicleType.Unknown;

		if (GetComponent<Fahrzeug_Einsatzleitung>())
		{
			vehicleType = VehicleType.Einsatzleitung;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungEinsatzleitung;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_TLF>())
		{
			vehicleType = VehicleType.TLF;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungTLF;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Panther>())
		{
			// Eight wheels on four axles, ordered left then right per axle.
			vehicleType = VehicleType.Panther;
			wheels = new Transform[8];
			wheels[0] = transform.FindChild("body_main/reifen_achse1_links");
			wheels[1] = transform.FindChild("body_main/reifen_achse1_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_achse2_links");
			wheels[3] = transform.FindChild("body_main/reifen_achse2_rechts");
			wheels[4] = transform.FindChild("body_main/reifen_achse3_links");
			wheels[5] = transform.FindChild("body_main/reifen_achse3_rechts");
			wheels[6] = transform.FindChild("body_main/reifen_achse4_links");
			wheels[7] = transform.FindChild("body_main/reifen_achse4_rechts");
			GetBeleuchtung = GetBeleuchtungPanther;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Notarzt>())
		{
			vehicleType = VehicleType.Notarzt;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungNotarzt;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_RTW>())
		{
			vehicleType = VehicleType.RTW;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungRTW;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Vorfeldaufsicht>())
		{
			vehicleType = VehicleType.Vorfeldaufsicht;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Einweiser>())
		{
			vehicleType = VehicleType.Einweiser;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Catering>())
		{
			vehicleType = VehicleType.Catering;
			// Three wheels: two front wheels and one single rear wheel.
			wheels = new Transform[3];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_CateringTruck>())
		{
			// Four entries: axle 1 has left and right wheels, and axles 2 and 3 each have a single
			// transform.
			vehicleType = VehicleType.CateringTruck;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_achse1_links");
			wheels[1] = transform.FindChild("body_main/reifen_achse1_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_achse2");
			wheels[3] = transform.FindChild("body_main/reifen_achse3");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Flugzeugschlepper>())
		{
			vehicleType = VehicleType.Flugzeugschlepper;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Passagierbus>())
		{
			vehicleType = VehicleType.Passagierbus;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
			wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Tankwagen>())
		{
			vehicleType = VehicleType.Tankwagen;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("body_main/reifen_achse1_links");
			wheels[1] = transform.FindChild("body_main/reifen_achse1_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_achse2");
			wheels[3] = transform.FindChild("body_main/reifen_achse3");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Gangway>())
		{
			vehicleType = VehicleType.Gangway;
			wheels = new Transform[3];
			wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
			wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
			wheels[2] = transform.FindChild("body_main/reifen_hinten");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_Frachtladebuehne>())
		{
			// The two loading-platform kinds look up their wheels and sound directly under the
			// root, not under body_main.
			vehicleType = VehicleType.Ladebuehne;
			wheels = new Transform[4];
			wheels[0] = transform.FindChild("reifen_vorne_links");
			wheels[1] = transform.FindChild("reifen_vorne_rechts");
			wheels[2] = transform.FindChild("reifen_hinten_links");
			wheels[3] = transform.FindChild("reifen_hinten_rechts");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("sound_motor").GetComponents<AudioSource>();
		}
		else if (GetComponent<Fahrzeug_FrachtladebuehneGross>())
		{
			vehicleType = VehicleType.LadebuehneGross;
			// Six wheels on three axles, ordered left then right per axle.
			wheels = new Transform[6];
			wheels[0] = transform.FindChild("reifen_achse1_links");
			wheels[1] = transform.FindChild("reifen_achse1_rechts");
			wheels[2] = transform.FindChild("reifen_achse2_links");
			wheels[3] = transform.FindChild("reifen_achse2_rechts");
			wheels[4] = transform.FindChild("reifen_achse3_links");
			wheels[5] = transform.FindChild("reifen_achse3_rechts");
			GetBeleuchtung = GetBeleuchtungNormal;
			motorSounds = transform.Find("sound_motor").GetComponents<AudioSource>();
		}
	}

	/// <summary>
	/// Looks up the light component in the children on every key. When it is missing, the key's
	/// light fields are left unchanged. The blue light is stored in warnleuchte.
	/// </summary>
	void GetBeleuchtungEinsatzleitung(VehicleKey key)
	{
		Fahrzeug_Beleuchtung_Einsatzleitung light = GetComponentInChildren<Fahrzeug_Beleuchtung_Einsatzleitung>();
		if (light)
		{
			key.scheinwerfer  = light.scheinwerfer_onoff;
			key.bremslichter  = light.bremslichter_onoff;
			key.blinkerLinks  = light.blinker_links_onoff;
			key.blinkerRechts = light.blinker_rechts_onoff;
			key.warnblinklicht = light.warnblinklicht_onoff;
			key.warnleuchte   = light.blaulicht_onoff;
			key.martinshorn   = light.martinshorn_onoff;
		}
	}

	void GetBeleuchtungTLF(VehicleKey key)
	{
		Fahrzeug_Beleuchtung_TLF light = GetComponentInChildren<Fahrzeug_Beleuchtung_TLF>();
		if (light)
		{
			key.scheinwerfer  = light.scheinwerfer_onoff;
			key.bremslichter  = light.bremslichter_onoff;
			key.blinkerLinks  = light.blinker_links_onoff;
			key.blinkerRechts = light.blinker_rechts_onoff;
			key.warnblinklicht = light.warnblinklicht_onoff;
			key.warnleuchte   = light.blaulicht_onoff;
			key.martinshorn   = light.martinshorn_onoff;
		}
	}

	void GetBeleuchtungPanther(VehicleKey key)
	{
		Fahrzeug_Beleuchtung_Panther light = GetComponentInChildren<Fahrzeug_Beleuchtung_Panther>();
		if (light)
		{
			key.scheinwerfer  = light.scheinwerfer_onoff;
			key.bremslichter  = light.bremslichter_onoff;
			key.blinkerLinks  = light.blinker_links_onoff;
			key.blinkerRechts = light.blinker_rechts_onoff;
			key.warnblinklicht = light.warnblinklicht_onoff;
			key.warnleuchte   = light.blaulicht_onoff;
			key.martinshorn   = light.martinshorn_onoff;
		}
	}

	void GetBeleuchtungNotarzt(VehicleKey key)
	{
		Fahrzeug_Beleuchtung_Notarzt light = GetComponentInChildren<Fahrzeug_Beleuchtung_Notarzt>();
		if (light)
		{
			key.scheinwerfer  = light.scheinwerfer_onoff;
			key.bremslichter  = light.bremslichter_onoff;
			key.blinkerLinks  = light.blinker_links_onoff;
			key.blinkerRechts = light.blinker_rechts_onoff;
			key.warnblinklicht = light.warnblinklicht_onoff;
			key.warnleuchte   = light.blaulicht_onoff;
			key.martinshorn   = light.martinshorn_onoff;
		}
	}

	void GetBeleuchtungRTW(VehicleKey key)
	{
		Fahrzeug_Beleuchtung_RTW light = GetComponentInChildren<Fahrzeug_Beleuchtung_RTW>();
		if (light)
		{
			key.scheinwerfer  = light.scheinwerfer_onoff;
			key.bremslichter  = light.bremslichter_onoff;
			key.blinkerLinks  = light.blinker_links_onoff;
			key.blinkerRechts = light.blinker_rechts_onoff;
			key.warnblinklicht = light.warnblinklicht_onoff;
			key.warnleuchte   = light.blaulicht_onoff;
			key.martinshorn   = light.martinshorn_onoff;
		}
	}

	/// <summary>
	/// Shared by every kind without its own light component. It maps warnleuchten_onoff into
	/// warnleuchte and always records the siren as off.
	/// </summary>
	void GetBeleuchtungNormal(VehicleKey key)
	{
		Fahrzeug_Beleuchtung_Normale_Fahrzeuge light = GetComponentInChildren<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>();
		if (light)
		{
			key.scheinwerfer  = light.scheinwerfer_onoff;
			key.bremslichter  = light.bremslichter_onoff;
			key.blinkerLinks  = light.blinker_links_onoff;
			key.blinkerRechts = light.blinker_rechts_onoff;
			key.warnblinklicht = light.warnblinklicht_onoff;
			key.warnleuchte   = light.warnleuchten_onoff;
			key.martinshorn   = false;  // Normale Fahrzeuge haben kein Martinshorn :-)
		}
	}

	/// <summary>
	/// Stores the index of the first playing source and its pitch, or 0xFF with pitch 0 when none
	/// is playing. The index refers to the order GetComponents returned in DetectVehicleType.
	/// </summary>
	void GetMotorSounds(VehicleKey key)
	{
		key.motorSound = 0xFF;
		key.motorSoundPitch = 0.0f;

		for (int i = 0; i < motorSounds.Length; ++i)
		{
			if (motorSounds[i].isPlaying)
			{
				key.motorSound = (byte)i;
				key.motorSoundPitch = motorSounds[i].pitch;
				break;
			}
		}
	}
}
