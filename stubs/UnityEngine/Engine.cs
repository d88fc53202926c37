// Stand-in for the Unity engine's player loop and services: scenes, frames in simulated time,
// coroutines, Invoke, SendMessage, Time, Application, Resources, PlayerPrefs (in a file), Input,
// Debug. A host registers the scenes and prefabs and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Component> pending;
        internal static List<Routine> routines = new List<Routine>();
        static List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
        static double now;   // scaled time, kept in double so that waits don't drift
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string nextScene;
        internal static int frame;
        public static bool quit;

        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public double until; public int frame; }

        public static void Scene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys every object and builds the scene whole before any Awake runs.</summary>
        public static void Load(string name)
        {
            foreach (GameObject g in objects) Kill(g);
            objects.Clear();
            routines.Clear();
            timers.Clear();
            Build(() => { scenes[name](); return 0; });
            Print("scene " + name + " loaded");
        }

        internal static T Build<T>(Func<T> make)
        {
            List<Component> outer = pending, mine = pending = new List<Component>();
            T made;
            try { made = make(); }
            finally { pending = outer; }
            foreach (Component c in mine) c.Wake();
            return made;
        }

        /// <summary>Bumped by every change to which objects and components are live and active; lookups are kept until it moves.</summary>
        internal static int version;
        static int cachedVersion = -1;
        static Dictionary<object, object> cache = new Dictionary<object, object>();
        internal static T Cached<T>(object key, Func<T> make)
        {
            if (cachedVersion != version) { cache.Clear(); cachedVersion = version; }
            object v;
            if (!cache.TryGetValue(key, out v)) cache[key] = v = make();
            return (T)v;
        }
        internal static List<GameObject> Live() { return Cached("live", () => objects.Where(g => !g.destroyed).ToList()); }
        static List<Component> Running() { return Object.FindObjectsOfType(typeof(Component)).Cast<Component>().Where(c => c.enabled && c.awoken).ToList(); }

        public static void Run(float seconds) { for (int i = Mathf.CeilToInt(seconds / FixedStep - 0.001f); i > 0 && !quit; i--) Step(); }

        /// <summary>One frame: Start, physics, Update, coroutines and timers, LateUpdate, then destroys and a scene load.</summary>
        public static void Step()
        {
            frame++;
            // Every frame advances a fixed 1/60 s times timeScale, whereas Unity's frame time
            // varies from frame to frame.
            Time.deltaTime = FixedStep * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            Time.unscaledTime += FixedStep;
            foreach (Component c in Running().Where(c => !c.started).ToList())
            {
                c.started = true;
                Call(c, "Start");
            }
            // Physics steps once per frame here, whereas Unity runs its fixed physics step zero or
            // more times per frame.
            Physics.Step();
            List<Component> running = Running();
            foreach (Component c in running) Call(c, "Update");
            foreach (Routine r in routines.ToList())
                if (r.frame < frame && now + 1e-6 >= r.until && routines.Contains(r)) Advance(r);
            foreach (var t in timers.Where(t => t.Key <= now + 1e-6).ToList()) { timers.Remove(t); t.Value(); }
            foreach (Animator a in running.OfType<Animator>()) a.Tick();
            foreach (Component c in running.Where(c => c.gameObject.activeInHierarchy)) Call(c, "LateUpdate");
            foreach (GameObject g in doomed.ToList()) Kill(g);
            doomed.Clear();
            objects.RemoveAll(g => g.destroyed);
            if (nextScene != null) { string s = nextScene; nextScene = null; Load(s); }
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform c in g.transform.children.ToList()) Kill(c.gameObject);
            g.destroyed = true;
            version++;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            foreach (Component c in g.components) c.destroyed = true;
        }

        internal static void After(float seconds, Action act) { timers.Add(new KeyValuePair<double, Action>(now + seconds, act)); }
        internal static void NextFrame(Action act) { After(0f, act); }
        internal static void LoadLevel(string name) { nextScene = name; }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return; }
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.frame = frame;
            var w = r.it.Current as WaitForSeconds;
            r.until = now + (w == null ? 0f : w.seconds);
        }

        static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static MethodInfo Method(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls a method by name, private ones too, with the arguments turned into its parameters' types; false when the target has none.</summary>
        public static bool Call(object target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            var values = ps.Select((p, i) => Convert(i < args.Length ? args[i] : null, p.ParameterType)).ToArray();
            try
            {
                object result = m.Invoke(target, values);
                if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            return true;
        }

        static object Convert(object v, Type t)
        {
            var s = v as string;
            if (s == null || t == typeof(string)) return v ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(EventDelegate))
            {   // "Object:method", as a host wires a delegate
                string[] p = s.Split(':');
                GameObject g = GameObject.Find(p[0]);
                return new EventDelegate(g.components.OfType<MonoBehaviour>().First(c => Method(c.GetType(), p[1]) != null), p[1]);
            }
            return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Calls the method on every MonoBehaviour of the object that has it; false when none has.</summary>
        public static bool Send(GameObject g, string name, object[] args, bool engine)
        {
            bool any = false;
            foreach (MonoBehaviour c in g.components.OfType<MonoBehaviour>().ToList())
                if (!engine || (c.enabled && c.awoken)) any |= Call(c, name, args);
            return any;
        }

        public static void Print(string line) { Console.WriteLine(Time.unscaledTime.ToString("0.00").PadLeft(7) + " " + line); }
    }

    public static class Time
    {
        public static float deltaTime, time, unscaledTime;
        public static float timeScale = 1f;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The required type is ignored, so adding a component adds nothing else here, whereas Unity
    /// adds the required component with it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// A fixed value, whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        /// <summary>
        /// Only prints and sets the flag that stops Engine.Run and the host's read loop, whereas
        /// Unity closes the application.
        /// </summary>
        public static void Quit() { Engine.Print("quit"); Engine.quit = true; }
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        /// <summary>For the host: the builder of a fresh copy of the prefab at that path.</summary>
        public static void Register(string path, Func<GameObject> make) { prefabs[path] = new GameObject(path, false) { make = make }; }
        public static Object Load(string path) { GameObject g; return prefabs.TryGetValue(path, out g) ? g : null; }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the values are kept in.</summary>
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".robot_battle_prefs");

        static Dictionary<string, string> Read()
        {
            // Every get reads the whole file and every set rewrites it at once, whereas Unity
            // keeps the values in memory and writes them on save or quit.
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split(new[] { '\t' }, 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }
        static void Write(string key, object value)
        {
            var all = Read();
            all[key] = value.ToString();
            File.WriteAllLines(path, all.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue) { string v; return Read().TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Write(key, value); }
        public static string GetString(string key, string defaultValue) { string v; return Read().TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Write(key, value); }
    }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>For the host: a joystick axis held at this value.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>
        /// An axis never set reads 0 and a set value is returned as is, whereas Unity smooths
        /// keyboard axes and fails on an axis name that is not set up.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
    }

    public static class Debug
    {
        public static int errorCount;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { errorCount++; Engine.Print("error: " + message); }
    }
}
