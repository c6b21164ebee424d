// Stand-in for Unity's Transform and RectTransform: parent and children, local and world pose (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
            set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        /// <summary>
        /// worldPositionStays is ignored here: the local pose is kept, so the world pose follows
        /// the new parent, unlike Unity, where true keeps the world pose instead.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Scene.Change(gameObject, delegate { Attach(parent); });
        }

        internal void Attach(Transform parent)
        {
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
