// Stand-in of the Unity engine's input, screen, drawing and UI types, and of TextMesh Pro, written
// for this project from what its scripts call; the host program sets the input and reads what is
// drawn. It is not the engine.
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// One material per renderer.
    /// </summary>
    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class GUIStyle
    {
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static int Max(int a, int b) => Math.Max(a, b);

        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Screen
    {
        public static int width => 1920;

        public static int height => 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host ends when it is.
        /// </summary>
        public static bool terminada;

        public static void Quit()
        {
            terminada = true;
        }
    }

    /// <summary>
    /// The mouse as the host sets it: position, buttons held (0 left, 1 right) and the wheel.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] botones = new bool[3];
        public static float rueda;
        static bool[] antes = new bool[3];

        public static bool GetMouseButton(int button) => botones[button];

        /// <summary>
        /// True only in the frame the button goes down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => botones[button] && !antes[button];

        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? rueda : 0f;

        internal static void Pasar()
        {
            botones.CopyTo(antes, 0);
        }

        internal static void Vaciar()
        {
            mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            botones = new bool[3];
            antes = new bool[3];
            rueda = 0;
        }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>
        /// The texture the host shows as the cursor.
        /// </summary>
        public static Texture2D textura;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            textura = texture;
        }
    }

    public static class GUI
    {
        /// <summary>
        /// The grid drawn in the last frame, for the host to show, and its number of columns.
        /// </summary>
        public static string[] textos;
        public static int columnas;

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
        {
            textos = texts;
            columnas = xCount;
            return selected;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        /// <summary>
        /// Whether the pointer is over the UI, as the host says.
        /// </summary>
        public bool sobreUI;

        public EventSystem()
        {
            current = this;
        }

        public bool IsPointerOverGameObject() => sobreUI;
    }
}

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text;
    }

    public class TMP_Dropdown : UnityEngine.MonoBehaviour
    {
        public int value;
    }
}
