// Stand-in for the Unity engine: Instantiate's deep copy of a GameObject hierarchy with its component fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityHost;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original) { return Clone(original, null, null); }
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject go = comp != null ? comp.gameObject : original as GameObject;
            if (go == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(go, map, null);
            root.name = go.name + "(Clone)";
            root.transform.localPosition = position ?? go.transform.position;
            root.transform.localRotation = rotation ?? go.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.limbo = false;
            Engine.Activate(root);
            return map[original];
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            GameObject go = new GameObject(src.name, parent == null);
            go.activeSelfFlag = src.activeSelfFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                if (c is Behaviour) ((Behaviour)n).mEnabled = ((Behaviour)c).mEnabled;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform t in src.transform.children.ToArray()) if (!t.destroyed) Build(t.gameObject, map, go.transform);
            return go;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    object v;
                    // Every instance field not marked NonSerialized is copied, private ones
                    // included, whereas Unity's Instantiate copies only public and SerializeField
                    // fields and leaves other private fields at their initializer values.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copy(f.FieldType, f.GetValue(src), map, out v)) f.SetValue(dst, v);
                }
        }

        static bool Copy(Type type, object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (type.IsValueType || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) { result = Remap(value, map); return true; }
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            // Fields of any other reference type, such as a Serializable class, are not set and
            // keep what the new instance's constructor gave them; Unity deep copies fields whose
            // type is a Serializable class.
            if (!type.IsArray && !list) return false;
            if (value == null) return true;
            Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList src = (IList)value;
            IList copy = type.IsArray ? (IList)Array.CreateInstance(elem, src.Count) : (IList)Activator.CreateInstance(type);
            bool objects = typeof(Object).IsAssignableFrom(elem);
            for (int i = 0; i < src.Count; i++)
            {
                object e = objects ? Remap(src[i], map) : src[i];
                if (type.IsArray) copy[i] = e; else copy.Add(e);
            }
            result = copy;
            return true;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object, m;
            return o != null && map.TryGetValue(o, out m) ? m : value;
        }
    }
}
