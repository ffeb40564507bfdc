// Stand-in for Unity's engine, written for this project: the scene, message dispatch by name,
// Awake and Start, destruction, level loading and the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        internal static int pendingLevel = -1;
        internal static bool building, inFixed;
        static float fixedTime;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            pendingAwake.Clear();
            pendingStart.Clear();
            pendingLevel = -1;
            fixedTime = 0;
        }

        internal static List<GameObject> LiveObjects() { return objects.FindAll(go => go.Live); }

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        // Public fields that Unity's serializer would never leave null.
        internal static void SerializerDefaults(Component c)
        {
            if (IsEngineType(c.GetType()))
                return;
            // List fields and serializable classes stay null here, though Unity's serializer
            // creates them too.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null || IsEngineType(f.DeclaringType))
                    continue;
                if (f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(GUIStyle))
                    f.SetValue(c, new GUIStyle());
            }
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken)
                return;
            if (building)
                pendingAwake.Add(mb);
            else if (c.gameObject.Live)
            {
                mb.awoken = true;
                pendingStart.Add(mb);
                Call(mb, "Awake");
            }
        }

        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            List<Component> added = new List<Component>();
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    // Scripts copy only public non-readonly fields, and arrays of non-Objects and
                    // other reference values are shared with the source. Unity also copies private
                    // [SerializeField] fields and gives the copy its own lists and arrays.
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                    added.Add((Component)pair.Value);
                }
            foreach (Component c in added)
                Awake(c);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null)
                go.transform.SetParentLocal(parent);
            for (int i = 1; i < source.components.Count; i++)
                map[source.components[i]] = go.Attach((Component)Activator.CreateInstance(source.components[i].GetType(), true));
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // Engine components keep all their state; scripts keep their public (serialized) fields.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsEngineType(t) || (f.IsPublic && !f.IsInitOnly))
                        f.SetValue(copy, Map(f.GetValue(source), map));
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            Object target;
            if (value is Object && map.TryGetValue((Object)value, out target))
                return target;
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Map(array.GetValue(i), map), i);
                return array;
            }
            return value;
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent, unlike Unity.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            Component c = obj as Component;
            if (c != null)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            go.transform.SetParentLocal(null);
            go.destroyed = true;
            foreach (Component part in go.components)
                part.destroyed = true;
            objects.Remove(go);
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && found == null)
                        found = m;
            methods[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
                return false;
            int count = m.GetParameters().Length;
            if (count != 0 && count != args.Length)
                return false;
            try
            {
                m.Invoke(mb, count == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static bool IsRpc(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            return m != null && m.IsDefined(typeof(RPC), true);
        }

        // A message to every script on one GameObject.
        internal static void Send(GameObject go, string name, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).awoken)
                    Call((MonoBehaviour)c, name, args);
        }

        // A per-frame message to every started, enabled script in the scene.
        internal static void Broadcast(string name, params object[] args)
        {
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.started && mb.enabled && !mb.destroyed && go.Live)
                        Call(mb, name, args);
                }
        }

        internal static void RunStarts()
        {
            List<MonoBehaviour> waiting = new List<MonoBehaviour>();
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> batch = pendingStart;
                pendingStart = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed)
                        continue;
                    if (!mb.enabled)
                    {
                        waiting.Add(mb);
                        continue;
                    }
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            pendingStart.AddRange(waiting);
        }

        internal static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.kept)
                    DestroyNow(go);
            Application.loadedLevel = index;
            Time.timeSinceLevelLoad = 0;
            building = true;
            try
            {
                levels[index].Value();
            }
            finally
            {
                building = false;
            }
            List<MonoBehaviour> awakes = pendingAwake;
            pendingAwake = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in awakes)
                Awake(mb);
            Host.Print("loaded level " + index + " (" + levels[index].Key + ")");
        }

        internal static void Frame()
        {
            RunStarts();
            // Every frame here lasts exactly fixedDeltaTime, so at timeScale 1 FixedUpdate runs
            // once per frame and at 0 never. The 1e-4 slack keeps float drift from skipping a
            // step. In Unity, frame length varies.
            fixedTime += Time.fixedDeltaTime * Time.timeScale;
            while (fixedTime >= Time.fixedDeltaTime - 1e-4f)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixed = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics.Step();
                }
                finally
                {
                    inFixed = false;
                }
            }
            Broadcast("Update");
            Broadcast("LateUpdate");
            Network.Serialize();
            GUI.BeginFrame();
            // OnGUI runs once per frame here; Unity calls it at least twice a frame, for layout
            // and repaint, and again for input events.
            Broadcast("OnGUI");
            GUI.EndFrame();
            foreach (Object obj in destroyQueue.ToArray())
                DestroyNow(obj);
            destroyQueue.Clear();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadNow(level);
            }
            // Real time here advances by fixedDeltaTime each frame, whatever the wall clock does,
            // unlike Unity.
            Time.realtimeSinceStartup += Time.fixedDeltaTime;
            Time.timeSinceLevelLoad += Time.fixedDeltaTime * Time.timeScale;
            Input.EndFrame();
        }
    }
}
