/*
 * Missile that spins about the world up axis at a random rate and keeps both planks facing the
 * camera every frame. A hit Ship is held stopped for 10 seconds through ShipStoper.
 */
using UnityEngine;

public class Knippel : Missile {
	public Plank plank1, plank2;
	float rotationSpeed;

	protected override void Start () {
		base.Start();
		rotationSpeed = Random.Range(10,20.0f);
	}

	protected override void Update () {
		base.Update();
		_transform.RotateAround(Vector3.up, Time.deltaTime * rotationSpeed);
		plank1.RotateToCamera();
		plank2.RotateToCamera();
	}

	public override void Apply(Target target) {
		base.Apply(target);
		var ship = target as Ship;
		if (ship) {
			var stoper = ship.gameObject.AddComponent<ShipStoper>();
			stoper.ship = ship;
		}
	}
}
