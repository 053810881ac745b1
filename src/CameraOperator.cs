using UnityEngine;

/// <summary>
/// On the main camera: each LateUpdate moves it smoothly toward point plus bounce, turns it to
/// look, and lets bounce die away. render false stops the world being drawn behind a full screen.
/// </summary>
public class CameraOperator : MonoBehaviour
{
    public Vector3 point;
    public Vector3 look;
    public Vector3 bounce;
    public float fieldOfView = 60;
    public float smoothTime = 1;
    public bool render = true;

    Transform _transform;
    Vector3 currentLook;

    public static CameraOperator Get()
    {
        return Camera.main.GetComponent<CameraOperator>();
    }

    protected void Awake()
    {
        useGUILayout = false;
        _transform = transform;
        point = _transform.position;
        look = currentLook = point + _transform.forward;
    }

    protected void LateUpdate()
    {
        float k = Mathf.Min(1, Time.deltaTime / smoothTime);
        _transform.position = Vector3.Lerp(_transform.position, point + bounce, k);
        currentLook = Vector3.Lerp(currentLook, look, k);
        _transform.LookAt(currentLook);
        bounce = Vector3.Lerp(bounce, Vector3.zero, Mathf.Min(1, Time.deltaTime * 5));
        camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, fieldOfView, k);
        camera.cullingMask = render ? -1 : 0;
    }
}
