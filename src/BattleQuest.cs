/*
 * Runs a wave-based sea battle around this object's position. Start records the battle center,
 * adds a trigger sphere slightly smaller than the battle radius and launches updateBattle. That
 * coroutine spawns enemy and ally ships as children of this object, adding each later wave only
 * once its group has no ships left, and completes the quest when no enemy-group target remains.
 * GetBeginOnEnter decides at random whether the player's ship entering the sphere starts the
 * fight; TargetHit always starts it. Angry and OnCompleted switch peace and leader on all child
 * targets, while OnBegin and OnCompleted create and destroy the circle marker.
 */
using UnityEngine;
using System.Collections;

public class BattleQuest : Quest {
	public Ship[] enemies;
	public Ship[] allies;
	public float battleRadius = 60;
	
	public Material circleMaterial;
	private GameObject circleObj;
	
	protected Vector3 battleCenter;
	
	private Ship leader;
	
	protected override void Start(){
		base.Start();
		beginOnEnter = GetBeginOnEnter();
		StartCoroutine(updateBattle());
		// This is set after StartCoroutine, but updateBattle first waits for the end of the frame,
		// so every wave is placed around this center.
		battleCenter = _transform.position;
		_battleCollider = gameObject.AddComponent<SphereCollider>();
		// The trigger is 5 units inside the drawn radius (60 gives 55), so the ship must be well
		// within the circle to start the fight.
		_battleCollider.radius = battleRadius - 5;
		_battleCollider.isTrigger = true;
		gameObject.layer = 10;
	}
	
	private Transform _shipTransform;
	protected Transform shipTransform{
		get{
			// A missing ship leaves the cache null, so the lookup is tried again on the next
			// access.
			if(_shipTransform == null){
				if(ship){
					_shipTransform = ship.transform;
				}else{
					_shipTransform = null;
				}
			}
			return _shipTransform;
		}
	}
	
	private bool beginOnEnter;
	
	protected virtual bool GetBeginOnEnter(){
		// The int overload excludes its upper bound, so this yields 0 or 1 and begins on entry
		// about half the time.
		return (Random.Range(0, 2) == 1);
	}

