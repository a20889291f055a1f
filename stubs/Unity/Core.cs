// Stand-in for the Unity engine's object model (UnityEngine namespace): objects, components,
// transforms, behaviours and the messages Unity sends them, written from how the game's scripts use
// them. Engine is the host's side: it loads scenes built in code and runs frames. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// These attributes are bare markers that nothing in the stub reads. In Unity,
    /// ExecuteInEditMode makes a script run in the editor, and HideInInspector hides a field from
    /// the Inspector.
    /// </summary>
    public class ExecuteInEditMode : Attribute { }
    public class HideInInspector : Attribute { }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This stub gives the bare name, unlike Unity, whose ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Instantiate(original, position, rotation);
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string can be set as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform.
                t.TakeOver(transform);
                components.Remove(transform);
                transform = t;
            }
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    received |= Engine.Call(c, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, enabledSent, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject != null) Engine.Refresh(gameObject);
            }
        }

        internal bool live => enabledSent && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void TakeOver(Transform old)
        {
            parentField = old.parentField;
            parentField?.children[parentField.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform child in children) child.parentField = this;
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
        }

        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.Refresh(gameObject);
        }

        public Transform root => parentField is null ? this : parentField.root;
        Vector3 lossyScale => parentField is null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

        public Vector3 position
        {
            get => parentField is null ? localPosition : parentField.position + parentField.rotation * Vector3.Scale(parentField.lossyScale, localPosition);
            set
            {
                if (parentField is null) { localPosition = value; return; }
                Vector3 s = parentField.lossyScale, l = Quaternion.Inverse(parentField.rotation) * (value - parentField.position);
                localPosition = new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentField is null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// This stub treats anchoredPosition as the local position and ignores anchors and pivot,
        /// unlike Unity, where it is the pivot's position measured from the anchors' reference
        /// point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
    }

    /// <summary>The host's side of the engine: scenes, frames and the objects they hold.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int activeScene = -1, pendingScene = -1;
        static int building;

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Destroys the objects there are and builds the scene anew.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject o in objects.ToArray()) Kill(o);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Physics.Clear();
            activeScene = index;
            pendingScene = -1;
            building++;
            try { scenes[index](); }
            finally { building--; }
            foreach (GameObject o in objects.ToArray())
                if (o.transform.parent is null) Refresh(o);
            Time.deltaTime = Time.timeScale / Time.fps;
        }

        /// <summary>Runs one frame of 1/30 s of scaled time, its step fixed before the commands typed ahead of it.</summary>
        public static void Frame()
        {
            Input.BeginFrame();
            RunStarts();
            // In this stub, FixedUpdate and the physics step run exactly once per frame. Unity
            // runs them once per fixed timestep, which can be zero or several times in a frame.
            foreach (Behaviour b in Live()) Call(b, "FixedUpdate", null);
            Physics.Step();
            foreach (Behaviour b in Live())
            {
                if (!b.live) continue;
                StartOnce(b);
                Call(b, "Update", null);
            }
            foreach (Coroutine c in coroutines.ToArray()) Step(c);
            foreach (Camera cam in Live().OfType<Camera>())
            {
                // OnRenderImage gets a one-pixel source holding the global _globalColor and a
                // blank target, unlike Unity, which passes the camera's rendered image.
                var source = new RenderTexture { pixels = new[] { Shader.GetGlobalColor("_globalColor") } };
                cam.targetTexture = new RenderTexture();
                foreach (Component c in cam.gameObject.components.ToArray())
                    if (c is Behaviour b && b.live) Call(c, "OnRenderImage", null, source, cam.targetTexture);
            }
            foreach (Object o in destroyQueue.ToArray()) Kill(o);
            destroyQueue.Clear();
            if (pendingScene >= 0) LoadScene(pendingScene);
            // deltaTime is a fixed step whatever the real time taken, unlike Unity, which measures
            // how long the frame lasted.
            Time.deltaTime = Time.timeScale / Time.fps;
        }

        static void RunStarts()
        {
            List<Behaviour> fresh;
            while ((fresh = Live().Where(b => !b.started).ToList()).Count > 0)
                foreach (Behaviour b in fresh)
                    if (b.live) StartOnce(b);
        }

        static void StartOnce(Behaviour b)
        {
            if (b.started) return;
            b.started = true;
            Call(b, "Start", null);
        }

        internal static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (GameObject o in objects.ToArray())
                foreach (Component c in o.components)
                    if (c is Behaviour b && b.live) list.Add(b);
            return list;
        }

        /// <summary>Sends Awake, OnEnable and OnDisable where an object's state has changed.</summary>
        internal static void Refresh(GameObject o)
        {
            if (building > 0 || o.destroyed) return;
            foreach (Component c in o.components.ToArray())
            {
                if (c is not Behaviour b || b.destroyed) continue;
                bool active = o.activeInHierarchy;
                if (active && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
                if (active && b.enabled && !b.enabledSent && !b.destroyed) { b.enabledSent = true; Call(b, "OnEnable", null); }
                else if ((!o.activeInHierarchy || !b.enabled) && b.enabledSent) { b.enabledSent = false; Call(b, "OnDisable", null); }
            }
            foreach (Transform child in o.transform.children.ToArray()) Refresh(child.gameObject);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name + args)] = m;
        }

        /// <summary>Calls a message on a component, logging what it throws as Unity does.</summary>
        internal static bool Call(Component c, string name, object value, params object[] more)
        {
            object[] args = more.Length > 0 ? more : value == null ? Array.Empty<object>() : new[] { value };
            MethodInfo m = Find(c.GetType(), name, args.Length) ?? (args.Length == 1 ? Find(c.GetType(), name, 0) : null);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }
            if (c.routine.Current is WaitForSeconds w) c.wait = w.seconds;
            return true;
        }

        static void Step(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); return; }
            object current = c.routine.Current;
            if (current is WaitForSeconds && (c.wait -= current is WaitForSecondsRealtime ? 1 / Time.fps : Time.deltaTime) > 0) return;
            (current as WWW)?.Wait();
            if (!Advance(c)) coroutines.Remove(c);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = Clone(source, null, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally { building--; }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            foreach (Component c in source.components)
                map[c] = c is Transform && c.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(c.GetType());
            copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition;
                tt.localRotation = ft.localRotation;
                tt.localScale = ft.localScale;
            }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            // This stub copies every instance field, private or not and of any type, unlike
            // Unity's Instantiate, which carries over only serialized fields and leaves the rest
            // at their defaults.
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l) list.Add(Remap(item, map));
                    return list;
                case IDictionary d:
                    return Activator.CreateInstance(value.GetType(), d);
                default:
                    return value;
            }
        }

        // Host input: mouse button 0 and the pointer, in screen pixels, and the named axes.
        public static void Press(float x, float y) => Input.events.Enqueue((1, new Vector2(x, y)));
        public static void Move(float x, float y) => Input.events.Enqueue((0, new Vector2(x, y)));
        public static void Release() => Input.events.Enqueue((-1, Input.mousePosition));
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
    }
}
