// Stand-in for the Unity engine's GameObject: name, tag, layer, active state, components, Find by path/tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isPrefab;
        internal bool dontDestroy;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag is set that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any integer is kept as the layer here, while Unity allows only layers 0 to 31 and
        /// rejects other values.
        /// </summary>
        public int layer;

        public GameObject(string name)
        {
            objName = name;
            isPrefab = Scene.makingPrefab;
            AddInternal(new Transform());
            Scene.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get; private set; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool inScene { get { return !isPrefab && !destroyed; } }
        internal bool live { get { return inScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var was = Loop.LiveTree(this);
            activeSelfFlag = value;
            if (!inScene) return;
            if (value) Loop.Activate(Loop.LiveTree(this).Except(was).ToList());
            else Loop.Deactivate(was.Where(x => !x.activeInHierarchy).ToList());
        }

        public bool CompareTag(string t) { return tag == t; }

        internal void AddInternal(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform tr) transform = tr;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Scene.FindType(className)); }
        public Component AddComponent(Type type)
        {
            if (type == null) return null;
            var c = (Component)Activator.CreateInstance(type, true);
            AddInternal(c);
            // While a scene setup runs, Awake and OnEnable are held back until the whole setup has
            // finished, whereas Unity calls them as soon as a component is added to an active
            // object.
            if (live && !Scene.building) Loop.Wake(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(string typeName)
        {
            foreach (var c in components) if (!c.destroyed && c.GetType().Name == typeName) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var ch in g.transform.children) Collect(ch.gameObject, inactive, list);
        }

        // old shortcuts
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        // lookups over the scene
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.StartsWith("/"))
            {
                var parts = name.Substring(1).Split('/');
                foreach (var r in Scene.Roots())
                {
                    if (r.name != parts[0] || !r.activeInHierarchy) continue;
                    var t = parts.Length == 1 ? r.transform : r.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            int slash = name.IndexOf('/');
            if (slash > 0)
            {
                string first = name.Substring(0, slash), rest = name.Substring(slash + 1);
                foreach (var g in Scene.All())
                {
                    if (g.name != first || !g.activeInHierarchy) continue;
                    var t = g.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var g in Scene.All()) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Scene.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
