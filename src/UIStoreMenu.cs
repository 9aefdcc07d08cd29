using UnityEngine;
using LitJson;

/// <summary>
/// Unique-item store that fills its buy buttons with random picks.
/// </summary>
public class UIStoreMenu : ObjectBase
{
    public StoreState currentStoreState = StoreState.CLOSE;

    public UIButtonForBuyUnique[] BuyButton = new UIButtonForBuyUnique[3];

    private int[] itemPriceList = new int[] { 5000, 5000, 5000, 5000, 5000, 5000 };

    public enum StoreState
    {
        OPEN,
        CLOSE
    }

    public enum ItemType
    {
        Lightning,
        Spike,
        WeaponDamageUp,
        WeaponDelayDown,
        BodyFuelUp,
        EndOfIndex
    }

    /// <summary>
    /// Each button draws on its own, so the same item can appear on more than one button.
    /// </summary>
    public void SetUniqueStoreList()
    {
        for (int i = 0; i < BuyButton.Length; i++)
        {
            // The upper bound is EndOfIndex - 1; whether the last item can be drawn depends on
            // Util.Rand's range.
            int randKey = Util.Rand(0, (int)ItemType.EndOfIndex - 1);
            string itemType;

            switch (((ItemType)randKey))
            {
                case ItemType.Lightning:
                case ItemType.Spike:
                    itemType = "Weapon";
                    break;

                case ItemType.WeaponDamageUp:
                case ItemType.WeaponDelayDown:
                case ItemType.BodyFuelUp:
                    itemType = "Body";
                    break;

                default:
                    itemType = string.Empty;
                    Debug.LogError("Not Found ItemType");
                    break;
            }

            // The price index is the enum index, so itemPriceList needs at least as many entries
            // as ItemType.
            BuyButton[i].SetItemData(itemType, ((ItemType)randKey).ToString(), itemPriceList[randKey], false);
        }
    }
}
