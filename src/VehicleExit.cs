/*
 * Finds a free spot beside a vehicle where the player can get out. CheckExit sweeps a player-sized
 * capsule sideways from this transform in the configured direction or directions, and on success
 * writes the spot and a yaw-only rotation into its ref arguments.
 */
using UnityEngine;

public class VehicleExit : MonoBehaviour
{
	public enum Direction
	{
		Left,
		Right,
		LeftAndRight
	};

	public Direction direction;

	public float sweepDistance = 1.5f;

	public float playerHeight = 2.0f;

	public float playerRadius = 0.5f;

	/// <summary>
	/// Returns false and leaves position and rotation unchanged when every side tried is blocked;
	/// LeftAndRight tries left first and right only if left fails.
	/// </summary>
	public bool CheckExit(ref Vector3 position, ref Quaternion rotation)
	{
		bool bRet = false;

		switch(direction)
		{
		case Direction.Left:
			bRet = CheckLeft(ref position, ref rotation);
			break;

		case Direction.Right:
			bRet = CheckRight(ref position, ref rotation);
			break;

		case Direction.LeftAndRight:

			bRet = CheckLeft(ref position, ref rotation);

			if(!bRet)
			{
				bRet = CheckRight(ref position, ref rotation);
			}

			break;

		}

		return bRet;
	}

	bool CheckLeft(ref Vector3 position, ref Quaternion rotation)
	{
		int fahrzeug_id = this.transform.root.gameObject.GetInstanceID();

		// p1 and p2 are the capsule's sphere centres, 1 unit above and below with the default
		// height, so with radius 0.5 the capsule is 3 units tall.
		Vector3 p1 = transform.position + 0.5f * playerHeight * Vector3.up;
		Vector3 p2 = transform.position - 0.5f * playerHeight * Vector3.up;

		RaycastHit[] hits = Physics.CapsuleCastAll(p1, p2, playerRadius, -transform.right, sweepDistance);

		// Trigger colliders do not block.
		bool bBlocked = hits.Length > 0;

		if(bBlocked)
		{
			bBlocked = false;
			for (int hitTi = 0; hitTi < hits.Length; hitTi++)
            {
				RaycastHit hit = hits[ hitTi];
				if( !hit.collider.isTrigger) {
					// Hits on any part of the vehicle's own hierarchy share its root and are
					// ignored, so the vehicle body does not block its own exit.
					int hit_id = hit.transform.root.gameObject.GetInstanceID();
					if( fahrzeug_id != hit_id) {
						bBlocked = true;
						break;
					}
				}
			}
		}
		
		
		if(!bBlocked)
		{
			position = transform.position - sweepDistance * transform.right;
			// Keeps only the yaw, so the player stands upright even when the vehicle is tilted.
			rotation = Quaternion.AngleAxis(transform.eulerAngles.y, Vector3.up);
		}

		// Success when we didn't hit any objects
		return !bBlocked;
	}

	bool CheckRight(ref Vector3 position, ref Quaternion rotation)
	{
		int fahrzeug_id = this.transform.root.gameObject.GetInstanceID();

		Vector3 p1 = transform.position + 0.5f * playerHeight * Vector3.up;
		Vector3 p2 = transform.position - 0.5f * playerHeight * Vector3.up;
		
		RaycastHit[] hits = Physics.CapsuleCastAll(p1, p2, playerRadius, transform.right, sweepDistance);
		
		bool bBlocked = hits.Length > 0;

		if(bBlocked)
		{
			bBlocked = false;
			for (int hitTi = 0; hitTi < hits.Length; hitTi++)
            {
				RaycastHit hit = hits[ hitTi];
				if( !hit.collider.isTrigger) {
					int hit_id = hit.transform.root.gameObject.GetInstanceID();
					if( fahrzeug_id != hit_id) {
						bBlocked = true;
						break;
					}
				}
			}
		}

		if(!bBlocked)
		{
			position = transform.position + sweepDistance * transform.right;
			rotation = Quaternion.AngleAxis(transform.eulerAngles.y, Vector3.up);
		}
		
		// Success when we didn't hit any objects
		return !bBlocked;
	}
}
