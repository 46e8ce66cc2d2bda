// Stand-in for the Unity engine's runtime services: Time, Input (set by the host for a frame),
// Camera, Screen, PlayerPrefs (kept in a file), Resources (JSON files beside the program),
// Application, Debug, the attributes and ScriptableObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        /// <summary>Game seconds of the current step: the frame's, or fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float time { get; internal set; }

        /// <summary>Scales game time, and so every WaitForSeconds; kept within 0..100 as Unity does.</summary>
        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value > 100f ? 100f : value; }
        }

        internal static void Reset()
        {
            _timeScale = 1f;
            deltaTime = 0f;
            time = 0f;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode
    {
        None,
        KeypadMinus,
        KeypadPlus
    }

    /// <summary>What the player does in the current frame; the host sets it, the frame clears it.</summary>
    public static class Input
    {
        private static bool held, down;
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>Host: the left button is held (or not) this frame.</summary>
        public static void SetMouseButton(bool pressed)
        {
            down = pressed && !held;
            held = pressed;
        }

        /// <summary>Host: the key is pressed this frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>Host: one finger on the screen this frame; the mouse position follows it.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touches = new[] { new Touch { phase = phase, position = position } };
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            down = false;
            keys.Clear();
            touches = new Touch[0];
        }

        internal static void Reset()
        {
            held = false;
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public const int width = 1080;
        public const int height = 1920;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }

    /// <summary>An orthographic camera looking at its own position, 100 pixels a world unit.</summary>
    public class Camera : Behaviour
    {
        public const float pixelsPerUnit = 100f;

        private static Camera _main;

        public static Camera main
        {
            get
            {
                if (_main == null)
                    _main = SceneManagement.Scene.active?.FindCamera();
                return _main;
            }
        }

        internal static void Reset()
        {
            _main = null;
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 eye = transform.position;
            return new Vector3((point.x - Screen.width / 2f) / pixelsPerUnit + eye.x,
                (point.y - Screen.height / 2f) / pixelsPerUnit + eye.y, point.z + eye.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 eye = transform.position;
            return new Vector3((point.x - eye.x) * pixelsPerUnit + Screen.width / 2f,
                (point.y - eye.y) * pixelsPerUnit + Screen.height / 2f, point.z - eye.z);
        }
    }

    /// <summary>Saved values, written to a JSON file on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        /// <summary>Host: reads the values of this file, where they are saved from now on.</summary>
        public static void Load(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (!File.Exists(path))
                return;
            foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : (object)pair.Value.GetString();
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Save();
        }

        public static void Save()
        {
            if (file == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.json beside the program into a new object of the type.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            Object loaded = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), systemTypeInstance,
                new JsonSerializerOptions { IncludeFields = true });
            loaded.name = Path.GetFileName(path);
            return loaded;
        }
    }

    public enum SystemLanguage
    {
        Dutch,
        English,
        French,
        German,
        Italian,
        Portuguese,
        Slovak,
        Spanish,
        Unknown
    }

    public static class Application
    {
        /// <summary>Host: set once Quit was called.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>The language of the machine's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
                    culture = culture.Parent;
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>The debug log: a writer the host chooses, not the player's screen.</summary>
    public static class Debug
    {
        public static TextWriter log = TextWriter.Null;

        public static void Log(object message)
        {
            log.WriteLine(message);
        }

        public static void LogError(object message)
        {
            log.WriteLine("error: " + message);
            SceneManagement.Scene.active?.errors.Add(message.ToString());
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class ScriptableObject : Object
    {
    }
}
