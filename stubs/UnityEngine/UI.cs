// A stand-in for the Unity engine, not Unity: the UI and scene types that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's builders, one for each scene name, each making what that scene holds
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string activeScene;
        internal static string requested;

        // Loads at the end of the running frame, or at once when the host asks between frames
        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
            // Unity finishes a load in the next frame, not at once.
            if (!Engine.inFrame)
            {
                Engine.LoadRequested();
            }
        }
    }
}
