/*
 * Begins on acceptance and completes when the player enters a port whose title matches portName,
 * ignoring case and surrounding spaces.
 */
using UnityEngine;

public class SailQuest : Quest {
	public string portName;
	
	protected override void Start() {
		base.Start();
	}
	
	protected override void OnDrawGizmos(){
		base.OnDrawGizmos();
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, Vector3.one * 10);
	}
	
	protected override void OnAccepted (Controller controller){
		print("Sail quest OnAccepted");
		base.OnAccepted (controller);
		Begin();
	}

	
	public override void PortEntered (){
		base.PortEntered ();
		print("Port title " + port.title.Trim());
		print("Port target " + portName.Trim());
		// Both sides are trimmed and uppercased, and the compare also ignores case, so " havana"
		// matches "Havana".
		if(string.Compare(port.title.ToUpper().Trim(), portName.ToUpper().Trim(), true) == 0){
			Complete();
		}
	}
	
}
