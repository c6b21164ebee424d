using UnityEngine;

namespace Tanks.UI
{
    /// <summary>
    /// The level-select screen: holds the zero-based index of the selected level.
    /// </summary>
    public class LevelSelect : MonoBehaviour
    {
        private int m_CurrentSelectedIndex;

        public int GetCurrentSelectedIndex()
        {
            return m_CurrentSelectedIndex;
        }

        public void SelectLevelByIndex(int index)
        {
            m_CurrentSelectedIndex = index;
        }
    }
}
