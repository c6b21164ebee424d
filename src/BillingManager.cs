/*
 * Runs the Android in-app billing flow for the game's shop and turns confirmed purchases into
 * in-game rewards. Start subscribes to the purchase and consume events and then connects. A
 * successful connection fetches the product list, after which Purchase is allowed and any purchase
 * still owned from before is consumed. A successful purchase is consumed at once, and only the
 * consume result grants anything: the store signature is checked by PurchaseVerify, the SKU is
 * matched against the static product IDs to pick the reward, and the caller's success callback
 * runs. The price getters read the same retrieved inventory by SKU.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SA.Common.Models;
using SA.Common.Pattern;
using System;
using UnityEngine;
using UnityEngine.Events;

public class BillingManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later copies destroy themselves, so only one manager
    /// receives billing events.
    /// </summary>
    public static BillingManager Instance;
    /// <summary>
    /// Store product IDs, compared with result.Purchase.SKU in OnProductConsumed to choose the
    /// reward; they are ObscuredString from the anti-cheat library, so they are not kept as plain
    /// strings in memory.
    /// </summary>
    public static ObscuredString gold_package_1 = "gold_package_1";
    public static ObscuredString gold_package_2 = "gold_package_2";
    public static ObscuredString gold_package_3 = "gold_package_3";
    public static ObscuredString gold_package_4 = "gold_package_4";
    public static ObscuredString gold_package_5 = "gold_package_5";
    public static ObscuredString silver_package_1 = "silver_package_1";
    public static ObscuredString silver_package_2 = "silver_package_2";
    public static ObscuredString silver_package_3 = "silver_package_3";
    public static ObscuredString silver_package_4 = "silver_package_4";
    public static ObscuredString skill_package_1 = "skill_package_1";
    public static ObscuredString skill_package_2 = "skill_package_2";
    public static ObscuredString skill_package_3 = "skill_package_3";
    public static ObscuredString shop_tank9 = "tank9";
    public static ObscuredString shop_tank7 = "tank7";
    public static ObscuredString shop_turret4 = "turret4";
    public static ObscuredString tank_package_1 = "tank_package_1";
    public static ObscuredString tank_package_2 = "tank_package_2";
    public static ObscuredString tank_package_3 = "tank_package_3";
    public static ObscuredString tank_package_4 = "tank_package_4";
    public static ObscuredString package_begginerpackage = "begginerpackage";
    public static ObscuredString package_tankmanpackage = "tankmanpackage";
    public static ObscuredString package_generalpackage = "generalpackage";
    public static ObscuredString package_unlimitedpackage = "unlimitedpackage";
    /// <summary>
    /// True only after the product inventory has been retrieved successfully; Purchase refuses to
    /// start anything until then.
    /// </summary>
    private bool mBillingInited;
    /// <summary>
    /// Raised while a purchase left over from before is being consumed, and cleared by any consume
    /// result, successful or not.
    /// </summary>
    private bool mWaitingForConsuming;
    private string mLatestPayload;
    /// <summary>
    /// Only Purchase adds to it, and it clears the event first, so at most one callback is
    /// registered: the one from the latest request.
    /// </summary>
    private UnityEvent mOnSuccess = new UnityEvent();
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }
    
    private void Start()
    {
        // The purchase and consume handlers stay subscribed for the object's lifetime, while the
        // setup handler removes itself after its single result.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        AddMesage("Connecting");
        AndroidInAppPurchaseManager.Client.Connect();
    }
  
    private void OnBillingConnected(BillingResult result)
    {
        // Unsubscribing first means a later setup result cannot start the product fetch a second
        // time.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess)
        {
            AddMesage("Billing connected successfully", result.Message, result.Response);
            AddMesage("Retrieving products...");
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();

            // Like the setup handler, this one unsubscribes itself after its single result.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        }
        else
        {
            AddMesage("Billing connection failed", result.Message, result.Response);
        }
    }
    
    private void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.IsSuccess)
        {
            mBillingInited = true;
            AddMesage("Products retrieved successfully", result.Message, result.Response);
            AddMesage("Inventory contains " + AndroidInAppPurchaseManager.Client.Inventory.Products.Count + " products");
            // A product the inventory still marks as purchased was never consumed. Consuming it
            // runs OnProductConsumed, which grants its reward now and also invokes whatever
            // success callback is registered at that moment.
            foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(p.SKU))
                {
                    AddMesage("Consuming old unconsumed purchase: " + p.Title + ", " + p.LocalizedPrice);
                    mWaitingForConsuming = true;
                    AndroidInAppPurchaseManager.Client.Consume(p.SKU);
                }
            }
        }
        else
        {
            AddMesage("Product retrieve fail", result.Message, result.Response);
        }
    }
    
    private void OnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            // Nothing is granted here. The purchase is consumed so the product can be bought
            // again, and the reward is given only when the consume result arrives.
            AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
        }
        else
        {
            AddMesage("Product purchase failed", result.Message, result.Response);
            ProcessResult(result);
        }
    }
    
    private void ProcessResult(BillingResult result)
    {
        // Response codes -1005 and 1 end silently; every other failure code shows the localized
        // billing-failure box.
        if (result.Response == -1005 || result.Response == 1)
        {
            return;
        }
        else
        {
            MainMenuUiMessageBox.Instance.ShowMessageBox(I2.Loc.ScriptLocalization.Get("Warning"), I2.Loc.ScriptLocalization.Get("BillingIsFailed"), MainMenuUiMessageBoxType.Message, null, null, true);
        }
    }
    
    private void OnProductConsumed(BillingResult result)
    {
        // Cleared before the result is examined, so a failed consume also ends the wait.
        mWaitingForConsuming = false;
        if (result.IsSuccess)
        {
            ObscuredString sKU = result.Purchase.SKU;
            // The reward is granted only when the purchase JSON verifies against its signature,
            // except in the Unity Editor, where the check result is ignored.
            if (PurchaseVerify.Verify(result.Purchase.OriginalJson, result.Purchase.Signature) || Application.isEditor)
            {
                // Each SKU maps to a fixed index in its UI package table; for example,
                // gold_package_3 adds UiGoldPackage.GetAmount(2) of HARD currency. All the IDs
                // differ, so at most one branch matches.
                if (sKU == gold_package_1)
                {
                    ShopUtilities.AddCurrency(CurrencyType.HARD, UiGoldPackage.GetAmount(0), true);
                }
                else if (sKU == gold_package_2)
                {
                    ShopUtilities.AddCurrency(CurrencyType.HARD, UiGoldPackage.GetAmount(1), true);
                }
                else if (sKU == gold_package_3)
                {
                    ShopUtilities.AddCurrency(CurrencyType.HARD, UiGoldPackage.GetAmount(2), true);
                }
                else if (sKU == gold_package_4)
                {
                    ShopUtilities.AddCurrency(CurrencyType.HARD, UiGoldPackage.GetAmount(3), true);
                }
                else if (sKU == gold_package_5)
                {
                    ShopUtilities.AddCurrency(CurrencyType.HARD, UiGoldPackage.GetAmount(4), true);
                }
                if (sKU == silver_package_1)
                {
                    ShopUtilities.AddCurrency(CurrencyType.SOFT, UiSilverPackage.GetAmount(0), true);
                }
                if (sKU == silver_package_2)
                {
                    ShopUtilities.AddCurrency(CurrencyType.SOFT, UiSilverPackage.GetAmount(1), true);
                }
                if (sKU == silver_package_3)
                {
                    ShopUtilities.AddCurrency(CurrencyType.SOFT, UiSilverPackage.GetAmount(2), true);
                }
                if (sKU == silver_package_4)
                {
                    ShopUtilities.AddCurrency(CurrencyType.SOFT, UiSilverPackage.GetAmount(3), true);
                }
                if (sKU == skill_package_1)
                {
                    ShopUtilities.AddCurrency(CurrencyType.SKILLPOINTS, UiSkillPackage.GetAmount(0), true);
                }
                if (sKU == skill_package_2)
                {
                    ShopUtilities.AddCurrency(CurrencyType.SKILLPOINTS, UiSkillPackage.GetAmount(1), true);
                }
                if (sKU == skill_package_3)
                {
                    ShopUtilities.AddCurrency(CurrencyType.SKILLPOINTS, UiSkillPackage.GetAmount(2), true);
                }
                // These SKUs grant one unit of a named tank or turret instead of currency.
                if (sKU == shop_tank9)
                {
                    ShopUtilities.AddReward(RewardType.Tank, "Tank9", 1, false, true);
                }
                if (sKU == shop_tank7)
                {
                    ShopUtilities.AddReward(RewardType.Tank, "Tank7", 1, false, true);
                }
                if (sKU == shop_turret4)
                {
                    ShopUtilities.AddReward(RewardType.Turret, "Turret4", 1, false, true);
                }
                if (sKU == tank_package_1)
                {
                    ShopUtilities.AddPackage(UiTankPackage.GetPackageItems(0), true, true);
                }
                if (sKU == tank_package_2)
                {
                    ShopUtilities.AddPackage(UiTankPackage.GetPackageItems(1), true, true);
                }
                if (sKU == tank_package_3)
                {
                    ShopUtilities.AddPackage(UiTankPackage.GetPackageItems(2), true, true);
                }
                if (sKU == tank_package_4)
                {
                    ShopUtilities.AddPackage(UiTankPackage.GetPackageItems(3), true, true);
                }
                // Premium offers look up their contents by the SKU itself through the packages
                // menu, so the SKU must equal a package ID known there.
                if (sKU == package_begginerpackage)
                {
                    ShopUtilities.AddPremiumOfferPackage(MainMenuUiPackagesBehaviour.instance.GetPackageById(sKU), true);
                }
                if (sKU == package_tankmanpackage)
                {
                    ShopUtilities.AddPremiumOfferPackage(MainMenuUiPackagesBehaviour.instance.GetPackageById(sKU), true);
                }
                if (sKU == package_generalpackage)
                {
                    ShopUtilities.AddPremiumOfferPackage(MainMenuUiPackagesBehaviour.instance.GetPackageById(sKU), true);
                }
                if (sKU == package_unlimitedpackage)
                {
                    ShopUtilities.AddPremiumOfferPackage(MainMenuUiPackagesBehaviour.instance.GetPackageById(sKU), true);
                }
                // These steps run for every verified consume, whether or not the SKU matched a
                // branch: ads are switched off, RealPayments goes up by one, and the registered
                // success callback runs.
                if (Utilities.AdsIsEnabled())
                {
                    Utilities.DisableAds();
                }
                StatisticTracker.Instance.AddStatisticValue("RealPayments", 1);
                mOnSuccess.Invoke();
            }
            else
            {
                // The purchase has already been consumed at this point, so no reward is given for
                // it.
                MainMenuUiMessageBox.Instance.ShowMessageBox(I2.Loc.ScriptLocalization.Get("Warning"), I2.Loc.ScriptLocalization.Get("BillingIsFailedWrongRSA"), MainMenuUiMessageBoxType.Message, null, null, true);
            }
        }
        else
        {
            AddMesage("Failed to consume product", result.Message, result.Response);
            ProcessResult(result);
        }
    }
    
    public void Purchase(string productID, UnityAction onSuccess)
    {
        if (mBillingInited)
        {
            // The callback is replaced before the check below, so it stays registered even when
            // that check stops the purchase.
            mOnSuccess.RemoveAllListeners();
            mOnSuccess.AddListener(onSuccess);

            // If this native value differs from runtime data entry 6, no purchase is started and
            // only an error is logged.
            if (FenneRoNative.GetFuncA() != RuntimeData.Instance.GetData(6))
            {
                Debug.LogError("CHECK FAILED");
                return;
            }

            AndroidInAppPurchaseManager.Client.Purchase(productID);
        }
        else
        {
            Debug.LogError("BILLING IS NOT CONNECTED");
        }
    }
    
    private void AddMesage(string description)
    {
    }
    
    private void AddMesage(string description, string resultMessage, int resultCode)
    {
    }
    
    private string GenerateRandomPayload()
    {
        string payload = string.Empty;
        int length = UnityEngine.Random.Range(10, 15);
        for (int i = 0; i < length; i++)
        {
            int charKind = UnityEngine.Random.Range(0, 2);
            if (charKind == 0)
            {
                payload += (char)UnityEngine.Random.Range(65, 90);
            }
            else if (charKind == 1)
            {
                payload += (char)UnityEngine.Random.Range(97, 122);
            }
            else
            {
                payload += (char)UnityEngine.Random.Range(48, 57);
            }
        }
        mLatestPayload = payload;
        return payload;
    }    
    /// <summary>
    /// Linear search of the retrieved inventory by SKU; returns an empty string when the ID is not
    /// there.
    /// </summary>
    public string GetPriceCurrency(string productID)
    {
        foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
        {
            if (product.SKU == productID)
            {
                return product.PriceCurrencyCode;
            }
        }
        return string.Empty;
    }
    
    /// <summary>
    /// Returns -1 for an unknown ID, so callers must check for it before treating the value as a
    /// price.
    /// </summary>
    public float GetRawPrice(string productID)
    {
        foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
        {
            if (product.SKU == productID)
            {
                return product.Price;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Returns the store's localized display price, or an empty string when the ID is not in the
    /// inventory.
    /// </summary>
    public string GetPrice(string productID)
    {
        foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.Client.Inventory.Products)
        {
            if (product.SKU == productID)
            {
                return product.LocalizedPrice;
            }
        }
        return string.Empty;
    }
}
