// Stand-in for the Android Native plug-in's Google Play billing. It takes no money: a purchase always fails with
// Google's response 3 (billing unavailable). The products come from AndroidNative/products.json beside the program;
// the inventory holds a purchase only when a test's own call adds one to Inventory.Purchases. As the store's
// answers do, each answer comes on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionProductPurchased = delegate { };
    public static event Action<BillingResult> ActionProductConsumed = delegate { };
    public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
    public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

    public AndroidInventory Inventory = new AndroidInventory();

    static AndroidInAppPurchaseManager()
    {
        Engine.OnReset += delegate
        {
            ActionProductPurchased = delegate { };
            ActionProductConsumed = delegate { };
            ActionBillingSetupFinished = delegate { };
            ActionRetrieveProducsFinished = delegate { };
        };
    }

    public static AndroidInAppPurchaseManager Client
    {
        get { return Instance; }
    }

    public void Connect()
    {
        StartCoroutine(Answer(delegate { ActionBillingSetupFinished(new BillingResult(0, "Setup successful")); }));
    }

    public void RetrieveProducDetails()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "AndroidNative", "products.json");
        Inventory.Products = JsonConvert.DeserializeObject<List<GoogleProductTemplate>>(File.ReadAllText(path));
        StartCoroutine(Answer(delegate { ActionRetrieveProducsFinished(new BillingResult(0, "Products retrieved")); }));
    }

    public void Purchase(string SKU)
    {
        // The SKU is ignored here, so every call gets response 3 on the next frame, whereas the
        // plug-in starts Google Play's purchase flow for that SKU.
        StartCoroutine(Answer(delegate { ActionProductPurchased(new BillingResult(3, "Billing unavailable")); }));
    }

    public void Consume(string SKU)
    {
        GooglePurchaseTemplate purchase = Inventory.Purchases.Find(delegate (GooglePurchaseTemplate p) { return p.SKU == SKU; });
        BillingResult result = new BillingResult(8, "Item not owned");
        if (purchase != null)
        {
            Inventory.Purchases.Remove(purchase);
            result = new BillingResult(0, "Consumed", purchase);
        }
        StartCoroutine(Answer(delegate { ActionProductConsumed(result); }));
    }

    private IEnumerator Answer(Action answer)
    {
        yield return null;
        answer();
    }
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();

    public bool IsProductPurchased(string SKU)
    {
        return Purchases.Exists(delegate (GooglePurchaseTemplate p) { return p.SKU == SKU; });
    }
}

public class BillingResult
{
    // Google's billing response code: 0 is OK.
    public int Response;
    public string Message;
    public GooglePurchaseTemplate Purchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }

    public bool IsSuccess
    {
        get { return Response == 0; }
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string OriginalJson;
    public string Signature;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string Title;
    public string LocalizedPrice;
    public string PriceCurrencyCode;
    public float Price;
}
