// Stand-in for UnityEngine.GameObject: components, activation, tags/layers, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfField = true, prefab;
        Transform tr;
        public int layer;
        public bool isStatic;
        string tagName = "Untagged";
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws a UnityException when
        /// the tag being set is not defined in the project.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool prefab)
        {
            this.name = name; this.prefab = prefab;
            tr = new Transform();
            Attach(tr);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); Engine.comps.Add(c); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return activeSelfField && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy); } }
        internal bool Live { get { return !destroyed && activeInHierarchy && !tr.root.gameObject.prefab; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.SyncTree(this);
        }
        public bool CompareTag(string t) { return tagName == t; }

        public Component AddComponent(Type type) { return AddComponent(type, null); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), null); }
        internal Component AddComponent(Type type, Action<Component> beforeAwake)
        {
            if (type == typeof(Transform)) return tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            beforeAwake?.Invoke(c);
            if (c is MonoBehaviour m) Engine.Sync(m);
            return c;
        }

        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default(T); }
        public Component GetComponent(string type) { foreach (var c in comps) if (c.GetType().Name == type) return c; return null; }
        public Component[] GetComponents(Type type) { return comps.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in comps) if (c is T t) r.Add(t); return r.ToArray(); }
        public Component GetComponentInChildren(Type type) { var a = Engine.InChildren(this, type, false, true); return a.Count > 0 ? (Component)a[0] : null; }
        public T GetComponentInChildren<T>() { var a = Engine.InChildren(this, typeof(T), false, true); return a.Count > 0 ? (T)a[0] : default(T); }
        public T GetComponentInChildren<T>(bool includeInactive) { var a = Engine.InChildren(this, typeof(T), includeInactive, true); return a.Count > 0 ? (T)a[0] : default(T); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Engine.InChildren(this, type, includeInactive, false).ConvertAll(o => (Component)o).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.InChildren(this, typeof(T), includeInactive, false).ConvertAll(o => (T)o).ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parentT)
                if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.Received(Engine.Deliver(this, methodName, value), this, methodName, options);
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            for (var t = tr; t != null; t = t.parentT) got |= Engine.Deliver(t.gameObject, methodName, value);
            Engine.Received(got, this, methodName, options);
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = false;
            foreach (var g in Engine.Tree(this)) got |= Engine.Deliver(g, methodName, parameter);
            Engine.Received(got, this, methodName, options);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.Live || g.name != parts[parts.Length - 1]) continue;
                var t = g.tr.parentT; int i = parts.Length - 2;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parentT;
                if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { var a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag gives an empty array in this stub, whereas Unity throws a
        /// UnityException for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(g => g.Live && g.tagName == tag).ToArray(); }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) g.AddComponent<CapsuleCollider>();
            else if (type == PrimitiveType.Cube) g.AddComponent<BoxCollider>();
            else g.AddComponent<MeshCollider>();
            return g;
        }
    }
}
