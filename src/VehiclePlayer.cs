/*
 * Plays back a prerecorded vehicle motion from a binary Resources asset, moving the object, its
 * wheels, engine sounds, lights and lift animation along a list of keyframes. Start loads the file
 * first, because the file sets the vehicle type, and InitVehicle then uses that type to find the
 * wheel transforms, engine AudioSources, light handler and animation. When autoplay is on, Update
 * advances a clock and passes it to SetTime. SetTime finds the pair of keys around that time,
 * blends them through Interpolate and applies the result to the transform, the wheels,
 * SetMotorSound, the SetBeleuchtung delegate and, for two vehicle types, SetLadebuehne. lastTime
 * and lastIndex keep the previous search position between SetTime calls, so forward playback
 * resumes the scan where it stopped.
 */
using UnityEngine;
using System;
using System.IO;

public class VehiclePlayer : MonoBehaviour
{
    /// <summary>
    /// Colour of the path line and end cubes that OnDrawGizmos draws when showPath is set.
    /// </summary>
    public Color pathColor = Color.red;
    /// <summary>
    /// When false, Update does nothing and Start does not call SkipToDriving, so the clock moves
    /// only through outside calls to SetTime.
    /// </summary>
    public bool autoplay = true;
    /// <summary>
    /// When set, Start picks a random start time between 0 and the last key's time. SetMotorSound
    /// then only keeps the first engine source playing, without switching sources or changing
    /// pitch.
    /// </summary>
    public bool nicht_feuerwehrfahrzeug;
    /// <summary>
    /// Resources path of the motion asset that LoadMotion reads in Start; if the file is missing or
    /// unreadable, the component is disabled.
    /// </summary>
    public string motionFilename;
    public bool showPath;

    /// <summary>
    /// Playback speed.
    /// </summary>
    [HideInInspector]
    public float speedFactor = 1.0f;

    /// <summary>
    /// Start time.
    /// </summary>
    public float startTime;

    /// <summary>
    /// Start with driving
    /// </summary>
    /// <remarks>
    /// The playback is started at the first frame where the vehicle moves.
    /// </remarks>
    public bool startWithDriving;

    /// <summary>
    /// Chooses what Update does once the clock reaches the last key's time. Repeat wraps the clock
    /// back by whole lengths; Clamp pins it at that time, so the final key stays shown and
    /// EndReached returns true.
    /// </summary>
    public enum PlaybackMode
    {
        /// <summary>
        /// The playback will be repeated after it finishes.
        /// </summary>
        Repeat,
        
        /// <summary>
        /// The player will be disabled when the playback has finished.
        /// </summary>
        Clamp,
    };
    
    public PlaybackMode playbackMode;
    
    /// <summary>
    /// Found by name in Start. Its time_hour sets the headlight flag in the emergency-vehicle light
    /// handlers.
    /// </summary>
    private VisSky visky_system;
    /// <summary>
    /// Read as the first int of the motion file. It selects the rig layout in InitVehicle, and the
    /// values 14 and 15 also enable SetLadebuehne.
    /// </summary>
    private int vehicleType;
    private float maxSpeed;
    /// <summary>
    /// Current playback time on the motion's own clock; Update advances it and SetTime stores it.
    /// </summary>
    private float time;
    /// <summary>
    /// Time passed to the previous SetTime call. A new time that is not earlier lets the key search
    /// reuse lastIndex.
    /// </summary>
    private float lastTime;
    /// <summary>
    /// Lower key index found by the previous SetTime. Setting it to the last index makes the next
    /// search start from key 0.
    /// </summary>
    private int lastIndex;
    /// <summary>
    /// Wheel transforms, in the same order as the wheel poses in each keyframe. SetTime and
    /// Interpolate index the key wheel arrays by this length, so the file must store at least this
    /// many wheels per key.
    /// </summary>
    private Transform[] wheels;
    /// <summary>
    /// Keys in file order; the forward scan in SetTime relies on their times rising.
    /// </summary>
    private VehicleKey[] keyframes;
    /// <summary>
    /// Engine audio sources; SetMotorSound uses at most the first two.
    /// </summary>
    private AudioSource[] motorSounds;
    /// <summary>
    /// Assigned only for types 14 and 15, and used only by SetLadebuehne.
    /// </summary>
    private Animation anim;
    private delegate void SetFlagsDelegate(VehicleKey key);
    /// <summary>
    /// Light handler chosen per vehicle type in InitVehicle. It stays null when the type matches no
    /// case, and SetTime then skips the lights.
    /// </summary>
    private SetFlagsDelegate SetBeleuchtung;

