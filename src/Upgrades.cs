/*
 * Drives the upgrade screen for one customization item. LoadUpgradeForItem shows the item's name
 * and icon, rebuilds one UiUpgradeItem row per upgrade by cloning a hidden template, and selects
 * the first row. Selecting a row goes through PreviewOrInstallItem, which stores the chosen
 * upgrade and refreshes each row's selected, blocked and installed marks. Update calls
 * UpdateCurrentItem every frame to redraw the selected upgrade's name, icon, price and which
 * action button is visible. Purchases either withdraw in-game currency, possibly after a SOFT
 * conversion, or go through BillingManager. Ownership is saved as one PlayerPrefsExtended key per
 * item and upgrade pair.
 */
using System.Collections.Generic;
using I2.Loc;
using Tanks.Audio;
using Tanks.Utilities;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class Upgrades : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. Rows call back through it, so the most recently awakened instance
    /// receives their clicks.
    /// </summary>
    public static Upgrades Instance;
    [SerializeField] private Text itemName;
    [SerializeField] private Text itemDescription;
    [SerializeField] private Image itemIcon;
    [SerializeField] private Text upgradeItemName;
    [SerializeField] private Image upgradeItemIcon;
    [SerializeField] private RectTransform scrollRect;
    /// <summary>
    /// The template row. It is deactivated before cloning so it never appears in the list itself.
    /// </summary>
    [SerializeField] private UiUpgradeItem referenceItem;
    /// <summary>
    /// Rows built for the current item. They are destroyed and replaced on every LoadUpgradList.
    /// </summary>
    List<UiUpgradeItem> customizationItems;
    UiUpgradeItem selectedUiUpgradeItem;
    [SerializeField] Button RequiredLevelButton;
    [SerializeField] Image RequiredLevelImage;
    [SerializeField] Text RequiredLevelText;
    [SerializeField] Button EquippedButton;
    [SerializeField] Button BuyButton;
    [SerializeField] Text BuyCostText;
    [SerializeField] Image BuyCurrencyImage;
    [SerializeField] Button BuyRealButton;
    [SerializeField] Text BuyRealCostText;
    [SerializeField] AudioClip installSound;
    [SerializeField] AudioClip buySound;
    /// <summary>
    /// The base item whose upgrades are listed. Its id forms the first part of every purchase key.
    /// </summary>
    ICustomizationItems currentItem;
    /// <summary>
    /// The selected upgrade's data. While it is null, UpdateCurrentItem skips its redraw.
    /// </summary>
    ICustomizationItems selectedUpgradeItem;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
    }
    void Update()
    {
        // Redrawing every frame lets changes to balance, level or purchase state appear without
        // explicit refresh calls.
        UpdateCurrentItem();
    }
    public void LoadUpgradeForItem(ICustomizationItems item)
    {
        // Stored before the null check, so a null argument clears currentItem but leaves the old
        // rows and labels on screen.
        currentItem = item;
        if (currentItem == null)
            return;
        // Builds Unity rich text of the form NAME - <color=X>RARITY</color>, with the rarity word
        // in its rarity colour.
        itemName.text = currentItem.GetLocalizedName().ToUpper() + " - <color=" + ItemRarityMethods.GetColorString(currentItem.GetRarity()) + ">" + ItemRarityMethods.GetLocalization(currentItem.GetRarity()).ToUpper() + "</color>";
        Sprite newIcon = currentItem.GetIcon();
        if (itemIcon.sprite != newIcon)
        {
            itemIcon.sprite = newIcon;
        }
        LoadUpgradList(item);
    }
    void LoadUpgradList(ICustomizationItems reference)
    {
        // Hides the template so that clones start inactive until they are loaded.
        if (referenceItem.gameObject.activeSelf)
        {
            referenceItem.gameObject.SetActive(false);
        }
        if (customizationItems == null)
        {
            customizationItems = new List<UiUpgradeItem>();
        }
        if (customizationItems.Count > 0)
        {
            foreach (UiUpgradeItem upgradeItem in customizationItems)
            {
                // Destroy takes effect at the end of the frame. Clearing the list right after
                // stops the dying rows from being tracked.
                Destroy(upgradeItem.gameObject);
            }
        }
        customizationItems.Clear();
        // The selection belonged to the old rows; an item with no upgrades leaves none.
        selectedUpgradeItem = null;
        selectedUiUpgradeItem = null;
        // An item without upgrades ends with an empty list and no selection, and the upgrade
        // labels keep their last text.
        if (!reference.HaveUpgrades())
            return;
        List<ICustomizationItems> upgradList = new List<ICustomizationItems>();
        UpgradesHolder upgradeHolder = reference.GetUpgradeHolder();
        // Upgrade definitions are collected in the holder's order, which becomes the row order.
        foreach (var upgrade in upgradeHolder.GetUpgradeList())
        {
            upgradList.Add(upgrade.GetUpgradeDefinition());
        }
        foreach (ICustomizationItems customizationItem in upgradList)
        {
            GameObject holderObject = Instantiate(referenceItem.gameObject, scrollRect.transform);
            holderObject.transform.SetParent(scrollRect, false);
            // The clone copies the template's inactive state, so it must be activated explicitly.
            holderObject.gameObject.SetActive(true);
            UiUpgradeItem itemUI = holderObject.GetComponent<UiUpgradeItem>();
            itemUI.LoadItem(reference, customizationItem);
            customizationItems.Add(itemUI);
            // Sets the target alpha to 1, so UiUpgradeItem.Update fades the row in from whatever
            // alpha the clone started with.
            itemUI.SetTargetAlpha();
        }
        if (upgradList.Count > 0)
        {
            // Auto-selecting the first row also fills the description and plays the install sound.
            PreviewOrInstallItem(customizationItems.First());
        }
        // Runs even when the list is empty or a selection was just made, so every row ends up with
        // current marks.
        UpdateItems();
    }
    void UpdateItems()
    {
        if (customizationItems == null)
            return;
        for (int i = 0; i < customizationItems.Count; i++)
        {
            UiUpgradeItem item = customizationItems[i];
            // Rows are compared by reference, so only the selected row is marked.
            item.MarkSelected(selectedUiUpgradeItem == item);
        }
        for (int i = 0; i < customizationItems.Count; i++)
        {
            UiUpgradeItem item = customizationItems[i];
            ICustomizationItems upgradeItem = item.GetItem();
            CurrencyOfferSerialize offer = upgradeItem.GetOffer();
            // Blocked means not bought and not a real-money offer. An unbought earned-money
            // upgrade is blocked, an unbought real-money upgrade is not, and a bought upgrade
            // never is.
            item.MarkBlocked(!IsBought(currentItem.GetId(), upgradeItem.GetId()) && offer._costType != ItemCostType.RealMoney);
        }
        for (int i = 0; i < customizationItems.Count; i++)
        {
            UiUpgradeItem item = customizationItems[i];
            // UpdateItem runs last and refreshes each row's installed mark and new-marker.
            item.UpdateItem();
        }
    }
    public void PreviewOrInstallItem(UiUpgradeItem item)
    {
        // Only previews the upgrade. Buying and installing go through the buy triggers and
        // Purchase.
        selectedUpgradeItem = item.GetItem();
        selectedUiUpgradeItem = item;
        // Clearing the rank icon makes UpdateCurrentItem load the icon for the new selection.
        RequiredLevelImage.sprite = null;
        itemDescription.text = selectedUpgradeItem.GetLocalizedDescription();
        if (installSound != null && UIAudioManager.s_InstanceExists)
        {
            UIAudioManager.s_Instance.PlayButtonEffect(installSound);
        }
        UpdateItems();
    }
    void UpdateCurrentItem()
    {
        if (selectedUpgradeItem == null) return;
        upgradeItemName.text = selectedUpgradeItem.GetLocalizedName().ToUpper() + " - <color=" + ItemRarityMethods.GetColorString(selectedUpgradeItem.GetRarity()) + ">" + ItemRarityMethods.GetLocalization(selectedUpgradeItem.GetRarity()).ToUpper() + "</color>";
        Sprite newIcon = selectedUpgradeItem.GetIcon();
        if (upgradeItemIcon.sprite != newIcon)
        {
            upgradeItemIcon.sprite = newIcon;
        }
        // The purchase key pairs the listed base item with the selected upgrade.
        bool isBought = IsBought(currentItem.GetId(), selectedUpgradeItem.GetId());
        CurrencyOfferSerialize offer = selectedUpgradeItem.GetOffer();
        // Only the first cost of the offer drives the currency icon and price text.
        CurrencyCost cost = offer.GetCosts()[0];
        ItemCostType type = offer._costType;
        int requiredLevel = offer.GetLevelMagnitude();
        int playerLevel = ShopUtilities.GetPlayerLevel();
        // Uses the same rule as the badge on the row, so the button and the badge agree.
        bool isDisplayRequiredLevel = requiredLevel > 0 && playerLevel < requiredLevel && type == ItemCostType.EarnedMoney && !isBought;
        RequiredLevelText.text = requiredLevel.ToString();
        // The four conditions show exactly one button in every case: Equipped when bought, BuyReal
        // for unbought real money, RequiredLevel for a level-locked earned-money upgrade, and Buy
        // otherwise.
        BuyButton.gameObject.SetActive(!isBought && type != ItemCostType.RealMoney && !isDisplayRequiredLevel);
        BuyRealButton.gameObject.SetActive(!isBought && type == ItemCostType.RealMoney);
        EquippedButton.gameObject.SetActive(isBought && !isDisplayRequiredLevel);
        RequiredLevelButton.gameObject.SetActive(isDisplayRequiredLevel);
        // The rank icon is assigned only while empty; a new selection or Purchase clears it to force
        // a reload.
        if (RequiredLevelImage.sprite == null && isDisplayRequiredLevel)
        {
            RequiredLevelImage.sprite = ShopUtilities.GetPlayerLevelRankIcon(requiredLevel);
        }
        // Real-money offers show the store price string and skip the in-game currency icon and
        // text below.
        if (type == ItemCostType.RealMoney)
        {
            // The lowercased upgrade id is the product id, the same one OnTriggerBuyReal passes to
            // BillingManager.
            string realId = selectedUpgradeItem.GetId().ToLower();
            BuyRealCostText.text = BillingManager.Instance.GetPrice(realId);
            return;
        }
        Currency currency = CurrencyBehaviour.Instance.GetCurency(cost.Type);
        Sprite currencyIcon = currency.Icon;
        BuyCurrencyImage.sprite = currencyIcon;
        BuyCurrencyImage.color = currency.Color;
        int increment = selectedUpgradeItem.GetBuyIncrementValue();
        string incrementLabel = string.Empty;
        // Example: an increment of 3 appends an orange X followed by 3. An increment of 1 or less
        // shows no multiplier.
        if (increment > 1)
        {
            incrementLabel = " <color=orange>X</color>" + increment;
        }
        // Produces a white localized Buy label, the optional multiplier, then the formatted cost,
        // all in the currency's colour.
        BuyCostText.text = "<color=white>" + ScriptLocalization.Get("Buy") + "</color>" + incrementLabel + " - " + ShopUtilities.ToMoneyFormat(cost.Cost);
        BuyCostText.color = currency.Color;
    }
    public void OnTriggetInfo()
    {
        if (selectedUpgradeItem == null)
        {
            return;
        }
        // The preview box gets the upgrade data, not the row.
        MainMenuUiMessageBox.Instance.ShowItemPreview(selectedUpgradeItem);
    }
    public void OnTriggerBuy()
    {
        if (selectedUiUpgradeItem == null)
        {
            // Buying needs a selected row, because Purchase reads both the base item and the
            // upgrade from it.
            Debug.LogError("no selection");
            return;
        }
        Purchase(selectedUiUpgradeItem);
    }
    /// <summary>
    /// True only when the saved purchase key exists for this item and upgrade pair.
    /// </summary>
    public bool CanUseItem(ICustomizationItems sourceItem, ICustomizationItems upgradeItem)
    {
        if (IsBought(sourceItem.GetId(), upgradeItem.GetId()))
        {
            return true;
        }
        return false;
    }
    public void Purchase(UiUpgradeItem item)
    {
        // Clears the rank icon so it reloads on the next frame after the purchase state may
        // change.
        RequiredLevelImage.sprite = null;
        if (!CanUseItem(item.GetSourceItem(), item.GetItem()))
        {
            CurrencyOfferSerialize cost = item.GetItem().GetOffer();
            // The single price that is checked, withdrawn and used to choose the conversion path.
            CurrencyCost priceByOffer = ShopUtilities.GetPriceByCurrencyOffer(cost);
            // When the balance is short: HARD sends the player to the currency screen, SOFT offers
            // a conversion first and takes the price once it is accepted, and any other type does nothing.
            if (!ShopUtilities.CanBuyOffer(cost))
            {
                switch (priceByOffer.Type)
                {
                    case CurrencyType.HARD:
                        MainMenuUiTransferManager.Instance.TransferToCurrency(priceByOffer.Type);
                        break;

                    case CurrencyType.SOFT:
                        CurrencyConversion conversion = CurrencyBehaviour.Instance.GetCurencyConversion(priceByOffer.Type);
                        bool isSetExchange = false;
                        if (conversion != null)
                        {
                            // Adds what CountForConversion returns for the whole ToCurrency
                            // balance to the FromCurrency balance. The exchange box is offered
                            // only when that sum reaches the price.
                            int countSecondCurrency = CurrencyBehaviour.Instance.GetCurency(conversion.ToCurrency).Value;
                            int countFirstCurrency = CurrencyBehaviour.Instance.GetCurency(conversion.FromCurrency).Value;
                            int countToConvert = conversion.CountForConversion(countSecondCurrency);
                            int allCountFirstCurrency = countToConvert + countFirstCurrency;
                            if (allCountFirstCurrency >= priceByOffer.Cost)
                            {
                                // The shortfall: with a price of 500 and a FromCurrency balance of
                                // 320, costToShow is 180. The amount to convert for it is raised
                                // to at least 1.
                                int costToShow = priceByOffer.Cost - countFirstCurrency;
                                int valueToConvert = Mathf.Clamp(conversion.NeedConvertForBuy(costToShow), 1, int.MaxValue);
                                isSetExchange = true;
                                // Accepting converts, withdraws the price, records the upgrade and
                                // refreshes without the install sound. Cancelling does nothing.
                                MainMenuUiMessageBox.Instance.ShowExchangeBox(ScriptLocalization.Get("Warning"), ScriptLocalization.Get("ConvertItemRequest").Replace("{0}", "<b>" + costToShow + "</b>"), valueToConvert, conversion.ToCurrency, delegate
                                {
                                    CurrencyBehaviour.Instance.MakeConverstion(conversion, valueToConvert);
                                    // The converted SOFT now covers the price: it is withdrawn as on the direct path.
                                    ShopUtilities.WithdrawMoneyAsOffer(priceByOffer);
                                    ICustomizationItems upgradeItem = item.GetItem();
                                    // The purchase is recorded under currentItem, the item whose
                                    // upgrades are listed.
                                    UnlockItem(currentItem.GetId(), upgradeItem.GetId(), upgradeItem.GetBuyIncrementValue());
                                    Install(false);
                                }, delegate { }, false);
                            }
                        }
                        // With no conversion, or not enough to cover the price, the player is sent
                        // to the currency screen.
                        if (!isSetExchange)
                        {
                            MainMenuUiTransferManager.Instance.TransferToCurrency(priceByOffer.Type);
                        }
                        break;
                }
            }
            else
            {
                // The balance covers the price, so it is withdrawn before the upgrade is recorded.
                ShopUtilities.WithdrawMoneyAsOffer(priceByOffer);
                ICustomizationItems upgradeItem = item.GetItem();
                UnlockItem(currentItem.GetId(), upgradeItem.GetId(), upgradeItem.GetBuyIncrementValue());
                // No install sound here, because UnlockItem already played the buy sound.
                Install(false);
            }
        }
        else
        {
            // An upgrade that is already owned needs no payment, only a refresh and the install
            // sound.
            Install();
        }
    }
    void UnlockItem(string itemId, string upgradeId, int count = 1)
    {
        // The count is saved as the key's value, but IsBought checks only that the key exists, so
        // any count marks the upgrade as bought.
        BuyUpgrade(itemId, upgradeId, count);
        // Bought-item statistics grow by the increment, not by one per purchase.
        StatisticTracker.Instance.AddStatisticValue("BoughtItems", count);
        if (UIAudioManager.s_InstanceExists)
        {
            UIAudioManager.s_Instance.PlayButtonEffect(buySound);
        }
    }
    public void Install(bool sound = true)
    {
        // Refreshing the rows shows the new installed and blocked marks. UpdateCurrentItem updates
        // the buttons on the next frame.
        UpdateItems();
        if (installSound != null && sound && UIAudioManager.s_InstanceExists)
        {
            UIAudioManager.s_Instance.PlayButtonEffect(installSound);
        }
    }
    public void OnTriggerBuyReal()
    {
        if (selectedUpgradeItem == null)
        {
            return;
        }
        // The purchase runs through BillingManager, and OnPurcheseCompleted is passed as its
        // completion callback.
        BillingManager.Instance.Purchase(selectedUpgradeItem.GetId().ToLower(), OnPurcheseCompleted);
    }
    public void OnPurcheseCompleted()
    {
        // A selection cleared before the callback arrives makes the completion a no-op.
        if (selectedUpgradeItem == null)
        {
            return;
        }
        Install();
    }
    public static bool BuyUpgrade(string itemId, string upgradeId, int value)
    {
        // The key is Upg_, then the item id, an underscore and the upgrade id; for item tank1 and
        // upgrade armor it is Upg_tank1_armor.
        return PlayerPrefsExtended.SetInt("Upg_" + itemId + "_" + upgradeId, value);
    }
    public static bool IsBought(string itemId, string upgradeId)
    {
        // Checks only that the key exists, whatever count is stored.
        return PlayerPrefsExtended.HasKey("Upg_" + itemId + "_" + upgradeId);
    }
}
