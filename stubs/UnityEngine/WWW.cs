// Stand-in for UnityEngine.WWW: reads local files (file:// URLs and plain paths) at once; no network here, so any
// other URL ends with an error unless the host registered its answer (EngineHost.WebAnswers).
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            if (EngineHost.WebAnswers.TryGetValue(url, out string answer)) { text = answer; bytes = Encoding.UTF8.GetBytes(answer); return; }
            if (path.Contains("://")) { error = "Could not resolve host: no network"; return; }
            if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
            bytes = File.ReadAllBytes(path);
            using (var r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) text = r.ReadToEnd();
        }

        public void Dispose() { }
    }
}
