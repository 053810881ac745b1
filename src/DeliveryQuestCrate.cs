using UnityEngine;

public class DeliveryQuestCrate : MonoBehaviour {

	private Transform _transform;

	public Vector3 targetPos;

	// Use this for initialization
	protected void Start () {
		_transform = transform;
	}
	
	// Update is called once per frame
	protected void Update () {
		Vector3 v = targetPos - _transform.position;
		// Moves one unit per second.
		_transform.position += v.normalized * Time.deltaTime;
		// Squared length below 1 means within one unit, without a square root.
		if(v.sqrMagnitude < 1f) Destroy (gameObject);
	}
}
