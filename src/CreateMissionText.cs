/*
 * Builds the localized dispatch text for each mission kind and stores it in mission_text on the
 * MessageDisplay of the GameObject named "Main". Each static method picks TextManager keys from
 * its arguments or from GameGlobals state. It resolves each key through
 * TextManager.Instance.GetText and concatenates the results. Four methods open with the player's
 * callsign key, derived from GameGlobals.player_vehicle_today. The Anflugbrand, Notlandung and
 * Crash methods open with the MISSION_FLORIAN_ALL key instead. The GameGlobals fields a method
 * reads must be set before it is called, because only their values at call time are used.
 */
using UnityEngine;

public class CreateMissionText : MonoBehaviour {

	/// <summary>
	/// Reassigned by a fresh lookup at the start of every method, so it refers to the current
	/// scene's "Main" object; if no object has that name, GameObject.Find returns null and the
	/// GetComponent call throws.
	/// </summary>
	public static MessageDisplay message_display;
	private FireInfo fire_info;
	
	private TankMissionPresets tank_system;
	
	/// <summary>
	/// Builds the text for an ordinary fire mission in the order callsign, location, type, then the
	/// map hint. Example: a player in TLF_F03, TANKSTELLE and FEUER_KLEIN give MISSION_FLORIAN_3 +
	/// MISSION_POSITION_TANKSTELLE + MISSION_TYPE_FEUER_KLEIN + MISSION_MAP_POSITION.
	/// </summary>
	public static void CreateNewMissionTextFire(GameGlobals.EINSATZART einsatzart, FireInfo.EINSATZORT location)
	{
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		
		// Starts empty, but every path through the chain below assigns a key, so it never reaches
		// GetText empty.
		string _florian_x = "";
		// Checked top to bottom; any vehicle value not listed falls into the final else and gets
		// MISSION_FLORIAN_11.
		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			_florian_x = "MISSION_FLORIAN_1";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			_florian_x = "MISSION_FLORIAN_2";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			_florian_x = "MISSION_FLORIAN_3";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			_florian_x = "MISSION_FLORIAN_4";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			_florian_x = "MISSION_FLORIAN_5";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			_florian_x = "MISSION_FLORIAN_6";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			_florian_x = "MISSION_FLORIAN_9";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			_florian_x = "MISSION_FLORIAN_10";
		}
		else 
		{
			_florian_x = "MISSION_FLORIAN_11";
		}
		
		
		// A location without a branch keeps this placeholder, and it is passed to GetText like a
		// key, so each new EINSATZORT value needs its own branch here.
		string _position_text = "!! einsatzort text nicht vorhanden !! ";
		if(location == FireInfo.EINSATZORT.FEUERWACHE)
		{
			_position_text = "MISSION_POSITION_FEUERWACHE";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_NEU_GATE_A)
		{
			_position_text = "MISSION_POSITION_FRACHT_NEU_A";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_NEU_GATE_B)
		{
			_position_text = "MISSION_POSITION_FRACHT_NEU_B";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_NEU_GATE_C)
		{
			_position_text = "MISSION_POSITION_FRACHT_NEU_C";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_NEU_GATE_D)
		{
			_position_text = "MISSION_POSITION_FRACHT_NEU_D";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_NEU_GATE_E)
		{
			_position_text = "MISSION_POSITION_FRACHT_NEU_E";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_NEU_GATE_F)
		{
			_position_text = "MISSION_POSITION_FRACHT_NEU_F";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_ALT_GATE_A)
		{
			_position_text = "MISSION_POSITION_FRACHT_ALT_A";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_ALT_GATE_B)
		{
			_position_text = "MISSION_POSITION_FRACHT_ALT_B";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_ALT_GATE_C)
		{
			_position_text = "MISSION_POSITION_FRACHT_ALT_C";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_ALT_GATE_D)
		{
			_position_text = "MISSION_POSITION_FRACHT_ALT_D";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_ALT_GATE_E)
		{
			_position_text = "MISSION_POSITION_FRACHT_ALT_E";
		}
		else if(location == FireInfo.EINSATZORT.FRACHT_ALT_GATE_F)
		{
			_position_text = "MISSION_POSITION_FRACHT_ALT_F";
		}
		else if(location == FireInfo.EINSATZORT.HANGARS_FRACHT_NEU)
		{
			_position_text = "MISSION_POSITION_HANGARS_FRACHT_NEU";
		}
		else if(location == FireInfo.EINSATZORT.HANGARS_FRACHT_ALT)
		{
			_position_text = "MISSION_POSITION_HANGARS_FRACHT_ALT";
		}
		else if(location == FireInfo.EINSATZORT.PASSAGIERTERMINAL)
		{
			_position_text = "MISSION_POSITION_PASSAGIERTERMINAL";
		}
		else if(location == FireInfo.EINSATZORT.HELICOPTER)
		{
			_position_text = "MISSION_POSITION_HELICOPTER";
		}
		else if(location == FireInfo.EINSATZORT.SPORTFLUGPLATZ)
		{
			_position_text = "MISSION_POSITION_SPORTFLUGPLATZ";
		}
		else if(location == FireInfo.EINSATZORT.TANKSTELLE)
		{
			_position_text = "MISSION_POSITION_TANKSTELLE";
		}
		else if(location == FireInfo.EINSATZORT.MISSION_POSITION_ROLLFELD_06_24)
		{
			_position_text = "MISSION_POSITION_ROLLFELD_06_24";
		}
		else if(location == FireInfo.EINSATZORT.MISSION_POSITION_ROLLFELD_32R_14L)
		{
			_position_text = "MISSION_POSITION_ROLLFELD_32R_14L";
		}
		else if(location == FireInfo.EINSATZORT.MISSION_POSITION_ROLLFELD_32L_14R)
		{
			_position_text = "MISSION_POSITION_ROLLFELD_32L_14R";
		}
		
		
		// The same fallback rule as for the location applies: an EINSATZART without a branch keeps
		// this placeholder key.
		string _typ_text = "!! einsatz typ text nicht vorhanden !! ";
		
