// Stand-in for the Android billing plug-in (SA_Singleton, AndroidInAppPurchaseManager, BillingResult,
// GooglePurchaseTemplate), headless, for the host. The store connects but nothing is ever paid: a purchase
// comes back not successful and nothing is owned. Only a test's own call to MarkOwnedForTest owns a product.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One plain instance of T per process.</summary>
public class SA_Singleton<T> where T : class, new()
{
    private static T m_instance;

    public static T instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new T();
            }
            return m_instance;
        }
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    // Store response codes used here: 0 OK, 1 user canceled (not paid), 8 item not owned.
    public int response;
    public GooglePurchaseTemplate purchase;

    public bool isSuccess
    {
        get { return response == 0; }
    }

    public BillingResult(int response, string sku)
    {
        this.response = response;
        purchase = new GooglePurchaseTemplate { SKU = sku };
    }
}

public class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    // Products a test has marked owned. Nothing else adds to it; EngineHost.Reset empties it.
    internal static readonly HashSet<string> owned = new HashSet<string>();

    public readonly ProductInventory inventory = new ProductInventory();

    /// <summary>Only a test's own call may use this: the product counts as paid for.</summary>
    public static void MarkOwnedForTest(string sku)
    {
        owned.Add(sku);
    }

    public void loadStore(string base64EncodedPublicKey)
    {
        Console.WriteLine("[Billing] store connected");
        ActionBillingSetupFinished?.Invoke(new BillingResult(0, string.Empty));
    }

    /// <summary>Answers on the next frame (the caller subscribes after this call); no products listed.</summary>
    public void retrieveProducDetails()
    {
        ServiceCallback.NextFrame(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(0, string.Empty)));
    }

    public void purchase(string sku)
    {
        bool paid = owned.Contains(sku);
        Console.WriteLine("[Billing] purchase " + sku + (paid ? " -> paid (marked owned by a test)" : " -> not paid"));
        ActionProductPurchased?.Invoke(new BillingResult(paid ? 0 : 1, sku));
    }

    /// <summary>Succeeds only for an owned product, which is then no longer owned.</summary>
    public void consume(string sku)
    {
        bool wasOwned = owned.Remove(sku);
        Console.WriteLine("[Billing] consume " + sku + (wasOwned ? " -> consumed" : " -> not owned"));
        ActionProductConsumed?.Invoke(new BillingResult(wasOwned ? 0 : 8, sku));
    }

    public class ProductInventory
    {
        public bool IsProductPurchased(string sku)
        {
            return owned.Contains(sku);
        }
    }
}
