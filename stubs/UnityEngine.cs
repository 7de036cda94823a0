// Stand-in for the Unity engine: only the members the game calls. Nothing is drawn and there is
// no sound device or store: sounds and opened addresses print, and the clock is virtual, stepped
// frame by frame by the host through Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // A copy with its children and components; references that point inside the original
        // point inside the copy.
        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (var pair in copies)
                if (pair.Key is Component from && !(from is Transform))
                    for (Type type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            field.SetValue(pair.Value, Remap(field.GetValue(from), copies));
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj)
                return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            if (!(value is Array array))
                return value;
            var copied = (Array)array.Clone();
            for (int i = 0; i < copied.Length; i++)
                copied.SetValue(Remap(copied.GetValue(i), copies), i);
            return copied;
        }

        // Removes the object with its children at once; their coroutines and invokes stop.
        public static void Destroy(GameObject obj)
        {
            if (obj is null)
                return;
            // Unity's Destroy waits until after the current frame's updates; here the object and
            // its children compare equal to null at once, and only GameObjects can be destroyed.
            obj.transform.parent = null;
            MarkDestroyed(obj);
        }

        private static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Component component in obj.components)
                component.destroyed = true;
            foreach (Transform child in obj.transform.children)
                MarkDestroyed(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes: unlike Unity, activating an object runs no Awake or OnEnable,
            // so a script added while its object was inactive never gets Awake.
            active = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Awake runs when the script is added to an active object.
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach((Component)Activator.CreateInstance(typeof(T)));
            if (component is MonoBehaviour script && activeInHierarchy)
                script.Call("Awake");
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
                Engine.unstarted.Add(script);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are searched, by exact name; Unity's Transform.Find also takes a
        /// path such as a/b to reach deeper descendants.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(child => child.name == childName);
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.At(this, time, () => Call(methodName));
        }

        internal void Call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The engine's player loop: a virtual clock in whole milliseconds, so that waits add up exactly.
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        private static readonly List<(long due, MonoBehaviour owner, Action action)> timers = new List<(long, MonoBehaviour, Action)>();
        private static long now;

        // Moves the clock on by one frame: Start runs once for each script that is new and active,
        // then the coroutines and invokes that are due go on.
        public static void Frame(float seconds)
        {
            now += Milliseconds(seconds);
            unstarted.RemoveAll(script => script.destroyed);
            MonoBehaviour next;
            while ((next = unstarted.FirstOrDefault(script => script.gameObject.activeInHierarchy)) != null)
            {
                unstarted.Remove(next);
                next.Call("Start");
            }
            foreach (var timer in timers.Where(timer => timer.due <= now).OrderBy(timer => timer.due).ToList())
            {
                timers.Remove(timer);
                if (!timer.owner.destroyed)
                    timer.action();
            }
        }

        internal static void At(MonoBehaviour owner, float seconds, Action action)
        {
            timers.Add((now + Milliseconds(seconds), owner, action));
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.destroyed && routine.MoveNext())
                At(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine));
        }

        private static long Milliseconds(float seconds) => (long)Math.Round(seconds * 1000.0);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Animation : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // No sound device: a clip prints its name when it starts.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // A clip that does not loop leaves isPlaying false at once, unlike Unity, where it
            // stays true until the clip ends.
            isPlaying = loop;
            PlayOneShot(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("sound: " + oneShot?.name);
        }
    }

    public static class Resources
    {
        // A blank asset named after the file, when the build output ships one under Resources/.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    // No store or browser here: the address prints.
    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("open: " + url);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }
}
