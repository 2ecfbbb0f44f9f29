/*
 * Plays the intro movie with music and lets any key start a fade of both picture and sound. It
 * loads the menu level when the fade ends or the movie stops. Start applies the saved quality and
 * resolution outside the editor; Update runs a three-step mode machine.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
	GameObject VideoPlane;
	public MovieTexture introTexture;
	
	private float fadeout_counter;
	
	// 0 playing - 1 fadeout - 2 change to menu
	private int mode;

    private AudioSource introMusic;

    Settings m_settings; 

    void Awake()
    {
        VideoPlane = GameObject.Find("VideoPlane");
        introMusic = GameObject.Find("Main").GetComponent<AudioSource>();
        introMusic.volume = 1;
    }

    // Use this for initialization
    void Start ()
	{
        m_settings = Settings.Instance;

        if (Application.isEditor == false)
        {
            QualitySettings.currentLevel = m_settings.QualityLevel;
            Screen.SetResolution(m_settings.ScreenWidth, m_settings.ScreenHeight, true);
        }

        introTexture.Play ();
		
		fadeout_counter = 1.0f;
		
		mode = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mode == 0) {
			// A movie that ends on its own skips the fade: the counter drops straight to 0, so
			// picture and music cut out in the same frame the menu load starts.
			if (introTexture.isPlaying == false) {
				mode = 2;
				fadeout_counter = 0.0f;
			} else {
				// key pressed for exit
				if (Input.anyKeyDown) {
					mode = 1;
				}
			}
		}
		
		if (mode == 1) {
			// Starting from 1.0, the fade takes one second. The same counter drives the music
			// volume and the plane's colour and alpha.
			fadeout_counter -= Time.deltaTime;
			
			if (fadeout_counter <= 0.0f) {
				fadeout_counter = 0.0f;
				mode = 2;
			}
		}

        introMusic.volume = fadeout_counter;

        VideoPlane.GetComponent<Renderer>().material.color = new Color(fadeout_counter, fadeout_counter, fadeout_counter, fadeout_counter);
		
		if (mode == 2) {
			Application.LoadLevel (GameGlobals.application_level_menu);
		}
	}
}
