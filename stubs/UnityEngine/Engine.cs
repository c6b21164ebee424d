// Stand-in for the Unity player loop: the host's calls (frames, keys, pause, quit, reset), Time, Input, Debug, Application.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// What the host (the example, a test) calls to play Unity's part.
    /// </summary>
    public static class Engine
    {
        internal static double sTime;
        internal static float sDeltaTime;
        internal static readonly HashSet<KeyCode> sPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> sFrameKeys = new HashSet<KeyCode>();
        internal static int sSceneToLoad = -1;

        // Plug-in stand-ins clear their static events and state here.
        internal static event Action OnReset;

        public static bool HasQuit { get; internal set; }

        // The index of the last scene SceneManager.LoadScene loaded, -1 for none.
        public static int LoadedScene { get; private set; } = -1;

        public static void Frame(float deltaTime)
        {
            sDeltaTime = deltaTime;
            sTime += deltaTime;
            sFrameKeys.Clear();
            sFrameKeys.UnionWith(sPressed);
            sPressed.Clear();
            Scene.RunPosted();
            Scene.RunCoroutines();
            foreach (MonoBehaviour behaviour in Scene.Behaviours())
            {
                if (!behaviour.mStarted && !behaviour.mDestroyed && behaviour.gameObject.Live)
                {
                    behaviour.mStarted = true;
                    Scene.Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Scene.Behaviours())
            {
                if (behaviour.mStarted && !behaviour.mDestroyed && behaviour.gameObject.Live)
                {
                    Scene.Send(behaviour, "Update");
                }
            }
            Scene.RunDestroys();
            if (sSceneToLoad >= 0)
            {
                LoadedScene = sSceneToLoad;
                sSceneToLoad = -1;
                foreach (GameObject gameObject in Scene.Objects())
                {
                    if (gameObject.transform.parent == null && !gameObject.mKept)
                    {
                        Scene.DestroyNow(gameObject);
                    }
                }
            }
            sFrameKeys.Clear();
        }

        public static void PressKey(KeyCode key)
        {
            sPressed.Add(key);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in Scene.Behaviours())
            {
                Scene.Send(behaviour, "OnApplicationPause", paused);
            }
        }

        public static void Reset()
        {
            Scene.Clear();
            Resources.Clear();
            sTime = 0;
            sDeltaTime = 0;
            sPressed.Clear();
            sSceneToLoad = -1;
            LoadedScene = -1;
            HasQuit = false;
            if (OnReset != null)
            {
                OnReset();
            }
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.sTime; }
        }

        public static float deltaTime
        {
            get { return Engine.sDeltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.sDeltaTime; }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.sFrameKeys.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + message);
        }
    }

    public static class Application
    {
        // This is the player, never the editor.
        public static bool isEditor
        {
            get { return false; }
        }

        // The bundle identifier of the player settings: Unity's default form, as this build sets none.
        public static string identifier
        {
            get { return "com.DefaultCompany.Tanks"; }
        }

        // The setting TANKS_DATA_PATH, read on each call; by default a folder under the user's home.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TANKS_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tanks");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Scene.Behaviours())
            {
                Scene.Send(behaviour, "OnApplicationQuit");
            }
            Engine.HasQuit = true;
        }

        // The device stand-in has no browser or store: it prints the URL.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