    /// <summary>
    /// Has playback finished? Useful for clamp mode.
    /// </summary>
    public bool EndReached()
    {
        // In Repeat mode, Update wraps the clock before storing it. This therefore returns true
        // after Clamp reaches the end, or after a SetTime call at or past the last key.
        float totalTime = keyframes[keyframes.Length - 1].time;
        return time >= totalTime;
    }

    public void Start()
    {
        // A scene object named VisSky that carries a VisSky component must exist; otherwise this
        // line throws before any motion is loaded.
        visky_system = GameObject.Find("VisSky").GetComponent<VisSky>();
        // Loading must come first: the file supplies vehicleType, which InitVehicle needs, and
        // every later step reads the keyframes.
        if (!LoadMotion(motionFilename))
        {
            Debug.LogError("Could not open motion file!");
            enabled = false;
            return;
        }
        
        // Interpolation and the end-time lookups need at least one segment, which takes two keys.
        if (keyframes.Length < 2)
        {
            Debug.LogError("VehiclePlayer needs at least two keys!");
            enabled = false;
            return;
        }

        InitVehicle();

        // Random.Range with float bounds can return either bound, so the start time may land
        // exactly on the last key's time.
        if (nicht_feuerwehrfahrzeug) startTime = (UnityEngine.Random.Range(0, keyframes[keyframes.Length - 1].time));
        
        time = startTime;
        lastTime = 0;
        // Pointing lastIndex at the final key makes the first SetTime search from key 0.
        lastIndex = keyframes.Length - 1;
        if (autoplay && startWithDriving)
        {
            // If the motion never moves, SkipToDriving does nothing and no pose is applied here;
            // the first Update applies one, since autoplay is on in this branch.
            SkipToDriving();
        }
        else
        {
            SetTime(time);
        }
    }

    /// <summary>
    /// Get the current time.
    /// </summary>
    public float GetTime()
    {
        return time;
    }

    /// <summary>
    /// Get the time at which the vehicle would start driving.
    /// </summary>
    public bool GetDrivingStartTime(out float drivingStartTime)
    {
        // find first frame where the vehicle has moved more than 0.005 units
        for (int i=0; i<keyframes.Length-1; i++)
        {
            VehicleKey key1 = keyframes[i];
            VehicleKey key2 = keyframes[i + 1];
            // Compares the positions of consecutive keys. For example, positions (0,0,0) then
            // (0,0,0.01) are 0.01 apart, which exceeds 0.005, so the first key's time is returned:
            // playback begins on the last still key before the movement.
            float dist = Vector3.Distance(key1.position, key2.position);
            if (dist > 0.005f)
            {
                drivingStartTime = key1.time;
                return true;
            }
        }

        // No segment moves, so the out value is 0 and the false result tells callers to ignore it.
        drivingStartTime = 0;
        return false;
    }

    public void SkipToDriving()
    {
        float drivingStartTime;
        if (GetDrivingStartTime(out drivingStartTime))
        {
            // Resets the search cache so SetTime scans from key 0, because the target time may lie
            // before the cached index.
            lastTime = 0;
            lastIndex = keyframes.Length - 1;
            SetTime(drivingStartTime);
        }
    }

    public void Update()
    {
        if (autoplay)
        {
            // totalTime is the last key's time. Repeat subtracts it as one full period: with
            // totalTime 10, a time of 10.3 becomes 0.3, and a large step to 25 wraps twice to 5.
            float totalTime = keyframes[keyframes.Length - 1].time;
            // speedFactor scales real frame time, so a value of 2 plays the motion twice as fast.
            time += Time.deltaTime * speedFactor;
            if (time >= totalTime)
            {
                if (playbackMode == PlaybackMode.Repeat)
                {
                    while (time >= totalTime)
                        time -= totalTime;
                }
                else if (playbackMode == PlaybackMode.Clamp)
                {
                    time = totalTime;
                }
            }
            SetTime(time);
        }
    }

