/*
 * Scripted first battle that begins as soon as it is accepted and keeps the player's ship inside
 * the battle circle while active. A crushed player ship counts as completion: restart is turned
 * off and Complete follows 3 seconds later. The player then gets a fresh ship at the respawn point
 * with money, level, points, skills and hold reset, and the camera moves there.
 */
using UnityEngine;

public class FirstBattleQuest : BattleQuest {
	public Ship respawnShip;
	public Transform respawnPoint;
	
	protected override void OnAccepted (Controller controller){
		print("firts battle quest OnAccepted");
		base.OnAccepted (controller);
		Begin();
		Angry();
	}
	
	public override void ShipCrushed(ref bool restart){
		print("Ship crushed" + GetType());
		restart = false;
		Invoke("Complete", 3);
	}
	
	protected override bool GetBeginOnEnter(){
		return false;
	}
	
	protected void Update(){
		if(state == State.Active && ship){
			Vector3 vec = shipTransform.position - battleCenter;
			if(vec.sqrMagnitude > battleRadius * battleRadius){
				// Clamps to the edge: with radius 60, a ship 80 units out is placed 60 units out
				// in the same direction.
				shipTransform.position = battleCenter + vec.normalized * battleRadius;
			}
		}
	}

	
	protected override void OnCompleted (){
		base.OnCompleted ();
		controller.NewShip(respawnShip);
		controller.ship.transform.position = respawnPoint.position;
		controller.moneys = 5000;
		controller.ship.damage = 0;
		controller.level = 0;
		controller.points = 0;
		controller.ClearSkills();
		hold.Clear();
		oper.look = respawnPoint.position;
		// The camera sits 60 up and 60 back from the point it looks at.
		oper.point = respawnPoint.position + new Vector3(0, 2, -2) * 30;
	}

}
