// Stand-in for Unity's player loop and scene handling: the host-facing API (EngineHost) that builds scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each frame advances game time by this fixed step times Time.timeScale. Unity instead
        /// takes deltaTime from the real time the frame took, so it varies from frame to frame.
        /// </summary>
        public const float FrameStep = 1f / 30f;

        // --- state ---
        internal static readonly List<Transform> rootList = new List<Transform>();   // scene roots and prefab assets
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();       // awoken scripts, in awake order
        static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> heldAwake = new List<MonoBehaviour>();
        static readonly List<(Object obj, double time)> pendingDestroys = new List<(Object, double)>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<GameObject> createdPrefabs = new List<GameObject>();
        static readonly List<(string name, int index, Action build)> scenes = new List<(string, int, Action)>();
        static object pendingLoad;        // a scene name or build index
        static bool building;
        internal static long frameCount;
        internal static double gameTime;
        static double awaySeconds;
        static DateTime clockStart = DateTime.Now;

        /// <summary>Raised once a frame with the frame's deltaTime, after coroutines.</summary>
        public static event Action<float> Tick;

        public static float GameTime => (float)gameTime;
        public static DateTime Now => clockStart + TimeSpan.FromSeconds(gameTime + awaySeconds);
        public static IEnumerable<GameObject> Roots =>
            rootList.Select(t => t.gameObject).Where(g => !g.assetRoot && !g.destroyed).ToList();

        public static void Reset()
        {
            foreach (Transform root in rootList.ToArray()) DestroyNow(root.gameObject, false);
            rootList.Clear(); coroutines.Clear(); scripts.Clear(); startQueue.Clear(); heldAwake.Clear();
            pendingDestroys.Clear(); prefabs.Clear(); createdPrefabs.Clear();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            pendingLoad = null; building = false;
            frameCount = 0; gameTime = 0; awaySeconds = 0; clockStart = DateTime.Now;
            Random.Reseed();
            Input.Clear();
            Time.timeScale = 1f;
        }

        // --- scenes ---
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.name == name || s.index == buildIndex);
            scenes.Add((name, buildIndex, build));
        }
        public static void LoadSceneNow(string name) => Load(scenes.FirstOrDefault(s => s.name == name), name);
        public static void LoadSceneNow(int buildIndex) => Load(scenes.FirstOrDefault(s => s.index == buildIndex), "#" + buildIndex);
        internal static void RequestLoad(object nameOrIndex) => pendingLoad = nameOrIndex;

        static void Load((string name, int index, Action build) scene, string asked)
        {
            pendingLoad = null;
            if (scene.build == null) { Debug.LogError("Scene '" + asked + "' couldn't be loaded: it is not registered"); return; }
            // Objects of the old scene are removed without OnDisable or OnDestroy being sent.
            // Unity sends both to the scripts of a scene it unloads.
            foreach (Transform root in rootList.ToArray())
                if (root.gameObject.assetRoot || !root.gameObject.dontDestroyOnLoad) DestroyNow(root.gameObject, false);
            prefabs.Clear();
            createdPrefabs.Clear();
            var before = new HashSet<GameObject>(Roots);
            building = true;
            try
            {
                scene.build();
                foreach (GameObject root in Roots.Where(r => !before.Contains(r)).ToList()) FillBlanks(root);
                foreach (GameObject prefab in createdPrefabs.ToList()) FillBlanks(prefab);
            }
            finally { building = false; }
            List<MonoBehaviour> held = heldAwake.ToList();
            heldAwake.Clear();
            foreach (MonoBehaviour mb in held)
                if (!mb.destroyed && mb.gameObject.InScene && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, true);
            createdPrefabs.Add(go);
            return go;
        }
        public static void RegisterPrefab(string resourcePath, GameObject prefab) => prefabs[resourcePath] = prefab;
        internal static GameObject RegisteredPrefab(string path) => prefabs.TryGetValue(path, out GameObject go) && go != null ? go : null;

        public static void FillBlanks(GameObject root) => Cloning.FillBlanks(root);

        // --- hierarchy bookkeeping ---
        internal static void AddRoot(GameObject go) { if (!rootList.Contains(go.transform)) rootList.Add(go.transform); }
        internal static void RemoveRoot(GameObject go) => rootList.Remove(go.transform);

        // --- life cycle ---
        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            scripts.Add(mb);
            startQueue.Add(mb);
            Messages.Send(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (building) heldAwake.Add(mb);
            else if (c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>Awakes the scripts of a newly made hierarchy (a clone), or holds them back while a scene is built.</summary>
        internal static void WakeTree(GameObject root)
        {
            foreach (GameObject g in root.SelfAndDescendants(true).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (building) heldAwake.Add(mb);
                    else if (g.InScene && g.activeInHierarchy) Wake(mb);
        }

        /// <summary>The object went active or inactive in the hierarchy: Awake/OnEnable or OnDisable below it.</summary>
        internal static void ActivityChanged(GameObject go, bool nowActive)
        {
            if (!go.InScene) return;
            Visit(go);
            void Visit(GameObject node)
            {
                foreach (MonoBehaviour mb in node.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || node.activeInHierarchy != nowActive) continue;
                    if (nowActive)
                    {
                        if (!mb.awoken) { if (building) heldAwake.Add(mb); else Wake(mb); }
                        else if (mb.enabledFlag) Messages.Send(mb, "OnEnable");
                    }
                    else
                    {
                        if (mb.awoken && mb.enabledFlag) Messages.Send(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
                foreach (Transform child in node.transform.children.ToList())
                    if (child.gameObject.activeSelfFlag) Visit(child.gameObject);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            Messages.Send(mb, mb.enabledFlag ? "OnEnable" : "OnDisable");
        }

        // --- destruction ---
        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroys.Add((obj, gameTime + delay));

        internal static void DestroyNow(Object obj, bool sendMessages)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = go.SelfAndDescendants(true).ToList();
                if (sendMessages && go.InScene)
                    foreach (GameObject g in all)
                        foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                            SendDestroyMessages(mb);
                Transform p = go.transform.parentTransform;
                if (p != null) p.children.Remove(go.transform);
                else RemoveRoot(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) { c.destroyed = true; (c as MonoBehaviour)?.StopAllCoroutines(); }
                    g.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying a Transform is not allowed: destroy the GameObject instead"); return; }
                if (sendMessages && c is MonoBehaviour mb && c.gameObject.InScene) SendDestroyMessages(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
            else obj.destroyed = true;
        }

        static void SendDestroyMessages(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed) return;
            if (mb.enabledFlag && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnDisable");
            Messages.Send(mb, "OnDestroy");
        }

        // --- the player loop ---
        public static void Step()
        {
            frameCount++;
            float dt = FrameStep * Time.timeScale;
            gameTime += dt;
            Input.BeginFrame(frameCount);
            scripts.RemoveAll(s => s.destroyed);

            RunStarts();
            // Only Start, Update and LateUpdate reach scripts here. Unity also calls FixedUpdate
            // on its own physics time step.
            foreach (MonoBehaviour mb in scripts.ToList())
                if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "Update");

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);

            foreach (MonoBehaviour mb in scripts.ToList())
                if (mb.started && mb.isActiveAndEnabled) Messages.Send(mb, "LateUpdate");

            if (Tick != null)
                foreach (Action<float> handler in Tick.GetInvocationList())
                {
                    try { handler(dt); }
                    catch (Exception e) { Messages.LogException(e); }
                }

            var due = pendingDestroys.Where(d => d.time <= gameTime + 1e-5).ToList();
            pendingDestroys.RemoveAll(d => d.time <= gameTime + 1e-5);
            foreach (var d in due) if (d.obj != null) DestroyNow(d.obj, true);

            if (pendingLoad is string name) LoadSceneNow(name);
            else if (pendingLoad is int index) LoadSceneNow(index);
        }

        static void RunStarts()
        {
            var waiting = new List<MonoBehaviour>();
            while (startQueue.Count > 0)
            {
                List<MonoBehaviour> batch = startQueue;
                startQueue = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || mb.started) continue;
                    if (!mb.isActiveAndEnabled) { waiting.Add(mb); continue; }
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            startQueue.AddRange(waiting);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        // --- input and application events ---
        static Vector3 ScreenPointOf(GameObject go)
        {
            Camera cam = Camera.main;
            Vector3 p = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
            if (p.x == 0 && p.y == 0) p = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return p;
        }

        /// <summary>A click on the object: pointer-click handlers (on it or, as Unity bubbles, its nearest parent that has one). Returns whether one heard it.</summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.InScene || !go.activeInHierarchy) return false;
            // A graphic that is no raycast target (UI.Graphic.raycastTarget == false) lets the click pass by.
            if (go.components.Any(c => c.GetType().GetProperty("raycastTarget")?.GetValue(c) is false)) return false;
            Vector3 point = ScreenPointOf(go);
            Input.Press(point);
            // The click reaches handlers even when the scene has no EventSystem, so
            // EventSystem.current may be null in the data. Unity delivers pointer clicks only
            // through an EventSystem in the scene.
            var data = new PointerEventData(EventSystem.current) { position = point, button = PointerEventData.InputButton.Left };
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.OfType<IPointerClickHandler>()
                    .Where(h => !(h is Behaviour b) || b.enabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (IPointerClickHandler h in handlers)
                {
                    try { h.OnPointerClick(data); }
                    catch (Exception e) { Messages.LogException(e); }
                }
                return true;
            }
            return false;
        }

        /// <summary>A tap on a scene object: OnMouseDown to its enabled scripts. Returns whether one had it.</summary>
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.InScene || !go.activeInHierarchy) return false;
            Input.Press(ScreenPointOf(go));
            bool heard = false;
            // OnMouseDown goes to every enabled script on the object whether or not the object has
            // a Collider. Unity sends it only after a raycast hits the object's Collider.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled && Messages.Send(mb, "OnMouseDown")) heard = true;
            return heard;
        }

        static IEnumerable<MonoBehaviour> LiveScripts() =>
            scripts.Where(s => !s.destroyed && s.gameObject.InScene && s.gameObject.activeInHierarchy).ToList();

        public static void Away(float seconds)
        {
            foreach (MonoBehaviour mb in LiveScripts()) Messages.Send(mb, "OnApplicationFocus", false);
            foreach (MonoBehaviour mb in LiveScripts()) Messages.Send(mb, "OnApplicationPause", true);
            awaySeconds += seconds;
            foreach (MonoBehaviour mb in LiveScripts()) Messages.Send(mb, "OnApplicationFocus", true);
            foreach (MonoBehaviour mb in LiveScripts()) Messages.Send(mb, "OnApplicationPause", false);
        }

        public static void Quit()
        {
            // Only OnApplicationQuit is sent and the scene stays as it is. Unity follows it by
            // disabling and destroying the scene's objects, which sends OnDisable and OnDestroy.
            foreach (MonoBehaviour mb in LiveScripts()) Messages.Send(mb, "OnApplicationQuit");
        }

        // --- finding things ---
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject g in Roots.SelectMany(r => r.SelfAndDescendants(false)).ToList())
            {
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToList())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        static readonly Regex indexed = new Regex(@"^(.*)\[(\d+)\]$");

        /// <summary>A scene object by names from a root, '/'-separated; "name[k]" is the k-th (0-based) of that name.</summary>
        public static GameObject FindPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            IEnumerable<GameObject> candidates = Roots;
            GameObject found = null;
            foreach (string segment in path.Split('/'))
            {
                string name = segment;
                int k = 0;
                Match m = indexed.Match(segment);
                if (m.Success) { name = m.Groups[1].Value; k = int.Parse(m.Groups[2].Value); }
                found = candidates.Where(g => g.name == name).Skip(k).FirstOrDefault();
                if (found == null) return null;
                candidates = found.transform.children.Select(t => t.gameObject);
            }
            return found;
        }

        /// <summary>The path FindPath takes back to the object, with [k] only where siblings share the name.</summary>
        public static string PathOf(GameObject go)
        {
            if (go == null) return null;
            var parts = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<GameObject> siblings = t.parent != null ? t.parent.children.Select(c => c.gameObject).ToList() : Roots.ToList();
                List<GameObject> same = siblings.Where(g => g.name == t.name).ToList();
                parts.Add(same.Count > 1 ? t.name + "[" + same.IndexOf(t.gameObject) + "]" : t.name);
            }
            parts.Reverse();
            return string.Join("/", parts);
        }

        static readonly Dictionary<Type, PropertyInfo> textProperties = new Dictionary<Type, PropertyInfo>();

        /// <summary>(path, text) of every enabled component with a non-empty string 'text' on active objects, in hierarchy order.</summary>
        public static IEnumerable<KeyValuePair<string, string>> ActiveTexts()
        {
            var result = new List<KeyValuePair<string, string>>();
            foreach (GameObject g in Roots.SelectMany(r => r.SelfAndDescendants(false)))
                foreach (Component c in g.components)
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    Type type = c.GetType();
                    if (!textProperties.TryGetValue(type, out PropertyInfo p))
                    {
                        p = type.GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                        if (p != null && (p.PropertyType != typeof(string) || !p.CanRead || p.GetIndexParameters().Length > 0)) p = null;
                        textProperties[type] = p;
                    }
                    if (p != null && p.GetValue(c) is string text && text.Length > 0)
                        result.Add(new KeyValuePair<string, string>(PathOf(g), text));
                }
            return result;
        }
    }
}
