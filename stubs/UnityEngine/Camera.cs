// Stand-in for Unity's Camera: a perspective or orthographic projection over the stand-in screen; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// This is always Screen width over height here and has no setter, whereas a script can
        /// also assign Unity's aspect.
        /// </summary>
        public float aspect { get { return Screen.width / (float)Screen.height; } }
        internal bool live { get { return this && enabled && gameObject.active; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                    if (c.live && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which renders the camera's view into its
        /// target.
        /// </summary>
        public void Render() { }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            return new Vector3(0.5f + 0.5f * v.x / (h * aspect), 0.5f + 0.5f * v.y / h, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = (orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z) * 2;
            var v = new Vector3((position.x - 0.5f) * h * aspect, (position.y - 0.5f) * h, position.z);
            return transform.position + transform.rotation * v;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var v = new Vector3(position.x / Screen.width, position.y / Screen.height, nearClipPlane);
            Vector3 o = ViewportToWorldPoint(v);
            return new Ray(o, orthographic ? transform.forward : o - transform.position);
        }

        // Whether r's position lies in this camera's view and its layer in the culling mask.
        public bool Sees(Renderer r)
        {
            if ((cullingMask & (1 << r.gameObject.layer)) == 0) return false;
            Vector3 v = WorldToViewportPoint(r.transform.position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }
    }
}