		// Writes the received mission type to the Unity console on every call.
		Debug.Log("Typ: " + einsatzart);
		if(einsatzart == GameGlobals.EINSATZART.FEUER_KLEIN)
		{
			_typ_text = "MISSION_TYPE_FEUER_KLEIN";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_BAUM)
		{
			_typ_text = "MISSION_TYPE_FEUER_BAUM";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_HELICOPTER)
		{
			_typ_text = "MISSION_TYPE_FEUER_HELICOPTER";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_SPORTMASCHINE)
		{
			_typ_text = "MISSION_TYPE_FEUER_SPORTMASCHINE";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_PRIVATJET)
		{
			_typ_text = "MISSION_TYPE_FEUER_PRIVATJET";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_FAHRWERK_PASSAGIERMASCHINE)
		{
			_typ_text = "MISSION_TYPE_FEUER_FAHRWERK_PASSAGIERMASCHINE";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_FAHRWERK_FRACHTMASCHINE)
		{
			_typ_text = "MISSION_TYPE_FEUER_FAHRWERK_FRACHTMASCHINE";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_FAHRWERK_LINIENMASCHINE)
		{
			_typ_text = "MISSION_TYPE_FEUER_FAHRWERK_LINIENMASCHINE";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_GANGWAY)
		{
			_typ_text =  "MISSION_TYPE_FEUER_GANGWAY";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_GEBAEUDE)
		{
			_typ_text =  "MISSION_TYPE_FEUER_GEBAEUDE";
		}
		else if(einsatzart == GameGlobals.EINSATZART.FEUER_FRACHTCONTAINER)
		{
			_typ_text =  "MISSION_TYPE_FEUER_GEBAEUDE";
		}

