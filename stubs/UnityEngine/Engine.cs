// Stand-in for the Unity engine (not Unity): the scene list, one frame of the player loop, coroutines,
// gravity and box collisions, and the small surface through which the host (the example) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const int fps = 60;
        /// <summary>The objects in the scene, first created first; prefabs are not among them.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static int frame;
        public static bool quit;
        public static double time => frame / (double)fps;
        internal static int? load;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        /// <summary>Empties the scene and the clock, for a new start.</summary>
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            frame = 0;
            quit = false;
            load = null;
            Input.held.Clear();
            Input.mouse = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Takes an object and its children out of the scene, to live on as a prefab.</summary>
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            foreach (Transform c in g.transform.children) Prefab(c.gameObject);
            return g;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Remove(g);
            scenes[index].build();
        }

        /// <summary>Runs the frames of that many seconds of game time, or until the game quits.</summary>
        public static void Run(double seconds)
        {
            for (int i = 0; i < Math.Round(seconds * fps) && !quit; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> now = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in now.Where(b => !b.awake).ToList()) { b.awake = true; b.Call("Awake"); }
            foreach (MonoBehaviour b in now.Where(b => !b.started).ToList()) { b.started = true; b.Call("Start"); }
            foreach (MonoBehaviour b in now) if (b.gameObject.activeInHierarchy) b.Call("Update");
            foreach (Coroutine r in routines.ToList()) if (routines.Contains(r) && r.frame < frame && time >= r.due - 1e-9) Step(r);
            Physics();
            foreach (GameObject g in doomed.ToList()) Remove(g);
            doomed.Clear();
            if (load is int n && n >= 0) LoadScene(n);
            load = null;
            Input.pressed.Clear();
        }

        internal static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Coroutine r = new Coroutine { owner = owner, body = body };
            Step(r);
            return r;
        }

        internal static void StopRoutine(Coroutine r) => routines.Remove(r);

        /// <summary>Runs a coroutine to its next yield, and sets when it goes on.</summary>
        static void Step(Coroutine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Report(e);
                return;
            }
            r.frame = frame;
            r.due = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
            routines.Add(r);
        }

        static void Physics()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>().Where(b => b.gravityScale > 0))
            {
                body.fall += 9.81f * body.gravityScale / fps;
                body.transform.position -= new Vector3(0, body.fall / fps);
            }
            List<BoxCollider2D> boxes = Live<BoxCollider2D>();
            HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
            foreach (BoxCollider2D a in boxes.Where(a => a.GetComponent<Rigidbody2D>() != null))
            {
                foreach (BoxCollider2D b in boxes.Where(b => b != a && a.Overlaps(b)))
                {
                    if (now.Add((a.gameObject, b.gameObject)) && !touching.Contains((a.gameObject, b.gameObject)))
                    {
                        foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                            m.Call("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    }
                }
            }
            touching = now;
        }

        static void Remove(GameObject g)
        {
            foreach (Transform c in g.transform.children.ToList()) Remove(c.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
            routines.RemoveAll(r => r.owner.gameObject == g);
        }

        /// <summary>A script's exception goes to standard error, as Unity's console shows it.</summary>
        internal static void Report(Exception e) => Console.Error.WriteLine(e);
    }

    /// <summary>A running coroutine: what StartCoroutine hands back, for StopCoroutine.</summary>
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal double due;
        internal int frame;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void LoadLevel(int index) => Engine.load = index;
        public static void LoadLevel(string name) => Engine.load = Engine.scenes.FindIndex(s => s.name == name);
        public static void Quit() => Engine.quit = true;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        public static readonly HashSet<string> held = new HashSet<string>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        public static bool mouse;
        public static Vector3 mousePosition;

        /// <summary>The host's key press: held until released, and "went down" for the next frame.</summary>
        public static void Press(string key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetButtonDown(string buttonName) => buttonName == "Cancel" && pressed.Contains("escape");
    }
}
