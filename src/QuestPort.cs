/*
 * Offers its enclosing quest: a collider entering this trigger while that quest is still in None
 * state makes it the controller's current quest and switches the controller to the Quest state.
 */
using UnityEngine;

public class QuestPort : MonoBehaviour {
	
	private Quest quest;
	private SphereCollider _collider;
	
	protected void Start(){
		quest = GameObjectHelper.GetParentComponent<Quest>(gameObject);
	}
	
	protected void OnTriggerEnter(Collider collider){
		print("Quest state = " + quest.state);
		if(quest.state == Quest.State.None){
			Controller.sharedController.quest = quest;
			Controller.sharedController.SetState("Quest");
		}
	}
}
