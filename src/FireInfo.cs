using UnityEngine;

/// <summary>
/// Marks fire spots for events and missions with their fuel type and danger radius.
/// </summary>
public class FireInfo : MonoBehaviour {
	public enum Brennstoff {
		KEROSIN,
		RESTMUELL,
		ASCHENBECHER
	}
	// Dies muss mit dem Text im Enumerator übereinstimmen!
	// [1..19] steht für die Event-Liste
	// [20..22] stehen für die Missions
	public enum EINSATZORT {
		FEUERWACHE,			// 1. Event Nr. 1
		FRACHT_NEU_GATE_A,	// 2. Event Nr. 2
		FRACHT_NEU_GATE_B,	// 3. Event Nr. 3
		FRACHT_NEU_GATE_C,	// 4. Event Nr. 4
		FRACHT_NEU_GATE_D,	// 5. Event Nr. 5
		FRACHT_NEU_GATE_E,	// 6. Event Nr. 6
		FRACHT_NEU_GATE_F,	// 7. Event Nr. 7
		FRACHT_ALT_GATE_A,	// 8. Event Nr. 8
		FRACHT_ALT_GATE_B,	// 9. Event Nr. 9
		FRACHT_ALT_GATE_C,	// 10. Event Nr. 10
		FRACHT_ALT_GATE_D,	// 11. Event Nr. 11
		FRACHT_ALT_GATE_E,	// 12. Event Nr. 12
		FRACHT_ALT_GATE_F,	// 13. Event Nr. 13
		HANGARS_FRACHT_NEU,	// 14. Event Nr. 14
		HANGARS_FRACHT_ALT,	// 15. Event Nr. 15
		PASSAGIERTERMINAL,	// 16. Event Nr. 16 (keine Explosionen)
		HELICOPTER,			// 17. Event Nr. 17 (keine Explosionen)
		SPORTFLUGPLATZ,		// 18. Event Nr. 18 (keine Explosionen)
		TANKSTELLE,			// 19. Event Nr. 19
		MISSION_POSITION_ROLLFELD_06_24,		// 1. Mission
		MISSION_POSITION_ROLLFELD_32R_14L,		// 2. Mission
		MISSION_POSITION_ROLLFELD_32L_14R		// 3. Mission
	}
	public Brennstoff brennstoff;
	public float danger_radius;
	public bool show_distance_to_fire;
	/// <summary>
	/// Paired by index with einsatzort, so both arrays need matching lengths.
	/// </summary>
	public Transform[] fire_position;
	public EINSATZORT[] einsatzort;
}
