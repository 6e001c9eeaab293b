// Stand-in for Unity: assets - AssetBundle, Resources, WWW, TextAsset, Texture/Texture2D, Sprite, AudioClip,
// Material, Shader. Nothing ships: StandIn.Assets answers by name, else a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    public class Texture : Object
    {
        internal int w, h;
        public int width => w;
        public int height => h;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int w, int h) { Resize(w, h); }
        void Resize(int width, int height) { w = Math.Max(1, width); h = Math.Max(1, height); pixels = new Color[w * h]; }
        internal override Object Clone() { var t = (Texture2D)base.Clone(); t.pixels = (Color[])pixels.Clone(); return t; }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, whereas Unity clamps or repeats them
        /// by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        /// <summary>
        /// Does nothing here; in Unity it uploads the pixel changes to the graphics card.
        /// </summary>
        public void Apply() { }

        // Reads the size of a PNG; the pixels come out blank. Not a PNG: false, texture unchanged.
        public bool LoadImage(byte[] d)
        {
            // Only the PNG signature is checked, so JPG data gives false here, although Unity's
            // LoadImage also decodes JPG.
            if (d == null || d.Length < 24 || d[0] != 0x89 || d[1] != (byte)'P' || d[2] != (byte)'N' || d[3] != (byte)'G') return false;
            Resize(BE(d, 16), BE(d, 20));
            return true;
        }
        static int BE(byte[] d, int o) => d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3];

        // A real RGBA PNG of the pixels.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp01(f) * 255));
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            PutBE(ihdr, 0, w); PutBE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void PutBE(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            PutBE(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            PutBE(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        internal Rect rect;
        public Texture2D texture => m_Texture;
        /// <summary>
        /// The pivot p is dropped here, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 p) => new Sprite { m_Texture = t, rect = r };
    }

    public sealed class AudioClip : Object
    {
        float m_Length;
        internal AudioClip(float seconds) { m_Length = seconds; }
        public float length => m_Length;
        /// <summary>
        /// Fills the whole array with silence and ignores the offset, unlike Unity, which copies
        /// the clip's samples from that offset.
        /// </summary>
        public bool GetData(float[] d, int o) { if (d != null) Array.Clear(d, 0, d.Length); return true; }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string n, Texture t) => textures[n] = t;
    }

    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();
        string path;

        // A blank bundle named after the file, whether or not the file exists; null while one from that path is loaded.
        public static AssetBundle LoadFromFile(string path)
        {
            // Unity returns null when the file does not exist; here any path gets a bundle.
            string key = Path.GetFullPath(path);
            if (loaded.TryGetValue(key, out var b) && Alive(b))
            {
                Debug.LogError($"The AssetBundle '{path}' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            b = new AssetBundle { m_Name = Path.GetFileName(path), path = key };
            loaded[key] = b;
            return b;
        }

        /// <summary>
        /// A name not in StandIn.Assets gives a blank placeholder here, where Unity's LoadAsset
        /// returns null.
        /// </summary>
        public Object LoadAsset(string name, Type type) => Find(name, type);
        public T LoadAsset<T>(string name) where T : Object => (T)Find(name, typeof(T));

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (path != null && loaded.TryGetValue(path, out var b) && b == this) loaded.Remove(path);
            destroyed = true;
        }

        // StandIn.Assets[name] when it is of that type (a prefab's component for a component type), else a blank one.
        internal static Object Find(string name, Type type)
        {
            type ??= typeof(Object);
            foreach (var key in new[] { name, Path.GetFileNameWithoutExtension(name ?? "") })
            {
                if (key == null || !StandIn.Assets.TryGetValue(key, out var a) || !Alive(a)) continue;
                if (type.IsInstanceOfType(a)) return a;
                if (a is GameObject g && typeof(Component).IsAssignableFrom(type) && g.GetComponent(type) is Component c) return c;
            }
            return Blank(name, type);
        }

        internal static Object Blank(string name, Type type)
        {
            Object o;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, false) { dormantRoot = true };
                World.roots.Add(go);
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type))
                    return World.NewComponent(type, go);
                return typeof(Transform).IsAssignableFrom(type) ? go.m_Transform : go;
            }
            if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (type == typeof(AudioClip)) o = new AudioClip(1f);
            else if (type == typeof(TextAsset)) o = new TextAsset("");
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
            else return null;
            o.m_Name = name ?? "";
            return o;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// As with LoadAsset, a missing path gives a placeholder here instead of Unity's null.
        /// </summary>
        public static Object Load(string path) => AssetBundle.Find(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)AssetBundle.Find(path, typeof(T));
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();
    }

    // file:// URLs and plain paths read the disk; other URLs ask StandIn.Web (unset: no network). Done on the next frame.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string url;
        byte[] data;
        string err;
        bool done;
        AssetBundle bundle;

        public WWW(string url) { this.url = url ?? ""; World.pendingWWW.Add(this); }
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        internal void Finish()
        {
            if (done) return;
            string path = url.StartsWith("file://") ? url.Substring(7) : url.Contains("://") ? null : url;
            if (path != null && path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            try
            {
                if (path != null)
                {
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else err = "Couldn't open file " + path;
                }
                else if (StandIn.Web == null) err = "Cannot resolve destination host";
                else if ((data = StandIn.Web(url)) == null) err = "HTTP/1.1 404 Not Found";
            }
            catch (Exception e) { err = e.Message; data = null; }
            done = true;
        }

        public override bool keepWaiting => !done;
        public bool isDone => done;
        /// <summary>
        /// Jumps from 0 to 1 when done, with no values in between.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => err;
        public byte[] bytes => data ?? new byte[0];
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (data != null) t.LoadImage(data); return t; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done && err == null)
                    bundle = new AssetBundle { m_Name = Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url) };
                return bundle;
            }
        }
        public void Dispose() { }
    }
}
