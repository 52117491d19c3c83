// Stand-in for the part of the Unity engine the scripts call, with a small frame loop (Engine.Step).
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
        internal bool m_bDestroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.m_bDestroyed ? b is null || b.m_bDestroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Copies only the source object's own components and their public field values, sharing
        /// any referenced objects; Unity also clones child objects and remaps references inside the
        /// clone. A GameObject argument fails the cast here, while Unity accepts one.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            foreach (Component c in source.m_components)
            {
                Component n = copy.GetComponent(c.GetType()) ?? copy.AddComponent(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields())
                {
                    f.SetValue(n, f.GetValue(c));
                }
            }
            return (T)(Object)copy.GetComponent(original.GetType());
        }

        /// <summary>
        /// Acts at once and takes only a GameObject, leaving its children alone; Unity defers
        /// destruction to the end of the frame, also accepts a single component and destroys
        /// children too.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.m_bDestroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_bDestroyed = true;
                Engine.Call(c, "OnDestroy");
            }
        }

        /// <summary>
        /// Includes components on inactive objects, unlike Unity, which skips them.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.s_objects.Where(o => o != null).SelectMany(o => o.m_components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.s_objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Only sets the flag; OnEnable runs at the next Step and OnDisable never runs, while
            // Unity calls them at once.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_type) == null)
                    AddComponent(r.m_type);
            }
            // Awake is never called here, while Unity runs it as the component is added to an
            // active object.
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            m_components.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.m_components.OfType<T>().FirstOrDefault();
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent = parent;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_bEnabled;
        internal bool m_bStarted;
        internal Dictionary<IEnumerator, float> m_routines = new Dictionary<IEnumerator, float>();

        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        internal void Resume(IEnumerator routine)
        {
            m_routines.Remove(routine);
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                m_routines[routine] = Time.time + (wait == null ? 0 : wait.m_seconds);
            }
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public static class Engine
    {
        internal static List<GameObject> s_objects = new List<GameObject>();
        static int s_iFrame;

        public static void Step()
        {
            Time.time = ++s_iFrame * 0.02f;
            MonoBehaviour[] behaviours = s_objects.SelectMany(o => o.m_components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours.Where(b => b != null))
            {
                if (!b.gameObject.activeInHierarchy)
                {
                    b.m_bEnabled = false;
                    b.m_routines.Clear();
                    continue;
                }
                if (!b.m_bEnabled)
                {
                    b.m_bEnabled = true;
                    Call(b, "OnEnable");
                }
                if (!b.m_bStarted)
                {
                    b.m_bStarted = true;
                    IEnumerator start = Call(b, "Start") as IEnumerator;
                    if (start != null)
                        b.StartCoroutine(start);
                }
                Call(b, "Update");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b != null && b.m_bEnabled))
            {
                foreach (IEnumerator routine in b.m_routines.Where(r => r.Value <= Time.time).Select(r => r.Key).ToArray())
                {
                    b.Resume(routine);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
            {
                Step();
            }
        }

        public static void Reset()
        {
            s_objects.ForEach(o => Object.Destroy(o));
            s_objects.Clear();
            s_iFrame = 0;
            Time.time = 0;
            PlayerPrefs.s_values.Clear();
            Application.loadedLevelName = null;
        }

        internal static object Call(Component c, string method)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m == null ? null : m.Invoke(c, null);
        }
    }

    public class RequireComponent : Attribute
    {
        internal Type m_type;

        public RequireComponent(Type type)
        {
            m_type = type;
        }
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 one { get { return new Vector3 { x = 1, y = 1, z = 1 }; } }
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

    public class Sprite : Object
    {
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Reads nothing, so the texture gets no pixels; Unity copies them from the active render
        /// target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Time
    {
        public static float time;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName;
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return s_values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_values[key] = value;
        }

        /// <summary>
        /// Does nothing: values live only in memory, unlike Unity, which persists them.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction m_calls;

        public void AddListener(UnityAction call)
        {
            m_calls += call;
        }

        public void RemoveListener(UnityAction call)
        {
            m_calls -= call;
        }

        public void Invoke()
        {
            if (m_calls != null)
                m_calls();
        }
    }
}
