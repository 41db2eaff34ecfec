// Stand-in for Unity's message dispatch and coroutines (UnityEngine): SendMessage, BroadcastMessage, the lifecycle calls,
// StartCoroutine with its yield instructions, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type t, string name, int args)
        {
            if (cache.TryGetValue((t, name, args), out MethodInfo m)) return m;
            for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(Flags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            return cache[(t, name, args)] = m;
        }

        /// <summary>Calls a parameterless message such as Update; an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, null);
        }
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, 1) ?? Find(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator e) Coroutines.Start(mb, e, m.Name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException) { Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": the argument does not fit"); }
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = (hasValue ? Find(mb.GetType(), name, 1) : null) ?? Find(mb.GetType(), name, 0);
                if (m == null) continue;
                received = true;
                Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        /// <summary>
        /// The options argument is ignored and each object is sent DontRequireReceiver, so unlike
        /// Unity no error is logged when nothing in the hierarchy receives the message.
        /// </summary>
        internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>())
                Send(t.gameObject, name, value, hasValue, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutines.Wait wait;
        internal float until;
        internal Coroutine child;
        internal bool done;
        internal int frame;
    }

    internal static class Coroutines
    {
        internal enum Wait { Frame, Seconds, FixedUpdate, EndOfFrame, Child }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, root = routine, methodName = name };
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); co.done = true; return co; }
            running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co.done) return;
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.frame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case Coroutine c when c.done: continue;
                    case Coroutine c: co.wait = Wait.Child; co.child = c; return;
                    case WaitForSeconds w: co.wait = Wait.Seconds; co.until = Time.time + w.seconds; return;
                    case WaitForFixedUpdate _: co.wait = Wait.FixedUpdate; return;
                    case WaitForEndOfFrame _: co.wait = Wait.EndOfFrame; return;
                    default: co.wait = Wait.Frame; return;
                }
            }
        }
        static void Finish(Coroutine co) { co.done = true; running.Remove(co); }

        internal static void Resume(Wait phase)
        {
            foreach (Coroutine co in running.ToList())
            {
                // Coroutines end here only when their owner is destroyed, while Unity also stops
                // them when the owner's game object is deactivated.
                if (co.done || co.owner.destroyed) { if (!co.done) Finish(co); continue; }
                bool ready = phase == Wait.Frame
                    ? co.frame < Time.frameCount && (co.wait == Wait.Frame || (co.wait == Wait.Seconds && Time.time >= co.until) || (co.wait == Wait.Child && co.child.done))
                    : co.wait == phase;
                if (ready) Advance(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in running.Where(c => c.owner == (object)owner && which(c)).ToList()) Finish(co);
        }
        internal static void Clear() => running.Clear();
    }
}
