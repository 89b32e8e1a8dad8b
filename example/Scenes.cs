// The registry of scene set-ups that Application.LoadLevel asks for, and the small builders they share.
// A set-up holds just the objects the scripts look up or are handed; no art (a texture or clip is a
// blank placeholder).
using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public const string First = "Menu0";
        public const string Viewer = "viewer";

        public static void Register()
        {
            Host.Scenes[First] = Menu0;
            Host.Scenes["Menu1_START"] = Menu1_START;
            Host.Scenes[Viewer] = ModelViewer;
            RegisterNet();
            RegisterLevels();
            RegisterVs();
        }

        // An object at an absolute path such as "/UI Root/Panel/Label", parents made as needed; a
        // child is looked up under its parent, so one under a hidden panel is found too.
        public static GameObject Go(string path, params Type[] components)
        {
            int cut = path.LastIndexOf('/');
            if (cut <= 0) return Child(null, path.Substring(cut + 1), components);
            return Child(Go(path.Substring(0, cut)), path.Substring(cut + 1), components);
        }

        // A child by name under a parent (a root object when there is none), made if missing.
        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject go = parent == null ? GameObject.Find("/" + name) : parent.transform.FindChild(name)?.gameObject;
            if (go == null) go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            foreach (Type c in components) go.AddComponent(c);
            return go;
        }

        public static GameObject Hidden(string path, params Type[] components)
        {
            GameObject go = Go(path);
            go.SetActive(false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        // A field the editor would wire, private ones ([SerializeField]) included.
        public static void Wire(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public static Texture Blank(string name) { return new Texture { name = name }; }

        public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    }
}
