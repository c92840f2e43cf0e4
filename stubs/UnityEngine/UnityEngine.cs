// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts
// call, enough for a host program to build a scene, send its messages and read it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed() { return destroyed; }

        public static implicit operator bool(Object o) { return o != null && !o.IsDestroyed(); }

        /// <summary>Clones the original's GameObject with its components and children under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Unity calls Awake at once on an active clone's scripts; this stub sends the clone no
            // message.
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = src.Clone(parent);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[src.components.IndexOf((Component)(Object)original)];
        }

        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame. This stub marks and detaches at
            // once, so childCount drops immediately.
            obj.destroyed = true;
            if (obj is GameObject go) go.transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal override bool IsDestroyed() { return destroyed || gameObject.IsDestroyed(); }
        internal Component Copy(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>A RectTransform among the types takes the place of the plain Transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Add(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type t in types.Where(t => t != typeof(RectTransform)))
            {
                Add((Component)Activator.CreateInstance(t));
            }
        }

        private void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        /// <summary>
        /// This only sets the flag. Unity also calls OnEnable or OnDisable, and calls Awake on
        /// first activation.
        /// </summary>
        public void SetActive(bool b) { active = b; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        internal override bool IsDestroyed()
        {
            Transform parent = transform.parent;
            return destroyed || (parent != null && parent.gameObject.IsDestroyed());
        }

        /// <summary>Calls the named method, if it has one, on each of its MonoBehaviours.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = m.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                // Here a missing method is ignored. Unity's default RequireReceiver option logs an
                // error when no script has the method.
                method?.Invoke(m, null);
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.components.Clear();
            copy.active = active;
            foreach (Component c in components)
            {
                copy.components.Add(c.Copy(copy));
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// This matches direct children by name only. Unity's Transform.Find also accepts
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

        public void SetAsLastSibling()
        {
            Transform p = parent;
            SetParent(null);
            SetParent(p);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Canvas : Component { }

    public class Sprite : Object { }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>An int from min to max, max left out.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    /// <summary>The host presses the mouse at a screen point for one frame, then releases it.</summary>
    public static class Input
    {
        private static bool down;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static void Press(Vector3 position)
        {
            mousePosition = position;
            down = true;
        }
        public static void Release() { down = false; }
    }

    /// <summary>Kept as key=value lines in a file in the working directory.</summary>
    public static class PlayerPrefs
    {
        private const string path = "PlayerPrefs.txt";

        private static Dictionary<string, string> Read()
        {
            if (!File.Exists(path)) return new Dictionary<string, string>();
            return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Read().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            // This writes the file on every call. Unity keeps values in memory and writes them to
            // platform storage on Save or on quit.
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() { File.Delete(path); }
    }

    /// <summary>Loads from the Resources folder beside the build; null where no file has that name.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir) || Directory.GetFiles(dir, file + ".*").Length == 0) return null;
            // This returns an empty object that carries only the file name. Unity loads the
            // asset's content.
            return new T { name = file };
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Component { }
}
