// Stand-in for Unity's rendering types (Camera, renderers, materials, shaders, textures, lightmaps, fog, particles): their state only, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        VertexLit = 0,
        Forward = 1,
        DeferredLighting = 2,
        DeferredShading = 3,
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3,
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public bool allowHDR;
        public bool allowMSAA;
        public bool useOcclusionCulling = true;

        private Matrix4x4? m_ProjectionMatrix;

        /// <summary>
        /// Returns the first enabled camera found, whatever its tag; Unity returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Object camera in FindObjectsOfType(typeof(Camera)))
                {
                    if (((Camera)camera).enabled) return (Camera)camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Stays the identity matrix until something sets it, unlike Unity, which builds it from
        /// the field of view, aspect ratio and clip planes.
        /// </summary>
        public Matrix4x4 projectionMatrix
        {
            get { return m_ProjectionMatrix ?? Matrix4x4.identity; }
            set { m_ProjectionMatrix = value; }
        }

        public void ResetProjectionMatrix()
        {
            m_ProjectionMatrix = null;
        }

        /// <summary>
        /// This and ScreenToWorldPoint return the point unchanged, where Unity projects it through
        /// the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        /// <summary>
        /// Only divides x and y by the screen size, with no camera projection as in Unity;
        /// ViewportToWorldPoint multiplies them back.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        /// <summary>
        /// The ray starts at the screen x and y with the camera's world z and points along the
        /// camera's forward axis, instead of Unity's ray from the camera through that pixel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), transform.rotation * Vector3.forward);
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();

        /// <summary>
        /// Always returns a new shader with that name; Unity returns null when no such shader
        /// exists.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            lock (propertyIds)
            {
                int id;
                if (!propertyIds.TryGetValue(name, out id))
                {
                    id = propertyIds.Count + 1;
                    propertyIds.Add(name, id);
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();

        public Shader shader;

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<int, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
            offsets = new Dictionary<int, Vector2>(source.offsets);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public void SetColor(string name, Color value)
        {
            SetColor(Shader.PropertyToID(name), value);
        }

        public void SetColor(int nameID, Color value)
        {
            colors[nameID] = value;
        }

        public Color GetColor(string name)
        {
            return GetColor(Shader.PropertyToID(name));
        }

        public Color GetColor(int nameID)
        {
            Color value;
            return colors.TryGetValue(nameID, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(Shader.PropertyToID(name));
        }

        public float GetFloat(int nameID)
        {
            float value;
            return floats.TryGetValue(nameID, out value) ? value : 0f;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[Shader.PropertyToID(name)] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            return offsets.TryGetValue(Shader.PropertyToID(name), out value) ? value : Vector2.zero;
        }
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels = new Color[0];

        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format and mip chain arguments are ignored and not kept; pixels are always stored as
        /// Color values.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped, whereas Unity follows the texture's wrap
        /// mode, which repeats by default.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return new Color(0f, 0f, 0f, 0f);
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            pixels[y * m_Width + x] = color;
        }

        /// <summary>
        /// Does nothing here; in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Always writes 8-bit RGBA, whatever format the texture was created with, since that
        /// format is not stored.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            using (MemoryStream png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                byte[] header = new byte[13];
                WriteBigEndian(header, 0, (uint)m_Width);
                WriteBigEndian(header, 4, (uint)m_Height);
                header[8] = 8;
                header[9] = 6;
                WriteChunk(png, "IHDR", header);

                using (MemoryStream raw = new MemoryStream())
                {
                    using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
                    {
                        for (int y = m_Height - 1; y >= 0; y--)
                        {
                            zlib.WriteByte(0);
                            for (int x = 0; x < m_Width; x++)
                            {
                                Color32 c = pixels[y * m_Width + x];
                                zlib.WriteByte(c.r);
                                zlib.WriteByte(c.g);
                                zlib.WriteByte(c.b);
                                zlib.WriteByte(c.a);
                            }
                        }
                    }
                    WriteChunk(png, "IDAT", raw.ToArray());
                }
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc);
            stream.Write(crcBytes, 0, 4);
        }

        private static uint Crc(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc;
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    public class LightmapData
    {
        public Texture2D lightmapColor;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.gray;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
    }

    public class Renderer : Component
    {
        private Material[] m_SharedMaterials = new Material[0];
        private bool m_InstancedMaterial;

        public bool enabled = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set
            {
                m_SharedMaterials = new Material[] { value };
                m_InstancedMaterial = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set
            {
                m_SharedMaterials = (Material[])value.Clone();
                m_InstancedMaterial = false;
            }
        }

        /// <summary>
        /// The first access replaces the whole list with one copy of the first material, so any
        /// further shared materials are dropped; Unity keeps the renderer's other materials.
        /// </summary>
        public Material material
        {
            get
            {
                if (!m_InstancedMaterial)
                {
                    Material source = sharedMaterial;
                    m_SharedMaterials = new Material[] { source != null ? new Material(source) : new Material(Shader.Find("Standard")) };
                    m_InstancedMaterial = true;
                }
                return m_SharedMaterials[0];
            }
            set
            {
                sharedMaterial = value;
                m_InstancedMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing, since this stub keeps no trail points.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Every system counts as finished five seconds of play after Play; Unity uses each
        /// system's configured duration and looping.
        /// </summary>
        private const float duration = 5f;

        private bool playing;
        private bool paused;
        private float elapsedBeforePause;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && !paused && Elapsed() < duration; }
        }

        private float Elapsed()
        {
            return paused ? elapsedBeforePause : elapsedBeforePause + Time.time - startTime;
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!playing || Elapsed() >= duration)
            {
                elapsedBeforePause = 0f;
            }
            playing = true;
            paused = false;
            startTime = Time.time;
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    child.Play(false);
                }
            }
        }

        public void Stop(bool withChildren)
        {
            playing = false;
            paused = false;
            elapsedBeforePause = 0f;
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    child.Stop(false);
                }
            }
        }

        public void Pause(bool withChildren)
        {
            if (playing && !paused)
            {
                elapsedBeforePause = Elapsed();
                paused = true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    child.Pause(false);
                }
            }
        }

        /// <summary>
        /// Stop makes this false at once; in Unity, with the default stop behaviour, particles
        /// already emitted keep the system alive until they die.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            if (playing && Elapsed() < duration) return true;
            if (withChildren)
            {
                foreach (ParticleSystem child in Children())
                {
                    if (child.IsAlive(false)) return true;
                }
            }
            return false;
        }

        private IEnumerable<ParticleSystem> Children()
        {
            foreach (ParticleSystem system in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                if (system != this) yield return system;
            }
        }
    }
}
