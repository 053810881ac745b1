// Stand-in for Unity's Mesh and MeshFilter: geometry data and bounds, nothing drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            // Hands out the stored array itself, so editing its elements changes the mesh without
            // updating bounds; Unity's getter returns a copy.
            get { return _vertices; }
            set { _vertices = value; RecalculateBounds(); }
        }

        public void Clear()
        {
            _vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            var b = new Bounds(_vertices.Length > 0 ? _vertices[0] : Vector3.zero, Vector3.zero);
            foreach (var v in _vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        [System.NonSerialized] Mesh own;
        public Mesh sharedMesh { get; set; }

        // Like Unity, reading mesh gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (own == null || own != sharedMesh)
                {
                    own = new Mesh();
                    if (sharedMesh != null)
                    {
                        own.name = sharedMesh.name;
                        own.vertices = (Vector3[])sharedMesh.vertices.Clone();
                        own.uv = (Vector2[])sharedMesh.uv.Clone();
                        own.triangles = (int[])sharedMesh.triangles.Clone();
                        own.bounds = sharedMesh.bounds;
                    }
                    sharedMesh = own;
                }
                return own;
            }
            set { sharedMesh = value; own = value; }
        }
    }
}
