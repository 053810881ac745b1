/*
 * Missile that sets its target burning on Apply, replacing any fire already on it.
 */
using UnityEngine;

public class Carcass : Missile {
	public Fire fireSource;
	
	protected override void Start () {
		base.Start();
		
	}

	public override void Apply(Target target) {
		base.Apply(target);

		foreach(var fire in target.GetComponentsInChildren<Fire>()) {
			Destroy(fire.gameObject);
		}

		var fireObject = (Fire)Instantiate(fireSource);
		fireObject.target = target;
		fireObject.sender = sender;
		// The new fire lasts 10 seconds at half the power per second, so power 40 gives about 200
		// damage.
		fireObject.lifetime = 10;
		fireObject.damagePerSecond = power * 0.5f;
		fireObject.transform.parent = target.transform;
		fireObject.transform.localPosition = Vector3.zero;
	}
}
