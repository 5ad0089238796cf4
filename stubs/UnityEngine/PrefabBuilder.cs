// Stand-in for Unity's prefab assets and Instantiate (not the real engine): builds parts from serialized fields, copies hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The prefab rule and Instantiate. Where Unity would load a prefab, the parts a component's serialized
    /// fields point at are built instead: a null GameObject field gets a child named after the field; a
    /// Transform field that child's transform; a Component field a child named after the field with that
    /// component added (itself built the same way, down to depth 6); an Image sits in a plain child
    /// "&lt;field&gt;Frame"; a Button gets an Image and a child "Text" with a Text; Sprite and Material fields get blank
    /// placeholders named after the field. A null array gets 8 elements, a non-null one keeps its length; null
    /// elements are built as above, all named after the field. Toggles built for one array share a new
    /// ToggleGroup on the owner and the first one starts on. The engine's own fields are left alone.
    /// Every AddComponent applies the rule before Awake (so Engine.BuildPrefab does too); copies do not.
    /// </summary>
    internal static class PrefabBuilder
    {
        private const int MaxDepth = 6;
        private const int ArrayLength = 8;
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> m_Fields = new Dictionary<Type, FieldInfo[]>();
        private static int m_Depth;

        public static void Fill(Component component)
        {
            if (m_Depth >= MaxDepth)
            {
                return;
            }

            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                string space = field.DeclaringType.Namespace ?? string.Empty;
                if (space == "UnityEngine" || space.StartsWith("UnityEngine.", StringComparison.Ordinal))
                {
                    continue;
                }

                object value = field.GetValue(component);
                if (field.FieldType.IsArray)
                {
                    FillArray(component, field, (Array)value);
                }
                else if (value == null && typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(component, MakePart(field.FieldType, component.gameObject, field.Name));
                }
            }
        }

        /// <summary>
        /// A scene copy of original's hierarchy (or a plain copy of an asset such as a Sprite): same names,
        /// active flags and component types; serialized fields copied with references into the copied hierarchy
        /// remapped; UnityEvents, delegates and other unserializable values left as the new component made them.
        /// Then Awake/OnEnable run on the copy if it is active.
        /// </summary>
        public static Object Copy(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.CloneAsset();
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }

            root.transform.Attach(parent);
            if (root.activeInHierarchy)
            {
                Engine.Activate(root);
            }

            return map[original];
        }

        /// <summary>
        /// Fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized]; bases first.
        /// </summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            if (!m_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    List<FieldInfo> own = new List<FieldInfo>();
                    foreach (FieldInfo field in t.GetFields(Flags))
                    {
                        if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                        {
                            own.Add(field);
                        }
                    }

                    list.InsertRange(0, own);
                }

                fields = list.ToArray();
                m_Fields[type] = fields;
            }

            return fields;
        }

        private static void FillArray(Component owner, FieldInfo field, Array array)
        {
            Type element = field.FieldType.GetElementType();
            if (!IsSerializable(element))
            {
                return;
            }

            if (array == null)
            {
                array = Array.CreateInstance(element, ArrayLength);
                field.SetValue(owner, array);
            }

            ToggleGroup group = null;
            for (int i = 0; i < array.Length; i++)
            {
                if (array.GetValue(i) != null)
                {
                    continue;
                }

                object item = MakeElement(element, owner.gameObject, field.Name);
                array.SetValue(item, i);
                if (item is Toggle toggle)
                {
                    if (group == null)
                    {
                        group = owner.gameObject.AddComponent<ToggleGroup>();
                        toggle.m_IsOn = true;
                    }

                    toggle.group = group;
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsClass && !type.IsGenericType && !type.IsArray && !typeof(Delegate).IsAssignableFrom(type)
                    && type.IsDefined(typeof(SerializableAttribute), false));
        }

        /// <summary>
        /// What Instantiate copies: serializable values, and arrays and lists of them (not delegates or UnityEvents).
        /// </summary>
        private static bool IsCopied(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }

            return IsSerializable(type);
        }

        private static object MakeElement(Type type, GameObject owner, string name)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return MakePart(type, owner, name);
            }

            if (type == typeof(string))
            {
                return string.Empty;
            }

            return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
        }

        private static Object MakePart(Type type, GameObject owner, string name)
        {
            if (type == typeof(GameObject))
            {
                return NewChild(owner, name);
            }

            if (typeof(Transform).IsAssignableFrom(type))
            {
                return NewChild(owner, name).transform;
            }

            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }

            if (type == typeof(Material))
            {
                return new Material { name = name };
            }

            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters
                || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }

            GameObject go = typeof(Image).IsAssignableFrom(type) ? NewChild(NewChild(owner, name + "Frame"), name) : NewChild(owner, name);
            if (typeof(Button).IsAssignableFrom(type))
            {
                go.AddComponent<Image>();
                NewChild(go, "Text").AddComponent<Text>();
            }

            m_Depth++;
            try
            {
                return go.AddComponent(type);
            }
            finally
            {
                m_Depth--;
            }
        }

        private static GameObject NewChild(GameObject owner, string name)
        {
            GameObject child = new GameObject(name, true);
            child.transform.Attach(owner.transform);
            return child;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.m_ActiveSelf = source.activeSelf;
            if (parent != null)
            {
                copy.transform.Attach(parent);
            }

            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.Components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AddComponentRaw(component.GetType());
                }
            }

            foreach (Transform child in source.transform.Children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }

            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                if (IsCopied(field.FieldType))
                {
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }

            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }

                return copy;
            }

            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }

                return copy;
            }

            return value;
        }
    }
}
