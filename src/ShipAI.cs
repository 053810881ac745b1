/*
 * Drives a Ship while aiActive is set. About once a second, think refreshes ship.target and picks
 * a single task. The order is: runaway inside a restricted area, fight if there is a target and no
 * peace, follow a leader, or else sail the route. Tasks steer only by setting ship.turnSpeed,
 * which Ship smooths. When noWay is set, a task keeps turning the same way until the path clears,
 * then for about one second more, checking fire as it goes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


	[RequireComponent(typeof(Ship))]
	public class ShipAI : MonoBehaviour
	{
		private Transform myTransform;
		private Ship ship;
		public bool aiActive = true;
		public List<Vector3> route = new List<Vector3>();
		private string currentTask;
		private Transform restrictArea;
	
		public ShipAI() : base() { }
	
		public void Start()
		{
			this.useGUILayout = false;
			this.myTransform = this.transform;
			this.ship = base.GetComponent<Ship>();
			if (this.aiActive)
			{
				base.StartCoroutine(this.think());
			}
		}
	
		/// <summary>
		/// A task that is already current is not restarted, so it keeps its loop state.
		/// String-based StopCoroutine stops only coroutines started by name, which is why
		/// StartCoroutine also takes the string.
		/// </summary>
		private void setCurrentTask(string taskName)
		{
			if (taskName != this.currentTask)
			{
				if (this.currentTask != null)
				{
					base.StopCoroutine(this.currentTask);
				}
				this.currentTask = taskName;
				if (this.currentTask != null)
				{
					base.StartCoroutine(this.currentTask);
				}
			}
		}
	
		private IEnumerator think()
		{
			while (this.aiActive)
			{
				string taskName = "sailTask";
				this.ship.radar.CheckTarget(ref this.ship.target);
				if (this.restrictArea)
				{
					taskName = "runawayTask";
				}
				else if (this.ship.target && AbilityToFight())
				{
					taskName = "fightTask";
				}
				else if (this.ship.leader)
				{
					taskName = "followTask";
				}
				this.setCurrentTask(taskName);
				// A random 0.9–1 second wait keeps many AI ships from deciding on the same frame.
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.9f, 1f));
			}
			base.StopAllCoroutines();
			yield break;
		}
		
		private IEnumerator runawayTask()
		{
			Vector3 center = this.restrictArea.position;
			// Takes the part of the offset from the area center that lies along the ship's right
			// axis, so the ship turns sideways away from the center. The direction is fixed once,
			// when the task starts.
			Vector3 dir = Vector3.Project(this.myTransform.position + this.myTransform.forward - center, this.myTransform.right).normalized;
			while (this.restrictArea)
			{
				Vector3 pos = this.myTransform.position + dir;
				Vector3 localTarget = this.myTransform.InverseTransformPoint(pos);
				Vector3 localCurrent = Vector3.forward;
				this.ship.turnSpeed = this.calculateTurnSpeed(localCurrent, localTarget);
				yield return new WaitForSeconds(0.3f);
			}
			yield break;
		}
		
		private IEnumerator sailTask()
		{
			this.currentTask = "sailTask";
			yield return new WaitForSeconds(0.1f);
			while (this.route.Count > 0 && this.ship.leader == null)
			{
				Vector3 pos = this.route[0];
				Vector3 localTarget = this.myTransform.InverseTransformPoint(pos);
				Vector3 localCurrent = Vector3.forward;
				this.ship.turnSpeed = this.calculateTurnSpeed(localCurrent, localTarget);
				// Within 10 units (100 squared), the waypoint moves to the end of the list, so the
				// route loops for ever.
				if (localTarget.sqrMagnitude < 100f)
				{
					this.route.RemoveAt(0);
					this.route.Add(pos);
				}
				if (this.ship.noWay)
				{
					float turn = Mathf.Sign(this.ship.turnSpeed);
					while (this.ship.noWay)
					{
						this.ship.turnSpeed = turn;
						checkFire();
						yield return new WaitForSeconds(0.25f);
					}
					int i = 0;
					while (i < 4)
					{
						this.ship.turnSpeed = turn;
						checkFire();
						yield return new WaitForSeconds(0.25f);
						i++;
					}
				}
				yield return new WaitForSeconds(0.25f);
			}
			yield break;
		}
		
		private IEnumerator followTask()
		{
			this.currentTask = "followTask";
			yield return new WaitForSeconds(0.1f);
			if (this.ship.leader)
			{
				Transform leaderTransform = this.ship.leader.transform;
				while (this.ship.leader)
				{
					// Aims at a point 10 units behind the leader.
					Vector3 pos = leaderTransform.position - leaderTransform.forward * 10f;
					Vector3 localTarget = this.myTransform.InverseTransformPoint(pos);
					Vector3 localCurrent = Vector3.forward;
					this.ship.turnSpeed = this.calculateTurnSpeed(localCurrent, localTarget);
					if (this.ship.noWay)
					{
						float turn = Mathf.Sign(this.ship.turnSpeed);
						while (this.ship.noWay)
						{
							this.ship.turnSpeed = turn;
							checkFire();
							yield return new WaitForSeconds(0.25f);
						}
						int i = 0;
						while (i < 4)
						{
							this.ship.turnSpeed = turn;
							checkFire();
							yield return new WaitForSeconds(0.25f);
							i++;
						}
					}
					yield return new WaitForSeconds(0.25f);
				}
			}
			yield break;
		}
	
		private float calculateTurnSpeed(Vector3 current, Vector3 target)
		{
			float heading = Mathf.Atan2(current.x, current.z);
			float targetHeading = Mathf.Atan2(target.x, target.z);
			float error = targetHeading - heading;
			// The result is the heading error in radians, wrapped to the short way round, times
			// 2. Ship clamps it to the range -1 to 1.
			if (error > Mathf.PI) error -= 2f * Mathf.PI;
			else if (error < -Mathf.PI) error += 2f * Mathf.PI;
			return error * 2f;
		}
	
		private IEnumerator fightTask()
		{
			this.currentTask = "fightTask";
			float rotateTime = 0f;
			yield return new WaitForSeconds(0.1f);
			Ship ship = (Ship)base.GetComponent(typeof(Ship));
			Radar radar = ship.radar;
			// 80% of ball range, computed once when the task starts.
			float strikeDistance = ship.GetBallRange() * 0.8f;
			for (;;)
			{
				radar.CheckTarget(ref ship.target);
				if (ship.target)
				{
					Vector3 myPos = ship.position;
					Vector3 tarPos = ship.target.position;
					Vector3 tarVel = ship.target.GetVelocity();
					// Leads the target as if the shot moved at three times the faster of the two
					// ships.
					float speed = Mathf.Max(ship.GetSpeed(), tarVel.magnitude) * 3f;
					tarPos = Ballistics.GetCollision(tarPos, tarVel, myPos, speed);
					float baseMag = (tarPos - myPos).magnitude;
					Vector3 localTarget = this.myTransform.InverseTransformPoint(tarPos);
					Vector3 localCurrent = Vector3.forward;
					// Beyond strike distance the ship heads for the predicted point. Closer in, it
					// turns a broadside toward the point, and rotateTime counts up 0.25 per loop.
					if (baseMag > strikeDistance)
					{
						rotateTime = 0f;
					}
					else
					{
						rotateTime += 0.25f;
						if (rotateTime > 10f)
						{
							// Once more than 40 close loops have passed, the ship turns mostly
							// away and astern, until its turn input falls to 0.1 or below.
							Vector3 dir = Mathf.Sign(ship.turnSpeed) * this.myTransform.right - this.myTransform.forward * 5f;
							do
							{
								ship.turnSpeed = this.calculateTurnSpeed(this.myTransform.forward, dir);
								checkFire();
								yield return new WaitForSeconds(0.25f);
							}
							while (Mathf.Abs(ship.turnSpeed) > 0.1f);
							rotateTime = 0f;
						}
						// Uses whichever beam the target lies on as the axis to line up with it.
						if (localTarget.x > 0f)
						{
							localCurrent = Vector3.right;
						}
						else
						{
							localCurrent = Vector3.left;
						}
					}
					ship.turnSpeed = this.calculateTurnSpeed(localCurrent, localTarget);
				}
				else
				{
					ship.turnSpeed = 0f;
				}
				if (ship.noWay)
				{
					float turn = Mathf.Sign(ship.turnSpeed);
					while (ship.noWay)
					{
						ship.turnSpeed = turn;
						checkFire();
						yield return new WaitForSeconds(0.25f);
					}
					int i = 0;
					while (i < 4)
					{
						ship.turnSpeed = turn;
						checkFire();
						yield return new WaitForSeconds(0.25f);
						i++;
					}
				}
				checkFire();
				yield return new WaitForSeconds(0.25f);
			}
		}
	
		/// <summary>
		/// Fires only when not at peace, off cooldown, and with an opponent inside a broadside arc.
		/// </summary>
		private void checkFire()
		{
			Vector3 pos;
			if (!this.ship.peace && this.ship.CanFire() && this.ship.radar.GetFirePoint(this.ship.GetBallRange(), this.ship.GetBallSpeed(), out pos))
			{
				this.ship.FireKernel(pos);
			}
		}
	
		public bool AbilityToFight()
		{
			return !this.ship.peace;
		}
	
		public void Deactivate()
		{
			if (this.aiActive)
			{
				Ship ship = (Ship)base.GetComponent(typeof(Ship));
				ship.Remove();
			}
		}
		
		public void RestrictAreaEnter(Transform trans)
		{
			// Ships in World.MY_GROUP ignore restricted areas; any exit clears the area.
			if (this.ship.group != World.MY_GROUP)
			{
				this.restrictArea = trans;
			}
		}
		
		public void RestrictAreaExit(Transform trans)
		{
			this.restrictArea = null;
		}
	}
