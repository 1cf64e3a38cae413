// Stand-in for Unity's serializer: what a scene load leaves in a new component's serialized fields,
// and the copy that Instantiate makes of a hierarchy. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // Null serialized fields of a [Serializable] class, a List<> or an array get an empty instance.
        internal static void InitFields(object target, int depth)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null || depth > 7)
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
                else if (IsSerializableClass(type))
                {
                    object value = Activator.CreateInstance(type, true);
                    InitFields(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(source.name);
            clone.activeSelf = parent != null && source.activeSelf;
            clone.layer = source.layer;
            clone.transform.Attach(parent);
            if (source.transform is RectTransform)
            {
                clone.AddComponent<RectTransform>();
            }
            clone.transform.CopyLocal(source.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.gameObject = clone;
                    if (component is Behaviour behaviour)
                    {
                        ((Behaviour)copy).isEnabled = behaviour.isEnabled;
                    }
                    clone.components.Add(copy);
                    Component.all.Add(copy);
                    map[component] = copy;
                    pairs.Add(new KeyValuePair<Component, Component>(component, copy));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, clone.transform, map, pairs);
            }
            return clone;
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CloneValue(field.GetValue(source), map));
            }
        }

        // A value as the serializer copies it: references into the cloned hierarchy point at the clones.
        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum)
            {
                object copy = type.IsValueType || !IsSerializableClass(type) ? RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
