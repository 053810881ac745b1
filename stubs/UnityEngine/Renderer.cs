// Stand-in for Unity's Renderer and MeshRenderer: materials and visibility (OnBecameVisible/OnBecameInvisible); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        static List<Renderer> seen = new List<Renderer>();
        [System.NonSerialized] Material own;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        [field: System.NonSerialized] public bool isVisible { get; private set; }
        internal bool live { get { return this && enabled && gameObject.active; } }

        public Material material
        {
            get
            {
                // The copy keeps the shared material's name, while Unity's instance adds "
                // (Instance)" to it.
                if (own == null || own != sharedMaterial) sharedMaterial = own = sharedMaterial == null ? new Material("") : new Material(sharedMaterial);
                return own;
            }
            set { sharedMaterial = own = value; }
        }

        // Called by Engine.Step after LateUpdate.
        public static void UpdateVisibility()
        {
            var cameras = new List<Camera>();
            foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                if (c.live) cameras.Add(c);
            var all = new List<Renderer>();
            foreach (Renderer r in Object.FindObjectsOfType(typeof(Renderer))) all.Add(r);
            foreach (var r in seen) if (!all.Contains(r)) all.Add(r);
            seen = new List<Renderer>();
            foreach (var r in all)
            {
                if (!r) continue;
                bool s = r.live && cameras.Exists(c => c.Sees(r));
                if (s) seen.Add(r);
                if (s == r.isVisible) continue;
                r.isVisible = s;
                r.gameObject.SendMessage(s ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class MeshRenderer : Renderer { }
}
