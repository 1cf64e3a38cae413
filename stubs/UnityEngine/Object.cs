// Stand-in for Unity's engine core (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// not Unity, a plain engine that lets the game's scripts run on .NET. Objects live in memory,
// components get Unity's messages (Awake, OnEnable, Start, Update...) and nothing is drawn.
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
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed
        {
            get { return destroyed; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed;
            bool bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component component in Component.all)
            {
                if (component is T found && component.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return null;
        }

        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyTree();
            }
            else if (obj is Component component && obj)
            {
                component.gameObject.RemoveComponent(component);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = Serialization.CloneTree(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            clone.transform.position = source.transform.position;
            clone.transform.rotation = source.transform.rotation;
            clone.SetActive(source.activeSelf);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        internal bool persistent;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            all.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public int layer { get; set; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                ChangeHierarchy(() => activeSelf = value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.requiredType) == null)
                {
                    AddComponent(require.requiredType);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!(transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Serialization.InitFields(component, 0);
            components.Add(component);
            Component.all.Add(component);
            if (activeInHierarchy)
            {
                Messages.Activate(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject g in child.gameObject.Tree())
                {
                    yield return g;
                }
            }
        }

        // Runs a change of activity or parent, then Awake/OnEnable or OnDisable where a change of activity follows.
        internal void ChangeHierarchy(Action change)
        {
            List<GameObject> tree = Tree().ToList();
            bool[] wasActive = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].activeInHierarchy != wasActive[i])
                {
                    foreach (Component component in tree[i].components.ToArray())
                    {
                        if (wasActive[i])
                        {
                            Messages.Deactivate(component);
                        }
                        else
                        {
                            Messages.Activate(component);
                        }
                    }
                }
            }
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = transform;
            replacement.gameObject = this;
            replacement.CopyLocal(old);
            replacement.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = replacement;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = replacement;
                replacement.children.Add(child);
            }
            components[components.IndexOf(old)] = replacement;
            Component.all.Remove(old);
            transform = replacement;
        }

        internal void RemoveComponent(Component component)
        {
            if (activeInHierarchy)
            {
                Messages.Deactivate(component);
            }
            if (component is Behaviour behaviour && behaviour.awoken)
            {
                Messages.Send(behaviour, "OnDestroy");
            }
            component.destroyed = true;
            components.Remove(component);
            Component.all.Remove(component);
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component component in components.ToArray())
            {
                if (!(component is Transform))
                {
                    RemoveComponent(component);
                }
            }
            destroyed = true;
            transform.Attach(null);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal static readonly List<Component> all = new List<Component>();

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

        internal override bool IsDestroyed
        {
            get { return destroyed || gameObject.destroyed; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;

        internal bool started;

        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (awoken && gameObject.activeInHierarchy)
                    {
                        Messages.Send(this, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && !IsDestroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (coroutine.Advance())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Messages.Find(GetType(), methodName);
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            var coroutine = new Coroutine(routine) { methodName = methodName };
            if (coroutine.Advance())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        // As in Unity, only coroutines started by name stop by name.
        public void StopCoroutine(string methodName)
        {
            coroutines.RemoveAll(c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.startFrame != Time.frameCount && coroutines.Contains(coroutine) && !coroutine.Advance())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;

        private float waitUntil;

        internal string methodName;

        internal readonly int startFrame = Time.frameCount;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Advance()
        {
            if (Time.time < waitUntil)
            {
                return true;
            }
            if (!routine.MoveNext())
            {
                return false;
            }
            waitUntil = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var instance = new T();
            Serialization.InitFields(instance, 0);
            return instance;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;

        public RequireComponent(Type requiredComponent)
        {
            requiredType = requiredComponent;
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    // Finds and sends Unity's messages by name, private or public, as the engine does.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                cache[(type, name)] = method;
            }
            return method;
        }

        internal static void Send(Component target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method != null)
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
        }

        internal static void Activate(Component component)
        {
            if (component is Behaviour behaviour && !behaviour.IsDestroyed)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "OnEnable");
                }
            }
        }

        internal static void Deactivate(Component component)
        {
            if (component is Behaviour behaviour && behaviour.awoken && behaviour.enabled)
            {
                Send(behaviour, "OnDisable");
            }
            if (component is MonoBehaviour mono)
            {
                mono.StopAllCoroutines();
            }
        }
    }
}
