// The start: does Unity's part (the scene set-ups and the frame loop) and reads the user from standard input.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static string PrefsFile = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        public static int Main(string[] args)
        {
            bool viewer = args.Length > 0 && args[0] == "viewer";
            PlayerPrefs.LoadFrom(PrefsFile);
            Host.Reset();
            Scenes.Register();
            Application.LoadLevel(viewer ? Scenes.Viewer : Scenes.First);
            Host.Frame();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try { Commands.Run(line); }
                catch (Exception e) { Host.Print("error: " + e.Message); }
                if (Application.QuitCalled) break;
            }
            PlayerPrefs.SaveTo(PrefsFile);
            return 0;
        }
    }
}
