/*
 * Begins on acceptance and completes when the player's ship enters a 20-unit trigger sphere here;
 * because Complete acts only on an active quest, arriving before acceptance does nothing.
 */
using UnityEngine;

public class SailToQuest : Quest {
	
	private SphereCollider _sphere;
	
	protected override void Start() {
		base.Start();
		_sphere = gameObject.AddComponent<SphereCollider>();
		_sphere.radius = 20;
		_sphere.isTrigger = true;
		gameObject.layer = 10;
	}
	
	protected override void OnDrawGizmos(){
		base.OnDrawGizmos();
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, Vector3.one * 20);
	}
	
	protected override void OnAccepted (Controller controller){
		print("Sail quest OnAccepted");
		base.OnAccepted (controller);
		Begin();
	}
	
	protected void OnTriggerEnter(Collider collider){
		if(collider.GetComponent<Ship>() == ship){
			Complete();
		}
	}
	
}
