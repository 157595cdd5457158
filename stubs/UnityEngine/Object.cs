// Stand-in for UnityEngine.Object: names, Unity's "destroyed equals null", Instantiate as a deep copy, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = --lastId;
        internal bool destroyed, keepOnLoad;
        string objName = "";
        public virtual string name { get { return objName; } set { objName = value; } }
        public HideFlags hideFlags;

        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
        public override int GetHashCode() { return id; }

        static bool Null(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !Null(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = Null(a), bn = Null(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.pendingDestroy.Add((obj, Time.time + t)); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored in this stub, while Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { if (target) target.keepOnLoad = true; }

        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.Live) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        // ---- Instantiate: copy the hierarchy, then copy field values with references remapped into the copy ----
        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var o = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, o, map);
                o.name = original.name + "(Clone)";
                return o;
            }
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            root.transform.localScale = src.transform.localScale;
            root.transform.position = pos ?? src.transform.position;
            root.transform.rotation = rot ?? src.transform.rotation;
            Engine.SyncTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var n = new GameObject(g.name, false);
            n.activeSelfField = g.activeSelfField; n.tag = g.tag; n.layer = g.layer; n.isStatic = g.isStatic;
            Transform st = g.transform, nt = n.transform;
            map[g] = n; map[st] = nt;
            nt.localPosition = st.localPosition; nt.localRotation = st.localRotation; nt.localScale = st.localScale;
            if (parent != null) { nt.parentT = parent; parent.children.Add(nt); }
            foreach (var c in g.comps)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(nc);
                map[c] = nc; pairs.Add((c, nc));
            }
            foreach (var ch in st.children) CopyTree(ch.gameObject, nt, map, pairs);
            return n;
        }

        static readonly Type[] own = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object a, object b, Dictionary<object, object> map)
        {
            if (a is Behaviour ba) ((Behaviour)b).enabledField = ba.enabledField;
            for (var t = a.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (Array.IndexOf(own, t) >= 0) continue;
                // This stub copies every instance field, private and non-serialized ones included,
                // while Unity's Instantiate copies only serialized fields and leaves the others at
                // their defaults.
                foreach (var f in t.GetFields(Inst)) f.SetValue(b, CopyValue(f.GetValue(a), map));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if ((v is IList || v is IDictionary) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(t);
                map[v] = n;
                if (v is IList l) foreach (var e in l) ((IList)n).Add(CopyValue(e, map));
                else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)n).Add(CopyValue(e.Key, map), CopyValue(e.Value, map));
                return n;
            }
            // A non-serializable reference is shared with the copy in this stub, while Unity would
            // not copy such a field at all.
            if (!t.IsSerializable) return v;
            var copy = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Inst)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }
}
