// Stand-in for Unity's Instantiate: copies an object with its children and components, their
// serialized fields included; a reference into the copied hierarchy points at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            // Unity's Instantiate also copies assets and other objects that are neither
            // GameObjects nor components; this stub handles only those two kinds and fails with a
            // null reference on anything else.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CreateTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, c.GetType(), map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (copy.activeInHierarchy)
            {
                Engine.AwakeTree(copy);
            }
            return (T)map[original];
        }

        static GameObject CreateTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    map[c] = copy.transform;
                    continue;
                }
                var added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                CreateTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Transform))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (!IsEngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition;
                tt.localRotation = ft.localRotation;
                tt.localScale = ft.localScale;
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is Delegate)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string))
            {
                return value;
            }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (t.IsSerializable)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, t, map);
                return copy;
            }
            return value;
        }
    }
}
