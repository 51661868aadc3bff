// Stand-in for the Unity engine (UnityEngine): the objects, components and engine rules that the
// game's scripts rely on, run frame by frame through Engine.Frame(). Nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using StbImageSharp;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object target) => target != null;

        /// <summary>
        /// Does nothing, so Engine.Reset destroys such objects too, whereas Unity keeps them when a
        /// new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static void Destroy(Object target)
        {
            // Takes effect at once and only for a GameObject, so a component passed in fails the
            // cast; Unity destroys after the current update and can remove a single component.
            var gameObject = (GameObject)target;
            gameObject.transform.Detach();
            gameObject.MarkDestroyed();
        }

        // A copy of the object with its children and components; references inside the copied
        // hierarchy point at the copies, and runtime listeners are left behind.
        public static T Instantiate<T>(T original) where T : Object
        {
            var clones = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)(Object)original, clones);
            copy.name = original.name + "(Clone)";
            foreach (var component in clones.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value is Object reference && clones.TryGetValue(reference, out var clone))
                            field.SetValue(component, clone);
                        else if (value is Events.UnityEventBase unityEvent)
                            field.SetValue(component, unityEvent.Copy(clones));
                    }
            // The copy's Awake and OnEnable wait for the next Engine.Frame, whereas Unity runs
            // them during Instantiate for an active copy.
            Engine.roots.Add(copy);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(original.name, false);
            copy.SetActive(original.activeSelf);
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
            {
                // A shallow copy of every field: lists and arrays stay shared with the original,
                // whereas Unity's copy gets its own serialized values.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                clones[component] = clone;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, clones).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a new GameObject a plain
            // Transform.
            transform = AddComponent<RectTransform>();
            if (inScene)
                Engine.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only flips the flag; OnEnable follows at the next frame and OnDisable never runs, unlike
        /// Unity, which calls them at once.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Matches the name alone, so a path with slashes finds nothing, whereas Unity's Find
        /// follows such a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(gameObject => gameObject.name == name);

        internal void MarkDestroyed()
        {
            destroyed = true;
            components.ForEach(component => component.destroyed = true);
            transform.children.ForEach(child => child.gameObject.MarkDestroyed());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        /// <summary>
        /// Fixed, where Unity returns the object's own tag.
        /// </summary>
        public string tag => "Untagged";

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(string type) => gameObject.components.FirstOrDefault(component => component.GetType().Name == type);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now; the engine steps it each frame after that.
        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
        }
    }

    class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        DateTime resumeAt;

        public Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        public void Step()
        {
            if (!owner || !owner.gameObject.activeInHierarchy || !Engine.Run(routine.MoveNext))
                Engine.coroutines.Remove(this);
            else if (routine.Current is WaitForSeconds wait)
                resumeAt = DateTime.Now.AddSeconds(wait.seconds);
        }

        /// <summary>
        /// Compares wall-clock time, where Unity's WaitForSeconds counts scaled game time.
        /// </summary>
        public bool Waiting => DateTime.Now < resumeAt;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Detach();
            parent = newParent;
            newParent.children.Add(this);
        }

        internal void Detach()
        {
            if (parent == null)
                Engine.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = null;
        }

        public Transform Find(string path)
        {
            var found = this;
            foreach (var part in path.Split('/'))
                if ((found = found.children.FirstOrDefault(child => child.name == part)) == null)
                    return null;
            return found;
        }

        public Transform FindChild(string path) => Find(path);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    // The engine loop: Awake and OnEnable, then Start, then Update, then coroutines, over the
    // active objects of the scene. Prefabs are kept out of it.
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        static HashSet<MonoBehaviour> live = new HashSet<MonoBehaviour>();

        public static IEnumerable<GameObject> Roots => roots;

        public static void Prefab(GameObject prefab) => roots.Remove(prefab);

        /// <summary>
        /// Only Awake, OnEnable, Start and Update are called; Unity also sends OnDisable, OnDestroy
        /// and other messages.
        /// </summary>
        public static void Frame()
        {
            var enabledNow = new HashSet<MonoBehaviour>();
            foreach (var behaviour in Behaviours())
            {
                if (awoken.Add(behaviour))
                    Call(behaviour, "Awake");
                if (Runs(behaviour) && enabledNow.Add(behaviour) && !live.Contains(behaviour))
                    Call(behaviour, "OnEnable");
            }
            live = enabledNow;
            foreach (var behaviour in Behaviours())
                if (Runs(behaviour) && started.Add(behaviour))
                    Call(behaviour, "Start");
            foreach (var behaviour in Behaviours())
                if (Runs(behaviour) && started.Contains(behaviour))
                    Call(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
                if (!coroutine.Waiting)
                    coroutine.Step();
        }

        // Empties the scene: every object is destroyed and nothing is left running.
        public static void Reset()
        {
            roots.ToList().ForEach(Object.Destroy);
            coroutines.Clear();
        }

        internal static IEnumerable<GameObject> Active()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var gameObject = stack.Pop();
                if (!gameObject.activeSelf)
                    continue;
                yield return gameObject;
                for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
                    stack.Push(gameObject.transform.children[i].gameObject);
            }
        }

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour behaviour, string message)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null && behaviour)
                Run(() =>
                {
                    method.Invoke(behaviour, null);
                    return true;
                });
        }

        // A script's exception is logged and the engine goes on, as Unity does.
        internal static bool Run(Func<bool> step)
        {
            try
            {
                return step();
            }
            catch (Exception exception)
            {
                var cause = exception is TargetInvocationException ? exception.InnerException : exception;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
                return false;
            }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    // Loads the URL when made: file:// from disk, http(s) over the network.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly byte[] bytes;

        public WWW(string url)
        {
            try
            {
                // Loads inside the constructor, blocking until done, where Unity's WWW loads in
                // the background.
                bytes = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : client.GetByteArrayAsync(url).Result;
            }
            catch (Exception exception)
            {
                error = exception.GetBaseException().Message;
            }
        }

        public void Dispose() { }

        public string error { get; }
        public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                // Decoded only for its size: the texture carries no pixels.
                var image = ImageResult.FromMemory(bytes);
                return new Texture2D(image.Width, image.Height);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // Kept in memory; where PLAYERPREFS names a file they are read from it at first use and Save()
    // writes them back, one key=value a line.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (System.IO.File.Exists(File ?? ""))
                        foreach (var line in System.IO.File.ReadAllLines(File).Where(line => line.Contains('=')))
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : "";
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        /// <summary>
        /// Only an explicit Save writes the file; Unity also saves on quitting.
        /// </summary>
        public static void Save()
        {
            if (!string.IsNullOrEmpty(File))
                System.IO.File.WriteAllLines(File, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
