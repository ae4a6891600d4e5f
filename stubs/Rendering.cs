// A plain stand-in for the Unity engine, not Unity: meshes, materials and textures hold their
// data and nothing is drawn. Texture2D reads and writes PNG bytes through BigGustave.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum FilterMode { Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        Vector2[] uvs = new Vector2[0];
        Vector4[] tangentArray = new Vector4[0];

        // As in Unity, the getters hand out copies.
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
        public Vector4[] tangents { get => (Vector4[])tangentArray.Clone(); set => tangentArray = (Vector4[])value.Clone(); }
        public Bounds bounds { get; private set; }

        public void Clear()
        {
            verts = new Vector3[0]; tris = new int[0]; uvs = new Vector2[0]; tangentArray = new Vector4[0];
            bounds = new Bounds();
        }

        // Nothing is lit, so there are no normals to keep.
        public void RecalculateNormals() { }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            Vector3 lo = verts[0], hi = verts[0];
            foreach (Vector3 v in verts) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            Bounds b = new Bounds();
            b.SetMinMax(lo, hi);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        Mesh meshData;
        /// <summary>Made on first use.</summary>
        public Mesh mesh { get => meshData ??= new Mesh(); set => meshData = value; }
    }

    public class Renderer : Component
    {
        Material materialData;
        public Material material { get => materialData ??= new Material(Shader.Find("Standard")); set => materialData = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, so a lookup never fails; Unity's Shader.Find returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color { get; set; } = Color.white;
        // Nothing is drawn, so the shader is not kept.
        public Material(Shader shader) { }

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>Pixels are stored row by row from the bottom, as in Unity.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        /// <summary>
        /// Both pixel accessors index the flat array as y * width + x with no bounds handling, so
        /// an x past width reads the next row and other out-of-range values throw; Unity's GetPixel
        /// clamps or repeats such coordinates by wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        // Nothing is uploaded: the pixels are already where they are read.
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = GetPixel(x, height - 1 - y);
                    builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, y);
                }
            using MemoryStream stream = new MemoryStream();
            builder.Save(stream);
            return stream.ToArray();
        }

        /// <summary>Takes the PNG's size and pixels.</summary>
        public bool LoadImage(byte[] data)
        {
            // This stub returns true whenever Png.Open gets through; Unity's LoadImage returns
            // false when it cannot decode the data.
            Png png = Png.Open(data);
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    SetPixel(x, y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
                }
            return true;
        }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
    }

    // Nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        // Nothing is drawn.
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
