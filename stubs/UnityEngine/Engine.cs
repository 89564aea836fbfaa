// Stand-in for the Unity engine: the player loop (frames, messages, coroutines, deferred destroy) and the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace UnityHost
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static bool quit;

        // Runs one frame: Start, Update, coroutines, LateUpdate, end of frame.
        public static void Frame()
        {
            Time.BeginFrame();
            HostInput.BeginFrame();
            AndroidActivity.Deliver();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !Live(b)) continue;
                b.started = true;
                IEnumerator r = Messages.Call(b, "Start") as IEnumerator;
                if (r != null) StartCoroutine(b, r);
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Live(b)) Messages.Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (Ready(c)) Step(c);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Live(b)) Messages.Call(b, "LateUpdate");
            foreach (Coroutine c in coroutines.ToArray()) if (c.endOfFrame && !c.done) Step(c);
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
            {
                if (d.Value > Time.time) continue;
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
            if (quit) Environment.Exit(0);
        }

        // Runs frames in real time, about 60 a second, for the given number of seconds.
        public static void Run(float seconds)
        {
            Stopwatch sw = Stopwatch.StartNew();
            double next = 0;
            do
            {
                Frame();
                next += 1 / 60.0;
                double wait = next - sw.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                else if (wait < -0.1) next = sw.Elapsed.TotalSeconds;
            } while (sw.Elapsed.TotalSeconds < seconds);
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.isActiveAndEnabled; }

        // Brings every behaviour under go in line with its active state: Awake, OnEnable, OnDisable.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour) Sync((Behaviour)c);
            foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
        }

        internal static void Sync(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (b.destroyed) return;
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                if (mb != null) { behaviours.Add(mb); Messages.Call(mb, "Awake"); }
            }
            if (mb != null && !b.gameObject.activeInHierarchy) StopCoroutines(mb);
            bool on = !b.destroyed && b.awoken && b.isActiveAndEnabled;
            if (on == b.enabledCalled) return;
            b.enabledCalled = on;
            if (mb != null) Messages.Call(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.owner == (object)owner) Finish(c);
        }

        static void Finish(Coroutine c) { c.stopped = c.done = true; coroutines.Remove(c); }

        static bool Ready(Coroutine c)
        {
            return !c.done && !c.endOfFrame && c.lastFrame < Time.frameCount && Time.time >= c.resumeAt && (c.waiting == null || c.waiting());
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.endOfFrame = false;
            c.waiting = null;
            c.resumeAt = 0;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.stopped) { Finish(c); return; }
            object y = c.routine.Current;
            WWW www = y as WWW;
            Coroutine inner = y as Coroutine;
            if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame) c.endOfFrame = true;
            else if (www != null) c.waiting = () => www.isDone;
            else if (inner != null) c.waiting = () => inner.done;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Disable(c as Behaviour);
                foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Kill(c);
                foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
            }
            else if (comp is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (comp != null)
            {
                Disable(comp as Behaviour);
                Kill(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform t in go.transform.children) Collect(t.gameObject, tree);
        }

        static void Disable(Behaviour b)
        {
            if (b == null || !b.enabledCalled) return;
            b.enabledCalled = false;
            if (b is MonoBehaviour) Messages.Call((MonoBehaviour)b, "OnDisable");
        }

        static void Kill(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb);
                if (mb.awoken) Messages.Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // Delivers a message to every component of every active GameObject that has the method.
        internal static void Broadcast(string method, object value)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Script messages found by name on the runtime type and its bases, private ones included.
    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Find(Type type, string name, int args)
        {
            (Type, string, int) key = (type, name, args);
            MethodInfo m;
            lock (cache)
            {
                if (cache.TryGetValue(key, out m)) return m;
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
                cache[key] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, 0);
            return m == null ? null : Invoke(b, m, null);
        }

        internal static bool Send(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = value != null ? Find(b.GetType(), name, 1) : null;
            if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
            object[] args = m != null ? new[] { value } : null;
            if (m == null) m = Find(b.GetType(), name, 0);
            if (m == null) return false;
            Invoke(b, m, args);
            return true;
        }

        static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
    }

    // Keys the host types; the game sees each on the next frame.
    public static class HostInput
    {
        static readonly Queue<KeyCode> queued = new Queue<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void KeyDown(KeyCode key) { lock (queued) queued.Enqueue(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            lock (queued) while (queued.Count > 0) down.Add(queued.Dequeue());
        }

        internal static bool IsDown(KeyCode key) { return down.Contains(key); }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame()
        {
            float now = realtimeSinceStartup;
            deltaTime = Math.Min(now - time, 1f / 3f);
            // Time.time here is the wall clock reading, so after a long stall it jumps by the
            // whole gap while deltaTime is held to a third of a second; in Unity, time advances by
            // the clamped deltaTime, so the two stay in step.
            time = now;
            frameCount++;
        }
    }
}
