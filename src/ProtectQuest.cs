/*
 * Battle quest that spawns a friendly ship at full source life at start and fails if that ship is
 * crushed.
 */
using UnityEngine;

public class ProtectQuest : BattleQuest {
	public Ship protectSource;
	private Ship protect;
	
	protected override void Start() {
		base.Start();
		protect = CreateShip(protectSource, true, World.MY_GROUP);
		protect.life = protectSource.life;
	}
	
	protected override void TargetCrushed(Target target){
		base.TargetCrushed(target);
		if(target == protect){
			protect = null;
			Fail();
		}
	}
	
	protected override void OnDrawGizmos() {
		base.OnDrawGizmos();
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, battleRadius);
	}
	
}
