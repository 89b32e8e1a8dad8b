// Starts a scene through the example's set-ups, as the start does, for each test.
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Play
    {
        // Fresh engine and saved data, then the scene; prefs are "key=value" pairs to save first.
        public static void Start(string scene, params string[] prefs)
        {
            Host.Reset();
            PlayerPrefs.DeleteAll();
            foreach (string p in prefs)
            {
                int cut = p.IndexOf('=');
                PlayerPrefs.SetString(p.Substring(0, cut), p.Substring(cut + 1));
            }
            Scenes.Register();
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
