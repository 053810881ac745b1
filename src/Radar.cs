/*
 * Keeps a list of nearby Target objects for the ship it belongs to, and answers questions about
 * them. Start finds the Target above this object as "me", then refills the list through
 * updateTargets every 3 seconds after a 2-second delay. Entries can be destroyed between
 * refreshes, so every query tests each target with Unity's bool conversion before using it.
 * Opponents are targets whose group is positive and differs from me.group; enemies also must not
 * have peace set. The fire-point queries aim at the spot that Ballistics.GetCollision predicts a
 * moving target will reach.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour
{
	private const float radius = 50.0f;
	/// <summary>
	/// Squared form lets CheckTarget compare squared distances without a square root; 2500 for a
	/// radius of 50.
	/// </summary>
	private const float sqrRadius = radius * radius;
	public  readonly List<Target> targets = new List<Target>(20);
	private Target me;
	private Transform myTransform;
	private SphereCollider coll;
	
	public Radar() {}
	
	// Use this for initialization
	void Start()
	{
		useGUILayout = false;
		myTransform = transform;
		me = GameObjectHelper.GetParentComponent<Target>(gameObject);
		// InvokeRepeating finds the method by its string name, so renaming updateTargets would
		// silently stop the refreshes.
		InvokeRepeating("updateTargets", 2f, 3f);
	}
	
	private void updateTargets()
	{
		// The list is rebuilt from scratch on each scan. A target with several colliders in range
		// is added once per collider, because nothing checks for duplicates.
		targets.Clear();
		Collider[] colliders = Physics.OverlapSphere(myTransform.position, radius, World.TARGET_MASK);
		foreach(Collider col in colliders) {
			Target target = GameObjectHelper.GetParentComponent<Target>(col);
			if(target != me) {
				targets.Add(target);
			}
		}
	}
	
	public bool HasOpponent()
	{
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group) {
				return true;
			}
		}
		return false;
	}
	
	public delegate void TargetHandler(Target target);
	
	public void EachOpponent(TargetHandler handler)
	{
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group) {
				handler(target);
			}
		}
	}
	
	public bool HasEnemies()
	{
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group && !target.peace) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Walks backwards so that RemoveAt shifts only entries that have already been visited.
	/// </summary>
	private void cleanupTargets()
	{
		for(int n = targets.Count-1; n >= 0; --n) {
			if(!targets[n]) {
				targets.RemoveAt(n);
			}
		}
	}

	/// <summary>
	/// Returns the real distance, not the squared one, to the farthest enemy, or 0 if there is
	/// none. Enemies at 3 and 4 units give 9 and 16 squared, so the result is 4.
	/// </summary>
	public float GetFarestEnemy()
	{
		float sqrMaxDist = 0f;
		
		Vector3 center = myTransform.position;
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group && !target.peace) {
				float dist = (target.position - center).sqrMagnitude;
				if(sqrMaxDist < dist) {
					sqrMaxDist = dist;
				}
			}
		}
		
		return Mathf.Sqrt(sqrMaxDist);
	}
	
	public Vector3 GetFirePoint(float distance, float speed)
    {
		Vector3 point;
		if(!GetFirePoint(distance, speed, out point)) {
			// On a miss the out point is only a unit side direction, so this turns it into a spot
			// half the range off that beam. With distance 14 that spot is 7 units to the side.
			point = myTransform.position + point * distance / 2f;
		}
		return point;
	}
	
	/// <summary>
	/// On success the point is the predicted hit position of the nearest qualifying opponent within
	/// distance and inside a broadside arc. Otherwise it is the right or left axis: the side of the
	/// last in-range opponent, or a random side if none was in range. The peace flag is not checked
	/// here.
	/// </summary>
	public bool GetFirePoint(float distance, float speed, out Vector3 point)
	{
		point = Vector3.zero;
		Vector3 defaultPoint = myTransform.right * Mathx.RandomSign;
		float maxSqrMagnitude = distance * distance;
		bool hited = false;
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group) {
				Vector3 collPos = Ballistics.GetCollision(target.position, target.GetVelocity(), myTransform.position, speed);
				Vector3 localPos = myTransform.InverseTransformPoint(collPos);
				// maxSqrMagnitude shrinks only when a shot is accepted, so each later target must
				// be closer than the last one chosen.
				if(localPos.sqrMagnitude < maxSqrMagnitude){
					// Angle from local +x (the right side) in the horizontal plane, folded to
					// 0–180. For localPos (10, 0, 2) this gives about 11.3°, which counts as
					// starboard broadside.
					float tarAngle = Mathf.Abs(Mathf.Atan2(localPos.z, localPos.x) * Mathf.Rad2Deg);
					if(tarAngle < 90) {
						defaultPoint = myTransform.right;
					} else {
						defaultPoint = -myTransform.right;
					}
					
					// Below 20° is off the right beam and above 160° is off the left beam. Targets
					// ahead or astern only set the side default.
					if(tarAngle < 20 || tarAngle > 160)
					{
						maxSqrMagnitude = localPos.sqrMagnitude;
						point = collPos;
						hited = true;
					}
				}
			}
		}
		if(!hited) {
			point = defaultPoint;
		}
		return hited;
	}
	
	/// <summary>
	/// Same search as GetFirePoint, but with no arc test, so it returns the nearest predicted hit
	/// point in any direction.
	/// </summary>
	public bool GetFirePointAround(float distance, float speed, out Vector3 point)
	{
		point = Vector3.zero;
		Vector3 defaultPoint = myTransform.right * Mathx.RandomSign;
		float maxSqrMagnitude = distance * distance;
		bool hited = false;
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group) {
				Vector3 collPos = Ballistics.GetCollision(target.position, target.GetVelocity(), myTransform.position, speed);
				Vector3 localPos = myTransform.InverseTransformPoint(collPos);
				if(localPos.sqrMagnitude < maxSqrMagnitude){
					maxSqrMagnitude = localPos.sqrMagnitude;
					point = collPos;
					hited = true;
				}
			}
		}
		if(!hited) {
			point = defaultPoint;
		}
		return hited;
	}
	
	/// <summary>
	/// Drops the given target if its group is 0 or it is more than 50 units away. Then, if no live
	/// target remains, the nearest opponent replaces it, which may be null. A kept target's group
	/// is not compared with me.group.
	/// </summary>
	public void CheckTarget(ref Target target)
	{
		if(target) {
			if(target.group == 0 || (target.position - myTransform.position).sqrMagnitude > sqrRadius) {
				target = null;
			}
		}
		
		if(!target) {
			target = GetNearestOpponent();
		}
	}
	
	public bool HasOpponentOnStrikeDistance(float range)
	{
		float sqrRange = range * range;
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group) {
				float dist = (target.position - myTransform.position).sqrMagnitude;
				if(dist < sqrRange) {
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// The starting bound is 10000 units squared, far beyond the 50-unit scan radius.
	/// </summary>
	public Target GetNearestOpponent()
	{
		float sqrMinDist = 100000000f;
		Target nearestTarget = null;
		foreach(Target target in targets) {
			if(target && target.group > 0 && target.group != me.group) {
				float sqrDist = (target.position - myTransform.position).sqrMagnitude;
				if(sqrDist < sqrMinDist) {
					nearestTarget = target;
					sqrMinDist = sqrDist;
				}
			}
		}
		return nearestTarget;
	}
	
	public void TargetDisable(Target target)
	{
		targets.Remove(target);
	}
	
}
