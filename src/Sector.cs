/*
 * A flat fan-shaped mesh in the XZ plane runs from startAngle toward endAngle, in degrees measured
 * from +Z toward +X. It covers only the fraction progress of that sweep, and its arc is split
 * every 30 degrees. Awake adds the filter and renderer and builds the first mesh. After that, the
 * mesh is rebuilt only when progress is set to a different value.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sector : MonoBehaviour
{
    private const float minSegment = 30;
    
    public float startAngle;
    public float endAngle = 45;
    public float radius = 20;
    public Material material;
    
    Mesh _mesh;
    float _progress = 0.5f;
    
    void Awake()
    {
        var mf = gameObject.AddComponent<MeshFilter>();
        _mesh = mf.mesh;
        var r = gameObject.AddComponent<MeshRenderer>();
        r.sharedMaterial = material;
        updateProgress();
    }
    
    public float progress
    {
        get
        {
            return _progress;
        }
        set
        {
            if (_progress != value) {
                // The value is clamped to [0, 1]; progress 0 still gives one zero-area triangle.
                _progress = Mathf.Min(Mathf.Max(0, value), 1);
                updateProgress();
            }
        }
    }
    
    void updateProgress()
    {
        var vertices = new List<Vector3>(30);
        var uvs = new List<Vector2>(30);
        vertices.Add(Vector3.zero);
        uvs.Add(Vector2.zero);
        var a = startAngle*Mathf.Deg2Rad;
        // Example: start 0, end 45 and progress 0.5 give e = 22.5°. The first step to 30°
        // overshoots and is pulled back to 22.5°, so the fan has one triangle.
        var e = Mathf.Lerp(startAngle, endAngle, _progress)*Mathf.Deg2Rad;
        vertices.Add(new Vector3(Mathf.Sin(a), 0, Mathf.Cos(a))*radius);
        uvs.Add (Vector2.zero);
        a += minSegment*Mathf.Deg2Rad;
        bool last;
        do {
            last = false;
            if (a > e)
            {
                a = e;
                last = true;
            }
            vertices.Add(new Vector3(Mathf.Sin(a), 0, Mathf.Cos(a))*radius);
            uvs.Add (Vector2.zero);
            a += minSegment*Mathf.Deg2Rad;
        } while (!last);
        var triangles = new List<int>();
        // Each triangle joins the centre vertex 0 with two consecutive rim points.
        for (int i = 2; i < vertices.Count; i++)
        {
            triangles.Add(0);
            triangles.Add(i - 1);
            triangles.Add(i);
        }
        _mesh.Clear();
        _mesh.vertices = vertices.ToArray();
        _mesh.uv = uvs.ToArray();
        _mesh.triangles = triangles.ToArray();
    }
}
