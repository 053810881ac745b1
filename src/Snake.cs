/*
 * Drives a snake Target that swims along its local negative y axis while bobbing and turning about
 * world up at a rate its current task sets. Update records the head's path as a linked list of
 * points, newest first, and turns each bone to the heading stored at its distance behind the head,
 * so the body follows the head's track. Every 0.9 to 1 second think picks a task: steer away
 * inside a restrict area, steer to intercept a radar target, or steer round a looping route.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Snake : Target {
	
	public Transform rootBone;
	public Bone[] bones;
	public List<Vector3> route = new List<Vector3>();
	public float speed = 3.0f;
	
	/// <summary>
	/// Turns a look rotation by -90 degrees about up, so the bone's local x axis points along the
	/// heading.
	/// </summary>
	private static Quaternion rot = Quaternion.AngleAxis(-90, Vector3.up);
	private float lifetime = 0;
	private Point point;
	
	string currentTask;
	
	private Transform restrictArea;
	
	public Target target;

	private float turnSpeed;
	
	/// <summary>
	/// delta is the distance to next, the older neighbour; rotation is the heading from next to
	/// this point.
	/// </summary>
	public class Point {
		public Vector3 position;
		public float delta;
		public Point next;
		public Quaternion rotation;
	}
	
	public class Bone {
		public Transform transform;
		public float length;
		public float path;
	}
	
	protected override void Start () {
		base.Start();
		bones = getBones();
		point = new Point()
        {
		    position = rootBone.position
		};
		var p2 = new Point()
        {
		    position = rootBone.position
		};
		point.next = p2;
		
		StartCoroutine(think());
		
		route = PathHelper.RouteAroundPoint(_transform.position, 80.0f);
	}
	
	protected void OnDrawGizmos() {
		if (bones != null) {
			foreach (var b in bones) {
				Gizmos.DrawLine(b.transform.position, b.transform.position - b.transform.right * b.length);
			}
		}
	}
	
	/// <summary>
	/// Walks from rootBone through GetFirstChild until null. With lengths 2 and 3 the paths are 2
	/// and 5, and the last bone gets 6. rootBone must be set, or indexing the empty list fails.
	/// </summary>
	Bone[] getBones() {
		var a = new List<Bone>();
		for (var p = rootBone; p != null; p = p.GetFirstChild()) {
			var q = new Bone
			{
			    transform = p
			};
			a.Add(q);
		}
		var pa = 0.0f;
		for (var i = 0; i < a.Count - 1; i++) {
			var g0 = a[i];
			var g1 = a[i + 1];
			g0.length = (g0.transform.position - g1.transform.position).magnitude;
			pa += g0.length;
			g0.path = pa;
			var c = g0.transform.gameObject.AddComponent<SphereCollider>();
			c.radius = 1.3f;
		}
		a[a.Count-1].path = pa + 1;
		return a.ToArray();
	}
	
	/// <summary>
	/// Keeps the trail just longer than dist + 1, which is enough for the last bone.
	/// </summary>
	void removeTail(float dist) {
		var p = point;
		var d = 0.0f;
		while (p != null && p.next != null) {
			d += p.delta;
			if (d > dist + 1.0f) {
				p.next = null;
				break;
			}
			p = p.next;
		}
	}
	
	/// <summary>
	/// With d0 = 2, d = 3 and dist = 2.25, s is 0.75 and the blend lies mostly at p.rotation. Past
	/// the trail it returns false, and the bone keeps its rotation.
	/// </summary>
	bool getTargetRotation(float dist, out Quaternion rot) {
		var p = point;
		var d = 0.0f;
		while (p != null) {
			var d0 = d;
			if (p.next != null) {
			    d += p.delta;
		    }
			if (d0 < dist && d > dist) {
				var s = (d - dist) / (d - d0);
				rot = Quaternion.Lerp(p.next.rotation, p.rotation, s);
				return true;
			}
			p = p.next;
		}
		rot = Quaternion.identity;
		return false;
	}
	
	public float GetSpeed() {
		return speed;
	}
	
	private Quaternion lookXAt(Vector3 right) {
		return Quaternion.LookRotation(right) * rot;
	}
	
	protected void Update()
	{
		var deltaTime = Time.deltaTime;
		var dist = deltaTime*GetSpeed();
		lifetime += Time.deltaTime;
		var pos = transform.position;
		pos -= transform.up * dist;
		pos.y = Mathf.Cos(lifetime) * 1.5f - 0.5f;
		transform.position = pos;
		// turnSpeed is a signed yaw angle to the goal, scaled by 0.25, so the snake turns faster
		// the further off course it is.
		transform.RotateAround(Vector3.up,Time.deltaTime*turnSpeed*0.25f);
		var n = point.position - point.next.position;
		var d = n.magnitude;
		// The head point moves with the body until it is more than 0.5 from the previous sample;
		// then it is sealed and a new head is pushed.
		if (d > .5f) {
			point.delta = d;
			point.rotation = lookXAt(n);
			var newPoint = new Point()
			{
				next = point,
				position = pos
			};
			point = newPoint;
		}
		else {
			point.position = pos;
			point.delta = d;
			point.rotation = lookXAt(n);
			
		}
		
		removeTail(bones[bones.Length - 1].path);
		
		foreach (var t in bones) {
			Quaternion q;
			if (getTargetRotation(t.path, out q))
			{
				t.transform.rotation = q;
			}
		}
	}
	
	/// <summary>
	/// Starting tasks by name lets StopCoroutine stop them later; passing the current name does
	/// nothing.
	/// </summary>
	void setCurrentTask(string taskName) {
		if (taskName != currentTask) {
			if (currentTask != null) {
				StopCoroutine(currentTask);
			}
			currentTask = taskName;
			if (currentTask != null) {
				StartCoroutine(currentTask);
			}
		}
	}
	
	IEnumerator think() {
		while (true) {
			var taskName = "sailTask";
			radar.CheckTarget(ref target);
			if (restrictArea) {
				taskName = "runawayTask";	
			} else if (target) {
				taskName = "fightTask";
			}
			setCurrentTask(taskName);
			yield return new WaitForSeconds(Random.Range(0.9f,1));
		}
	}
	
	IEnumerator runawayTask() {
		var center = restrictArea.position;
		// Keeps only the part of the offset from the area's centre that lies along the right axis,
		// so the snake veers sideways away from it. The direction is fixed on entry, and a zero
		// projection gives no turning.
		var dir = Vector3.Project(_transform.position + _transform.forward - center, _transform.right).normalized;
		while (restrictArea) {
			var pos = _transform.position + dir;
			var localTarget = _transform.InverseTransformPoint(pos);
			var localCurrent = Vector3.forward;
			turnSpeed = calculateTurnSpeed(localCurrent, localTarget);
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	IEnumerator sailTask() {
		currentTask = "sailTask";
		yield return new WaitForSeconds(0.1f);
		while (route.Count > 0) {
			var pos = route[0];
			var localTarget = _transform.InverseTransformPoint(pos);
			var localCurrent = Vector3.forward;
			turnSpeed = calculateTurnSpeed(localCurrent, localTarget);
			// A waypoint within 10 units moves to the back, so the route repeats endlessly.
			if (localTarget.sqrMagnitude < 100) {
				route.RemoveAt(0);
				route.Add(pos);
			}
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	/// <summary>
	/// Yaw of target minus yaw of current, both taken from atan2(x, z). With current forward and
	/// target (1, 0, 1) it returns about 0.785, and with current forward the result always lies
	/// within -π to π.
	/// </summary>
	float calculateTurnSpeed(Vector3 current, Vector3 target) {
		var a = Mathf.Atan2(current.x, current.z);
		var t = Mathf.Atan2(target.x, target.z);
		return t - a;
	}
	
	IEnumerator fightTask() {
		print("start fight");
		currentTask = "fightTask";
		var rotateTime = 0.0f;
		yield return new WaitForSeconds(0.1f);
		while (true) {
			radar.CheckTarget(ref target);
			if (target) {
				var myPos = _transform.position;
				var tarPos = target.position;
				var tarVel = target.GetVelocity();
				// Aims at the intercept point that Ballistics.GetCollision returns, using three
				// times the faster of the two speeds.
				float sp = Mathf.Max(GetSpeed(), tarVel.magnitude) * 3;
				tarPos = Ballistics.GetCollision(tarPos, tarVel, myPos, sp);
				
				var localTarget = _transform.InverseTransformPoint(tarPos);
				var localCurrent = Vector3.forward;
				rotateTime += 0.25f;
				turnSpeed = calculateTurnSpeed(localCurrent, localTarget);
			} else {
				// Stops turning when there is no target.
				turnSpeed = 0;
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public void Deactivate() {
		Destroy(gameObject);
	}
	
	public void RestrictAreaEnter(Transform trans) {
		print("Restrict Area Enter");
		restrictArea = trans;
	}
	
	public void RestrictAreaExit(Transform trans) {
		restrictArea = null;
	}
}
