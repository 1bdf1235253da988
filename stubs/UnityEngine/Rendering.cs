// Stand-ins for Unity's rendering types: no rendering happens. Cameras, renderers, materials and
// textures hold their values; a Texture2D encodes a blank PNG of its size and reads one back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public sealed class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;
        public DepthTextureMode depthTextureMode { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float[] layerCullDistances { get; set; } = new float[32];
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main { get { return Array.Find(allCameras, c => c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (GameObject go in Engine.AllObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled) list.Add(c);
                }
                return list.ToArray();
            }
        }

        /// <summary>
        /// Draws nothing; Unity renders the camera's view into its target.
        /// </summary>
        public void Render() { }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        // Pixels per unit: at distance 1 for a pinhole, anywhere for an orthographic camera.
        float pixelsPerUnit { get { return pixelHeight * 0.5f / (orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad)); } }

        // A pinhole projection through the camera's position and rotation (not its scale), with the
        // screen's pixel size; an orthographic camera shows orthographicSize units above and below its centre.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float f = pixelsPerUnit;
            float z = orthographic ? 1f : Mathf.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
            return new Vector3(pixelWidth * 0.5f + v.x * f / z, pixelHeight * 0.5f + v.y * f / z, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float f = pixelsPerUnit;
            float z = orthographic ? 1f : p.z;
            return transform.position + transform.rotation * new Vector3((p.x - pixelWidth * 0.5f) * z / f, (p.y - pixelHeight * 0.5f) * z / f, p.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
            Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        // A prefab's renderer has its (blank placeholder) material from the start.
        Material _sharedMaterial;
        /// <summary>
        /// Never null here: a renderer with no material set gets a blank one with no shader.
        /// </summary>
        public Material sharedMaterial { get { return _sharedMaterial ?? (_sharedMaterial = new Material((Shader)null)); } set { _sharedMaterial = value; } }
        /// <summary>
        /// Returns the shared material itself, unlike Unity, which gives each renderer its own copy
        /// on first access.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        /// <summary>
        /// A fixed unit box at the object's position, not the world-space bounds of the mesh as in
        /// Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }
    public class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }
    public sealed class Projector : Behaviour { public Material material { get; set; } }
    public sealed class Light : Behaviour { }
    public sealed class Skybox : Behaviour { public Material material { get; set; } }
    public sealed class ReflectionProbe : Behaviour { }

    public sealed class Mesh : Object { public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one); }
    public sealed class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); }

    public sealed class Shader : Object
    {
        public int maximumLOD { get; set; } = -1;
        /// <summary>
        /// Always true, where Unity reports whether the graphics hardware can run the shader.
        /// </summary>
        public bool isSupported { get { return true; } }
        /// <summary>
        /// Never null: any name gives a new shader, while Unity returns null for a name it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; _values = new Dictionary<string, object>(source._values); }

        T Get<T>(string n) { return _values.TryGetValue(n, out object v) ? (T)v : default(T); }
        /// <summary>
        /// True only for properties already set on this material, unlike Unity, which checks the
        /// shader's properties.
        /// </summary>
        public bool HasProperty(string n) { return _values.ContainsKey(n); }
        public Color GetColor(string n) { return Get<Color>(n); }
        public float GetFloat(string n) { return Get<float>(n); }
        public Texture GetTexture(string n) { return Get<Texture>(n); }
        public Vector4 GetVector(string n) { return Get<Vector4>(n); }
        public void SetColor(string n, Color v) { _values[n] = v; }
        public void SetFloat(string n, float v) { _values[n] = v; }
        public void SetTexture(string n, Texture v) { _values[n] = v; }
        public void SetVector(string n, Vector4 v) { _values[n] = v; }
        public void SetMatrix(string n, Matrix4x4 v) { _values[n] = v; }
        public void SetTextureOffset(string n, Vector2 v) { _values[n + "_ST_offset"] = v; }
        public void SetTextureScale(string n, Vector2 v) { _values[n + "_ST_scale"] = v; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Copies nothing; Unity reads pixels from the active render texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void Compress(bool highQuality) { }

        /// <summary>A blank (transparent) PNG image of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, width); WriteBE(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Takes the size from a PNG image's header; false when the bytes are no PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            // Accepts only PNG bytes; Unity's LoadImage also decodes JPG images, and their pixels
            // too.
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        static void WriteBE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4];
            WriteBE(c, 0, (int)~crc);
            s.Write(c, 0, 4);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public int depth { get; set; }
        public int antiAliasing { get; set; } = 1;
        public RenderTextureFormat format { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }

        public static RenderTexture active { get; set; }
        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing, whereas Unity reuses
        /// pooled textures.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) { return new RenderTexture(width, height, depth, format); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Cubemap : Texture { }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
        internal static Sprite Blank(string name) { return new Sprite { texture = new Texture2D(4, 4) { name = name }, rect = new Rect(0, 0, 4, 4), name = name }; }
    }

    public struct CharacterInfo { public int advance; }

    // No glyphs are rasterised: a character is half the font size wide, a wide (CJK) one a whole size.
    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size) { }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = ch < 0x2E80 ? size / 2 : size };
            return true;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing, where Unity draws the source into dest.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public static class GL { public static void IssuePluginEvent(int eventID) { } }
    public static class StaticBatchingUtility { public static void Combine(GameObject staticBatchRoot) { } }

    public static class GUI
    {
        /// <summary>
        /// Never reports a click, unlike Unity, which returns true on the frame the button is
        /// clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; }
    }

    public sealed class LODGroup : Component
    {
        LOD[] _lods = new LOD[0];
        public LOD[] GetLODs() { return (LOD[])_lods.Clone(); }
        public void SetLODs(LOD[] lods) { _lods = (LOD[])lods.Clone(); }
    }
}
