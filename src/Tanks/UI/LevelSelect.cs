using UnityEngine;

namespace Tanks.UI
{
    /// <summary>
    /// The level-select screen: holds the zero-based index of the selected level.
    /// </summary>
    public class LevelSelect : MonoBehaviour
    {
        private int mCurrentSelectedIndex;

        public int GetCurrentSelectedIndex()
        {
            return mCurrentSelectedIndex;
        }

        public void SelectLevelByIndex(int index)
        {
            mCurrentSelectedIndex = index;
        }
    }
}
