// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        // Unity's default: components of active objects only, this one and its descendants.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject child in mGameObject.Hierarchy())
            {
                if (!child.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in child.mComponents)
                {
                    if (component is T)
                    {
                        found.Add((T)(object)component);
                    }
                }
            }
            return found.ToArray();
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's Behaviour, which has an enabled flag. So no component
    /// here is ever switched off on its own.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal double mResumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }
}
