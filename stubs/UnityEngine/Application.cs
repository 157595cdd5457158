// Stand-in for UnityEngine.Application: platform, folders, reachability (set by the host), level loads told to the host.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string streamingAssetsPath { get { return AppContext.BaseDirectory + "StreamingAssets"; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
        public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
        public static string loadedLevelName { get; private set; } = "";

        /// <summary>
        /// Records only the name and load time, and nothing is replaced, unlike Unity, which swaps
        /// the scene.
        /// </summary>
        public static void LoadLevel(string name)
        {
            EngineHost.LoadedLevels.Add(name);
            loadedLevelName = name;
            Time.levelLoadTime = Time.time;
        }
        /// <summary>
        /// The index digits become loadedLevelName, where Unity reports the scene's name.
        /// </summary>
        public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }
        public static void Quit() { EngineHost.QuitRequested = true; }
        internal static void Reset() { loadedLevelName = ""; }
    }
}
