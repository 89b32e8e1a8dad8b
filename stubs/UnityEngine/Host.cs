// Host side of the Unity engine stand-in: what the console start and the tests use to drive the simulated engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static float FrameTime = 0.02f;
        public static List<string> Output = new List<string>();
        public static event Action Resetting;

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Output.Add(line);
        }

        // empty scene, time 0, input cleared; PlayerPrefs are kept
        public static void Reset()
        {
            Loop.Reset();
            Scene.Clear();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Physics.Reset();
            Application.Reset();
            Screen.Reset();
            Output.Clear();
            Resetting?.Invoke();
        }

        public static void Frame() { Loop.Frame(); }

        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time <= end + 1e-4f) Loop.Frame();
        }

        public static GameObject Prefab(string name)
        {
            Scene.makingPrefab = true;
            try { return new GameObject(name); }
            finally { Scene.makingPrefab = false; }
        }

        public static void ClickGui(string label) { GUI.clickLabel = label; }

        public static void Send(GameObject go, string method, params object[] args)
        {
            if (go == null) return;
            Loop.Message(go, method, args ?? new object[0], false);
        }

        public static void SendToAll(string method, params object[] args)
        {
            foreach (var g in Scene.All())
                if (g.activeInHierarchy) Loop.Message(g, method, args ?? new object[0], false);
        }
    }
}
