// Stand-in for UnityEngine.Screen: the size the host set (default 1280x720).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }
}
