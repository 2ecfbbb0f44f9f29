/*
 * Writes the player's vehicle of the day into this object's GUIText each frame. Start disables the
 * component when no GUIText is attached.
 */
using UnityEngine;

public class TextOutputSpielerfahrzeug : MonoBehaviour {
	
	void Start () {
		// Without a GUIText, Update would fail on its first access, so the component turns itself
		// off instead.
		if(!guiText)
		{
			enabled = false;
			return;
		}
	}
	
	 
	
	void Update () 
	{
		// The checks are independent ifs on one value, so at most one matches. A value with no
		// branch leaves the previous text in place.
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
		{
			guiText.text= "Aktives Fahrzeug: Einsatzleitfahrzeug Florian 1";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			guiText.text= "Aktives Fahrzeug: Einsatzleitfahrzeug Florian 2";
		}
	
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
		{
			guiText.text= "Aktives Fahrzeug: TLF Florian 3";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
		{
			guiText.text= "Aktives Fahrzeug: TLF Florian 4";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
		{
			guiText.text= "Aktives Fahrzeug: TLF Florian 5";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
		{
			guiText.text= "Aktives Fahrzeug: TLF Florian 6";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
		{
			guiText.text= "Aktives Fahrzeug: Panther Florian 9";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
		{
			guiText.text= "Aktives Fahrzeug: Panther Florian 10";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11)
		{
			guiText.text= "Aktives Fahrzeug: Panther Florian 11";
		}
		if(GameGlobals.player_vehicle_today==GameGlobals.PLAYER_VEHICLE_TODAY.NONE)
		{
			guiText.text= "Aktives Fahrzeug: keins";
		}
		
	}
}
