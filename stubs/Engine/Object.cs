// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour): just enough to run the game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => instanceId;

        internal Object ShallowCopy() { var copy = (Object)MemberwiseClone(); copy.instanceId = ++nextId; return copy; }

        // --- Instantiate: clones a whole hierarchy (see Cloning.cs) ---
        public static Object Instantiate(Object original) => Cloning.Instantiate(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Cloning.Instantiate(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Cloning.Instantiate(original, parent, worldPositionStays, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloning.Instantiate(original, null, false, (position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloning.Instantiate(original, parent, false, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        // --- Destruction: at the end of the frame ---
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (Alive(obj)) EngineHost.DestroyNow(obj, true);
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A component or child object marks its whole root hierarchy to survive loads, unlike
            // Unity, which applies DontDestroyOnLoad only to root GameObjects and ignores others
            // with a warning.
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => EngineHost.FindObjects(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindObjects(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => EngineHost.FindObjects(type).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool assetRoot;          // set on prefab assets made by EngineHost.CreatePrefab
        internal bool dontDestroyOnLoad;
        readonly Transform transformComponent;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] componentTypes) : this(name, false)
        {
            foreach (Type t in componentTypes) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            assetRoot = asset;
            // Every GameObject here gets a RectTransform as its transform, unlike Unity, where an
            // ordinary GameObject gets a plain Transform and a RectTransform appears only on UI
            // objects.
            transformComponent = new RectTransform();
            transformComponent.gameObject = this;
            components.Add(transformComponent);
            EngineHost.AddRoot(this);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        public int layer { get; set; }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.assetRoot;
        internal bool InScene => !destroyed && !IsAsset;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            if (before != activeInHierarchy) EngineHost.ActivityChanged(this, !before);
        }

        // --- components ---
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // Asking for a Transform (or RectTransform) type returns the existing transform and
            // adds nothing, unlike Unity, which refuses to add a second Transform and returns
            // null.
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive))
                    yield return g;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) =>
            SelfAndDescendants(includeInactive).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            SelfAndDescendants(includeInactive).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants(includeInactive).SelectMany(g => g.components).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            // The walk starts at this object and climbs every parent, active or not, unlike
            // Unity's GetComponentInParent, which by default returns only components on active
            // GameObjects.
            for (Transform t = transform; t != null; t = t.parent)
                foreach (T found in t.gameObject.components.OfType<T>()) return found;
            return default;
        }

        /// <summary>Calls the named method (public or not) on every script of this object that has it.</summary>
        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed) Messages.Send(mb, methodName, value);
        }

        /// <summary>An active scene object by name, or by a '/'-separated path from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                GameObject go = EngineHost.FindPath(name.TrimStart('/'));
                return go != null && go.activeInHierarchy ? go : null;
            }
            return EngineHost.Roots.SelectMany(r => r.SelfAndDescendants(false)).FirstOrDefault(g => g.name == name);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T AddComponent<T>() where T : Component => go.AddComponent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) EngineHost.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && !destroyed && go != null && go.activeInHierarchy;
    }
}
