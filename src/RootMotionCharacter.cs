using UnityEngine;

/// <summary>
/// Moves a CharacterController by the Z translation that the root motion computer extracts from the
/// playing clips. A and D turn, W moves, and Shift runs.
/// </summary>
[AddComponentMenu("Mixamo/Demo/Root Motion Character")]
public class RootMotionCharacter : MonoBehaviour 
{
    public RootMotionComputer	computer;
    public CharacterController	character;
	public MovementMode			mode;
    public float				turningSpeed = 90f;
    
    // Initialization
    private void Start ()
    {   
        // Get the root motion computer in the character if none is specified
        if ( computer == null ) computer = GetComponent(typeof(RootMotionComputer)) as RootMotionComputer;
        
        // Get the character controller in the character if none is specified
        if ( character == null ) character = GetComponent(typeof(CharacterController)) as CharacterController;
        
        // Set the character to be externally syncronized
        computer.applyMotion = false; // This disables the automatic transform movement from within the root motion computer
        computer.isManagedExternally = true; // Sets that an outside script will be syncronizing the computer
        computer.computationMode = RootMotionComputationMode.ZTranslation; // We only need to compute Z translation for a cleaner, more reliable solution for motion
        // Runs after the settings above, so the computer starts with them.
        computer.Initialize(); // The computer assigns itself to the animation

        // Higher layer = takes precedence over lower layers
        animation["idle"].layer = 0;
        animation["idle"].wrapMode = WrapMode.Loop;
        
        animation["walk"].layer = 1;
        animation["walk"].wrapMode = WrapMode.Loop;
        
        animation["run"].layer = 1;
        animation["run"].wrapMode = WrapMode.Loop;

        animation["zombiewalk"].layer = 2;
        animation["zombiewalk"].wrapMode = WrapMode.Loop;
        
        // Play the idle animation
        animation.Play("idle");
    }
    
    // Called every frame; we get input and play animations here
    private void Update ()
    {
        float movementAmount = 0f;
        float runBlend = 0f;
        
        // Standard turning by A and D keys
        if ( Input.GetKey(KeyCode.A) ) transform.Rotate(Vector3.down, turningSpeed * Time.deltaTime);
        if ( Input.GetKey(KeyCode.D) ) transform.Rotate(Vector3.up, turningSpeed * Time.deltaTime);
        
        // Reset our animations at the start of a key press
		if ( Input.GetKeyDown(KeyCode.W) )
		{
			if ( animation["walk"].weight == 0f || animation["run"].weight == 0f ) // Prevent reset if we are tapping for turning
			{
            	animation["walk"].normalizedTime = 0f;
            	animation["run"].normalizedTime = 0f;
			}
        }
        
        // Basic movement controls
        if ( Input.GetKey(KeyCode.W) ) movementAmount = 1f;
        // With W and Shift held, run fades to weight 1 and walk to 0. Releasing W fades both to 0
        // over 0.5 s, leaving idle.
        if ( Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ) runBlend = 1f; 
        
        // Decide on the mode
        if ( mode == MovementMode.Normal )
        {
        	animation.Blend("run", movementAmount * runBlend, 0.5f);
        	animation.Blend("walk", movementAmount * (1f - runBlend), 0.5f);
        	// Keeps walk and run at the same normalized time, so blending between them stays in
        	// step.
        	animation.SyncLayer(1);
        }
        else
        {
			// Prevent reset if we are tapping for turning
			if ( Input.GetKeyDown(KeyCode.W) && animation["zombiewalk"].weight == 0f ) animation["zombiewalk"].normalizedTime = 0f; 
        	animation.Blend("zombiewalk", movementAmount, 0.5f);
        }
      	
    }

    // LateUpdate is called every frame, once per frame, after update has been called    
    private void LateUpdate ()
    {
        computer.ComputeRootMotion(); // Apply the usual root motion
        // SimpleMove takes a velocity, so the per-frame displacement is divided by the frame time.
        // For example, 0.05 units in 0.02 s gives 2.5 units per second.
        character.SimpleMove(transform.TransformDirection(computer.deltaPosition) / Time.deltaTime); // And override the position, converting into moving-space as necessary
    }
}
