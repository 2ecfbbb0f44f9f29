/*
 * Drives a first-person camera that sits at a mount point inside the player's active vehicle and
 * turns with mouse input. Reset picks the mount and the look limits from
 * GameGlobals.active_vehicle, zeroes the look angles and places the camera at once. LateUpdate
 * then adds mouse movement to pitch and yaw, clamps both to those limits and calls ApplyTransform,
 * which builds the camera pose from the mount's current pose. The mount and limits are shared
 * state, so the camera follows whichever vehicle was active at the last Reset.
 */
using UnityEngine;

public class VehicleInsideCamera : MonoBehaviour
{
    /// <summary>
    /// m_angleX is pitch and m_angleY is yaw, both in degrees relative to the mount's forward
    /// direction.
    /// </summary>
    private float m_angleX = 0f;
    private float m_angleY = 0f;
    public float m_sensitivityX = 5f;
    public float m_sensitivityY = 5f;
    /// <summary>
    /// These default limits match the ones Reset gives the TLF and Panther groups, and they stay in
    /// force until a Reset assigns new ones.
    /// </summary>
    private float m_minAngleX = -45f;
    private float m_maxAngleX = 30f;
    private float m_minAngleY = -60f;
    private float m_maxAngleY = 60f;
    /// <summary>
    /// This is the mount point the camera copies its position and base rotation from. While it is
    /// null, ApplyTransform uses the world origin and the identity rotation.
    /// </summary>
    private Transform m_parent = null;

    public void Reset()
    {
        // Any value not matched by the branches below falls through to Panther_Florian11, so every
        // active_vehicle yields a mount path.
        if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/Einsatzleitfahrzeug_Florian1/body_main/camera_pos_inside")
                .transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/Einsatzleitfahrzeug_Florian2/body_main/camera_pos_inside")
                .transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian3/body_main/camera_pos_inside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian4/body_main/camera_pos_inside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian5/body_main/camera_pos_inside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/TLF_Florian6/body_main/camera_pos_inside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/Panther_Florian9/body_main/camera_pos_inside").transform;
        }
        else if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10)
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/Panther_Florian10/body_main/camera_pos_inside").transform;
        }
        else
        {
            m_parent = GameObject.Find("Fahrzeuge_Spieler/Panther_Florian11/body_main/camera_pos_inside").transform;
        }

        // Zeroing the angles makes the camera face straight along the new mount's forward
        // direction.
        m_angleX = 0f;
        m_angleY = 0f;

        // The three blocks below are independent ifs. A value in none of the groups keeps the
        // limits left by the field initializers or the previous Reset.
        if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02)
        {
            m_minAngleX = -35f;
            m_maxAngleX = 0f;
            m_minAngleY = -55f;
            m_maxAngleY = 44f;
        }

        if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06)
        {
            m_minAngleX = -45f;
            m_maxAngleX = 30f;
            m_minAngleY = -60f;
            m_maxAngleY = 60f;
        }
        if (GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10 || GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11)
        {
            m_minAngleX = -45f;
            m_maxAngleX = 30f;
            m_minAngleY = -60f;
            m_maxAngleY = 60f;
        }

        // Snaps the camera onto the mount right away instead of waiting for the next LateUpdate.
        ApplyTransform();
    }

    /// <summary>
    /// Unity calls LateUpdate after every Update, so the vehicle has already moved this frame when
    /// the camera copies the mount.
    /// </summary>
    void LateUpdate()
    {
        // Mouse Y is subtracted, so moving the mouse up lowers the pitch angle and tilts the view
        // upward. For example, an axis value of 0.2 with sensitivity 5 changes the angle by 1
        // degree.
        m_angleX -= Input.GetAxis("Mouse Y") * m_sensitivityY;
        m_angleY += Input.GetAxis("Mouse X") * m_sensitivityX;

        // Clamping the accumulated angle, not the delta, stops movement past a limit from building
        // up. With the Einsatzleitung limits, pitch stays between -35 and 0.
        m_angleX = Mathf.Clamp(m_angleX, m_minAngleX, m_maxAngleX);
        m_angleY = Mathf.Clamp(m_angleY, m_minAngleY, m_maxAngleY);

        ApplyTransform();
    }

    void ApplyTransform()
    {
        Vector3 mountPosition;
        Quaternion mountRotation;

        if (m_parent != null)
        {
            mountPosition = m_parent.position;
            mountRotation = m_parent.rotation;
        }
        else
        {
            mountPosition = Vector3.zero;
            mountRotation = Quaternion.identity;
        }

        transform.position = mountPosition;
        // The order of the factors matters. Yaw on the left turns about the world up axis, while
        // pitch on the right turns about the mount's own right axis, so pitch follows the
        // vehicle's tilt and yaw stays around world vertical.
        transform.rotation = Quaternion.AngleAxis(m_angleY, Vector3.up) * mountRotation * Quaternion.AngleAxis(m_angleX, Vector3.right);
    }
}
