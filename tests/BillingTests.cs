/*
 * Tests BillingManager against the in-process purchase client. Each test loads the message box
 * prefab, adds the manager and runs frames so that it can connect and read its products. Prices
 * and currencies come from those products, with fallbacks for unknown ids. A purchase left in the
 * inventory is consumed at start yet rejected, Purchase is blocked first by the connection and
 * then by the APK check, and failures show the box unless the result is a cancellation.
 */
using UnityEngine;
using Xunit;

public class BillingTests : World
{
    /// <summary>
    /// The box is loaded first because failures are read back from MainMenuUiMessageBox.Instance.
    /// </summary>
    BillingManager Place()
    {
        Load<MainMenuUiMessageBox>("UI/MainMenuUiMessageBox");
        return new GameObject("billing").AddComponent<BillingManager>();
    }

    [Fact]
    public void StartConnectsAndPricesComeFromTheProducts()
    {
        BillingManager billing = Place();
        Frames(5);
        Assert.Equal("$0.99", billing.GetPrice("reload1"));
        Assert.Equal(0.99f, billing.GetRawPrice("reload1"));
        Assert.Equal("USD", billing.GetPriceCurrency("reload1"));
        // An unknown product id gives an empty string and -1 instead of throwing.
        Assert.Equal("", billing.GetPrice("none"));
        Assert.Equal(-1f, billing.GetRawPrice("none"));
        Assert.Equal("", billing.GetPriceCurrency("none"));
    }

    [Fact]
    public void ALeftoverPurchaseIsConsumedAtStartButFailsTheStoreKeyCheck()
    {
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
        purchase.SKU = "gold_package_1";
        purchase.OriginalJson = "{\"productId\":\"gold_package_1\"}";
        purchase.Signature = "c2lnbmF0dXJl";
        // Added before Place, so the manager finds it in the inventory when it starts.
        AndroidInAppPurchaseManager.Client.Inventory.Purchases.Add(purchase);
        Place();
        // Read before the frames run, so the last balance assert shows that the rejected purchase
        // credited no gold.
        int gold = CurrencyBehaviour.Instance.GetCurency(CurrencyType.HARD).Value;
        Frames(5);
        Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("gold_package_1"));
        Assert.Equal("The purchase could not be verified.", GooglePlayTests.BoxText("mText"));
        Assert.Equal(gold, CurrencyBehaviour.Instance.GetCurency(CurrencyType.HARD).Value);
        Assert.True(Utilities.AdsIsEnabled());
    }

    [Fact]
    public void PurchaseNeedsTheProductsThenStopsAtTheApkCheck()
    {
        BillingManager billing = Place();
        bool paid = false;
        // Before any frame the manager is not connected, so this call only logs an error and the
        // callback never runs.
        billing.Purchase("gold_package_1", delegate { paid = true; });
        Assert.Contains("ERROR: BILLING IS NOT CONNECTED", Log);
        Frames(5);
        billing.Purchase("gold_package_1", delegate { paid = true; });
        Frames(2);
        Assert.Contains("ERROR: CHECK FAILED", Log);
        Assert.False(GooglePlayTests.BoxShown());
        Assert.False(paid);
    }

    [Fact]
    public void AFailedPurchaseShowsTheBoxUnlessCancelled()
    {
        Place();
        Frames(5);
        // Buying on the client directly goes around BillingManager.Purchase, so only the manager's
        // handling of the failed result is exercised.
        AndroidInAppPurchaseManager.Client.Purchase("gold_package_1");
        Frames(1);
        Assert.Equal("The purchase could not be completed.", GooglePlayTests.BoxText("mText"));
        // The box is closed first, so the last assert shows that neither cancel result opens it
        // again.
        MainMenuUiMessageBox.Instance.OnOk();
        GooglePlayTests.Raise(typeof(AndroidInAppPurchaseManager), "ActionProductPurchased", new BillingResult(1, "User canceled"));
        GooglePlayTests.Raise(typeof(AndroidInAppPurchaseManager), "ActionProductPurchased", new BillingResult(-1005, "User cancelled"));
        Assert.False(GooglePlayTests.BoxShown());
    }
}
