/*
 * Each frame, reapplies the local rotation as world rotation and the start offset from the
 * parent's position, so the element never turns with its parent.
 */
using UnityEngine;
namespace Tanks.UI
{
    public partial class UIDirectionControl : MonoBehaviour
    {
        Quaternion m_RelativeRotation;
        [SerializeField] protected bool m_UseRelativePosition = true;
        [SerializeField] protected bool m_UseRelativeRotation = true;
        private void Start()
        {
            m_RelativePosition = transform.localPosition;
            m_RelativeRotation = transform.localRotation;
        }
        private void Update()
        {
            if (m_UseRelativeRotation)
                transform.rotation = m_RelativeRotation;
            // The offset is added unrotated and unscaled, as a fixed world-space offset.
            if (m_UseRelativePosition)
                transform.position = transform.parent.position + m_RelativePosition;
        }
    }
}
