// Stand-in for Unity's static services, input, GUI and small enums/attributes (UnityEngine), written from the calls the scripts make.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        // FixedUpdate runs once a frame in the stand-in, so its step is the frame's dt.
        internal static void Advance(float dt) { deltaTime = dt; fixedDeltaTime = dt; time += dt; frameCount++; }
        public static void Reset() { deltaTime = 0f; time = 0f; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random(0);
        static int s;
        public static int seed { get { return s; } set { s = value; rng = new System.Random(value); } }
        /// <summary>
        /// Unity's value can reach 1.0 and its float Range can return max, but NextDouble stays
        /// below 1, so neither happens in this stub.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max > min ? min + rng.Next(max - min) : min; }
        public static void Reset() { seed = 0; }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static void Reset() { width = 1024; height = 768; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304
    }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode k) { return keys.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
        public static bool GetMouseButtonDown(int b) { return buttonsDown[b]; }
        public static bool GetMouseButtonUp(int b) { return buttonsUp[b]; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int i) { return touchList[i]; }

        // Host API
        public static void SetKey(KeyCode k, bool held)
        {
            if (held && keys.Add(k)) keysDown.Add(k);
            if (!held && keys.Remove(k)) keysUp.Add(k);
        }
        public static void SetMouseButton(int b, bool held)
        {
            if (held && !buttons[b]) buttonsDown[b] = true;
            if (!held && buttons[b]) buttonsUp[b] = true;
            buttons[b] = held;
        }
        public static void SetTouches(params Touch[] t) { touchList = t == null ? new Touch[0] : t; }
        public static void EndFrame()
        {
            keysDown.Clear(); keysUp.Clear();
            Array.Clear(buttonsDown, 0, 3); Array.Clear(buttonsUp, 0, 3);
        }
        public static void Reset()
        {
            EndFrame(); keys.Clear(); Array.Clear(buttons, 0, 3);
            touchList = new Touch[0]; mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void SetInt(string key, int v) { prefs[key] = v; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { object o; return prefs.TryGetValue(key, out o) && o is int ? (int)o : def; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        public static List<string> log = new List<string>();
        static void Write(string prefix, object msg)
        {
            string line = prefix + (msg == null ? "Null" : msg.ToString());
            log.Add(line);
            Console.Out.WriteLine(line);
        }
        public static void Log(object msg) { Write("", msg); }
        /// <summary>
        /// This stub ignores the context object, while Unity uses it to highlight that object when
        /// the console message is selected in the editor.
        /// </summary>
        public static void Log(object msg, Object context) { Write("", msg); }
        public static void LogWarning(object msg) { Write("Warning: ", msg); }
        public static void LogWarning(object msg, Object context) { Write("Warning: ", msg); }
        public static void LogError(object msg) { Write("Error: ", msg); }
        public static void LogError(object msg, Object context) { Write("Error: ", msg); }
        /// <summary>
        /// This stub draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string dataPath, streamingAssetsPath;
        public static int loadedLevel;
        /// <summary>
        /// This stub only records the index and logs it, while Unity actually loads the scene.
        /// </summary>
        public static void LoadLevel(int index) { loadedLevel = index; Debug.Log("LoadLevel " + index); }
        public static void Reset()
        {
            // This stub always reports WindowsPlayer whatever it runs on, while Unity reports the
            // real platform.
            platform = RuntimePlatform.WindowsPlayer;
            dataPath = Environment.CurrentDirectory.Replace('\\', '/') + "/Data";
            streamingAssetsPath = dataPath + "/StreamingAssets";
            loadedLevel = 0;
        }
        static Application() { Reset(); }
    }

    public static class GUI
    {
        /// <summary>
        /// This stub draws nothing, unlike Unity, which renders the text on screen.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }

    public static class GUILayout
    {
        static HashSet<string> pressed = new HashSet<string>();
        public static bool Button(string text) { return pressed.Contains(text); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }

        // Host API: the button with this label reports a click during the next frame's OnGUI.
        public static void Press(string label) { pressed.Add(label); }
        public static void EndFrame() { pressed.Clear(); }
        public static void Reset() { pressed.Clear(); }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        /// <summary>
        /// These Gizmos calls draw nothing, unlike Unity, which shows them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
