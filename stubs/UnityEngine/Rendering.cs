// Stand-in for the Unity engine's renderer (Texture2D, Mesh, Material, Shader, Graphics, GL, QualitySettings):
// resources keep what they are given and nothing is drawn.
using System;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Pixel formats of textures (the engine's numbering: the game reads it from its atlas files).
    /// </summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        PVRTC_RGB2 = 30,
        PVRTC_RGBA2 = 31,
        PVRTC_RGB4 = 32,
        PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34,
    }

    /// <summary>
    /// Texture sampling.
    /// </summary>
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    /// <summary>
    /// Texture addressing outside 0..1.
    /// </summary>
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    /// <summary>
    /// Base of textures: size, sampling and a native handle that is never zero.
    /// </summary>
    public class Texture : Object
    {
        private static int s_lastHandle;
        private readonly IntPtr m_handle = (IntPtr)Interlocked.Increment(ref s_lastHandle);

        public int width { get; protected set; }

        public int height { get; protected set; }

        public FilterMode filterMode { get; set; }

        public TextureWrapMode wrapMode { get; set; }

        public IntPtr GetNativeTexturePtr()
        {
            return m_handle;
        }
    }

    /// <summary>
    /// Texture keeping the pixel data it is given.
    /// </summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        private byte[] m_data;

        /// <summary>
        /// Takes a PNG image: the texture gets its size from the PNG header. False when the bytes are no PNG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            format = TextureFormat.ARGB32;
            m_data = data;
            return true;
        }

        /// <summary>
        /// Takes raw pixel data; throws when it is shorter than the texture's size in its format.
        /// </summary>
        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length < RawSize())
            {
                throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            m_data = data;
        }

        public void Apply()
        {
        }

        /// <summary>
        /// The data last given (raw pixels, or the PNG file's bytes).
        /// </summary>
        public byte[] GetRawTextureData()
        {
            return m_data;
        }

        private long RawSize()
        {
            long pixels = (long)width * height;
            switch (format)
            {
                case TextureFormat.Alpha8:
                    return pixels;
                case TextureFormat.ARGB4444:
                case TextureFormat.RGBA4444:
                case TextureFormat.RGB565:
                    return pixels * 2;
                case TextureFormat.RGB24:
                    return pixels * 3;
                case TextureFormat.RGBA32:
                case TextureFormat.ARGB32:
                    return pixels * 4;
                case TextureFormat.PVRTC_RGB2:
                case TextureFormat.PVRTC_RGBA2:
                    return Math.Max(width, 16) * Math.Max(height, 8) / 4;
                case TextureFormat.PVRTC_RGB4:
                case TextureFormat.PVRTC_RGBA4:
                    return Math.Max(width, 8) * Math.Max(height, 8) / 2;
                case TextureFormat.DXT1:
                case TextureFormat.ETC_RGB4:
                    return ((width + 3) / 4) * ((height + 3) / 4) * 8L;
                case TextureFormat.DXT5:
                    return ((width + 3) / 4) * ((height + 3) / 4) * 16L;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Geometry keeping the arrays it is given.
    /// </summary>
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }

        public Color[] colors { get; set; }

        public Vector2[] uv { get; set; }

        public int[] triangles { get; set; }

        public void Clear()
        {
            vertices = null;
            colors = null;
            uv = null;
            triangles = null;
        }
    }

    /// <summary>
    /// Shader, found by name: every shader the game asks for is there.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader() { name = name };
        }
    }

    /// <summary>
    /// Material keeping its shader and textures.
    /// </summary>
    public class Material : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, Texture> m_textures =
            new System.Collections.Generic.Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get
            {
                Texture texture;
                return m_textures.TryGetValue("_MainTex", out texture) ? texture : null;
            }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_textures[propertyName] = texture;
        }

        public bool SetPass(int pass)
        {
            return true;
        }
    }

    /// <summary>
    /// Drawing calls; nothing is drawn.
    /// </summary>
    public static class Graphics
    {
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix, int materialIndex)
        {
        }
    }

    /// <summary>
    /// Low-level drawing calls; nothing is drawn.
    /// </summary>
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }

        public static void LoadProjectionMatrix(Matrix4x4 mat)
        {
        }
    }

    /// <summary>
    /// How shadows are projected.
    /// </summary>
    public enum ShadowProjection
    {
        CloseFit = 0,
        StableFit = 1,
    }

    /// <summary>
    /// Rendering quality settings; kept, and nothing follows from them.
    /// </summary>
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int shadowCascades { get; set; }
        public static float shadowDistance { get; set; }
        public static ShadowProjection shadowProjection { get; set; }
        public static int vSyncCount { get; set; }
    }
}
