// Stand-in for Unity's engine, written for this project: assets and Resources, read from the
// Resources folder beside the binaries (.txt, .png, .wav, .ttf).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors) { colors.CopyTo(pixels, 0); }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        /// <summary>
        /// Does nothing here; in Unity, Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public override string ToString() { return name != "" ? name : width + "x" + height + " " + pixels[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class Font : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        internal static Dictionary<string, Object[]> cache = new Dictionary<string, Object[]>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir))
                return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
                if (Read(file).Length > 0)
                    return Read(file)[0];
            return null;
        }

        public static Object[] LoadAll(string path)
        {
            List<Object> found = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                    found.AddRange(Read(file));
            }
            return found.ToArray();
        }

        static Object[] Read(string file)
        {
            Object[] assets;
            if (cache.TryGetValue(file, out assets))
                return assets;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".txt":
                    assets = new Object[] { new TextAsset { name = name, text = File.ReadAllText(file) } };
                    break;
                case ".png":
                    // The size stands in the PNG header's first chunk, big-endian.
                    byte[] b = File.ReadAllBytes(file);
                    Texture2D texture = new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
                    texture.name = name;
                    bool sprite = Path.GetRelativePath(Root, file).StartsWith("Sprites" + Path.DirectorySeparatorChar);
                    // A PNG gives a Sprite here only under Sprites/, whereas Unity decides by the
                    // texture's import settings.
                    assets = sprite ? new Object[] { texture, new Sprite { name = name, texture = texture } } : new Object[] { texture };
                    break;
                case ".wav":
                    // Only the name is kept; no audio data is read, unlike Unity's clips, which
                    // carry samples and a length.
                    assets = new Object[] { new AudioClip { name = name } };
                    break;
                case ".ttf":
                    assets = new Object[] { new Font { name = name } };
                    break;
                default:
                    assets = new Object[0];
                    break;
            }
            cache[file] = assets;
            return assets;
        }
    }
}
