using UnityEngine;
namespace Tanks.UI
{
    public partial class UIDirectionControl
    {
        /// <summary>
        /// The local position captured at Start, reapplied in Update as an offset from the parent's world position.
        /// </summary>
        Vector3 m_RelativePosition;
    }
}
