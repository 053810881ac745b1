/*
 * Flies a bomb along an arc under gravity until it drops below y = 0, reports the splash to the
 * scene's Water, then arms a trigger sphere. The bomb explodes after 20 seconds or on the first
 * qualifying collider it touches. Explode spawns the effect, sends BombExploded to ancestors and
 * destroys the bomb.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {
	
	public GameObject sender;
	public GameObject explosionSource;
	public int group;
	
	public float power = 200.0f;

	SphereCollider coll;

	void Start() {
		useGUILayout = false;
		gameObject.layer = 10;
	}
	
	/// <summary>
	/// Calling Throw again also cancels a pending timed detonation, because deepAction runs as a
	/// coroutine on this component.
	/// </summary>
	public virtual void Throw(Vector3 velocity) {
		StopAllCoroutines();
		StartCoroutine(throwAction(velocity));
	}
	
	IEnumerator throwAction(Vector3 velocity) {
		var trans = transform;
		var rot = Random.onUnitSphere;
		while (trans.position.y >= 0) {
			velocity += Physics.gravity * Time.deltaTime;
			trans.position += velocity * Time.deltaTime;
			trans.RotateAround(rot, Time.deltaTime * 5);
			yield return new WaitForEndOfFrame();
		}
		var water = (Water)FindObjectOfType(typeof(Water));
		water.Hit(trans.position);

		StartCoroutine(deepAction(20));
	}

	/// <summary>
	/// Arms the trigger early with a radius of 3 instead of the default 2.
	/// </summary>
	public void Cock() {
		SetCollider(true);
		coll.radius = 3;
	}

	IEnumerator deepAction(float waitTime) {
		SetCollider(true);
		yield return new WaitForSeconds(waitTime);
		Explode();
	}

	void SetCollider(bool value) {
		if (value) {
			if (!coll) {
				coll = gameObject.AddComponent<SphereCollider>();
				coll.isTrigger = true;
				coll.radius = 2;
			}
			gameObject.layer = 10;
		} else {
			gameObject.layer = 15;
		}
	}

	public void Explode() {
		Instantiate(explosionSource, transform.position, Quaternion.identity);
		gameObject.SendMessageUpwards("BombExploded", this, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider collider) {
		if (!collider.isTrigger) {
			var target = GameObjectHelper.GetParentComponent<Target>(collider);
			// Explodes on a Target of another group, or on any non-trigger collider when group is
			// 0.
			if (target != null && target.group != group || group == 0) {
				collider.SendMessageUpwards("BombHit", this, SendMessageOptions.DontRequireReceiver);
				Explode();
			}
		}
	}
}
