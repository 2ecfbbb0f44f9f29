/*
 * Scripts a runway take-off for an aircraft object once a FlugzeugPlayer component on the same
 * GameObject reports that its end is reached. Update runs a state machine in mode. At 0 it waits;
 * on that report it takes over the transform, loads the chosen runway's two ground points, sets
 * the runway lighting states in GameGlobals and moves to 1. Stage 1 rolls toward the acceleration
 * point, 2 raises the nose while rolling on to the lift-off point, and 3 climbs until the object
 * leaves a ±5000 square and is deactivated. From mode 1 on, position and rotation are held in
 * fields and written to the transform every frame.
 */
using UnityEngine;

public class Flugzeugstart : MonoBehaviour 
{
	/// <summary>
	/// Runway chosen in the Inspector; read only at the moment the take-off starts, so changing it
	/// afterwards has no effect on the current run.
	/// </summary>
	public Startbahn startbahn;
	
    public enum Startbahn
    {
		startposition_06,
		startposition_24,
		startposition_14l,
		startposition_14r,
		startposition_32l,
		startposition_32r
	};
	
    /// <summary>
    /// Take-off stage: 0 waiting for the path to end, 1 rolling to the acceleration point, 2
    /// raising the nose and rolling to the lift-off point, 3 climbing.
    /// </summary>
    public  int 			mode;
    /// <summary>
    /// Multiplier on the length-10 direction vector, growing by 1 per second from 0. Ground speed
    /// after t seconds is therefore 10·t units/s and distance rolled is about 5·t², e.g. 180 units
    /// after 6 s.
    /// </summary>
    float 					speed;
    float 					xpos;
	float 					ypos;
	float 					zpos;
	/// <summary>
	/// xadd and zadd form the horizontal travel direction scaled to length 10; yadd is the vertical
	/// climb rate used in mode 3.
	/// </summary>
	float 					xadd;
	float 					yadd;
	float 					zadd;
	float 					xrot;
	float 					yrot;
	float 					zrot;
	FlugzeugPlayer			flugzeugplayer;
    /// <summary>
    /// Per-runway ground points; coming within 25 units of the acceleration point and then of the
    /// lift-off point advances the mode.
    /// </summary>
    float					rollfeld_beschleunigungs_xpos;
    float					rollfeld_beschleunigungs_zpos;
    float					rollfeld_abheben_xpos;
    float					rollfeld_abheben_zpos;

	void Awake()
	{
		// Looked up by type name; the mode 0 check dereferences it every frame, so the component
		// is expected on this same GameObject.
		flugzeugplayer = gameObject.GetComponent("FlugzeugPlayer") as FlugzeugPlayer;
	}
	
    void Start () 
    {
		mode = 0;
	}
	
