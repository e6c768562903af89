// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle), Screen and Input: nothing is rendered,
// EngineHost.Drawn records what was drawn and EngineHost.Click answers buttons.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle label { get; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static GUISkin skin { get; } = new GUISkin();

        internal static bool Draw(string kind, string text)
        {
            EngineHost.Drawn.Add(new EngineHost.DrawnItem { Kind = kind, Text = text, Color = color });
            return kind != "Label" && EngineHost.s_Clicks.Remove(text);
        }

        public static bool Button(Rect position, string text)
        {
            return Draw("Button", text);
        }

        public static bool RepeatButton(Rect position, string text)
        {
            return Draw("RepeatButton", text);
        }
    }

    public static class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void Space(float pixels)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Draw("Button", text);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Draw("Label", text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Input
    {
        internal static readonly bool[] s_Down = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Down[button];
        }

        // Host-facing: the button counts as pressed during the next EngineHost.Frame only.
        public static void SetMouseButtonDown(int button, bool down)
        {
            s_Down[button] = down;
        }
    }
}
