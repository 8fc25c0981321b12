// Stand-in for UnityEngine.GUI, GUIStyle and Gizmos: immediate-mode calls keep their values and draw nothing; no button is ever pressed.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public bool wordWrap;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static bool enabled = true;

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        /// <summary>
        /// Unity returns true from Button on the frame the user clicks it.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static string TextField(Rect position, string text)
        {
            return text;
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            return selected;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
