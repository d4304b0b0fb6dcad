// Stand-in for the Unity engine (not Unity): the components the scripts use, the camera, PlayerPrefs,
// and the UI and ad service. Nothing here renders, plays sound or simulates more than gravity.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public const int screenWidth = 800, screenHeight = 600;
        public const float orthographicSize = 5;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault();

        /// <summary>Orthographic: the screen centre is the camera's x and y.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / screenHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - screenWidth / 2f) * unit, c.y + (position.y - screenHeight / 2f) * unit, c.z + position.z);
        }
    }

    public class Sprite : Object
    {
        /// <summary>A blank placeholder with a name.</summary>
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        internal float fall;
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    public class ParticleSystem : Component
    {
        public ParticleSystemSimulationSpace simulationSpace;
    }

    /// <summary>Records the triggers and integers it is given; no animation plays.</summary>
    public class Animator : Component
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
    }

    public class LineRenderer : Component
    {
        public readonly Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class TextAsset : Object
    {
    }

    /// <summary>Kept in a plain text file that the host names, a line a key.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public static string file
        {
            get => path;
            set
            {
                path = value;
                values = File.Exists(value) ? File.ReadAllLines(value).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) && int.TryParse(v, out int n) ? n : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        static void Set(string key, string value)
        {
            values[key] = value;
            if (path != null) File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>Placeholder art has no size of its own: nothing to do.</summary>
        public void SetNativeSize() { }
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>The ad service's plain stand-in: no ad is shown, and none is ever showing.</summary>
    public static class Advertisement
    {
        public static bool isShowing => false;
        public static void Show() => System.Console.WriteLine("Advertisement.Show: an ad was asked for (stand-in: none is shown)");
    }
}
