// Stand-in for the store billing plug-in (GoogleIAB): answers unpaid; only a test's own call makes a purchase succeed.
using System;
using System.Collections.Generic;

public class GooglePurchase { public string productId; }
public class GoogleSkuInfo { }

public static class GoogleIAB
{
    public static void init(string publicKey) { GoogleIABManager.supported(); }
    public static void queryInventory(string[] skus) { GoogleIABManager.inventory(skus); }
    public static void purchaseProduct(string sku) { GoogleIABManager.failed("Purchase of " + sku + " failed: no store here, nothing was paid"); }
    public static void consumeProduct(string sku) { GoogleIABManager.consume(sku); }
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    static readonly List<string> paid = new List<string>();

    // For tests only (nothing in the game, scenes or host calls it): the store reports sku as bought.
    public static void SucceedPurchaseForTest(string sku)
    {
        paid.Add(sku);
        purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
    }

    internal static void supported() { billingSupportedEvent?.Invoke(); }
    // The products among skus that were bought and not consumed.
    internal static void inventory(string[] skus)
    {
        queryInventorySucceededEvent?.Invoke(paid.FindAll(s => Array.IndexOf(skus, s) >= 0).ConvertAll(s => new GooglePurchase { productId = s }), new List<GoogleSkuInfo>());
    }
    internal static void failed(string error) { purchaseFailedEvent?.Invoke(error); }

    internal static void consume(string sku)
    {
        if (paid.Remove(sku)) consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
    }
}
