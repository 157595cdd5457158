using UnityEngine;

namespace LanbeRa
{
    public static class Log
    {
        public static void Info(string fmt, params object[] args)
        {
            Debug.Log(Format(fmt, args));
        }

        public static void Error(string fmt, params object[] args)
        {
            Debug.LogError(Format(fmt, args));
        }

        // A plain message (no arguments) is written as it is, braces included.
        static string Format(string fmt, object[] args)
        {
            return args == null || args.Length == 0 ? fmt : string.Format(fmt, args);
        }
    }
}
