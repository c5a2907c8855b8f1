// Stand-in for the Unity engine: the player loop (frames of 1/60 s of game time), scenes, input,
// logging, preferences and the other statics that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the Unity player does around the scripts: Awake, Start, Update, coroutines, trigger
    // contacts, animation events, LateUpdate, then the scene load that was asked for.
    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static bool building;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static void Reset()
        {
            objects.Clear();
            frame = 0;
            SceneManager.pending = null;
            Physics.touching.Clear();
            Input.held.Clear();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        internal static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out var f))
                fields[type] = f = type == typeof(object) ? new FieldInfo[0] : type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(Fields(type.BaseType)).ToArray();
            return f;
        }

        // Lifecycle methods are found on the most derived type first, private or not.
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type == typeof(object) ? null : type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ?? Method(type.BaseType, name);
            return m;
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static void Send(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name);
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static void SendAll(GameObject go, string name, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, name, args);
        }

        // Awake, once, for each component of the active objects in this hierarchy that is in the scene.
        internal static void Wake(GameObject root)
        {
            if (building || root.asset) return;
            foreach (var g in root.Tree().ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToList())
                        if (!c.awoken)
                        {
                            c.awoken = true;
                            Send(c, "Awake");
                        }
        }

        internal static void Build(Action scene)
        {
            building = true;
            try { scene(); }
            finally { building = false; }
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Wake(g);
        }

        internal static bool Step(MonoBehaviour.Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
            var wait = r.steps.Current as WaitForSeconds;
            // Unity waits for scaled game time, but here WaitForSeconds is rounded up to whole 60
            // Hz frames, at least one: 0.1 s gives ceil(6 − 0.001) = 6 frames. Any other yielded
            // value resumes one frame later.
            r.wake = frame + (wait == null ? 1 : Math.Max(1, (int)Math.Ceiling(wait.seconds * 60 - 0.001)));
            return true;
        }

        internal static void Frame()
        {
            frame++;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (var b in live.Where(b => !b.started && b.isActiveAndEnabled).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in live) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (var b in live.OfType<MonoBehaviour>())
                foreach (var r in b.routines.ToList())
                    if (r.wake <= frame && b.routines.Contains(r) && b.gameObject.activeInHierarchy && !Step(r)) b.routines.Remove(r);
            // Trigger contacts are checked once per frame, after Update and coroutines, not in a
            // fixed-step physics update before Update as in Unity.
            Physics.Contacts();
            foreach (var a in live.OfType<Animator>()) a.Play();
            foreach (var b in live) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            Input.down.Clear();
            Input.mouseX = 0;
            if (SceneManager.pending != null) SceneManager.Load();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, unlike Unity, where it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
    }

    public enum KeyCode { A, D, F, S, W, LeftShift, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static float mouseX;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        /// <summary>
        /// Axes jump straight to −1, 0 or 1 from the keys, without Unity's smoothing. An axis name
        /// not listed gives 0, where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
            if (axisName == "Vertical") return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
            return axisName == "Mouse X" ? mouseX : 0;
        }
    }

    public static class Application
    {
        public static bool isBatchMode;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        // There is no scene view to draw in.
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    // Keeps its keys in a file beside the program, so a later launch reads what an earlier one saved.
    public static class PlayerPrefs
    {
        internal static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }
        public static string GetString(string key) { return Read().TryGetValue(key, out var v) ? v : ""; }

        public static void SetString(string key, string value)
        {
            var keys = Read();
            keys[key] = value;
            File.WriteAllLines(path, keys.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string current, pending;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns an AsyncOperation. The scene is
        /// swapped at the end of the current frame.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) { pending = sceneName; }

        // At the end of the frame every root object not kept by DontDestroyOnLoad goes, then the
        // builder that the host registered makes the new scene.
        internal static void Load()
        {
            current = pending;
            pending = null;
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Object.Destroy(g);
            Engine.Build(builders[current]);
        }
    }
}
