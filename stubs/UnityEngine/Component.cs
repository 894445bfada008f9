// Stand-in for Unity's UnityEngine.Component and Behaviour (no real engine here).
namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable as it does in Unity; a
        /// disabled behaviour only misses Start and the updates.
        /// </summary>
        public bool enabled = true;
    }
}
