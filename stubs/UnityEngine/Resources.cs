// Stand-in for UnityEngine.Resources: answers what the host registered under a path (EngineHost.RegisterPrefab).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> registry = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
        internal static string Key(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registry.TryGetValue(Key(path), out var list))
                foreach (var o in list) { var r = As(o, systemTypeInstance, null); if (r != null) return r; }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string k = Key(path);
            var r = new List<Object>();
            foreach (var e in registry)
                if (k == "" || string.Equals(e.Key, k, StringComparison.OrdinalIgnoreCase) || e.Key.StartsWith(k + "/", StringComparison.OrdinalIgnoreCase))
                    foreach (var o in e.Value) As(o, systemTypeInstance, r);
            return r.ToArray();
        }

        // A prefab answers for the components it holds when a component type is asked for.
        static Object As(Object o, Type t, List<Object> all)
        {
            if (!o) return null;
            if (t.IsInstanceOfType(o)) { all?.Add(o); return o; }
            if (o is GameObject g && typeof(Component).IsAssignableFrom(t))
            {
                var a = g.GetComponentsInChildren(t, true);
                if (all == null) return a.Length > 0 ? a[0] : null;
                all.AddRange(a);
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        /// <summary>
        /// Nothing is unloaded in this stub, unlike Unity, where UnloadAsset frees the asset's
        /// memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
