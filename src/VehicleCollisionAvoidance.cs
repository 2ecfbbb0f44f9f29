/*
 * Slows vehicles and aircraft down when they come close to each other by lowering the speedFactor
 * on their VehiclePlayer or FlugzeugPlayer components. Awake gathers AI cars and planes from two
 * scene roots and reserves a last list slot, which Update fills each frame with the player's
 * current vehicle or null. Each frame every factor first recovers towards 1, then every pair of
 * active objects is checked once and the object that should yield gets a factor scaled by
 * distance. The pair pass only ever lowers factors, so the tightest demand from any pair wins.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================
public class VehicleCollisionAvoidance : MonoBehaviour
{
	//==============================================
	enum AIType
	{
		Fahrzeug,
		Flugzeug
	}

	//==============================================
	class AIObject
	{
		public AIType	aiType;
		public GameObject	gameObject;
		/// <summary>
		/// True only for the nine entries built in FindSpielerFahrzeuge; it selects the pair rules
		/// below and lets a factor drop to 0.
		/// </summary>
		public bool		isPlayer;
	}

	public GameObject	EINSATZLEITUNG_F01;
	public GameObject	EINSATZLEITUNG_F02;
	
	public GameObject	TLF_F03;
	public GameObject	TLF_F04;
	public GameObject	TLF_F05;
	public GameObject	TLF_F06;
	
	public GameObject	PANTHER_F09;
	public GameObject	PANTHER_F10;
	public GameObject	PANTHER_F11;

	List<AIObject>		aiObjects;
	/// <summary>
	/// Nine player vehicles indexed by the cast value of player_vehicle_today; only one of them
	/// sits in aiObjects at a time.
	/// </summary>
	AIObject[]			aiObjectsPlayer;

	public bool			debugDraw = true;

	/// <summary>
	/// Cars start braking under this distance and get the lowest factor under the stop distance;
	/// the flugzeug values apply to any pair involving a plane, including plane and car.
	/// </summary>
	public float		fahrzeugBrakeDist = 50.0f;
	public float		fahrzeugStopDist = 15.0f;

	public float		flugzeugBrakeDist = 80.0f;
	public float		flugzeugStopDist = 30.0f;

	//==============================================
	void	FindSpielerFahrzeuge()
	{
		aiObjectsPlayer = new AIObject[ 9];
		for( int i=0; i<9; i++) {
			aiObjectsPlayer[ i] = new AIObject();
		}
		for( int i=0; i<9; i++) {
			aiObjectsPlayer[ i].aiType = AIType.Fahrzeug;
			aiObjectsPlayer[ i].isPlayer = true;
		}
		aiObjectsPlayer[ 0].gameObject = EINSATZLEITUNG_F01;
		aiObjectsPlayer[ 1].gameObject = EINSATZLEITUNG_F02;
		aiObjectsPlayer[ 2].gameObject = TLF_F03;
		aiObjectsPlayer[ 3].gameObject = TLF_F04;
		aiObjectsPlayer[ 4].gameObject = TLF_F05;
		aiObjectsPlayer[ 5].gameObject = TLF_F06;
		aiObjectsPlayer[ 6].gameObject = PANTHER_F09;
		aiObjectsPlayer[ 7].gameObject = PANTHER_F10;
		aiObjectsPlayer[ 8].gameObject = PANTHER_F11;
		// Must run after the other two finders: this null becomes the last slot, which Update
		// overwrites each frame with the active player vehicle.
		aiObjects.Add( null);
	}
	
	//==============================================
	void	FindAIFahrzeuge()
	{
		GameObject root = GameObject.Find( "AI_Fahrzeuge");
		
		if( root != null)
		{
			// Each direct child of the root is taken as one car; deeper children are not listed
			// separately.
			foreach( Transform iti in root.transform)
			{
				AIObject ai_object = new AIObject();
				ai_object.aiType = AIType.Fahrzeug;
				ai_object.gameObject = iti.gameObject;
				aiObjects.Add( ai_object);
			}
		}
	}
	
	//==============================================
	void	FindAIFlugzeuge()
	{
		GameObject root = GameObject.Find( "AI_Flugzeuge");
		
		if( root == null)
		{
			return;
		}
		
		// A missing approach or departure group yields null and is skipped by the checks below.
		GameObject anflug_01 = FindGroup( root, "AI_Flugzeuge_Anflug_01");
		GameObject anflug_02 = FindGroup( root, "AI_Flugzeuge_Anflug_02");
		GameObject abflug_01 = FindGroup( root, "AI_Flugzeuge_Abflug_01");
		GameObject abflug_02 = FindGroup( root, "AI_Flugzeuge_Abflug_02");
		
		// GetComponentsInChildren skips inactive objects by default, so each group is switched on
		// just long enough to collect its planes and then switched off again.
		if( anflug_01 != null)
		{
			anflug_01.SetActiveRecursively( true);
			
			FlugzeugScript[] flugzeuge = root.GetComponentsInChildren<FlugzeugScript>();
			
			for(int i = 0; i < flugzeuge.Length; i++)
			{
				AIObject ai_object = new AIObject();
				ai_object.aiType = AIType.Flugzeug;
				ai_object.gameObject = flugzeuge[ i].gameObject;
				aiObjects.Add( ai_object);
			}
			
			anflug_01.SetActiveRecursively( false);
		}
		
		if( anflug_02 != null)
		{
			anflug_02.SetActiveRecursively( true);
			
			FlugzeugScript[] flugzeuge = root.GetComponentsInChildren<FlugzeugScript>();
			
			for(int i = 0; i < flugzeuge.Length; i++)
			{
				AIObject ai_object = new AIObject();
				ai_object.aiType = AIType.Flugzeug;
				ai_object.gameObject = flugzeuge[ i].gameObject;
				aiObjects.Add( ai_object);
			}
			
			anflug_02.SetActiveRecursively( false);
		}
		
		if( abflug_01 != null)
		{
			abflug_01.SetActiveRecursively( true);
			
			FlugzeugScript[] flugzeuge = root.GetComponentsInChildren<FlugzeugScript>();
			
			for(int i = 0; i < flugzeuge.Length; i++)
			{
				AIObject ai_object = new AIObject();
				ai_object.aiType = AIType.Flugzeug;
				ai_object.gameObject = flugzeuge[ i].gameObject;
				aiObjects.Add( ai_object);
			}
			
			abflug_01.SetActiveRecursively( false);
		}
		
		if( abflug_02 != null)
		{
			abflug_02.SetActiveRecursively( true);
			
			FlugzeugScript[] flugzeuge = root.GetComponentsInChildren<FlugzeugScript>();
			
			for(int i = 0; i < flugzeuge.Length; i++)
			{
				AIObject ai_object = new AIObject();
				ai_object.aiType = AIType.Flugzeug;
				ai_object.gameObject = flugzeuge[ i].gameObject;
				aiObjects.Add( ai_object);
			}
			
			abflug_02.SetActiveRecursively( false);
		}
	}
	
	//==============================================
	private GameObject	FindGroup( GameObject root, string name)
	{
		Transform t = root.transform.FindChild( name);
		return t != null ? t.gameObject : null;
	}

	//==============================================
	void	Awake()
	{
		this.aiObjects = new List<AIObject>();

		FindAIFahrzeuge();
		FindAIFlugzeuge();
		FindSpielerFahrzeuge();

		Debug.Log( this.aiObjects.Count+" AI-Objekte gefunden.");
	}

	//==============================================
	void	Start()
	{
	}

	//==============================================
	void	Update()
	{
		// The last slot is the one reserved by FindSpielerFahrzeuge; with NONE it holds null and
		// the pair loop skips it.
		if( GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.NONE) {
			this.aiObjects[ this.aiObjects.Count-1] = null;
		}
		else {
			this.aiObjects[ this.aiObjects.Count-1] = this.aiObjectsPlayer[ (int)GameGlobals.player_vehicle_today];
		}

		// SpeedFactoren zurücksetzen
		for( int i=0; i<this.aiObjects.Count; i++) 
		{
			if( this.aiObjects[ i] == null || this.aiObjects[ i].gameObject == null)
			{
				continue;
			}

			VehiclePlayer vp = this.aiObjects[ i].gameObject.GetComponent<VehiclePlayer>();

			if( vp != null)
			{
				if( vp.speedFactor < 1.0f)
				{
					// Recovery at 0.3 per second: a factor at 0.05 is back at 1 after about 3.2
					// seconds, unless a pair keeps pushing it down.
					vp.speedFactor += Time.deltaTime * 0.3f;

					if( vp.speedFactor > 1.0f)
					{
						vp.speedFactor = 1.0f;
					}
				}
			}
			else
			{
				//Unterscheiden nach Player/AI Flugzeug
				FlugzeugPlayer fp = this.aiObjects[ i].gameObject.GetComponent<FlugzeugPlayer>();

				if( fp != null)
				{
					if( fp.speedFactor < 1.0f)
					{
						fp.speedFactor += Time.deltaTime * 0.3f;

						if( fp.speedFactor > 1.0f)
						{
							fp.speedFactor = 1.0f;
						}
					}
				}
			}
		}

		for( int i=0; i<this.aiObjects.Count; i++) 
		{
			AIObject a = this.aiObjects[ i];

			if( a == null)
			{
				continue;
			}

			if( a.gameObject == null)
			{
				continue;
			}

			if( !a.gameObject.active)
			{
				continue;
			}

			// Starting at i+1 checks each unordered pair once, so every rule below has to handle
			// both orders of a and b.
			for( int j=i+1; j<this.aiObjects.Count; j++) 
			{
				AIObject b = this.aiObjects[ j];

				if( b == null)
				{
					continue;
				}

				if( b.gameObject == null)
				{
					continue;
				}

				if( !b.gameObject.active)
				{
					continue;
				}

				// Floor for the new factor, so AI-only encounters never stop completely; pairs
				// with the player lower it to 0, and crossing AI cars raise it to 0.5.
				float minSpeedFactor = 0.05f;

				//Abstände berechnen
				if( a.aiType == AIType.Flugzeug && b.aiType == AIType.Flugzeug)
				{
					float dist = (a.gameObject.transform.position - b.gameObject.transform.position).magnitude;

                    if( dist < this.flugzeugBrakeDist)
					{
						//Player für Bremsung ermitteln
						bool isAutoPlayA = false;
						bool isAutoPlayB = false;
						FlugzeugPlayer fp = null;

						FlugzeugPlayer fpA = a.gameObject.GetComponent<FlugzeugPlayer>();
						FlugzeugPlayer fpB = b.gameObject.GetComponent<FlugzeugPlayer>();

						if( fpA != null && fpA.enabled && fpA.autoplay)
						{
							isAutoPlayA = true;
						}

						if( fpB != null && fpB.enabled && fpB.autoplay)
						{
							isAutoPlayB = true;
						}

						// Only planes under autoplay are braked; if neither plane is, the pair is
						// ignored.
						if( isAutoPlayA && !isAutoPlayB)
						{
							fp = fpA;
						}
						else if( !isAutoPlayA && isAutoPlayB)
						{
							fp = fpB;
						}
						else if( isAutoPlayA && isAutoPlayB)
						{
							//Ermittele, wer vorne ist...
							bool aFrontOfb = this.IsInFront( a.gameObject.transform, b.gameObject.transform);
							bool bFrontOfa = this.IsInFront( b.gameObject.transform, a.gameObject.transform);

							// Both true means each plane sees the other ahead; the one that is
							// already slower is slowed further.
							if( aFrontOfb && bFrontOfa)
							{
								//im 90° Winkel zueinander - kp...
								if( fpA.speedFactor < fpB.speedFactor)
								{
									fp = fpA;
								}
								else
								{
									fp = fpB;
								}
							}
							else if( aFrontOfb && !bFrontOfa)
							{
								fp = fpA;
							}
							else if( !aFrontOfb && bFrontOfa)
							{
								fp = fpB;
							}
						}

						if( fp != null)
						{
							//Player abbremsen

							float newSpeedFactor = 0.0f;

							if( dist < this.flugzeugStopDist)
							{
								newSpeedFactor = 0.0f;
							}
							else
							{
								// Linear ramp between the stop and brake distances: with 80 and
								// 30, a gap of 60 gives 0.75 and a gap of 25 gives 0, which the
								// clamp raises to the floor of 0.05.
								newSpeedFactor = dist / this.flugzeugBrakeDist;
							}

							newSpeedFactor = Mathf.Clamp( newSpeedFactor, minSpeedFactor, 1.0f);

							// Only lowers the factor, so a tighter limit set by another pair
							// earlier this frame is kept.
							if( fp.speedFactor > newSpeedFactor)
							{
								fp.speedFactor = newSpeedFactor;
							}
						}
					}
				}
				else if( (a.aiType == AIType.Flugzeug && b.aiType == AIType.Fahrzeug) ||
				         (b.aiType == AIType.Flugzeug && a.aiType == AIType.Fahrzeug)){

					AIObject planeAI = null;
					AIObject carAI = null;

					if( a.aiType == AIType.Flugzeug)
					{
						planeAI = a;
						carAI = b;
					}
					else
					{
						planeAI = b;
						carAI = a;
					}

					float dist = (planeAI.gameObject.transform.position - carAI.gameObject.transform.position).magnitude;

					if( dist < this.flugzeugBrakeDist)
					{
						//Flugzeug ist Player?
						bool isAutoPlay = false;

						FlugzeugPlayer fp = planeAI.gameObject.GetComponent<FlugzeugPlayer>();

						if( fp != null && fp.enabled && fp.autoplay)
						{
							isAutoPlay = true;
						}

						// A plane under autoplay yields to a car ahead of it; otherwise an AI car
						// yields to a plane ahead of it, and a player car is never braked here.
						if( isAutoPlay)
						{
							//Autopilot runter falls man auf das Auto zufliegt.
							
							if( carAI.isPlayer)
							{
								// Lets the plane stop fully in front of the player's vehicle.
								minSpeedFactor = 0.0f;
							}
							
							if( this.IsInFront( planeAI.gameObject.transform, carAI.gameObject.transform))
							{
								float newSpeedFactor = 0.0f;

								if( dist < this.flugzeugStopDist)
								{
									newSpeedFactor = 0.0f;
								}
								else
								{
									newSpeedFactor = dist / this.flugzeugBrakeDist;
								}

								newSpeedFactor = Mathf.Clamp( newSpeedFactor, minSpeedFactor, 1.0f);

								if( fp.speedFactor > newSpeedFactor)
								{
									fp.speedFactor = newSpeedFactor;
								}

								if( this.debugDraw)
								{
									Debug.DrawLine( a.gameObject.transform.position, b.gameObject.transform.position, Color.green);
								}
							}
						}
						//KI-Fahrzeuge abbremsen, falls das Flugzeug vor ihnen ist...
						else if( !carAI.isPlayer)
						{
							if( this.IsInFront( carAI.gameObject.transform, planeAI.gameObject.transform))
							{
								float newSpeedFactor = 0.0f;

								if( dist < this.flugzeugStopDist)
								{
									newSpeedFactor = 0.0f;
								}
								else
								{
									newSpeedFactor = dist / this.flugzeugBrakeDist;
								}

								newSpeedFactor = Mathf.Clamp( newSpeedFactor, minSpeedFactor, 1.0f);

								// Cars braked for a plane use the flugzeug distances, not the
								// fahrzeug ones.
								VehiclePlayer vp = carAI.gameObject.GetComponent<VehiclePlayer>();
								
								if( vp.speedFactor > newSpeedFactor)
								{
									vp.speedFactor = newSpeedFactor;
								}
							}

							// The yellow line is drawn for every such pair in range, whether or
							// not the car was braked.
							if( this.debugDraw)
							{
								Debug.DrawLine( a.gameObject.transform.position, b.gameObject.transform.position, Color.yellow);
							}
						}
					}
				}
				else if( a.aiType == AIType.Fahrzeug && b.aiType == AIType.Fahrzeug)
				{
					float dist = (a.gameObject.transform.position - b.gameObject.transform.position).magnitude;

					if( dist < this.fahrzeugBrakeDist)
					{
						//Fahrzeug, das gebremst wird, ist dasselbe, vor dem die KI checkt
						VehiclePlayer v = null;

						if( !a.isPlayer && !b.isPlayer)
						{
							// Feuerwehrfahrzeuge haben Vorrang vor anderen Fahrzeugen
							VehiclePlayer vplayerA = a.gameObject.GetComponent<VehiclePlayer>();
							VehiclePlayer vplayerB = b.gameObject.GetComponent<VehiclePlayer>();
	
							// A car flagged nicht_feuerwehrfahrzeug yields to an unflagged one
							// regardless of position; when both flags are equal, the car behind
							// yields.
							if( vplayerA.nicht_feuerwehrfahrzeug && !vplayerB.nicht_feuerwehrfahrzeug)
							{
								v = vplayerA;	// Auto A ist kein Feuerwehrfahrzeug: Auto A bremsen!
							}
							else if( !vplayerA.nicht_feuerwehrfahrzeug && vplayerB.nicht_feuerwehrfahrzeug)
							{
								v = vplayerB;	// Auto B ist kein Feuerwehrfahrzeug: Auto B bremsen!
							}
							else
							{
								bool aFrontOfB = this.IsInFront( a.gameObject.transform, b.gameObject.transform);
								bool bFrontOfA = this.IsInFront( b.gameObject.transform, a.gameObject.transform);
								
								if( aFrontOfB && bFrontOfA)
								{
									//im 90° Winkel zueinander - kp...
									if( vplayerA.speedFactor < vplayerB.speedFactor)
									{
										v = vplayerA;
									}
									else
									{
										v = vplayerB;
									}

									// Crossing cars are slowed to no less than half speed instead
									// of being stopped.
									minSpeedFactor = 0.5f;
								}
								else if( aFrontOfB && !bFrontOfA)
								{
									v = vplayerA;
								}
								else if( !aFrontOfB && bFrontOfA)
								{
									v = vplayerB;
								}
							}

							Debug.DrawLine( a.gameObject.transform.position, b.gameObject.transform.position, Color.cyan);
						}
						else
						{
							// Only one player vehicle is ever in the list, so here exactly one of
							// a and b is the player; the AI car is braked if the player is ahead
							// of it.
							if( b.isPlayer)
							{
								if( IsInFront( a.gameObject.transform, b.gameObject.transform))
								{
									v = a.gameObject.GetComponent<VehiclePlayer>();
								}
							}
							else if( a.isPlayer && IsInFront( b.gameObject.transform, a.gameObject.transform))
							{
								v = b.gameObject.GetComponent<VehiclePlayer>();
							}

							minSpeedFactor = 0.0f;

							if( debugDraw)
							{
								Debug.DrawLine( a.gameObject.transform.position, b.gameObject.transform.position, Color.red);
							}
						}

						if( v != null)
						{
							float newSpeedFactor = 0.0f;

							if( dist < this.fahrzeugStopDist)
							{
								newSpeedFactor = 0.0f;
							}
							else
							{
								// With 50 and 15: a gap of 30 gives 0.6, and a gap of 10 gives 0,
								// which the floor then sets to 0.05 or, when the player is
								// involved, keeps at 0.
								newSpeedFactor = dist / this.fahrzeugBrakeDist;
							}

							newSpeedFactor = Mathf.Clamp( newSpeedFactor, minSpeedFactor, 1.0f);

							if( v.speedFactor > newSpeedFactor)
							{
								v.speedFactor = newSpeedFactor;
							}
						}
					}
				}
			}
		}
	}

	//==============================================
	bool	IsInFront( Transform a, Transform b)
	{
		// Measures from a point 2 units ahead of a; b counts as in front when the direction to it
		// is within 45 degrees of a's forward. E.g. b 3 units right and 5 ahead gives a direction
		// of (3, 3), exactly 45 degrees, so not in front.
		Vector3 forward = a.forward;
		Vector3 d = b.position - (a.position + 2 * a.forward);
		return Mathf.Abs( Vector3.Angle( forward, d)) < 45;
	}
}
