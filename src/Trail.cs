/*
 * Keeps recorded positions and their ages in two lists that stay in step, oldest first, and builds
 * a strip of two vertices per point on a mesh made in Awake; a caller must drive UpdateTrail with
 * its own delta time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship's wake: the points the ship passed, aged by UpdateTrail and dropped after lifeTime. The
/// ribbon widens with age and is rebuilt only while the ship is visible.
/// </summary>
public class Trail : MonoBehaviour
{
    public float lifeTime = 3;
    public float width = 0.5f;
    public float step = 1;
    public Material material;

    List<Vector3> points = new List<Vector3>();
    List<float> ages = new List<float>();
    Transform _transform;
    Mesh mesh;

    protected void Awake()
    {
        _transform = transform;
        mesh = gameObject.AddComponent<MeshFilter>().mesh;
        gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
    }

    public void UpdateTrail(float deltaTime, bool visible)
    {
        for (int i = 0; i < ages.Count; i++)
        {
            ages[i] += deltaTime;
        }
        // Ages all grow by the same amount and new points start at zero, so expired points are
        // always at the front.
        while (ages.Count > 0 && ages[0] > lifeTime)
        {
            ages.RemoveAt(0);
            points.RemoveAt(0);
        }
        Vector3 pos = _transform.position;
        // Squared distances avoid a square root: with step 1, a move of 0.8 adds nothing; the
        // first call always adds a point.
        if (points.Count == 0 || (pos - points[points.Count - 1]).sqrMagnitude > step * step)
        {
            points.Add(pos);
            ages.Add(0);
        }
        if (visible)
        {
            updateMesh();
        }
    }

    void updateMesh()
    {
        int n = points.Count;
        var vertices = new Vector3[n * 2];
        var uvs = new Vector2[n * 2];
        var triangles = new int[(n - 1) * 6];
        int[] quad = { 0, 1, 2, 2, 1, 3 };
        for (int i = 0; i < n; i++)
        {
            Vector3 dir = points[i < n - 1 ? i + 1 : i] - points[i > 0 ? i - 1 : 0];
            float age = ages[i] / lifeTime;
            // (z, 0, -x) is dir turned a quarter turn in the horizontal plane; with width 0.5, a
            // point's half-width grows from 0.5 to 1 at lifeTime.
            Vector3 side = new Vector3(dir.z, 0, -dir.x).normalized * width * (1 + age);
            vertices[i * 2] = _transform.InverseTransformPoint(points[i] - side);
            vertices[i * 2 + 1] = _transform.InverseTransformPoint(points[i] + side);
            uvs[i * 2] = new Vector2(0, age);
            uvs[i * 2 + 1] = new Vector2(1, age);
            for (int j = 0; i > 0 && j < 6; j++)
            {
                triangles[(i - 1) * 6 + j] = (i - 1) * 2 + quad[j];
            }
        }
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }
}
