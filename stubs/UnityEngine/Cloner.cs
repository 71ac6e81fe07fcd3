// The stand-in engine's Instantiate (not a Unity API): clones a whole hierarchy as Unity does. Serialized fields
// (public or [SerializeField], not [NonSerialized] or static; for the engine's own types every field but
// [NonSerialized]) are copied; lists, arrays, dictionaries and [Serializable] classes deep-copied; references that
// point inside the original hierarchy are re-pointed at the clones; other fields keep their initializers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Clones in two passes. CloneTree first builds every GameObject, Transform and component and
    /// records each original→clone pair in map. Only then does CopyFields fill the components, so
    /// that any reference into the source hierarchy can be swapped for its clone through map.
    /// Transforms are skipped in that pass because CopyLocal has already set them.
    /// </summary>
    public static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                Dictionary<object, object> none = new Dictionary<object, object>();
                CopyFields(original, copy, none);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(sourceRoot, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            clone.name = sourceRoot.name + "(Clone)";

            Transform t = clone.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            Transform src = sourceRoot.transform;
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent != null && worldSpace)
            {
                t.position = src.position;
                t.rotation = src.rotation;
            }
            foreach (GameObject g in Walk(clone)) g.m_Template = false;
            if (parent == null) Engine.AddRoot(clone);
            if (clone.activeInHierarchy) Engine.Activate(clone);
            return original is Component oc ? (Object)map[oc] : clone;
        }

        static IEnumerable<GameObject> Walk(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.m_Children)
                foreach (GameObject x in Walk(c.gameObject)) yield return x;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            bool was = Engine.BuildingTemplate;
            Engine.BuildingTemplate = true;
            GameObject g;
            try { g = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name); }
            finally { Engine.BuildingTemplate = was; }
            g.m_ActiveSelf = source.m_ActiveSelf;
            g.tag = source.tag;
            g.layer = source.layer;
            map[source] = g;
            Transform st = source.transform, t = g.transform;
            t.CopyLocal(st);
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)CreateInstance(c.GetType());
                nc.m_GameObject = g;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                g.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.m_Parent = t;
                t.m_Children.Add(cg.transform);
            }
            return g;
        }

        static object CreateInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        static bool IsEngineType(Type t) { return t.Assembly == s_EngineAssembly; }

        /// <summary>The fields Unity would serialize for this type.</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] found)) return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (IsEngineType(t) || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true))))
                        list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (CopyValue(v, map, 0, out object copy, IsEngineType(f.DeclaringType))) f.SetValue(to, copy);
            }
        }

        // Returns false where Unity would not serialize the value: the field keeps its initializer.
        static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object copy, bool engineField)
        {
            copy = null;
            if (v == null) return true;
            Type t = v.GetType();
            if (v is Object o)
            {
                copy = map.TryGetValue(o, out object m) ? m : o;
                return true;
            }
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) { copy = v; return true; }
            if (t.IsValueType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)) { copy = v; return true; }
                object boxed = RuntimeHelpers.GetObjectValue(v);
                if (depth < 10) CopyFields(v, boxed, map);
                copy = boxed;
                return true;
            }
            if (depth >= 10 || v is Delegate) return false;
            // Arrays of arrays and lists of lists are copied as well, which Unity's serializer
            // skips.
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (CopyValue(a.GetValue(i), map, depth + 1, out object e, engineField)) na.SetValue(e, i);
                copy = na;
                return true;
            }
            // Unity does not serialize dictionaries, so a dictionary field in a user type keeps
            // its initializer there; here it is deep-copied instead.
            if (v is IDictionary d)
            {
                IDictionary nd = (IDictionary)CreateInstance(t);
                foreach (DictionaryEntry e in d)
                {
                    CopyValue(e.Key, map, depth + 1, out object k, engineField);
                    CopyValue(e.Value, map, depth + 1, out object val, engineField);
                    nd[k] = val;
                }
                copy = nd;
                return true;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList nl = (IList)CreateInstance(t);
                foreach (object e in l) { CopyValue(e, map, depth + 1, out object ne, engineField); nl.Add(ne); }
                copy = nl;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) || engineField && IsEngineType(t))
            {
                // This is built from the value's runtime type, whereas Unity (without
                // [SerializeReference]) rebuilds a field from its declared type and so drops a
                // subclass's extra fields.
                object n = CreateInstance(t);
                CopyFields(v, n, map);
                copy = n;
                return true;
            }
            return false;
        }
    }
}
