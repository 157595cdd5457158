// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: the Java side of the billing, publisher and ad SDKs.
// There is no Java here: every call is recorded in AndroidJavaObject.Calls and answered with the default value
// (so billing answers unpaid), a new object of the same class for object results, or a value that a test
// registered for that class and method with SetAnswer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public record JavaCall(string ClassName, string Method, object[] Args);
        public static readonly List<JavaCall> Calls = new List<JavaCall>();
        static readonly Dictionary<(string, string), object> answers = new Dictionary<(string, string), object>();

        public static void SetAnswer(string className, string method, object value) { lock (Calls) answers[(className, method)] = value; }
        public static void ClearCalls() { lock (Calls) { Calls.Clear(); answers.Clear(); } }

        protected readonly string className;
        protected AndroidJavaObject(string className, bool unrecorded) { this.className = className; }
        public AndroidJavaObject(string className, params object[] args) : this(className, false) { Record("<init>", args); }

        void Record(string method, object[] args) { lock (Calls) Calls.Add(new JavaCall(className, method, args ?? new object[0])); }
        T Answer<T>(string method, object[] args)
        {
            Record(method, args);
            lock (Calls) if (answers.TryGetValue((className, method), out object v)) return (T)v;
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(className, false);
            return default(T);
        }

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T Get<T>(string fieldName) => Answer<T>(fieldName, null);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, null);
        public void Set<T>(string fieldName, T val) => Record(fieldName, new object[] { val });
        public void SetStatic<T>(string fieldName, T val) => Record(fieldName, new object[] { val });
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false) { }
    }
}
