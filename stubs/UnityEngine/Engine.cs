// Stand-in for the Unity engine: the scene, the game clock and frames, coroutines, and the classes
// that the game's scripts use. Each change that a player would see is printed as one console line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the player program drives: the scenes of the build settings, the game clock and frames.
    /// </summary>
    public static class Player
    {
        public static List<Action> scenes = new List<Action>();
        public static float time;

        /// <summary>
        /// Runs one frame of dt seconds: mouse button 0 pressed or released in it, the UI's click
        /// first, then each new behaviour's Start, every Update, and the coroutines that are due.
        /// </summary>
        public static void Frame(float dt, bool down = false, bool up = false, Action click = null)
        {
            time += dt;
            Input.down = down;
            Input.up = up;
            click?.Invoke();
            foreach (var b in Live()) if (!b.started) { b.started = true; b.Call("Start"); }
            foreach (var b in Live()) b.Call("Update");
            foreach (var b in Live()) b.Tick();
        }

        static List<MonoBehaviour> Live() => GameObject.scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void Show(FormattableString line) => Console.WriteLine(FormattableString.Invariant(line));
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, parent, map);
            // Fields that pointed into the original point into the copy.
            foreach (var c in map.Values.OfType<Component>())
                foreach (var f in c.GetType().GetFields())
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = new GameObject(g.name) { active = g.active };
            n.transform.parent = parent;
            ((RectTransform)n.transform).position = ((RectTransform)g.transform).position;
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (var c in g.components.Skip(1))
            {
                var k = (Component)c.MemberwiseClone();
                if (k is MonoBehaviour m) { m.started = false; m.routines = new List<(IEnumerator, float)>(); }
                n.Add(k);
                map[c] = k;
            }
            foreach (var t in g.transform.children.ToList()) Copy(t.gameObject, n.transform, map);
            return n;
        }

        /// <summary>
        /// Removes a GameObject and its children from the scene; one already gone is left alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g && !g.gone)
            {
                foreach (var t in g.transform.children.ToList()) Destroy(t.gameObject);
                g.gone = true;
                g.transform.parent = null;
                GameObject.scene.Remove(g);
            }
        }

        /// <summary>
        /// The components of type T on active objects, in the order of their objects' creation.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, gone;

        public GameObject(string name)
        {
            this.name = name;
            Add(new RectTransform());
            scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => !gone && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Player.Show($"{name} {(value ? "shown" : "hidden")}");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        internal Vector2 position;

        public Vector2 anchoredPosition
        {
            get => position;
            set { position = value; Player.Show($"{gameObject.name} anchoredPosition: {value}"); }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)>();

        public static void print(object message) => Player.Show($"{message}");

        /// <summary>
        /// Runs the IEnumerator method of that name up to its first yield, and on as its waits end.
        /// </summary>
        public void StartCoroutine(string methodName) => Run((IEnumerator)Call(methodName));

        public void StopAllCoroutines() => routines.Clear();

        internal object Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        void Run(IEnumerator e)
        {
            if (e.MoveNext()) routines.Add((e, Player.time + ((e.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal void Tick()
        {
            foreach (var r in routines.ToList())
                if (r.wake <= Player.time && routines.Remove(r)) Run(r.routine);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Player.Show($"sound {clip.name}");
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => FormattableString.Invariant($"({x}, {y})");
    }

    public struct Vector3 { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// A number from min up to max, max left out; min itself when max is not above it.
        /// </summary>
        public static int Range(int min, int max) => max > min ? source.Next(min, max) : min;
    }

    public static class Input
    {
        internal static bool down, up;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
