/*
 * Plays the attached AudioSource once at the configured SFX volume, then destroys its GameObject
 * after playback ends.
 */
using UnityEngine;

public class DynamicSoundFxOneShot : MonoBehaviour {

	private AudioSource sound;
	
	void Start () 
	{
		sound = GetComponent<AudioSource>();
		sound.volume = Settings.Instance.SfxVolume;
		sound.Play();
	}
	
	void Update()
	{
		if(!sound.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
