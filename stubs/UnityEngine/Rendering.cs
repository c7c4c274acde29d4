// Stand-in for the Unity engine (renderers, sprites, textures, materials, canvases; plain data holders).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Renderers, textures, materials and canvases here only hold their values and nothing is
    /// drawn, so calls that would reach the GPU or the layout system, such as Texture2D.Apply, the
    /// Gizmos and GL calls and Canvas.ForceUpdateCanvases, have empty bodies, where Unity would
    /// upload, draw, clear or rebuild.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        Material instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set { m_Material = value; instanced = null; } }
        public Material material
        {
            get => instanced ??= m_Material == null ? new Material((Shader)null) : new Material(m_Material);
            set { m_Material = value; instanced = null; }
        }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public int sortingLayerID { get => SortingLayer.NameToID(m_SortingLayerName); set => m_SortingLayerName = SortingLayer.IDToName(value); }

        protected virtual Vector2 LocalSize => Vector2.zero;
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(LocalSize, transform.lossyScale));
        // Seen when its bounds overlap the view of an enabled camera that draws its layer.
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy && Array.Exists(Camera.allCameras, c => (c.cullingMask & (1 << gameObject.layer)) != 0 && c.Sees(bounds));
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX, m_FlipY;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public bool flipX { get => m_FlipX; set => m_FlipX = value; }
        public bool flipY { get => m_FlipY; set => m_FlipY = value; }
        protected override Vector2 LocalSize => m_Sprite == null ? Vector2.zero : (Vector2)m_Sprite.bounds.size;
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width = 100, m_Height = 100;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; pixels = new Color32[width * height]; }
        Texture2D() : this(100, 100) { }

        public bool Reinitialize(int width, int height) { m_Width = width; m_Height = height; pixels = new Color32[width * height]; return true; }
        /// <summary>
        /// Coordinates outside the texture throw here or read a neighbouring row, because x spills
        /// into the next row, whereas Unity clamps or repeats them according to the texture's wrap
        /// mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * m_Width + x];
        public void SetPixel(int x, int y, Color c) => pixels[y * m_Width + x] = c;
        // Nothing is drawn, so the screen reads back as black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height && destY + y < m_Height; y++)
                for (int x = 0; x < (int)source.width && destX + x < m_Width; x++)
                    pixels[(destY + y) * m_Width + destX + x] = new Color32(0, 0, 0, 255);
        }
        public void Apply(bool updateMipmaps = true) { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++) { Color32 c = pixels[y * m_Width + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new List<byte>();
            header.AddRange(BigEndian(m_Width)); header.AddRange(BigEndian(m_Height));
            header.AddRange(new byte[] { 8, 6, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static void Chunk(Stream s, string type, byte[] data)
        {
            s.Write(BigEndian(data.Length), 0, 4);
            byte[] body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian((int)~crc), 0, 4);
        }
    }

    // Reads the picture's size from a PNG or JPEG header; nothing is drawn, so the pixels stay blank.
    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            int w = 0, h = 0;
            if (data.Length > 24 && data[0] == 137 && data[1] == 'P')
            {
                w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
                for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
                    if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { h = data[i + 5] << 8 | data[i + 6]; w = data[i + 7] << 8 | data[i + 8]; break; }
            if (w <= 0 || h <= 0) return false;
            tex.Reinitialize(w, h);
            return true;
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
        RenderTexture() { }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] Rect m_Rect = new Rect(0, 0, 100, 100);
        [SerializeField] float m_PixelsPerUnit = 100f;
        [SerializeField] Texture2D m_Texture;
        public Rect rect => m_Rect;
        public float pixelsPerUnit => m_PixelsPerUnit;
        public Texture2D texture => m_Texture;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0));
        /// <summary>
        /// The pivot argument is ignored, so bounds always stay centred on the origin, whereas
        /// Unity shifts a sprite's bounds by its pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { m_Texture = texture, m_Rect = rect, m_PixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name, known or not, gives a new shader here, whereas Unity returns null when no
        /// shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        [SerializeField] Color m_Color = Color.white;
        readonly Dictionary<string, (Vector2 offset, Vector2 scale)> textures = new Dictionary<string, (Vector2, Vector2)>();

        public Material(Shader shader) { m_Shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            m_Shader = source.m_Shader; m_Color = source.m_Color; name = source.name;
            foreach (var t in source.textures) textures[t.Key] = t.Value;
        }
        Material() { }

        public Shader shader { get => m_Shader; set => m_Shader = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        (Vector2 offset, Vector2 scale) Tex(string n) => textures.TryGetValue(n, out var t) ? t : (Vector2.zero, Vector2.one);
        public void SetTextureOffset(string name, Vector2 value) => textures[name] = (value, Tex(name).scale);
        public void SetTextureScale(string name, Vector2 value) => textures[name] = (Tex(name).offset, value);
        public Vector2 GetTextureOffset(string name) => Tex(name).offset;
        public Vector2 GetTextureScale(string name) => Tex(name).scale;
    }

    // Sorting layers as the project's renderers name them (bottom to top); other names are added on top in order of first use.
    public struct SortingLayer
    {
        static readonly List<string> layers_ = new List<string> { "Default", "Range_00", "Range_01", "Range_02", "Range_03", "Range_04" };
        public static int NameToID(string name) => GetLayerValueFromName(name);
        public static string IDToName(int id) => id >= 0 && id < layers_.Count ? layers_[id] : "";
        public static int GetLayerValueFromName(string name)
        {
            if (!layers_.Contains(name)) layers_.Add(name);
            return layers_.IndexOf(name);
        }        public static int GetLayerValueFromID(int id) => id;
        // Here a layer's id is its value (its place from the bottom).
        public int id { get; private set; }
        public string name => IDToName(id);
        public int value => id;
        public static SortingLayer[] layers
        {
            get
            {
                var all = new SortingLayer[layers_.Count];
                for (int i = 0; i < all.Length; i++) all[i].id = i;
                return all;
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f) { }
    }

    // Immediate-mode GUI: OnGUI is never called and no GUI events arrive, so no button is ever pressed.
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        [SerializeField] int m_SortingOrder;
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public float scaleFactor { get; set; } = 1f;
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true, m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] string m_SortingLayerName = "Default";
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public int sortingLayerID { get => SortingLayer.NameToID(m_SortingLayerName); set => m_SortingLayerName = SortingLayer.IDToName(value); }
    }
}
