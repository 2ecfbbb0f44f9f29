/*
 * Drives the HUD gauges from GameGlobals: a speedometer and fuel needle for the vehicle being
 * driven, fill-level needles for the extinguisher and the water tank, and a danger energy bar.
 * Awake looks up every HUD object by its scene path. Start turns the needles to their empty
 * positions, hides all displays and resets the shared energy-bar globals. Update then reads the
 * globals each frame. Each gauge maps a 0..1 fraction to a needle angle, and each display has a
 * status flag so it is shown or hidden only when the player mode changes, not every frame.
 */
using UnityEngine;

public class TachoTankControl : MonoBehaviour {
	private GameObject tacho_nadel;	
	private GameObject tank_nadel;
	private GameObject tacho_display;
	private GameObject tank_display;

	private GameObject fuellstand_feuerloescher_display;	
	private GameObject fuellstand_feuerloescher_nadel;
	private GameObject fuellstand_wassertank_display;	
	private GameObject fuellstand_wassertank_nadel;

	private GameObject danger_energybar;

	public Material energybar_main;
	public Texture[] energybar_textures;

	/// <summary>
	/// These flags record whether each display is currently shown, so SetActiveRecursively runs
	/// only on transitions.
	/// </summary>
	bool status_tacho;
	private bool status_feuerloescher;
	private bool status_wassertank;
	
	
	void Awake () 
	{
		// The lookups happen in Awake because GameObject.Find returns only active objects and
		// Start deactivates these displays. A wrong path leaves the field null, and Start fails on
		// its first use.
		tacho_display = GameObject.Find("Camera_HUD/tacho_display/tacho");
		tank_display = GameObject.Find("Camera_HUD/tacho_display/tankanzeige");
		tacho_nadel = GameObject.Find("Camera_HUD/tacho_display/tacho/tachonadel");
		tank_nadel = GameObject.Find("Camera_HUD/tacho_display/tankanzeige/tanknadel");

		fuellstand_feuerloescher_display = GameObject.Find("Camera_HUD/fuellstand_loeschmittel");
		fuellstand_feuerloescher_nadel = GameObject.Find("Camera_HUD/fuellstand_loeschmittel/tanknadel");
		fuellstand_wassertank_display = GameObject.Find("Camera_HUD/fuellstand_wasser");
		fuellstand_wassertank_nadel = GameObject.Find("Camera_HUD/fuellstand_wasser/tanknadel");
		
		danger_energybar = GameObject.Find("Camera_HUD/energybar_danger");
	}

	void Start () 
	{
		//turn neutral position
		tacho_nadel.transform.localEulerAngles = new Vector3(0, 0, -144);
		// -76 degrees is the empty end of the fill gauges' -76..76 range, matching a fraction of 0
		// in Update. The speed needle's -144 likewise matches speed 0.
		tank_nadel.transform.localEulerAngles = new Vector3(0, 0, -76);
		
		fuellstand_feuerloescher_nadel.transform.localEulerAngles = new Vector3(0, 0, -76);
		fuellstand_wassertank_nadel.transform.localEulerAngles = new Vector3(0, 0, -76);
		
		status_tacho = false;
		status_feuerloescher = false;
		status_wassertank = false;
		
		// The danger energy bar starts hidden and empty with a maximum of 100. Update divides by
		// that maximum when it picks a texture.
		GameGlobals.danger_energybar_enabled=false;
		GameGlobals.danger_energybar_energy=0.0f;
		GameGlobals.danger_energybar_energy_max = 100.0f;
		
		// The displays stay hidden until Update sees a matching player mode; the status flags
		// above are set to false to match.
		tacho_display.SetActiveRecursively(false);
		tank_display.SetActiveRecursively(false);
		fuellstand_feuerloescher_display.SetActiveRecursively(false);
		fuellstand_wassertank_display.SetActiveRecursively(false);
		danger_energybar.active=false;
		
	}
	
