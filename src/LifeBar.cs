/*
 * Scales a health bar's width by its parent Target's remaining life and turns the bar toward the
 * main camera, only while it is visible and only on every fifth frame.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour {
	Target target;
	float meshDamage;
	Vector3 startScale;
	Transform _transform;
	Transform _camera;
	bool isVisible;

	protected void Start() {
		_camera = Camera.main.transform;
		_transform = transform;
		startScale = _transform.localScale;
		target = GameObjectHelper.GetParentComponent<Target>(gameObject);
		meshDamage = target.damage;
	}

	protected void Update() {
		if (isVisible && _camera && Time.frameCount % 5 == 0) {
			// meshDamage caches the last damage seen, so the scale is recomputed only when damage
			// changes.
			if (target.damage != meshDamage) {
				meshDamage = target.damage;
				var scale = startScale;
				scale.x *= target.GetLifeProgress();
				_transform.localScale = scale;
			}
			var toCamera = _camera.position - _transform.position;
			_transform.rotation = Quaternion.LookRotation(toCamera);
		}
	}

	protected void OnBecameVisible() {
		isVisible = true;
	}

	protected void OnBecameInvisible() {
		isVisible = false;
	}
}
