// Stand-ins for Unity's UI widgets, events, scene loading and the ads namespace: plain state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> mListeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            mListeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            mListeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction listener in mListeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame: every object not kept by DontDestroyOnLoad is destroyed.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sSceneToLoad = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}
