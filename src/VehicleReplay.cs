/*
 * Defines VehicleKey, a record of one moment of a vehicle's state: its pose, wheel poses, motor
 * sound, light and siren flags, and animation state. Also defines VehicleOutsideCamera, an orbit
 * camera around the active vehicle. The camera's Reset picks the target and zoom range from
 * GameGlobals.active_vehicle. LateUpdate turns mouse movement and scrolling into orbit angles and
 * distance, and ApplyTransform places the camera on a sphere around the target, facing it.
 */
using UnityEngine;

public class VehicleKey
{
    /// <summary>
    /// Timestamp of the snapshot; the remaining fields hold the vehicle state at that moment.
    /// </summary>
    public float time = 0.0f;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3[] wheelPosition;
    public Quaternion[] wheelRotation;
    public byte motorSound = 0;
    public float motorSoundPitch;
    public bool scheinwerfer = false;
    public bool bremslichter = false;
    public bool blinkerLinks = false;
    public bool blinkerRechts = false;
    public bool warnblinklicht = false;
    public bool warnleuchte = false;
    public bool martinshorn = false;
    public byte animState = 0;

    /// <summary>
    /// The wheel arrays are sized once here, so a key holds exactly numWheels positions and
    /// rotations. A value of 0 gives empty arrays.
    /// </summary>
    public VehicleKey(int numWheels)
    {
        wheelPosition = new Vector3[numWheels];
        wheelRotation = new Quaternion[numWheels];
    }
}

public class VehicleOutsideCamera : MonoBehaviour
{
    public Transform m_target = null;
    /// <summary>
    /// m_angleX is the yaw and m_angleY the pitch of the orbit, in degrees, added on top of the
    /// target's own heading and pitch.
    /// </summary>
    public float m_angleX = 0.0f;
    public float m_angleY = 0.0f;
    public float m_sensitivityX = 5.0f;
    public float m_sensitivityY = 5.0f;
    public float m_distance = 7.0f;
    public float m_minDistance = 1.0f;
    public float m_maxDistance = 15.0f;
    /// <summary>
    /// These are the pitch limits for the orbit; the upper one sits just below 90 degrees, short of
    /// straight overhead.
    /// </summary>
    public float m_minAngleY = -5.0f;
    public float m_maxAngleY = 89.5f;

    public void Reset()
    {
        if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/Einsatzleitfahrzeug_Florian1/body_main/camera_target_outside")
                .transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/Einsatzleitfahrzeug_Florian2/body_main/camera_target_outside")
                .transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian3/body_main/camera_target_outside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian4/body_main/camera_target_outside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian5/body_main/camera_target_outside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian6/body_main/camera_target_outside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/Panther_Florian9/body_main/camera_target_outside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10)
        {
            m_target = GameObject.Find("Fahrzeuge_Spieler/Panther_Florian10/body_main/camera_target_outside")
                .transform;
        }
        else
        {
            // Any value not matched above lands here, so every active_vehicle yields a target
            // path.
            m_target = GameObject.Find("Fahrzeuge_Spieler/Panther_Florian11/body_main/camera_target_outside")
                .transform;
        }

        // Each group starts at its minimum distance, so the clamp below leaves the start value
        // unchanged. For TLF, the camera begins 6 units away and can zoom out to 12.
        float distance, min_distance, max_distance;

        if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02)
        {
            distance = 4.0f;
            min_distance = 4.0f;
            max_distance = 8.0f;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06)
        {
            distance = 6.0f;
            min_distance = 6.0f;
            max_distance = 12.0f;
        }
        else
        {
            distance = 8.0f;
            min_distance = 8.0f;
            max_distance = 14.0f;
        }

        // The orbit angles reset for every vehicle, so the camera starts directly behind the
        // target.
        m_angleX = 0.0f;
        m_angleY = 0.0f;
        m_minDistance = min_distance;
        m_maxDistance = max_distance;
        m_distance = Mathf.Clamp(distance, min_distance, max_distance);

        ApplyTransform();
    }

    void LateUpdate()
    {
        // Yaw is not clamped, so the camera can circle the vehicle any number of times while the
        // angle keeps accumulating.
        m_angleX += Input.GetAxis("Mouse X") * m_sensitivityX;
        m_angleY -= Input.GetAxis("Mouse Y") * m_sensitivityY;

        m_angleY = MathUtil.ClampAngle(m_angleY, m_minAngleY, m_maxAngleY);

        // Scrolling forward gives a positive axis value and moves the camera closer. The raw axis
        // is used with no sensitivity factor.
        m_distance -= Input.GetAxis("Mouse ScrollWheel");

        m_distance = Mathf.Clamp(m_distance, m_minDistance, m_maxDistance);

        ApplyTransform();
    }

    /// <summary>
    /// Reads m_target without a null check. Reset assigns it for every active_vehicle value before
    /// its own call here.
    /// </summary>
    void ApplyTransform()
    {
        // Only the target's x and y Euler angles are used and its roll is dropped, so the camera
        // does not bank when the vehicle leans sideways.
        float angleX = m_target.transform.eulerAngles.x;
        float angleY = m_target.transform.eulerAngles.y;
        Quaternion rotation = Quaternion.Euler(angleX, angleY, 0f) * Quaternion.Euler(m_angleY, m_angleX, 0f);
        // Offsetting by -distance along the rotated forward axis puts the camera behind the point
        // it faces. For example, with the identity rotation, a target at the origin and distance
        // 7, the camera sits at (0, 0, -7) looking along +z at the target.
        Vector3 position = m_target.transform.position + rotation * new Vector3(0f, 0f, -m_distance);

        transform.rotation = rotation;
        transform.position = position;
    }
}
