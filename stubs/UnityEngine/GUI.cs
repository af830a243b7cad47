// Stand-in for the Unity engine's immediate-mode GUI: nothing is rendered; each call records what it
// draws (its text or texture, rect and colour) in GUI.drawn, and a button answers true in the frame
// in which the host pressed it (GUI.pressed holds its text or texture name; GUI.typed, the text typed).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
    public class GUISkin : Object { public GUIStyle box = new GUIStyle(); }
    public class GUILayoutOption { }

    public static class GUI
    {
        public class Drawn { public string what; public Rect rect; public Color color; }

        public static readonly List<Drawn> drawn = new List<Drawn>();
        public static string pressed, typed;
        /// <summary>
        /// Set but never read here, while Unity transforms and layers its GUI by matrix and depth.
        /// </summary>
        public static Matrix4x4 matrix;
        public static int depth;
        public static Color color = Color.white;
        static GUISkin current;
        static readonly GUISkin defaultSkin = new GUISkin();

        public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

        internal static bool Draw(string what, Rect rect, Color color)
        {
            drawn.Add(new Drawn { what = what, rect = rect, color = color });
            return what != null && what == pressed;
        }

        static string Name(Texture2D t) { return t == null ? null : t.name; }
        public static void DrawTexture(Rect position, Texture2D image) { Draw(Name(image), position, color); }
        public static void BeginGroup(Rect position) { Draw("group", position, color); }
        public static void EndGroup() { }
        public static bool Button(Rect position, Texture2D image) { return Draw(Name(image), position, color); }
        public static bool Button(Rect position, string text) { return Draw(text, position, color); }
        public static void Label(Rect position, string text) { Draw(text, position, color); }
    }

    public static class GUIUtility
    {
        // Turns what follows on the screen; with nothing rendered, nothing to do.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Options carry no size and every GUILayout control records an empty rect, while Unity
        /// lays controls out by them.
        /// </summary>
        public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(); }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        /// <summary>
        /// The position comes back unchanged, so a view never scrolls; in Unity it returns where
        /// the user scrolled to.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            GUI.Draw("scroll", new Rect(scrollPosition.x, scrollPosition.y, 0, 0), GUI.color);
            return scrollPosition;
        }
        public static void EndScrollView() { }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw(text, new Rect(), GUI.color); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Draw(text, new Rect(), GUI.skin.box.normal.textColor); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Draw(text, new Rect(), GUI.color); }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            GUI.Draw(text, new Rect(), GUI.color);
            return GUI.typed ?? text;
        }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            for (int i = 0; i < texts.Length; ++i)
            {
                if (GUI.Draw(texts[i], new Rect(), GUI.color)) { selected = i; }
            }
            return selected;
        }
    }
}
