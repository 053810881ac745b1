using UnityEngine;

/// <summary>
/// Shows progress (0 to 1) by scaling the bar along x.
/// </summary>
public class Bar : MonoBehaviour
{
    public float progress = 1;

    Transform _transform;
    Vector3 scale;

    protected void Start()
    {
        useGUILayout = false;
        _transform = transform;
        scale = _transform.localScale;
    }

    protected void Update()
    {
        _transform.localScale = new Vector3(scale.x * Mathf.Clamp(progress, 0, 1), scale.y, scale.z);
    }
}
