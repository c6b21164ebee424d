// Stand-in for Unity's GameObject: components, activation (with the messages it sends), layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mInScene;
        internal bool mKept;
        internal bool mActiveSelf = true;
        private readonly Transform mTransform;

        /// <summary>
        /// A plain field with no range check, whereas Unity's layer property accepts only 0 to 31
        /// and reports an error for other values.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true, false)
        {
        }

        internal GameObject(string name, bool inScene, bool rectTransform)
        {
            this.name = name;
            mTransform = rectTransform ? new RectTransform() : new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (inScene)
            {
                mInScene = true;
                Scene.Add(this);
            }
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        /// <summary>
        /// Internal here, whereas Unity's GameObject.activeInHierarchy is public, so game code here
        /// can read only activeSelf.
        /// </summary>
        internal bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
        }

        // In the scene, not destroyed and active: the object gets messages.
        internal bool Live
        {
            get { return mInScene && !mDestroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf != value)
            {
                Scene.Change(this, delegate { mActiveSelf = value; });
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.mGameObject = this;
            mComponents.Add(component);
            if (Live)
            {
                Scene.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in mComponents)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        // This object and every descendant, parents first.
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> list = new List<GameObject>();
            AddHierarchy(list);
            return list;
        }

        void AddHierarchy(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in mTransform.mChildren)
            {
                child.gameObject.AddHierarchy(list);
            }
        }
    }
}
