// Stand-in for Unity's rendering types (materials, shaders, textures, meshes, renderers, Graphics, GL): keep data, draw nothing.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

        /// <summary>The shader of that name; one object per name, never null.</summary>
        public static Shader Find(string name)
        {
            name = name ?? "";
            // Unity's Shader.Find returns null for a name it has no shader for; this stub never
            // does, and makes and keeps a new empty Shader for any unknown name, including a null
            // name, which it files under the empty string.
            if (!found.TryGetValue(name, out var s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }

        /// <summary>A number for each property name, handed out in order of first use.</summary>
        public static int PropertyToID(string name)
        {
            name = name ?? "";
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        static T Get<T>(int id) => globals.TryGetValue(id, out var v) && v is T t ? t : default;
        public static void SetGlobalColor(string name, Color value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalFloat(string name, float value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalVector(string name, Vector4 value) => globals[PropertyToID(name)] = value;
        public static float GetGlobalFloat(string name) => Get<float>(PropertyToID(name));
        public static Vector4 GetGlobalVector(string name) => Get<Vector4>(PropertyToID(name));
    }

    /// <summary>Material property values by property id.</summary>
    public class MaterialPropertyBlock
    {
    }

    public class Material : Object
    {
        /// <summary>Property values and keywords; a copy made by Instantiate gets its own copy of them.</summary>
        class Data
        {
            internal Material owner;
            internal readonly Dictionary<int, object> props = new Dictionary<int, object>();
            internal readonly HashSet<string> keywords = new HashSet<string>();
        }
        Data data;
        Data D
        {
            get
            {
                if (data != null && ReferenceEquals(data.owner, this)) return data;
                var d = new Data { owner = this };
                if (data != null) { foreach (var kv in data.props) d.props[kv.Key] = kv.Value; d.keywords.UnionWith(data.keywords); }
                return data = d;
            }
        }
        Dictionary<int, object> props => D.props;
        HashSet<string> keywords => D.keywords;
        int m_RenderQueue = -1;

        public Shader shader { get; set; }

        Material() { }
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
            props[Shader.PropertyToID("_Color")] = Color.white;
        }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            shader = mat.shader;
            props.Clear();
            foreach (var kv in mat.props) props[kv.Key] = kv.Value;
            keywords.Clear();
            keywords.UnionWith(mat.keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }

        T Get<T>(int id, T fallback) => props.TryGetValue(id, out var v) && v is T t ? t : fallback;
        static readonly Vector4 IdentityST = new Vector4(1f, 1f, 0f, 0f);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        public void SetColor(string name, Color value) => props[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => Get(Shader.PropertyToID(name), default(Color));
        public void SetFloat(string name, float value) => props[Shader.PropertyToID(name)] = value;
        public void SetFloat(int id, float value) => props[id] = value;
        public float GetFloat(string name) => Get(Shader.PropertyToID(name), 0f);
        public void SetVector(string name, Vector4 value) => props[Shader.PropertyToID(name)] = value;
        public void SetTexture(string name, Texture value) => props[Shader.PropertyToID(name)] = value;
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name), null);

        // Offset and scale live in "<name>_ST" as (scale.x, scale.y, offset.x, offset.y), as in shaders.
        Vector4 ST(string name) => Get(Shader.PropertyToID(name + "_ST"), IdentityST);
        public void SetTextureOffset(string name, Vector2 value) { var st = ST(name); props[Shader.PropertyToID(name + "_ST")] = new Vector4(st.x, st.y, value.x, value.y); }
        public void SetTextureScale(string name, Vector2 value) { var st = ST(name); props[Shader.PropertyToID(name + "_ST")] = new Vector4(value.x, value.y, st.z, st.w); }
        public Vector2 GetTextureOffset(string name) { var st = ST(name); return new Vector2(st.z, st.w); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>Pixels are held (as Color32) only once something writes them.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }

        Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            // The mipChain and linear arguments are ignored here, so the texture has no mip levels
            // and no color-space setting, unlike Unity, which uses both.
            base.width = width; base.height = height; format = textureFormat;
        }

        Color32[] Pixels => pixels ?? (pixels = new Color32[width * height]);

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Pixels[y * width + x] = color;
        }
        public Color GetPixel(int x, int y)
        {
            if (pixels == null || width == 0 || height == 0) return new Color(0f, 0f, 0f, 0f);
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        /// <summary>
        /// An empty body: in Unity, Apply uploads the changed pixels to the GPU. Here SetPixel
        /// already writes the stored pixels, so calling Apply or leaving it out changes nothing.
        /// </summary>
        public void Apply() { }

        /// <summary>Reads from RenderTexture.active; nothing is rendered, so the pixels read are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            // Unity copies the pixels of the active render target into this texture. This stub
            // copies nothing and writes transparent black into the source rect instead. It also
            // returns without writing anything at all when no pixel has been set on the texture
            // yet, so a later GetPixel still returns transparent black.
            if (pixels == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
        }

        /// <summary>Shelf-packs the textures into this one (a power of two per side, at most maximumAtlasSize,
        /// scaled down when they don't fit) and returns each one's rect in UV space, in input order.</summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize = 2048, bool makeNoLongerReadable = false)
        {
            int n = textures.Length;
            var pos = new int[n, 2];
            int size = 1, sw = 0, sh = 0;
            float scale = 1f;
            // The makeNoLongerReadable argument is ignored, so the atlas stays readable with
            // GetPixel, unlike Unity, where passing true makes the atlas unreadable afterwards.
            for (int tries = 0; ; tries++)
            {
                if (Fits(textures, padding, scale, size, pos, out sw, out sh)) break;
                if (size < maximumAtlasSize) size *= 2;
                else scale *= 0.5f;
                if (tries > 64) break;
            }
            base.width = sw; base.height = sh;
            bool anyPixels = false;
            foreach (var t in textures) if (t != null && t.pixels != null) anyPixels = true;
            pixels = null;
            var rects = new Rect[n];
            for (int i = 0; i < n; i++)
            {
                var t = textures[i];
                int w = t == null ? 0 : Mathf.Max(1, (int)(t.width * scale)), h = t == null ? 0 : Mathf.Max(1, (int)(t.height * scale));
                rects[i] = new Rect((float)pos[i, 0] / sw, (float)pos[i, 1] / sh, (float)w / sw, (float)h / sh);
                if (anyPixels && t != null && t.pixels != null)
                    for (int y = 0; y < h; y++)
                        for (int x = 0; x < w; x++)
                            SetPixel(pos[i, 0] + x, pos[i, 1] + y, t.GetPixel((int)(x / scale), (int)(y / scale)));
            }
            return rects;
        }

        static int Pow2(int v) { int p = 1; while (p < v) p *= 2; return p; }

        static bool Fits(Texture2D[] textures, int padding, float scale, int size, int[,] pos, out int usedW, out int usedH)
        {
            int x = 0, y = 0, rowH = 0;
            usedW = usedH = 1;
            for (int i = 0; i < textures.Length; i++)
            {
                var t = textures[i];
                int w = t == null ? 0 : Mathf.Max(1, (int)(t.width * scale)), h = t == null ? 0 : Mathf.Max(1, (int)(t.height * scale));
                if (w > size) return false;
                if (x + w > size) { x = 0; y += rowH + padding; rowH = 0; }
                pos[i, 0] = x; pos[i, 1] = y;
                x += w + padding;
                if (h > rowH) rowH = h;
                if (y + h > size) return false;
                usedW = Mathf.Max(usedW, Pow2(x - padding));
                usedH = Mathf.Max(usedH, Pow2(y + h));
            }
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;

        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            // The readWrite argument is dropped: the texture keeps no color-space setting, unlike
            // Unity, where it chooses between linear and sRGB.
            base.width = width; base.height = height; this.depth = depth; this.format = format;
        }

        /// <summary>A pooled render texture of that description, reused once released.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default,
            RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
        {
            for (int i = 0; i < pool.Count; i++)
            {
                var t = pool[i];
                // The readWrite argument is not compared here, so a pooled texture is handed out
                // for any color-space request as long as width, height, depth, format and
                // antiAliasing all match.
                if (t != null && t.width == width && t.height == height && t.depth == depthBuffer && t.format == format && t.antiAliasing == antiAliasing)
                {
                    pool.RemoveAt(i);
                    return t;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format, readWrite) { antiAliasing = antiAliasing };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !pool.Contains(temp)) pool.Add(temp);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(
            new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        /// <summary>pivot is given relative to the rect (0..1) and kept in pixels, as Unity does.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];

        public Bounds bounds { get; set; }
        public int vertexCount => m_Vertices.Length;
        public int subMeshCount { get; set; } = 1;

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
        public Vector3[] vertices { get => Copy(m_Vertices); set => m_Vertices = Copy(value); }
        public Vector3[] normals { get => Copy(m_Normals); set => m_Normals = Copy(value); }
        public Vector2[] uv { get => Copy(m_Uv); set => m_Uv = Copy(value); }
        public Color[] colors { get => Copy(m_Colors); set => m_Colors = Copy(value); }
        public Color32[] colors32
        {
            get { var a = new Color32[m_Colors.Length]; for (int i = 0; i < a.Length; i++) a[i] = m_Colors[i]; return a; }
            set { m_Colors = new Color[value == null ? 0 : value.Length]; for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i]; }
        }
        public int[] triangles { get => Copy(m_Triangles); set => m_Triangles = Copy(value); }

        public void Clear(bool keepVertexLayout = true)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0];
            m_Uv = new Vector2[0]; m_Colors = new Color[0]; m_Triangles = new int[0];
            bounds = default;
        }

        public void MarkDynamic() { }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Appends the meshes (moved by their transforms when useMatrices) into this one.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true, bool hasLightmapData = false)
        {
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>();
            var cols = new List<Color>(); var tris = new List<int>();
            foreach (var ci in combine)
            {
                var m = ci.mesh;
                if (m == null) continue;
                int start = verts.Count;
                foreach (var v in m.m_Vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                if (m.m_Normals.Length == m.m_Vertices.Length)
                    foreach (var v in m.m_Normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(v).normalized : v);
                if (m.m_Uv.Length == m.m_Vertices.Length) uvs.AddRange(m.m_Uv);
                if (m.m_Colors.Length == m.m_Vertices.Length) cols.AddRange(m.m_Colors);
                foreach (int t in m.m_Triangles) tris.Add(t + start);
            }
            m_Vertices = verts.ToArray();
            m_Normals = norms.Count == verts.Count ? norms.ToArray() : new Vector3[0];
            m_Uv = uvs.Count == verts.Count ? uvs.ToArray() : new Vector2[0];
            m_Colors = cols.Count == verts.Count ? cols.ToArray() : new Color[0];
            m_Triangles = tris.ToArray();
            // The mergeSubMeshes argument is ignored, and so is hasLightmapData. All triangles
            // always end up in one submesh, unlike Unity, which makes one submesh per combine
            // instance when mergeSubMeshes is false.
            subMeshCount = 1;
            RecalculateBounds();
        }

        internal void CopyTo(Mesh m)
        {
            m.m_Vertices = Copy(m_Vertices); m.m_Normals = Copy(m_Normals);
            m.m_Uv = Copy(m_Uv); m.m_Colors = Copy(m_Colors); m.m_Triangles = Copy(m_Triangles);
            m.bounds = bounds; m.subMeshCount = subMeshCount;
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool ownsMesh;
        public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; ownsMesh = false; } }
        /// <summary>Like Unity: the first read makes the shared mesh a private copy.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && !ownsMesh)
                {
                    var copy = new Mesh { name = m_Mesh.name + " Instance" };
                    m_Mesh.CopyTo(copy);
                    m_Mesh = copy;
                }
                ownsMesh = true;
                return m_Mesh;
            }
            set { m_Mesh = value; ownsMesh = true; }
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        /// <summary>Which slots hold this renderer's own copy; a copy made by Instantiate owns none.</summary>
        class Owned { internal Renderer owner; internal bool[] flags; }
        Owned own;
        bool[] owned
        {
            get
            {
                if (own == null || !ReferenceEquals(own.owner, this) || own.flags.Length != m_Materials.Length)
                    own = new Owned { owner = this, flags = new bool[m_Materials.Length] };
                return own.flags;
            }
            set => own = new Owned { owner = this, flags = value };
        }
        bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        /// <summary>Nothing is culled by cameras here: visible while enabled and active.</summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;

        /// <summary>A unit box at the object's position, scaled by its world scale.</summary>
        public virtual Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) sharedMaterials = new[] { value }; else { m_Materials[0] = value; owned[0] = false; } }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); owned = new bool[m_Materials.Length]; }
        }

        Material Own(int i)
        {
            if (!owned[i] && m_Materials[i] != null)
            {
                m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                owned[i] = true;
            }
            return m_Materials[i];
        }

        /// <summary>Like Unity: the first read turns the shared material into this renderer's own copy.</summary>
        public Material material
        {
            get => m_Materials.Length > 0 ? Own(0) : null;
            set
            {
                if (m_Materials.Length == 0) { m_Materials = new Material[1]; owned = new bool[1]; }
                m_Materials[0] = value; owned[0] = true;
            }
        }

        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; for (int i = 0; i < owned.Length; i++) owned[i] = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
        /// <summary>The mesh filter's mesh bounds moved into world space, else the unit box.</summary>
        public override Bounds bounds
        {
            get
            {
                var f = GetComponent<MeshFilter>();
                if (f == null || f.sharedMesh == null) return base.bounds;
                return WorldBounds(transform, f.sharedMesh.bounds);
            }
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
            Vector3 e = local.extents;
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(local.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
            return b;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public Mesh sharedMesh { get; set; }

        /// <summary>Nothing is skinned here, so the baked mesh is a copy of the shared mesh.</summary>
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null) return;
            if (sharedMesh == null) mesh.Clear(); else sharedMesh.CopyTo(mesh);
        }

        public override Bounds bounds => sharedMesh != null ? MeshRenderer.WorldBounds(rootBone != null ? rootBone : transform, sharedMesh.bounds) : base.bounds;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        /// <summary>The sprite's bounds moved into world space, else the unit box.</summary>
        public override Bounds bounds => sprite != null ? MeshRenderer.WorldBounds(transform, sprite.bounds) : base.bounds;
    }

    public static class Graphics
    {
        /// <summary>
        /// Both Blit overloads have empty bodies: nothing is copied into dest and no material pass
        /// runs. In Unity, Blit copies the source into dest, through the material's shader when one
        /// is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        /// <summary>
        /// Both DrawMesh overloads have empty bodies, so nothing is drawn and nothing is queued for
        /// rendering, unlike Unity, which submits the mesh to be drawn in the current frame.
        /// </summary>
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera = null, int submeshIndex = 0,
            MaterialPropertyBlock properties = null, bool castShadows = true, bool receiveShadows = true, bool useLightProbes = true) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
    }

    public static class GL
    {
        public static bool invertCulling { get; set; }
        public static void SetRevertBackfacing(bool revertBackFaces) => invertCulling = revertBackFaces;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static bool fog { get; set; }
    }
}
