/*
 * Compares the value from FenneRoNative.GetFuncA with runtime data entry 6 once at start. On a
 * mismatch it shows a localized warning whose two callbacks both open the store and quit, and
 * Escape then does the same.
 */
using UnityEngine;

public class Check : MonoBehaviour {

    bool mWrongAswer = false;

	// Use this for initialization
	void Start () {

        if(FenneRoNative.GetFuncA() != RuntimeData.Instance.GetData(6))
        {
            MainMenuUiMessageBox.Instance.ShowMessageBox(I2.Loc.ScriptLocalization.Get("Warning"),
                I2.Loc.ScriptLocalization.Get("APKCheckError"), MainMenuUiMessageBoxType.Message, DoQuit, DoQuit, false);

            mWrongAswer = true;
        }
	}
	
	// Update is called once per frame
	void Update () {

        // mWrongAswer is set only by a failed comparison, so Escape quits only after one.
        if(Input.GetKeyDown(KeyCode.Escape) && mWrongAswer)
        {
            DoQuit();
        }
	}

    static void DoQuit()
    {
        Utilities.OpenStore();

        Application.Quit();
    }
}
