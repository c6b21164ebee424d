/*
 * Shows one objective row with its number and description text, and ReplaceText can later
 * overwrite that description.
 */
using Tanks.Rules.SinglePlayer.Objectives;
using UnityEngine;
using UnityEngine.UI;

    public class LevelUiObjective : MonoBehaviour
    {
        [SerializeField]
        private Text mObjectiveIndexText = null;

        [SerializeField]
        private Text mObjectiveText      = null;

        public void Setup( Objective obj, int index )
        {
            mObjectiveIndexText.text = index.ToString();

            mObjectiveText.text = obj.objectiveDescription;
            // Primary objectives are tinted orange and others white.
            mObjectiveText.color = obj.isPrimaryObjective ? new Color( 1, 0.7f, 0, 1 ) : Color.white;
        }

        public void ReplaceText( string text )
        {
            mObjectiveText.text = text;
        }
    }
