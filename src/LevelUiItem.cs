/*
 * Drives one level button on the level-select screen. Setup stores the 1-based index, the owning
 * LevelSelect and the map details. From then on, Update polls every frame to toggle the selected,
 * locked and reached groups and hide the number of a locked level. A click calls back into
 * LevelSelect with the 0-based index.
 */
using Tanks.Data;
using Tanks.Map;
using Tanks.UI;
using Tanks.Utilities;


using UnityEngine;
using UnityEngine.UI;

    public class LevelUiItem : MonoBehaviour
    {
		[SerializeField]
		private Animator        mAnimator = null;

        [SerializeField]
        private Text            mLevelText = null;

		[SerializeField]
		private RectTransform 	mSelectedGroup  = null;

		[SerializeField]
		private RectTransform 	mReachedGroup  = null;

		[SerializeField]
		private RectTransform 	mLockedGroup  = null;


        private LevelSelect             mLevelSelect;
        private SinglePlayerMapDetails  mDetails;
        private int                     mLevelIndex;


		private bool isSelectedCached = false;
		/// <summary>
		/// Compares the 0-based selection with the 1-based index, e.g. level 3 is selected at index
		/// 2, and sets the animator's Selected flag only when the value changes.
		/// </summary>
		private bool IsSelected 
		{ 
			get { 
				bool _retVal = ( mLevelSelect.GetCurrentSelectedIndex () == mLevelIndex - 1 );
				if (_retVal != isSelectedCached)
				{
					isSelectedCached = _retVal;
					mAnimator.SetBool ("Selected", isSelectedCached);
				}

				return isSelectedCached;
			}
		}

		void Update()
		{	
			// Nothing runs until Setup has supplied the LevelSelect.
			if (mLevelSelect == null)
				return;
			// Track if level is selected.
			bool _isSelected = IsSelected;

			// Enabled/disable the selector to show if level is selected.
			if (mSelectedGroup.gameObject.activeSelf != _isSelected )
				mSelectedGroup.gameObject.SetActive (_isSelected);
			
			LevelData data = PlayerDataManager.s_Instance.GetLevelData( mDetails.id );

			// Count how many objective were completed.
			int _objectivesCompleted = 0;
			for (int i=0;i < data.objectivesAchieved.Count; i++)
			{
				if ( data.objectivesAchieved[i] )
					_objectivesCompleted ++;
			}


			// Show lock/reached group.

			bool _showLocked = (mDetails.medalCountRequired > PlayerDataManager.s_Instance.GetTotalMedalCount());

			if (mLockedGroup.gameObject.activeSelf != _showLocked)
				mLockedGroup.gameObject.SetActive (_showLocked);


			// Reached needs every objective achieved, at least one of them, and the level
			// unlocked, so a level with no objectives never shows as reached.
			bool _showReached = data.objectivesAchieved != null && (_objectivesCompleted == data.objectivesAchieved.Count) && !_showLocked && _objectivesCompleted != 0;

			mReachedGroup.gameObject.SetActive (_showReached);

			// hide the index of the mission if it's locked.
			if (mLevelText.gameObject.activeSelf != !_showLocked )
				mLevelText.gameObject.SetActive ( !_showLocked);
			
		}
	
		public void Setup( int levelIndex, LevelSelect levelSelect, SinglePlayerMapDetails details )
        {
            mLevelIndex     = levelIndex;
            mLevelSelect    = levelSelect;
            mDetails        = details;

			mLevelText.text = mLevelIndex.ToString();

            mLevelText.color = MapWorldMethods.GetWorldColor( mDetails.mapWorld );
        }

        public void OnTriggered()
        {
            // Converts back to the 0-based index that LevelSelect uses.
            mLevelSelect.SelectLevelByIndex( mLevelIndex - 1 );
        }
    }
