// Stand-in for Unity's assets and rendering parts (Resources, Sprite, TextAsset, Texture2D,
// ScreenCapture, Camera, LineRenderer): the members the game scripts and the host call. There is
// no renderer: cameras and lines keep their values, and a screenshot is a blank screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    /// <summary>Files under Resources/ beside the game assembly, and the prefabs the host adds.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>For the host: makes the object a prefab under this path, out of the scene.</summary>
        public static void Add(string path, GameObject prefab)
        {
            prefab.transform.Detach();
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab) && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string assetName = Path.GetFileName(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png")) return new Sprite { name = assetName };
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
            {
                return new TextAsset(File.ReadAllText(file + ".txt")) { name = assetName };
            }
            return null;
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>Keeps the size of the image it loads; nothing draws its pixels.</summary>
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }

        public int height { get; private set; }

        public bool LoadImage(byte[] data)
        {
            IImageInfo info = Image.Identify(data);
            if (info == null) return false;
            width = info.Width;
            height = info.Height;
            return true;
        }
    }

    public static class ScreenCapture
    {
        internal static readonly List<string> pending = new List<string>();

        /// <summary>Written into persistentDataPath at the end of the frame, as Unity does.</summary>
        public static void CaptureScreenshot(string filename)
        {
            pending.Add(Path.Combine(Application.persistentDataPath, filename));
        }

        internal static void EndOfFrame()
        {
            pending.ForEach(WriteBlankScreen);
            pending.Clear();
        }

        internal static void WriteBlankScreen(string path)
        {
            using (var image = new Image<Rgba32>(Screen.width, Screen.height, new Rgba32(255, 255, 255)))
            {
                image.SaveAsPng(path);
            }
        }
    }

    /// <summary>A perspective camera looking along +z.</summary>
    public class Camera : Component
    {
        private float? aspectSet;
        public float fieldOfView = 60;

        public static Camera main => EngineHost.All()
            .Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Width over height: the screen's, until it is set.</summary>
        public float aspect
        {
            get => aspectSet ?? (float)Screen.width / Screen.height;
            set => aspectSet = value;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360) * position.z;
            return transform.position + new Vector3(
                (position.x / Screen.width * 2 - 1) * halfHeight * aspect,
                (position.y / Screen.height * 2 - 1) * halfHeight,
                position.z);
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] points = new Vector3[0];
        public Color startColor;
        public Color endColor;
        public float startWidth;
        public float endWidth;
        public bool receiveShadows;
        public int sortingOrder;

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int count = Math.Min(positions.Length, points.Length);
            Array.Copy(points, positions, count);
            return count;
        }

        internal override Component CopyTo(GameObject owner)
        {
            LineRenderer copy = (LineRenderer)base.CopyTo(owner);
            copy.points = (Vector3[])points.Clone();
            return copy;
        }
    }
}
