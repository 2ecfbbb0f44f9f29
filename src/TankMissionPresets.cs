using UnityEngine;

/// <summary>
/// Parallel arrays: element i of einsatzort describes the mission placed at tankmission_presets[i].
/// </summary>
public class TankMissionPresets : MonoBehaviour {
	
    public Transform[] tankmission_presets;   //when a mission gets selected, the player and the other objects are placed to that position
	
	public enum EINSATZORT
	{
		FRACHTTERMINAL_NEU = 0,
		FRACHTTERMINAL_ALT,
		PASSAGIERTERMINAL
	};
	
	public EINSATZORT[] einsatzort; // was soll im jeweiligen alarm passsieren
}
