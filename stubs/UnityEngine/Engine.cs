// Stand-in for the Unity engine (UnityEngine): the player loop, scene loading, timers, coroutines
// and the messages sent to scripts. Plain code written from what the scripts call; it is not Unity.
// Engine is the host's side: it registers scenes, runs frames and quits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int pendingLevel = -1;
        static float fixedTime;

        internal static bool loading;
        internal static bool buildingAsset;

        public static float FrameStep = 0.02f;
        public static float FixedStep = 0.02f;
        public static int frameCount;
        public static int loadedLevel = -1;

        // Exceptions thrown by scripts are logged and kept here; the frame goes on, as in Unity.
        public static readonly List<Exception> errors = new List<Exception>();

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        internal static void RequestLoad(int index)
        {
            pendingLevel = index;
        }

        // Loads a scene at once: the host's first load, or a load that a script requested.
        public static void LoadScene(int index)
        {
            pendingLevel = -1;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.persistent) DestroyNow(go);
            }
            int first = objects.Count;
            loading = true;
            try
            {
                scenes[index]();
            }
            finally
            {
                loading = false;
            }
            loadedLevel = index;
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
            }
        }

        // Resets the engine's state, as a fresh launch of the program would find it.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            scenes.Clear();
            errors.Clear();
            pendingLevel = -1;
            loadedLevel = -1;
            frameCount = 0;
            fixedTime = 0f;
            Time.Reset();
            Resources.Clear();
            Input.Clear();
            PlayerPrefs.Clear();
            Physics.Reset();
        }

        public static void Frame()
        {
            if (pendingLevel >= 0) LoadScene(pendingLevel);
            frameCount++;
            // Each frame advances real time by exactly FrameStep and game time by FrameStep times
            // timeScale, whatever the wall clock does; Unity measures each frame's real duration
            // instead.
            float dt = FrameStep * Time.timeScale;
            Time.unscaledTime += FrameStep;
            Time.unscaledDeltaTime = FrameStep;
            float end = Time.time + dt;

            CallStarts();
            while (fixedTime + FixedStep <= end + 1e-4f)
            {
                fixedTime += FixedStep;
                Time.time = fixedTime;
                Time.deltaTime = FixedStep;
                Send("FixedUpdate");
                Physics.Step(FixedStep);
            }
            Time.time = end;
            Time.deltaTime = dt;
            Send("Update");
            RunInvokes();
            RunRoutines();
            NavMeshAgent.StepAll(dt);
            Send("LateUpdate");
            RunDestroys();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 0.0001f);
            for (int i = 0; i < frames; i++) Frame();
        }

        // The host quits: scripts get OnApplicationQuit and the prefs are written.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed) yield return go;
            }
        }

        internal static List<Object> SceneObjects(bool includeInactive, Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
                }
            }
            return list;
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go.isAsset || loading || !go.activeInHierarchy) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (!mb.destroyed && !mb.live && mb.enabled && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable", null);
            }
        }

        // Awake and OnEnable for every active object in the tree, parents first.
        internal static void Activate(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) Wake((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (go.activeInHierarchy) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                StopCoroutines(mb);
                if (mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (loading || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable", null);
            }
        }

        static void CallStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, message, null);
            }
        }

        // Trigger messages reach every script on the object, enabled or not.
        internal static void SendTrigger(GameObject go, string message, Collider other)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, message, other);
            }
        }

        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            string key = type.FullName + "." + name + withArgument;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0)) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name, object argument)
        {
            MethodInfo m = Find(mb.GetType(), name, argument != null);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, argument != null ? new[] { argument } : null);
                if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
                return result;
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time)
        {
            invokes.Add(new Timer { target = mb, method = method, due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(t => t.target == (object)mb && t.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(t => t.target == (object)mb && t.method == method);
        }

        static void RunInvokes()
        {
            foreach (Timer t in invokes.ToArray())
            {
                if (t.due > Time.time || !invokes.Contains(t)) continue;
                invokes.Remove(t);
                if (t.target.destroyed) continue;
                if (Find(t.target.GetType(), t.method, false) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
                    continue;
                }
                Call(t.target, t.method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            Advance(r);
            // The returned Coroutine is not linked to the routine, so nothing can wait on it or
            // stop it through it.
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == (object)owner);
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds waits game time.
        static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                errors.Add(e);
                Debug.LogError(e);
                more = false;
            }
            routines.Remove(r);
            if (!more) return;
            // Only WaitForSeconds delays a routine for longer than one frame. Any other yielded
            // value, including a Coroutine from StartCoroutine, resumes it on the next frame. In
            // Unity, yielding a started coroutine waits until that coroutine ends.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = wait != null ? Time.time + wait.seconds : 0f;
            r.frame = frameCount;
            routines.Add(r);
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r) || r.frame >= frameCount || r.due > Time.time) continue;
                if (r.owner.destroyed) { routines.Remove(r); continue; }
                Advance(r);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, t <= 0f ? -1f : Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                // Destroying a Transform here destroys its whole GameObject; Unity refuses and
                // logs an error that the Transform component can't be destroyed.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Retire(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy && !go.isAsset) Deactivate(go);
            DestroyTree(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour) Retire((MonoBehaviour)c);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable", null);
            }
            StopCoroutines(mb);
            invokes.RemoveAll(t => t.target == (object)mb);
            if (mb.awoken) Call(mb, "OnDestroy", null);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Ignored here, since each frame always lasts FrameStep; in Unity it caps the player's
        /// frame rate.
        /// </summary>
        public static int targetFrameRate;

        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }

        public static int loadedLevel { get { return Engine.loadedLevel; } }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float unscaledTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Both methods write to standard error, where Unity writes to its console and player log.
        /// </summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class HideInInspector : Attribute { }

    // Assets the host registers by path; each is built once, outside the scene, on first load.
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Func<Object> factory)
        {
            factories[path] = factory;
        }

        internal static void Clear()
        {
            factories.Clear();
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) return asset;
            Func<Object> factory;
            if (!factories.TryGetValue(path, out factory)) return null;
            Engine.buildingAsset = true;
            try
            {
                asset = factory();
            }
            finally
            {
                Engine.buildingAsset = false;
            }
            loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only live scene objects and their components come back here, inactive ones included;
            // Unity's version also returns loaded assets and hidden objects.
            return Engine.SceneObjects(true, typeof(T)).Cast<T>().ToArray();
        }
    }

    // Kept in memory; Save writes them to the file that the host names in FilePath.
    public static class PlayerPrefs
    {
        public static string FilePath;
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (FilePath != null && System.IO.File.Exists(FilePath))
                    {
                        foreach (string line in System.IO.File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length < 3) continue;
                            string key = Uri.UnescapeDataString(parts[1]);
                            string text = Uri.UnescapeDataString(parts[2]);
                            if (parts[0] == "i") values[key] = int.Parse(text);
                            else if (parts[0] == "f") values[key] = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                            else values[key] = text;
                        }
                    }
                }
                return values;
            }
        }

        internal static void Clear()
        {
            values = null;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static float GetFloat(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : 0f;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        /// <summary>
        /// Prefs reach disk only as a tab-separated text file at FilePath, written when Save or
        /// Engine.Quit runs; with no FilePath nothing is kept. Unity stores them in a platform
        /// store such as the registry.
        /// </summary>
        public static void Save()
        {
            if (FilePath == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                lines.Add(kind + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(text));
            }
            System.IO.File.WriteAllLines(FilePath, lines);
        }
    }
}
