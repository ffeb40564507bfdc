// Stand-in for Unity's engine, written for this project: time, input, screen, application and
// levels, player prefs, the log and the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Always 0.02 and read-only here; in Unity it is settable, with 0.02 as its default.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// Each frame here lasts one fixed step scaled by timeScale, instead of the measured frame
        /// time Unity gives outside FixedUpdate.
        /// </summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : fixedDeltaTime * timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { None, Space, Escape, LeftControl, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 acceleration { get; internal set; }
        public static Touch[] touches { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; }
        public static string inputString { get; internal set; }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            acceleration = Vector3.zero;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            inputString = "";
        }

        internal static void EndFrame()
        {
            down.Clear();
            inputString = "";
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// Unlike Unity, names are not looked up: every name but "Vertical" reads the horizontal
        /// keys, an unknown name doesn't throw, and the value jumps straight to -1, 0 or 1 with no
        /// smoothing. With both opposite keys held it is 0.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            bool vertical = axisName == "Vertical";
            float value = 0;
            if (GetKey(vertical ? KeyCode.UpArrow : KeyCode.RightArrow) || GetKey(vertical ? KeyCode.W : KeyCode.D))
                value += 1;
            if (GetKey(vertical ? KeyCode.DownArrow : KeyCode.LeftArrow) || GetKey(vertical ? KeyCode.S : KeyCode.A))
                value -= 1;
            return value;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static int sleepTimeout { get; set; }

        /// <summary>
        /// The fullscreen flag is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Ukrainian, Unknown }

    public class AsyncOperation { }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; }
        public static bool isEditor { get; internal set; }
        public static SystemLanguage systemLanguage { get; internal set; }
        public static int loadedLevel { get; internal set; }
        public static int levelCount { get { return Engine.levels.Count; } }

        internal static SystemLanguage MachineLanguage()
        {
            SystemLanguage language;
            string name = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "iv" ? "English"
                : new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
            return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
        }

        // The load runs at the end of the frame, as in Unity.
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= levelCount)
                Debug.LogError("Level " + index + " couldn't be loaded because it is not in the build settings");
            else
                Engine.pendingLevel = index;
        }

        public static void LoadLevel(string name)
        {
            int index = Engine.levels.FindIndex(l => l.Key == name);
            if (index < 0)
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the build settings");
            else
                LoadLevel(index);
        }

        /// <summary>
        /// The returned operation carries no progress or completion state; the load is queued just
        /// as LoadLevel queues it.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            return new AsyncOperation();
        }

        // A licence check: this stand-in never holds a Pro licence.
        public static bool HasProLicense() { return false; }

        public static void OpenURL(string url) { Host.Print("open url: " + url); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        internal static string file;

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void Save()
        {
            if (file == null)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in ints)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }

        internal static void Load(string path)
        {
            file = path;
            ints.Clear();
            if (path != null && File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.LastIndexOf('=');
                    ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("log: " + message); }
        public static void LogError(object message) { Host.Print("error: " + message); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Host.Print("vibrate"); }
    }
}
