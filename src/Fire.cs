/*
 * Burns a target by damagePerSecond scaled by frame time on every frame, then stops its particle
 * children and removes itself once lifetime runs out.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
	public Target target;
	public GameObject sender;

	public float lifetime = 10f;
	public float damagePerSecond = 10f;

	void Start() {
		if (target) {
			transform.parent = target.transform;
			transform.localPosition = Vector3.zero;
		}
	}

	void Update() {
		if (!sender) {
			sender = null;
		}
		if (target) {
			target.Damage(damagePerSecond * Time.deltaTime, sender);
		}
		lifetime -= Time.deltaTime;
		if (lifetime < 0) {
			// Detaching a child lowers childCount, which ends the loop.
			while (transform.childCount > 0) {
				var o = transform.GetChild(0);
				o.parent = null;
				o.particleEmitter.emit = false;
			}
			Destroy(gameObject);
		}
	}
}
