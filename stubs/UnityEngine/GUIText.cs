// Stand-in for Unity's GUIText: screen text with its material.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        Material _material;
        public string text { get; set; } = "";
        public Material material { get { return _material ??= new Material(""); } set { _material = value; } }
    }
}
