// Stand-in for the Unity engine's UnityEngine.Object, GameObject, Component, Behaviour and
// MonoBehaviour: a plain object tree with Unity's activation, lifecycle and messaging rules and no
// rendering. The frame loop that drives it is UnityEngine.SceneManagement.Scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is plain reference equality: Unity overrides == so that a destroyed object
    /// compares equal to null, and this stub has no such override.
    /// </summary>
    public class Object
    {
        private string _name = string.Empty;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Copies the object with its children and components; public fields are copied, references
        /// into the copied tree point at the copies. Awake and OnEnable run on the copy when active.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Cloner.Clone(original);
        }

        /// <summary>
        /// This returns only the name, while Unity's ToString adds the type in parentheses after
        /// the name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Scene.active?.Register(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_active == value)
                return;
            List<GameObject> before = ActiveTree();
            _active = value;
            Scene.active?.ActivationChanged(before, ActiveTree());
        }

        internal void SetActiveQuietly(bool value)
        {
            _active = value;
        }

        /// <summary>The objects of this subtree that are active in the hierarchy, parents first.</summary>
        internal List<GameObject> ActiveTree()
        {
            List<GameObject> list = new List<GameObject>();
            if (activeInHierarchy)
                Collect(list);
            return list;
        }

        private void Collect(List<GameObject> list)
        {
            if (!_active)
                return;
            list.Add(this);
            foreach (Transform child in transform.children)
                child.gameObject.Collect(list);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Scene.active?.ComponentAdded(component);
            return component;
        }

        internal Component AddComponentQuietly(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Scene.active?.Track(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default(T);
        }

        /// <summary>Depth first through active objects only, this one first, as Unity does.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>Walks up from this object, skipping the objects that are not active.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                    continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>
        /// Calls the named method, private ones too, on every behaviour of this object: with the
        /// argument when the method takes one, without it when it takes none.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = Lifecycle.FindMessage(behaviour.GetType(), methodName, value);
                if (method == null)
                    continue;
                received = true;
                object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
                Scene.Invoke(() => method.Invoke(behaviour, args));
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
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

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour behaviour && gameObject.activeInHierarchy)
                    Scene.active?.EnabledChanged(behaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Runs the routine up to its first yield now; the scene resumes it later.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even when the object is inactive; Unity logs an error and
            // starts no coroutine then.
            Coroutine coroutine = new Coroutine(this, routine);
            Scene.active.StartCoroutine(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
    }

    /// <summary>Finds the methods the engine calls by name, once per type.</summary>
    internal static class Lifecycle
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                cache[(type, name)] = method;
            }
            return method;
        }

        public static MethodInfo FindMessage(Type type, string name, object value)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name)
                        continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0)
                        return method;
                    if (parameters.Length == 1 && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
                        return method;
                }
            }
            return null;
        }
    }

    /// <summary>Instantiate: copies a tree of objects and the public fields of their components.</summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = original.transform.position;
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component source && !(source is Transform))
                    CopyFields(source, (Component)pair.Value, map);
            Scene.active?.ActivationChanged(new List<GameObject>(), copy.ActiveTree());
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActiveQuietly(source.activeSelf);
            copy.transform.SetParentQuietly(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
                if (!(component is Transform))
                    map[component] = copy.AddComponentQuietly(component.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            // Behaviour's enabled state is not copied, so a copy of a disabled behaviour comes out
            // enabled here, while Unity keeps its enabled state.
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Only public, non-readonly fields are copied. Private fields marked
                // SerializeField keep their defaults in the copy, though Unity copies them. A
                // public List is shared with the original, where Unity gives the copy its own.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly)
                        field.SetValue(copy, Remap(field.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