    /// <summary>
    /// Sets the time to a specific point in the animation. Vehicle position / animation is interpolated.
    /// </summary>
    public void SetTime(float t)
    {
        // Returns without any change when there is no segment to interpolate.
        if (keyframes.Length < 2) return;
        
        VehicleKey key;
        if (t < 0)
        {
            // A time before 0 shows the first key without blending and resets the cache to index
            // 0.
            key = keyframes[0];
            lastTime = t;
            lastIndex = 0;
        }
        else if (t >= keyframes[keyframes.Length - 1].time)
        {
            // At or past the last key's time, the last key is shown as it is. Caching its index
            // makes the next call search from key 0.
            key = keyframes[keyframes.Length - 1];
            lastTime = t;
            lastIndex = keyframes.Length - 1;
        }
        else
        {
            int index1;
            // The cache is reused only when moving forward, because the scan below only walks
            // forward.
            if (t >= lastTime && lastIndex != keyframes.Length - 1) 
                index1 = lastIndex;
            else
                index1 = 0;

            int index2 = index1 + 1;
            // Moves the pair forward while t lies past the upper key, stopping at the last key.
            // Example with key times 0, 1, 2, 3, t = 1.5 and no cache: pair (0,1) moves to (1,2)
            // because 1.5 > 1, then stops because 1.5 <= 2, and Interpolate gets a factor of 0.5.
            while (index2 != keyframes.Length - 1 && t > keyframes[index2].time)
            {
                index1 += 1;
                index2 += 1;
            }
            
            key = Interpolate(index1, index2, t);
            lastTime = t;
            lastIndex = index1;
        }
        // Body and wheels are set in world space from the poses stored in the key, so wheel poses
        // are not relative to the body.
        transform.position = key.position;
        transform.rotation = key.rotation;
        for (int i=0; i<wheels.Length; i++)
        {
            wheels[i].position = key.wheelPosition[i];
            wheels[i].rotation = key.wheelRotation[i];
        }

        // The sound, light and lift updates run on every call, even when the key has not changed.
        SetMotorSound(key);

        if (SetBeleuchtung != null) {
            SetBeleuchtung(key);
        }

        // Only these two types assign anim in InitVehicle, so SetLadebuehne must stay limited to
        // them.
        if (vehicleType == 14 || vehicleType == 15) {
            SetLadebuehne(key);
        }

        // Stores the requested time rather than a clamped one, so GetTime and the next Update
        // continue from t.
        this.time = t;
    }
    
    public bool LoadMotion(string name)
    {
        bool result = true;
        // Resources.Load returns null when no asset exists at that path, and the cast gives null
        // when the asset is not a TextAsset; the data is read from the asset's raw bytes.
        TextAsset asset = Resources.Load(name) as TextAsset;
        if (asset == null) {
            return false;
        }
        try
        {
            Stream stream = new MemoryStream(asset.bytes);
            // BinaryReader reads little-endian values, and disposing it also closes the memory
            // stream.
            using (BinaryReader reader = new BinaryReader(stream))
            {
                    
            // The header is three 32-bit ints: vehicle type, wheels per key and key count.
            // vehicleType is assigned here even if a later read fails.
            vehicleType = reader.ReadInt32();
            int wheelCount = reader.ReadInt32();
            int keyframeCount = reader.ReadInt32();
            keyframes = new VehicleKey[keyframeCount];
            for (int i = 0; i < keyframeCount; i++)
            {
                // Each key then holds a float time, position xyz, rotation as an angle plus axis
                // xyz, then for each wheel its position xyz and angle plus axis, a motor sound
                // byte, a pitch float, seven bool flags and an animation state byte.
                VehicleKey key = new VehicleKey(wheelCount);
                key.time = reader.ReadSingle();
                key.position.x = reader.ReadSingle();
                key.position.y = reader.ReadSingle();
                key.position.z = reader.ReadSingle();
                float angle = reader.ReadSingle();
                Vector3 axis;
                axis.x = reader.ReadSingle();
                axis.y = reader.ReadSingle();
                axis.z = reader.ReadSingle();
                // Quaternion.AngleAxis takes the angle in degrees.
                key.rotation = Quaternion.AngleAxis(angle, axis);
                for (int w = 0; w < wheelCount; w++)
                {
                    key.wheelPosition[w].x = reader.ReadSingle();
                    key.wheelPosition[w].y = reader.ReadSingle();
                    key.wheelPosition[w].z = reader.ReadSingle();
                    angle = reader.ReadSingle();
                    axis.x = reader.ReadSingle();
                    axis.y = reader.ReadSingle();
                    axis.z = reader.ReadSingle();
                    key.wheelRotation[w] = Quaternion.AngleAxis(angle, axis);
                }
                // Index of the engine source that SetMotorSound plays.
                key.motorSound = reader.ReadByte();
                key.motorSoundPitch = reader.ReadSingle();
                key.scheinwerfer = reader.ReadBoolean();
                key.bremslichter = reader.ReadBoolean();
                key.blinkerLinks = reader.ReadBoolean();
                key.blinkerRechts = reader.ReadBoolean();
                key.warnblinklicht = reader.ReadBoolean();
                key.warnleuchte = reader.ReadBoolean();
                key.martinshorn = reader.ReadBoolean();
                key.animState = reader.ReadByte();
                keyframes[i] = key;
            }
            }
        }
        catch
        {
            // Any read error, such as a file shorter than its counts imply, ends up here and the
            // method reports failure.
            result = false;
        }
        if (!result)
        {
            // Clears partial data so a failed load leaves no half-filled keys; Start then disables
            // the component.
            wheels = null;
            keyframes = null;
        }
        return result;
    }

