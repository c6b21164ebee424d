// Stand-in for the SA.Common plug-in library's Singleton<T>: a MonoBehaviour whose Instance makes its own kept
// GameObject when none exists.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sInstance;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(sInstance.gameObject);
                }
                return sInstance;
            }
        }
    }
}
