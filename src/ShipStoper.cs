/*
 * Holds the ship's stop flag on for lifetime seconds, then clears it and removes only itself.
 */
using UnityEngine;

public class ShipStoper : MonoBehaviour {
	public Ship ship;
	public float lifetime = 10.0f;

	protected void Update () {
		ship.stop = true;
		lifetime -= Time.deltaTime;
		if (lifetime < 0) {
			ship.stop = false;
			Destroy(this);
		}
	}
}
