// A stand-in of the Unity engine, written from what src/ calls: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool _destroyed;

        public static bool operator ==(Object a, Object b) => IsGone(a) ? IsGone(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        private static bool IsGone(Object o) => ReferenceEquals(o, null) || o._destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original, (Transform)null);
            copy.transform.position = position;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)") { _activeSelf = original._activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            // Referenced objects are copied as they are, unlike Unity, which points references
            // into the original's hierarchy at the matching parts of the clone.
            foreach (var component in original.components.Skip(1))
            {
                var clone = copy.Attach(component.GetType());
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                         BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(clone, field.GetValue(component));
                        }
                    }
                }
            }

            foreach (var child in original.transform.children.ToList())
            {
                Instantiate(child.gameObject, copy.transform);
            }

            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.DestroyLater(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.Live().SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target)._kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            Host.World.Add(this);
        }

        public Transform transform { get; }

        internal bool activeInHierarchy =>
            _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(found => found.name == name);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called, unlike Unity.
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            foreach (RequireComponent require in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(require.Required.IsInstanceOfType))
                {
                    Attach(require.Required);
                }
            }

            return (T)Attach(typeof(T));
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>())
                .FirstOrDefault(found => found != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        /// <summary>
        /// A plain world position that children do not follow when their parent moves, unlike
        /// Unity's transform.
        /// </summary>
        public Vector3 position;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }
    }
}
