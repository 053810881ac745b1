/*
 * Builds a flat ring mesh once at Start and adds its own MeshFilter and MeshRenderer. Changing
 * radius or width after Start has no effect.
 */
using UnityEngine;

/// <summary>
/// Flat ring of radius and width around the object, drawn with material.
/// </summary>
public class Circle : MonoBehaviour
{
    private const int segments = 64;

    public float radius = 10;
    public float width = 1;
    public Material material;

    protected void Start()
    {
        useGUILayout = false;
        var mesh = gameObject.AddComponent<MeshFilter>().mesh;
        gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
        // There are segments + 1 vertex pairs, not segments, because the seam pair is duplicated.
        // That lets u run from 0 to 1 around the ring without wrapping back.
        var vertices = new Vector3[segments * 2 + 2];
        var uvs = new Vector2[segments * 2 + 2];
        var triangles = new int[segments * 6];
        int[] quad = { 0, 1, 2, 2, 1, 3 };
        // For i = 0, dir is (0, 0, 1), and i = 16 gives (1, 0, 0). With radius 10 and width 1,
        // each pair sits at 9.5 and 10.5 along dir.
        for (int i = 0; i <= segments; i++)
        {
            float a = i * 2 * Mathf.PI / segments;
            var dir = new Vector3(Mathf.Sin(a), 0, Mathf.Cos(a));
            vertices[i * 2] = dir * (radius - width / 2);
            vertices[i * 2 + 1] = dir * (radius + width / 2);
            uvs[i * 2] = new Vector2(1f * i / segments, 0);
            uvs[i * 2 + 1] = new Vector2(1f * i / segments, 1);
            if (i < segments)
            {
                for (int j = 0; j < 6; j++)
                {
                    // Quad i uses inner/outer vertices 2i, 2i+1, 2i+2 and 2i+3 as two triangles.
                    // The last quad ends on the duplicated seam pair.
                    triangles[i * 6 + j] = i * 2 + quad[j];
                }
            }
        }
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }
}
