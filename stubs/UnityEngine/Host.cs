// Part of the engine stand-in: the host API (build list, assets, input, the frame loop) that a start program or a test drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GuiDraw
    {
        public Rect rect;
        public string kind;   // "texture", "label", "box", "button", "slider"
        public string text;   // the texture's name ("" for none) or the text
    }

    public static class Host
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Texture2D> placeholders = new Dictionary<string, Texture2D>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static int assetMode;
        static List<Component> buildAwake;   // non-null while a scene's setup runs
        static int pendingLoad = -1;
        static bool quitPending;
        static GameObject mouseOver, mouseDownOn;
        static List<GuiDraw> lastDraws = new List<GuiDraw>();
        internal static List<GuiDraw> currentDraws = new List<GuiDraw>();

        public static bool QuitRequested { get; private set; }
        public static event Action<int, string> LevelLoaded;
        public static IEnumerable<GameObject> LiveObjects { get { return live.FindAll(g => !g.destroyed); } }
        public static IList<GuiDraw> Draws { get { return lastDraws.AsReadOnly(); } }

        // ---- build list and assets ----

        public static void AddScene(string name, Action setup) { scenes.Add(new KeyValuePair<string, Action>(name, setup)); }
        public static void AddPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
        public static void AddAsset(string path, Object asset) { assets[path] = asset; }

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
        internal static int SceneCount { get { return scenes.Count; } }

        internal static Object LoadAsset(string path, Type type)
        {
            if (prefabBuilders.ContainsKey(path))
            {
                if (!prefabs.TryGetValue(path, out var prefab))
                {
                    assetMode++;
                    try { prefab = prefabBuilders[path](); }
                    finally { assetMode--; }
                    prefabs[path] = prefab;
                }
                return type == null || type.IsInstanceOfType(prefab) ? prefab : null;
            }
            if (assets.TryGetValue(path, out var asset))
                return type == null || type.IsInstanceOfType(asset) ? asset : null;
            // A missing texture gives a 64 x 64 placeholder named after its path, where Unity's
            // loading gives null.
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                if (!placeholders.TryGetValue(path, out var tex))
                    placeholders[path] = tex = new Texture2D(64, 64) { name = path };
                return tex;
            }
            return null;
        }

        // ---- state ----

        public static void Reset()
        {
            foreach (var g in live)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            live.Clear();
            scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear(); assets.Clear(); placeholders.Clear();
            coroutines.Clear(); destroys.Clear();
            assetMode = 0; buildAwake = null; pendingLoad = -1; quitPending = false; QuitRequested = false;
            mouseOver = null; mouseDownOn = null;
            lastDraws = new List<GuiDraw>(); currentDraws = new List<GuiDraw>();
            Time.Reset(); Input.Reset(); Screen.Reset(); GUI.Reset(); PlayerPrefs.Reset();
            Application.loadedLevel = 0; Application.loadedLevelName = "";
        }

        // ---- input (applied at the next Step) ----

        public static void PressKey(KeyCode key) { Input.Enqueue(() => Input.KeyEdge(key, true)); }
        public static void ReleaseKey(KeyCode key) { Input.Enqueue(() => Input.KeyEdge(key, false)); }
        public static void PressMouse(int button) { Input.Enqueue(() => Input.MouseEdge(button, true)); }
        public static void ReleaseMouse(int button) { Input.Enqueue(() => Input.MouseEdge(button, false)); }
        public static void MoveMouse(float x, float y) { Input.Enqueue(() => Input.mousePosition = new Vector3(x, y, 0)); }

        // ---- scenes ----

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentOutOfRangeException(nameof(index), "no scene " + index + " in the build list");
            DoLoad(index);
        }

        internal static void RequestLoad(int index) { pendingLoad = index; }
        internal static void RequestQuit() { quitPending = true; }

        static void DoLoad(int index)
        {
            pendingLoad = -1;
            foreach (var g in live.ToArray())
                if (!g.destroyed && !g.transform.root.gameObject.persistent) DestroyNow(g);
            coroutines.RemoveAll(c => !Object.Alive(c.owner));
            destroys.RemoveAll(d => !Object.Alive(d.Key));
            var survivors = Behaviours();
            string name = scenes[index].Key;
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            buildAwake = new List<Component>();
            try { scenes[index].Value?.Invoke(); }
            catch (Exception ex) { LogException(ex); }
            var toAwake = buildAwake;
            buildAwake = null;
            foreach (var c in toAwake) if (c is MonoBehaviour mb) Awake(mb);
            LevelLoaded?.Invoke(index, name);
            foreach (var b in survivors) if (Runs(b)) Send(b, "OnLevelWasLoaded", index);
        }

        // ---- one frame ----

        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();

            // Main then Start before the first Update (objects made meanwhile start in a later pass).
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (var b in Behaviours())
                {
                    if (b.started || !b.awoken || !Runs(b)) continue;
                    any = true;
                    b.started = true;
                    Send(b, "Main");
                    if (!b.destroyed) Send(b, "Start");
                }
                if (!any) break;
            }

            MouseEvents();

            // Only Update runs each frame; Unity also sends FixedUpdate and LateUpdate, which are
            // never sent here.
            foreach (var b in Behaviours()) if (b.started && Runs(b)) Send(b, "Update");

            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var g in live.ToArray())
                foreach (var c in g.components.ToArray())
                    if (c is Animation a && !a.destroyed && a.enabled && g.activeInHierarchy) a.Advance(Time.deltaTime);

            currentDraws = new List<GuiDraw>();
            GUI.BeginFrame();
            // OnGUI is called once per frame; Unity calls it once for each GUI event, layout and
            // repaint included.
            foreach (var b in Behaviours()) if (b.started && Runs(b)) Send(b, "OnGUI");
            lastDraws = currentDraws;

            var due = destroys.FindAll(d => d.Value <= Time.time);
            destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);

            if (pendingLoad >= 0) DoLoad(pendingLoad);

            if (quitPending)
            {
                quitPending = false;
                foreach (var b in Behaviours()) if (!b.destroyed) Send(b, "OnApplicationQuit");
                QuitRequested = true;
            }
        }

        /// <summary>
        /// Only OnMouseEnter, OnMouseExit, OnMouseDown and OnMouseUp are sent; Unity also sends
        /// OnMouseOver, OnMouseDrag and OnMouseUpAsButton.
        /// </summary>
        static void MouseEvents()
        {
            GameObject hit = PickUnderMouse();
            if (!ReferenceEquals(hit, mouseOver))
            {
                if (Object.Alive(mouseOver)) SendAll(mouseOver, "OnMouseExit");
                mouseOver = hit;
                if (hit != null) SendAll(hit, "OnMouseEnter");
            }
            if (Input.GetMouseButtonDown(0) && hit != null)
            {
                mouseDownOn = hit;
                SendAll(hit, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && mouseDownOn != null)
            {
                if (Object.Alive(mouseDownOn)) SendAll(mouseDownOn, "OnMouseUp");
                mouseDownOn = null;
            }
        }

        // The nearest collider under the mouse, through the enabled cameras, highest depth first.
        static GameObject PickUnderMouse()
        {
            Vector3 m = Input.mousePosition;
            foreach (var cam in Cameras().OrderByDescending(c => c.depth))
            {
                if (!cam.pixelRect.Contains(m)) continue;
                if (Physics.Raycast(cam.ScreenPointToRay(m), out RaycastHit hit, float.PositiveInfinity))
                    return hit.collider.gameObject;
            }
            return null;
        }

        internal static IEnumerable<Camera> Cameras() { return LiveComponents<Camera>().Where(c => c.enabled); }

        internal static IEnumerable<T> LiveComponents<T>() where T : Component
        {
            foreach (var g in live.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components) if (c is T t && !c.destroyed) yield return t;
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            if (assetMode > 0) return;
            go.live = true;
            live.Add(go);
        }

        internal static void ComponentAdded(Component c) { ComponentsAdded(new List<Component> { c }); }

        internal static void ComponentsAdded(List<Component> added)
        {
            foreach (var c in added)
            {
                if (!(c is MonoBehaviour mb) || !c.go.live) continue;
                if (buildAwake != null) buildAwake.Add(mb);
                else Awake(mb);
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed || !mb.go.live || !mb.go.activeInHierarchy) return;
            mb.awoken = true;
            Send(mb, "Awake");
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent to the destroyed scripts, as Unity would send.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                g.transform.SetParentRaw(null);
                live.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- behaviours, messages, coroutines ----

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in live.ToArray())
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

        static void SendAll(GameObject go, string message)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && Runs(mb)) Send(mb, message);
        }

        static MethodInfo FindMessage(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (messages.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == argc && (argc == 0 || ps[0].ParameterType == typeof(int))) { found = m; break; }
                }
            return messages[key] = found;
        }

        // Calls a message by name; an IEnumerator result runs as a coroutine, except Main's (the
        // engine starts no coroutine under that name). Exceptions are logged.
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            var m = FindMessage(b.GetType(), name, args.Length);
            if (m == null) return;
            object result;
            try { result = m.Invoke(b, args.Length == 0 ? null : args); }
            catch (Exception ex) { LogException(ex); return; }
            if (result is IEnumerator e && !b.destroyed && name != "Main") StartCoroutine(b, e);
        }

        internal static void LogException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            string top = (ex.StackTrace ?? "").Split('\n')[0].Trim();
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + (top.Length > 0 ? " (" + top + ")" : ""));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == owner) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.yieldFrame) return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeTime;
                case Coroutine other: return other.done;
                case WWW www: return www.isDone;
                // Any other yielded value waits one frame, so an end-of-frame wait resumes next
                // frame rather than later in the same frame as in Unity.
                default: return true;
            }
        }

        // Runs a coroutine up to its next yield; a yielded IEnumerator runs nested at once.
        static void Advance(Coroutine co)
        {
            while (true)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                return;
            }
        }
    }
}
