// Stand-in for the Unity engine's player loop: scene registry, message dispatch by name, Awake/Start/Update order, timers, coroutines, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool makingPrefab;
        internal static bool building;

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Unregister(GameObject g) { objects.Remove(g); }
        // drops everything without messages; old references then compare equal to null
        internal static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear();
        }
        internal static List<GameObject> All() { return objects.Where(g => g.inScene).ToList(); }
        internal static List<GameObject> Roots() { return objects.Where(g => g.inScene && g.transform.parent == null).ToList(); }
        internal static void SetPrefab(GameObject g, bool prefab)
        {
            g.isPrefab = prefab;
            foreach (var c in g.transform.children) SetPrefab(c.gameObject, prefab);
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type t;
            if (typeCache.TryGetValue(name, out t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) break;
            }
            typeCache[name] = t;
            return t;
        }
    }

    internal static class Loop
    {
        internal class Timer { public string method; public float at; public bool cancelled; }

        internal static bool inFrame, loading;
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static string pendingLevel;

        internal static void Reset() { pendingDestroy.Clear(); pendingLevel = null; inFrame = false; loading = false; Scene.building = false; Scene.makingPrefab = false; }

        // ---- reflection dispatch ----
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int, bool), MethodInfo> methodCache = new Dictionary<(Type, string, int, bool), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argc, bool loose)
        {
            var key = (type, name, argc, loose);
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var ms = t.GetMethods(Flags).Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
                m = ms.FirstOrDefault(x => x.GetParameters().Length == argc);
                if (m == null && loose) m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
            }
            methodCache[key] = m;
            return m;
        }

        /// <summary>
        /// A failing call is reported as one printed line with the first stack frame, while Unity
        /// logs the exception with its full stack trace.
        /// </summary>
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var where = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Host.Print(e.GetType().Name + ": " + e.Message + " " + where);
        }

        // invoke a method by name; returns its result (null if missing or it threw)
        internal static object Invoke(object target, string name, object[] args, bool loose = true)
        {
            var m = FindMethod(target.GetType(), name, args.Length, loose);
            if (m == null) return null;
            return InvokeMethod(target, m, args);
        }
        static object InvokeMethod(object target, MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            try
            {
                if (ps.Length == 0) return m.Invoke(target, null);
                var a = (object[])args.Clone();
                for (int i = 0; i < ps.Length; i++)
                    if (a[i] is IConvertible && !ps[i].ParameterType.IsInstanceOfType(a[i]) && ps[i].ParameterType.IsPrimitive)
                        a[i] = Convert.ChangeType(a[i], ps[i].ParameterType);
                return m.Invoke(target, a);
            }
            catch (Exception e) { Report(e); return null; }
        }

        // a lifecycle/message call: IEnumerator results become coroutines, like Unity
        internal static bool Call(Component c, string name, params object[] args)
        {
            return Call(c, name, args, true);
        }
        internal static bool Call(Component c, string name, object[] args, bool loose)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || c.destroyed) return false;
            var m = FindMethod(c.GetType(), name, args.Length, loose);
            if (m == null) return false;
            var r = InvokeMethod(c, m, args);
            if (r is IEnumerator e && !c.destroyed) mb.StartCoroutine(e);
            return true;
        }

        // send to every MonoBehaviour on the object
        internal static bool Message(GameObject g, string name, object[] args, bool loose)
        {
            bool any = false;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Call(c, name, args, loose)) any = true;
            return any;
        }

        // ---- life cycle ----
        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (!(c is MonoBehaviour)) { c.Awaken(); return; }
            Call(c, "Awake");
            if (((Behaviour)c).enabledFlag && c.go.live && !c.destroyed) Call(c, "OnEnable");
        }
        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (var ch in g.transform.children.ToArray())
                foreach (var x in Subtree(ch.gameObject)) yield return x;
        }
        internal static void WakeTree(GameObject g)
        {
            foreach (var x in Subtree(g).ToList())
            {
                if (!x.live) continue;
                foreach (var c in x.components.ToArray()) Wake(c);
            }
        }
        internal static List<GameObject> LiveTree(GameObject g) { return Subtree(g).Where(x => x.live).ToList(); }
        internal static void Activate(List<GameObject> now)
        {
            foreach (var x in now)
            {
                if (!x.live) continue;
                foreach (var c in x.components.ToArray())
                {
                    if (!c.awoken) Wake(c);
                    else if (c is MonoBehaviour mb && mb.enabledFlag) Call(c, "OnEnable");
                }
            }
        }
        internal static void Deactivate(List<GameObject> was)
        {
            foreach (var x in was)
            {
                foreach (var c in x.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    mb.StopCoroutines();
                    if (mb.awoken && mb.enabledFlag) Call(c, "OnDisable");
                }
            }
        }

        internal static void ScheduleDestroy(Object o, float at) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = Subtree(g).ToList();
                foreach (var x in tree)
                    foreach (var c in x.components.ToArray()) EndComponent(c, x.activeInHierarchy);
                foreach (var x in tree) { x.destroyed = true; Scene.Unregister(x); }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                g.transform.parentT = null;
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity logs an error for
                // it.
                if (c is Transform) return; // a Transform goes only with its GameObject
                EndComponent(c, c.go != null && c.go.activeInHierarchy);
                c.go?.components.Remove(c);
            }
            else o.destroyed = true;
        }
        static void EndComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken && !c.go.isPrefab)
            {
                if (active && mb.enabledFlag) Call(c, "OnDisable");
                Call(c, "OnDestroy");
                mb.StopCoroutines();
                mb.CancelTimers();
            }
            c.destroyed = true;
        }

        // ---- the frame ----
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in Scene.All())
                if (g.activeInHierarchy)
                    foreach (var c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }
        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.awoken && mb.go.live; }

        static void Each(string message, bool needStarted)
        {
            foreach (var mb in Behaviours())
                if (Runs(mb) && (!needStarted || mb.started)) Call(mb, message);
        }

        internal static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            // Every frame has the same fixed length set by the host, whereas Unity measures the
            // real time that has passed since the last frame.
            Time.deltaTime = Host.FrameTime;
            try
            {
                foreach (var mb in Behaviours())
                    if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
                // FixedUpdate runs exactly once per frame with the frame's delta, whereas Unity
                // runs it on its own fixed timestep, which can be zero or several times in one
                // frame.
                Each("FixedUpdate", true);
                Physics.Step(Time.deltaTime);
                Each("Update", true);
                RunTimers();
                RunCoroutines();
                Each("LateUpdate", true);
                GUI.BeginPass();
                // OnGUI runs once per frame here, while Unity calls it several times per frame,
                // once for layout, once for repaint and once for each input event.
                Each("OnGUI", true);
                GUI.EndPass();
                RunDestroys();
            }
            finally { inFrame = false; Time.Advance(Time.deltaTime); }
            if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; Application.Load(l); }
        }

        static void RunTimers()
        {
            foreach (var g in Scene.All())
                foreach (var c in g.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.timers.Count == 0 || mb.destroyed) continue;
                    foreach (var t in mb.timers.OrderBy(x => x.at).ToList())
                    {
                        if (t.cancelled || mb.destroyed || t.at > Time.time + 1e-4f) continue;
                        t.cancelled = true; mb.timers.Remove(t);
                        Invoke(mb, t.method, new object[0], false);
                    }
                }
        }

        static void RunCoroutines()
        {
            foreach (var g in Scene.All())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.coroutines.Count == 0) continue;
                    foreach (var co in mb.coroutines.ToList())
                    {
                        if (co.done || mb.destroyed || !mb.go.live) continue;
                        if (co.yieldedFrame >= Time.frameCount) continue;
                        if (co.waiting is WaitForSeconds && Time.time + 1e-4f < co.resumeAt) continue;
                        if (co.waiting is Coroutine inner && !inner.done) continue;
                        // Any yielded value other than WaitForSeconds, a Coroutine or an
                        // IEnumerator only waits for the next frame, as null does, whereas Unity
                        // waits longer for objects such as WaitForEndOfFrame or an AsyncOperation.
                        Step(co);
                    }
                    mb.coroutines.RemoveAll(x => x.done);
                }
            }
        }

        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; co.owner.coroutines.Remove(co); return; }
            co.waiting = co.routine.Current;
            co.yieldedFrame = Time.frameCount;
            if (co.waiting is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            if (co.waiting is IEnumerator nested) co.waiting = co.owner.StartCoroutine(nested);
        }

        static void RunDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToList();
            foreach (var p in due) pendingDestroy.Remove(p);
            foreach (var p in due) DestroyNow(p.Key);
        }

        // ---- level load ----
        internal static void ClearScene(bool keepDontDestroy)
        {
            foreach (var g in Scene.Roots())
                if (!(keepDontDestroy && g.dontDestroy)) DestroyNow(g);
            pendingDestroy.RemoveAll(p => p.Key.destroyed);
        }
        internal static void Build(Action setup)
        {
            Scene.building = true;
            try { setup(); }
            finally { Scene.building = false; }
            foreach (var g in Scene.All())
                if (g.live) foreach (var c in g.components.ToArray()) Wake(c);
        }
    }
}
