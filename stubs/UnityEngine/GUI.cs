// Stand-in for UnityEngine's immediate-mode GUI (not the real engine): nothing is drawn; each call
// is recorded as a numbered element of the frame, and a click or value that the host or a test
// gave for element n of the last frame is returned by element n in this frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color = new Color(1, 1, 1, 1);
        public static bool enabled = true;
        public static Matrix4x4 matrix;

        static object Record(string kind, string text)
        {
            int n = Engine.gui.Count;
            Engine.gui.Add(new GuiElement(kind, text, enabled));
            object value;
            return enabled && Engine.guiInput.TryGetValue(n, out value) ? value : null;
        }

        public static void Label(Rect position, string text) { Record("label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text); Engine.gui[Engine.gui.Count - 1].Color = style.normal.textColor; }
        public static void Box(Rect position, string text) { Record("box", text); }
        public static bool Button(Rect position, string text) { return Record("button", text) is bool; }
        /// <summary>
        /// The style is ignored here, unlike Unity, which draws the button with it.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
        /// <summary>
        /// Nothing is drawn and the arguments are ignored, unlike Unity, which draws the texture
        /// into the rectangle.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        /// <summary>
        /// The scroll position comes back unchanged, while Unity returns it as moved by the user's
        /// scrolling; groups, scroll views and control focus are no-ops in this stub.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            object v = Record("slider", value.ToString("0.###") + " (" + leftValue + ".." + rightValue + ")");
            return v is float ? Mathf.Clamp((float)v, leftValue, rightValue) : value;
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            string v = Record("textfield", text) as string;
            return v == null ? text : (v.Length > maxLength ? v.Substring(0, maxLength) : v);
        }

        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
        {
            object v = Record("toolbar", string.Join(" | ", texts) + " [" + selected + "]");
            return v is int ? Mathf.Clamp((int)v, 0, texts.Length - 1) : selected;
        }
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle FindStyle(string styleName)
        {
            GUIStyle s;
            if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle();
            return s;
        }

        public GUIStyle GetStyle(string styleName) { return FindStyle(styleName); }
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
        public FontStyle fontStyle;
        public bool wordWrap;

        internal GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { textColor = other.normal.textColor };
            alignment = other.alignment;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            wordWrap = other.wordWrap;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }
}
