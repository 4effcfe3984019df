// Stand-in for Unity's serialization as far as the game needs it: Instantiate's hierarchy copy and the scene's blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloning
    {
        // --- which fields Unity would serialize ---
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> engineBases = new HashSet<Type>
            { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        /// <summary>Public non-static non-readonly fields, and non-public ones with [SerializeField], through base classes.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            // Unity serializes a custom struct only when it is marked [Serializable]; this stub
            // treats every value type, marked or not, as serializable.
            if (t.IsValueType) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // Unity does not serialize nested containers such as a list of lists or a jagged
            // array; this recursion accepts them.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        // --- Instantiate ---
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            bool active = clone.activeSelfFlag;
            clone.activeSelfFlag = false;    // no messages until the copy is complete
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, 0);

            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (pose.HasValue) { t.position = pose.Value.position; t.rotation = pose.Value.rotation; }
            else if (parent == null || worldPositionStays) { t.position = source.transform.position; t.eulerAngles = source.transform.eulerAngles; }
            clone.activeSelfFlag = active;
            EngineHost.WakeTree(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            go.activeSelfFlag = source.activeSelfFlag;
            Transform from = source.transform, to = go.transform;
            if (parent != null)
            {
                EngineHost.RemoveRoot(go);
                to.parentTransform = parent.transform;
                parent.transform.children.Add(to);
            }
            to.localPosition = from.localPosition; to.localScale = from.localScale; to.localEulerAngles = from.localEulerAngles;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta; rt.pivot = rf.pivot; rt.anchorMin = rf.anchorMin; rt.anchorMax = rf.anchorMax;
            }
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children) CloneTree(child.gameObject, go, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                if (IsSerializable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object counterpart) ? counterpart : o;
                case string _: return value;
            }
            Type t = value.GetType();
            if (t.IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (depth > 10 || !IsSerializable(t)) return null;
            object instance = Activator.CreateInstance(t, true);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }

        // --- blank placeholders for the part of the scene file that is not here ---
        const int MaxBlankDepth = 6;

        /// <summary>
        /// Where Unity leaves an unassigned reference field null and throws
        /// UnassignedReferenceException on use, this stub fills each null field or array slot. It
        /// uses a matching MonoBehaviour found on a scene root, or else a new child GameObject, a
        /// component on a new child, or a new asset. Prefabs skip the scene-root search.
        /// </summary>
        internal static void FillBlanks(GameObject root)
        {
            if (root == null) return;
            bool inPrefab = root.IsAsset;
            List<GameObject> sceneRoots = inPrefab ? new List<GameObject>() : EngineHost.Roots.ToList();
            foreach (GameObject go in root.SelfAndDescendants(true).ToList())
                foreach (Component c in go.components.ToList())
                    if (!(c is Transform)) FillComponent(c, 0, sceneRoots);
        }

        static void FillComponent(Component c, int depth, List<GameObject> sceneRoots)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (ReferenceEquals(f.GetValue(c), null))
                    {
                        Object blank = MakeBlank(ft, f.Name, c.gameObject, depth, sceneRoots);
                        if (!ReferenceEquals(blank, null)) f.SetValue(c, blank);
                    }
                }
                else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()) && f.GetValue(c) is Array array)
                {
                    for (int i = 0; i < array.Length; i++)
                        if (ReferenceEquals(array.GetValue(i), null))
                            array.SetValue(MakeBlank(ft.GetElementType(), f.Name, c.gameObject, depth, sceneRoots), i);
                }
            }
        }

        static Object MakeBlank(Type type, string name, GameObject owner, int depth, List<GameObject> sceneRoots)
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
                foreach (GameObject root in sceneRoots)
                {
                    Component found = root.GetComponent(type);
                    if (found != null) return found;
                }
            if (type.IsAbstract || type.IsInterface || depth >= MaxBlankDepth) return null;
            if (type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            if (type == typeof(GameObject)) return NewChild(owner, name);
            if (typeof(Transform).IsAssignableFrom(type)) return NewChild(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = NewChild(owner, name);
                var c = (Component)Activator.CreateInstance(type, true);
                c.gameObject = child;
                child.components.Add(c);
                FillComponent(c, depth + 1, sceneRoots);
                EngineHost.ComponentAdded(c);
                return c;
            }
            if (type.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        static GameObject NewChild(GameObject owner, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            return child;
        }
    }
}
