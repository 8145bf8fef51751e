// Stand-in for Unity's object model (Object, GameObject, components, transforms, life cycle, Instantiate, Destroy); no rendering/audio/physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name;
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !this;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, position, rotation);

        public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Engine.Find<T>(includeInactive);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool active = true, dontDestroy;
        public string tag { get; set; } = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new RectTransform());
            foreach (Type t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return transform;
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public Component GetComponent(Type t) => comps.FirstOrDefault(c => t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Engine.Walk(this, g => { if (includeInactive || g.activeInHierarchy) list.AddRange(g.comps.OfType<T>()); });
            return list.ToArray();
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null) return found;
                }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken, live, started;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go != null && awoken && go.activeInHierarchy) Engine.SetLive(this, value);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, root = routine };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.owner == this && c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate, frame = Time.frameCount });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { Engine.assets.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t)
        {
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            so.name = t.Name;
            return so;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position, s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            Engine.Refresh(gameObject);
        }
        internal void Link(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        List<Transform> Siblings => parentT?.children ?? Engine.objects.Where(g => g.transform.parentT == null).Select(g => g.transform).ToList();
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            List<Transform> list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, pivot = new Vector2(0.5f, 0.5f), anchoredPosition;
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float due;
        internal int frame, tick;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> assets = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<(Object obj, float due)> doomed = new List<(Object, float)>();
        internal static int tick;
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; public int frame; }

        internal static void Walk(GameObject g, Action<GameObject> visit)
        {
            visit(g);
            foreach (Transform c in g.transform.children.ToList()) Walk(c.gameObject, visit);
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static bool Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return false;
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return false;
            object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            if (r is IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            return true;
        }

        internal static void SetLive(Behaviour b, bool on)
        {
            b.live = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        // Brings every object under root in line with its activeInHierarchy: Awake/OnEnable or OnDisable and coroutines stopped.
        internal static void Refresh(GameObject root) => Walk(root, g =>
        {
            foreach (Behaviour b in g.comps.OfType<Behaviour>().ToList())
            {
                if (b.destroyed || b.go != g) continue;
                if (g.activeInHierarchy)
                {
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    if (b.enabledFlag && !b.live && g.activeInHierarchy && !b.destroyed) SetLive(b, true);
                }
                else
                {
                    coroutines.RemoveAll(c => c.owner == b);
                    if (b.live) SetLive(b, false);
                }
            }
        });

        internal static T[] Find<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && (includeInactive || g.activeInHierarchy))
                {
                    if (g is T t) list.Add(t);
                    list.AddRange(g.comps.OfType<T>());
                }
            if (includeInactive) list.AddRange(assets.OfType<T>().Where(a => !a.destroyed));
            return list.ToArray();
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                var all = new List<GameObject>();
                Walk(g, all.Add);
                foreach (GameObject x in all)
                    foreach (Behaviour b in x.comps.OfType<Behaviour>().ToList())
                        if (b.live) SetLive(b, false);
                foreach (GameObject x in all)
                    foreach (Component c in x.comps.ToList())
                    {
                        if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                        Forget(c);
                    }
                foreach (GameObject x in all) { x.destroyed = true; objects.Remove(x); }
                g.transform.Link(null);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b)
                {
                    if (b.live) SetLive(b, false);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                Forget(c);
                c.go.comps.Remove(c);
            }
            else if (!(obj is Component)) { obj.destroyed = true; assets.Remove(obj); }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            coroutines.RemoveAll(k => k.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        // Runs a coroutine until its next yield and records what it waits for.
        internal static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator e) { c.stack.Push(e); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                c.tick = tick;
                if (y is WaitForSeconds w) c.due = Time.time + w.seconds;
                if (y is WaitForSecondsRealtime r) c.due = Time.unscaledTime + r.seconds;
                return;
            }
        }

        internal static void Resume(Func<Coroutine, bool> ready)
        {
            tick++;
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && c.tick < tick && c.owner && ready(c)) Step(c);
        }

        internal static bool ReadyInUpdate(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.time >= c.due,
            WaitForSecondsRealtime _ => Time.unscaledTime >= c.due,
            WaitForEndOfFrame _ => false,
            WaitForFixedUpdate _ => false,
            Coroutine other => other.done,
            _ => c.frame < Time.frameCount,
        };

        internal static void Broadcast(string message)
        {
            foreach (GameObject g in objects.ToList())
                foreach (Component c in g.comps.ToList())
                    if (c is MonoBehaviour b && b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, message);
        }

        internal static void RunStarts()
        {
            foreach (GameObject g in objects.ToList())
                foreach (Component c in g.comps.ToList())
                    if (c is MonoBehaviour b && b.awoken && !b.started && b.isActiveAndEnabled && !b.destroyed)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time || i.frame >= Time.frameCount) continue;
                if (i.rate >= 0) i.due += i.rate; else invokes.Remove(i);
                if (i.owner) Method(i.owner.GetType(), i.method, 0)?.Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static void RunDestroys()
        {
            foreach (var d in doomed.ToList())
                if (d.due <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
        }

        // Instantiate: deep clone of a GameObject tree (or of a component's object), references inside the tree remapped.
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)typeof(Object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.id = ++Object.nextId;
                copy.name = original.name + "(Clone)";
                assets.Add(copy);
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            root.transform.Link(parent);
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            else if (parent == null) root.transform.position = src.transform.position;
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = g;
            Transform st = src.transform, gt = g.transform;
            gt.localPosition = st.localPosition; gt.localScale = st.localScale; gt.localRotation = st.localRotation;
            if (st is RectTransform sr && gt is RectTransform gr) { gr.sizeDelta = sr.sizeDelta; gr.pivot = sr.pivot; gr.anchoredPosition = sr.anchoredPosition; }
            foreach (Component c in src.comps)
            {
                Component n = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) g.Attach(n);
                if (n is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, map).transform.Link(g.transform);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (engine || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (!typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false));

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object n) ? n : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) list.Add(Remap(x, map));
                    return list;
                case Delegate d:
                    return d.Target is Object t && map.TryGetValue(t, out Object nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
            }
            Type type = v.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = Activator.CreateInstance(type, true);
            CopyFields(v, copy, map);
            return copy;
        }

        internal static void Clear()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            foreach (Object a in assets) a.destroyed = true;
            objects.Clear(); assets.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
        }
    }
}