    VehicleKey Interpolate(int index1, int index2, float timey)
    {
        VehicleKey key1 = keyframes[index1];
        VehicleKey key2 = keyframes[index2];
        float t1 = keyframes[index1].time;
        float t2 = keyframes[index2].time;
        // The factor runs from 0 at the lower key to 1 at the upper key; for example, t1 = 2, t2 =
        // 4 and timey = 3 give 0.5.
        float factor = (timey - t1)/(t2 - t1);

        // The wheel count comes from the rig rather than the file, so only the first wheels.Length
        // wheel poses of each key are blended.
        VehicleKey key = new VehicleKey(wheels.Length);
        key.time = timey;
        key.position = Vector3.Lerp(key1.position, key2.position, factor);
        key.rotation = Quaternion.Slerp(key1.rotation, key2.rotation, factor);
        for (int w = 0; w < wheels.Length; w++)
        {
            key.wheelPosition[w] = Vector3.Lerp(key1.wheelPosition[w], key2.wheelPosition[w], factor);
            key.wheelRotation[w] = Quaternion.Slerp(key1.wheelRotation[w], key2.wheelRotation[w], factor);
        }
        // Discrete values are not blended but taken from the lower key, so a change in sound,
        // flags or animation state takes effect exactly when the clock passes the key that carries
        // it. Only the pitch is blended.
        key.motorSound = key1.motorSound;
        key.motorSoundPitch = Mathf.Lerp(key1.motorSoundPitch, key2.motorSoundPitch, factor);
        key.scheinwerfer = key1.scheinwerfer;
        key.bremslichter = key1.bremslichter;
        key.blinkerLinks = key1.blinkerLinks;
        key.blinkerRechts = key1.blinkerRechts;
        key.warnblinklicht = key1.warnblinklicht;
        key.warnleuchte = key1.warnleuchte;
        key.martinshorn = key1.martinshorn;
        key.animState = key1.animState;
        return key;
    }
    
    /// <summary>
    /// Editor view of the loaded path: a line through every key position and small cubes at the
    /// first and last keys. Nothing is drawn until LoadMotion has filled keyframes.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!showPath)
            return;
        
        if (keyframes == null)
            return;
        
        if (keyframes.Length < 2)
            return;

