/*
 * Plays its AudioSource at the SFX volume while main_game_state is ALARMIERUNG and either
 * alarm_unterstuetzende_fahrzeuge or alarm_grosseinsatz is set, and stops it once the state
 * reaches EINSATZ_ANFAHRT.
 */
using UnityEngine;

public class Lautsprecher : MonoBehaviour
{
    private AudioSource speaker;

    void Awake()
    {
        speaker = gameObject.GetComponent<AudioSource>();
        speaker.volume = Settings.Instance.SfxVolume;
    }

	// Use this for initialization
	void Start ()
	{
        speaker.Stop();
	}

    // Update is called once per frame
    void Update()
    {
        if (GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.ALARMIERUNG)
        {
            // Checking isPlaying keeps the clip from restarting every frame. If the clip ends
            // while the state is still ALARMIERUNG, it starts again.
            if (speaker.isPlaying == false)
            {
                if (GameGlobals.alarm_unterstuetzende_fahrzeuge == true
                    || GameGlobals.alarm_grosseinsatz == true)
                {
                    speaker.Play();
                }
            }
        }

        // Other states leave the clip as it is, so it can keep playing after ALARMIERUNG until
        // EINSATZ_ANFAHRT.
        if (GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.EINSATZ_ANFAHRT)
        {
            speaker.Stop();
        }
    }
}
