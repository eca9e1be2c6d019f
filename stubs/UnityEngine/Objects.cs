// Stands in for Unity's scene objects: there is no scene file, no editor and no rendering; the host
// builds the objects in code and plays each frame with Host.Frame.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
            this.requiredComponent = requiredComponent;
        }

        internal Type requiredComponent { get; }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Takes a game object and those under it out of the frames.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject.live.RemoveAll(gameObject => gameObject.transform.IsUnder((obj as GameObject)?.transform));
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.live.SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            live.Add(this);
        }

        public Transform transform { get; } = new Transform();

        /// <summary>
        /// Adds the components the type requires first, then calls the new one's Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(require.requiredComponent.IsInstanceOfType))
                {
                    AddComponent(require.requiredComponent);
                }
            }

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public Camera camera => GetComponent<Camera>();

        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls the nearest method of that name up the script's type hierarchy, private or not.
        /// </summary>
        internal void Send(string message)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform
    {
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        public Transform parent;

        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        internal bool IsUnder(Transform other)
        {
            return this == other || (parent != null && parent.IsUnder(other));
        }
    }

    /// <summary>
    /// Not in Unity: the host's part of a frame, which Unity's player loop plays.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Runs each script's Start once before its first Update, then the Updates.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var script in scripts.Where(script => !script.started))
            {
                script.started = true;
                script.Send("Start");
            }

            foreach (var script in scripts.Where(script => GameObject.live.Contains(script.gameObject)))
            {
                script.Send("Update");
            }

            Input.leftButtonBefore = Input.leftButtonHeld;
        }

        /// <summary>
        /// Empties the scene.
        /// </summary>
        public static void Clear()
        {
            GameObject.live.Clear();
        }
    }
}
