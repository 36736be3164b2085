// Stand-in for Unity's rendering classes (Camera, Renderer, Material, Texture, Texture2D, Font, TextAsset, Animation, ParticleSystem, LayerMask, GUI): plain state and camera maths, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Camera maps screen points to world points using its viewport rect, its field of view or
    /// orthographic size, and its transform. The other types only hold values, and images are read
    /// for their size alone.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f;
        public Rect rect = new Rect(0, 0, 1, 1);

        // The first enabled camera tagged "MainCamera", as in Unity; null when there is none.
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (o is Camera c && c.isActiveAndEnabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        // Half extents of the view at distance z in front of the camera.
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Rect px = pixelRect;
            float vx = (p.x - px.x) / px.width, vy = (p.y - px.y) / px.height;
            Vector2 half = HalfView(p.z);
            var local = new Vector3((vx * 2f - 1f) * half.x, (vy * 2f - 1f) * half.y, p.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
            return new Ray(near, dir);
        }
    }

    public class Renderer : Component
    {
        Material mat;
        /// <summary>
        /// Unity gives each renderer its own copy of the material, named with "(Instance)". This
        /// returns the stored material itself, so a change to it reaches every renderer that shares
        /// it.
        /// </summary>
        public Material material { get => mat ??= new Material { name = "Default-Material" }; set => mat = value; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Holds a size, not pixels: LoadImage reads the size from a PNG or JPEG header, EncodeToPNG writes a blank image of that size.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16); height = BigEndian(data, 20);
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    int len = data[i + 2] << 8 | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            int w = Math.Max(1, width), h = Math.Max(1, height);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            PutBigEndian(ihdr, 0, w); PutBigEndian(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        static void PutBigEndian(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            PutBigEndian(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class Font : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public class AnimationClip : Object { }

    // Keeps the clips added by name; Play succeeds for a known name. Nothing is animated.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public bool Play(string animation) => clips.ContainsKey(animation);
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 5f;
    }

    // Built-in layers keep Unity's numbers; other layer names get the free numbers from 8 upwards in the order they are first asked for.
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5
        };

        public static int NameToLayer(string name)
        {
            lock (layers)
            {
                if (string.IsNullOrEmpty(name)) return -1;
                // Unity returns -1 for a name that isn't set up in the project. Here each new name
                // gets the next layer from 8 up to 31: with 5 built-in names, the first new name
                // gets 8 + 5 - 5 = 8, the 24th gets 31, and the 25th and later get -1.
                if (!layers.TryGetValue(name, out int n))
                {
                    n = 8 + layers.Count - 5;
                    if (n > 31) return -1;
                    layers[name] = n;
                }
                return n;
            }
        }
    }

    // Immediate-mode GUI: nothing is drawn and nothing is clicked.
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) => selected;
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
    }
}
