/*
 * Writes a fixed development-version label into this object's GUIText each frame, and disables
 * itself if there is none.
 */
using UnityEngine;

public class TextOutputDevVersion : MonoBehaviour {
	
	void Start () {
		if(!guiText)
		{
			enabled = false;
			return;
		}
	}
	
	 
	
	void Update () 
	{
		guiText.text = "Development Version - 2011 TalroRia";
	}
}
