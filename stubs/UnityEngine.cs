// A plain stand-in for the Unity engine: only the members the bridge calls, plus a frame step and
// settable touches so that a host can play Unity's part. No rendering, no scenes, no real waiting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public virtual string name { get; set; }

        // There are no scene loads here, so every object already survives them.
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>Adds the component and calls its Awake at once, as Unity does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            typeof(T).GetMethod("Awake", Members)?.Invoke(component, null);
            return component;
        }

        /// <summary>The components of this object and of its active children, recursively.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

        public Transform parent
        {
            get => mParent;
            set
            {
                mParent?.children.Remove(this);
                mParent = value;
                mParent?.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        private static readonly List<(IEnumerator routine, float resumeAt)> waiting = new List<(IEnumerator, float)>();

        /// <summary>Starts the coroutine method of that name and runs it to its first yield.</summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, Members);
            Resume((IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
        }

        private static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, Time.realtimeSinceStartup + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }

        /// <summary>For the host: one frame that lasts the given seconds of stand-in time. Calls Update
        /// on each MonoBehaviour of an active GameObject, then resumes the coroutines whose wait is over.</summary>
        public static void RunFrame(float seconds)
        {
            Time.realtimeSinceStartup += seconds;
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeSelf)
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                        behaviour.GetType().GetMethod("Update", Members)?.Invoke(behaviour, null);
            foreach (var wait in waiting.ToArray())
                if (wait.resumeAt <= Time.realtimeSinceStartup)
                {
                    waiting.Remove(wait);
                    Resume(wait.routine);
                }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class Time
    {
        /// <summary>Stand-in seconds, moved on only by MonoBehaviour.RunFrame.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>For the host: the touches of the current frame.</summary>
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>Unity's JNI bridge: here the "Java" classes are the stand-ins of this assembly, found
    /// by their full Java name; a wrapped object passed as an argument reaches them unwrapped.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly object instance;
        internal readonly Type type;

        internal AndroidJavaObject(object instance, Type type)
        {
            this.instance = instance;
            this.type = type;
        }

        public T Call<T>(string methodName, params object[] args) => Result<T>(Invoke(instance, methodName, args));

        internal object Invoke(object target, string methodName, object[] args)
        {
            MethodInfo method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(target, args.Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray());
        }

        internal static T Result<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)(value == null ? null : new AndroidJavaObject(value, value.GetType()));
            return (T)value;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(null, typeof(AndroidJavaClass).Assembly.GetType(className)
                         ?? throw new TypeLoadException("java.lang.ClassNotFoundException: " + className)) { }

        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Invoke(null, methodName, args));

        public T GetStatic<T>(string fieldName) => Result<T>(type.GetField(fieldName).GetValue(null));
    }
}