        Gizmos.color = pathColor;
        Gizmos.DrawCube(keyframes[0].position, new Vector3(0.2f, 0.2f, 0.2f));
        Gizmos.DrawCube(keyframes[keyframes.Length-1].position, new Vector3(0.2f, 0.2f, 0.2f));
        for (int i=0; i<keyframes.Length-1; i++)
            Gizmos.DrawLine(keyframes[i].position, keyframes[i+1].position);
    }

    /// <summary>
    /// Maps the vehicle type from the file to child transforms found by fixed path names, an
    /// engine-sound object and a light handler. The order of the wheels array must match the wheel
    /// order in the keyframes, and each path must exist in the hierarchy.
    /// </summary>
    private void InitVehicle() {
        // Reset first, so a type that matches no case leaves both the wheels and the light handler
        // null.
        wheels = null;
        this.SetBeleuchtung = null;

        switch (vehicleType) {
            case 1 :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungEinsatzleitung;
                    break;
                }
            case 2 :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungTLF;
                    break;
                }
            
            case 3 :
                {
                    // This layout has eight wheels on four axles, so the motion file must carry
                    // eight wheel poses per key.
                    wheels = new Transform[8];
                    wheels[0] = transform.FindChild("body_main/reifen_achse1_links");
                    wheels[1] = transform.FindChild("body_main/reifen_achse1_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_achse2_links");
                    wheels[3] = transform.FindChild("body_main/reifen_achse2_rechts");
                    wheels[4] = transform.FindChild("body_main/reifen_achse3_links");
                    wheels[5] = transform.FindChild("body_main/reifen_achse3_rechts");
                    wheels[6] = transform.FindChild("body_main/reifen_achse4_links");
                    wheels[7] = transform.FindChild("body_main/reifen_achse4_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungPanther;
                    break;
                }
            case 4  :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNotarzt;
                    break;
                } 
            case 5  :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungRTW;
                    break;
                } 	
            case 6  :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 7 :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 8 :
                {
                    // Three-wheel layout with one rear wheel.
                    wheels = new Transform[3];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 9 :
                {
                    wheels = new Transform[4];
                    // Four wheels: a left and right pair on the first axle and single transforms
                    // for axles two and three.
                    wheels[0] = transform.FindChild("body_main/reifen_achse1_links");
                    wheels[1] = transform.FindChild("body_main/reifen_achse1_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_achse2");
                    wheels[3] = transform.FindChild("body_main/reifen_achse3");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 10 :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 11 :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten_links");
                    wheels[3] = transform.FindChild("body_main/reifen_hinten_rechts");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 12 :
                {
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("body_main/reifen_achse1_links");
                    wheels[1] = transform.FindChild("body_main/reifen_achse1_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_achse2");
                    wheels[3] = transform.FindChild("body_main/reifen_achse3");       
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 13 :
                {
                    wheels = new Transform[3];
                    wheels[0] = transform.FindChild("body_main/reifen_vorne_links");
                    wheels[1] = transform.FindChild("body_main/reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("body_main/reifen_hinten");
                    motorSounds = transform.Find("body_main/sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                } 
            case 14:
                {
                    // Types 14 and 15 keep their parts directly under the root rather than under
                    // body_main. They also fetch the Animation on main_null that SetLadebuehne
                    // drives.
                    this.anim = transform.Find("main_null").GetComponent<Animation>();
                    wheels = new Transform[4];
                    wheels[0] = transform.FindChild("reifen_vorne_links");
                    wheels[1] = transform.FindChild("reifen_vorne_rechts");
                    wheels[2] = transform.FindChild("reifen_hinten_links");
                    wheels[3] = transform.FindChild("reifen_hinten_rechts");
                    motorSounds = transform.Find("sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
            case 15:
                {
                    this.anim = transform.Find("main_null").GetComponent<Animation>();
                    wheels = new Transform[6];
                    wheels[0] = transform.FindChild("reifen_achse1_links");
                    wheels[1] = transform.FindChild("reifen_achse1_rechts");
                    wheels[2] = transform.FindChild("reifen_achse2_links");
                    wheels[3] = transform.FindChild("reifen_achse2_rechts");
                    wheels[4] = transform.FindChild("reifen_achse3_links");
                    wheels[5] = transform.FindChild("reifen_achse3_rechts");
                    motorSounds = transform.Find("sound_motor").GetComponents<AudioSource>();
                    this.SetBeleuchtung = SetBeleuchtungNormal;
                    break;
                }
        }
    }

    /// <summary>
    /// Looks up the handler component on every call, then copies the key's flags into it. The
    /// headlights do not use key.scheinwerfer but follow the sky clock.
    /// </summary>
    private void SetBeleuchtungEinsatzleitung(VehicleKey key)
    {
        Fahrzeug_Beleuchtung_Einsatzleitung einsatzleitung = base.GetComponentInChildren<Fahrzeug_Beleuchtung_Einsatzleitung> ();

        if (einsatzleitung) {
            // Headlights are on from hour 20 until before hour 8: hours 21 or 3 give true, hours 8
            // or 12 give false. The single | evaluates both comparisons, which gives the same
            // result as || here.
            if (visky_system.time_hour >= 20 | visky_system.time_hour < 8) {
                einsatzleitung.scheinwerfer_onoff = true;
            } else {
                einsatzleitung.scheinwerfer_onoff = false;
            }
            einsatzleitung.bremslichter_onoff = key.bremslichter;
            einsatzleitung.blinker_links_onoff = key.blinkerLinks;
            einsatzleitung.blinker_rechts_onoff = key.blinkerRechts;
            einsatzleitung.warnblinklicht_onoff = key.warnblinklicht;
            // The key's warnleuchte flag drives blaulicht_onoff.
            einsatzleitung.blaulicht_onoff = key.warnleuchte;
            einsatzleitung.martinshorn_onoff = key.martinshorn;            
        }
    }

     /// <summary>
     /// Same steps as SetBeleuchtungEinsatzleitung, applied to a Fahrzeug_Beleuchtung_TLF
     /// component.
     /// </summary>
     private void SetBeleuchtungTLF(VehicleKey key)
    {
        Fahrzeug_Beleuchtung_TLF tlf = base.GetComponentInChildren<Fahrzeug_Beleuchtung_TLF> ();

        if (tlf) {
            if (visky_system.time_hour >= 20 | visky_system.time_hour < 8) {
                tlf.scheinwerfer_onoff = true;
            } else {
                tlf.scheinwerfer_onoff = false;
            }
            tlf.bremslichter_onoff = key.bremslichter;
            tlf.blinker_links_onoff = key.blinkerLinks;
            tlf.blinker_rechts_onoff = key.blinkerRechts;
            tlf.warnblinklicht_onoff = key.warnblinklicht;
            tlf.blaulicht_onoff = key.warnleuchte;
            tlf.martinshorn_onoff = key.martinshorn;           
        }
    }

    /// <summary>
    /// Same steps as SetBeleuchtungEinsatzleitung, applied to a Fahrzeug_Beleuchtung_Panther
    /// component.
    /// </summary>
    private void SetBeleuchtungPanther(VehicleKey key)
    {
        Fahrzeug_Beleuchtung_Panther panther = base.GetComponentInChildren<Fahrzeug_Beleuchtung_Panther> ();
        
        if (panther) {
            if (visky_system.time_hour >= 20 | visky_system.time_hour < 8) {
                panther.scheinwerfer_onoff = true;
            } else {
                panther.scheinwerfer_onoff = false;
            }
            panther.bremslichter_onoff = key.bremslichter;
            panther.blinker_links_onoff = key.blinkerLinks;
            panther.blinker_rechts_onoff = key.blinkerRechts;
            panther.warnblinklicht_onoff = key.warnblinklicht;
            panther.blaulicht_onoff = key.warnleuchte;
            panther.martinshorn_onoff = key.martinshorn;            
        }
    }

    /// <summary>
    /// Same steps as SetBeleuchtungEinsatzleitung, applied to a Fahrzeug_Beleuchtung_Notarzt
    /// component.
    /// </summary>
    private void SetBeleuchtungNotarzt(VehicleKey key)
    {
        Fahrzeug_Beleuchtung_Notarzt notarzt = base.GetComponentInChildren<Fahrzeug_Beleuchtung_Notarzt> ();

        if (notarzt) {
            if (visky_system.time_hour >= 20 | visky_system.time_hour < 8) {
                notarzt.scheinwerfer_onoff = true;
            } else {
                notarzt.scheinwerfer_onoff = false;
            }
            notarzt.bremslichter_onoff = key.bremslichter;
            notarzt.blinker_links_onoff = key.blinkerLinks;
            notarzt.blinker_rechts_onoff = key.blinkerRechts;
            notarzt.warnblinklicht_onoff = key.warnblinklicht;
            notarzt.blaulicht_onoff = key.warnleuchte;
            notarzt.martinshorn_onoff = key.martinshorn;            
        }
    }

    /// <summary>
    /// Same steps as SetBeleuchtungEinsatzleitung, applied to a Fahrzeug_Beleuchtung_RTW component.
    /// </summary>
    private void SetBeleuchtungRTW(VehicleKey key)
    {
        Fahrzeug_Beleuchtung_RTW rtw = base.GetComponentInChildren<Fahrzeug_Beleuchtung_RTW>();

        if (rtw) {
            if (visky_system.time_hour >= 20 | visky_system.time_hour < 8) {
                rtw.scheinwerfer_onoff = true;
            } else {
                rtw.scheinwerfer_onoff = false;
            }
            rtw.bremslichter_onoff = key.bremslichter;
            rtw.blinker_links_onoff = key.blinkerLinks;
            rtw.blinker_rechts_onoff = key.blinkerRechts;
            rtw.warnblinklicht_onoff = key.warnblinklicht;
            rtw.blaulicht_onoff = key.warnleuchte;
            rtw.martinshorn_onoff = key.martinshorn;           
        }
    }

    /// <summary>
    /// Copies five flags into this handler. No headlight or horn field is set here, so neither the
    /// clock nor key.martinshorn has any effect.
    /// </summary>
    private void SetBeleuchtungNormal(VehicleKey key)
    {
        Fahrzeug_Beleuchtung_Normale_Fahrzeuge normalv = base.GetComponentInChildren<Fahrzeug_Beleuchtung_Normale_Fahrzeuge>();

        if (normalv) {
            normalv.bremslichter_onoff = key.bremslichter;
            normalv.blinker_links_onoff = key.blinkerLinks;
            normalv.blinker_rechts_onoff = key.blinkerRechts;
            normalv.warnblinklicht_onoff = key.warnblinklicht;
            normalv.warnleuchten_onoff = key.warnleuchte;
        } 
    }

    /// <summary>
    /// Keeps one engine source among the first two in step with the key: the selected source starts
    /// if it is silent and gets its pitch on every call, and the other one is stopped.
    /// </summary>
    private void SetMotorSound(VehicleKey key)
    {
        if (!nicht_feuerwehrfahrzeug)
        {
            int motorSound = key.motorSound;
            // Example with two sources: motorSound 1 stops source 0 and plays source 1, while a
            // value of 2 or more stops both.
            for (int i = 0; i < motorSounds.Length && i < 2; i++)
            {
                if (i != motorSound)
                {
                    if (motorSounds[i].isPlaying)
                    {
                        motorSounds[i].Stop();
                    }
                }
                else
                {
                    if (!motorSounds[i].isPlaying)
                    {
                        motorSounds[i].Play();
                        // Volume is read from Settings only when playback starts, so a settings
                        // change reaches a source that is already playing only after it restarts.
                        motorSounds[i].volume = Settings.Instance.SfxVolume;
                    }
                    motorSounds[i].pitch = key.motorSoundPitch;
                }
            }
        }
        else
        {
            // In this mode, source 0 plays whatever the key says and its pitch is never changed.
            if(!motorSounds[0].isPlaying)
            {
                motorSounds[0].Play();
                motorSounds[0].volume = Settings.Instance.SfxVolume;
            }
        }
    }

    /// <summary>
    /// State 1 runs heben and state 3 runs senken, each set to ClampForever so it holds its last
    /// frame; the opposite clip is stopped first. Any other state leaves the animation unchanged,
    /// and the IsPlaying check stops a running clip from being restarted on every call.
    /// </summary>
    private void SetLadebuehne(VehicleKey key) {
        if (key.animState == 1) {
            if (!anim.IsPlaying("heben")) {
                anim.Stop("senken");
                anim["heben"].wrapMode = WrapMode.ClampForever;
                anim.Play("heben");
            }
        } else if (key.animState == 3) {
            if (!anim.IsPlaying("senken")) {
                anim.Stop("heben");
                anim["senken"].wrapMode = WrapMode.ClampForever;
                anim.Play("senken");
            }
        }
    }
}
