// Stand-in for Unity's player loop: the frame loop that the host and the tests call
// (Engine.Step), the live behaviours in creation order, coroutines, Invoke and pending destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WakeTime;
        internal bool Done;
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

        // Unity calls a message method whatever its access, declared on the class or a base class.
        internal static MethodInfo Find(Type type, string name)
        {
            if (s_cache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == 0) { m = mi; break; }
            return s_cache[(type, name)] = m;
        }

        // A message with parameters of the given types, e.g. OnTriggerEnter(Collider).
        internal static MethodInfo Find(Type type, string name, params Type[] args)
        {
            string key = name + "(" + string.Join<Type>(",", args) + ")";
            if (s_cache.TryGetValue((type, key), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return s_cache[(type, key)] = m;
        }

        // A trigger message, with the other collider.
        internal static void Send(Component c, string name, Collider other) { Invoke(c, Find(c.GetType(), name, typeof(Collider)), new object[] { other }); }

        internal static void Send(Component c, string name) { Invoke(c, Find(c.GetType(), name), null); }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            if (m == null) return;
            try { object r = m.Invoke(c, args); if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e); }
            catch (TargetInvocationException ex) { Engine.Report(ex.InnerException); }
        }
    }

    public static class Engine
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour mb, string method, float time)> s_invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Action> s_endOfStep = new List<Action>();

        /// <summary>Set by Application.Quit; the host ends when it is set.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised with each exception a game callback throws; the default prints it.</summary>
        public static Action<Exception> OnException = ex => Console.WriteLine("Exception: " + ex);

        internal static void Report(Exception ex) { OnException?.Invoke(ex); }

        internal static void RegisterTree(GameObject go)
        {
            if (go._isAsset || go._registered) return;
            go._registered = true;
            s_objects.Add(go);
            foreach (Transform child in go.transform._children) RegisterTree(child.gameObject);
        }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }
        internal static void Register(Behaviour b) { s_behaviours.Add(b); }
        public static IEnumerable<GameObject> AllObjects() { return s_objects.ToArray(); }
        internal static void AtEndOfStep(Action a) { s_endOfStep.Add(a); }

        /// <summary>Runs one frame of dt seconds: FixedUpdate, trigger messages, Update, coroutines and Invoke,
        /// LateUpdate, end-of-frame coroutines, then the pending destroys and scene loads.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Behaviour[] all = s_behaviours.ToArray();
            foreach (Behaviour b in all)
                if (b.isActiveAndEnabled && !b._started) { b._started = true; Messages.Send(b, "Start"); }
            // FixedUpdate and the trigger messages run exactly once per Step, whatever dt is.
            // Unity instead runs them zero or more times a frame at its fixed timestep, so code
            // meant for the physics rate advances once per host frame in this stub.
            Call(all, "FixedUpdate");
            Physics.SendTriggers();
            Resume(typeof(WaitForFixedUpdate));
            Call(all, "Update");
            Resume(null);
            RunInvokes();
            Call(all, "LateUpdate");
            RenderImages();
            Resume(typeof(WaitForEndOfFrame));
            s_behaviours.RemoveAll(b => b._destroyed);
            for (int i = 0; i < s_destroys.Count; i++)
                if (s_destroys[i].time <= Time.time) { Object o = s_destroys[i].obj; s_destroys.RemoveAt(i--); Object.DestroyImmediate(o); }
            Action[] ends = s_endOfStep.ToArray();
            s_endOfStep.Clear();
            foreach (Action a in ends) a();
        }

        // No rendering: each enabled camera's image effects get a blank frame through OnRenderImage.
        static void RenderImages()
        {
            foreach (Camera cam in Camera.allCameras)
                foreach (Component c in cam.gameObject._components.ToArray())
                {
                    MethodInfo m = c is Behaviour b && b.isActiveAndEnabled ? Messages.Find(c.GetType(), "OnRenderImage", typeof(RenderTexture), typeof(RenderTexture)) : null;
                    if (m == null) continue;
                    RenderTexture src = new RenderTexture(cam.pixelWidth, cam.pixelHeight, 24), dst = new RenderTexture(cam.pixelWidth, cam.pixelHeight, 24);
                    try { m.Invoke(c, new object[] { src, dst }); }
                    catch (TargetInvocationException ex) { Report(ex.InnerException); }
                }
        }

        static void Call(Behaviour[] all, string message)
        {
            foreach (Behaviour b in all)
                if (b._started && b.isActiveAndEnabled) Messages.Send(b, message);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { s_destroys.Add((obj, Time.time + delay)); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            c.Stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (c.Owner == owner && match(c)) { c.Done = true; s_coroutines.Remove(c); }
        }

        // Resumes the coroutines waiting for the given kind of yield (null: a plain frame wait, a
        // timed wait, another coroutine or an async operation).
        static void Resume(Type kind)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.Done) continue;
                object w = c.Waiting;
                bool ready;
                if (kind != null) ready = w != null && w.GetType() == kind;
                else if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.WakeTime;
                else if (w is Coroutine other) ready = other.Done;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = true;
                if (ready) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                // Unity stops every coroutine of an object the moment it is deactivated. This stub
                // checks only when the coroutine is next resumed. An object deactivated and then
                // reactivated before that point, for example within one Update, keeps its
                // coroutine running here.
                if (!Object.IsAlive(c.Owner) || !c.Owner.gameObject.activeInHierarchy) { Finish(c); return; }
                IEnumerator top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); Finish(c); return; }
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Waiting = y;
                if (y is WaitForSeconds ws) c.WakeTime = Time.time + ws._seconds;
                return;
            }
        }

        static void Finish(Coroutine c) { c.Done = true; s_coroutines.Remove(c); }

        internal static void Invoke(MonoBehaviour mb, string method, float time) { s_invokes.Add((mb, method, Time.time + time)); }
        internal static void CancelInvoke(MonoBehaviour mb, string method) { s_invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (var i in s_invokes.ToArray())
            {
                if (i.time > Time.time) continue;
                s_invokes.Remove(i);
                if (Object.IsAlive(i.mb)) Messages.Send(i.mb, i.method);
            }
        }
    }
}
