// Part of the engine stand-in: immediate-mode GUI calls recorded as draws for the host, GUIStyle/GUISkin, GUITexture.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image) { Record(position, "texture", TextureName(image)); }
        public static void Label(Rect position, string text) { Record(position, "label", text); }
        public static void Label(Rect position, Texture image) { Record(position, "label", TextureName(image)); }
        public static void Box(Rect position, string text) { Record(position, "box", text); }

        // True when mouse button 0 went up inside the rect this frame (GUI coordinates: origin top-left).
        public static bool Button(Rect position, string text) { return Button(position, text, null); }
        public static bool Button(Rect position, string text, GUIStyle style) { Record(position, "button", text); return Clicked(position); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { Record(position, "button", TextureName(image)); return Clicked(position); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Record(position, "slider", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The value comes back unchanged because nothing can drag it, unlike Unity's slider.
            return value;
        }

        static string TextureName(Texture t) { return t ? t.name : ""; }
        static void Record(Rect r, string kind, string text) { Host.currentDraws.Add(new GuiDraw { rect = r, kind = kind, text = text ?? "" }); }
        static bool Clicked(Rect r)
        {
            if (!Input.GetMouseButtonUp(0)) return false;
            Vector3 m = Input.mousePosition;
            return r.Contains(new Vector2(m.x, Screen.height - m.y));
        }

        internal static void BeginFrame() { skin = null; color = Color.white; }
        internal static void Reset() { BeginFrame(); }
    }

    public class GUIStyle { }

    public class GUISkin : Object { }

    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
        public Texture texture { get; set; }
    }
}
