// Stand-in for the Unity engine (not Unity itself): the frame loop, coroutines, time, random numbers,
// logging, the application and scenes. Engine is the stand-in's own driver: a test or the example plays
// the Unity player's part with Engine.Reset, Engine.Step and Engine.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

// The tests read the stand-in's object list, as a scene's hierarchy view would show it.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scenes of the build, in build-index order.</summary>
        public static string[] BuildScenes = { "MainMenu" };

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static double time, realTime;
        static int frame;
        const double Epsilon = 1e-5;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public double until;
            public bool done;
        }

        /// <summary>Drops every object without messages and resets time, the scene and Random's seed.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            time = realTime = 0;
            frame = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Random.InitState(1);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.quitRequested = false;
            SceneManager.active = new Scene { name = BuildScenes[0], buildIndex = 0 };
        }

        /// <summary>Plays one frame of dt unscaled seconds.</summary>
        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            realTime += dt;
            foreach (MonoBehaviour mb in Live())
                if (mb.isOn && !mb.started) { mb.started = true; Call(mb, "Start"); }
            if (Time.deltaTime > 0)
            {
                // FixedUpdate runs exactly once per frame with the frame's scaled deltaTime, and
                // not at all while deltaTime is 0. Unity instead runs it at a fixed timestep, zero
                // or several times per frame.
                foreach (MonoBehaviour mb in Live()) if (mb.isOn && mb.started) Call(mb, "FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray()) c.PhysicsStep(Time.deltaTime);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.isOn && mb.started) Call(mb, "Update");
            RunCoroutines();
            foreach (MonoBehaviour mb in Live())
            {
                Animator anim = mb.GetComponent<Animator>();
                if (mb.isOn && mb.started && anim != null && anim.enabled) Call(mb, "OnAnimatorMove");
            }
            foreach (var entry in doomed.ToArray())
                if (entry.Value <= time + Epsilon) { doomed.Remove(entry); DestroyNow(entry.Key); }
        }

        /// <summary>Steps frames of dt until that much unscaled time has passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (double t = dt; t <= seconds + Epsilon; t += dt) Step(dt);
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour mb && mb.isOn) live.Add(mb);
            return live;
        }

        static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name) { found = m; break; }
            return methods[key] = found;
        }

        /// <summary>Calls a message by name on one behaviour; false when it has no such method.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.isOn && mb && mb.gameObject.activeInHierarchy) { mb.isOn = true; Call(mb, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            mb.isOn = false;
            Call(mb, "OnDisable");
        }

        /// <summary>Brings the behaviours of an object and its children in line with its active state.</summary>
        internal static void UpdateActivation(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb) continue;
                if (go.activeInHierarchy) Activate(mb);
                else if (mb.isOn) { StopCoroutines(mb); Deactivate(mb); }
            }
            foreach (Transform child in go.transform.children.ToArray()) UpdateActivation(child.gameObject);
        }

        internal static void UpdateEnabled(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy || !mb.awoken) return;
            if (mb.enabled && !mb.isOn) { mb.isOn = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.isOn) Deactivate(mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines) if (r.owner == (object)owner) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wait = r.body.Current;
            r.frame = frame;
            r.until = r.wait is WaitForSeconds w ? time + w.seconds
                : r.wait is WaitForSecondsRealtime rw ? realTime + rw.seconds : 0;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { r.done = true; continue; }
                double now = r.wait is WaitForSecondsRealtime ? realTime : time;
                if (r.frame >= frame || now + Epsilon < r.until) continue;
                if (!Advance(r)) r.done = true;
            }
            routines.RemoveAll(r => r.done);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj) doomed.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.isOn) Deactivate(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.isOn) Deactivate(mb);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Destroys every root object that DontDestroyOnLoad did not keep.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (go && go.transform.parent == null && !go.keptOnLoad) DestroyTree(go);
        }

        /// <summary>Copies an object with its children and components; references inside the copy point at the copy.</summary>
        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source.transform, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(Transform from, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(from.gameObject.name, from is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.SetActive(parent != null && from.gameObject.activeSelf);
            go.tag = from.gameObject.tag;
            go.transform.parent = parent;
            go.transform.localPosition = from.localPosition;
            go.transform.localRotation = from.localRotation;
            map[from.gameObject] = go;
            map[from] = go.transform;
            foreach (Component c in from.gameObject.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children) CopyTree(child, go.transform, map);
            return go;
        }

        // Game scripts keep their public fields, engine components all their saved state, as Unity's
        // serialization does; [NonSerialized] runtime state starts afresh.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                // Private fields marked [SerializeField] are not copied here, unlike Unity's
                // Instantiate, which copies them as it copies public fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || engine))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().Assembly == typeof(Engine).Assembly
                && value.GetType().IsDefined(typeof(SerializableAttribute), false))
                return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            return value;
        }
    }

    public sealed class Coroutine { }
    public class AsyncOperation { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random generator = new System.Random(1);

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)(generator.Next((1 << 24) + 1) / (double)(1 << 24)) * (max - min);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1) return v;
                }
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = Directory.GetCurrentDirectory();
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Set when the game asked to quit (stand-in only).</summary>
        public static bool quitRequested;

        /// <summary>
        /// Only sets the flag; Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }
}

namespace UnityEngine.Networking { }

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is offered; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>Loading destroys what DontDestroyOnLoad did not keep; the caller then builds the new scene's objects.</summary>
    public static class SceneManager
    {
        internal static Scene active = new Scene { name = Engine.BuildScenes[0], buildIndex = 0 };

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // A name missing from BuildScenes gets build index -1 and still unloads the scene
            // here. Unity instead logs an error and loads nothing.
            Load(new Scene { name = sceneName, buildIndex = Array.IndexOf(Engine.BuildScenes, sceneName) });
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // The load completes at once, inside the call, and the returned operation carries no
            // progress or isDone. Unity loads over later frames and keeps the current scene until
            // then.
            Load(new Scene { name = Engine.BuildScenes[sceneBuildIndex], buildIndex = sceneBuildIndex });
            return new AsyncOperation();
        }

        static void Load(Scene scene)
        {
            Engine.UnloadScene();
            active = scene;
        }
    }
}
