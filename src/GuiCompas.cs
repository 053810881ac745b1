/*
 * Each late frame, sets the compass to world rotation and places it one unit below and two ahead
 * of the main camera.
 */
using UnityEngine;

public class GuiCompas : MonoBehaviour {

    private Transform _transform;
    private Transform mainCameraTransform;

    protected void Awake()
    {
        useGUILayout = false;
        _transform = transform;
    }

    protected void LateUpdate()
    {
        _transform.rotation = Quaternion.identity;
        _transform.position = Camera.main.transform.TransformPoint(new Vector3(0f, -1, 2f));
    }
}
