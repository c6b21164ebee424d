/*
 * Drives the chests page and its reel window frame by frame. Before each test the constructor
 * loads the page and transfer-manager prefabs, takes the window from the page and runs one frame.
 * Private fields are read and written by name through Get and Set, which lets Rigged fix the draw
 * and RunReel wait on the spin flag. The tests cover prices, payouts at the reel's stop, ten spins
 * resolved at once, cooldowns for each chest, the 3000-point bonus and the Epic chest, the
 * no-money path, and when Back is ignored.
 */
using System;
using System.Collections.Generic;
using Tanks.Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChestTests : World
{
    readonly ChestsPage mPage;
    readonly ChestReelWindow mWindow;
    /// <summary>
    /// The transfer manager is loaded so that the no-money path has currency pages to show.
    /// </summary>
    readonly MainMenuUiTransferManager mTransfer;

    public ChestTests()
    {
        mPage = Load<ChestsPage>("UI/ChestsPage");
        mTransfer = Load<MainMenuUiTransferManager>("UI/MainMenuUiTransferManager");
        mWindow = mPage.GetPage();
        // One frame lets the loaded objects start before any test touches them.
        Frames(1);
    }

    static ChestReference Chest(string name)
    {
        return Chests.Instance.GetChestReference(name);
    }

    // The chest then always draws its placement at index win.
    static ChestReference Rigged(string name, int win)
    {
        // Each placement's mChance is set to 1 at index win and 0 elsewhere. With six placements
        // and win 3 that gives 0, 0, 0, 1, 0, 0.
        List<ChestProductPlacement> products = Chest(name).GetProducts();
        for (int i = 0; i < products.Count; i++)
        {
            Set(products[i], "mChance", i == win ? 1f : 0f);
        }
        return Chest(name);
    }

    static int Balance(CurrencyType type)
    {
        return CurrencyBehaviour.Instance.GetCurency(type).Value;
    }

    // Frames until the reel stops; how many it turned.
    int RunReel()
    {
        int frames = 0;
        // The 1000-frame cap keeps a reel that never stops from hanging the test. Callers can
        // still check the count, as in RunReel() > 30.
        for (; Get<bool>(mWindow, "mSpinInProgress") && frames < 1000; frames++)
        {
            Frames(1);
        }
        return frames;
    }

    bool Interactable(string button)
    {
        return Get<Button>(mWindow, button).interactable;
    }

    T Part<T>(string field)
    {
        return Get<T>(mWindow, field);
    }

    // The compensation icon and value that are on screen (active in the hierarchy).
    static string Compensation(ChestRewardWidget widget)
    {
        Text value = Get<Text>(widget, "mCompenstationValue");
        // Membership in GetComponentsInChildren stands for visibility. The result is "icon "
        // followed by the value text, for example "icon <color=#BFBFBF>300</color>", or an empty
        // string when both are hidden.
        bool icon = Array.IndexOf(widget.GetComponentsInChildren<Image>(), Get<Image>(widget, "mCompensationIcon")) >= 0;
        return (icon ? "icon " : "") + (Array.IndexOf(widget.GetComponentsInChildren<Text>(), value) >= 0 ? value.text : "");
    }

    [Fact]
    public void OneSpinPaysTheDrawnPrizeWhenTheReelStops()
    {
        // Tank1 is owned beforehand, so drawing it again pays compensation. The balance goes 1000
        // - 200 = 800 when the spin starts and 800 + 300 = 1100 at the stop, and the tank count
        // stays 1.
        CurrencyBehaviour.Instance.AddCurrency(CurrencyType.SOFT, 1000);
        PlayerInventory.instance.AddItem("Tank1", 1);
        ChestBonusSlider slider = Part<ChestBonusSlider>("mChestSlider");
        mPage.LoadReel(Rigged("ChestSilver", 3));
        Assert.Equal("Open - 200 <color=#BFBFBF>SILVER</color>", Part<Text>("mSpinButtonText").text);
        Assert.Equal("Open <color=orange>X10</color> - 2,000 <color=#BFBFBF>SILVER</color>", Part<Text>("mSpinButtonX10Text").text);
        // The price is taken and 100 bonus points are earned as the spin starts, before the reel
        // turns.
        Assert.Equal(800, Balance(CurrencyType.SOFT));
        Assert.Equal(100, ChestBonus.Bonus());
        Assert.Equal("100/3000", Get<Text>(slider, "mValue").text);
        // The reel holds 18 items for this chest of six placements.
        Assert.Equal(18, Part<RectTransform>("mScrollView").childCount);
        Assert.True(RunReel() > 30);
        // Tank1 (4th of 6) centred: 6 * 250 - 4 * 500 = -500, after the half-item shift and the stopping step.
        Assert.InRange(Part<RectTransform>("mScrollView").anchoredPosition.x - 3500f / 60 - 250, -550, -450);
        Assert.Equal(1100, Balance(CurrencyType.SOFT));
        Assert.Equal(1, PlayerInventory.instance.GetCount("Tank1"));
        ChestRewardWidget widget = Part<ChestRewardWidget>("mChestRewardWidget");
        Assert.True(widget.gameObject.activeSelf);
        Assert.Equal("SCOUT", Get<Text>(widget, "mName").text);
        Assert.Equal("icon <color=#BFBFBF>300</color>", Compensation(widget));
        Frames(1);
        // One frame after the stop the button is locked. The open time is saved under
        // ChestLastOpen plus the chest name, which is the key the cooldown test rewrites.
        Assert.False(Interactable("mSpinButton"));
        Assert.True(SavedData.Instance.HasKey("ChestLastOpenChestSilver"));

        // The next spin hides the prize while the reel turns, and pays Gold (2nd of 6) only at the stop.
        Rigged("ChestSilver", 1);
        // Respin is called on the window itself, so the locked button does not stop this second
        // spin.
        mWindow.Respin();
        Frames(1);
        Assert.False(widget.gameObject.activeSelf);
        Assert.Equal(0, Balance(CurrencyType.HARD));
        RunReel();
        Assert.Equal(20, Balance(CurrencyType.HARD));
        Assert.Equal("x20", Get<Text>(widget, "mDescription").text);
        // Gold shows no compensation, so neither the icon nor the value is on screen.
        Assert.Equal(string.Empty, Compensation(widget));
        // The widget's button plays its Disappear animation, whose end hides it.
        widget.OnButtonTriggered();
        // The widget is still active until the animation's end is handled on the next frame.
        Assert.True(widget.gameObject.activeSelf);
        Frames(1);
        Assert.False(widget.gameObject.activeSelf);

        // After Back the slider stays on the chests page, at its first anchor.
        mWindow.OnBackButtonTriggered();
        Assert.Same(slider, UnityEngine.Object.FindObjectOfType<ChestBonusSlider>());
        Assert.Equal(-600f, slider.transform.localPosition.y);
        // The second spin added another 100, giving 200 of 3000.
        Assert.Equal("200/3000", Get<Text>(slider, "mValue").text);
        // The next run shows the saved bonus before any spin.
        Frames(1);
        // Engine.Reset starts a new run, so the page is loaded again from its prefab and the 200
        // can only come from saved data.
        Engine.Reset();
        slider = Get<ChestBonusSlider>(Load<ChestsPage>("UI/ChestsPage").GetPage(), "mChestSlider");
        Assert.Equal("200/3000", Get<Text>(slider, "mValue").text);
    }

    [Fact]
    public void TenSpinsPayTenPrizesAndListThem()
    {
        CurrencyBehaviour.Instance.AddCurrency(CurrencyType.SOFT, 2000);
        // With true the window resolves ten spins at once, so no reel is left turning. The balance
        // goes 2000 - 2000 + 9 × 300 = 2700, and the bonus is 10 × 100 = 1000.
        mPage.LoadReel(Rigged("ChestSilver", 3), true);
        Assert.False(Get<bool>(mWindow, "mSpinInProgress"));
        // The first Tank1 is granted, the nine others pay 300 each.
        Assert.Equal(1, PlayerInventory.instance.GetCount("Tank1"));
        Assert.Equal(2700, Balance(CurrencyType.SOFT));
        Assert.Equal(1000, ChestBonus.Bonus());
        ChestMultiWinWindow multi = Part<ChestMultiWinWindow>("mChestMultiWinWindow");
        Assert.True(multi.gameObject.activeSelf);
        Transform rows = Get<RectTransform>(multi, "mContent");
        Assert.Equal(10, rows.childCount);
        // Row 0 is the granted tank, with nothing to compensate; row 9 is a repeat that pays 300.
        Assert.Equal(string.Empty, Compensation(rows.GetChild(0).GetComponent<ChestRewardWidget>()));
        Assert.Equal("icon <color=#BFBFBF>300</color>", Compensation(rows.GetChild(9).GetComponent<ChestRewardWidget>()));
    }

    [Theory]
    [InlineData("ChestAds", 20)]
    [InlineData("ChestFree", 240)]
    public void TheCooldownGatesTheSpinButtons(string name, int minutes)
    {
        // No currency is added for these chests, so the cooldown is the only gate being checked.
        mPage.LoadReel(Chest(name));
        RunReel();
        Frames(1);
        Assert.False(Interactable("mSpinButton"));
        string key = SaveKeys.GetChestsLastOpenKey() + name;
        // Opened minutes - 1 ago, the chest is still locked; opened minutes + 1 ago, it is open.
        // For ChestAds that means 19 and 21 minutes.
        SavedData.Instance.SetDateTime(key, DateTime.Now.AddMinutes(1 - minutes));
        Frames(1);
        Assert.False(Interactable("mSpinButton"));
        SavedData.Instance.SetDateTime(key, DateTime.Now.AddMinutes(-1 - minutes));
        Frames(1);
        Assert.True(Interactable("mSpinButton"));
        // The ten-spin button stays off for these chests even after the cooldown has passed.
        Assert.False(Interactable("mSpinButtonX10"));
    }

    [Fact]
    public void TheEpicChestOpensAt3000AndClearsTheBonus()
    {
        ChestReference epic = Chest("ChestEpic");
        // After EarnBonus(2950), which returns false, the Epic chest stays closed. One free spin
        // then takes the bonus to 3000, which opens it.
        Assert.False(ChestBonus.EarnBonus(2950));
        Assert.False(epic.PossibleToOpenNow());
        mPage.LoadReel(Chest("ChestFree"));
        RunReel();
        Assert.Equal(3000, ChestBonus.Bonus());
        Assert.True(epic.PossibleToOpenNow());
        // No points are added at 3000.
        mPage.LoadReel(Chest("ChestFree"));
        RunReel();
        Assert.Equal(3000, ChestBonus.Bonus());
        // Loading the Epic chest spends the whole bonus: it drops to 0, the chest is closed again
        // and its spin button is hidden.
        mPage.LoadReel(epic);
        Assert.Equal(0, ChestBonus.Bonus());
        Assert.False(epic.PossibleToOpenNow());
        Assert.False(Part<Button>("mSpinButton").gameObject.activeSelf);
    }

    [Fact]
    public void WithoutMoneyTheCurrencyPageShowsAndTheWindowCloses()
    {
        // This is one short of the 2000 that ten Silver spins cost. Nothing is charged, no bonus
        // is earned, the NoMoney sound plays and the Soft currency page replaces the window.
        CurrencyBehaviour.Instance.AddCurrency(CurrencyType.SOFT, 1999);
        mPage.LoadReel(Chest("ChestSilver"), true);
        Assert.Equal("NoMoney", Get<AudioSource>(UIAudioManager.Instance, "m_AudioSource").lastPlayed.name);
        GameObject[] pages = Get<GameObject[]>(mTransfer, "mCurrencyPages");
        Assert.True(pages[(int)CurrencyType.SOFT].activeSelf);
        Assert.False(pages[(int)CurrencyType.HARD].activeSelf);
        Assert.False(mWindow.gameObject.activeSelf);
        Assert.Equal(1999, Balance(CurrencyType.SOFT));
        Assert.Equal(0, ChestBonus.Bonus());
    }

    [Fact]
    public void BackIsIgnoredDuringASpinOrTheMultiWinWindow()
    {
        CurrencyBehaviour.Instance.AddCurrency(CurrencyType.SOFT, 2000);
        mPage.LoadReel(Chest("ChestFree"));
        // Escape during a spin leaves the window open and its Back button locked.
        Engine.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.True(mWindow.gameObject.activeSelf);
        Assert.False(Interactable("mButtonBack"));
        RunReel();
        mPage.LoadReel(Chest("ChestSilver"), true);
        // Back is ignored while the multi-win window is open. Once that window is closed, Escape
        // closes the reel window.
        mWindow.OnBackButtonTriggered();
        Assert.True(mWindow.gameObject.activeSelf);
        Part<ChestMultiWinWindow>("mChestMultiWinWindow").OnCloseButtonTriggered();
        Engine.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.False(mWindow.gameObject.activeSelf);
    }
}
