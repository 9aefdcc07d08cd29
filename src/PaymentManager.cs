/*
 * Wraps the Android in-app purchase manager singleton for this game's store. init subscribes
 * static handlers to the purchase, consume and billing-setup events and starts loading the store.
 * OnBillingConnected then requests product details, and OnRetrieveProductsFinised sets isInited on
 * success. Purchases are requested by an SKU's enum name, and OnProductPurchased applies the two
 * unlocks directly and sends every other SKU to consume, whose handler applies the item and resets
 * the revert data. Unlocks are stored as PlayerPrefs integer flags set to 1.
 */
using UnityEngine;



public class PaymentManager : MonoBehaviour
{
    /// <summary>
    /// Set to true just before OnProductPurchased sends a consume request, and cleared at the start
    /// of OnProductConsumed whether or not the consume succeeded.
    /// </summary>
    public static bool pending;
    

    /// <summary>
    /// Member names double as store product ids: purchase and Restore pass a member's ToString(),
    /// and the handlers compare against the same literals. EndOfIndex is not a product; its value
    /// equals the count of members before it, so Restore covers indices 0 through 6.
    /// </summary>
    public enum SKU
    {
        remove_ads,
        speed_play,

        goldtier1,
        goldtier2,
        goldtier3,
        goldtier4,
        goldtier5,
        
        EndOfIndex,
    }


    /// <summary>
    /// Becomes true only after both billing setup and product retrieval succeed; nothing in this
    /// class sets it back to false.
    /// </summary>
    static bool _isInited = false;

    public static void init()
    {
        // Sized from the enum as (int)SKU.speed_play + 1 = 2, so it holds one entry for each of
        // the first two SKUs.
        string[] storeKeys = new string[(int)SKU.speed_play + 1] 
        { 
            "spaceshipv_remove_ads",
            "spaceshipv_speed_play"
        };


        // Handlers are added with +=, so each extra call to init subscribes them again and each
        // event would then run its handler once per call.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        // Starts the billing connection with the license key string; the outcome arrives through
        // ActionBillingSetupFinished in OnBillingConnected.
        SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore("YOUR_GOOGLE_PLAY_LICENSE_KEY");
    }


    public static void purchase(SKU _sku)
    {
        // The product id is the enum member's name, e.g. SKU.goldtier3 is requested as
        // "goldtier3".
        string productKey = _sku.ToString();
        SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(productKey);
    }



    /// <summary>
    /// Takes a raw id string rather than the enum, so it can consume whatever id a purchase result
    /// carried; the result arrives in OnProductConsumed.
    /// </summary>
    public static void consume(string SKU)
    {
        SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(SKU);
    }



    public static bool isInited
    {
        get { return _isInited; }
    }

