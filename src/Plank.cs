/*
 * Billboard that faces the main camera, only while visible: every 0.3 seconds when autorotation is
 * on, at once on becoming visible, and whenever another script calls RotateToCamera.
 */
using UnityEngine;

public class Plank : MonoBehaviour {
	Transform _transform;
	Transform cameraTransform;
	bool isVisible;
	public bool autorotation = true;

	void Start () {
		_transform = transform;
		cameraTransform = Camera.mainCamera.transform;

		if (autorotation) {
			InvokeRepeating("RotateToCamera", 0.1f, 0.3f);
		}
	}

	void OnBecameVisible() {
		isVisible = true;
		RotateToCamera();
	}

	void OnBecameInvisible() {
		isVisible = false;
	}

	public void RotateToCamera() {
		if (isVisible) {
			var cn = cameraTransform.position - _transform.position;
			_transform.rotation = Quaternion.LookRotation(cn);
		}
	}
}
