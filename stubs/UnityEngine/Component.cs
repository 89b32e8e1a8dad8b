// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: shortcuts, enabled, Invoke timers, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        internal virtual void Awaken() { }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? objName : go.name; } set { if (go != null) go.name = value; else objName = value; } }
        /// <summary>
        /// Tags are compared as plain strings, so a tag never defined in the project just gives
        /// false here, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(string typeName) { return go.GetComponent(typeName); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }

        public Renderer renderer { get { return go.renderer; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Camera camera { get { return go.camera; } }
        public Animation animation { get { return go.animation; } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go == null || !go.live || !awoken || !(this is MonoBehaviour)) return;
                Loop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Loop.Timer> timers = new List<Loop.Timer>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { timers.Add(new Loop.Timer { method = methodName, at = Time.time + time }); }
        internal void CancelTimers() { foreach (var t in timers) t.cancelled = true; timers.Clear(); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            coroutines.Add(c);
            Loop.Step(c); // runs to the first yield right away, like Unity
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            var e = Loop.Invoke(this, methodName, new object[0]) as IEnumerator;
            return e == null ? null : StartCoroutine(e);
        }
        internal void StopCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object waiting;   // what the routine yielded last
        internal float resumeAt;
        internal int yieldedFrame;
    }
    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
