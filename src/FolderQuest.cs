/*
 * Groups child quests. It begins on acceptance and checks every 5 seconds, starting 5 seconds
 * after Start, completing once its own Quest is the only one left. GetComponentsInChildren
 * includes this object, hence the count of 1 and the self-check when destroying ResourceRef
 * objects on decode. Children are saved on encode.
 */
using UnityEngine;

public class FolderQuest : Quest {
	
	private void checkCompleted(){
		int count = GetComponentsInChildren<Quest>().Length;
		if(count == 1){
			CancelInvoke("checkCompleted");
			Complete();
		}
	}
	
	protected override void OnAccepted (Controller controller){
		base.OnAccepted (controller);
		Begin();
	}
	
	protected override void Start (){
		base.Start();
		InvokeRepeating("checkCompleted", 5, 5);
	}
	
	public override void OnEncode(Coder2 coder){
		base.OnEncode(coder);
		Coder2.SaveChildren(gameObject, coder);
	}
	
	public override void OnDecode(Coder2 coder){
		print("Folder quest on decode");
		base.OnDecode(coder);
		ResourceRef[] refs = GetComponentsInChildren<ResourceRef>();
		foreach(ResourceRef r in refs){
			if(r.gameObject != gameObject){
				print("Destroy " + r.gameObject);
				Destroy(r.gameObject);
			}
		}
	}
	
	protected override void CreatePointer(){
		//Don't create quest pointer
	}
	
}
