// Stand-in for Unity's runtime services: Debug, Application, Screen, Time, Input fed by the host,
// PlayerPrefs kept in a file, JsonUtility, Resources (PNG maps read with StbImageSharp), Camera,
// coroutine yields and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string productName = "Puzzle";
        public static string version = "1.0";
        public static string unityVersion = "stand-in";
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "puzzle-data");
        public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the address; Unity opens it in the system browser.
            Engine.Print("url: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and assignable here; Unity's Screen.width and height report the real display and
        /// are read-only.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Time
    {
        /// <summary>
        /// Read once from the engine's frame time and never updated by this class, while Unity
        /// measures each frame.
        /// </summary>
        public static float deltaTime = Engine.FrameTime;
    }

    public enum KeyCode
    {
        Escape,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>Input as the host feeds it: what is set before a frame holds for that frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        public static readonly List<Touch> touches = new List<Touch>();
        static readonly bool[] down = new bool[3];
        static readonly bool[] up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Any axis name without a pressed key gives 0 here, where Unity throws for a name not set
        /// up in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;

        public static void PressMouse(int button = 0)
        {
            down[button] = true;
        }

        public static void ReleaseMouse(int button = 0)
        {
            up[button] = true;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            if (key == KeyCode.LeftArrow || key == KeyCode.RightArrow)
            {
                axes["Horizontal"] = key == KeyCode.LeftArrow ? -1 : 1;
            }
            if (key == KeyCode.UpArrow || key == KeyCode.DownArrow)
            {
                axes["Vertical"] = key == KeyCode.DownArrow ? -1 : 1;
            }
        }

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            keysDown.Clear();
            axes.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            touches.Clear();
            mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        /// <summary>Forgets what was read, so the next call reads the file again (a new run).</summary>
        public static void Reload()
        {
            values = null;
        }

        /// <summary>
        /// Each set rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;

        public static void DeleteAll()
        {
            Values.Clear();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, "{}");
        }

        /// <summary>Every saved key and value, for the host's show command.</summary>
        public static IEnumerable<KeyValuePair<string, JsonElement>> All() => Values;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json writes public properties, skips private [SerializeField] fields and
        /// ignores [NonSerialized], unlike Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates outside the image throw here, whereas Unity clamps or repeats them by the
        /// texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];

        internal static Texture2D FromPng(string file)
        {
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    byte[] d = image.Data;
                    texture.pixels[y * image.Width + x] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
                }
            }
            return texture;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only PNG files load, as a Texture2D, else null; Unity's Resources.Load returns any
            // asset type.
            string file = Path.Combine(Application.resourcesPath, path + ".png");
            return File.Exists(file) ? Texture2D.FromPng(file) : null;
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = Screen.height / 200f;

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize * 2 / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        bool done;
        public bool allowSceneActivation = true;

        public virtual bool isDone
        {
            get { return done; }
            internal set { done = value; }
        }
    }
}
