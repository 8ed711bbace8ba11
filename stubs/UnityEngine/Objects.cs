// Part of the engine stand-in: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objName = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objName; }
        internal virtual void SetName(string value) { objName = value ?? ""; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return id; }

        internal Object RawClone()
        {
            var c = (Object)MemberwiseClone();
            c.id = ++lastId;
            c.destroyed = false;
            return c;
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
        public static void Destroy(Object obj, float t) { Host.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, persistent;
        bool activeFlag = true;

        /// <summary>
        /// Any string is kept here, because the tag is never checked. Unity throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here. Unity accepts only layers 0 to 31 and reports an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.Register(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal void SetActiveRaw(bool value) { activeFlag = value; }

        /// <summary>
        /// [RequireComponent] is not looked at here, so the components a type requires are not
        /// added along with it, as Unity adds them.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Host.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
        public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

        // Itself and its descendants, active ones only (as Unity does by default).
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(transform, type, includeInactive, list);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>() where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c); }

        static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !t.gameObject.activeSelf) return;
            foreach (var c in t.gameObject.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (var child in t.children) Collect(child, type, includeInactive, list);
        }

        // Among live, active objects, first in creation order; "a/b" looks a child up under a.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] path = name.Trim('/').Split('/');
            foreach (var go in Host.live)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != path[0]) continue;
                if (path.Length == 1) return go;
                if (name.StartsWith("/") && go.transform.parent != null) continue;
                var t = go.transform.Find(string.Join("/", path, 1, path.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        internal override string GetName() { return go != null ? go.name : base.GetName(); }
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }

        public Renderer renderer { get { return go.renderer; } }
        public Camera camera { get { return go.camera; } }
        public GUITexture guiTexture { get { return go.guiTexture; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }

        // Called on a copy made by Instantiate, after its fields were copied and remapped.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain flag in this stub, so changing it calls neither OnEnable nor OnDisable.
        /// Unity calls them on a MonoBehaviour whose GameObject is active.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(this); }

        internal override void OnCloned() { awoken = false; started = false; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Only Self is defined here. Unity also has World (0). Translate treats any value but Self as
    /// world space: it adds the vector without rotating it.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        Vector3 lossyScale { get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPos); }
            set
            {
                if (parentT == null) { localPos = value; return; }
                Vector3 d = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                Vector3 s = parentT.lossyScale;
                localPos = new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
            }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        // Re-parenting keeps the world position and rotation, as in Unity.
        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (value == this || ReferenceEquals(value, parentT)) return;
                for (var p = value; p != null; p = p.parentT) if (p == this) return;
                Vector3 pos = position; Quaternion rot = rotation;
                SetParentRaw(value);
                position = pos; rotation = rot;
            }
        }
        internal void SetParentRaw(Transform value)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
    }

    // Object.Instantiate: a deep copy of a GameObject with its children and components. Fields are
    // copied (public and private); references into the copied hierarchy point at the copies; arrays
    // and [Serializable] non-engine objects (lists, tables, plain data classes) are copied too.
    static class Cloner
    {
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, bool> plainTypes = new Dictionary<Type, bool>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.RawClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(source.transform, null, map, pairs);
            foreach (var p in pairs) CopyFields(p.Value, p.Value.GetType(), map);
            foreach (var p in pairs) p.Value.OnCloned();
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            var added = new List<Component>();
            foreach (var p in pairs) added.Add(p.Value);
            Host.ComponentsAdded(added);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(Transform src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.gameObject.name);
            go.tag = src.gameObject.tag;
            go.layer = src.gameObject.layer;
            go.SetActiveRaw(src.gameObject.activeSelf);
            var t = go.transform;
            t.SetParentRaw(parent);
            t.localPosition = src.localPosition;
            t.localRotation = src.localRotation;
            t.localScale = src.localScale;
            map[src.gameObject] = go;
            map[src] = t;
            foreach (var c in src.gameObject.components)
            {
                if (c is Transform || c.destroyed) continue;
                // RawClone copies every field, so private and non-serialized fields of the copy
                // keep the original's values, and Cloner later remaps references in them as well.
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // initial values.
                var copy = (Component)c.RawClone();
                go.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.children) if (!child.destroyed) CopyTree(child, t, map, pairs);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsPointer && !f.FieldType.IsByRefLike) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object target, Type type, Dictionary<object, object> map)
        {
            foreach (var f in Fields(type))
            {
                if (IsPlain(f.FieldType)) continue;
                object value = f.GetValue(target);
                object copy = Copy(value, map);
                if (!ReferenceEquals(copy, value)) f.SetValue(target, copy);
            }
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : value;
            Type t = value.GetType();
            if (IsPlain(t)) return value;
            if (!t.IsValueType && map.TryGetValue(value, out var done)) return done;
            if (t.IsArray)
            {
                var a = (System.Array)value;
                var c = (System.Array)a.Clone();
                map[value] = c;
                if (a.Rank == 1 && !IsPlain(t.GetElementType()))
                    for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), map), i);
                return c;
            }
            object copy = memberwiseClone.Invoke(value, null);
            if (!t.IsValueType) map[value] = copy;
            CopyFields(copy, t, map);
            return copy;
        }

        // Values shared by the copy as they are: immutable or not serializable.
        static bool IsPlain(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (plainTypes.TryGetValue(t, out bool plain)) return plain;
            plainTypes[t] = true; // guards recursion
            if (typeof(Object).IsAssignableFrom(t) || t.IsArray || t == typeof(object) || t.IsInterface)
                plain = false;
            else if (typeof(Delegate).IsAssignableFrom(t) || typeof(MemberInfo).IsAssignableFrom(t) || t.IsPointer)
                plain = true;
            else if (t.IsAbstract)
                plain = false; // decided by the runtime type of the value
            else if (t.IsValueType)
            {
                plain = true;
                foreach (var f in Fields(t)) if (!IsPlain(f.FieldType)) { plain = false; break; }
            }
#pragma warning disable SYSLIB0050
            else plain = (t.Attributes & TypeAttributes.Serializable) == 0;
#pragma warning restore SYSLIB0050
            return plainTypes[t] = plain;
        }
    }
}
