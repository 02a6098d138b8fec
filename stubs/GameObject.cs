// Stand-in for Unity's GameObject, Component, MonoBehaviour, Transform and HeaderAttribute: only
// what the game's scripts and the host call. Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject
    {
        /// <summary>Every object made since the host last cleared it, in the order made (the scene).</summary>
        public static readonly List<GameObject> sceneObjects = new List<GameObject>();

        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            sceneObjects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Only the flag changes in this stub, unlike Unity, which also calls OnEnable or OnDisable
        /// on the scripts of the object and its active children.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // The component is built with Activator.CreateInstance and nothing more happens in
            // this stub, unlike Unity, which calls Awake and OnEnable on an added MonoBehaviour
            // right away and Start before its first frame.
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
                if (component is T t) found.Add(t);
            return found.ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>Positions are world positions; the parent only builds the hierarchy.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