	void Update() 
	{	
		// Both default to 0, so a vehicle that matches no branch below shows an empty fuel needle
		// and a zero speed needle.
		float parameter = 0;
		float speed = 0;
		
		//Aktives Fahrzeug zeigen
		if(GameGlobals.player_mode==GameGlobals.Player_Mode.FAHRZEUG_INSIDE | GameGlobals.player_mode==GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE)
		{
			// The speedometer and fuel needle follow active_vehicle, while the water gauge further
			// down follows player_vehicle_today.
			if(GameGlobals.active_vehicle==GameGlobals.Active_Vehicle.EINSATZLEITUNG_F01)
			{
				parameter = GameGlobals.florian1_tankstand/GameGlobals.florian1_tankstand_max; 
				speed = GameGlobals.florian1_speed;
			}
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.EINSATZLEITUNG_F02)
			{
				parameter = GameGlobals.florian2_tankstand/GameGlobals.florian2_tankstand_max; 
				speed = GameGlobals.florian2_speed;
			}
			
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F03)
			{
				parameter = GameGlobals.florian3_tankstand/GameGlobals.florian3_tankstand_max; 
				speed = GameGlobals.florian3_speed;
			}
			
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F04)
			{
				parameter = GameGlobals.florian4_tankstand/GameGlobals.florian4_tankstand_max; 
				speed = GameGlobals.florian4_speed;
			}
			
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F05)
			{
				parameter = GameGlobals.florian5_tankstand/GameGlobals.florian5_tankstand_max; 
				speed = GameGlobals.florian5_speed;
			}
		
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.TLF_F06)
			{
				parameter = GameGlobals.florian6_tankstand/GameGlobals.florian6_tankstand_max; 
				speed = GameGlobals.florian6_speed;
			}
			
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F09)
			{
				parameter = GameGlobals.florian9_tankstand/GameGlobals.florian9_tankstand_max; 
				speed = GameGlobals.florian9_speed;
			}
			
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F10)
			{
				parameter = GameGlobals.florian10_tankstand/GameGlobals.florian10_tankstand_max; 
				speed = GameGlobals.florian10_speed;
			}
			
			else	if(GameGlobals.active_vehicle == GameGlobals.Active_Vehicle.PANTHER_F11)
			{
				parameter = GameGlobals.florian11_tankstand/GameGlobals.florian11_tankstand_max; 
				speed = GameGlobals.florian11_speed;
			}
		
			// Maps the fuel fraction to -76..76 degrees: 0 gives -76, 0.5 gives 0 and a full tank
			// gives 76.
			parameter = parameter*76*2-76; // normalisieren und in Winkel wandeln
			// Speed is used as a fraction directly and mapped from 0..1 to -144..144 degrees; 0.25
			// gives -72.
			speed = speed*144*2-144;
			
			// Both displays are shown only on the first frame in a vehicle mode. The else branch
			// below hides them once the player leaves that mode and resets the flag, so the next
			// entry shows them again.
			if(status_tacho==false)
			{
				tacho_display.SetActiveRecursively(true);
				tank_display.SetActiveRecursively(true);
				status_tacho=true;
			}
			
			tacho_nadel.transform.localEulerAngles = new Vector3(0, 0, speed); 
			tank_nadel.transform.localEulerAngles = new Vector3(0, 0, parameter);
		}
		
		else if(status_tacho==true)
		{
			tacho_display.SetActiveRecursively(false);
			tank_display.SetActiveRecursively(false);
			status_tacho=false;
		}
		
		
		//Feuerlöscher Wasserbehälter
		if(GameGlobals.player_mode==GameGlobals.Player_Mode.LAUFEN && GameGlobals.player_using==GameGlobals.PLAYER_USING.FIRE_DRENCHER)
		{
			if(status_feuerloescher==false)
			{
				fuellstand_feuerloescher_display.SetActiveRecursively(true);
				status_feuerloescher=true;
			}
			
			// Uses the same 0..1 to -76..76 degree mapping as the fuel needle, here for the
			// extinguisher's fill level.
			parameter = (GameGlobals.fuellstand_feuerloescher/GameGlobals.fuellstand_feuerloescher_max)*76*2-76; // normieren + in Winkeln denken
			fuellstand_feuerloescher_nadel.transform.localEulerAngles = new Vector3(0, 0, parameter);
		}
		
		else if(status_feuerloescher==true)
		{
			fuellstand_feuerloescher_display.SetActiveRecursively(false);
			status_feuerloescher=false;
		}
		
		// Becomes true for any vehicle of the day other than the two EINSATZLEITUNG ones, NONE
		// included. It enables the water gauge while the player is inside or beside the vehicle.
		bool tlfTrue = false;
		
		
		if(GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01 && GameGlobals.player_vehicle_today != GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
		{
			tlfTrue = true;
		}
		
		
		//Löschwasserbehälter
		if((GameGlobals.player_mode==GameGlobals.Player_Mode.LAUFEN && GameGlobals.player_using==GameGlobals.PLAYER_USING.FIRE_HOSE) ||
				(GameGlobals.player_mode==GameGlobals.Player_Mode.FAHRZEUG_INSIDE && tlfTrue) ||
				(GameGlobals.player_mode==GameGlobals.Player_Mode.FAHRZEUG_OUTSIDE && tlfTrue))
		{
			// The vehicle lookup is chained as else-if after this activation, so it runs only on
			// frames after the one that turned the display on.
			if(status_wassertank==false)
			{
				fuellstand_wassertank_display.SetActiveRecursively(true);
				status_wassertank=true;
			}
			
			else	if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
			{
				// The level is read for the vehicle of the day, not for active_vehicle; the two
				// EINSATZLEITUNG vehicles have no branch here.
				parameter = (GameGlobals.florian3_wasserfuellstand/GameGlobals.florian3_wasserfuellstand_max); 
			}
			
			else	if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
			{
				parameter = (GameGlobals.florian4_wasserfuellstand/GameGlobals.florian4_wasserfuellstand_max); 
			}
			
			else	if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
			{
				parameter = (GameGlobals.florian5_wasserfuellstand/GameGlobals.florian5_wasserfuellstand_max); 
			}
		
			else	if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
			{
				parameter = (GameGlobals.florian6_wasserfuellstand/GameGlobals.florian6_wasserfuellstand_max); 
			}
			
			else	if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
			{
				parameter = (GameGlobals.florian9_wasserfuellstand/GameGlobals.florian9_wasserfuellstand_max); 
			}
			
			else	if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
			{
				parameter = (GameGlobals.florian10_wasserfuellstand/GameGlobals.florian10_wasserfuellstand_max); 
			}
			
			else	if(GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F11)
			{
				parameter = (GameGlobals.florian11_wasserfuellstand/GameGlobals.florian11_wasserfuellstand_max); 
			}
		
			parameter = parameter*76*2-76; // normieren + in Winkeln denken
			fuellstand_wassertank_nadel.transform.localEulerAngles = new Vector3(0, 0, parameter);
		}
		
		else if(status_wassertank==true)
		{
			fuellstand_wassertank_display.SetActiveRecursively(false);
			status_wassertank=false;
		}
		
		
		
		//+++++++++++++  ENERGIEBALKEN  +++++++++++++
		
		if(GameGlobals.danger_energybar_enabled)
		{
			// Visibility is set every frame straight from the global flag, without a status flag
			// like the gauges above.
			danger_energybar.active=true;
			// The index is the energy fraction scaled by 56 and truncated: energy 50 of max 100
			// gives texture 28, and energy 0 gives texture 0.
			int energybar_texture_num = (int)((GameGlobals.danger_energybar_energy/GameGlobals.danger_energybar_energy_max)*56);
			energybar_main.mainTexture = energybar_textures[energybar_texture_num];
		}
		else { danger_energybar.active = false; }
	}
}
