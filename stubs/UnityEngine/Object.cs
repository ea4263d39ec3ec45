// Stand-in for the Unity engine: Object (name, destroy, null semantics, Instantiate as a deep copy, finding live objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        [NonSerialized] internal bool destroyed;
        internal virtual string GetName() => _name;
        internal virtual void SetName(string v) => _name = v;
        public string name { get => GetName(); set => SetName(value); }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (obj) EngineLoop.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
        internal virtual void DestroyNow() => destroyed = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
        internal static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        static Object[] FindObjectsOfType(Type t)
        {
            if (t == typeof(GameObject)) return GameObject.live.Where(g => g.activeInHierarchy).ToArray();
            return GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.comps)
                .Where(c => t.IsInstanceOfType(c) && (c is not Behaviour b || b.enabled)).ToArray();
        }

        public static Object Instantiate(Object original) => Clone(original, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

        // Copies a GameObject (or a component's GameObject) with its components and children; references into the copied
        // hierarchy are pointed at the copies. Assets (anything else) are copied field by field.
        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (srcGo is null)
            {
                var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                map[original] = copy; CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var gos = new List<GameObject>();
            void Collect(GameObject g)
            {
                var n = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                map[g] = n; gos.Add(g);
                foreach (var c in g.comps) map[c] = (Object)Activator.CreateInstance(c.GetType(), true);
                foreach (var ch in g.transform.children) Collect(ch.gameObject);
            }
            Collect(srcGo);
            foreach (var kv in map) CopyFields(kv.Key, kv.Value, map);
            var root = (GameObject)map[srcGo];
            var rt = root.transform;
            rt.parentT = null;
            foreach (GameObject g in gos) GameObject.live.Add((GameObject)map[g]);
            root.name = srcGo.name + "(Clone)";
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            if (root.activeInHierarchy) root.Activate(true);
            return map[original];
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            // Copies every instance field except [NonSerialized], delegate and dictionary ones,
            // including private fields and auto-property backing fields, whereas Unity's
            // Instantiate copies only serialized fields and leaves private fields without
            // SerializeField at their defaults.
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(src);
                    if (v is IDictionary) continue;
                    f.SetValue(dst, Remap(v, map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var c = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
                return c;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var c = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) c.Add(Remap(e, map));
                return c;
            }
            return v;
        }
    }

}
