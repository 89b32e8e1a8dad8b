// Starts a scene through the example's set-ups, as the start does, for each test.
using System;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Play
    {
        // The game's settings (SET_arg's statics) as a new process has them, put back at every start.
        static readonly FieldInfo[] Settings = typeof(SET_arg).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
        static readonly object[] Fresh = Settings.Select(f => Copy(f.GetValue(null))).ToArray();
        static object Copy(object v) { return v is Array a ? a.Clone() : v; }

        // Fresh engine and saved data, then the scene; prefs are "key=value" pairs to save first.
        public static void Start(string scene, params string[] prefs)
        {
            Host.Reset();
            for (int i = 0; i < Settings.Length; i++) Settings[i].SetValue(null, Copy(Fresh[i]));
            PlayerPrefs.DeleteAll();
            foreach (string p in prefs)
            {
                int cut = p.IndexOf('=');
                PlayerPrefs.SetString(p.Substring(0, cut), p.Substring(cut + 1));
            }
            Scenes.Register();
            Application.LoadLevel(scene);
        }

        // As single play does: the local server started and joined, then the level loaded, its tank
        // made. `before` sets what an earlier scene left in the game's settings.
        public static GameObject Level(string level, Action before, params string[] prefs)
        {
            Start("none", prefs);
            before?.Invoke();
            TNServerInstance.Start(5127, 0, 0, "server.dat");
            TNManager.Connect("127.0.0.1:5127");
            TNManager.JoinChannel(1, level);
            Do("wait 0.1");
            return Player_control.local_player.gameObject;
        }

        // A new start of the game that keeps the saved data, as the start does from its prefs file.
        public static void Restart(string scene)
        {
            Host.Reset();
            for (int i = 0; i < Settings.Length; i++) Settings[i].SetValue(null, Copy(Fresh[i]));
            Application.LoadLevel(scene);
        }

        public static void Do(params string[] lines)
        {
            foreach (string l in lines) Commands.Run(l);
        }

        public static T Get<T>(string path) where T : Component
        {
            return GameObject.Find(path).GetComponent<T>();
        }
    }
}
