using UnityEngine;

/// <summary>
/// A store buy button. The item is itemType "Weapon" or "Body" and itemName a PartData.WeaponType
/// or BodyType name, set by UIStoreMenu for the unique store or in the scene. Buying with enough
/// gold pays the price and puts a level 1 part of that type into the inventory.
/// </summary>
public class UIButtonForBuyUnique : UIButton
{
    public string itemType;
    public string itemName;
    public int price;
    public bool isSoldOut;

    public void SetItemData(string type, string name, int itemPrice, bool soldOut)
    {
        itemType = type;
        itemName = name;
        price = itemPrice;
        isSoldOut = soldOut;
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        if (IngameUIManager.onUIObject) return;
        if (IngameUIManager.Instance.isSelect) return;
        if (IngameUIManager.Instance.isSelecting) return;
        if (IngameUIManager.Instance.artifactCurrentState) return;
        if (IngameUIManager.Instance.partsCurrentState) return;
        if (UIEndScreen.Instance.isCrediShow) return;

        base.OnPress(press, startPos);

        if (press)
        {
            Buy();
        }
    }

    void Buy()
    {
        if (isSoldOut)
            return;

        // Without enough gold nothing is bought.
        if (GameManager.currentGold < price)
            return;

        if (itemType == "Weapon")
        {
            ObjectManager.Instance.CreateWeapon(Util.Parse<PartData.WeaponType>(itemName), 1);
        }
        else if (itemType == "Body")
        {
            ObjectManager.Instance.CreateBody(Util.Parse<PartData.BodyType>(itemName), 1);
        }
        else
        {
            return;
        }

        IngameUIManager.Instance.DisplayGold(-price);
        ObjectManager.Instance.SendInventory();
        // The sold-out mark follows the normal body count at once.
        bool soldOut = ObjectManager.totalNormalBodyCount >= ObjectManager.limitBodyCount;
        IngameUIManager.Instance.soldOutMark.SetActive(soldOut);
        IngameUIManager.Instance.nonSoldOutObject.SetActive(!soldOut);
        GameManager.buyPart++;
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.BuyParts);
        // Die is the step after a breakdown that opens the store with the arrow on an item, as BuyParts.
        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Die);
    }
}
