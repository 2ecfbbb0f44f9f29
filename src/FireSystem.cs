/*
 * Simulates a spreading fire built from billboard planes, along with the smoke, sparks, water
 * jets, ground puddles and steam around it. Each kind of object lives in a fixed-size pool of
 * parallel arrays indexed by slot. FireSystemCreateFire lays out fire planes from a preset's
 * starting_point and fire children, picks a fuel type and precomputes a pairwise heating table
 * from the planes' distances. Update then runs once per frame: it emits water from whichever
 * nozzles GameGlobals flags as active, lets burning planes heat their neighbours and nearby water
 * cool them, spawns sparks and smoke, and moves, fades and frees each active particle. When no
 * plane burns during a running fire mission it ends the alarm and calls FireSystemDeleteFire;
 * otherwise it averages the burning positions to place the fire sound and to fill a danger bar
 * while the player or the player's vehicle is in range. Awake must find its named child templates
 * and scene objects before any of this runs.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;
public class FireSystem : MonoBehaviour
{
    /// <summary>
    /// Inspector switch: while it is set, the next Update spawns test_fire_preset under
    /// test_fire_transform and clears it again. Awake resets it to false, so a value saved in the
    /// scene does not spawn a fire at load.
    /// </summary>
    public bool spawn_test_fire = false;
    public GameObject test_fire_preset; // Reference to a fire gameobject with children fire and starting_point
    public Transform test_fire_transform; //fire_system transform 
    
    
    
    /// <summary>
    /// Pool capacities. MAX_FIRE_PLANES also sizes the flattened heating table at 256 x 256 =
    /// 65,536 cells, and a preset may hold at most this many starting_point and fire children
    /// combined, since their indices go straight into the fire arrays.
    /// </summary>
    private int MAX_FIRE_PLANES = 256;
    private int MAX_SMOKE_PLANES = 512;
    private int MAX_WATERSMOKE_PLANES = 512;
    private int MAX_WATERGROUND_PLANES = 512;
    private int MAX_WATER_PLANES = 1024;
    private int MAX_FUNKEN = 256;
    /// <summary>
    /// Templates found by name under this transform in Awake. Each fire plane, smoke puff, spark,
    /// steam puff, droplet and puddle is an Instantiate copy of one of these.
    /// </summary>
    private GameObject fireplane_01;
    private GameObject fireplane_02;
    private GameObject fireplane_03;
    private GameObject fireplane_04;
    private GameObject smokeplane;
    private GameObject watersmokeplane;
    private GameObject waterplane;
    private GameObject watergroundplane;
    private GameObject funkenplane;
	/// <summary>
	/// Smoke, sparks, steam and water planes call LookAt on this camera every frame, and fire
	/// planes copy its yaw.
	/// </summary>
	private GameObject scene_camera;
	/// <summary>
	/// Holds the parent passed to the last FireSystemCreateFire. Fire planes are parented to it, so
	/// fire_xpos/ypos/zpos are positions local to it, not world positions.
	/// </summary>
	private Transform fire_source;
    /// <summary>
    /// Number of used fire slots, filled from 0 upward by FireSystemCreateFire. Every per-fire loop
    /// in Update stops here rather than at MAX_FIRE_PLANES, so slots beyond it are never read.
    /// </summary>
    private int fireplanes_active = 0;
    private int smokeplanes_active = 0;
    public GameObject[] fire_preset_list;
    public GameObject[] fire_preset_list_dynamics;
    /// <summary>
    /// Nozzle transforms of the player's vehicles. create_water launches droplets from each
    /// nozzle's world position along the nozzle's local right axis, so the axis orientation of
    /// these transforms sets the jet direction.
    /// </summary>
    public GameObject panther_florian_9;
    public Transform panther_floran_9_dachwerfer_gross;
    public Transform panther_floran_9_dachwerfer_klein;
    public Transform panther_floran_9_monitorwerfer;
    public Transform panther_floran_9_bodenduese1;
    public Transform panther_floran_9_bodenduese2;
    public GameObject panther_florian_10;
    public Transform panther_floran_10_dachwerfer_gross;
    public Transform panther_floran_10_dachwerfer_klein;
    public Transform panther_floran_10_monitorwerfer;
    public Transform panther_floran_10_bodenduese1;
    public Transform panther_floran_10_bodenduese2;
    public GameObject panther_florian_11;
    public Transform panther_floran_11_dachwerfer_gross;
    public Transform panther_floran_11_dachwerfer_klein;
    public Transform panther_floran_11_monitorwerfer;
    public Transform panther_floran_11_bodenduese1;
    public Transform panther_floran_11_bodenduese2;
    /// <summary>
    /// Hand extinguisher and hose nozzles. Their droplets come from
    /// create_new_feuerloescher_water_plane, which has a narrower spread and a shorter life than
    /// the vehicle jets.
    /// </summary>
    public GameObject feuerloescher_parent;
    public Transform feuerloescher;
    public GameObject wasserschlauch_parent;
    public Transform wasserschlauch;

    /// <summary>
    /// Roof nozzle of each AI vehicle. Each emits on the large roof monitor's accumulator when its
    /// own enable flag and GameGlobals.ai_wasserwerfer_wanted are both set.
    /// </summary>
    public GameObject ai_panther_florian_9;
    public Transform ai_panther_florian_9_dachwerfer;
    public GameObject ai_panther_florian_10;
    public Transform ai_panther_florian_10_dachwerfer;
    public GameObject ai_panther_florian_11;
    public Transform ai_panther_florian_11_dachwerfer;
    /// <summary>
    /// Fuel of the current fire. Its integer value indexes START_TEMPERATURE, and each Update
    /// branch and each spawn helper selects its constants by it.
    /// </summary>
    private enum Brennstoff
    {
        KEROSIN = 0,
        RESTMUELL = 1,
        ASCHENBECHER = 2
    };
    /// <summary>
    /// Set by FireSystemCreateFire and kept after the fire is deleted. Before the first fire it
    /// holds the default KEROSIN, whose Update branch then loops over zero planes.
    /// </summary>
    private Brennstoff brennstoff;
	/// <summary>
	/// Parallel fire-plane arrays with one slot per plane: position local to fire_source, uniform
	/// scale, the instantiated object and its temperature. A plane is shown and burns while its
	/// temperature is at least 20.
	/// </summary>
	private bool[] fire_active;
	private float[] fire_xpos;
	private float[] fire_ypos;
	private float[] fire_zpos;
	private float[] fire_size;
    private GameObject[] fire_object;
    /// <summary>
    /// Per-plane temperature. In the kerosene and residual-waste branches water cooling has no
    /// lower bound, so a doused plane can fall below zero and then needs that much more heat before
    /// it relights.
    /// </summary>
    public float[] fire_temperature;

    /// <summary>
    /// Smoke pool: world position, scale, velocity, remaining seconds and cached renderer per slot.
    /// A slot is free while its active flag is false; the spawn helpers take the lowest free slot.
    /// </summary>
    private bool[] smoke_active;
    private float[] smoke_xpos;
    private float[] smoke_ypos;
    private float[] smoke_zpos;
    private float[] smoke_size;
    private float[] smoke_xspeed;
    private float[] smoke_yspeed;
    private float[] smoke_zspeed;
    private GameObject[] smoke_object;
    private float[] smoke_lifetime;
    private Renderer[] smoke_renderer;

    /// <summary>
    /// Spark pool. It works like smoke but has no size growth and no fade; the scale is fixed once
    /// at spawn.
    /// </summary>
    bool[] funken_active;
    float[] funken_xpos;
    float[] funken_ypos;
    float[] funken_zpos;
    float[] funken_xspeed;
    float[] funken_yspeed;
    float[] funken_zspeed;
    GameObject[] funken_object;
    float[] funken_lifetime;

    /// <summary>
    /// Steam pool, filled by create_new_watersmoke_plane where water cools a fire plane and emptied
    /// by Update when a puff's lifetime runs out.
    /// </summary>
    bool[] watersmoke_active;
    float[] watersmoke_xpos;
    float[] watersmoke_ypos;
    float[] watersmoke_zpos;
    float[] watersmoke_size;
    float[] watersmoke_xspeed;
    float[] watersmoke_yspeed;
    float[] watersmoke_zspeed;
    GameObject[] watersmoke_object;
    float[] watersmoke_lifetime;
    Renderer[] watersmoke_renderer;

    /// <summary>
    /// Ground puddle pool: flat planes at height 0.05 with a random yaw. Energy counts down in
    /// seconds and drives both removal and fading.
    /// </summary>
    bool[] waterground_active;
    float[] waterground_xpos;
    float[] waterground_zpos;
    float[] waterground_yrot;
    float[] waterground_size;
    GameObject[] waterground_object;
    float[] waterground_energy;
    Renderer[] waterground_renderer;

    /// <summary>
    /// Droplet pool shared by every vehicle nozzle, the extinguisher and the hose. Energy is both
    /// the remaining life in seconds and the cooling strength; alpha fades while the droplet is in
    /// flight.
    /// </summary>
    private bool[] water_active;
    private float[] water_xpos;
    private float[] water_ypos;
    private float[] water_zpos;
    private float[] water_size;
    private float[] water_xspeed;
    private float[] water_yspeed;
    private float[] water_zspeed;
    private GameObject[] water_object;
    private float[] water_energy;
    private float[] water_alpha;
    private Renderer[] water_renderer;

    /// <summary>
    /// Flattened matrix: cell j * MAX_FIRE_PLANES + k holds how strongly plane j heats plane k.
    /// FireSystemCreateFire fills it from the planes' distances.
    /// </summary>
    private float[] fire_heating_table;
    /// <summary>
    /// Starting-point temperature by fuel, in enum order: KEROSIN 100, RESTMUELL 50, ASCHENBECHER
    /// 25.
    /// </summary>
    private float[] START_TEMPERATURE;
    /// <summary>
    /// Emission accumulators for create_water. Each grows by deltaTime times its rate and is set
    /// back to exactly 0 once it reaches 1. A nozzle emits only in a frame where its accumulator
    /// reads 0.
    /// </summary>
    private float time_delay_dachwerfer_gross = 0.0f;
    private float time_delay_dachwerfer_klein = 0.0f;
    private float time_delay_monitorwerfer = 0.0f;
    private float time_delay_bodenduesen = 0.0f;

    private float time_delay_feuerloescher = 0.0f;
    private float time_delay_tlf_schlauch = 0.0f;

    private VisSky vissky_system;
    /// <summary>
    /// Counts 0 to 7, one step per Update. It chooses which eighth of the water pool is tested
    /// against the fire planes in this frame.
    /// </summary>
    int frame_delay_water_check;

    private GameObject fire_sound_small_obj = null;
    private GameObject fire_sound_big_obj = null;
    private AudioSource fire_sound_small = null;
    private AudioSource fire_sound_big = null;

    GameObject player;
    /// <summary>
    /// Both are copied from the preset's FireInfo by FireSystemCreateFire. danger_radius bounds the
    /// danger check and show_distance turns on the distance log.
    /// </summary>
    float danger_radius;
    bool show_distance;

    /// <summary>
    /// Player vehicles found under Fahrzeuge_Spieler in Awake. Update checks the distance from the
    /// one matching GameGlobals.player_vehicle_today to the fire centre.
    /// </summary>
    GameObject florian_01;
    GameObject florian_02;
    GameObject florian_03;
    GameObject florian_04;
    GameObject florian_05;
    GameObject florian_06;
    GameObject florian_09;
    GameObject florian_10;
    GameObject florian_11;
    /// <summary>
    /// Only Awake clears this flag, so the inspector test fire can be spawned at most once per
    /// scene load.
    /// </summary>
    private bool block_test_fire_if_running = false;
    /// <summary>
    /// Looks up templates, sound sources, camera, player, VisSky and player vehicles by name, then
    /// allocates every pool. Each transform.Find(...).gameObject throws a NullReferenceException if
    /// the named child is missing, so the hierarchy names must match exactly. Unity runs this
    /// before Start and before other scripts can reach FireSystemCreateFire.
    /// </summary>
    void Awake()
    {
        spawn_test_fire = false;
        block_test_fire_if_running = false;
        fireplane_01 = transform.Find("fireplane_01").gameObject;
		fireplane_02 = transform.Find("fireplane_02").gameObject;
        fireplane_03 = transform.Find("fireplane_03").gameObject;
        fireplane_04 = transform.Find("fireplane_04").gameObject;
        smokeplane = transform.Find("smokeplane").gameObject;
        watersmokeplane = transform.Find("watersmokeplane").gameObject;
        waterplane = transform.Find("waterplane").gameObject;
        watergroundplane = transform.Find("watergroundplane").gameObject;
        funkenplane = transform.Find("funkenschlag").gameObject;
		scene_camera = GameObject.Find("Camera_Main");

        player = GameObject.Find("First_Person_Controller");

        fire_active = new bool[MAX_FIRE_PLANES];
        fire_xpos = new float[MAX_FIRE_PLANES];
        fire_ypos = new float[MAX_FIRE_PLANES];
        fire_zpos = new float[MAX_FIRE_PLANES];
        fire_size = new float[MAX_FIRE_PLANES];
        fire_object = new GameObject[MAX_FIRE_PLANES];
        fire_temperature = new float[MAX_FIRE_PLANES];

        smoke_active = new bool[MAX_SMOKE_PLANES];
        smoke_xpos = new float[MAX_SMOKE_PLANES];
        smoke_ypos = new float[MAX_SMOKE_PLANES];
        smoke_zpos = new float[MAX_SMOKE_PLANES];
        smoke_size = new float[MAX_SMOKE_PLANES];
        smoke_xspeed = new float[MAX_SMOKE_PLANES];
        smoke_yspeed = new float[MAX_SMOKE_PLANES];
        smoke_zspeed = new float[MAX_SMOKE_PLANES];
        smoke_object = new GameObject[MAX_SMOKE_PLANES];
        smoke_lifetime = new float[MAX_SMOKE_PLANES];
        smoke_renderer = new Renderer[MAX_SMOKE_PLANES];

        watersmoke_active = new bool[MAX_WATERSMOKE_PLANES];
        watersmoke_xpos = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_ypos = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_zpos = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_size = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_xspeed = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_yspeed = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_zspeed = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_object = new GameObject[MAX_WATERSMOKE_PLANES];
        watersmoke_lifetime = new float[MAX_WATERSMOKE_PLANES];
        watersmoke_renderer = new Renderer[MAX_WATERSMOKE_PLANES];

        waterground_active = new bool[MAX_WATERGROUND_PLANES];
        waterground_xpos = new float[MAX_WATERGROUND_PLANES];
        waterground_zpos = new float[MAX_WATERGROUND_PLANES];
        waterground_yrot = new float[MAX_WATERGROUND_PLANES]; 
        waterground_size = new float[MAX_WATERGROUND_PLANES];
        waterground_object = new GameObject[MAX_WATERGROUND_PLANES];
        waterground_energy = new float[MAX_WATERGROUND_PLANES];
        waterground_renderer = new Renderer[MAX_WATERGROUND_PLANES];

        water_active = new bool[MAX_WATER_PLANES];
        water_xpos = new float[MAX_WATER_PLANES];
        water_ypos = new float[MAX_WATER_PLANES];
        water_zpos = new float[MAX_WATER_PLANES];
        water_size = new float[MAX_WATER_PLANES];
        water_xspeed = new float[MAX_WATER_PLANES];
        water_yspeed = new float[MAX_WATER_PLANES];
        water_zspeed = new float[MAX_WATER_PLANES];
        water_object = new GameObject[MAX_WATER_PLANES];
        water_energy = new float[MAX_WATER_PLANES];
        water_alpha = new float[MAX_WATER_PLANES];
        water_renderer = new Renderer[MAX_WATER_PLANES];

        funken_active = new bool[MAX_FUNKEN];
        funken_xpos = new float[MAX_FUNKEN];
        funken_ypos = new float[MAX_FUNKEN];
        funken_zpos = new float[MAX_FUNKEN];
        funken_xspeed = new float[MAX_FUNKEN];
        funken_yspeed = new float[MAX_FUNKEN];
        funken_zspeed = new float[MAX_FUNKEN];
        funken_object = new GameObject[MAX_FUNKEN];
        funken_lifetime = new float[MAX_FUNKEN];

        // The order must match the Brennstoff enum values, because FireSystemCreateFire indexes
        // this array with (int)brennstoff.
        START_TEMPERATURE = new float[]{100.0f,50.0f,25.0f};
        // Squared size gives every ordered pair (j, k) of fire slots its own cell, whichever
        // planes a preset uses.
        fire_heating_table = new float[MAX_FIRE_PLANES * MAX_FIRE_PLANES];
        vissky_system = GameObject.Find("VisSky").GetComponent<VisSky>();
        time_delay_dachwerfer_gross = 0.0f;
        time_delay_dachwerfer_klein = 0.0f;
        time_delay_monitorwerfer = 0.0f;
        time_delay_feuerloescher = 0.0f;
        time_delay_tlf_schlauch = 0.0f;

        // Both fire sounds take the global SFX volume here once. They stay disabled until
        // FireSystemCreateFire enables the one that matches the fuel.
        fire_sound_small_obj = transform.Find("fire_sound_small").gameObject;
        fire_sound_big_obj = transform.Find("fire_sound_big").gameObject;
        fire_sound_small = fire_sound_small_obj.GetComponent<AudioSource>();
        fire_sound_big = fire_sound_big_obj.GetComponent<AudioSource>();
        fire_sound_small.volume = Settings.Instance.SfxVolume;
        fire_sound_big.volume = Settings.Instance.SfxVolume;

        fire_sound_small.enabled = false;
        fire_sound_big.enabled = false;

        // The vehicle lookups below assume these exact child names under Fahrzeuge_Spieler. A
        // renamed vehicle makes Awake throw.
        GameObject fahrzeuge_spieler = GameObject.Find("Fahrzeuge_Spieler");
        florian_01 = fahrzeuge_spieler.transform.Find("Einsatzleitfahrzeug_Florian1").gameObject;
        florian_02 = fahrzeuge_spieler.transform.Find("Einsatzleitfahrzeug_Florian2").gameObject;
        florian_03 = fahrzeuge_spieler.transform.Find("TLF_Florian3").gameObject;
        florian_04 = fahrzeuge_spieler.transform.Find("TLF_Florian4").gameObject;
        florian_05 = fahrzeuge_spieler.transform.Find("TLF_Florian5").gameObject;
        florian_06 = fahrzeuge_spieler.transform.Find("TLF_Florian6").gameObject;
        florian_09 = fahrzeuge_spieler.transform.Find("Panther_Florian9").gameObject;
        florian_10 = fahrzeuge_spieler.transform.Find("Panther_Florian10").gameObject;
        florian_11 = fahrzeuge_spieler.transform.Find("Panther_Florian11").gameObject;
    }

    /// <summary>
    /// Marks every slot of every pool as free, using the arrays Awake allocated, so the first spawn
    /// helper call takes slot 0.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < MAX_FIRE_PLANES; i++)
        {
            fire_active[i] = false;
            fire_object[i] = null;
        }
        fireplanes_active = 0;

        for (int i = 0; i < MAX_SMOKE_PLANES; i++)
        {
            smoke_active[i] = false;
            smoke_object[i] = null;
        }

        for (int i = 0; i < MAX_WATERSMOKE_PLANES; i++)
        {
            watersmoke_active[i] = false;
            watersmoke_object[i] = null;
        }

        for (int i = 0; i < MAX_WATER_PLANES; i++)
        {
            water_active[i] = false;
            water_object[i] = null;
        }

        for (int i = 0; i < MAX_WATERGROUND_PLANES; i++)
        {
            waterground_active[i] = false;
            waterground_object[i] = null;
        }

        for (int i = 0; i < MAX_FUNKEN; i++)
        {
            funken_active[i] = false;
            funken_object[i] = null;
        }

        // Starts the water-check rotation at the first eighth of the pool.
        frame_delay_water_check = 0;
    }

    /// <summary>
    /// Destroys the fire planes and disables both fire sounds. Smoke, sparks, steam and water
    /// already in flight are left to expire through their own lifetimes in Update. Setting
    /// fireplanes_active to 0 makes every per-fire loop in Update a no-op until the next
    /// FireSystemCreateFire.
    /// </summary>
    public void FireSystemDeleteFire()
    {
        fire_sound_small.enabled = false;
        fire_sound_big.enabled = false;

        for (int i = 0; i < MAX_FIRE_PLANES; i++)
        {
            fire_active[i] = false;
            if (fire_object[i] != null)
            {
                UnityEngine.Object.Destroy(fire_object[i]); 
                fire_object[i] = null;
            } 
        }
        fireplanes_active = 0;
    }

    /// <summary>
    /// Builds a fire from fire_preset, whose FireInfo supplies fuel, danger radius and the
    /// distance-log flag, and places its planes under parent. Children named starting_point become
    /// planes that burn at once; children named fire become dormant planes that light once
    /// neighbours heat them to 20. Their local positions are copied as local positions under
    /// parent, which reproduces the preset's layout relative to that transform. The two kinds of
    /// children together must not exceed MAX_FIRE_PLANES.
    /// </summary>
    public void FireSystemCreateFire(GameObject fire_preset, Transform parent)
    {
        //actor_info-Script (fire_preset) muss FireInfo.cs sein
        FireInfo temp_fire_preset = fire_preset.GetComponent<FireInfo>();

        // Stored for later helpers: create_new_watersmoke_plane converts plane positions through
        // this transform.
        fire_source = parent; //fire_system Transform

        // Outside the crash and emergency-landing missions, the alarm position is taken from the
        // fire source's x and z.
        if (!GameGlobals.crash_mission_active && !GameGlobals.notlandung_mission_active)
        {
            GameGlobals.alarm_xpos = fire_source.transform.position.x;
            GameGlobals.alarm_zpos = fire_source.transform.position.z;
        }
		
	    // A false alarm keeps the alarm position set above but returns before fuel, sound or
	    // planes change, so nothing burns.
	    if(GameGlobals.fehlalarm == true)
	    {
            return;
	    }

        //Brennstoffart ermitteln
        switch (temp_fire_preset.brennstoff)
        {
            // KEROSIN and RESTMUELL map directly; any other FireInfo fuel becomes ASCHENBECHER.
            case FireInfo.Brennstoff.KEROSIN: brennstoff = FireSystem.Brennstoff.KEROSIN; break;
            case FireInfo.Brennstoff.RESTMUELL: brennstoff = FireSystem.Brennstoff.RESTMUELL; break;
            default: brennstoff = FireSystem.Brennstoff.ASCHENBECHER; break;
        }

        danger_radius = temp_fire_preset.danger_radius;
        show_distance = temp_fire_preset.show_distance_to_fire;

        // Ashtray fires get the small sound and every other fuel the big one. The chosen sound
        // object is parented to the fire source so it moves with it, and Update later repositions
        // it at the burning centre.
        if (brennstoff == FireSystem.Brennstoff.ASCHENBECHER)
        {
            fire_sound_small_obj.transform.parent = fire_source.transform;
            fire_sound_small.enabled = true;
            fire_sound_small.Play();
        }
        else
        {
            fire_sound_big_obj.transform.parent = fire_source.transform;
            fire_sound_big.enabled = true;
            fire_sound_big.Play();
        }

        // Slots are refilled from 0, so starting points take the lowest indices and the fire
        // points follow after them.
        fireplanes_active = 0;
        //Startpunkt erzeugen
        foreach(Transform child in fire_preset.transform)
        {
            if (child.name == "starting_point")
            {
				// A starting point is live at once: it is flagged active, gets the fuel's start
				// temperature, and its object is never hidden at creation.
				fire_active[fireplanes_active] = true;
                fire_xpos[fireplanes_active] = child.transform.localPosition.x;
				fire_ypos[fireplanes_active] = child.transform.localPosition.y;
				fire_zpos[fireplanes_active] = child.transform.localPosition.z;
				// Size 3 holds only until another plane's heating pass rewrites it from
				// temperature, which happens in the first Update whenever the preset has at least
				// one other plane. A lone starting point keeps size 3.
				fire_size[fireplanes_active] = 3.0f;
                fire_temperature[fireplanes_active] = START_TEMPERATURE[(int)brennstoff];
				// Random.Range with int arguments excludes the upper bound, so 0..3 picks one of
				// the four templates with equal chance.
				switch ( UnityEngine.Random.Range(0,4) )
				{
					case 0: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_01);
						break;
					case 1: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_02);
						break;
					case 2: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_03);
						break;
					default: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_04);
						break;
				}
                // Parenting happens before localPosition is set, so the stored local coordinates
                // are interpreted in fire_source's space.
                fire_object[fireplanes_active].transform.parent = fire_source;
                fire_object[fireplanes_active].transform.localPosition = new Vector3(fire_xpos[fireplanes_active], fire_ypos[fireplanes_active], fire_zpos[fireplanes_active]);  
				fire_object[fireplanes_active].transform.localScale = new Vector3(fire_size[fireplanes_active],fire_size[fireplanes_active],fire_size[fireplanes_active]);
                fireplanes_active++;
            }
        }
        //Feuer erzeugen an Angabepunkten
        foreach (Transform child in fire_preset.transform)
        {
			// Fire points use the same random template choice, but each also gets its own texture
			// animation speed so neighbouring planes do not flicker in step.
			if (child.name == "fire")
			{
				FireTextureAnimator temp_animator;
				switch(UnityEngine.Random.Range(0,4) )
				{
					case 0: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_01);
						break;
					case 1: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_02);
						break;
					case 2: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_03);
						break;
					default: 
						fire_object[fireplanes_active] = (GameObject)Instantiate(fireplane_04);
						break;
				}
				temp_animator = fire_object[fireplanes_active].GetComponent<FireTextureAnimator>();
				// Animation speed falls anywhere between 10 and 20.
				temp_animator.speed = 10.0f + UnityEngine.Random.Range(0.0f,10.0f);
                fire_xpos[fireplanes_active] = child.transform.localPosition.x;
                fire_ypos[fireplanes_active] = child.transform.localPosition.y;
                fire_zpos[fireplanes_active] = child.transform.localPosition.z;
				// Size 0 keeps the plane invisible until heating assigns a size from its
				// temperature.
				fire_size[fireplanes_active] = 0.0f;
                // In a crash mission these planes start at 30.3, already above the threshold of
                // 20, so the whole layout burns from the first Update. Otherwise they start at 0.3
                // and must gain about 19.7 from burning neighbours.
                if (GameGlobals.crash_mission_active)
                {
                    fire_temperature[fireplanes_active] = 30.3f;
                }
                else
                {
                    fire_temperature[fireplanes_active] = 00.3f;
                }
                fire_object[fireplanes_active].transform.parent = fire_source;
                fire_object[fireplanes_active].transform.localPosition = new Vector3(fire_xpos[fireplanes_active], fire_ypos[fireplanes_active], fire_zpos[fireplanes_active]);  
				fire_object[fireplanes_active].transform.localScale = new Vector3(fire_size[fireplanes_active], fire_size[fireplanes_active], fire_size[fireplanes_active]);
                // Dormant planes are deactivated but still flagged active, so the heating loops
                // process them and switch them on at 20.
                fire_object[fireplanes_active].active = false;
                fire_active[fireplanes_active] = true;
                fireplanes_active++;
			}
        }

        //Berechnungstabelle der Feuerbranddistanzen erstellen
        float x1,y1,z1,x2,y2,z2,start_distance;
        {
            // For each ordered pair of planes, the distance in parent-local units sets the heating
            // factor: 0 at 3 units or more, otherwise 5 divided by the distance. Example: planes 1
            // unit apart get 5 and planes 2.5 units apart get 2. The table is symmetric. The
            // diagonal j == k divides by zero, giving infinity, but Update's spreading loops skip
            // j == k, so that cell is never read.
            for(int j=0;j<fireplanes_active;j++)
            {
                x1 = fire_xpos[j];
                y1 = fire_ypos[j];
                z1 = fire_zpos[j];
                for(int k=0;k<fireplanes_active;k++)
                {
                    x2 = fire_xpos[k];
                    y2 = fire_ypos[k];
                    z2 = fire_zpos[k];
                    start_distance = Mathf.Sqrt((x2-x1)*(x2-x1) + (y2-y1)*(y2-y1) + (z2-z1)*(z2-z1));
                    if(start_distance >= 3.0f)
                    {
                        fire_heating_table[j *MAX_FIRE_PLANES + k] = 0.0f;
                    }
                    else
                    {
                        fire_heating_table[j *MAX_FIRE_PLANES + k] = (5.0f/start_distance);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the first free steam slot; if all 512 are busy the call does nothing. Steam starts at
    /// the fire plane's world position, found by transforming its stored local position through
    /// fire_source. It starts at half the plane's size and rises 2 to 8 units per second for 8 to
    /// 30 seconds while drifting sideways up to 1.2 per second.
    /// </summary>
    private void create_new_watersmoke_plane(int fire_index)
    {
        for (int i = 0; i < MAX_WATERSMOKE_PLANES; i++)
        {
            if (!watersmoke_active[i])
            {
                watersmoke_active[i] = true;
                watersmoke_object[i] = (GameObject)Instantiate(watersmokeplane);
                watersmoke_object[i].transform.parent = gameObject.transform;
                Vector3 world_pos = fire_source.transform.TransformPoint(new Vector3(fire_xpos[fire_index],fire_ypos[fire_index],fire_zpos[fire_index]));
                watersmoke_xpos[i] = world_pos.x;
                watersmoke_ypos[i] = world_pos.y;
                watersmoke_zpos[i] = world_pos.z;
                watersmoke_size[i] = fire_size[fire_index] / 2.0f;
                watersmoke_lifetime[i] = UnityEngine.Random.Range(8.0f, 30.0f);
                watersmoke_xspeed[i] = UnityEngine.Random.Range(-1.20f, 1.20f);
                watersmoke_yspeed[i] = UnityEngine.Random.Range(2.0f, 8.0f);
                watersmoke_zspeed[i] = UnityEngine.Random.Range(-1.20f, 1.20f);
                watersmoke_renderer[i] = watersmoke_object[i].GetComponent<Renderer>();
                // The spawn alpha 0.0625 equals 1/16, which is what Update's final-second fade of
                // lifetime / 16 gives at one second left, so the fade starts without a jump.
                Color temp_color = new Color(0.5f, 0.5f, 0.5f, 0.0625f);
                watersmoke_renderer[i].transform.renderer.material.SetColor("_TintColor", temp_color);
                return;
            }
        }
    }

    /// <summary>
    /// Puts a puddle at (xpos, 0.05, zpos) in the first free slot, or nowhere if all 512 are taken.
    /// The energy argument is its remaining life in seconds; Update starts fading it at 5.
    /// </summary>
    private void create_new_waterground_plane(float xpos, float zpos, float energy)
    {
        for (int i = 0; i < MAX_WATERGROUND_PLANES; i++)
        {
            if (!waterground_active[i])
            {
                waterground_active[i] = true;
                waterground_object[i] = (GameObject)Instantiate(watergroundplane);
                waterground_object[i].transform.parent = gameObject.transform;
                waterground_object[i].transform.position = new Vector3(xpos, 0.05f, zpos);
                // A random yaw is stored and applied so overlapping puddles do not look identical.
                waterground_yrot[i] = UnityEngine.Random.Range(0.0f, 360.0f);
                waterground_object[i].transform.localEulerAngles = new Vector3(0, waterground_yrot[i], 0);
                waterground_xpos[i] = xpos;
                waterground_zpos[i] = zpos;
                // Scale falls between 1.5 and 3.
                waterground_size[i] = 1.5f + UnityEngine.Random.Range(0.0f, 1.5f);
                waterground_energy[i] = energy;
                waterground_renderer[i] = waterground_object[i].GetComponent<Renderer>();
                waterground_object[i].transform.localScale = new Vector3(waterground_size[i], waterground_size[i], waterground_size[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Spawns one smoke plane at the fire plane's world position with settings by fuel. Ashtray
    /// smoke is small and short (size / 32, 0.5 to 3 s), residual waste is medium (size / 30, 2 to
    /// 10 s), and kerosene is large and long-lived (size / 2, 8 to 45 s). Each branch takes the
    /// first free slot and returns, and a full pool drops the request.
    /// </summary>
    private void create_new_smoke_plane(int fire_index)
    {
        if (brennstoff == FireSystem.Brennstoff.ASCHENBECHER)
        {
            for (int i = 0; i < MAX_SMOKE_PLANES; i++)
            {
                if (!smoke_active[i])
                {
                    smoke_active[i] = true;
                    smoke_object[i] = (GameObject)Instantiate(smokeplane);
                    smoke_object[i].transform.parent = gameObject.transform;
                    smoke_xpos[i] = fire_object[fire_index].transform.position.x;
                    smoke_ypos[i] = fire_object[fire_index].transform.position.y;
                    smoke_zpos[i] = fire_object[fire_index].transform.position.z;
                    // Ashtray planes top out at size 0.26, so their smoke starts near 0.008 and
                    // grows mostly through Update's 1 per second.
                    smoke_size[i] = fire_size[fire_index] / 32.0f;
                    smoke_lifetime[i] = UnityEngine.Random.Range(0.5f, 3.0f);
                    smoke_xspeed[i] = UnityEngine.Random.Range(-0.4f, 0.4f);
                    smoke_yspeed[i] = UnityEngine.Random.Range(0.5f, 3.0f);
                    smoke_zspeed[i] = UnityEngine.Random.Range(-0.4f, 0.4f);
                    smoke_renderer[i] = smoke_object[i].GetComponent<Renderer>();
                    Color temp = new Color(1.0f, 1.0f, 1.0f, 0.20f);
                    smoke_renderer[i].transform.renderer.material.SetColor("_TintColor", temp);
                    return;
                }
            }
        }
        if (brennstoff == FireSystem.Brennstoff.RESTMUELL)
        {
            for (int i = 0; i < MAX_SMOKE_PLANES; i++)
            {
                if (!smoke_active[i])
                {
                    smoke_active[i] = true;
                    smoke_object[i] = (GameObject)Instantiate(smokeplane);
                    smoke_object[i].transform.parent = gameObject.transform;
                    smoke_xpos[i] = fire_object[fire_index].transform.position.x;
                    smoke_ypos[i] = fire_object[fire_index].transform.position.y;
                    smoke_zpos[i] = fire_object[fire_index].transform.position.z;
                    smoke_size[i] = fire_size[fire_index] / 30.0f;
                    smoke_lifetime[i] = UnityEngine.Random.Range(2.0f, 10.0f);
                    smoke_xspeed[i] = UnityEngine.Random.Range(-0.7f, 0.7f);
                    smoke_yspeed[i] = UnityEngine.Random.Range(0.8f, 4.0f);
                    smoke_zspeed[i] = UnityEngine.Random.Range(-0.7f, 0.7f);
                    smoke_renderer[i] = smoke_object[i].GetComponent<Renderer>();
                    Color temp = new Color(1.0f, 1.0f, 1.0f, 0.22f);
                    smoke_renderer[i].transform.renderer.material.SetColor("_TintColor", temp);
                    return;
                }
            }
        }
        if (brennstoff == FireSystem.Brennstoff.KEROSIN)
        {
            for (int i = 0; i < MAX_SMOKE_PLANES; i++)
            {
                if (!smoke_active[i])
                {
                    smoke_active[i] = true;
                    smoke_object[i] = (GameObject)Instantiate(smokeplane);
                    smoke_object[i].transform.parent = gameObject.transform;
                    smoke_xpos[i] = fire_object[fire_index].transform.position.x;
                    smoke_ypos[i] = fire_object[fire_index].transform.position.y;
                    smoke_zpos[i] = fire_object[fire_index].transform.position.z;
                    // A kerosene plane at its cap of 3.5 starts smoke at scale 1.75, which then
                    // grows by 1 per second for up to 45 seconds.
                    smoke_size[i] = fire_size[fire_index] / 2.0f;
                    smoke_lifetime[i] = UnityEngine.Random.Range(8.0f, 45.0f);
                    smoke_xspeed[i] = UnityEngine.Random.Range(-1.00f, 1.00f);
                    smoke_yspeed[i] = UnityEngine.Random.Range(1.0f, 6.0f);
                    smoke_zspeed[i] = UnityEngine.Random.Range(-1.00f, 1.00f);
                    smoke_renderer[i] = smoke_object[i].GetComponent<Renderer>();
                    // Starting alphas rise with fuel (0.20, 0.22, 0.25). Update replaces them with
                    // lifetime / 4 in each puff's last second.
                    Color temp = new Color(1.0f, 1.0f, 1.0f, 0.25f);
                    smoke_renderer[i].transform.renderer.material.SetColor("_TintColor", temp);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Spawns one spark 0.5 above the fire plane in the first free of 256 slots. Ashtray and
    /// residual-waste fires throw small, short sparks (scale 0.01 to 0.02, 0.15 to 0.8 s, rising 3
    /// to 6 per second). Kerosene throws larger sparks (0.03 to 0.08) that rise up to 18 per second
    /// for up to 3 s.
    /// </summary>
    private void create_new_funken(int fire_index)
    {
        float temp_scale;
        if (brennstoff == FireSystem.Brennstoff.ASCHENBECHER ||
            brennstoff == FireSystem.Brennstoff.RESTMUELL)
        {
            for (int i = 0; i < MAX_FUNKEN; i++)
            {
                if (!funken_active[i])
                {
                    funken_active[i] = true;
                    funken_object[i] = (GameObject)Instantiate(funkenplane);
                    funken_object[i].transform.parent = gameObject.transform;
                    funken_xpos[i] = fire_object[fire_index].transform.position.x;
                    funken_ypos[i] = fire_object[fire_index].transform.position.y + 0.5f;
                    funken_zpos[i] = fire_object[fire_index].transform.position.z;
                    temp_scale = UnityEngine.Random.Range(0.01f, 0.02f);
                    funken_object[i].transform.localScale = new Vector3(temp_scale, temp_scale, temp_scale);
                    funken_lifetime[i] = UnityEngine.Random.Range(0.15f, 0.8f);
                    funken_xspeed[i] = UnityEngine.Random.Range(-1.0f, 1.0f);
                    funken_yspeed[i] = UnityEngine.Random.Range(3.0f, 6.0f);
                    funken_zspeed[i] = UnityEngine.Random.Range(-1.0f, 1.0f);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < MAX_FUNKEN; i++)
            {
                if (!funken_active[i])
                {
                    funken_active[i] = true;
                    funken_object[i] = (GameObject)Instantiate(funkenplane);
                    funken_object[i].transform.parent = gameObject.transform;
                    funken_xpos[i] = fire_object[fire_index].transform.position.x;
                    funken_ypos[i] = fire_object[fire_index].transform.position.y + 0.5f;
                    funken_zpos[i] = fire_object[fire_index].transform.position.z;
                    temp_scale = UnityEngine.Random.Range(0.03f, 0.08f);
                    funken_object[i].transform.localScale = new Vector3(temp_scale, temp_scale, temp_scale);
                    funken_lifetime[i] = UnityEngine.Random.Range(0.25f, 3.0f);
                    funken_xspeed[i] = UnityEngine.Random.Range(-1.5f, 1.5f);
                    funken_yspeed[i] = UnityEngine.Random.Range(3.0f, 18.0f);
                    funken_zspeed[i] = UnityEngine.Random.Range(-1.5f, 1.5f);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Launches one droplet from startpos along its local right axis. The direction's x and y get
    /// independent random offsets in ±(0.025 + angle) and are renormalised, then scaled by speed.
    /// Energy 7 to 10 is its life in seconds unless it reaches the ground or cools a fire first.
    /// </summary>
    private void create_new_water_plane(GameObject parent_object, Transform startpos, float startsize, float speed, float angle)
    {
        for (int i = 0; i < MAX_WATER_PLANES; i++)
        {
            if (!water_active[i])
            {
                water_active[i] = true;
                water_object[i] = (GameObject)Instantiate(waterplane);
                water_object[i].transform.parent = gameObject.transform;
                water_renderer[i] = water_object[i].GetComponent<Renderer>();
                water_object[i].transform.position = startpos.transform.position;
                // Faces the camera at spawn; Update repeats this every frame as the droplet moves.
                water_object[i].transform.LookAt(scene_camera.transform);
                water_xpos[i] = startpos.transform.position.x;
                water_ypos[i] = startpos.transform.position.y;
                water_zpos[i] = startpos.transform.position.z;
                // transform.right is already unit length, so the random offsets tilt it by roughly
                // their size before Normalize restores length 1.
                Vector3 dir_vec3 = startpos.transform.right;
                float a_min = -0.025f;
                float a_max = +0.025f;
                a_min -= angle;
                a_max += angle;
                dir_vec3.x += UnityEngine.Random.Range(a_min, a_max);
                dir_vec3.y += UnityEngine.Random.Range(a_min, a_max);
                dir_vec3.Normalize();
                water_xspeed[i] = dir_vec3.x * speed;
                water_yspeed[i] = dir_vec3.y * speed;
                // z speed gets an extra ±2 on top of speed and is then multiplied by (1 - 2 *
                // angle). Example: angle 0.1 gives offsets in ±0.125 and 80% of the z speed; at
                // angle 0.5 the z component becomes 0.
                water_zspeed[i] = dir_vec3.z * (speed + UnityEngine.Random.Range(-2.0f, 2.0f));
                water_zspeed[i] = water_zspeed[i] * (1.0f - (angle * 2.0f));
                water_energy[i] = UnityEngine.Random.Range(7.0f, 10.0f);
                // Size varies by ±0.08 around startsize, and Update grows it by 1 per second in
                // flight.
                water_size[i] = startsize + UnityEngine.Random.Range(-0.080f, 0.080f);
                water_alpha[i] = UnityEngine.Random.Range(0.2f, 0.4f);
                return;
            }
        }
    } 

    /// <summary>
    /// Same launch as create_new_water_plane with a tenfold narrower base spread of ±(0.0025 +
    /// angle), only ±0.05 on the z speed and no z scaling by angle. Size is fixed at startsize, and
    /// energy 2.5 to 4.5 caps the droplet's life at 4.5 seconds.
    /// </summary>
    private void create_new_feuerloescher_water_plane(GameObject parent_object, Transform startpos, float startsize, float speed, float angle)
    {
        for (int i = 0; i < MAX_WATER_PLANES; i++)
        {
            if (!water_active[i])
            {
                water_active[i] = true;
                water_object[i] = (GameObject)Instantiate(waterplane);
                water_object[i].transform.parent = gameObject.transform;
                water_renderer[i] = water_object[i].GetComponent<Renderer>();
                water_object[i].transform.position = startpos.transform.position;
                water_object[i].transform.LookAt(scene_camera.transform);
                water_xpos[i] = startpos.transform.position.x;
                water_ypos[i] = startpos.transform.position.y;
                water_zpos[i] = startpos.transform.position.z;
                Vector3 dir_vec3 = startpos.transform.right;
                float a_min = -0.0025f;
                float a_max = +0.0025f;
                a_min -= angle;
                a_max += angle;
                dir_vec3.x += UnityEngine.Random.Range(a_min, a_max);
                dir_vec3.y += UnityEngine.Random.Range(a_min, a_max);
                dir_vec3.Normalize();
                water_xspeed[i] = dir_vec3.x * speed;
                water_yspeed[i] = dir_vec3.y * speed;
                water_zspeed[i] = dir_vec3.z * (speed + UnityEngine.Random.Range(-0.05f, 0.05f));
                water_energy[i] = UnityEngine.Random.Range(2.5f, 4.5f);
                water_size[i] = startsize;
                water_alpha[i] = UnityEngine.Random.Range(0.2f, 0.4f);
                return;
            }
        }
    } 

    /// <summary>
    /// Called once per frame from Update. It advances the six emission accumulators, then, for each
    /// active nozzle whose accumulator was just reset, spawns a fixed burst of droplets or puddles.
    /// An accumulator fires at most once per frame however high its rate. At 60 fps deltaTime is
    /// about 0.0167: rates 2400, 1300, 800, 200 and 100 all pass 1 in one frame and emit every
    /// frame, while the floor nozzles at 20 gain 0.33 per frame and emit every third frame.
    /// </summary>
    private void create_water()
    {
        /*Dachwerfer Groß            =  2400 1/ms                => 1/2400s => 0.00041666s            => 166.666/400s
         Dachwerfer Klein           =  1300 1/ms                => 1/1300s => 0.00076923s           => 307.692/400s
         Monitor                    =  800  1/ms                => 1/800s  => 0.00125s              => 500/400s
         Bodendüsen                 =  20   1/ms                => 1/20s   => 0.05s                 => 20/400s
         */
        time_delay_dachwerfer_gross += Time.deltaTime * 2400.0f;
        if (time_delay_dachwerfer_gross >= 1.0f)
        {
            // The accumulator is set to exactly 0 rather than reduced by 1, so the == 0.0f tests
            // below see it. Any fraction above 1 is dropped, which is why a rate cannot produce
            // more than one burst per frame.
            time_delay_dachwerfer_gross = 0.0f;
        }

        time_delay_dachwerfer_klein += Time.deltaTime * 1300.0f;
        if (time_delay_dachwerfer_klein >= 1.0f)
        {
            time_delay_dachwerfer_klein = 0.0f;
        }

        time_delay_monitorwerfer += Time.deltaTime * 800.0f;
        if (time_delay_monitorwerfer >= 1.0f)
        {
            time_delay_monitorwerfer = 0.0f;
        }

        time_delay_bodenduesen += Time.deltaTime * 20.0f;
        if (time_delay_bodenduesen >= 1.0f)
        {
            time_delay_bodenduesen = 0.0f;
        }

        time_delay_feuerloescher += Time.deltaTime * 100.0f;
        if (time_delay_feuerloescher >= 1.0f)
        {
            time_delay_feuerloescher = 0.0f;
        }

        time_delay_tlf_schlauch += Time.deltaTime * 200.0f;
        if (time_delay_tlf_schlauch >= 1.0f)
        {
            time_delay_tlf_schlauch = 0.0f;
        }

        // The large roof monitor fires five droplets per burst, sizes 0.3 to 0.4 and speeds 15.5
        // to 16.5, with the flat base spread.
        if (GameGlobals.florian9_dachwerfer_gross_active == true)
        {
            if (time_delay_dachwerfer_gross == 0.0f)
            {
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_gross, 0.4f, 16.50f, 0.0f);
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_gross, 0.35f, 15.50f, 0.0f);
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_gross, 0.3f, 15.5f, 0.0f);
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_gross, 0.35f, 16.0f, 0.0f);
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_gross, 0.4f, 16.5f, 0.0f);
            }
        }

        // The small roof monitor fires three droplets at speed 12 with sizes 0.2 to 0.3.
        if (GameGlobals.florian9_dachwerfer_klein_active == true)
        {
            if (time_delay_dachwerfer_klein == 0.0f)
            {
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_klein, 0.3f, 12.0f, 0.0f);
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_klein, 0.25f, 12.0f, 0.0f);
                create_new_water_plane(panther_florian_9, panther_floran_9_dachwerfer_klein, 0.2f, 12.0f, 0.0f);
            }
        }

        // The monitor's spread comes from the vehicle's monitor angle in GameGlobals, which also
        // shortens the droplets' z speed as described in create_new_water_plane.
        if (GameGlobals.florian9_monitorwerfer_active == true)
        {
            if (time_delay_monitorwerfer == 0.0f)
            {
                create_new_water_plane(panther_florian_9, panther_floran_9_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian9_monitorwerfer_angle);
                create_new_water_plane(panther_florian_9, panther_floran_9_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian9_monitorwerfer_angle);
                create_new_water_plane(panther_florian_9, panther_floran_9_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian9_monitorwerfer_angle);
            }
        }

        // Floor nozzles skip flight: each burst places two puddles at the first nozzle's ground
        // position with 10 seconds of life.
        if (GameGlobals.florian9_bodenduesen_active == true)
        {
            if (time_delay_bodenduesen == 0.0f)
            {
                create_new_waterground_plane(panther_floran_9_bodenduese1.position.x, panther_floran_9_bodenduese1.position.z, 10.0f);
                create_new_waterground_plane(panther_floran_9_bodenduese1.position.x, panther_floran_9_bodenduese1.position.z, 10.0f);
            }

        }

        //AI_PANTHER 9
        if (GameGlobals.ai_panther_9_werfer_enabled == true && GameGlobals.ai_wasserwerfer_wanted == true)
        {
            // AI vehicles reuse the large roof monitor's accumulator, so they emit in the same
            // frames as the player's large roof monitors.
            if (time_delay_dachwerfer_gross == 0.0f)
            {
                create_new_water_plane(ai_panther_florian_9, ai_panther_florian_9_dachwerfer, 0.4f, 15.0f, 0.0f);
                create_new_water_plane(ai_panther_florian_9, ai_panther_florian_9_dachwerfer, 0.35f, 16.0f, 0.0f);
                create_new_water_plane(ai_panther_florian_9, ai_panther_florian_9_dachwerfer, 0.3f, 17.0f, 0.0f);
            }
        }

        if (GameGlobals.florian10_dachwerfer_gross_active == true)
        {
            if (time_delay_dachwerfer_gross == 0.0f)
            {
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_gross, 0.4f, 16.50f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_gross, 0.35f, 15.50f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_gross, 0.3f, 15.5f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_gross, 0.35f, 16.0f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_gross, 0.4f, 16.5f, 0.0f);
            }
        }

        if (GameGlobals.florian10_dachwerfer_klein_active == true)
        {
            if (time_delay_dachwerfer_klein == 0.0f)
            {
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_klein, 0.3f, 12.0f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_klein, 0.25f, 12.0f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_10_dachwerfer_klein, 0.2f, 12.0f, 0.0f);
            }
        }

        if (GameGlobals.florian10_monitorwerfer_active == true)
        {
            if (time_delay_monitorwerfer == 0.0f)
            {
                create_new_water_plane(panther_florian_10, panther_floran_10_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian10_monitorwerfer_angle);
                create_new_water_plane(panther_florian_10, panther_floran_10_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian10_monitorwerfer_angle);
                create_new_water_plane(panther_florian_10, panther_floran_10_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian10_monitorwerfer_angle);
            }
        }

        if (GameGlobals.florian10_bodenduesen_active == true)
        {
            if (time_delay_bodenduesen == 0.0f)
            {
                create_new_waterground_plane(panther_floran_10_bodenduese1.position.x, panther_floran_10_bodenduese1.position.z, 10.0f);
                create_new_waterground_plane(panther_floran_10_bodenduese1.position.x, panther_floran_10_bodenduese1.position.z, 10.0f);
            }
        }

        //AI_PANTHER 10
        if (GameGlobals.ai_panther_10_werfer_enabled == true && GameGlobals.ai_wasserwerfer_wanted == true)
        {
            if (time_delay_dachwerfer_gross == 0.0f)
            {
                create_new_water_plane(ai_panther_florian_10, ai_panther_florian_10_dachwerfer, 0.4f, 15.0f, 0.0f);
                create_new_water_plane(ai_panther_florian_10, ai_panther_florian_10_dachwerfer, 0.35f, 16.0f, 0.0f);
                create_new_water_plane(ai_panther_florian_10, ai_panther_florian_10_dachwerfer, 0.3f, 17.0f, 0.0f);
            }
        }

        if (GameGlobals.florian11_dachwerfer_gross_active == true)
        {
            if (time_delay_dachwerfer_gross == 0.0f)
            {
                create_new_water_plane(panther_florian_10, panther_floran_11_dachwerfer_gross, 0.4f, 16.50f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_11_dachwerfer_gross, 0.35f, 15.50f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_11_dachwerfer_gross, 0.3f, 15.5f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_11_dachwerfer_gross, 0.35f, 16.0f, 0.0f);
                create_new_water_plane(panther_florian_10, panther_floran_11_dachwerfer_gross, 0.4f, 16.5f, 0.0f);
            }
        }

        if (GameGlobals.florian11_dachwerfer_klein_active == true)
        {
            if (time_delay_dachwerfer_klein == 0.0f)
            {
                create_new_water_plane(panther_florian_11, panther_floran_11_dachwerfer_klein, 0.3f, 12.0f, 0.0f);
                create_new_water_plane(panther_florian_11, panther_floran_11_dachwerfer_klein, 0.25f, 12.0f, 0.0f);
                create_new_water_plane(panther_florian_11, panther_floran_11_dachwerfer_klein, 0.2f, 12.0f, 0.0f);
            }
        }

        if (GameGlobals.florian11_monitorwerfer_active == true)
        {
            if (time_delay_monitorwerfer == 0.0f)
            {
                create_new_water_plane(panther_florian_11, panther_floran_11_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian11_monitorwerfer_angle);
                create_new_water_plane(panther_florian_11, panther_floran_11_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian11_monitorwerfer_angle);
                create_new_water_plane(panther_florian_11, panther_floran_11_monitorwerfer, 0.2f, 10.0f, GameGlobals.florian11_monitorwerfer_angle);
            }
        }

        if (GameGlobals.florian11_bodenduesen_active == true)
        {
            if (time_delay_bodenduesen == 0.0f)
            {
                create_new_waterground_plane(panther_floran_11_bodenduese1.position.x, panther_floran_11_bodenduese1.position.z, 10.0f);
                create_new_waterground_plane(panther_floran_11_bodenduese1.position.x, panther_floran_11_bodenduese1.position.z, 10.0f);
            }
        }

        //AI_PANTHER 11
        if (GameGlobals.ai_panther_11_werfer_enabled == true && GameGlobals.ai_wasserwerfer_wanted == true)
        {
            if (time_delay_dachwerfer_gross == 0.0f)
            {
                create_new_water_plane(ai_panther_florian_11, ai_panther_florian_11_dachwerfer, 0.4f, 15.0f, 0.0f);
                create_new_water_plane(ai_panther_florian_11, ai_panther_florian_11_dachwerfer, 0.35f, 16.0f, 0.0f);
                create_new_water_plane(ai_panther_florian_11, ai_panther_florian_11_dachwerfer, 0.3f, 17.0f, 0.0f);
            }
        }

        // Two extinguisher droplets per burst at speeds 6 and 5.5, with size 0.01 and no extra
        // spread.
        if (GameGlobals.feuerloescher_active == true)
        {
            if (time_delay_feuerloescher == 0.0f)
            {
                create_new_feuerloescher_water_plane(feuerloescher_parent, feuerloescher, 0.01f, 6.0f, 0.0f);
                create_new_feuerloescher_water_plane(feuerloescher_parent, feuerloescher, 0.01f, 5.5f, 0.0f);
            }
        }

        // Four hose droplets per burst at speeds 10 to 10.75. The 0.1 angle widens the spread to
        // ±0.1025.
        if (GameGlobals.wasserschlauch_active == true)
        {
            if (time_delay_tlf_schlauch == 0.0f)
            {
                create_new_feuerloescher_water_plane(wasserschlauch_parent, wasserschlauch, 0.01f, 10.0f, 0.1f);
                create_new_feuerloescher_water_plane(wasserschlauch_parent, wasserschlauch, 0.01f, 10.5f, 0.1f);
                create_new_feuerloescher_water_plane(wasserschlauch_parent, wasserschlauch, 0.01f, 10.25f, 0.1f);
                create_new_feuerloescher_water_plane(wasserschlauch_parent, wasserschlauch, 0.01f, 10.75f, 0.1f);
            }
        }
    }

    /// <summary>
    /// Per-frame driver, in this order: test-fire spawn, water emission, heat spreading and water
    /// cooling by fuel, spark and smoke emission, end-of-fire checks, motion and fading of each
    /// pool, and finally danger checks around the fire centre. Both mission-ending paths return
    /// before the particle updates, so particles skip one frame of motion at that moment.
    /// </summary>
    void Update()
    {
        
	    // Spawns the inspector test fire once, then blocks further test spawns until the next
	    // scene load.
	    if(spawn_test_fire == true)
	    {
            if (block_test_fire_if_running == false)
            {
                FireSystemCreateFire(test_fire_preset, test_fire_transform);
                spawn_test_fire = false;
                block_test_fire_if_running = true;
            }
	    }

        // Masking with 7 keeps the counter in 0..7. Example: from 7 it wraps to (7 + 1) & 7 = 0.
        frame_delay_water_check = (frame_delay_water_check + 1) & 7;

        int i, j, k;
        float feuer_xpos, feuer_zpos;
        float water_feuer_distance;
		bool had_fire;

        // Both colours are mutated in place below; only their alpha channels change per particle.
        Color tempcolor1 = new Color(0.7f,0.7f,0.7f, 1.0f);
        Color tempcolor2 = new Color(1.0f,1.0f,1.0f, 0.5f);

        // The camera's yaw is copied onto every fire plane later in this frame, so the planes turn
        // with the view instead of using LookAt.
        float player_angle = scene_camera.transform.localEulerAngles.y;
		// Wind from VisSky is divided by 30 before use. Example: a wind speed of 6 drifts smoke
		// and steam by 0.2 units per second and sparks by 0.4.
		float wind_xdir_temp = (vissky_system.wind_xspeed / 30.0f);
		float wind_zdir_temp = (vissky_system.wind_zspeed / 30.0f);

        // Emitting first puts this frame's droplets in the pool before the cooling checks, though
        // a new droplet still sits at its nozzle.
        create_water();

        //Berechnung Feuerausbreitung KEROSIN
        if (brennstoff == FireSystem.Brennstoff.KEROSIN)
        {
            // Each plane k heats every other plane j by deltaTime * table[k][j] * T_k / 250, where
            // T_k counts only when it is at least 20. Example: a starting point at 100 heats a
            // neighbour 1 unit away (factor 5) by 2 degrees per second, so a dormant plane at 0.3
            // lights after about 9.9 s and then heats its own neighbours in turn.
            for (k = 0; k < fireplanes_active; ++k)
            {
                float start_temperatur = fire_temperature[k];
                // Planes below 20 pass no heat, so dormant or doused planes never spread fire.
                if (start_temperatur < 20.0f)
                {
                    start_temperatur = 0.0f;
                }
                for (j = 0; j < fireplanes_active; ++j)
                {
                    if (j != k) //Position des Feuers mit den kuehleren nachbarn vergleichen
                    {
                        fire_temperature[j] += (Time.deltaTime * (fire_heating_table[k * MAX_FIRE_PLANES + j])) * (start_temperatur / 250.0f);
                        // Kerosene temperatures are capped at 300.
                        if (fire_temperature[j] >= 300.0f)
                        {
                            fire_temperature[j] = 300.0f;
                        }
                        // Visibility and size for j are rewritten on every pass k from its current
                        // temperature; below 20 the object is hidden and its last size kept. Size
                        // is (T - 20) / 80, giving 1 at 100 and 3.5 at the cap.
                        if (fire_temperature[j] >= 20.0f)
                        {
                            fire_object[j].active = true;
                            fire_size[j] = (fire_temperature[j] - 20.0f) / (100.0f - 20.0f);
                        }
                        else
                        {
                            fire_object[j].active = false;
                        }
                    }
                }
                // In the needle mission water does not cool the fire; that mission ends through
                // GameGlobals.nadel_mission_timer further below.
                if (GameGlobals.nadel_mission_active == false)
                {
                    // A stride of 8 from the rotating offset tests 128 of the 1024 droplet slots
                    // per fire plane each frame, so each droplet is checked once every eight
                    // frames.
                    for (j = frame_delay_water_check; j < MAX_WATER_PLANES; j += 8)
                    {
                        if (water_active[j] == true)
                        {
                            // Squared distance, compared with 5, means a droplet within about 2.24
                            // units of the fire plane's world position cools it.
                            water_feuer_distance = ((fire_object[k].transform.position.x - water_xpos[j]) * (fire_object[k].transform.position.x - water_xpos[j])) +
                                                   ((fire_object[k].transform.position.y - water_ypos[j]) * (fire_object[k].transform.position.y - water_ypos[j])) +
                                                   ((fire_object[k].transform.position.z - water_zpos[j]) * (fire_object[k].transform.position.z - water_zpos[j]));
                            if (water_feuer_distance < 5.0f)
                            {
                                // Cooling scales with the droplet's remaining energy: energy 8 at
                                // deltaTime 1/60 removes about 2.1 degrees per check. Each hit
                                // also drains the droplet by 2 energy per second on top of its
                                // normal 1.
                                fire_temperature[k] -= (Time.deltaTime * water_energy[j] * 16); //16
                                water_energy[j] -= Time.deltaTime * 2.0f;
                                // Range(0, 100) yields 0..99, so >= 80 spawns steam on 20% of
                                // hits.
                                if (UnityEngine.Random.Range(0, 100) >= 80)
                                {
                                    create_new_watersmoke_plane(k);
                                }
                            }
                        }
                    }
                }
            }
        }

        //Berechnung Feuerausbreitung RESTMUELL
        if (brennstoff == FireSystem.Brennstoff.RESTMUELL)
        {
            // Residual waste uses the same scheme with divisor 200, cap 190 and size (T - 20) /
            // 120. Example: a starting point at 50 heats a neighbour 1 unit away by 1.25 degrees
            // per second, lighting a dormant plane after about 15.8 s. At the cap the size is
            // about 1.42.
            for (k = 0; k < fireplanes_active; ++k)
            {
                float start_temperatur = fire_temperature[k];
                if (start_temperatur < 20.0f)
                {
                    start_temperatur = 0.0f;
                }
                for (j = 0; j < fireplanes_active; ++j)
                {
                    if (j != k) //Position des Feuers mit den kuehleren nachbarn vergleichen
                    {
                        fire_temperature[j] += (Time.deltaTime * (fire_heating_table[k * MAX_FIRE_PLANES + j])) * (start_temperatur / 200.0f);
                        if (fire_temperature[j] >= 190.0f)
                        {
                            fire_temperature[j] = 190.0f;
                        }
                        if (fire_temperature[j] >= 20.0f)
                        {
                            fire_object[j].active = true;
                            fire_size[j] = (fire_temperature[j] - 20.0f) / (140.0f - 20.0f);
                        }
                        else
                        {
                            fire_object[j].active = false;
                        }
                    }
                }
                if (GameGlobals.nadel_mission_active == false)
                {
                    for (j = frame_delay_water_check; j < MAX_WATER_PLANES; j += 8)
                    {
                        if (water_active[j] == true)
                        {
                            water_feuer_distance = ((fire_object[k].transform.position.x - water_xpos[j]) * (fire_object[k].transform.position.x - water_xpos[j])) +
                                                   ((fire_object[k].transform.position.y - water_ypos[j]) * (fire_object[k].transform.position.y - water_ypos[j])) +
                                                   ((fire_object[k].transform.position.z - water_zpos[j]) * (fire_object[k].transform.position.z - water_zpos[j]));
                            if (water_feuer_distance < 5.0f)
                            {
                                fire_temperature[k] -= (Time.deltaTime * water_energy[j] * 16); //16
                                water_energy[j] -= Time.deltaTime * 2.0f;
                                if (UnityEngine.Random.Range(0, 100) >= 80)
                                {
                                    create_new_watersmoke_plane(k);
                                }
                            }
                        }
                    }
                }
            }
        }

        //Berechnung Feuerausbreitung ASCHENBECHER
        if (brennstoff == FireSystem.Brennstoff.ASCHENBECHER)
        {
            // Ashtray fires use divisor 220, cap 150 and size (T - 20) / 500, which reaches only
            // 0.26 at the cap. Example: a starting point at 25 heats a neighbour 1 unit away by
            // about 0.57 degrees per second, so a dormant plane needs about 34.7 s to light.
            for (k = 0; k < fireplanes_active; ++k)
            {
                float start_temperatur = fire_temperature[k];
                if (start_temperatur < 20.0f)
                {
                    start_temperatur = 0.0f;
                }
                for (j = 0; j < fireplanes_active; ++j)
                {
                    if (j != k) //Position des Feuers mit den kuehleren nachbarn vergleichen
                    {
                        fire_temperature[j] += (Time.deltaTime * (fire_heating_table[k * MAX_FIRE_PLANES + j])) * (start_temperatur / 220.0f); //220
                        if (fire_temperature[j] >= 150.0f)
                        {
                            fire_temperature[j] = 150.0f;
                        }
                        if (fire_temperature[j] >= 20.0f)
                        {
                            fire_object[j].active = true;
                            fire_size[j] = (fire_temperature[j] - 20.0f) / (520.0f - 20.0f); //520 -20
                        }
                        else
                        {
                            fire_object[j].active = false;
                        }
                    }
                }
                
                if (GameGlobals.nadel_mission_active == false)
                {
                    for (j = frame_delay_water_check; j < MAX_WATER_PLANES; j += 8)
                    {
                        if (water_active[j] == true)
                        {
                            water_feuer_distance = ((fire_object[k].transform.position.x - water_xpos[j]) * (fire_object[k].transform.position.x - water_xpos[j])) +
                                                   ((fire_object[k].transform.position.y - water_ypos[j]) * (fire_object[k].transform.position.y - water_ypos[j])) +
                                                   ((fire_object[k].transform.position.z - water_zpos[j]) * (fire_object[k].transform.position.z - water_zpos[j]));
                            // Ashtray planes are cooled only while at least 4, and steam appears
                            // on 25% of hits (75..99 of 0..99).
                            if ((water_feuer_distance < 5.0f) && (fire_temperature[k] >= 4.0f))
                            {
                                fire_temperature[k] -= (Time.deltaTime * water_energy[j] * 16); //16
                                water_energy[j] -= Time.deltaTime * 2.0f;
                                if (UnityEngine.Random.Range(0, 100) >= 75)
                                {
                                    create_new_watersmoke_plane(k);
                                }
                            }
                        }
                    }
                }
            }
        }

		// had_fire records whether any plane is at 20 or more after spreading and cooling; it
		// drives both the end-of-fire check and the danger checks.
		had_fire = false;
		for(i = 0;i < fireplanes_active;++i)
		{
			if ((fire_temperature[i] > 5.0f) && (fire_temperature[i] >= 20.0f))
			{
				had_fire = true;
                // Range(0, 50) yields 0..49: sparks fire on 10 of 50 values, a 20% chance per
                // burning plane per frame. Smoke needs at least 50 degrees and fires on 5 of 50
                // values, a 10% chance.
                if (UnityEngine.Random.Range(0, 50) >= 40)
                {
                    create_new_funken(i);
                }
                if (fire_temperature[i] >= 50.0f)
                {
                    if (UnityEngine.Random.Range(0, 50) >= 45)
                    {
                        create_new_smoke_plane(i);
                    }
                }
            }
		}

        // The needle mission is finished by its timer, not by temperatures: at or below 0 it marks
        // the mission done, closes the alarm and deletes the fire.
        if (GameGlobals.nadel_mission_active == true)
        {
            if (GameGlobals.nadel_mission_timer <= 0.0f) //Brand gelöscht
            {
                GameGlobals.nadel_mission_done = true;
                GameGlobals.alarm = false;
                GameGlobals.alarm_state = 4;
                Debug.Log("Feuer wurde gelöscht - Einsatz beendet");
                fire_sound_big.Stop();
                fire_sound_small.Stop();
                FireSystemDeleteFire();
                return;
            }
        }
        // The fire counts as out when no plane reaches 20 while the alarm is on in state 3 during
        // one of the listed fire-type missions. The alarm then moves to state 4, both sounds stop
        // and the planes are destroyed.
        if (had_fire == false && GameGlobals.alarm == true && 
              GameGlobals.alarm_state == 3 && (GameGlobals.feuer_mission_active == true || 
                                       GameGlobals.burning_mission_active == true || 
                                       GameGlobals.tanksicherungs_mission_burning == true || 
                                       GameGlobals.crash_mission_active == true ||
                                       GameGlobals.notlandung_mission_active == true))
		{
            GameGlobals.alarm = false;
            GameGlobals.alarm_state = 4;
            Debug.Log("Feuer wurde gelöscht - Einsatz beendet");
            fire_sound_big.Stop();
            fire_sound_small.Stop();
            FireSystemDeleteFire();
            
            return;
		}
        // Applies this frame's sizes and turns every plane, hidden ones included, to the camera's
        // yaw.
        for (i = 0; i < fireplanes_active; ++i)
        {
			fire_object[i].transform.eulerAngles = new Vector3 (0, player_angle, 0);
			fire_object [i].transform.localScale = new Vector3 (fire_size [i], fire_size [i], fire_size [i]);
        }
        // Each active smoke plane is drawn at its stored position and then advanced, so the drawn
        // position trails the stored state by one frame. It grows by 1 per second and drifts with
        // its own speed plus the wind.
        for(i=0; i < MAX_SMOKE_PLANES; i++)
        {
            if (smoke_active[i] == true)
            {
                smoke_object[i].transform.LookAt(scene_camera.transform);
                smoke_object[i].transform.position = new Vector3(smoke_xpos[i], smoke_ypos[i], smoke_zpos[i]);
                smoke_object[i].transform.localScale = new Vector3(smoke_size[i], smoke_size[i], smoke_size[i]);
                smoke_size[i] += Time.deltaTime * 1.0f;
                smoke_xpos[i] += Time.deltaTime * smoke_xspeed[i];
                smoke_ypos[i] += Time.deltaTime * smoke_yspeed[i];
                smoke_zpos[i] += Time.deltaTime * smoke_zspeed[i];
				smoke_xpos[i] += Time.deltaTime * wind_xdir_temp;
				smoke_zpos[i] += Time.deltaTime * wind_zdir_temp;
                smoke_lifetime[i] -= Time.deltaTime * 1.0f;
                // An expired slot is freed and its object destroyed; the stored fields are
                // overwritten by the next spawn.
                if (smoke_lifetime[i] < 0.0f)
                {
                    smoke_active[i] = false;
                    Destroy(smoke_object[i]);
                }
                else
                {
                    // In the last second alpha is lifetime / 4, falling from 0.25 to 0 and close
                    // to the 0.20 to 0.25 set at spawn.
                    if (smoke_lifetime[i] < 1.0f)
                    {
                        Color temp2 = new Color(1.0f, 1.0f, 1.0f, smoke_lifetime[i] / 4.0f);
                        smoke_renderer[i].transform.renderer.material.SetColor("_TintColor", temp2);
                    }
                }
            }
        }

        // Sparks move like smoke but drift with twice the wind, keep their spawn scale and vanish
        // without fading when their lifetime runs out.
        for (i = 0; i < MAX_FUNKEN; i++)
        {
            if (funken_active[i] == true)
            {
                funken_object[i].transform.LookAt(scene_camera.transform);
                funken_object[i].transform.position = new Vector3(funken_xpos[i], funken_ypos[i], funken_zpos[i]);
                funken_xpos[i] += Time.deltaTime * funken_xspeed[i];
                funken_ypos[i] += Time.deltaTime * funken_yspeed[i];
                funken_zpos[i] += Time.deltaTime * funken_zspeed[i];
				funken_xpos[i] += Time.deltaTime * wind_xdir_temp * 2.0f;
				funken_zpos[i] += Time.deltaTime * wind_zdir_temp * 2.0f;
                funken_lifetime[i] -= Time.deltaTime * 1.0f;
                if (funken_lifetime[i] < 0.0f)
                {
                    funken_active[i] = false;
                    Destroy(funken_object[i]);
                }
            }
        }

        // Steam moves and grows like smoke. In its last second alpha is lifetime / 16, continuing
        // from the 0.0625 set at spawn down to 0.
        for (i = 0; i < MAX_WATERSMOKE_PLANES; i++)
        {
            if (watersmoke_active[i] == true)
            {
                watersmoke_object[i].transform.LookAt(scene_camera.transform);
                watersmoke_object[i].transform.position = new Vector3(watersmoke_xpos[i], watersmoke_ypos[i], watersmoke_zpos[i]);
                watersmoke_object[i].transform.localScale = new Vector3(watersmoke_size[i], watersmoke_size[i], watersmoke_size[i]);
                watersmoke_size[i] += Time.deltaTime * 1.0f;
                watersmoke_xpos[i] += Time.deltaTime * watersmoke_xspeed[i];
                watersmoke_ypos[i] += Time.deltaTime * watersmoke_yspeed[i];
                watersmoke_zpos[i] += Time.deltaTime * watersmoke_zspeed[i];
                watersmoke_xpos[i] += Time.deltaTime * wind_xdir_temp;
                watersmoke_zpos[i] += Time.deltaTime * wind_zdir_temp;
                watersmoke_lifetime[i] -= Time.deltaTime * 1.0f;
                if (watersmoke_lifetime[i] < 0.0f)
                {
                    watersmoke_active[i] = false;
                    Destroy(watersmoke_object[i]);
                }
                else
                {
                    if (watersmoke_lifetime[i] < 1.0f)
                    {
                        Color temp2 = new Color(0.5f, 0.5f, 0.5f, watersmoke_lifetime[i] / 16.0f);
                        watersmoke_renderer[i].transform.renderer.material.SetColor("_TintColor", temp2);
                    }
                }
            }
        }


        // Droplets fly ballistically: y speed drops by 4.5 each second while energy falls by 1 per
        // second as their life.
        for (i = 0; i < MAX_WATER_PLANES; i++)
        {
            if (water_active[i] == true)
            {
                water_xpos[i] += Time.deltaTime * water_xspeed[i];
                water_ypos[i] += Time.deltaTime * water_yspeed[i];
                water_zpos[i] += Time.deltaTime * water_zspeed[i];
                water_yspeed[i] -= Time.deltaTime * 4.5f;
                // Wind affects droplets only when player_using is FIRE_HOSE.
                if (GameGlobals.player_using == GameGlobals.PLAYER_USING.FIRE_HOSE)
                {
                    water_xpos[i] += Time.deltaTime * wind_xdir_temp;
                    water_zpos[i] += Time.deltaTime * wind_zdir_temp;
                }
                water_size[i] += Time.deltaTime * 1.0f;
                water_energy[i] -= Time.deltaTime * 1.00f;
                // On reaching y <= 0, a droplet with at least 0.5 energy left leaves a puddle 30%
                // of the time (70..99 of 0..99), passing its energy on as the puddle's life. Its
                // own energy is then zeroed so the check below destroys it in this frame.
                if (water_ypos[i] <= 0.0f)
                {    
                    if (water_energy[i] >= 0.5f)
                    {
                        if (UnityEngine.Random.Range(0, 100) >= 70)
                        {
                            create_new_waterground_plane(water_xpos[i], water_zpos[i], water_energy[i]);
                        }
                    }
                    water_energy[i] = 0.0f;
                }
                water_object[i].transform.LookAt(scene_camera.transform);
                water_object[i].transform.position = new Vector3(water_xpos[i], water_ypos[i], water_zpos[i]);
                water_object[i].transform.localScale = new Vector3(water_size[i], water_size[i], water_size[i]);
                // tempcolor1 is shared across droplets; only its alpha is changed before each
                // SetColor.
                tempcolor1.a = water_alpha[i];
                water_renderer[i].transform.renderer.material.SetColor("_TintColor", tempcolor1);
                // Alpha falls by 1.1 per second but is held at 0.05, so long-lived droplets stay
                // faintly visible until their energy runs out.
                water_alpha[i] -= Time.deltaTime * 1.1f;
                if (water_alpha[i] <= 0.05)
                {
                    water_alpha[i] = 0.05f;
                }

                if (water_energy[i] <= 0.00f)
                {
                    water_active[i] = false;
                    Destroy(water_object[i]);
                }
            }
        }


        // Puddles lose 1 energy per second and are destroyed at 0. From 5 down their alpha is
        // energy / 10, going from 0.5 to 0; above 5 the template material's tint is left
        // unchanged.
        for (i = 0; i < MAX_WATERGROUND_PLANES; i++)
        {
            if (waterground_active[i] == true)
            {
				waterground_energy[i] -= Time.deltaTime * 1.0f;
                if (waterground_energy[i] <= 0.00f)
                {
                    waterground_active[i] = false;
                    Destroy(waterground_object[i]);
                }
                else
                if (waterground_energy[i] <= 5.00f)
                {
                    tempcolor2.a = ((waterground_energy[i] / 5.0f)/2);
                    waterground_renderer[i].transform.renderer.material.SetColor("_TintColor", tempcolor2);
                }
            }
        }

        //Feuerberechnung
        if (had_fire == true)
        {
            // Averages x and z over the planes at 20 or more. Both sound objects move to that
            // point and keep their own heights.
            feuer_xpos = 0.0f;
            feuer_zpos = 0.0f;
            int feuer_summe = 0;
            for (i = 0; i < fireplanes_active; ++i)
            {
                if (fire_temperature[i] >= 20.0f)
                {
                    feuer_xpos += fire_object[i].transform.position.x;
                    feuer_zpos += fire_object[i].transform.position.z;
                    feuer_summe++;
                }
            }

            if (feuer_summe >= 1)
            {
                feuer_xpos /= feuer_summe;
                feuer_zpos /= feuer_summe;
                fire_sound_big_obj.transform.position = new Vector3(feuer_xpos, fire_sound_big_obj.transform.position.y, feuer_zpos);
                fire_sound_small_obj.transform.position = new Vector3(feuer_xpos, fire_sound_small_obj.transform.position.y, feuer_zpos);
            }
            else
            {
                // With no qualifying plane, the centre is put 20000 units out on both axes and the
                // sounds stay where they are.
                feuer_xpos = 20000.0f;
                feuer_zpos = 20000.0f;
            }

            // Crash missions skip the distance log and all danger checks.
            if (GameGlobals.crash_mission_active == true)
            {
                return;
            }
            if (show_distance == true)
            {
                // Distance is measured to the centre at height 0 and logged every frame while the
                // preset asks for it.
                water_feuer_distance = Vector3.Distance(player.transform.position, new Vector3(feuer_xpos, 0.0f, feuer_zpos));
                Debug.Log("distance player to fire: " + water_feuer_distance);
            }

            
            // On foot, the player's distance to the centre at height 0 is compared with
            // danger_radius. Inside it, the danger bar rises by 5 per second until it reaches its
            // maximum, where it is clamped and the abort flag is set.
            if(GameGlobals.player_mode == GameGlobals.Player_Mode.LAUFEN) //Prüfe ob Spieler im Brandradius ist
            {
                if (Vector3.Distance(player.transform.position, new Vector3(feuer_xpos, 0.0f, feuer_zpos)) < danger_radius)
                {
                    GameGlobals.danger_player_was_in_fire = true;
                    GameGlobals.danger_energybar_energy = GameGlobals.danger_energybar_energy + (Time.deltaTime * 5.0f);
                    if (GameGlobals.danger_energybar_energy >= GameGlobals.danger_energybar_energy_max)
                    {
                        GameGlobals.danger_energybar_energy = GameGlobals.danger_energybar_energy_max;
                        GameGlobals.danger_abort_mission = true; //Mission abbrechen
                    }
                }
            }
            else
            {
                // Maps GameGlobals.player_vehicle_today to a vehicle found in Awake; any value not
                // listed falls through to florian_11.
                GameObject akt_check_vehicle;
                //Vehicle Spieler Distance Check
                if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F01)
                {
                    akt_check_vehicle = florian_01;
                }
                else
                    if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.EINSATZLEITUNG_F02)
                    {
                        akt_check_vehicle = florian_02;
                    }
                    else
                        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F03)
                        {
                            akt_check_vehicle = florian_03;
                        }
                        else
                            if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F04)
                            {
                                akt_check_vehicle = florian_04;
                            }
                            else
                                if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F05)
                                {
                                    akt_check_vehicle = florian_05;
                                }
                                else
                                    if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.TLF_F06)
                                    {
                                        akt_check_vehicle = florian_06;
                                    }
                                    else
                                        if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F09)
                                        {
                                            akt_check_vehicle = florian_09;
                                        }
                                        else
                                            if (GameGlobals.player_vehicle_today == GameGlobals.PLAYER_VEHICLE_TODAY.PANTHER_F10)
                                            {
                                                akt_check_vehicle = florian_10;
                                            }
                                            else
                                            {
                                                akt_check_vehicle = florian_11;
                                            }

                // The vehicle's own radius is added to danger_radius: 2 for command cars, 4 for
                // TLF and 6 for all others. Example: with danger_radius 10, a Panther is inside at
                // less than 16 units.
                float akt_vehicle_radius;
                if (akt_check_vehicle == florian_01 || akt_check_vehicle == florian_02)
                {
                    akt_vehicle_radius = 2.0f;
                }
                else
                    if (akt_check_vehicle == florian_03 || akt_check_vehicle == florian_04 || akt_check_vehicle == florian_05 || akt_check_vehicle == florian_06)
                    {
                        akt_vehicle_radius = 4.0f;
                    }
                    else
                    {
                        akt_vehicle_radius = 6.0f;
                    }


                // In range, the vehicle feeds the same danger bar at the same 5 per second as on
                // foot, with the same clamp and abort flag.
                if (Vector3.Distance(akt_check_vehicle.transform.position, new Vector3(feuer_xpos, 0.0f, feuer_zpos)) < danger_radius + akt_vehicle_radius)
                {
                    GameGlobals.danger_vehicle_was_in_fire = true;
                    GameGlobals.danger_energybar_energy = GameGlobals.danger_energybar_energy + (Time.deltaTime * 5.0f);
                    if (GameGlobals.danger_energybar_energy >= GameGlobals.danger_energybar_energy_max)
                    {
                        GameGlobals.danger_energybar_energy = GameGlobals.danger_energybar_energy_max;
                        GameGlobals.danger_abort_mission = true; //Mission abbrechen
                    }
                }
            }
            
            
        }


    }


}
