// Stand-in for the Unity engine: GameObject, Component, Behaviour and Transform (hierarchy, active state, components, messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal List<Component> comps = new List<Component>();
        internal Transform t;
        bool active = true;
        [NonSerialized] internal bool isAsset;
        string _tag = "Untagged";
        /// <summary>
        /// Any number is kept; Unity accepts only 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            t = new Transform(); t.go = this; comps.Add(t);
            live.Add(this);
            foreach (var c in components) AddComponent(c);
        }

        internal static GameObject CreateAsset(string name) { var g = new GameObject(name); live.Remove(g); g.isAsset = true; return g; }
        public GameObject gameObject => this;
        public Transform transform => t;
        /// <summary>
        /// Any string is taken; Unity throws when the tag is not defined in the project's tag
        /// settings.
        /// </summary>
        public string tag { get => _tag; set => _tag = value; }
        public bool activeSelf => active;
        internal bool CompareTag(string tag) => _tag == tag;
        public bool activeInHierarchy => active && !destroyed && !isAsset && (t.parentT is null || t.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Activate(!was);
        }

        // Sends the activation/deactivation messages through this object and its active children.
        internal void Activate(bool on)
        {
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) { if (on) mb.Wake(); else mb.Sleep(); }
            foreach (var ch in t.children.ToArray()) if (ch.go.active) ch.go.Activate(on);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) is null) AddComponent(r.type);
            if (type == typeof(Transform)) return t;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this; comps.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() => comps.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        internal Component[] GetComponents(Type type) => comps.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var r = new List<Component>();
            void Walk(GameObject g) { if (!includeInactive && !g.activeInHierarchy) return; r.AddRange(g.GetComponents(type)); foreach (var ch in g.t.children) Walk(ch.go); }
            Walk(this);
            return r.ToArray();
        }
        public T GetComponentInParent<T>() { for (var x = t; x is not null; x = x.parentT) { var c = x.go.GetComponent<T>(); if (c != null) return c; } return default; }

        public static GameObject Find(string name)
        {
            foreach (var g in live.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains('/')) { var p = name.TrimStart('/'); int i = p.IndexOf('/'); if (g.t.parentT is null && g.name == p.Substring(0, i)) { var f = g.t.Find(p.Substring(i + 1)); if (f && f.go.activeInHierarchy) return f.go; } }
                else if (g.name == name) return g;
            }
            return null;
        }
        /// <summary>
        /// A tag that no live active object carries gives null; Unity throws instead when the tag
        /// is not defined at all.
        /// </summary>
        public static GameObject FindWithTag(string tag) => live.FirstOrDefault(g => g._tag == tag && g.activeInHierarchy);
        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var ch in t.children.ToArray()) ch.go.DestroyNow();
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour mb) mb.Finish();
            foreach (var c in comps) c.destroyed = true;
            if (t.parentT is not null) t.parentT.children.Remove(t);
            destroyed = true;
            live.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override string GetName() => go is null ? base.GetName() : go.name;
        internal override void SetName(string v) { if (go is null) base.SetName(v); else go.name = v; }
        public GameObject gameObject => go;
        public Transform transform => go.t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) { go.DestroyNow(); return; }
            if (this is MonoBehaviour mb) mb.Finish();
            go.comps.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) mb.EnabledChanged(); }
        }
        public bool isActiveAndEnabled => _enabled && go is not null && go.activeInHierarchy;
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;
        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Valid(value); }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        static Quaternion Valid(Quaternion q) => Quaternion.Dot(q, q) < 1e-12f ? Quaternion.identity : q;

        public Vector3 position
        {
            get => parentT is null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? Valid(value) : Quaternion.Inverse(parentT.rotation) * Valid(value);
        }
        Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        internal Vector3 forward => rotation * Vector3.forward;
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Matrix4x4 localToWorldMatrix => parentT is null ? Matrix4x4.TRS(lp, lr, ls) : parentT.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                var inv = Quaternion.Inverse(lr);
                var m = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1 / ls.x, 1 / ls.y, 1 / ls.z)) * Matrix4x4.TRS(Vector3.zero, inv, Vector3.one) * Matrix4x4.TRS(-lp, Quaternion.identity, Vector3.one);
                return parentT is null ? m : m * parentT.worldToLocalMatrix;
            }
        }

        public Vector3 TransformPoint(Vector3 p) { var r = lp + lr * Vector3.Scale(ls, p); return parentT is null ? r : parentT.TransformPoint(r); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT is not null) p = parentT.InverseTransformPoint(p);
            var r = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(r.x / ls.x, r.y / ls.y, r.z / ls.z);
        }
        Vector3 TransformDirection(Vector3 d) => rotation * d;

        public bool IsChildOf(Transform p) { for (var t = this; t is not null; t = t.parentT) if (ReferenceEquals(t, p)) return true; return false; }
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.destroyed) p = null;
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
            }
            if (was != go.activeInHierarchy) go.Activate(!was);
        }
        public Transform root { get { var x = this; while (x.parentT is not null) x = x.parentT; return x; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public Transform Find(string path)
        {
            var x = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                if (part == "..") { x = x.parentT; if (x is null) return null; continue; }
                x = x.children.FirstOrDefault(c => c.go.name == part);
                if (x is null) return null;
            }
            return x;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? TransformDirection(v) : v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self)
        {
            if (space == Space.Self) lr = lr * Quaternion.AngleAxis(angle, axis); else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type t) { type = t; }
    }
}
