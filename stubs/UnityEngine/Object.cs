// Stand-in for Unity's UnityEngine.Object (no real engine here): names, cloning, destruction, and
// Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;

        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            var aIsNull = (object)a == null || a.destroyed;
            var bIsNull = (object)b == null || b.destroyed;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Clones the whole hierarchy; references into the original hierarchy are pointed at the clone,
        /// and Awake runs on the clone once it is complete.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var component = original as Component;
            // Anything that is neither a Component nor a GameObject fails this cast here, while
            // Unity's Instantiate also clones other objects such as assets.
            var source = component != null ? component.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            Engine.building++;
            var clone = CloneHierarchy(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            }
            Engine.building--;
            Engine.AwakePending();
            return component != null ? map[component] : clone;
        }

        /// <summary>
        /// Takes effect at once here, so the object compares equal to null right after the call;
        /// Unity delays destruction until after the current frame's update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            var gameObject = obj as GameObject;
            var component = obj as Component;
            if (gameObject != null)
            {
                var parent = gameObject.transform.parent;
                if (parent != null)
                {
                    parent.children.Remove(gameObject.transform);
                }
                Engine.DestroyHierarchy(gameObject);
            }
            else if (component != null)
            {
                Engine.DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var component = target as Component;
            var gameObject = component != null ? component.gameObject : target as GameObject;
            if (gameObject != null)
            {
                gameObject.kept = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        /// <summary>
        /// Only components are searched, so typeof(GameObject) finds nothing here, while Unity's
        /// FindObjectsOfType returns active game objects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.LiveObjects()
                .Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components)
                .Where(type.IsInstanceOfType)
                .ToArray<Object>();
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.transform.parent = parent;
            clone.activeSelf = source.activeSelf;
            clone.layer = source.layer;
            clone.tag = source.tag;
            var from = source.transform;
            var to = clone.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[source] = clone;
            map[from] = to;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = clone.AddComponent(component.GetType());
            }
            foreach (var child in from.children)
            {
                CloneHierarchy(child.gameObject, to, map);
            }
            return clone;
        }

        /// <summary>
        /// Copies what Unity serializes: public and [SerializeField] fields of a component, and
        /// every field of a [Serializable] class held in one.
        /// </summary>
        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            var serializable = !typeof(Object).IsAssignableFrom(type);
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var field in t.GetFields(flags))
                {
                    if (serializable || field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(target, Map(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object Map(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            var obj = value as Object;
            if (obj != null)
            {
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var callback = value as Delegate;
            if (callback != null && callback.Target is Object && map.TryGetValue((Object)callback.Target, out mapped))
            {
                return Delegate.CreateDelegate(callback.GetType(), mapped, callback.Method);
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Map(array.GetValue(i), map), i);
                }
                return copy;
            }
            var list = value as IList;
            if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(list.GetType());
                foreach (var item in list)
                {
                    copy.Add(Map(item, map));
                }
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().Assembly != typeof(object).Assembly && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            return value;
        }
    }
}
