// Stand-in for the Unity engine: the frame loop, Invoke and coroutines, messages by name and the
// scene's object list. Not Unity's code; only what the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Pending { public MonoBehaviour owner; public string method; public double due; public float repeat; }
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public double wake; }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Pending> invokes = new List<Pending>();
        static List<Routine> routines = new List<Routine>();
        static double time;
        internal static bool running;

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        /// <summary>Forgets every object, saved value and pending call, as a new start of the game.</summary>
        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); routines.Clear();
            PlayerPrefs.DeleteAll();
            time = 0; running = false;
        }

        /// <summary>Drops every object not kept by DontDestroyOnLoad, before the next scene is built.</summary>
        public static void Unload()
        {
            foreach (GameObject go in Objects)
                if (!go.Kept) Object.Destroy(go);
            running = false;
        }

        /// <summary>The scene is built: Awake and OnEnable for every active object that has not had them.</summary>
        public static void Begin()
        {
            running = true;
            foreach (GameObject go in Objects)
                if (go.transform.parent == null && go.activeSelf && !go.Kept) Enable(go);
        }

        internal static void Enable(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (go.destroyed) return;
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !go.destroyed) Call(b, "OnEnable");
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf) Enable(child);
            }
        }

        static bool Live(MonoBehaviour b)
        {
            return b.gameObject != null && !b.gameObject.destroyed && b.gameObject.activeInHierarchy && b.enabled;
        }

        /// <summary>One frame: Start where due, Update, then due Invoke calls and coroutine steps.</summary>
        public static void Frame()
        {
            time += Time.deltaTime;
            MonoBehaviour[] all = Objects.SelectMany(go => go.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in all)
                if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in all)
                if (Live(b) && b.started) Call(b, "Update");
            foreach (Pending p in invokes.ToArray())
            {
                if (p.due > time + 1e-6 || !invokes.Contains(p) || !Live(p.owner)) continue;
                if (p.repeat > 0) p.due += p.repeat; else invokes.Remove(p);
                Call(p.owner, p.method);
            }
            foreach (Routine r in routines.ToArray())
                if (r.wake <= time + 1e-6 && Live(r.owner)) Step(r);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new Pending { owner = owner, method = method, due = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(p => p.owner == owner && p.method == method);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            Safe(() => more = r.steps.MoveNext());
            if (!more) { routines.Remove(r); return; }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.wake = time + (wait != null ? wait.seconds : 0);
        }

        /// <summary>Calls a method by name, private ones too, as Unity's messages do. False when there is none.</summary>
        internal static bool Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == method).ToArray();
                MethodInfo match = found.FirstOrDefault(m => m.GetParameters().Length == args.Length)
                    ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (match == null) continue;
                object[] pass = match.GetParameters().Length == 0 ? new object[0]
                    : args.Select((a, i) => a is IConvertible ? Convert.ChangeType(a, match.GetParameters()[i].ParameterType) : a).ToArray();
                Safe(() => match.Invoke(target, pass));
                return true;
            }
            return false;
        }

        /// <summary>Runs a script's code; an exception is printed and the game goes on, as in the engine.</summary>
        public static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
