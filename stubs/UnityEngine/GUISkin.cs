// Stand-in for Unity's GUISkin and GUIStyle: named styles only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public string name = "";
        public GUIStyle() { }
        public GUIStyle(string name) { this.name = name; }
        public static implicit operator GUIStyle(string name) { return GUI.skin != null ? GUI.skin.GetStyle(name) : new GUIStyle(name); }
    }

    public class GUISkin : Object
    {
        public List<GUIStyle> customStyles = new List<GUIStyle>();

        /// <summary>
        /// Unknown names add a new style here; Unity reports a missing style instead.
        /// </summary>
        public GUIStyle GetStyle(string name)
        {
            foreach (GUIStyle s in customStyles) if (s.name == name) return s;
            GUIStyle n = new GUIStyle(name);
            customStyles.Add(n);
            return n;
        }

        public GUIStyle this[string name] { get { return GetStyle(name); } }
    }
}
