/*
 * Marks a port. Start sets its layer, marks it static and adds a child with a 60-unit trigger
 * sphere and a RestrictArea. It then collects ShipFake components. Non-trigger colliders entering,
 * and targets reported through OnTargetEnter, get OnPortEnter sent up their hierarchy with this
 * port.
 */
using UnityEngine;

public class Port : MonoBehaviour {
	
	public ShipFake[] ships;
	public string title;
	public AudioClip music;
	
	private Transform textTransform;
	private TextMesh textMesh;
	
	private void Start(){
		useGUILayout = false;
		gameObject.layer = World.PORT_LAYER;
		gameObject.isStatic = true;
		
		GameObject obj = new GameObject();
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.layer = World.PORT_LAYER;
		SphereCollider sphere = obj.AddComponent<SphereCollider>();
		sphere.radius = 60;
		sphere.isTrigger = true;
		obj.AddComponent<RestrictArea>();

		// The search starts at the parent, so fake ships placed beside the port are found as well
		// as those under it.
		ships = transform.parent.gameObject.GetComponentsInChildren<ShipFake>();
	}
	
	public bool HasShips(){
		return ships != null && ships.Length > 0;
	}
	
	private void OnDrawGizmos(){
		Gizmos.color = Color.grey;
		Gizmos.DrawWireSphere(transform.position, 60);
	}
	
	private void OnTriggerEnter(Collider collider){
		// Other trigger volumes are ignored, so only solid bodies count as entering the port.
		if(!collider.isTrigger){
			collider.SendMessageUpwards("OnPortEnter", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected void OnTargetEnter(Target tar){
		tar.SendMessageUpwards("OnPortEnter", this, SendMessageOptions.DontRequireReceiver);
	}
	
}
