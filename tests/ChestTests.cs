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
    readonly MainMenuUiTransferManager mTransfer;

    public ChestTests()
    {
        mPage = Load<ChestsPage>("UI/ChestsPage");
        mTransfer = Load<MainMenuUiTransferManager>("UI/MainMenuUiTransferManager");
        mWindow = mPage.GetPage();
        Frames(1);
    }

    static ChestReference Chest(string name)
    {
        return Chests.Instance.GetChestReference(name);
    }

    // The chest then always draws its placement at index win.
    static ChestReference Rigged(string name, int win)
    {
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

    [Fact]
    public void OneSpinPaysTheDrawnPrizeWhenTheReelStops()
    {
        CurrencyBehaviour.Instance.AddCurrency(CurrencyType.SOFT, 1000);
        PlayerInventory.instance.AddItem("Tank1", 1);
        mPage.LoadReel(Rigged("ChestSilver", 3));
        Assert.Equal("Open - 200 <color=#BFBFBF>SILVER</color>", Part<Text>("mSpinButtonText").text);
        Assert.Equal("Open <color=orange>X10</color> - 2,000 <color=#BFBFBF>SILVER</color>", Part<Text>("mSpinButtonX10Text").text);
        Assert.Equal(800, Balance(CurrencyType.SOFT));
        Assert.Equal(100, ChestBonus.Bonus());
        Assert.Equal("100/3000", Get<Text>(Part<ChestBonusSlider>("mChestSlider"), "mValue").text);
        Assert.Equal(18, Part<RectTransform>("mScrollView").childCount);
        Assert.True(RunReel() > 30);
        // Tank1 (4th of 6) centred: 6 * 250 - 4 * 500 = -500, after the half-item shift and the stopping step.
        Assert.InRange(Part<RectTransform>("mScrollView").anchoredPosition.x - 3500f / 60 - 250, -550, -450);
        Assert.Equal(1100, Balance(CurrencyType.SOFT));
        Assert.Equal(1, PlayerInventory.instance.GetCount("Tank1"));
        ChestRewardWidget widget = Part<ChestRewardWidget>("mChestRewardWidget");
        Assert.True(widget.gameObject.activeSelf);
        Assert.Equal("SCOUT", Get<Text>(widget, "mName").text);
        Assert.Equal("<color=#BFBFBF>300</color>", Get<Text>(widget, "mCompenstationValue").text);
        Assert.True(Get<RectTransform>(widget, "mCompensation").gameObject.activeSelf);
        Frames(1);
        Assert.False(Interactable("mSpinButton"));
        Assert.True(SavedData.Instance.HasKey("ChestLastOpenChestSilver"));
    }

    [Fact]
    public void TenSpinsPayTenPrizesAndListThem()
    {
        CurrencyBehaviour.Instance.AddCurrency(CurrencyType.SOFT, 2000);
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
        Assert.False(Get<RectTransform>(rows.GetChild(0).GetComponent<ChestRewardWidget>(), "mCompensation").gameObject.activeSelf);
        Assert.True(Get<RectTransform>(rows.GetChild(9).GetComponent<ChestRewardWidget>(), "mCompensation").gameObject.activeSelf);
    }

    [Fact]
    public void TheDrawFollowsTheChancesAndPaysAtTheStop()
    {
        mPage.LoadReel(Rigged("ChestFree", 1));
        Frames(10);
        Assert.Equal(0, Balance(CurrencyType.HARD));
        RunReel();
        Assert.Equal(5, Balance(CurrencyType.HARD));
        Assert.Equal("x5", Get<Text>(Part<ChestRewardWidget>("mChestRewardWidget"), "mDescription").text);
        // Gold (2nd of 4) centred: 4 * 250 - 2 * 500 = 0.
        Assert.InRange(Part<RectTransform>("mScrollView").anchoredPosition.x - 3500f / 60 - 250, -50, 50);
    }

    [Theory]
    [InlineData("ChestAds", 20)]
    [InlineData("ChestFree", 240)]
    public void TheCooldownGatesTheSpinButtons(string name, int minutes)
    {
        mPage.LoadReel(Chest(name));
        RunReel();
        Frames(1);
        Assert.False(Interactable("mSpinButton"));
        string key = SaveKeys.GetChestsLastOpenKey() + name;
        SavedData.Instance.SetDateTime(key, DateTime.Now.AddMinutes(1 - minutes));
        Frames(1);
        Assert.False(Interactable("mSpinButton"));
        SavedData.Instance.SetDateTime(key, DateTime.Now.AddMinutes(-1 - minutes));
        Frames(1);
        Assert.True(Interactable("mSpinButton"));
        Assert.False(Interactable("mSpinButtonX10"));
    }

    [Fact]
    public void TheEpicChestOpensAt3000AndClearsTheBonus()
    {
        ChestReference epic = Chest("ChestEpic");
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
        mPage.LoadReel(epic);
        Assert.Equal(0, ChestBonus.Bonus());
        Assert.False(epic.PossibleToOpenNow());
        Assert.False(Part<Button>("mSpinButton").gameObject.activeSelf);
    }

    [Fact]
    public void WithoutMoneyTheCurrencyPageShowsAndTheWindowCloses()
    {
        CurrencyBehaviour.Instance.AddCurrency(CurrencyType.SOFT, 1999);
        mPage.LoadReel(Chest("ChestSilver"), true);
        Assert.Equal("NoMoney", Get<AudioSource>(UIAudioManager.Instance, "mAudioSource").lastPlayed.name);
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
        Engine.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.True(mWindow.gameObject.activeSelf);
        Assert.False(Interactable("mButtonBack"));
        RunReel();
        mPage.LoadReel(Chest("ChestSilver"), true);
        mWindow.OnBackButtonTriggered();
        Assert.True(mWindow.gameObject.activeSelf);
        Part<ChestMultiWinWindow>("mChestMultiWinWindow").OnCloseButtonTriggered();
        Engine.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.False(mWindow.gameObject.activeSelf);
    }
}
