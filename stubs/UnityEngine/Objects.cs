// Stand-in for the Unity engine (not Unity): objects, components, behaviours and the 2D transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>A copy of the original and its children in the scene, at a world position.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject copy = original.Copy(parent);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.angle = rotation.z;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects are destroyed, at the end of the frame; a component passed here
            // stays, unlike Unity, which removes it.
            if (obj is GameObject g) Engine.doomed.Add(g);
        }

        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool active => activeInHierarchy;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake waits for the next Engine.Frame here, while Unity calls it inside AddComponent on
        /// an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// An unknown tag gives an empty array here; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal GameObject Copy(Transform parent)
        {
            GameObject g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            g.transform.SetParent(parent);
            g.transform.localPosition = transform.localPosition;
            g.transform.angle = transform.angle;
            foreach (Component c in components.Skip(1))
            {
                // MemberwiseClone is shallow: fields that point at the original's objects still
                // point there, while Unity's Instantiate redirects references inside the copied
                // hierarchy to the copies.
                Component k = (Component)c.Copy();
                k.gameObject = g;
                g.components.Add(k);
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Copy(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal object Copy() => MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopRoutine(routine);

        /// <summary>Calls the engine message of that name (Awake, Start, Update, ...) where the script has it.</summary>
        internal void Call(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(this, args); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        /// <summary>The rotation about z in degrees, relative to the parent: the only rotation of a 2D game.</summary>
        public float angle;
        public Transform parent { get; private set; }
        public readonly List<Transform> children = new List<Transform>();

        float worldAngle => angle + (parent == null ? 0 : parent.worldAngle);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.worldAngle);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.worldAngle);
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * System.Math.PI / 180;
            float c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        /// <summary>Moves under a new parent (or none), keeping the world position.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public void Translate(Vector3 v) => position += Turn(v, worldAngle);
        public void Rotate(Vector3 eulerAngles) => angle += eulerAngles.z;
    }
}
