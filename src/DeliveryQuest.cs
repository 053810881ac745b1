/*
 * Delivers goods at a point: each time the player's ship enters the 5-unit trigger, the quest
 * begins and the hold gives up as much of the good as it can. A crate is then sent from the ship
 * to this point, and completion follows three seconds after the remaining count reaches zero.
 */
using UnityEngine;

public class DeliveryQuest : Quest {
	public Good good;
	public int goodCount;
	
	private SphereCollider _collider;
	public DeliveryQuestCrate crateSource;
	
	
	protected override void OnDrawGizmos() {
		base.OnDrawGizmos();
		Gizmos.DrawWireCube(transform.position, Vector3.one * 20);
	}
	
	protected override void Start(){
		base.Start();
		_collider = gameObject.AddComponent<SphereCollider>();
		_collider.isTrigger = true;
		_collider.radius = 5;
		gameObject.layer = 10;
	}
	
	protected void OnTriggerEnter(Collider collider){
		if(collider.gameObject == controller.ship.gameObject){
			Begin();
			
			// count is what hold.Dec returns, so deliveries add up across visits: asking for 10
			// with 6 aboard leaves 4 outstanding.
			int count = hold.Dec(good, goodCount);
			
			goodCount -= count;
			
			print("Delivery " + count + ". Remain " + goodCount);
			
			if(count > 0){
				DeliveryQuestCrate crate = (DeliveryQuestCrate)Instantiate(crateSource);
				crate.transform.position = collider.transform.position;
				crate.targetPos = _transform.position;
			}
			
			if(goodCount == 0){
				print("Delivery completed");
				Invoke("Complete", 3);
			}
			
		}
	}
	
}
