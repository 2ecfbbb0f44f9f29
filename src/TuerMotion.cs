/*
 * Opens a door by playing its animation when the player or any AI character stands close to the
 * door's centre, and closes it again once nobody is near. A three-state counter in Update
 * sequences the clips and the cloned open and close sounds.
 */
using UnityEngine;

public class TuerMotion : MonoBehaviour
{
	private GameObject tuere_center;
	private Animation tuere_anim;
	/// <summary>
	/// 0 closed, 1 opened or opening, 2 closing; a close only starts after the open clip has
	/// finished.
	/// </summary>
	private int tuere_status;
	
	private GameObject dynamic_sounds;
	private GameObject sound_object_door_open;
	private GameObject sound_object_door_close;

	void Awake()
	{
	    this.tuere_center = transform.Find("tuere_null/tuere").gameObject;
		this.tuere_anim = gameObject.GetComponent<Animation>();
		this.dynamic_sounds = GameObject.Find("dynamic_created_soundfx");
		this.sound_object_door_open = dynamic_sounds.transform.Find("door_open").gameObject;
		this.sound_object_door_close = dynamic_sounds.transform.Find("door_close").gameObject;
	}

	void Start()
	{
		this.tuere_status = 0;
	}

    void Update()
    {
		bool tuere_soll_aufmachen = false;
		// Abstand zur Mitte der Tür berechnen:
		float xdist = Mathf.Abs( GameGlobals.viewport_xpos-this.tuere_center.transform.position.x);
		float zdist = Mathf.Abs( GameGlobals.viewport_zpos-this.tuere_center.transform.position.z);
		float dst = xdist*xdist + zdist*zdist;
		float ydist = Mathf.Abs( GameGlobals.viewport_ypos-this.tuere_center.transform.position.y);
		// A squared distance under 3 means within about 1.73 units horizontally, and the player
		// must also be less than 1 unit above or below the centre.
		if( dst<3 && ydist<1) {
			tuere_soll_aufmachen = true;
		}
		// Stops scanning as soon as anyone is found close enough; null list entries are skipped.
		for( int i=0; (i<GameGlobals.ai_character_count) && (!tuere_soll_aufmachen); i++) {
			if( GameGlobals.ai_character_list[ i] != null) {
				float obj_x = GameGlobals.ai_character_list[ i].transform.position.x;
				float obj_y = GameGlobals.ai_character_list[ i].transform.position.y;
				float obj_z = GameGlobals.ai_character_list[ i].transform.position.z;
				xdist = Mathf.Abs( obj_x-this.tuere_center.transform.position.x);
				zdist = Mathf.Abs( obj_z-this.tuere_center.transform.position.z);
				dst = xdist*xdist + zdist*zdist;
				ydist = Mathf.Abs( obj_y-this.tuere_center.transform.position.y);
				// AI characters use a tighter radius of about 1.30 units (square root of 1.7) but
				// a looser vertical band of 1.5.
				if( dst<1.7f && ydist<1.5f) {
					tuere_soll_aufmachen = true;
				}
			}
		}
		if( tuere_soll_aufmachen) {
			if( this.tuere_status==0) {
				this.tuere_anim.Play("open");
				this.tuere_status = 1;
				GameObject helper = (GameObject)GameObject.Instantiate( sound_object_door_open);
				helper.transform.parent = dynamic_sounds.transform;
				helper.transform.position = gameObject.transform.position;
				helper.active = true;
			}
		}
		else {
			if( this.tuere_status==1 && !this.tuere_anim.IsPlaying("open")) {
				this.tuere_anim.Play("close");
				this.tuere_status = 2;
			}
			if( this.tuere_status==2 && !this.tuere_anim.IsPlaying("close")) {
				this.tuere_status = 0;
				// The close sound plays when the close clip ends, whereas the open sound plays as
				// soon as opening starts.
				GameObject helper = (GameObject)GameObject.Instantiate( sound_object_door_close);
				helper.transform.parent = dynamic_sounds.transform;
				helper.transform.position = gameObject.transform.position;
				helper.active = true;
			}
		}
    }
}
