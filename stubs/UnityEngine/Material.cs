// Stand-in for Unity's Material: colour and main texture with offset and scale.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);

        /// <summary>
        /// contents is ignored and the colour stays white; Unity compiles it as shader source.
        /// </summary>
        public Material(string contents) { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }
    }
}
