// Stand-in for the Unity engine's Application: level loading through Host.Scenes, Quit/OpenURL recorded and printed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; private set; } = "";
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static bool QuitCalled;
        public static List<string> OpenedURLs = new List<string>();

        internal static void Reset()
        {
            loadedLevelName = "";
            runInBackground = false;
            targetFrameRate = -1;
            QuitCalled = false;
            OpenedURLs.Clear();
        }

        // inside a frame (or a load) the load happens at the end of the frame, like Unity; from the host it happens at once
        public static void LoadLevel(string name)
        {
            if (Loop.inFrame || Loop.loading) Loop.pendingLevel = name;
            else Load(name);
        }

        internal static void Load(string name)
        {
            Loop.loading = true;
            try
            {
                Loop.ClearScene(true);
                loadedLevelName = name;
                Host.Print("LoadLevel " + name);
                System.Action setup;
                if (Host.Scenes.TryGetValue(name, out setup)) Loop.Build(setup);
                else Host.Print("Scene " + name + " is not set up: left empty");
            }
            finally { Loop.loading = false; }
        }

        public static void Quit() { QuitCalled = true; Host.Print("Application.Quit"); }
        public static void OpenURL(string url) { OpenedURLs.Add(url); Host.Print("OpenURL " + url); }
    }
}
