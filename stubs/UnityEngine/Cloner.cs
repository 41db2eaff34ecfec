// Stand-in for Unity's serializer as Instantiate and AddComponent use it (UnityEngine): a clone copies the serialized fields
// (public or [SerializeField], not [NonSerialized]) and points references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly HashSet<string> engineOnly = new HashSet<string> { "parentField", "children", "awoken", "started", "startQueued", "playedAt", "stopped" };

        internal static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;
        internal static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        internal static IEnumerable<FieldInfo> Fields(Type t, Type stop)
        {
            for (Type k = t; k != null && k != stop && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Flags))
                    if (IsEngine(k) ? !engineOnly.Contains(f.Name) : Serialized(f)) yield return f;
        }

        /// <summary>Gives a new script's null string, array and List fields empty values, as Unity's serializer does.</summary>
        internal static void FillEmpty(Component c)
        {
            if (IsEngine(c.GetType())) return;
            foreach (FieldInfo f in Fields(c.GetType(), typeof(MonoBehaviour)))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                // Only strings, one-dimensional arrays and Lists are filled; Unity's serializer
                // also gives a null field of a [Serializable] class type a new instance.
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        internal static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType(), stop))
                if (TryCopy(f.GetValue(from), IsEngine(f.DeclaringType), map, out object v)) f.SetValue(to, v);
        }

        static bool TryCopy(object v, bool engine, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            switch (v)
            {
                // A null [Serializable] class value is copied as null here, where Unity's
                // serializer would give a new instance.
                case null: return true;
                case Object o: result = map.TryGetValue(o, out Object m) ? m : o; return true;
                case string _: return true;
                case UnityEventBase e: result = e.CopyPersistent(map); return true;
                case Array a:
                    if (a.Rank != 1) return engine;
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), engine, map, out object e2)) arr.SetValue(e2, i);
                    result = arr; return true;
            }
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(TryCopy(item, engine, map, out object e3) ? e3 : null);
                result = list; return true;
            }
            if (!engine && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t))
            {
                // The copy is made of the value's runtime type, to any depth; Unity's serializer,
                // without [SerializeReference], uses the field's declared type, so a subclass
                // value comes back as the base class, and it stops nesting at a depth of 10.
                result = Activator.CreateInstance(t, true);
                CopyFields(v, result, typeof(object), map);
                return true;
            }
            return engine;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serializer.CopyFields(original, copy, typeof(Object), new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            return Host.Build(() =>
            {
                GameObject root = Tree(src, null, map);
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component c) Serializer.CopyFields(c, pair.Value, typeof(Component), map);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = position ?? src.transform.localPosition;
                root.transform.localRotation = rotation ?? src.transform.localRotation;
                return map[original];
            });
        }

        static GameObject Tree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.activeField = src.activeField;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) { go.transform.parentField = parent; parent.children.Add(go.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) Tree(child.gameObject, go.transform, map);
            foreach (Component c in go.components) if (!(c is Transform) && !go.isAsset) Host.Added(c);
            return go;
        }
    }
}
