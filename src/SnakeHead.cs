/*
 * On any trigger contact, sends SnakeHit with itself up the other collider's hierarchy, whether or
 * not anything receives it.
 */
using UnityEngine;

public class SnakeHead : MonoBehaviour {
	public float power = 100.0F;
	
	protected void OnTriggerEnter(Collider collider) {
		print("OnTriggerEnter");
		collider.SendMessageUpwards("SnakeHit", this, SendMessageOptions.DontRequireReceiver);
	}
}
