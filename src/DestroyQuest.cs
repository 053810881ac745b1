/*
 * Battle quest that also spawns one peaceful ship in group 1 at start and completes as soon as
 * that ship is reported crushed.
 */
using UnityEngine;

public class DestroyQuest : BattleQuest {
	public Ship destroySource;
	
	private Ship destroyTarget;
	
	protected override void Start(){
		base.Start();
		destroyTarget = CreateShip(destroySource, true, 1);
	}
	
	protected override void TargetCrushed(Target target){
		base.TargetCrushed(target);
		if(target == destroyTarget){
			destroyTarget = null;
			Complete();
		}
	}
	
	protected override void OnDrawGizmos() {
		base.OnDrawGizmos();
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, battleRadius);
	}
	
}
