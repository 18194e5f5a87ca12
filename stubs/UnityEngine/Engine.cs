// Stand-in for the Unity engine's player loop, which can't be had here. The host program builds
// each scene in code (Engine.scenes), boots one and drives frames of a fixed 0.02 s; it sets the
// input axes and sends collisions with SendMessage. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string levelToLoad;
        internal static int frame;

        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float at; }

        // Drops whatever runs and builds the named scene, at time 0.
        public static void Boot(string scene)
        {
            foreach (GameObject g in objects.ToList())
                Kill(g);
            invokes.Clear();
            routines.Clear();
            toDestroy.Clear();
            Input.axes.Clear();
            levelToLoad = null;
            frame = 0;
            Build(scene);
        }

        // Takes an object built by the host out of the scene, to serve as a prefab.
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                Prefab(child.gameObject);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < System.Math.Round(seconds / Time.fixedDeltaTime); i++)
                Frame();
        }

        public static void Frame()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => b.enabled && !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Send("FixedUpdate");
            foreach (Rigidbody body in Live().OfType<Rigidbody>().ToList())
                body.Step(Time.fixedDeltaTime);
            Send("Update");
            foreach (var due in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(due);
                if (due.owner)
                    Call(due.owner, due.method);
            }
            foreach (Routine r in routines.Where(r => r.at <= Time.time).ToList())
                if (r.owner && r.owner.gameObject.activeInHierarchy)
                    Resume(r);
                else
                    routines.Remove(r);
            Send("LateUpdate");
            Send("OnGUI");
            foreach (GameObject g in toDestroy.ToList())
                Kill(g);
            toDestroy.Clear();
            if (levelToLoad != null)
                Load();
            frame++;
        }

        // Every object that DontDestroyOnLoad did not keep goes; the kept ones hear OnLevelWasLoaded.
        static void Load()
        {
            string scene = levelToLoad;
            levelToLoad = null;
            foreach (GameObject g in objects.Where(g => !g.transform.parent && !g.keep).ToList())
                Kill(g);
            List<GameObject> kept = objects.ToList();
            Build(scene);
            foreach (GameObject g in kept)
                g.SendMessage("OnLevelWasLoaded", null);
        }

        static void Build(string scene)
        {
            Application.loadedLevelName = scene;
            scenes[scene]();
        }

        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToList())
                Kill(child.gameObject);
            foreach (Component c in g.components)
                c.destroyed = true;
            g.transform.myParent?.children.Remove(g.transform);
            objects.Remove(g);
            g.destroyed = true;
        }

        internal static IEnumerable<Component> Live() =>
            objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components).ToList();

        static IEnumerable<MonoBehaviour> Behaviours() => Live().OfType<MonoBehaviour>();

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours().ToList())
                if (b.enabled && b.started && b.gameObject.activeInHierarchy)
                    Call(b, message);
        }

        internal static void Resume(Routine r)
        {
            if (!routines.Contains(r))
                routines.Add(r);
            if (!r.steps.MoveNext())
                routines.Remove(r);
            else
                r.at = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
        }

        // Messages reach private methods too, with their parameter where they take one.
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
                methods[(b.GetType(), name)] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { arg } : null, null);
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        // The scene is swapped at the end of the frame.
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
    }

    public static class Time
    {
        /// <summary>
        /// Read-only here, where Unity lets scripts set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Always the fixed step, as each Frame runs exactly one FixedUpdate and one Update; in
        /// Unity, deltaTime inside Update is the real length of the frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float time => Engine.frame * fixedDeltaTime;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis the host never set gives 0, where Unity throws an ArgumentException for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        // The host's side: what the keyboard or stick gives on that axis.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out object v) ? (float)v : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    // There is no renderer: nothing is drawn.
    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class GUI
    {
        public static Color color;
        public static void DrawTexture(Rect position, Texture2D image) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values, where Unity reports the size of the real window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