    public static void Restore()
    {
        bool isRestored = false;

        // Checks the cached inventory for each SKU from remove_ads through goldtier5. Only the two
        // unlocks have a case, so an owned gold tier still counts as restored without applying
        // anything.
        for ( int i = 0; i < (int)SKU.EndOfIndex; i++ )
        {
            if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased( ( (SKU)i).ToString())) // purchase product
            {
                switch ( (SKU)i) // detail
                {
                    case SKU.remove_ads:
                                PlayerPrefs.SetInt("RemoveAds", 1); // 1 == true : save local
                                IngameUIManager.Instance.doubleCoinObject.SetActive(true);
                                IngameUIManager.Instance.noAdsButton.SetActive(false);
                                // The move, rotation and revert buttons go to fixed local offsets
                                // here, while the purchase handlers move the offerwall button
                                // instead.
                                IngameUIManager.Instance.moveButton.localPosition = new Vector2(0.0f - 1.3153f, 0 - 0.423f);
                                IngameUIManager.Instance.rotationButton.localPosition = new Vector2(0.0f - 1.119f, 0 - 0.423f);
                                IngameUIManager.Instance.revertButton.localPosition = new Vector2(0 -0.923f, 0 - 0.423f);

                                // Analytics is logged with the fixed list price of each unlock.
                                AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP, AnalyzeManager.ActionType.noAdsRestore, 1.99f);

                        // The quest is recalculated only when its state is Saw.
                        if ( QuestManager.Instance.currentQuestState == QuestManager.QuestState.Saw)
                            QuestManager.Instance.StartCoroutine( QuestManager.Instance.QuestCal(false));
                        break;


                    case SKU.speed_play:
                                PlayerPrefs.SetInt("SpeedPlay", 1); // 1 == true : save local

                                AnalyzeManager.buy( AnalyzeManager.CategoryType.IAP, AnalyzeManager.ActionType.speedPlayRestore, 0.99f);
                        break;
                }


                isRestored = true;
            }
        }

        if ( isRestored )
        {
            AndroidMessage.Create(I18NTexts.Get("PAYMENT_RESTORE_TITLE"), I18NTexts.Get("PAYMENT_RESTORE_COMPLETED"));

        }
        else
        {
            AndroidMessage.Create(I18NTexts.Get("PAYMENT_RESTORE_TITLE"), I18NTexts.Get("PAYMENT_RESTORE_FAILED"));
        }
    }

    private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
    }

    private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
    }

    /// <summary>
    /// Three branches: success, response code 7, and any other failure, which only shows the
    /// purchase-failed dialog. The first two both apply remove_ads and speed_play directly and send
    /// any other SKU to consume. Only the success branch logs analytics, and only the code 7 branch
    /// shows the PAYMENT_OWN dialog. A null or empty SKU in either branch does nothing.
    /// </summary>
    private static void OnProductPurchased(BillingResult result)
    {
        if (result.isSuccess)
        {
            if (!string.IsNullOrEmpty(result.purchase.SKU))
            {
                if (result.purchase.SKU == "remove_ads")
                {
                    //item grant
                    PlayerPrefs.SetInt("RemoveAds", 1); // 1 == true : save local
                    IngameUIManager.Instance.doubleCoinObject.SetActive(true);
                    IngameUIManager.Instance.noAdsButton.SetActive(false);
                    IngameUIManager.Instance.offerwallButton.localPosition = new Vector3(0 + 0.257f, 0 - 0.75f, 0);

                    AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP, AnalyzeManager.ActionType.noAdsPurchase, 1.99f);

                    //Quest
                    if ( QuestManager.Instance.currentQuestState == QuestManager.QuestState.Saw)
                            QuestManager.Instance.StartCoroutine( QuestManager.Instance.QuestCal(false));
                }
                else if ( result.purchase.SKU == "speed_play")
                {
                    //item grant
                    PlayerPrefs.SetInt("SpeedPlay", 1);         // 1 == true : save local

                    AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP, AnalyzeManager.ActionType.speedPlayPurchase, 0.99f);


                    // Switches the game to the doubled time scale right after unlocking it.
                    IngameUIManager.Instance.SetOption( (int)TimeManager.GameTimeScale.mulitple2);
                }
                else
                {
                    // Every SKU other than the two unlocks, for example each gold tier, is applied
                    // only later, when its consume result comes back.
                    pending = true;
                    consume(result.purchase.SKU);
                }
            }
        }
        else if (result.response == 7)
        {
            if (!string.IsNullOrEmpty(result.purchase.SKU))
            {
                if (result.purchase.SKU == "remove_ads")
                {
                    //item grant
                    PlayerPrefs.SetInt("RemoveAds", 1); // 1 == true : save local
                    
                    IngameUIManager.Instance.doubleCoinObject.SetActive(true);
                    IngameUIManager.Instance.noAdsButton.SetActive(false);
                    IngameUIManager.Instance.offerwallButton.localPosition = new Vector3(0 + 0.257f, 0 - 0.75f, 0);
                    //Quest
                    if ( QuestManager.Instance.currentQuestState == QuestManager.QuestState.Saw)
                            QuestManager.Instance.StartCoroutine( QuestManager.Instance.QuestCal(false));

                    AndroidMessage.Create(I18NTexts.Get("PAYMENT_OWN_TITLE"), I18NTexts.Get("PAYMENT_OWN_DESCRIPTION"));
                }
                else if ( result.purchase.SKU == "speed_play")
                {
                    //item grant
                    PlayerPrefs.SetInt("SpeedPlay", 1);         // 1 == true : save local

                    IngameUIManager.Instance.SetOption( (int)TimeManager.GameTimeScale.mulitple2);

                    AndroidMessage.Create(I18NTexts.Get("PAYMENT_OWN_TITLE"), I18NTexts.Get("PAYMENT_OWN_DESCRIPTION"));

                }
                else
                {
                    pending = true;
                    consume(result.purchase.SKU);
                }
            }
        }
        else
        {
            AndroidMessage.Create(I18NTexts.Get("PAYMENT_PURCHASE_TITLE"), I18NTexts.Get("PAYMENT_PURCHASE_FAILED"));
        }
    }

    /// <summary>
    /// Handles consume results for any SKU. On success it applies the item by name, then clears and
    /// re-saves the revert data whichever SKU it was. A failed consume only clears pending.
    /// </summary>
    private static void OnProductConsumed(BillingResult result)
    {
        pending = false;
        if (result.isSuccess)
        {
            if (result.purchase.SKU == "remove_ads")
            {
                //item grant
                PlayerPrefs.SetInt("RemoveAds", 1); // 1 == true : save local
                IngameUIManager.Instance.doubleCoinObject.SetActive(true);
                IngameUIManager.Instance.noAdsButton.SetActive(false);
                IngameUIManager.Instance.offerwallButton.localPosition = new Vector3(0 + 0.257f, 0 - 0.75f, 0);

                //Quest
                if ( QuestManager.Instance.currentQuestState == QuestManager.QuestState.Saw)
                            QuestManager.Instance.StartCoroutine( QuestManager.Instance.QuestCal(false));
            }
            else if ( result.purchase.SKU == "speed_play")
            {
                //item grant
                PlayerPrefs.SetInt("SpeedPlay", 1);         // 1 == true : save local

                IngameUIManager.Instance.SetOption( (int)TimeManager.GameTimeScale.mulitple2);

            }
            //gold
            else if ( result.purchase.SKU == "goldtier1")
            {
                // Each gold tier passes a fixed amount to DisplayGold, from 200000 for goldtier1
                // up to 5000000 for goldtier5.
                IngameUIManager.Instance.DisplayGold(200000);

            }
            else if ( result.purchase.SKU == "goldtier2")
            {
                IngameUIManager.Instance.DisplayGold(500000);
            }
            else if ( result.purchase.SKU == "goldtier3")
            {
                IngameUIManager.Instance.DisplayGold(1500000);
            }
            else if ( result.purchase.SKU == "goldtier4")
            {
                IngameUIManager.Instance.DisplayGold(3000000);

            }
            else if ( result.purchase.SKU == "goldtier5")
            {
                IngameUIManager.Instance.DisplayGold(5000000);
            }

            //revert here
            RevertManager.instance.clearAlldata();
            // The revert data is cleared first, then saved again from the current state.
            RevertManager.instance.saveOriginData();

            OnProcessingConsumeProduct(result.purchase);
        }
        else
        {
        }
    }

    private static void OnBillingConnected(BillingResult result)
    {
        // Unsubscribes first, so this handler runs once per subscription.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.isSuccess)
        {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
            // Subscribed after the request is sent; this handler also removes itself on its first
            // call.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        }
    }

    private static void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        if (result.isSuccess)
        {
            _isInited = true;
        }
        else
        {
        }
    }
}
