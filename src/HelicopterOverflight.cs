/*
 * Flies a helicopter in a straight line at a random height and heading, spins its two rotors, and
 * respawns it at a random edge once it leaves a 7000-unit square centred on the origin. Start
 * picks the spawn point and velocity. Update moves the helicopter, checks the bounds and calls
 * Start again to respawn it.
 */
using UnityEngine;

public class HelicopterOverflight : MonoBehaviour
{
	private float rotor_angle;
	private GameObject rotor;
	private GameObject heckrotor;

	private float xpos;
	private float zpos;
	private float ypos;
	private float xadd;
	private float zadd;
	private float yrot;

    private AudioSource rotorsound;

    void Awake()
    {
        rotor = transform.Find("body_main/rotor").gameObject;
        heckrotor = transform.Find("body_main/heckrotor").gameObject;
        rotorsound = transform.Find("body_main/rotorsound").gameObject.GetComponent<AudioSource>();
        rotorsound.volume = Settings.Instance.SfxVolume;
    }

    // Use this for initialization
    void Start ()
	{
		// Range(0, 4) on ints excludes 4, so each of cases 0 to 3 gets a quarter of spawns. The
		// 3200 spawn edge lies inside the 3500 bound that Update checks, so a fresh spawn is not
		// respawned at once.
		switch (Random.Range (0, 4)) {
		case 0:
			xpos = -3200.0f;
			zpos = Random.Range (-1600.0f, 1600.0f);
			break;

		case 1:
			xpos = 3200.0f;
			zpos = Random.Range (-1600.0f, 1600.0f);
			break;

		case 2:
			zpos = -3200.0f;
			xpos = Random.Range (-1600.0f, 1600.0f);
			break;

		default:
			zpos = 3200.0f;
			xpos = Random.Range (-1600.0f, 1600.0f);
			break;
		}

		ypos = Random.Range(50.0f,250.0f);

		yrot = Random.Range (0.0f, 360.0f);
		// Sin feeds x and cos feeds z, matching Unity's yaw, where 0 degrees faces +z. After
		// scaling by 30, yrot 90 gives xadd 30 and zadd 0, which is 30 units per second.
		xadd = Mathf.Sin (Mathf.Deg2Rad * yrot);
		zadd = Mathf.Cos (Mathf.Deg2Rad * yrot);

		xadd *= 30.0f;
		zadd *= 30.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// move with acceleration
		if (GameGlobals.sleeping_active == true) {
			// While sleeping_active is true, the speed becomes 750 units per second.
			xpos += Time.deltaTime * xadd * 25.0f;
			zpos += Time.deltaTime * zadd * 25.0f;
		} else {		
			xpos += Time.deltaTime * xadd;
			zpos += Time.deltaTime * zadd;
		}
		
		// check for position/deletion and re-initialization
		if(xpos >= 3500.0f || zpos >= 3500.0f ||
		   xpos < -3500.0f || zpos < -3500.0f) {
			Start();					
		}
		
		// set new position and rotation of the helicopter
		gameObject.transform.position = new Vector3(xpos,ypos,zpos);
		gameObject.transform.localEulerAngles = new Vector3(0.0f, yrot, 0.0f);

        // 1762 degrees per second is just under five turns per second, shared by the main rotor
        // and the tail rotor.
        rotor_angle += Time.deltaTime * 1762;
        rotor.transform.localEulerAngles = new Vector3(0.0f, rotor_angle, 0.0f);
        heckrotor.transform.localEulerAngles = new Vector3(rotor_angle, 0.0f, 0.0f);
    }
}
