// Stand-in for Unity's GUILayout: records widgets through GUI; no layout is computed.
namespace UnityEngine
{
    public class GUILayoutOption { }

    /// <summary>
    /// Layout groups, spacing and options do nothing here and each widget is only recorded through
    /// GUI, where Unity lays widgets out and draws them.
    /// </summary>
    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Add("label", text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("label", text); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Add("image", image); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("image", image); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(text); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Press(image); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(image); }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float width) { return null; }
        public static GUILayoutOption Height(float height) { return null; }
        public static GUILayoutOption MaxWidth(float maxWidth) { return null; }
        public static GUILayoutOption MaxHeight(float maxHeight) { return null; }
    }
}
