// Stand-in for the Unity engine's object copying (Object.Instantiate): copies a hierarchy with its components and serialized fields, re-pointing inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) { var asset = (Object)original.MemberwiseCloneObject(); asset.name = original.name + "(Clone)"; return asset; }

            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            bool wasPrefab = Scene.makingPrefab;
            Scene.makingPrefab = false;
            try { copy = CopyTree(src, null, map, pairs); }
            finally { Scene.makingPrefab = wasPrefab; }
            copy.name = src.name + "(Clone)";

            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            var t = copy.transform;
            t.lp = position ?? src.transform.position;
            t.lr = rotation ?? src.transform.rotation;
            t.ls = src.transform.lossyScale;
            if (!Scene.building) Loop.WakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var c = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            c.activeSelfFlag = g.activeSelfFlag;
            map[g] = c;
            map[g.transform] = c.transform;
            pairs.Add(new KeyValuePair<Component, Component>(g.transform, c.transform));
            if (parent != null) { c.transform.parentT = parent; parent.children.Add(c.transform); }
            foreach (var comp in g.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(comp.GetType(), true);
                c.AddInternal(nc);
                map[comp] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(comp, nc));
            }
            foreach (var ch in g.transform.children) CopyTree(ch.gameObject, c.transform, map, pairs);
            return c;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.lp = ft.lp; tt.lr = ft.lr; tt.ls = ft.ls;
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                CopyDeclared(t, from, to, map, 0);
            // each copied renderer gets its own material instance
            if (to is Renderer r && r.mat != null) r.mat = (Material)r.mat.MemberwiseCloneObject();
        }

        static void CopyDeclared(Type t, object from, object to, Dictionary<Object, Object> map, int depth)
        {
            bool ours = t.Assembly == stubs;
            foreach (var f in t.GetFields(Flags))
            {
                if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!ours && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                object v;
                if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out v)) f.SetValue(to, v);
            }
        }

        // copies a value the way serialization would; false for things that are not serialized (kept as constructed)
        static bool TryCopy(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            // A null field stays null in the copy, while Unity's serializer gives a null field of
            // a Serializable class type a new instance when it copies.
            if (v == null) return true;
            if (v is Object o)
            {
                Object m;
                result = !o.destroyed && map.TryGetValue(o, out m) ? m : v;
                return true;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return true;
            // Values nested past this depth are left as the new object constructed them, whereas
            // Unity's serializer stops only past ten levels of nesting.
            if (depth > 8) return false;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) { object e; if (TryCopy(arr.GetValue(i), type.GetElementType(), map, depth + 1, out e)) na.SetValue(e, i); }
                result = na;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) { object ce; nl.Add(TryCopy(e, type.GetGenericArguments()[0], map, depth + 1, out ce) ? ce : null); }
                result = nl;
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(type) || type.Assembly == stubs)
            {
                object n;
                try { n = Activator.CreateInstance(type, true); } catch { return false; }
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, v, n, map, depth + 1);
                result = n;
                return true;
            }
            return false;
        }
    }
}
