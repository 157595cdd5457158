// Host API of the engine stand-in (not a Unity API): drives frames, registers prefabs, places scene components,
// sets input and screen, and reports level loads, quit requests and logged errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static readonly List<string> LoadedLevels = new List<string>();
        public static readonly List<string> LogErrors = new List<string>();
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
        public static bool QuitRequested;
        // Network: reachability, and the text a URL answers (any other URL ends with an error).
        public static NetworkReachability Reachability = NetworkReachability.NotReachable;
        public static readonly Dictionary<string, string> WebAnswers = new Dictionary<string, string>();

        public static void Reset()
        {
            Engine.DestroyAll();
            Resources.registry.Clear();
            Input.Reset();
            Time.Reset();
            Application.Reset();
            SetScreen(1280, 720);
            LoadedLevels.Clear(); LogErrors.Clear();
            QuitRequested = false;
            Reachability = NetworkReachability.NotReachable; WebAnswers.Clear();
            Platform = RuntimePlatform.Android;
        }

        public static void ClearPrefs() { PlayerPrefs.Clear(); }

        public static void Step(float dt = 1f / 60f)
        {
            try { Engine.Frame(dt); }
            finally { Input.EndFrame(); }
        }

        public static void StepSeconds(float seconds, float dt = 1f / 60f)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--) Step(dt);
        }

        public static void RegisterPrefab(string resourcesPath, Object obj)
        {
            string k = Resources.Key(resourcesPath);
            if (!Resources.registry.TryGetValue(k, out var list)) Resources.registry[k] = list = new List<Object>();
            list.RemoveAll(o => o.GetType() == obj.GetType());
            list.Add(obj);
        }

        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var g = new GameObject(name, true);
            foreach (var t in components) g.AddComponent(t);
            return g;
        }

        public static T Place<T>(GameObject go = null) where T : Component
        {
            return (T)(go ?? new GameObject(typeof(T).Name)).AddComponent(typeof(T), Wire);
        }

        // Fills the serialized fields a scene would have set: blank objects for GameObject/Component references,
        // instances for [Serializable] classes, empty arrays, lists and strings.
        public static void Wire(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in Serialized(t))
                {
                    var v = f.GetValue(c);
                    Type ft = f.FieldType;
                    if (ft == typeof(GameObject)) { if (!(v as Object)) f.SetValue(c, new GameObject(f.Name)); }
                    else if (typeof(Component).IsAssignableFrom(ft)) { if (!(v as Object)) f.SetValue(c, Blank(ft, f.Name)); }
                    else if (v == null) f.SetValue(c, Fill(ft, 0));
                }
        }

        static IEnumerable<FieldInfo> Serialized(Type t)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }

        static Component Blank(Type t, string name)
        {
            if (t == typeof(Transform)) return new GameObject(name).transform;
            if (t.IsAbstract)
            {
                var subs = Array.FindAll(t.Assembly.GetTypes(), x => t.IsAssignableFrom(x) && !x.IsAbstract);
                if (subs.Length == 0) return null;
                Array.Sort(subs, (a, b) => string.CompareOrdinal(a.Name, b.Name));
                t = subs[0];
            }
            return new GameObject(name).AddComponent(t, Strings);
        }

        // A placeholder's own strings are "" as a scene stores them; its references stay empty.
        static void Strings(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in Serialized(t))
                    if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
        }

        static object Fill(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (depth > 4 || t.IsValueType || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)
                || !t.IsDefined(typeof(SerializableAttribute), false)) return null;
            object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in Serialized(bt))
                    if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(o, Fill(f.FieldType, depth + 1));
            return o;
        }

        public static void SetKeyDown(KeyCode k) { Input.down.Add(k); }
        public static void SetKey(KeyCode k, bool held)
        {
            if (held && Input.held.Add(k)) Input.down.Add(k);
            if (!held && Input.held.Remove(k)) Input.up.Add(k);
        }
        public static void SetTouches(params Touch[] t) { Input.touchList = t ?? new Touch[0]; }
        public static void SetMouse(Vector3 pos, bool down)
        {
            Input.mousePosition = pos;
            if (down && !Input.mouseHeld[0]) Input.mouseDown[0] = true;
            if (!down && Input.mouseHeld[0]) Input.mouseUp[0] = true;
            Input.mouseHeld[0] = down;
        }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        // The tag the controller gives the state a layer is in now.
        public static void SetStateTag(Animator a, string tag, int layer = 0) { a.SetTag(layer, tag); }
    }
}
