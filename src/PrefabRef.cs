using UnityEngine;

/// <summary>
/// Marks where a resource prefab belongs; Activator loads resourceName within radius.
/// </summary>
public class PrefabRef : MonoBehaviour
{
    public string resourceName;
    public float radius;
}