		// Each key is looked up separately and joined with no separator, so any spacing between
		// the parts must come from the localized strings themselves.
		message_display.mission_text = 	TextManager.Instance.GetText(_florian_x)
										+TextManager.Instance.GetText(_position_text)
										+TextManager.Instance.GetText(_typ_text)
										+TextManager.Instance.GetText("MISSION_MAP_POSITION");
	}
	
	/// <summary>
	/// Takes no arguments and reads the aircraft from GameGlobals.flugzeug_typ and the runway from
	/// GameGlobals.fahrwerk_mission_rollfeld, so both must be set before the call.
	/// </summary>
	public static void CreateNewMissionTextFahrwerk()
	{
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		
		// The same callsign mapping as in CreateNewMissionTextFire; the four copies of this chain
		// must be changed together when a vehicle is added.
		string _florian_x = "";
		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			_florian_x = "MISSION_FLORIAN_1";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			_florian_x = "MISSION_FLORIAN_2";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			_florian_x = "MISSION_FLORIAN_3";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			_florian_x = "MISSION_FLORIAN_4";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			_florian_x = "MISSION_FLORIAN_5";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			_florian_x = "MISSION_FLORIAN_6";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			_florian_x = "MISSION_FLORIAN_9";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			_florian_x = "MISSION_FLORIAN_10";
		}
		else 
		{
			_florian_x = "MISSION_FLORIAN_11";
		}
		
		
		// Any FLUGZEUG_TYP value not matched by the first six branches falls through to the
		// PRIVATJET key.
		string _flugzeug_typ = "";
		if(GameGlobals.flugzeug_typ == GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_757)
		{
			_flugzeug_typ = "MISSION_FAHRWERKUEBERHITZUNG_TYP_757";
		}
		else if(GameGlobals.flugzeug_typ == GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_ANTONOV)
		{
			_flugzeug_typ = "MISSION_FAHRWERKUEBERHITZUNG_TYP_ANTONOV";
		}
		else if(GameGlobals.flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_707)
		{
			_flugzeug_typ = "MISSION_FAHRWERKUEBERHITZUNG_TYP_707";
		}
		else if(GameGlobals.flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_747)
		{
			_flugzeug_typ = "MISSION_FAHRWERKUEBERHITZUNG_TYP_747";
		}
		else if(GameGlobals.flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_BAE)
		{
			_flugzeug_typ = "MISSION_FAHRWERKUEBERHITZUNG_TYP_BAE";
		}
		else if(GameGlobals.flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_A320)
		{
			_flugzeug_typ = "MISSION_FAHRWERKUEBERHITZUNG_TYP_A320";
		}
		else 
		{
			_flugzeug_typ = "MISSION_FAHRWERKUEBERHITZUNG_TYP_PRIVATJET";
		}
		
		// This placeholder is always overwritten, because the chain ends in an unconditional else;
		// any UNFALLORT other than 06, 24, 14L, 14R and 32L yields the 32R key.
		string _rollfeld_text = "!! einsatzort text nicht vorhanden !! ";
		if(GameGlobals.fahrwerk_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_06)
		{
			_rollfeld_text = "MISSION_POSITION_FAHRWERKUEBERHITZUNG_06";
		}
		else if(GameGlobals.fahrwerk_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_24)
		{
			_rollfeld_text = "MISSION_POSITION_FAHRWERKUEBERHITZUNG_24";
		}
		else if(GameGlobals.fahrwerk_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_14L)
		{
			_rollfeld_text = "MISSION_POSITION_FAHRWERKUEBERHITZUNG_14L";
		}
		else if(GameGlobals.fahrwerk_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_14R)
		{
			_rollfeld_text = "MISSION_POSITION_FAHRWERKUEBERHITZUNG_14R";
		}
		else if(GameGlobals.fahrwerk_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_32L)
		{
			_rollfeld_text = "MISSION_POSITION_FAHRWERKUEBERHITZUNG_32L";
		}
		else
		{
			_rollfeld_text = "MISSION_POSITION_FAHRWERKUEBERHITZUNG_32R";
		}
		

		// Order is callsign, aircraft type, runway, map hint.
		message_display.mission_text = 	TextManager.Instance.GetText(_florian_x)
										+TextManager.Instance.GetText(_flugzeug_typ)
										+TextManager.Instance.GetText(_rollfeld_text)
										+TextManager.Instance.GetText("MISSION_MAP_POSITION");
	}
	
	/// <summary>
	/// Reads GameGlobals.burning_flugzeug_typ and burning_mission_rollfeld rather than the fields
	/// the Fahrwerk method uses, so the two missions keep separate aircraft and runway state.
	/// </summary>
	public static void CreateNewMissionTextAnflugbrand(int fire_typ)
	{
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		
		// A fixed callsign key; player_vehicle_today is not read here.
		string _florian_x = "MISSION_FLORIAN_ALL";
		
		string _flugzeug_typ = "";
		if(GameGlobals.burning_flugzeug_typ == GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_757)
		{
			_flugzeug_typ = "MISSION_ANFLUGBRAND_TYP_757";
		}
		else if(GameGlobals.burning_flugzeug_typ == GameGlobals.FLUGZEUG_TYP.FRACHTMASCHINE_ANTONOV)
		{
			_flugzeug_typ = "MISSION_ANFLUGBRAND_TYP_ANTONOV";
		}
		else if(GameGlobals.burning_flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_707)
		{
			_flugzeug_typ = "MISSION_ANFLUGBRAND_TYP_707";
		}
		else if(GameGlobals.burning_flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_747)
		{
			_flugzeug_typ = "MISSION_ANFLUGBRAND_TYP_747";
		}
		else if(GameGlobals.burning_flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_BAE)
		{
			_flugzeug_typ = "MISSION_ANFLUGBRAND_TYP_BAE";
		}
		else if(GameGlobals.burning_flugzeug_typ == GameGlobals.FLUGZEUG_TYP.PASSAGIERMASCHINE_A320)
		{
			_flugzeug_typ = "MISSION_ANFLUGBRAND_TYP_A320";
		}
		else 
		{
			_flugzeug_typ = "MISSION_ANFLUGBRAND_TYP_PRIVATJET";
		}
		
		string _fire_typ = "";
		// 0 selects FAHRWERK and 1 selects LEFT; every other value, including negatives, selects
		// RIGHT. Example: fire_typ 5 gives MISSION_ANFLUGBRAND_RIGHT.
		if(fire_typ == 0)
		{
			_fire_typ = "MISSION_ANFLUGBRAND_FAHRWERK";
		}
		else if(fire_typ == 1)
		{
			_fire_typ = "MISSION_ANFLUGBRAND_LEFT";
		}
		else
		{
			_fire_typ = "MISSION_ANFLUGBRAND_RIGHT";
		}
		
		// The same runway mapping as the Fahrwerk method but with ANFLUGBRAND keys; unmatched
		// values again fall to 32R, so the placeholder is never used.
		string _rollfeld_text = "!! einsatzort text nicht vorhanden !! ";
		if(GameGlobals.burning_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_06)
		{
			_rollfeld_text = "MISSION_POSITION_ANFLUGBRAND_06";
		}
		else if(GameGlobals.burning_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_24)
		{
			_rollfeld_text = "MISSION_POSITION_ANFLUGBRAND_24";
		}
		else if(GameGlobals.burning_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_14L)
		{
			_rollfeld_text = "MISSION_POSITION_ANFLUGBRAND_14L";
		}
		else if(GameGlobals.burning_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_14R)
		{
			_rollfeld_text = "MISSION_POSITION_ANFLUGBRAND_14R";
		}
		else if(GameGlobals.burning_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_32L)
		{
			_rollfeld_text = "MISSION_POSITION_ANFLUGBRAND_32L";
		}
		else
		{
			_rollfeld_text = "MISSION_POSITION_ANFLUGBRAND_32R";
		}
		

		// Five parts: callsign, aircraft, fire position, runway, map hint.
		message_display.mission_text = 	TextManager.Instance.GetText(_florian_x)
										+TextManager.Instance.GetText(_flugzeug_typ)
										+TextManager.Instance.GetText(_fire_typ)
										+TextManager.Instance.GetText(_rollfeld_text)
										+TextManager.Instance.GetText("MISSION_MAP_POSITION");
	}
	
	
	
	/// <summary>
	/// Builds the Betankung text from the player's callsign and the caller's TankMissionPresets
	/// location.
	/// </summary>
	public static void CreateNewMissionTextBetankung(TankMissionPresets.EINSATZORT einsatzort)
	{
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		
		// The same callsign chain as the other player-specific methods.
		string _florian_x = "";
		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			_florian_x = "MISSION_FLORIAN_1";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			_florian_x = "MISSION_FLORIAN_2";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			_florian_x = "MISSION_FLORIAN_3";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			_florian_x = "MISSION_FLORIAN_4";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			_florian_x = "MISSION_FLORIAN_5";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			_florian_x = "MISSION_FLORIAN_6";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			_florian_x = "MISSION_FLORIAN_9";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			_florian_x = "MISSION_FLORIAN_10";
		}
		else 
		{
			_florian_x = "MISSION_FLORIAN_11";
		}
		
		// PASSAGIERTERMINAL gives the 707 key, FRACHTTERMINAL_ALT gives the 757 old-freight key,
		// and every other location gives the 757 new-freight key.
		string _text = "";
		if(einsatzort == TankMissionPresets.EINSATZORT.PASSAGIERTERMINAL)
		{
			_text = "MISSION_BETANKUNG_707";
		}
		else if(einsatzort == TankMissionPresets.EINSATZORT.FRACHTTERMINAL_ALT)
		{
			_text = "MISSION_BETANKUNG_757_FRACHT_ALT";
		}
		else
		{
			_text = "MISSION_BETANKUNG_757_FRACHT_NEU";
		}
		
		// Unlike the other methods, no MISSION_MAP_POSITION part is appended, so the text ends
		// with the location key's string.
		message_display.mission_text = 	TextManager.Instance.GetText(_florian_x)
										+TextManager.Instance.GetText(_text);
	}
	
	
	/// <summary>
	/// Builds the Notlandung text, opening with the all-units key, from
	/// GameGlobals.notlandung_mission_rollfeld.
	/// </summary>
	public static void CreateNewMissionTextNotlandung()
	{
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		
		string _florian_x = "MISSION_FLORIAN_ALL";
		
		string _rollfeld_text = "!! einsatzort text nicht vorhanden !! ";
		// Only 06, 24 and 14L have their own keys; 14R, 32L and any other value all produce
		// MISSION_NOTLANDUNG_32R, so the placeholder above is never used.
		if(GameGlobals.notlandung_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_06)
		{
			_rollfeld_text = "MISSION_NOTLANDUNG_06";
		}
		else if(GameGlobals.notlandung_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_24)
		{
			_rollfeld_text = "MISSION_NOTLANDUNG_24";
		}
		else if(GameGlobals.notlandung_mission_rollfeld == GameGlobals.UNFALLORT.ROLLFELD_14L)
		{
			_rollfeld_text = "MISSION_NOTLANDUNG_14L";
		}
		else
		{
			_rollfeld_text = "MISSION_NOTLANDUNG_32R";
		}
		

		message_display.mission_text = 	TextManager.Instance.GetText(_florian_x)
										+TextManager.Instance.GetText(_rollfeld_text)
										+TextManager.Instance.GetText("MISSION_MAP_POSITION");
	}

	/// <summary>
	/// Builds the Crash text, opening with the all-units key, from GameGlobals.unfallort rather
	/// than a mission-specific runway field.
	/// </summary>
	public static void CreateNewMissionTextCrash()
	{
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		
		string _florian_x = "MISSION_FLORIAN_ALL";
		
		string _rollfeld_text = "!! einsatzort text nicht vorhanden !! ";
		// Uses the same four-way mapping as the Notlandung method: 06, 24 and 14L by name, and
		// every other value as 32R.
		if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_06)
		{
			_rollfeld_text = "MISSION_CRASH_06";
		}
		else if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_24)
		{
			_rollfeld_text = "MISSION_CRASH_24";
		}
		else if(GameGlobals.unfallort == GameGlobals.UNFALLORT.ROLLFELD_14L)
		{
			_rollfeld_text = "MISSION_CRASH_14L";
		}
		else
		{
			_rollfeld_text = "MISSION_CRASH_32R";
		}
		

		message_display.mission_text = 	TextManager.Instance.GetText(_florian_x)
										+TextManager.Instance.GetText(_rollfeld_text)
										+TextManager.Instance.GetText("MISSION_MAP_POSITION");
	}
	
	/// <summary>
	/// Builds the Nadel text with the player's callsign and an aircraft chosen by the caller's
	/// integer.
	/// </summary>
	public static void CreateNewMissionTextNadel(int plane_type)
	{
		message_display = GameObject.Find("Main").GetComponent<MessageDisplay>();
		
		// The same callsign chain as the other player-specific methods.
		string _florian_x = "";
		if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			_florian_x = "MISSION_FLORIAN_1";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			_florian_x = "MISSION_FLORIAN_2";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			_florian_x = "MISSION_FLORIAN_3";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			_florian_x = "MISSION_FLORIAN_4";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			_florian_x = "MISSION_FLORIAN_5";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			_florian_x = "MISSION_FLORIAN_6";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			_florian_x = "MISSION_FLORIAN_9";
		}
		else if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			_florian_x = "MISSION_FLORIAN_10";
		}
		else 
		{
			_florian_x = "MISSION_FLORIAN_11";
		}
		
		string _flugzeug_typ = "";
		// 0 selects the 757 key; any other value, including negative ones, selects the Antonov
		// key.
		if(plane_type == 0)
		{
			_flugzeug_typ = "MISSION_NADEL_757";
		}
		else
		{
			_flugzeug_typ = "MISSION_NADEL_ANTONOV";
		}

		// Three parts: callsign, aircraft, map hint.
		message_display.mission_text = 	TextManager.Instance.GetText(_florian_x)
										+TextManager.Instance.GetText(_flugzeug_typ)
										+TextManager.Instance.GetText("MISSION_MAP_POSITION");
	}
}
