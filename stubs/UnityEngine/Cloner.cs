// Stand-in for the engine's serialization of objects: Instantiate's deep copy of a hierarchy
// (serialized fields copied, references inside the copy pointing at the copy) and the blank
// placeholder objects that stand for assets that are not shipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static bool NeedsRect(Type t)
        {
            return typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || typeof(Canvas).IsAssignableFrom(t);
        }

        internal static void EnsureRect(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform) return;
            var rt = new RectTransform { m_GameObject = go };
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            Transform p = old.m_Parent;
            if (p != null) { int i = p.m_Children.IndexOf(old); p.m_Children[i] = rt; rt.m_Parent = p; }
            else { EngineHost.RemoveRoot(old); EngineHost.AddRoot(rt); }
            foreach (Transform c in old.m_Children) { c.m_Parent = rt; rt.m_Children.Add(c); }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
        }

        /// <summary>The fields the engine serializes: public or [SerializeField], not [NonSerialized], of a serializable type.
        /// The engine's own components keep all their state.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engine) continue;
                    if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))) yield return f;
                }
            }
        }

        internal static bool IsSerializable(Type t)
        {
            // Arrays of arrays and lists of lists are accepted here, unlike Unity, which
            // serializes no jagged arrays or nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition) return false;
            if (t.IsGenericType && !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
        }

        internal static Object Clone(Object original, Transform parent, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = (original as GameObject) ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)Create(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject go = CopyTree(srcGo, map);
            go.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component src && !(src is Transform && !(src is RectTransform))) CopyFields(src, pair.Value, map);
            }
            go.m_Transform.SetParent(parent, worldSpace);
            if (parent == null) EngineHost.AddRoot(go.m_Transform);
            Activate(go.m_Transform);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.m_Transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            EngineHost.RemoveRoot(go.m_Transform);
            go.m_Active = false;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            go.m_Transform.localPosition = src.m_Transform.localPosition;
            go.m_Transform.localRotation = src.m_Transform.localRotation;
            go.m_Transform.localScale = src.m_Transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Create(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.m_Transform.SetParentRaw(go.m_Transform);
            }
            go.m_Active = src.m_Active;
            return go;
        }

        private static void Activate(Transform t)
        {
            foreach (Component c in t.gameObject.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed) EngineHost.Register(mb);
            }
            foreach (Transform child in t.m_Children.ToArray()) Activate(child);
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CloneValue(f.GetValue(src), map));
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the copy here, whereas Unity's serializer puts an empty
            // string, an empty array or list, or a new instance of a serializable class in its
            // place.
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (t.IsValueType || value is string || value is Delegate) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object clone = Create(t);
            CopyFields(value, clone, map);
            // Nested serializable objects are copied here with no depth limit, whereas Unity stops
            // serializing such nesting after ten levels.
            return clone;
        }

        /// <summary>A blank stand-in for a prefab that is not shipped: a GameObject with that name carrying the
        /// project's MonoBehaviour of that name, its serialized object references filled with blank placeholders
        /// and its strings empty, as the engine stores them.</summary>
        internal static GameObject Placeholder(string name, Type behaviour, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform)) { m_IsAsset = true };
            EngineHost.RemoveRoot(go.m_Transform);
            foreach (Type t in components) go.AddComponent(t);
            if (behaviour != null) Fill(go.AddComponent(behaviour), 0);
            return go;
        }

        private static void Fill(object target, int depth)
        {
            GameObject owner = (target as Component)?.gameObject;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.DeclaringType.Namespace != null && f.DeclaringType.Namespace.StartsWith("UnityEngine")) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string) && f.GetValue(target) == null) f.SetValue(target, string.Empty);
                else if (ft.IsArray && f.GetValue(target) == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (typeof(Object).IsAssignableFrom(ft) && f.GetValue(target) as Object == null)
                {
                    object blank = Blank(ft, f.Name, owner, depth);
                    if (blank != null) f.SetValue(target, blank);
                }
            }
        }

        internal static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                if (owner == null || type.IsAbstract && type != typeof(Component)) return null;
                var go = new GameObject(name, typeof(RectTransform));
                go.m_Transform.SetParentRaw(owner.m_Transform);
                EngineHost.RemoveRoot(go.m_Transform);
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
                Component c = go.AddComponent(type == typeof(Component) ? typeof(Transform) : type);
                if (c is MonoBehaviour && depth < 2) Fill(c, depth + 1);
                return c;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            var asset = (Object)Create(type);
            asset.name = name;
            return asset;
        }
    }
}
