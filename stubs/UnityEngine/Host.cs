// Stand-in for Unity's engine, written for this project: the calls that only the host (the
// example program and the tests) makes. Unity itself does this part: it loads the levels, runs the
// frames, feeds the input and shows the screen.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        // One control drawn in the last frame's OnGUI.
        public class Drawn
        {
            public string kind, text;
            public Rect rect;
            public float angle;

            public override string ToString()
            {
                return kind + " " + rect + " " + text + (Mathf.Abs(angle) > 0.01f ? " turned " + angle.ToString("0.#") : "");
            }
        }

        public static List<string> Output = new List<string>();
        public static bool Echo;

        public static void Print(string line)
        {
            Output.Add(line);
            if (Echo)
                Console.WriteLine(line);
        }

        // Empties the scene and puts time, input, screen, prefs and network back to a fresh start.
        public static void Reset()
        {
            Engine.Reset();
            Engine.levels.Clear();
            Output.Clear();
            Input.Reset();
            GUI.Reset();
            Physics.Reset();
            Network.Reset();
            PlayerPrefs.Load(null);
            Resources.cache.Clear();
            Random.generator = new System.Random(1);
            Time.timeScale = 1;
            Time.realtimeSinceStartup = 0;
            Time.timeSinceLevelLoad = 0;
            UnityEngine.Screen.SetResolution(800, 480, false);
            Application.platform = RuntimePlatform.WindowsPlayer;
            Application.isEditor = false;
            Application.systemLanguage = Application.MachineLanguage();
            Application.loadedLevel = 0;
        }

        public static void RegisterLevel(string name, Action build) { Engine.levels.Add(new KeyValuePair<string, Action>(name, build)); }

        // Loads at once, the way Application.LoadLevel does at the end of a frame.
        public static void LoadLevel(int index)
        {
            Application.LoadLevel(index);
            if (Engine.pendingLevel >= 0)
            {
                Engine.pendingLevel = -1;
                Engine.LoadNow(index);
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.Frame();
        }

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key))
                Input.down.Add(key);
        }

        public static void Release(KeyCode key) { Input.held.Remove(key); }

        public static void Tap(KeyCode key)
        {
            Press(key);
            Frames(1);
            Release(key);
        }

        static void Mouse(float x, float y) { Input.mousePosition = new Vector3(x, UnityEngine.Screen.height - y, 0); }

        // A click at a GUI point (y down), then one frame.
        public static void Click(float x, float y)
        {
            Mouse(x, y);
            GUI.click = new Vector2(x, y);
            Frames(1);
        }

        public static void Hold(float x, float y)
        {
            Mouse(x, y);
            GUI.held = new Vector2(x, y);
        }

        public static void Drop() { GUI.held = null; }

        // Typed characters ('\b' deletes) reach the focused text field in one frame.
        public static void Type(string text)
        {
            Input.inputString = text;
            Frames(1);
        }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
        public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
        public static void SetLanguage(SystemLanguage language) { Application.systemLanguage = language; }
        public static void SetPrefsFile(string path) { PlayerPrefs.Load(path); }
        public static void SetMesh(Renderer renderer, Bounds localBounds) { renderer.localBounds = localBounds; }

        // A prefab is an asset: it takes no messages and is not found; its clones are live.
        public static void MarkPrefab(GameObject go) { go.isPrefab = true; }

        public static NetworkPlayer AddConnection()
        {
            NetworkPlayer remote = new NetworkPlayer { id = (Network.remote.Count + 2).ToString(), ipAddress = "127.0.0.1" };
            Network.remote.Add(remote);
            return remote;
        }

        public static void SetOwner(NetworkView view, NetworkPlayer owner) { view.owner = owner.ToString(); }

        // A state received from the view's owner.
        public static void Feed(NetworkView view, params object[] values)
        {
            BitStream stream = new BitStream();
            stream.values.AddRange(values);
            Engine.Send(view.gameObject, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
        }

        public static object[] Written(NetworkView view) { return view.written.ToArray(); }

        public static List<Drawn> Screen { get { return GUI.lastFrame; } }

        public static string PrintScreen()
        {
            StringBuilder text = new StringBuilder();
            foreach (Drawn d in GUI.lastFrame)
                text.AppendLine(d.ToString());
            foreach (Object o in Object.FindObjectsOfType(typeof(GUIText)))
            {
                GUIText g = (GUIText)o;
                text.AppendLine("guitext " + g.name + " \"" + g.text + "\" size " + g.fontSize + " " + g.color);
            }
            return text.ToString();
        }
    }
}
