using UnityEngine;

/// <summary>
/// Scatters billboard trees and grass at random spots whose pixel in plant_position_map passes an
/// alpha test. It creates or destroys each plant by camera distance, checking one sixteenth of them
/// per frame.
/// </summary>
public class PlantCreationSystem : MonoBehaviour {
	
public Texture2D plant_position_map;
public enum MAP_ORIENTATION {TOP_VIEW, BOTTOM_VIEW}
public MAP_ORIENTATION map_orientation;
public float MAP_X_LEFT;
public float MAP_X_RIGHT;
public float MAP_Z_TOP;
public float MAP_Z_BOTTOM;
public float ground_y_pos;
public bool generate_trees;
public bool generate_grass;
public GameObject viewport_camera;
public Texture2D editor_image;

/// <summary>
/// Start keeps sampling until exactly this many positions pass the alpha test. The map therefore
/// needs fully opaque pixels for trees, and non-transparent pixels for grass, or Start never
/// returns.
/// </summary>
public int MAX_2D_TREES = 10000;
public float tree_view_distance = 300.0f;
public int MAX_2D_GRASS = 20000;
public float grass_view_distance = 120.0f;
public bool trees_random_scale;
public float trees_scale = 2.0f;
public float trees_scale_min = 0.8f;
public float trees_scale_max = 3.0f;

float XRANGE;
float ZRANGE;
/// <summary>
/// Holds the squared view distance, so Update needs no square root per plant. For example, 300
/// gives 90000.
/// </summary>
float tree_view_distance_quad;
float grass_view_distance_quad;
/// <summary>
/// Cycles 0..15. A plant index is checked only in the frame where i &amp; 15 equals this value.
/// </summary>
int update_frame;

GameObject tree_2d_0001;
GameObject tree_2d_0002;
GameObject tree_2d_0003;
GameObject tree_2d_0004;
GameObject tree_2d_0005;
GameObject tree_2d_0006;
GameObject tree_2d_0007;
GameObject tree_2d_0008;
GameObject grass_2d_0001;
GameObject grass_2d_0002;
GameObject grass_2d_0003;
GameObject grass_2d_0004;
GameObject grass_2d_0005;

float[] tree_xpos; 
float[] tree_zpos; 
Vector3[] tree_pos; 
Vector3[] tree_scale; 
GameObject[] tree_obj; 
int[] tree_type; 
bool[] tree_status; 

float[] grass_xpos; 
float[] grass_zpos; 
Vector3[] grass_pos; 
GameObject[] grass_obj; 
int[] grass_type; 
bool[] grass_status; 

int plant_position_map_width;
int plant_position_map_height;

void Awake () {

	// Error checks: null:
	// 	Plant Creation Map
	if (plant_position_map == null) 
	{
		Debug.Log ("Plant Creation System: Missing Plant_position_map. Please add the map in the inspector. Script will be terminated."); 
		Destroy (gameObject);
		return;
	}
	// Error checks: null:
	// 	scales for the X/Z of the plant placement map
	if (MAP_X_LEFT == 0 && MAP_X_RIGHT == 0 && MAP_Z_TOP == 0 && MAP_Z_BOTTOM == 0) 
	{
		Debug.Log ("Plant Creation System: Missing scales for Plant_position_map. Please add the values in the inspector. Script will be terminated."); 
		Destroy (gameObject);
		return;
	}
	// Error checks: null:
	// 	viewport camera
	if (viewport_camera == null) 
	{
		Debug.Log ("Plant Creation System: Missing Viewport_position_object. Object is needed for view-distance calculation. Please add the object in the inspector. Script will be terminated.");
		Destroy (gameObject);
		return;
	}
	// Error checks: 0-integers/distances:
	// 	MAX_2D_TREES
	if (MAX_2D_TREES == 0 && generate_trees == true)
	{
		Debug.Log ("Plant Creation System: Trees are enabled, but max_trees is set to 0. Tree creation will be deactivated.");
		generate_trees = false;
	}
	// Error checks: 0-integers/distances:
	// 	MAX_2D_GRASS
	if (MAX_2D_GRASS == 0 && generate_grass == true)
	{
		Debug.Log ("Plant Creation System: Grass is enabled, but max_grass is set to 0. Grass creation will be deactivated.");
		generate_grass = false;
	}
	// Error checks: 0-integers/distances:
	// 	tree_view_distance
	if (tree_view_distance == 0 && generate_trees == true)
	{
		Debug.Log ("Plant Creation System: Tree view distance is set to 0. Trees will never been drawn. Change the distance in the inspector");
		generate_trees = false;
	}
	// Error checks: 0-integers/distances:
	// 	grass_view_distance
	if (grass_view_distance == 0 && generate_grass == true)
	{
		Debug.Log ("Plant Creation System: Grass view distance is set to 0. Grass will never been drawn. Change the distance in the inspector");
		generate_grass = false;
	}	
	// Error check: tree and grass generation turned off
	if (generate_grass == false && generate_trees == false)
	{
		Debug.Log ("Plant Creation System: Trees and grass are disabled. Script is unused.");
	}
		
	// assign the prefabs directly; fastes was
	tree_2d_0001 = transform.Find("tree_2d_0001").gameObject;
	tree_2d_0002 = transform.Find("tree_2d_0002").gameObject;
	tree_2d_0003 = transform.Find("tree_2d_0003").gameObject;
	tree_2d_0004 = transform.Find("tree_2d_0004").gameObject;
	tree_2d_0005 = transform.Find("tree_2d_0005").gameObject;
	tree_2d_0006 = transform.Find("tree_2d_0006").gameObject;
	tree_2d_0007 = transform.Find("tree_2d_0007").gameObject;
	tree_2d_0008 = transform.Find("tree_2d_0008").gameObject;
	grass_2d_0001 = transform.Find("grass_2d_0001").gameObject;
	grass_2d_0002 = transform.Find("grass_2d_0002").gameObject;
	grass_2d_0003 = transform.Find("grass_2d_0003").gameObject;
	grass_2d_0004 = transform.Find("grass_2d_0004").gameObject;
	grass_2d_0005 = transform.Find("grass_2d_0005").gameObject;

	// calculate the tree and grass density map X/Z range
	if (map_orientation == MAP_ORIENTATION.BOTTOM_VIEW)
	{
		// Both branches give the same span, e.g. LEFT -500, RIGHT 500 gives XRANGE 1000. Start
		// divides by XRANGE and ZRANGE, so each pair of bounds must differ.
		XRANGE = -MAP_X_LEFT + MAP_X_RIGHT;
		ZRANGE = MAP_Z_TOP + -MAP_Z_BOTTOM;
	}
	else
	{
		XRANGE = MAP_X_RIGHT - MAP_X_LEFT;
		ZRANGE = MAP_Z_TOP - MAP_Z_BOTTOM;
	}
		
	tree_view_distance_quad = tree_view_distance * tree_view_distance;
	grass_view_distance_quad = grass_view_distance * grass_view_distance;

	plant_position_map_width = plant_position_map.width;
	plant_position_map_height = plant_position_map.height;
	
	// correction of the array size if generation was turned off
	if (generate_trees == false){ MAX_2D_TREES = 1; }
	if (generate_grass == false){ MAX_2D_GRASS = 1; }
		
	update_frame = 0;
}

void Start () {
	// init arrays and vars and pick the tree positions based on the alpha channel of the plant placement map
	tree_obj = new GameObject[MAX_2D_TREES]; 
	tree_xpos = new float[MAX_2D_TREES];
	tree_zpos = new float[MAX_2D_TREES];
	tree_pos = new Vector3[MAX_2D_TREES];
	tree_scale = new Vector3[MAX_2D_TREES];
	tree_type = new int[MAX_2D_TREES];
	tree_status = new bool[MAX_2D_TREES];

	int i;
	float scale_rand;
	float xpos_val;
	float zpos_val;
	int map_xpos;
	int map_zpos;
	if (generate_trees == true)
	{
		i = 0;
		while (i < MAX_2D_TREES)
		{
			// random position within the map range
			xpos_val = Random.value*XRANGE;
			zpos_val = Random.value*ZRANGE;
			map_xpos = (int)((xpos_val / XRANGE) * plant_position_map_width);
			map_zpos = (int)((zpos_val / ZRANGE) * plant_position_map_height);
						
			if (map_orientation == MAP_ORIENTATION.BOTTOM_VIEW)
			{
				Color pixel_val = plant_position_map.GetPixel(plant_position_map_width - map_xpos, plant_position_map_height - map_zpos);
				// Trees need alpha of exactly 1, while grass accepts any non-zero alpha.
				// Semi-transparent pixels therefore grow grass only.
				if (pixel_val.a == 1)
				{
					// create a random scale for the tree
					if (trees_random_scale == true)
					{
						scale_rand = Random.value * (trees_scale_max - trees_scale_min) + trees_scale_min;
					}
					else
					{
						scale_rand = trees_scale;
					}
					tree_scale[i] = new Vector3(scale_rand,scale_rand,scale_rand);
					
					// create object instance type
					tree_type[i] = (int)((Random.value * 100) % 8);
					
					// create X/Z position
					tree_xpos[i] = xpos_val + MAP_X_LEFT;
					tree_zpos[i] = zpos_val + MAP_Z_BOTTOM;
					tree_pos[i] = new Vector3(tree_xpos[i], ground_y_pos, tree_zpos[i]);
					// No instance exists yet. Update creates it once the camera comes within
					// range.
					tree_status[i] = false;
					tree_obj[i] = null;
					++i;
				}
			}
			else 
			{
				Color pixel_val = plant_position_map.GetPixel(map_xpos, plant_position_map_height - map_zpos);
				if (pixel_val.a == 1)
				{
					// create a random scale for the tree
					if (trees_random_scale == true)
					{
						scale_rand = Random.value * (trees_scale_max - trees_scale_min) + trees_scale_min;
					}
					else
					{
						scale_rand = trees_scale;
					}
					tree_scale[i] = new Vector3(scale_rand,scale_rand,scale_rand);
				
					// create object instance type
					tree_type[i] = (int)((Random.value * 100) % 8);			

					// create X/Z position
					tree_xpos[i] = xpos_val + MAP_X_LEFT;
					tree_zpos[i] = MAP_Z_TOP - zpos_val;
					tree_pos[i] = new Vector3(tree_xpos[i], ground_y_pos, tree_zpos[i]);
					tree_status[i] = false;
					tree_obj[i] = null;
					++i;
				}
			}
		}
	}

	// init arrays and vars and pick the grass positions based on the alpha channel of the plant placement map
	grass_obj = new GameObject[MAX_2D_GRASS]; 
	grass_xpos = new float[MAX_2D_GRASS];
	grass_zpos = new float[MAX_2D_GRASS];
	grass_pos = new Vector3[MAX_2D_GRASS];
	grass_type = new int[MAX_2D_GRASS];
	grass_status = new bool[MAX_2D_GRASS];
	
	if (generate_grass == true)
	{
		i = 0;
		while (i < MAX_2D_GRASS)
		{

			// random position within the map range
			xpos_val = Random.value*XRANGE;
			zpos_val = Random.value*ZRANGE;
			map_xpos = (int)((xpos_val / XRANGE) * plant_position_map_width);
			map_zpos = (int)((zpos_val / ZRANGE) * plant_position_map_height);
			if (map_orientation == MAP_ORIENTATION.BOTTOM_VIEW)
			{
				Color pixel_val = plant_position_map.GetPixel(plant_position_map_width - map_xpos, plant_position_map_height - map_zpos);
				if (pixel_val.a != 0)
				{
					// create object instance type
					grass_type[i] = (int)((Random.value * 100) % 5);
	
					// create X/Z position
					grass_xpos[i] = xpos_val + MAP_X_LEFT;
					grass_zpos[i] = zpos_val + MAP_Z_BOTTOM;
					grass_pos[i] = new Vector3(grass_xpos[i], ground_y_pos, grass_zpos[i]);
	
					// init with inactive
					grass_status[i] = false;
					grass_obj[i] = null;
	
					++i;
				}
			}
			else 
			{
				Color pixel_val = plant_position_map.GetPixel(map_xpos,plant_position_map_height - map_zpos);
				if (pixel_val.a != 0)
				{
					// create object instance type
					grass_type[i] = (int)((Random.value * 100) % 5);
	
					// create X/Z position
					grass_xpos[i] = xpos_val + MAP_X_LEFT;
					grass_zpos[i] = MAP_Z_TOP - zpos_val;
					grass_pos[i] = new Vector3(grass_xpos[i], ground_y_pos, grass_zpos[i]);
	
					// init with inactive
					grass_status[i] = false;
					grass_obj[i] = null;
	
					++i;	
				}
			}			
		}
	}	

}

void Update () {

	int i;
	float viewport_xpos = viewport_camera.transform.position.x;
	float viewport_zpos = viewport_camera.transform.position.z;
	float viewport_y_rotation = viewport_camera.transform.rotation.eulerAngles.y;

	// skip the plant handling while the camera is near the X/Z origin
	float abstand_ursprung;
	abstand_ursprung = Mathf.Sqrt(viewport_xpos * viewport_xpos + viewport_zpos * viewport_zpos);
	// While the camera is within 700 units of the X/Z origin, nothing is created or destroyed,
	// existing trees stop turning, and update_frame does not advance.
	if (abstand_ursprung < 700.0f) 
	{
		return;
	}
	
	// tree creation active
	if (generate_trees == true)
	{
		i = 0;
		while (i < MAX_2D_TREES)
		{
			// for a "staggered" performance: everytime one frame will be rendered, one 16th of tree indexes will we checked.
			if ((i & 15) == update_frame)
			{
				// distance check
				if (((tree_xpos[i] - viewport_xpos) * (tree_xpos[i] - viewport_xpos) + (tree_zpos[i] - viewport_zpos) * (tree_zpos[i] - viewport_zpos)) < tree_view_distance_quad)
				{
					// within view distance, create the tree object if it doesent exists
					if (tree_status[i] == false)
					{
						// create the random tree type
						switch(tree_type[i]){
						case 0:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0001); 
							break;
						case 1:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0002);
							break;
						case 2:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0003);
							break;
						case 3:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0004);
							break;
						case 4:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0005);
							break;
						case 5:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0006);
							break;
						case 6:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0007);
							break;
						default:
							tree_obj[i] = (GameObject) Instantiate(tree_2d_0008);
							break;
						}
						
						// assign the new object to the transform parent.
						tree_obj[i].transform.parent = gameObject.transform;
						tree_obj[i].transform.localPosition = tree_pos[i];
						tree_obj[i].transform.localScale = tree_scale[i];
						tree_status[i] = true;
					}
				}
				else
				{
					// out of view distance, remove tree object if it exists
					if (tree_status[i] == true)
					{
						// The status flag alone marks the slot as empty. The array keeps the
						// destroyed reference until the next creation overwrites it.
						tree_status[i] = false;
						Destroy(tree_obj[i]);
					}
				}
			}
			
			// rotate the trees towards the camera direction, since the trees do not rotate by themselves
			if (tree_status[i] == true)
			{
				tree_obj[i].transform.eulerAngles = new Vector3(0,viewport_y_rotation,0);
			}
			++i;
		}
	}
		
		
	// grass creation active
	if (generate_grass == true)
	{
		// for a "staggered" performance: everytime one frame will be rendered, one 16th of grass indexes will we checked.
		i = 0;
		while (i < MAX_2D_GRASS)
		{
			if ((i & 15) == update_frame)
			{
				if (((grass_xpos[i] - viewport_xpos) * (grass_xpos[i] - viewport_xpos) + (grass_zpos[i] - viewport_zpos) * (grass_zpos[i] - viewport_zpos)) < grass_view_distance_quad)
				{
					// within view distance, create the grass object if it doesent exists
					if (grass_status[i] == false)
					{
						// create the random grass type
						switch(grass_type[i]){
						case 0:
							grass_obj[i] = (GameObject) Instantiate(grass_2d_0001);
							break;
						case 1:
							grass_obj[i] = (GameObject) Instantiate(grass_2d_0002);
							break;
						case 2:
							grass_obj[i] = (GameObject) Instantiate(grass_2d_0003);
							break;
						case 3:
							grass_obj[i] = (GameObject) Instantiate(grass_2d_0004);
							break;
						default:
							grass_obj[i] = (GameObject) Instantiate(grass_2d_0005);
							break;
						}
	
						// assign the new object to the transform parent.
						grass_obj[i].transform.parent = gameObject.transform;
						grass_obj[i].transform.localPosition = grass_pos[i];
						// Grass has no per-instance scale; every blade gets this fixed size.
						grass_obj[i].transform.localScale = new Vector3(4, 2, 4);
						grass_status[i] = true;
					}
				}
				else
				{
					// out of view distance, remove grass object if it exists
					if (grass_status[i] == true)
					{
						grass_status[i] = false;
						Destroy(grass_obj[i]);
					}
				}	
			}
			++i;
		}
	}
	// Wraps 15 to 0, so each index is revisited every 16 frames. For example, index 37 (37 & 15 =
	// 5) is checked when update_frame is 5.
	update_frame = ((update_frame + 1)&(15));
}
}
