using System.Collections.Generic;
using Tanks.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : World
{
    Upgrades mUpgrades;
    MainMenuUiMessageBox mBox;
    GameObject[] mPages;

    // The views and script objects as the main menu scene holds them, then the garage's call.
    List<UiUpgradeItem> Open()
    {
        new GameObject("BillingManager").AddComponent<BillingManager>();
        mBox = Load<MainMenuUiMessageBox>("UI/MainMenuUiMessageBox");
        mUpgrades = Load<Upgrades>("UI/Upgrades");
        mPages = Get<GameObject[]>(Load<MainMenuUiTransferManager>("UI/MainMenuUiTransferManager"), "mCurrencyPages");
        Frames(5);
        mUpgrades.LoadUpgradeForItem(TankLibrary.Instance.GetTankById("Tank1"));
        Frames(1);
        return Get<List<UiUpgradeItem>>(mUpgrades, "customizationItems");
    }

    string Shown()
    {
        string shown = string.Empty;
        foreach (string button in new string[] { "BuyButton", "BuyRealButton", "EquippedButton", "RequiredLevelButton" })
        {
            if (Get<Button>(mUpgrades, button).gameObject.activeSelf)
            {
                shown += button;
            }
        }
        return shown;
    }

    string Text(object o, string field)
    {
        return Get<Text>(o, field).text;
    }

    static int Balance(CurrencyType type)
    {
        return CurrencyBehaviour.Instance.GetCurency(type).Value;
    }

    [Fact]
    public void LoadListsUpgradesSelectsFirstAndBuysOnce()
    {
        ShopUtilities.AddCurrency(CurrencyType.SOFT, 800, false);
        List<UiUpgradeItem> rows = Open();
        Assert.Equal(4, rows.Count);
        Assert.Same(rows[0], Get<UiUpgradeItem>(mUpgrades, "selectedUiUpgradeItem"));
        Assert.Equal("SCOUT - <color=#FFFFFF>COMMON</color>", Text(mUpgrades, "itemName"));
        Assert.Equal("ARMOR PLATES - <color=#FFFFFF>COMMON</color>", Text(mUpgrades, "upgradeItemName"));
        Assert.True(Get<Image>(rows[0], "Blocked").gameObject.activeSelf);
        Assert.False(Get<Image>(rows[2], "Blocked").gameObject.activeSelf);
        Assert.Equal("BuyButton", Shown());
        Assert.Equal("<color=white>Buy</color> - 500", Text(mUpgrades, "BuyCostText"));
        mUpgrades.OnTriggerBuy();
        mUpgrades.OnTriggerBuy();
        Frames(1);
        Assert.Equal(300, Balance(CurrencyType.SOFT));
        Assert.Equal(1, SavedData.Instance.GetInt("Upg_Tank1_Armor1"));
        Assert.Equal(1, SavedData.Instance.GetInt("Stat_BoughtItems"));
        Assert.Equal("EquippedButton", Shown());
        Assert.True(Get<Image>(rows[0], "Installed").gameObject.activeSelf);
        // Tank7 has no upgrades: Tank1's selection goes with its rows, so Buy and Info act on nothing.
        rows[3].OnTrigger();
        mUpgrades.LoadUpgradeForItem(TankLibrary.Instance.GetTankById("Tank7"));
        mUpgrades.OnTriggerBuy();
        mUpgrades.OnTriggetInfo();
        Assert.Equal(300, Balance(CurrencyType.SOFT));
        Assert.False(Get<ItemPreview>(mBox, "mItemPreview").gameObject.activeSelf);
    }

    [Fact]
    public void OneButtonFollowsLevelOwnershipAndRealMoney()
    {
        List<UiUpgradeItem> rows = Open();
        rows[3].OnTrigger();
        Frames(1);
        Assert.Equal("RequiredLevelButton", Shown());
        Assert.Equal("5", Text(mUpgrades, "RequiredLevelText"));
        SavedData.Instance.SetInt("PlayerLevel", 5);
        Frames(1);
        Assert.Equal("BuyButton", Shown());
        SavedData.Instance.SetInt("PlayerLevel", 1);
        Upgrades.BuyUpgrade("Tank1", "Damage1", 1);
        Frames(1);
        Assert.Equal("EquippedButton", Shown());
        rows[2].OnTrigger();
        Frames(1);
        Assert.Equal("BuyRealButton", Shown());
        Assert.Equal("$0.99", Text(mUpgrades, "BuyRealCostText"));
        mUpgrades.OnTriggerBuyReal();
        Frames(2);
        Assert.Contains("ERROR: CHECK FAILED", Log);
        Assert.False(Upgrades.IsBought("Tank1", "Reload1"));
    }

    [Fact]
    public void ShortSoftConvertsHardThenPaysOtherwiseCurrencyPage()
    {
        ShopUtilities.AddCurrency(CurrencyType.SOFT, 299, false);
        ShopUtilities.AddCurrency(CurrencyType.HARD, 1, false);
        List<UiUpgradeItem> rows = Open();
        // 299 SOFT and 1 HARD (100 SOFT) cannot cover 500.
        mUpgrades.OnTriggerBuy();
        GameObject box = Get<GameObject>(mBox, "mBox");
        Assert.False(box.activeSelf);
        Assert.True(mPages[(int)CurrencyType.SOFT].activeSelf);
        ShopUtilities.AddCurrency(CurrencyType.HARD, 4, false);
        mUpgrades.OnTriggerBuy();
        Assert.True(box.activeSelf);
        // 201 SOFT short takes 3 HARD: the need is rounded up.
        Assert.Equal("3", Text(mBox, "mExchangeValue"));
        Assert.Contains("<b>201</b>", Text(mBox, "mText"));
        mBox.OnCancel();
        Assert.False(box.activeSelf);
        Assert.Equal(5, Balance(CurrencyType.HARD));
        mUpgrades.OnTriggerBuy();
        mBox.OnOk();
        Assert.Equal(2, Balance(CurrencyType.HARD));
        Assert.Equal(99, Balance(CurrencyType.SOFT));
        Assert.True(Upgrades.IsBought("Tank1", "Armor1"));
        rows[1].OnTrigger();
        mUpgrades.OnTriggerBuy();
        Assert.Equal(2, Balance(CurrencyType.HARD));
        Assert.True(mPages[(int)CurrencyType.HARD].activeSelf);
    }

    [Fact]
    public void InfoPreviewsItemAndSlidersAreReplaced()
    {
        List<UiUpgradeItem> rows = Open();
        rows[3].OnTrigger();
        mUpgrades.OnTriggetInfo();
        ItemPreview preview = Get<ItemPreview>(mBox, "mItemPreview");
        Assert.True(preview.gameObject.activeSelf);
        Assert.Equal("HEAVY SHELLS", Text(preview, "mItemName"));
        Assert.Equal("<color=#3399FF>RARE</color>", Text(preview, "mRarityType"));
        Assert.Equal("Shells deal more damage.", Text(preview, "mItemDescription"));
        Assert.Equal("5", Text(preview, "mRequiredLevel"));
        Assert.True(Get<Image>(preview, "mRequiredLevelIcon").gameObject.activeSelf);
        Assert.Equal("Damage1", Get<Image>(preview, "mItemIcon").sprite.name);
        Assert.Equal(0.5f, Get<Image>(preview, "mItemGlow").color.b);
        ICustomizationItems tank = TankLibrary.Instance.GetTankById("Tank1");
        mBox.ShowItemPreview(tank);
        mBox.ShowItemPreview(tank);
        Frames(60);
        Transform scroll = Get<RectTransform>(preview, "mParametricSlidersScroll");
        Assert.Equal(2, scroll.childCount);
        Assert.Equal("120", Text(scroll.GetChild(0).GetComponent<ParametricSlider>(), "mValueText"));
        Assert.Equal("+25%", Text(scroll.GetChild(1).GetComponent<ParametricSlider>(), "mValueText"));
        // A consumable has no characteristics: its preview opens with no sliders.
        mBox.ShowItemPreview(TankConsumablesLibrary.Instance.GetConsumableById("Mine"));
        Frames(1);
        Assert.Equal("MINE", Text(preview, "mItemName"));
        Assert.Equal(0, scroll.childCount);
        mBox.OnOk();
        Assert.False(preview.gameObject.activeSelf);
    }
}
