// Internal part of the engine stand-in: object registry, script life cycle, messages, frame loop, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        // ---- reflection ----
        static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var r)) return r;
            var list = new List<MethodInfo>();
            for (var bt = t; bt != null && bt != typeof(MonoBehaviour) && bt != typeof(object); bt = bt.BaseType)
                foreach (var m in bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
            return methodCache[(t, name)] = list.ToArray();
        }

        // A one-parameter overload that accepts the value (null: a reference-type parameter), else a parameterless one.
        internal static MethodInfo FindMessage(Type t, string name, object value)
        {
            MethodInfo none = null;
            foreach (var m in Methods(t, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { none = none ?? m; continue; }
                Type pt = ps[0].ParameterType;
                if (value != null ? pt.IsInstanceOfType(value) : !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) return m;
            }
            return none;
        }

        internal static object Call(MonoBehaviour b, MethodInfo m, object value)
        {
            try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // Engine messages (Awake, Update...): parameterless; an IEnumerator result runs as a coroutine.
        static void Message(MonoBehaviour b, string name)
        {
            foreach (var m in Methods(b.GetType(), name))
                if (m.GetParameters().Length == 0)
                {
                    if (Call(b, m, null) is IEnumerator e && !b.destroyed) b.StartCoroutine(e);
                    return;
                }
        }

        internal static bool Deliver(GameObject g, string name, object value)
        {
            if (!g.Live) return false;
            bool got = false;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                var m = FindMessage(b.GetType(), name, value);
                if (m == null) continue;
                got = true;
                if (Call(b, m, value) is IEnumerator e && !b.destroyed && g.Live) b.StartCoroutine(e);
            }
            return got;
        }

        internal static void Received(bool got, GameObject g, string name, SendMessageOptions options)
        {
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + g.name + ")");
        }

        // ---- hierarchy ----
        internal static List<GameObject> Tree(GameObject g)
        {
            var r = new List<GameObject> { g };
            for (int i = 0; i < r.Count; i++) foreach (var c in r[i].transform.children) r.Add(c.gameObject);
            return r;
        }

        static void Walk(Transform t, Type type, bool inactive, bool first, List<object> r)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.comps) if (type.IsInstanceOfType(c)) { r.Add(c); if (first) return; }
            foreach (var ch in t.children) { Walk(ch, type, inactive, first, r); if (first && r.Count > 0) return; }
        }
        internal static List<object> InChildren(GameObject g, Type type, bool inactive, bool first)
        {
            var r = new List<object>();
            Walk(g.transform, type, inactive, first, r);
            return r;
        }

        // ---- life cycle ----
        internal static void SyncTree(GameObject g)
        {
            foreach (var o in Tree(g))
                foreach (var c in o.comps.ToArray()) if (c is MonoBehaviour b) Sync(b);
        }

        internal static void Sync(MonoBehaviour b)
        {
            if (b.destroyed) return;
            bool live = b.go.Live;
            if (live && !b.awoken) { b.awoken = true; Message(b, "Awake"); if (b.destroyed) return; live = b.go.Live; }
            bool on = live && b.enabledField;
            if (on && !b.onEnabled) { b.onEnabled = true; Message(b, "OnEnable"); }
            else if (!on && b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
            if (!b.go.Live) StopCoroutines(c => c.owner == b);
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.ToArray()) if (which(c)) { c.done = true; coroutines.Remove(c); }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && b.onEnabled && b.go.Live) yield return b;
        }

        static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Message(b, "Start");
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && (c.owner.destroyed || !c.owner.go.Live)) { c.done = true; coroutines.Remove(c); }
                else if (!c.done && ready(c)) c.Advance();
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.realtimeSinceStartup += dt;
            float sdt = dt * Time.timeScale;
            Time.time += sdt;
            foreach (var b in Running()) EnsureStarted(b);
            float frameTime = Time.time;
            // This runs as many fixed steps as needed to catch up to the frame's time, however
            // long the frame was, while Unity limits the time handled in one frame to
            // Time.maximumDeltaTime.
            while (Time.fixedTime + Time.fixedDeltaTime <= frameTime + 1e-5f && Time.fixedDeltaTime > 0f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime; Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Running()) { EnsureStarted(b); if (b.onEnabled && !b.destroyed) Message(b, "FixedUpdate"); }
                foreach (var c in Ticking()) c.EngineFixedStep(Time.fixedDeltaTime);
                Resume(c => c.wait == Coroutine.Wait.Fixed);
            }
            Time.time = frameTime; Time.deltaTime = sdt;
            foreach (var b in Running()) { EnsureStarted(b); if (b.onEnabled && !b.destroyed) Message(b, "Update"); }
            int f = Time.frameCount;
            Resume(c => c.frame < f && (c.wait == Coroutine.Wait.Frame || c.wait == Coroutine.Wait.Seconds && Time.time + 1e-5f >= c.until));
            RunInvokes();
            foreach (var c in Ticking()) c.EngineFrame(sdt);
            foreach (var b in Running())
                if (b.started && b.onEnabled && !b.destroyed && b.GetComponent<Animator>() is Animator an && an.enabled) Message(b, "OnAnimatorMove");
            foreach (var b in Running()) if (b.started) Message(b, "LateUpdate");
            Resume(c => c.wait == Coroutine.Wait.EndOfFrame);
            foreach (var p in pendingDestroy.ToArray())
                if (p.due <= Time.time + 1e-5f) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
        }

        static IEnumerable<Component> Ticking()
        {
            foreach (var c in comps.ToArray())
                if (!c.destroyed && !(c is MonoBehaviour) && (!(c is Behaviour bh) || bh.enabledField) && c.go.Live) yield return c;
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.due > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                MethodInfo m = Array.Find(Methods(i.owner.GetType(), i.method), x => x.GetParameters().Length == 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, m, null);
            }
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.prefab && g.transform.parentT == null && !Resetting) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                var tree = Tree(g);
                foreach (var x in tree)
                    foreach (var c in x.comps.ToArray())
                        if (c is MonoBehaviour b && b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                foreach (var x in tree)
                    foreach (var c in x.comps.ToArray()) RemoveComponent(c);
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                foreach (var x in tree) { x.destroyed = true; objects.Remove(x); }
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour b && b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                RemoveComponent(c);
            }
            else o.destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.awoken) Message(b, "OnDestroy");
                StopCoroutines(x => x.owner == b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
            c.go.comps.Remove(c);
            comps.Remove(c);
        }

        internal static bool Resetting;
        internal static void DestroyAll()
        {
            Resetting = true;
            try
            {
                foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentT == null) DestroyNow(g);
                foreach (var g in objects.ToArray()) DestroyNow(g);
            }
            finally { Resetting = false; }
            objects.Clear(); comps.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
        }
    }
}
