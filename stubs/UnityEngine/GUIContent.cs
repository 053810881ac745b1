// Stand-in for Unity's GUIContent: a text and/or image shown by a GUI widget.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }
}
