// Stand-in for Unity's TextMesh: 3D text kept as a string.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
