// Stand-in for Unity's Behaviour, MonoBehaviour and coroutines (the engine is not part of this
// project): the messages Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable and
// OnDestroy found by name as Unity finds them, and coroutines resumed on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool awoken, running;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                List<Behaviour> before = Lifecycle.Snapshot(gameObject);
                m_Enabled = value;
                Lifecycle.Refresh(before);
            }
        }
        public bool isActiveAndEnabled { get { return running; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Lifecycle.Find(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return Coroutine.Start(this, null, methodName);
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Coroutine.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { Coroutine.StopWhere(c => c.owner == this && c.root == routine); }
        public void StopCoroutine(string methodName) { Coroutine.StopWhere(c => c.owner == this && c.methodName == methodName); }
        public void StopAllCoroutines() { Coroutine.StopWhere(c => c.owner == this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        public int priority;
        /// <summary>
        /// In this stub a handler added after Complete has run is never called, unlike Unity, which
        /// calls a handler added to a finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            if (completed != null) completed(this);
        }
    }

    /// <summary>A running coroutine: a stack of enumerators, resumed when what it waits for is over.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float resumeAt;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            // An inactive object gets back an already finished coroutine here and nothing is
            // logged, unlike Unity, which logs an error and returns null.
            if (routine == null || !owner.gameObject.activeInHierarchy) { c.done = true; return c; }
            c.stack.Push(routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop()
        {
            done = true;
            running.Remove(this);
        }

        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
                if (match(c)) c.Stop();
        }

        bool Ready(bool endOfFrame)
        {
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitFor is Coroutine c) return c.done;
            if (waitFor is AsyncOperation op) return op.isDone;
            if (waitFor is CustomYieldInstruction y) return !y.keepWaiting;
            // WaitForFixedUpdate has no case of its own here, so like null or any other value it
            // resumes on the next resume that is not at the end of the frame, unlike Unity, which
            // resumes it after the physics step.
            return true;
        }

        void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineLoop.Report(e); Stop(); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitFor = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }

        /// <summary>Resumes every coroutine whose wait is over (at the end of the frame: those waiting for it).</summary>
        internal static void ResumeAll(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready(endOfFrame)) c.Advance();
            }
        }
    }

    /// <summary>Unity's part of a behaviour's life: which messages it gets, and when.</summary>
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; break; }
            methods[(type, name)] = m;
            return m;
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = Find(b.GetType(), message);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object result = m.Invoke(b, null);
                if (result is IEnumerator e && message == "Start") b.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); }
        }

        internal static bool Active(Behaviour b) { return b.gameObject.activeInHierarchy && b.enabled && !b.destroyed; }

        internal static List<Behaviour> Snapshot(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject g in go.SelfAndDescendants())
                foreach (Component c in g.components)
                    if (c is Behaviour b) list.Add(b);
            return list;
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to every behaviour whose active state changed.</summary>
        internal static void Refresh(List<Behaviour> behaviours)
        {
            foreach (Behaviour b in behaviours) Update(b);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !behaviours.Contains(mb)) behaviours.Add(mb);
            if (c is Behaviour b) Update(b);
        }

        static void Update(Behaviour b)
        {
            if (b.destroyed) return;
            bool active = Active(b);
            if (active && !b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb) Send(mb, "Awake");
                active = Active(b);
            }
            if (active && !b.running)
            {
                b.running = true;
                if (b is MonoBehaviour mb) Send(mb, "OnEnable");
            }
            else if (!active && b.running)
            {
                b.running = false;
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "OnDisable");
                    if (!b.gameObject.activeInHierarchy) mb.StopAllCoroutines();
                }
            }
        }

        internal static void Removed(Behaviour b)
        {
            if (b.destroyed) return;
            if (b.running)
            {
                b.running = false;
                if (b is MonoBehaviour m) Send(m, "OnDisable");
            }
            if (b is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (b.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
        }

        /// <summary>Start (once) and then the frame's message, for every running behaviour.</summary>
        internal static void Tick(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.running || b.destroyed) continue;
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                    if (!b.running || b.destroyed) continue;
                }
                Send(b, message);
            }
        }
    }
}
