// Host side of the Unity stand-in (Unity itself can't be had here): the world of objects, the
// frame loop, scene loading and prefabs, for the host program and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Seconds of unscaled time a frame takes; one FixedUpdate runs each frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        public static readonly List<string> Logged = new List<string>();

        /// <summary>
        /// The player the game runs as, for Application.platform.
        /// </summary>
        public static RuntimePlatform Platform;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int building;
        internal static int frame;
        internal static string pendingLevel;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Component> pendingAwake = new List<Component>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private static bool inEndOfFrame;

        internal static bool IsLoadingLevel
        {
            get { return pendingLevel != null || operations.Any(o => o.isLevelLoad); }
        }

        /// <summary>
        /// Quits the running world (OnApplicationQuit, then every object destroyed) and clears time,
        /// input, scenes, PlayerPrefs, the log and the player's platform.
        /// </summary>
        public static void Reset()
        {
            foreach (var behaviour in Behaviours(false))
            {
                Send(behaviour, "OnApplicationQuit");
            }
            foreach (var gameObject in objects.ToArray())
            {
                DestroyHierarchy(gameObject);
            }
            coroutines.Clear();
            operations.Clear();
            keys.Clear();
            scenes.Clear();
            pendingAwake.Clear();
            pendingLevel = null;
            frame = 0;
            Time.Reset();
            PlayerPrefs.values.Clear();
            Resources.cache.Clear();
            Application.loadedLevelName = string.Empty;
            Logged.Clear();
            Platform = RuntimePlatform.MetroPlayerX86;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Builds an object that stays out of the world: its Awake, Start and Update never run,
        /// while those of its clones do.
        /// </summary>
        public static GameObject MakePrefab(Func<GameObject> build)
        {
            building++;
            var prefab = build();
            building--;
            foreach (var gameObject in prefab.Descendants(true))
            {
                gameObject.isPrefab = true;
                objects.Remove(gameObject);
            }
            AwakePending();
            return prefab;
        }

        public static void AddClip(Animation animation, string name, float length)
        {
            animation.clips.Add(new AnimationClip { name = name, length = length });
        }

        /// <summary>
        /// The key counts as held during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>
        /// Sends OnClick as NGUI's raycast would: not to an object whose collider is off.
        /// </summary>
        public static void Click(GameObject target)
        {
            var collider = target.GetComponent<Collider>();
            if (collider == null || collider.enabled)
            {
                target.SendMessage("OnClick");
            }
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Ceiling(seconds / FrameTime - 0.001f); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame in Unity's order: a requested level, asynchronous operations, Start, FixedUpdate,
        /// Update, coroutines, then coroutines waiting for the end of the frame.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.Advance(FrameTime);
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
            foreach (var operation in operations.ToArray())
            {
                if (operation.Advance())
                {
                    operations.Remove(operation);
                }
            }
            foreach (var behaviour in Behaviours(true).Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Exactly one FixedUpdate a frame and no LateUpdate at all, where Unity runs
            // FixedUpdate as often as the fixed timestep needs and sends LateUpdate after these
            // coroutines.
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var behaviour in Behaviours(true).Where(b => b.started))
                {
                    Send(behaviour, message);
                }
            }
            RunCoroutines();
            inEndOfFrame = true;
            RunCoroutines();
            inEndOfFrame = false;
            keys.Clear();
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.ToArray().Where(o => !o.destroyed);
        }

        internal static GameObject Placeholder(string name)
        {
            return MakePrefab(() => new GameObject(name));
        }

        internal static void Awaken(Component component)
        {
            if (building > 0)
            {
                pendingAwake.Add(component);
            }
            else if (!component.awoken && !component.destroyed && !component.gameObject.isPrefab && component.gameObject.activeInHierarchy)
            {
                component.awoken = true;
                // No OnEnable follows, unlike Unity, which sends it to an enabled behaviour right
                // after Awake.
                Send(component, "Awake");
            }
        }

        internal static void AwakePending()
        {
            if (building == 0)
            {
                var pending = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (var component in pending)
                {
                    Awaken(component);
                }
            }
        }

        /// <summary>
        /// Calls a message method by name, whatever its access level; exceptions are logged as Unity
        /// logs them, and the frame goes on.
        /// </summary>
        internal static bool Send(Component component, string methodName)
        {
            var key = Tuple.Create(component.GetType(), methodName);
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (var type = key.Item1; method == null && type != typeof(Component); type = type.BaseType)
                {
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                // A Start written as an IEnumerator gives back an enumerator that is dropped here,
                // so its body never runs, whereas Unity runs such a Start as a coroutine.
                method.Invoke(component, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.Log("Exception: " + exception.InnerException);
            }
            return true;
        }

        internal static void DestroyHierarchy(GameObject gameObject)
        {
            foreach (var child in gameObject.transform.children.ToArray())
            {
                DestroyHierarchy(child.gameObject);
            }
            foreach (var component in gameObject.components.ToArray())
            {
                DestroyComponent(component);
            }
            gameObject.destroyed = true;
            objects.Remove(gameObject);
        }

        internal static void DestroyComponent(Component component)
        {
            if (component.awoken && !component.destroyed)
            {
                // No OnDisable is sent first, as Unity does before OnDestroy.
                Send(component, "OnDestroy");
            }
            component.destroyed = true;
            coroutines.RemoveAll(c => c.owner == component);
        }

        /// <summary>
        /// Destroys every root object not kept with DontDestroyOnLoad, then builds the scene; its
        /// objects awake once all of it stands.
        /// </summary>
        internal static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.Log(string.Format("Level '{0}' couldn't be loaded because it has not been added to the build settings.", name));
                return;
            }
            foreach (var root in LiveObjects().Where(o => o.transform.parent == null && !o.kept))
            {
                Object.Destroy(root);
            }
            Application.loadedLevelName = name;
            building++;
            build();
            building--;
            AwakePending();
        }

        /// <summary>
        /// Resumes the coroutine and records what it waits for next; a finished one resumes those
        /// waiting on it.
        /// </summary>
        internal static void Step(Coroutine coroutine)
        {
            bool moved;
            try
            {
                moved = coroutine.routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.Log("Exception: " + exception);
                moved = false;
            }
            if (!moved)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                foreach (var waiting in coroutines.Where(c => c.waitingFor == coroutine).ToArray())
                {
                    Step(waiting);
                }
                return;
            }
            var current = coroutine.routine.Current;
            coroutine.waitingFor = current;
            coroutine.waitFrame = frame;
            coroutine.waitSetAtEndOfFrame = inEndOfFrame;
            var wait = current as WaitForSeconds;
            coroutine.waitUntil = wait != null ? Time.time + wait.seconds : 0f;
        }

        private static void RunCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.done || !coroutines.Contains(coroutine))
                {
                    continue;
                }
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (IsReady(coroutine))
                {
                    Step(coroutine);
                }
            }
        }

        private static bool IsReady(Coroutine coroutine)
        {
            var current = coroutine.waitingFor;
            if (current is WaitForEndOfFrame)
            {
                return inEndOfFrame && (frame > coroutine.waitFrame || !coroutine.waitSetAtEndOfFrame);
            }
            if (inEndOfFrame)
            {
                return false;
            }
            var other = current as Coroutine;
            if (other != null)
            {
                return other.done;
            }
            var operation = current as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            return frame > coroutine.waitFrame && Time.time >= coroutine.waitUntil;
        }

        private static IEnumerable<Behaviour> Behaviours(bool enabledOnly)
        {
            return LiveObjects()
                .Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.ToArray())
                .OfType<Behaviour>()
                .Where(b => !b.destroyed && (b.enabled || !enabledOnly))
                .ToArray();
        }
    }
}
