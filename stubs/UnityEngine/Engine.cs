// Stand-in for the Unity engine's player loop, which cannot run here. The host (example/, tests)
// registers prefabs, builds scenes and runs frames through this class; the scripts never call it.
// Per frame: finished async loads, animator root motion, Start, FixedUpdate (and trigger stays),
// Update, due Invokes, LateUpdate. Awake/OnEnable run when a component becomes active,
// OnDisable/OnDestroy when it is deactivated or destroyed. A script's exception is logged and the
// frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameTime = 1f / 60f;
        /// <summary>Host: builds the scene of the given name (called by SceneManager.LoadScene).</summary>
        public static Action<string> buildScene;
        public static string sceneName = "";

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<ResourceRequest> loads = new List<ResourceRequest>();
        static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(GameObject trigger, Collider other)> stays = new List<(GameObject, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building, loading;

        /// <summary>Host: destroys every object and forgets the prefabs, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Destroy(go);
            objects.Clear();
            prefabs.Clear();
            loads.Clear();
            invokes.Clear();
            stays.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Cursor.lockState = CursorLockMode.None;
            Application.quitRequested = false;
            Application.openedURL = null;
        }

        /// <summary>Host: builds a prefab asset (not in the scene) that Resources.Load finds by path.</summary>
        public static GameObject Prefab(string path, Action<GameObject> build)
        {
            building = true;
            try
            {
                var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
                build(root);
                prefabs[path] = root;
                return root;
            }
            finally { building = false; }
        }

        internal static void LoadScene(string name)
        {
            // The old scene is torn down, and the new one built and woken, within this call;
            // Unity's SceneManager.LoadScene does not load at once but finishes the load in the
            // next frame.
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) Destroy(go);
            stays.Clear();
            sceneName = name;
            loading = true;
            try { buildScene?.Invoke(name); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Activate(go);
        }

        internal static void Register(GameObject go)
        {
            if (building) go.asset = true;
            else objects.Add(go);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || loading) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || loading || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Send(mb, "OnDisable");
                }
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            go.transform.SetParent(null, false);
            objects.Remove(go);
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            return methods[(type, name, argc)] = found;
        }

        /// <summary>Calls a script's message method (private ones too) if it has one.</summary>
        internal static void Send(object target, string method, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), method, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>Sends a message to every script on the object, as animation events are sent.</summary>
        internal static void SendMessage(GameObject go, string method, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Send(c, method, args);
        }

        internal static void Invoke(MonoBehaviour target, string method, float time) => invokes.Add((target, method, Time.time + time));

        /// <summary>Host: the collider other enters the trigger object.</summary>
        public static void TriggerEnter(GameObject trigger, Collider other)
        {
            stays.Add((trigger, other));
            SendMessage(trigger, "OnTriggerEnter", other);
        }

        /// <summary>Host: the collider other leaves the trigger object.</summary>
        public static void TriggerExit(GameObject trigger, Collider other)
        {
            stays.Remove((trigger, other));
            SendMessage(trigger, "OnTriggerExit", other);
        }

        static List<MonoBehaviour> Live(bool started)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.enabled && mb.awoken && mb.started == started) list.Add(mb);
            return list;
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in Live(true))
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, method);
        }

        /// <summary>Host: runs one frame of frameTime seconds.</summary>
        public static void Frame()
        {
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (ResourceRequest r in loads.ToArray())
            {
                loads.Remove(r);
                r.Complete();
            }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) go.GetComponent<Animator>()?.Tick(Time.deltaTime);
            for (List<MonoBehaviour> fresh = Live(false); fresh.Count > 0; fresh = Live(false))
                foreach (MonoBehaviour mb in fresh)
                {
                    mb.started = true;
                    if (!mb.destroyed) Send(mb, "Start");
                }
            // FixedUpdate runs once per frame here, and not at all when timeScale makes deltaTime
            // zero; Unity runs it on a fixed timestep instead, so one frame can get zero, one or
            // several calls.
            if (Time.deltaTime > 0)
            {
                Each("FixedUpdate");
                foreach ((GameObject trigger, Collider other) in stays.ToArray())
                    if (trigger.activeInHierarchy && other.gameObject.activeInHierarchy) SendMessage(trigger, "OnTriggerStay", other);
            }
            Each("Update");
            foreach (var call in invokes.ToArray())
                if (call.due <= Time.time)
                {
                    invokes.Remove(call);
                    if (!call.target.destroyed) Send(call.target, call.method);
                }
            Each("LateUpdate");
            Input.EndFrame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Host: the live objects of the scene (and those kept across loads).</summary>
        public static IReadOnlyList<GameObject> Objects => objects;
    }
}
