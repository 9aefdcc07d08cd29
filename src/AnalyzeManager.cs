using UnityEngine;

/// <summary>
/// Game analytics. The backend is an outside service, so events are recorded plainly: each one is
/// printed.
/// </summary>
public static class AnalyzeManager
{
    public enum CategoryType
    {
        GamePlay,
        Advertisement,
        IAP,
        UpgradeParts,
        SellParts
    }

    /// <summary>
    /// Weapon_ and Body_ names follow PartData.WeaponType and PartData.BodyType; UpgradeManager
    /// parses them from the part's type name.
    /// </summary>
    public enum ActionType
    {
        startGame,
        resumeGame,
        ending,
        seeAdsVideo,
        noAdsPurchase,
        noAdsRestore,
        speedPlayPurchase,
        speedPlayRestore,

        Weapon_Laser,
        Weapon_Guided,
        Weapon_Normal,
        Weapon_Splash,
        Weapon_Lightning,
        Weapon_Spike,

        Body_None,
        Body_Teleport,
        Body_WeaponDamageUp,
        Body_WeaponDelayDown,
        Body_BodyFuelUp
    }

    public static void init()
    {
        Record("init");
    }

    public static void retention(CategoryType category, ActionType action)
    {
        retention(category, action.ToString());
    }

    public static void retention(CategoryType category, string action)
    {
        Record("retention " + category + " " + action);
    }

    public static void buy(CategoryType category, ActionType action, float price)
    {
        Record("buy " + category + " " + action + " " + price);
    }

    private static void Record(string analyzeEvent)
    {
        Debug.Log("[Analyze] " + analyzeEvent);
    }
}
