/*
 * Steers a Ship into its radar target so the child Bomb goes off. Start copies the ship's group to
 * the bomb, arms it with Cock and launches fightTask. Every 0.4 s fightTask refreshes the target,
 * leads it with Ballistics.GetCollision and sets turnSpeed in proportion to the heading error, or
 * to zero when there is no target. BombExploded crushes the ship.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Guarantees the Ship that Start casts from GetComponent exists.
/// </summary>
[RequireComponent(typeof(Ship))]
public class Kamikaze : UnityEngine.MonoBehaviour
{
	private Transform _transform;
	
	private Ship ship;
	private Target target;
	
	protected void Start ()
	{
		ship = (Ship)GetComponent(typeof(Ship));
		
		_transform = transform;
		
		Bomb bomb = (Bomb)GetComponentInChildren(typeof(Bomb));
		// The group is copied before Cock, so the bomb is armed with the ship's group already set.
		bomb.group = ship.group;
		bomb.Cock();
		
		StartCoroutine(fightTask());
	}
	
	protected void Update ()
	{
	}
	
	IEnumerator fightTask ()
	{
		yield return new WaitForSeconds(0.1f);
		
		while (true)
		{
			ship.radar.CheckTarget(ref target);
			
			if (target)
			{
				Vector3 myPos = _transform.position;
				
				Vector3 tarPos = target.position;
				
				Vector3 tarVel = target.GetVelocity();
				
				// The assumed closing speed is three times the faster of ship and target, so the
				// aim point stays closer to the target's current position.
				float sp = Mathf.Max(ship.GetSpeed(), tarVel.magnitude) * 3;

				tarPos = Ballistics.GetCollision(tarPos, tarVel, myPos, sp);

				Vector3 localTarget = _transform.InverseTransformPoint(tarPos);
				Vector3 localCurrent = Vector3.forward;
			
				ship.turnSpeed = calculateTurnSpeed(localCurrent, localTarget);
			}
			else
			{
				ship.turnSpeed = 0;
			}
			
			yield return new WaitForSeconds(0.4f);
		}
	}

	protected void BombExploded(Bomb bomb)
	{
		ship.Crush();
	}

	/// <summary>
	/// Computes headings in the xz plane with Atan2(x, z). Since current is always forward, from is
	/// 0. A target at local (1, 0, 1) gives π/4 ≈ 0.785, so the method returns about 1.571; targets
	/// on the left give negative values.
	/// </summary>
	private float calculateTurnSpeed (Vector3 current, Vector3 target)
	{
		float from = Mathf.Atan2(current.x, current.z);
		float to = Mathf.Atan2(target.x, target.z);

		float delta = to - from;
		
		return delta * 2;
	}
}
