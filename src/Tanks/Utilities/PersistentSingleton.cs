/*
 * Keeps one instance of the component type T alive across scene loads. Reading Instance while none
 * is held clones the Resources asset named after T's type. Awake registers the waking instance
 * when no other is held, and destroys the whole GameObject of any duplicate.
 */
using UnityEngine;

namespace Tanks.Utilities
{
    /// <summary>
    /// One kept instance of T; when none exists, Instance instantiates the prefab Resources/&lt;T's name&gt;.
    /// </summary>
    public abstract class PersistentSingleton<T> : MonoBehaviour where T : PersistentSingleton<T>
    {
        public static T s_Instance;

        public static bool s_InstanceExists
        {
            get { return s_Instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = Instantiate(Resources.Load<T>(typeof(T).Name));
                }
                return s_Instance;
            }
        }

        protected virtual void Awake()
        {
            if (s_Instance != null && s_Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            s_Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
