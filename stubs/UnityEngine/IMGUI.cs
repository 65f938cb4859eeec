// Stand-in for Unity's immediate-mode GUI types that LogToScreen names. Nothing is drawn and
// EngineHost sends no OnGUI, so these only keep their values.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text, tooltip;
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
    }
    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle(), horizontalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbarThumb = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle();
    }
    public class GUILayoutOption { }
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; set; } = new GUISkin();
    }
    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return screenRect; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        /// <summary>
        /// Always false in this stub, so no click is ever reported; Unity returns true when the
        /// button is clicked.
        /// </summary>
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return false; }
        /// <summary>
        /// Hands back the value unchanged; Unity returns the flipped value when the toggle is
        /// clicked.
        /// </summary>
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return value; }
    }
}
namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
