// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, MonoBehaviour, Transform, Camera):
// game objects keep their name and components; the host creates them and calls the scripts' methods.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Flags that keep an object out of the scene's saving and listing.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52,
    }

    /// <summary>
    /// Base of every engine object.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// A destroyed component leaves its game object; a destroyed game object leaves the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component component = obj as Component;
            if (component != null && component.gameObject != null)
            {
                component.gameObject.m_components.Remove(component);
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                lock (GameObject.s_objects)
                {
                    GameObject.s_objects.Remove(go);
                }
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        /// <summary>
        /// Copies the object (a shallow copy).
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return (Object)original.MemberwiseClone();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    /// <summary>
    /// A named object of the scene holding components; <see cref="Find"/> looks it up by name.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            lock (s_objects)
            {
                s_objects.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public static GameObject Find(string name)
        {
            lock (s_objects)
            {
                return s_objects.Find(o => o.name == name);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return m_components.Find(type.IsInstanceOfType);
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            m_components.Add(component);
        }

        /// <summary>
        /// Calls the method of that name on every component that has one.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in m_components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
        }
    }

    /// <summary>
    /// Part of a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject == null ? null : gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            if (gameObject != null)
            {
                gameObject.SendMessage(methodName, value);
            }
        }
    }

    /// <summary>
    /// Component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Base of the game's scripts; the host calls their Awake, Start, Update and other methods.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Position of a game object.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    /// <summary>
    /// Camera component; <see cref="main"/> is the first camera of the scene.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                lock (GameObject.s_objects)
                {
                    foreach (GameObject go in GameObject.s_objects)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Screen-space picture component; keeps its placement.
    /// </summary>
    public class GUITexture : Behaviour
    {
        public Rect pixelInset { get; set; }
    }

    /// <summary>
    /// Bundle of assets downloaded with <see cref="WWW.LoadFromCacheOrDownload"/>.
    /// </summary>
    public class AssetBundle : Object
    {
        public Object mainAsset { get; internal set; }
    }
}