	private SphereCollider _battleCollider;
	protected void OnTriggerEnter(Collider collider){
		// leader is set before Begin and Angry so that Angry can hand the player's ship to every
		// child ship as its leader.
		if(beginOnEnter && controller.ship && collider.gameObject == controller.ship.gameObject){
			leader = controller.ship;
			Begin();
			Angry();
		}
	}
	protected void OnTriggerExit(Collider collider){
		if(controller && controller.ship && collider.gameObject == controller.ship.gameObject){
			// Only clones spawned later by CreateShip pick up the cleared leader; ships that
			// already took it in Angry keep it.
			leader = null;
		}
	}
	protected override void OnDrawGizmos(){
		base.OnDrawGizmos();
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, battleRadius);
	}
	
	protected void TargetHit(Target target){
		Begin();
		Angry();
	}
	
	protected virtual void TargetCrushed(Target target){
	}
	
	protected override void OnBegin(){
		base.OnBegin();
		circleObj = new GameObject();
		circleObj.name = "Circle";
		circleObj.transform.parent = transform;
		circleObj.transform.position = battleCenter;
		Circle circle = circleObj.AddComponent<Circle>();
		circle.radius = this.battleRadius;
		circle.width = 6;
		circle.material = circleMaterial;
	}
	
	protected void Angry(){
		Target[] targets = GetComponentsInChildren<Target>();
		foreach(Target target in targets){
			target.peace = false;
			Ship ship = target as Ship;
			if(ship != null){
				ship.leader = leader;
			}
		}
	}
	
	protected override void OnCompleted(){
		base.OnCompleted();
		Destroy(circleObj);
		circleObj = null;
		Target[] targets = GetComponentsInChildren<Target>();
		foreach(Target target in targets){
			target.peace = true;
			Ship ship = target as Ship;
			if(ship != null){
				ship.leader = null;
			}
		}
	}

	private IEnumerator updateBattle(){
		
		yield return new WaitForEndOfFrame();
		
		if(enemies != null){
			
			int enemiesIndex = 0;
			int alliesIndex = 0;
			
			// The opening waves spawn peaceful and later waves hostile. Both indices advance
			// through the arrays, and a null entry ends a wave: enemies [A, B, null, C] gives a
			// first wave A, B and leaves the index at 3 for a later wave C.
			createEnemyWave(ref enemiesIndex, true);
			createAlliesWave(ref alliesIndex, true);
			
			yield return new WaitForSeconds(3);
			
			// Spawning stops once every enemy entry is used; with a null enemies array the code
			// goes straight to waiting for remaining targets.
			while(enemiesIndex < enemies.Length){
				
				if(!hasShips(World.ENEMY_GROUP)){
					createEnemyWave(ref enemiesIndex, false);
				}
				
				if(!hasShips(World.MY_GROUP)){
					createAlliesWave(ref alliesIndex, false);
				}
				
				yield return new WaitForSeconds(3);
				
			}
			
		}
		
		// Polls every 3 seconds, so completion can lag the last kill by up to that long.
		while(hasTargets(World.ENEMY_GROUP)){
			yield return new WaitForSeconds(3);
		}
		
		Complete();
		
	}
	
	private void createEnemyWave(ref int index, bool peace){
		// The index moves past a null entry before the break, so the next call starts on the entry
		// after it.
		while(index < enemies.Length){
			Ship source = enemies[index++];
			if(source == null){
				break;
			}
			Ship ship = CreateShip(source, peace, World.ENEMY_GROUP);
			// Battles that start on entry give their enemies dark sails.
			if(beginOnEnter){
				ship.sailColor = new Color(0.1F, 0.1F, 0.1F, 1);
			}
		}
	}
	
	private void createAlliesWave(ref int index, bool peace){
		while(allies != null && index < allies.Length){
			Ship source = allies[index++];
			if(source == null){
				break;
			}
			CreateShip(source, peace, World.MY_GROUP);
		}
	}
	
	private bool hasShips(int agroup){
		Ship[] ships = GetComponentsInChildren<Ship>();
		foreach(Ship ship in ships){
			if(ship.group == agroup){
				return true;
			}
		}
		return false;
	}
	
	private bool hasTargets(int agroup){
		Target[] targets = GetComponentsInChildren<Target>();
		foreach(Target target in targets){
			if(target.group == agroup){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Life multiplier by difficulty; without a controller, or for any difficulty other than 0 to
	/// 2, the middle value 0.3 is used.
	/// </summary>
	private float getLifeK(){
		if(controller){
			switch(controller.difficult){
			case 0:
				return 0.15F;
			case 1:
				return 0.3F;
			case 2:
				return 0.45F;
			}
		}
		return 0.3F;
	}
	
	protected Ship CreateShip(Ship source, bool peace, int agroup){
		Transform root = transform;
		float rad = Random.Range(0, 2 * Mathf.PI);
		Vector3 point = battleCenter;
		if(ship){
			// Ships spawn around the player's ship only while it is inside the battle circle,
			// otherwise around the center; either way they appear 40 units out at a random angle.
			if((battleCenter - ship.position).sqrMagnitude < battleRadius * battleRadius){
				point = ship.position;
			}
		}
		Vector3 pos = point + new Vector3(Mathf.Sin(rad), 0, Mathf.Cos(rad)) * 40;
		Ship clone = (Ship)Instantiate(source, pos, Quaternion.identity);
		clone.group = agroup;
		clone.leader = leader;
		clone.transform.parent = root;
		if(controller && controller.ship){
			// The int Random.Range excludes its upper bound, so a player armor level of 2 gives
			// the clone 0, 1 or 2.
			clone.levelArmor = Random.Range(0, controller.ship.levelArmor + 1);
			clone.levelCannon = Random.Range(0, controller.ship.levelCannon + 1);
			clone.levelSail = Random.Range(0, controller.ship.levelSail + 1);
		}else{
			clone.levelArmor = 1;
			clone.levelCannon = 1;
			clone.levelSail = 1;
		}
		clone.peace = peace;
		// Scales the prefab's life, e.g. 200 at difficulty 0 becomes 30.
		clone.life *= getLifeK();
		clone.price = Mathf.RoundToInt(clone.price);
		ShipAI ai = clone.GetComponent<ShipAI>();
		if(ai){
			// The patrol circle is 10 units inside the battle radius, centered on this object's
			// current position.
			ai.route = PathHelper.RouteAroundPoint(root.position, battleRadius - 10);
		}
		clone.Moving();
		return clone;
	}
	
}
