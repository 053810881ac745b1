// Stand-in for Unity's IMGUI GUI class (and ScaleMode): records each widget drawn for the console host; Button answers host presses.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUI
    {
        /// <summary>Widgets of the last complete GUI pass, as "kind text" ("button Play", "label Music:", "image textureQuest").</summary>
        public static List<string> widgets = new List<string>();
        /// <summary>Pending host press: a button text, a texture name, or "#N" for the Nth button of a pass; cleared when a button takes it.</summary>
        public static string press;
        public static GUISkin skin;
        public static Matrix4x4 matrix;
        static List<string> pass = new List<string>();
        static int buttons;

        public static void BeginPass() { pass = new List<string>(); buttons = 0; }
        public static void EndPass() { widgets = pass; }
        public static void Reset() { widgets = new List<string>(); pass = new List<string>(); press = null; skin = null; buttons = 0; }

        internal static string Name(object content)
        {
            if (content is GUIContent c) content = c.image != null ? c.image : (object)c.text;
            if (content is Texture t) return t != null ? t.name : "-";
            return content == null ? "" : content.ToString();
        }

        internal static void Add(string kind, object content) { pass.Add(kind + " " + Name(content)); }

        internal static bool Press(object content)
        {
            string n = Name(content);
            Add("button", n);
            buttons++;
            if (press == null || (press != n && press != "#" + buttons)) return false;
            press = null;
            return true;
        }

        public static void Label(Rect position, string text) { Add("label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Add("label", text); }
        public static void Label(Rect position, Texture image) { Add("image", image); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Add("image", image); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Add("label", content); }
        public static bool Button(Rect position, string text) { return Press(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Press(text); }
        public static bool Button(Rect position, Texture image) { return Press(image); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Press(image); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Press(content); }
        public static void DrawTexture(Rect position, Texture image) { Add("image", image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Add("image", image); }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static void EndScrollView() { }
    }
}