    void Update () 
    {
        // Entered once: mode is set to 1 at the end of this block, so it does not run again.
        if (mode == 0 && flugzeugplayer.EndReached())
        {
			// Disabled so its Update no longer runs while this script drives the transform.
			flugzeugplayer.enabled = false;
			
			xpos		= transform.position.x;
			ypos		= transform.position.y;
			zpos		= transform.position.z;
	
			// Pitch and roll start level; yaw keeps the heading the object had when the path ended
			// and is not derived from the travel direction computed below.
			xrot	    = 0;
			yrot	    = transform.localEulerAngles.y;
			zrot	    = 0;
			// Initial climb rate for mode 3, in units per second.
			yadd        = 24.0f;

			speed		= 0.0f;

			// Each case loads its runway's two points, aims the travel direction at the
			// acceleration point, and sets lighting for a departure from this end and an arrival
			// at the opposite end.
			switch (startbahn)
			{
			case Startbahn.startposition_06:
			{
	            rollfeld_beschleunigungs_xpos	= -444.1286f;
	            rollfeld_beschleunigungs_zpos	= -583.3419f;
	            rollfeld_abheben_xpos 			= -536.5107f;
	            rollfeld_abheben_zpos 			= -898.6462f;

				// Horizontal unit vector toward the acceleration point times 10; a point 300 units
				// away on x only gives xadd = 10, zadd = 0. The direction is fixed here and not
				// recomputed later.
				float l = Mathf.Sqrt((rollfeld_beschleunigungs_xpos - xpos)*(rollfeld_beschleunigungs_xpos - xpos) + (rollfeld_beschleunigungs_zpos - zpos)*(rollfeld_beschleunigungs_zpos - zpos));
				xadd = (rollfeld_beschleunigungs_xpos-xpos) / l * 10.0f;
				zadd = (rollfeld_beschleunigungs_zpos-zpos) / l * 10.0f;
				
                // The gleitwinkel state of this end goes off, the endfeuer states become start
                // here and landung at the opposite end, the unterflurfeuer states become lauflicht
                // here and on at the opposite end.
                GameGlobals.gleitwinkel_feuer_status_rollfeld_06 = GameGlobals.gleitwinkel_feuer_status_off;
                GameGlobals.startbahn_endfeuer_status_rollfeld_06 = GameGlobals.startbahn_endfeuer_status_start;
                GameGlobals.startbahn_endfeuer_status_rollfeld_24 = GameGlobals.startbahn_endfeuer_status_landung;
                GameGlobals.unterflurfeuer_status_rollfeld_06 = GameGlobals.unterflurfeuer_status_lauflicht;
                GameGlobals.unterflurfeuer_status_rollfeld_24 = GameGlobals.unterflurfeuer_status_on;
				break;
			}
			
			case Startbahn.startposition_24:
			{
		        rollfeld_beschleunigungs_xpos	= -23.07178f;
		        rollfeld_beschleunigungs_zpos	= 847.0345f;
		        rollfeld_abheben_xpos 			= 40.17246f;
		        rollfeld_abheben_zpos 			= 1062.544f;
				
				float l = Mathf.Sqrt((rollfeld_beschleunigungs_xpos - xpos)*(rollfeld_beschleunigungs_xpos - xpos) + (rollfeld_beschleunigungs_zpos - zpos)*(rollfeld_beschleunigungs_zpos - zpos));
				xadd = (rollfeld_beschleunigungs_xpos-xpos) / l * 10.0f;
				zadd = (rollfeld_beschleunigungs_zpos-zpos) / l * 10.0f;

                GameGlobals.gleitwinkel_feuer_status_rollfeld_24 = GameGlobals.gleitwinkel_feuer_status_off;
                GameGlobals.startbahn_endfeuer_status_rollfeld_24 = GameGlobals.startbahn_endfeuer_status_start;
                GameGlobals.startbahn_endfeuer_status_rollfeld_06 = GameGlobals.startbahn_endfeuer_status_landung;
                GameGlobals.unterflurfeuer_status_rollfeld_24 = GameGlobals.unterflurfeuer_status_lauflicht;
                GameGlobals.unterflurfeuer_status_rollfeld_06 = GameGlobals.unterflurfeuer_status_on;
				break;
			}

			case Startbahn.startposition_14l:
			{
		        rollfeld_beschleunigungs_xpos	= -1334.965f;
		        rollfeld_beschleunigungs_zpos	= -607.4961f;
		        rollfeld_abheben_xpos 			= -1838.475f;
		        rollfeld_abheben_zpos 			= -612.2119f;
				
				float l = Mathf.Sqrt((rollfeld_beschleunigungs_xpos - xpos)*(rollfeld_beschleunigungs_xpos - xpos) + (rollfeld_beschleunigungs_zpos - zpos)*(rollfeld_beschleunigungs_zpos - zpos));
				xadd = (rollfeld_beschleunigungs_xpos-xpos) / l * 10.0f;
				zadd = (rollfeld_beschleunigungs_zpos-zpos) / l * 10.0f;

                GameGlobals.gleitwinkel_feuer_status_rollfeld_14l = GameGlobals.gleitwinkel_feuer_status_off;
                GameGlobals.startbahn_endfeuer_status_rollfeld_14l = GameGlobals.startbahn_endfeuer_status_start;
                GameGlobals.startbahn_endfeuer_status_rollfeld_32r = GameGlobals.startbahn_endfeuer_status_landung;
                GameGlobals.unterflurfeuer_status_rollfeld_14l = GameGlobals.unterflurfeuer_status_lauflicht;
                GameGlobals.unterflurfeuer_status_rollfeld_32r = GameGlobals.unterflurfeuer_status_on;
				break;
			}

			case Startbahn.startposition_14r:
			{
		        rollfeld_beschleunigungs_xpos	= -147.6255f;
		        rollfeld_beschleunigungs_zpos	= 553.8901f;
		        rollfeld_abheben_xpos 			= -401.9869f;
		        rollfeld_abheben_zpos 			= 552.2526f;
				
				float l = Mathf.Sqrt((rollfeld_beschleunigungs_xpos - xpos)*(rollfeld_beschleunigungs_xpos - xpos) + (rollfeld_beschleunigungs_zpos - zpos)*(rollfeld_beschleunigungs_zpos - zpos));
				xadd = (rollfeld_beschleunigungs_xpos-xpos) / l * 10.0f;
				zadd = (rollfeld_beschleunigungs_zpos-zpos) / l * 10.0f;

                GameGlobals.gleitwinkel_feuer_status_rollfeld_14r = GameGlobals.gleitwinkel_feuer_status_off;
                GameGlobals.startbahn_endfeuer_status_rollfeld_14r = GameGlobals.startbahn_endfeuer_status_start;
                GameGlobals.startbahn_endfeuer_status_rollfeld_32l = GameGlobals.startbahn_endfeuer_status_landung;
                GameGlobals.unterflurfeuer_status_rollfeld_14r = GameGlobals.unterflurfeuer_status_lauflicht;
                GameGlobals.unterflurfeuer_status_rollfeld_32l = GameGlobals.unterflurfeuer_status_on;
				break;
			}
			
			case Startbahn.startposition_32l:
			{
		        rollfeld_beschleunigungs_xpos	= 478.8932f;
		        rollfeld_beschleunigungs_zpos	= 559.218f;
		        rollfeld_abheben_xpos 			= 940.3831f;
		        rollfeld_abheben_zpos 			= 561.5106f;
				
				float l = Mathf.Sqrt((rollfeld_beschleunigungs_xpos - xpos)*(rollfeld_beschleunigungs_xpos - xpos) + (rollfeld_beschleunigungs_zpos - zpos)*(rollfeld_beschleunigungs_zpos - zpos));
				xadd = (rollfeld_beschleunigungs_xpos-xpos) / l * 10.0f;
				zadd = (rollfeld_beschleunigungs_zpos-zpos) / l * 10.0f;

                GameGlobals.gleitwinkel_feuer_status_rollfeld_32l = GameGlobals.gleitwinkel_feuer_status_off;
                GameGlobals.startbahn_endfeuer_status_rollfeld_32l = GameGlobals.startbahn_endfeuer_status_start;
                GameGlobals.startbahn_endfeuer_status_rollfeld_14r = GameGlobals.startbahn_endfeuer_status_landung;
                GameGlobals.unterflurfeuer_status_rollfeld_32l = GameGlobals.unterflurfeuer_status_lauflicht;
                GameGlobals.unterflurfeuer_status_rollfeld_14r = GameGlobals.unterflurfeuer_status_on;
				break;
			}
			
			// Handles startposition_32r, the only enum value without its own case.
			default:
			{
		        rollfeld_beschleunigungs_xpos	= 846.4563f;
		        rollfeld_beschleunigungs_zpos	= -589.5942f;
		        rollfeld_abheben_xpos 			= 1159.906f;
		        rollfeld_abheben_zpos 			= -583.8785f;
				
				float l = Mathf.Sqrt((rollfeld_beschleunigungs_xpos - xpos)*(rollfeld_beschleunigungs_xpos - xpos) + (rollfeld_beschleunigungs_zpos - zpos)*(rollfeld_beschleunigungs_zpos - zpos));
				xadd = (rollfeld_beschleunigungs_xpos-xpos) / l * 10.0f;
				zadd = (rollfeld_beschleunigungs_zpos-zpos) / l * 10.0f;
				
                GameGlobals.gleitwinkel_feuer_status_rollfeld_32r = GameGlobals.gleitwinkel_feuer_status_off;
                GameGlobals.startbahn_endfeuer_status_rollfeld_32r = GameGlobals.startbahn_endfeuer_status_start;
                GameGlobals.startbahn_endfeuer_status_rollfeld_14l = GameGlobals.startbahn_endfeuer_status_landung;
                GameGlobals.unterflurfeuer_status_rollfeld_32r = GameGlobals.unterflurfeuer_status_lauflicht;
                GameGlobals.unterflurfeuer_status_rollfeld_14l = GameGlobals.unterflurfeuer_status_on;
				break;
			}
			}
			
			// The stages are plain ifs, so the mode 1 block also runs in this same frame, with
			// speed still 0 so nothing moves yet.
			mode = 1;
		}
		
		if (mode == 1)
		{
			// Position advances before speed grows, so each frame moves with the speed reached at
			// the end of the previous frame.
			xpos += Time.deltaTime * xadd * speed;
			zpos += Time.deltaTime * zadd * speed;
			
			speed += Time.deltaTime * 1.0f;
			
			float l = Mathf.Sqrt((rollfeld_beschleunigungs_xpos - xpos)*(rollfeld_beschleunigungs_xpos - xpos) + (rollfeld_beschleunigungs_zpos - zpos)*(rollfeld_beschleunigungs_zpos - zpos));

			if (l <= 25.0f)
			{
				mode = 2;
			}
		}
		
		
		if (mode == 2)
		{
			// Travel keeps the heading aimed at the acceleration point; mode 3 starts only if this
			// straight line passes within 25 units of the lift-off point.
			xpos += Time.deltaTime * xadd * speed;
			zpos += Time.deltaTime * zadd * speed;
			
			speed += Time.deltaTime * 1.0f;
			
			// Nose rises at 5 degrees per second as negative x rotation, held at -10, which is
			// reached after 2 s.
			xrot -= Time.deltaTime * 5.0f;
			
			if (xrot <= -10.0f)
			{
			   xrot = -10.0f;
			}
			
			float l = Mathf.Sqrt((rollfeld_abheben_xpos - xpos)*(rollfeld_abheben_xpos - xpos) + (rollfeld_abheben_zpos - zpos)*(rollfeld_abheben_zpos - zpos));

			if (l <= 25.0f)
			{
				mode = 3;
			}
		}
				
		// Speed no longer grows, so horizontal motion keeps its last rate. Height rises at yadd,
		// which starts at 24 and grows 2.5 per second: after 4 s yadd is 34 and the climb totals
		// 24·4 + 1.25·16 = 116 units.
		if (mode == 3)
		{
			xpos += Time.deltaTime * xadd * speed;
			zpos += Time.deltaTime * zadd * speed;	
													
			ypos += Time.deltaTime * yadd;
			
			yadd += Time.deltaTime * 2.5f;

            // Leaving the ±5000 square on x or z deactivates the object and its children, which
            // stops this Update.
            if (xpos >= 5000.0f ||
                xpos < -5000.0f ||
                zpos >= 5000.0f ||
                zpos < -5000.0f)
            {
                gameObject.SetActiveRecursively(false);
            }
		}
		
		// From mode 1 on the fields overwrite the transform every frame.
		if (mode != 0)
		{
		    transform.position = new Vector3(xpos, ypos, zpos);
		    transform.localEulerAngles = new Vector3(xrot, yrot, zrot);
		}
	}
}
