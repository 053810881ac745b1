/*
 * Draws lines in the editor between consecutive quests in the order GetOrderedComponents returns
 * them, shading from green toward red along the chain.
 */
using UnityEngine;

public class QuestSequence : MonoBehaviour {
	public bool continius;
	
	public string defaultTitle = string.Empty;
	public string defaultTask = string.Empty;
	
	public AudioClip descriptionMusic;
	public AudioClip activeMusic;
	public AudioClip completedMusic;
	
	protected void OnDrawGizmos(){
		
		Transform prevTransform = null;
		
		float r = 0;
		float g = 1;
		
		Quest[] quests = GameObjectHelper.GetOrderedComponents<Quest>(this);
		// With 3 quests step is 0.25, so the two lines are colored (0.25, 0.75) then (0.5, 0.5).
		float step = 1.0F / (quests.Length + 1);
		
		foreach(Quest quest in quests){
			if(prevTransform){
				Gizmos.color = new Color(r, g, 0);
				Gizmos.DrawLine(prevTransform.position, quest.transform.position);
			}
			prevTransform = quest.transform;
			r += step;
			g -= step;
		}
		
	}
	
}
