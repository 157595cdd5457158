// Stand-in for Unity's rendering objects: Renderer and its kinds, Material, Shader, Texture, Mesh, MeshFilter.
// They keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool instanced;
        public bool enabled = true, castShadows = true, receiveShadows = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);

        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set { mats = (Material[])(value ?? new Material[0]).Clone(); instanced = false; } }
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }

        // Like Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (!instanced) { for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" }; instanced = true; }
                return (Material[])mats.Clone();
            }
            set { sharedMaterials = value; instanced = true; }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; }
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Mesh m = f != null ? f.sharedMesh : (this as SkinnedMeshRenderer)?.sharedMesh;
                return m != null ? Collider.Box(transform, m.bounds.center, m.bounds.size) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth = 1f;
        public bool autodestruct;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // This stub makes and caches a Shader for any name, so Find never returns null, while
            // Unity returns null when no shader has that name.
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        public Shader shader;
        public int renderQueue = -1;

        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets); scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        /// <summary>
        /// This stub reports only properties that have been set on this material, while Unity
        /// reports the properties that the material's shader declares.
        /// </summary>
        public bool HasProperty(string p) => colors.ContainsKey(p) || floats.ContainsKey(p) || textures.ContainsKey(p);
        public void SetColor(string p, Color c) => colors[p] = c;
        public Color GetColor(string p) => colors.TryGetValue(p, out Color c) ? c : Color.clear;
        public void SetFloat(string p, float v) => floats[p] = v;
        public float GetFloat(string p) => floats.TryGetValue(p, out float v) ? v : 0f;
        public void SetTexture(string p, Texture t) => textures[p] = t;
        public Texture GetTexture(string p) => textures.TryGetValue(p, out Texture t) ? t : null;
        public void SetTextureOffset(string p, Vector2 v) => offsets[p] = v;
        public Vector2 GetTextureOffset(string p) => offsets.TryGetValue(p, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureScale(string p, Vector2 v) => scales[p] = v;
        public Vector2 GetTextureScale(string p) => scales.TryGetValue(p, out Vector2 v) ? v : Vector2.one;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds;
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public int vertexCount => verts.Length;
        public void RecalculateBounds()
        {
            bounds = verts.Length > 0 ? new Bounds(verts[0], Vector3.zero) : new Bounds();
            foreach (Vector3 v in verts) bounds.Encapsulate(v);
        }
        public void Clear() { verts = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; bounds = new Bounds(); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// This stub returns and replaces the shared mesh itself, while Unity's mesh getter gives
        /// the filter its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }
}
