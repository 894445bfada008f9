// Stand-in for Unity's UnityEngine.GameObject (no real engine here): components, activation and
// messages, run by Engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool isPrefab;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public int layer { get; set; }

        public string tag { get; set; }

        public Transform transform { get; private set; }

        public static GameObject Find(string name)
        {
            // Only whole names match, where Unity also reads a name containing '/' as a path
            // through the hierarchy.
            return Engine.LiveObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Awake runs at once on an active object, later while a scene or prefab is being built or
        /// the object is inactive.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            Engine.Awaken(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Descendants(includeInactive).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public void SetActive(bool value)
        {
            var wasActive = activeInHierarchy;
            activeSelf = value;
            // Only Awake is caught up on activation; neither OnEnable here nor OnDisable on
            // deactivation is sent, unlike Unity.
            if (!wasActive && activeInHierarchy)
            {
                foreach (var component in Descendants(false).SelectMany(o => o.components).ToArray())
                {
                    Engine.Awaken(component);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            var received = false;
            foreach (var component in components.ToArray())
            {
                received |= Engine.Send(component, methodName);
            }
            if (!received)
            {
                Debug.Log(string.Format("SendMessage {0} has no receiver on {1}!", methodName, name));
            }
        }

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (var child in transform.children.ToArray())
            {
                foreach (var descendant in child.gameObject.Descendants(includeInactive))
                {
                    yield return descendant;
                }
            }
        }
    }
}
