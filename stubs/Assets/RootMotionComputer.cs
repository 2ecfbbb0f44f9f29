// Stand-in for the Mixamo root motion package (RootMotionComputer and its enums), not the real
// thing: blank clips carry no root motion, so deltaPosition stays zero.
using UnityEngine;

public enum RootMotionComputationMode
{
	ZTranslation
}

// Movement modes of the package's demo walker (RootMotionCharacter).
public enum MovementMode
{
	Normal
}

public class RootMotionComputer : MonoBehaviour
{
	public bool applyMotion = true;
	public bool isManagedExternally = false;
	public RootMotionComputationMode computationMode = RootMotionComputationMode.ZTranslation;
	// Root displacement of the last computation, in the character's local space.
	public Vector3 deltaPosition = Vector3.zero;

	public void Initialize()
	{
		deltaPosition = Vector3.zero;
	}

	public void ComputeRootMotion()
	{
		deltaPosition = Vector3.zero;
		if (applyMotion)
			transform.position = transform.position + transform.TransformDirection(deltaPosition);
	}

	void LateUpdate()
	{
		// When no outside script drives the computer, it runs itself once per frame.
		if (!isManagedExternally)
			ComputeRootMotion();
	}
}
