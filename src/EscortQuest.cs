/*
 * Spawns a ship near the player's ship at start, parented here and led by the player's ship. The
 * quest completes when that ship reaches this object's 50-unit trigger and fails if it is crushed.
 * On acceptance the quest begins and the escort's AI route is replaced by this single point, with
 * peace turned off and no leader.
 */
using UnityEngine;

public class EscortQuest : Quest {
	public Ship escortSource;
	private Ship escortTarget;
	
	private const float lifeK = 0.5F;
	
	protected override void Start() {
		base.Start();
		// Placed 10 units from the player's ship, so a ship must exist when Start runs; full
		// source life then replaces the lifeK-scaled value.
		escortTarget = CreateShip(escortSource, true, World.MY_GROUP, 10);
		escortTarget.life = escortSource.life;
		_sphere = gameObject.AddComponent<SphereCollider>();
		_sphere.isTrigger = true;
		_sphere.radius = 50;
		gameObject.layer = 10;
	}
	
	protected override void OnAccepted(Controller controller){
		print("Escort quest OnAccepted");
		base.OnAccepted(controller);
		Begin();
		
		// The escort prefab is expected to carry a ShipAI here, unlike the checked lookup in
		// CreateShip.
		ShipAI ai = escortTarget.GetComponent<ShipAI>();
		ai.route = new System.Collections.Generic.List<Vector3>();
		ai.route.Add(transform.position);
		escortTarget.peace = false;
		escortTarget.leader = null;
	}
	
	private SphereCollider _sphere;
	protected void OnTriggerEnter(Collider collider){
		if(escortTarget && collider.gameObject == escortTarget.gameObject){
			Complete();
		}
	}
	
	protected override void OnDrawGizmos() {
		base.OnDrawGizmos();
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(transform.position, 30);
	}
	
	protected void TargetCrushed(Target target){
		if(target == escortTarget){
			escortTarget = null;
			Fail();
		}
	}
	
	protected Ship CreateShip(Ship source, bool peace, int agroup, int radius){
		Transform root = transform;
		float rad = Random.Range(0, 2 * Mathf.PI);
		Vector3 pos = ship.position + new Vector3(Mathf.Sin(rad), 0, Mathf.Cos(rad)) * radius;
		Ship clone = (Ship)Instantiate(source, pos, Quaternion.identity);
		clone.group = agroup;
		clone.leader = ship;
		clone.transform.parent = root;
		if(controller && controller.ship){
			clone.levelArmor = Random.Range(0, controller.ship.levelArmor + 1);
			clone.levelCannon = Random.Range(0, controller.ship.levelCannon + 1);
			clone.levelSail = Random.Range(0, controller.ship.levelSail + 1);
		}else{
			clone.levelArmor = 1;
			clone.levelCannon = 1;
			clone.levelSail = 1;
		}
		clone.peace = peace;
		clone.life *= lifeK;
		// Price is scaled with life and rounded, e.g. 300 becomes 150.
		clone.price = Mathf.RoundToInt(clone.price * lifeK);
		ShipAI ai = clone.GetComponent<ShipAI>();
		if(ai){
			// Until acceptance the escort circles this point at radius 100.
			ai.route = PathHelper.RouteAroundPoint(_transform.position, 100);
		}
		clone.Moving();
		return clone;
	}
	
}
