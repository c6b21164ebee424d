/*
 * Connects the chest list to the reel window: LoadReel fills the reel for the chosen chest,
 * activates it and starts a spin straight away.
 */
using UnityEngine;
using UnityEngine.UI;
using Tanks.Audio;
using Tanks.Utilities;

public class ChestsPage : MonoBehaviour
{
    [SerializeField]
    private ChestReelWindow mChestPage;
    [SerializeField]
    private ChestViewWindow mChestViewPage;

    public ChestReelWindow GetPage()
    {
        return mChestPage;
    }

    public ChestViewWindow GetViewPage()
    {
        return mChestViewPage;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {

    }

    public void LoadReel(ChestReference chest, bool multiSpin = false)
    {
        // The reel is loaded before activation, because its Update reads the chest as soon as it
        // is active. Only a single spin plays the chest's open sound.
        ChestReelWindow reelWindow = GetPage();
        reelWindow.LoadReel(chest);
        reelWindow.gameObject.SetActive(true);
        if (multiSpin)
        {
            reelWindow.SpinCount();
        }
        else
        {
            reelWindow.Spin();
            UIAudioManager.Instance.PlayButtonEffect(chest.GetOpenSound());
        }
    }
}
