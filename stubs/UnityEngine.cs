// Stand-in for the Unity engine, not Unity itself: only the members that the game's scripts and the
// example call, written from those callers. It keeps one global scene, runs its frames (Engine.Frame),
// reads the mouse from Input, treats each 2D collider as a rectangle, knows sprites by name only,
// and draws the scene as lines of text (Engine.Screen) in place of a renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    /// <summary>Only the alpha is kept: the text screen shows no colours.</summary>
    public struct Color
    {
        public float a;

        public Color(float r, float g, float b, float a) => this.a = a;
    }

    public class Sprite
    {
        public string name;
    }

    public static class Resources
    {
        /// <summary>A sprite named after the file when its placeholder PNG ships with the build, else null.</summary>
        public static T Load<T>(string path) where T : class =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = Path.GetFileName(path) } as T : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>The left button only: the example sets buttonHeld and mousePosition before a frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonHeld;
        internal static bool heldBefore;

        public static bool GetMouseButtonDown(int button) => buttonHeld && !heldBefore;

        public static bool GetMouseButtonUp(int button) => !buttonHeld && heldBefore;
    }

    /// <summary>The screen is measured in world units, so a screen point is its world point.</summary>
    public class Camera
    {
        public static Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Object
    {
        /// <summary>A running copy named NAME(Clone), with copies of the original's components and their public fields.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            foreach (var component in original.components)
            {
                var added = copy.AddComponent(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(added, field.GetValue(component));
            }
            return copy;
        }

        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 eulerAngles;
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        /// <summary>A prefab is kept out of the scene: the frame loop does not run it.</summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            if (!prefab) Engine.objects.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public string sortingLayerName;
    }

    /// <summary>A rectangle of width by height centred on its object's position.</summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public float width, height;

        public bool IsTouching(Collider2D other) => Overlaps(other.transform.position, other.width, other.height);

        internal bool Overlaps(Vector3 centre, float otherWidth, float otherHeight) =>
            Math.Abs(centre.x - transform.position.x) * 2 < width + otherWidth
            && Math.Abs(centre.y - transform.position.y) * 2 < height + otherHeight;
    }

    public class PolygonCollider2D : Collider2D { }

    /// <summary>The one global scene and its frame loop, in the order the engine calls the scripts.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        static HashSet<Component> started = new HashSet<Component>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Empties the scene and the input, as loading a new scene does.</summary>
        public static void Clear()
        {
            objects.Clear();
            destroyed.Clear();
            started.Clear();
            touching.Clear();
            Input.mousePosition = new Vector3();
            Input.buttonHeld = Input.heldBefore = false;
        }

        public static void Frame()
        {
            var running = objects.ToList();
            foreach (var component in running.SelectMany(o => o.components))
                if (started.Add(component)) Call(component, "Start");

            var colliders = running.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (!a.IsTouching(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !(a.isTrigger || b.isTrigger)) continue;
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;

            // The camera looks along +z, so the collider with the least z is the nearest.
            var over = colliders.Where(c => c.Overlaps(Input.mousePosition, 0, 0)).OrderBy(c => c.transform.position.z).FirstOrDefault();
            if (over != null) Send(over.gameObject, "OnMouseOver");

            foreach (var component in running.SelectMany(o => o.components)) Call(component, "Update");

            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            Input.heldBefore = Input.buttonHeld;
        }

        /// <summary>One line for each object whose renderer is enabled: name, sprite, position, z angle, alpha.</summary>
        public static string Screen() => string.Join("\n", objects.Select(o => o.GetComponent<SpriteRenderer>())
            .Where(r => r != null && r.enabled)
            .Select(r => $"{r.gameObject.name} {r.sprite?.name ?? "-"} {r.transform.position} {r.transform.eulerAngles.z:0.##} {r.color.a:0.###}"));

        static void Send(GameObject obj, string method, params object[] args)
        {
            foreach (var component in obj.components) Call(component, method, args);
        }

        // The scripts' event methods are private, so they are found by name, as Unity does.
        static void Call(Component component, string method, params object[] args) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
    }
}
