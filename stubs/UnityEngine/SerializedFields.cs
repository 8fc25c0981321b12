// Stand-in for Unity's serializer as Instantiate and the prefab loader use it: which fields are serialized, copying them, and the values a loaded object starts with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        /// <summary>
        /// Nested serializable classes are cut off at this depth, where Unity's serializer stops at
        /// depth 10.
        /// </summary>
        const int MaxDepth = 7;
        const int PlaceholderDepth = 2;
        const int PlaceholderArrayLength = 3;

        static readonly Type[] engineBases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };

        static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    yield return f;
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");

        static bool IsSerializableStruct(Type t) =>
            t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// Any non-generic struct counts here, so Instantiate copies struct fields that Unity would
        /// skip, since Unity serializes custom structs only when they are marked Serializable.
        /// </summary>
        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return !t.IsGenericType;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (IsList(t)) return IsElementType(t.GetGenericArguments()[0]);
            return IsSerializableClass(t);
        }

        static bool IsElementType(Type t) => !t.IsArray && !IsList(t) && IsSerializableType(t);

        internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                bool standIn = IsStandIn(f.DeclaringType);
                if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializableType(f.FieldType)) continue;
                if (!standIn && !IsSerializedField(f)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    return newArray;
                case IList list when IsList(value.GetType()):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map, depth));
                    return newList;
            }
            Type t = value.GetType();
            if (t.IsValueType || !IsSerializableClass(t)) return value;
            if (depth >= MaxDepth) return null;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        internal static void FillDefaults(Component component)
        {
            if (component is MonoBehaviour) FillDefaults(component, 0);
        }

        static void FillDefaults(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (IsSerializedField(f) && IsSerializableStruct(t) && depth < MaxDepth)
                {
                    object boxed = f.GetValue(target);
                    FillDefaults(boxed, depth + 1);
                    f.SetValue(target, boxed);
                    continue;
                }
                if (!IsSerializedField(f) || f.GetValue(target) != null) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray && IsSerializableType(t)) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t) && IsSerializableType(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && depth < MaxDepth)
                {
                    object value = Activator.CreateInstance(t, true);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static void FillPlaceholder(Component component, int depth) => FillPlaceholder(component, component.gameObject, depth);

        /// <summary>
        /// Unlike Unity, which loads a prefab's saved values, this invents them: each empty
        /// one-dimensional array gets three entries, null lists become empty lists, and GameObject,
        /// Transform or concrete Component references become new child objects named after the
        /// field, nested at most two levels. For example, an empty Transform[] field named points
        /// gets children points0, points1 and points2.
        /// </summary>
        static void FillPlaceholder(object target, GameObject host, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!IsSerializedField(f)) continue;
                Type t = f.FieldType;
                object current = f.GetValue(target);
                if (t.IsArray)
                {
                    if (t.GetArrayRank() != 1 || !IsSerializableType(t) || (current != null && ((Array)current).Length > 0)) continue;
                    Type element = t.GetElementType();
                    var array = Array.CreateInstance(element, PlaceholderArrayLength);
                    for (int i = 0; i < array.Length; i++) array.SetValue(MakeValue(element, f.Name + i, host, depth), i);
                    f.SetValue(target, array);
                }
                else if (current == null)
                {
                    object value = IsList(t) ? (IsSerializableType(t) ? Activator.CreateInstance(t) : null) : MakeValue(t, f.Name, host, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object MakeValue(Type t, string name, GameObject host, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (IsSerializableClass(t))
            {
                if (depth >= MaxDepth) return null;
                object value = Activator.CreateInstance(t, true);
                FillPlaceholder(value, host, depth + 1);
                return value;
            }
            if (depth >= PlaceholderDepth) return null;
            if (t == typeof(GameObject)) return NewChild(host, name).gameObject;
            if (t == typeof(Transform)) return NewChild(host, name);
            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                GameObject child = NewChild(host, name).gameObject;
                Component c = child.AddComponentQuiet(t);
                FillPlaceholder(c, child, depth + 1);
                EngineHost.ComponentAdded(c);
                return c;
            }
            return null;
        }

        static Transform NewChild(GameObject host, string name)
        {
            var child = new GameObject(name, host.live);
            child.transform.SetParent(host.transform, false);
            return child.transform;
        }
    }
}
