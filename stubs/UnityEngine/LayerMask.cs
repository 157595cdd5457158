// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask; layer names are Unity's built-in ones.
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;
        /// <summary>
        /// This stub knows only Unity's built-in layers, so a project-defined layer name gives -1
        /// and GetMask leaves it out, whereas Unity returns that layer's index.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };

        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            return System.Array.IndexOf(names, name);
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
