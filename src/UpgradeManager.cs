/*
 * Drives part inspection and the in-game shop. AnalyzeObject places the weapon or body selector
 * over a chosen part, stores it as selectedPart and fills in the upgrade and sell price labels.
 * UpgradePart spends gold to raise that part's level. SellPart and sellinventoryItem pay out gold
 * and remove a part from the ship or from the inventory. The sellPrice field connects these steps:
 * AnalyzeObject and UpgradePart compute it, SellPart pays it, and InactiveSelector resets it to 0.
 * Part classes read their level sprites from the arrays held here through the static Instance.
 */
using UnityEngine;

/// <summary>
/// 업그레이드 및 판매 시스템 관리 클래스
/// 파츠 분석, 업그레이드 및 판매 비용 처리
/// 무기와 몸체에 따른 스프라이트 시스템 관리
/// 무기와 몸체에 대한 인벤토리 판매 처리
/// PartObject의 판매 처리
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake without checking for an existing instance, so the manager that woke most
    /// recently is the one Instance returns.
    /// </summary>
    private static          UpgradeManager m_instance;
    public static UpgradeManager Instance => m_instance;
    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// The selectors are hidden by moving them to a local position of 9999 rather than by
    /// deactivating them.
    /// </summary>
    public Transform        WeaponSelector;
    public Transform        BodySelector;

    public Transform        line;
    public Transform        selectorPivot;

    /// <summary>
    /// The part last shown by AnalyzeObject. UpgradePart and SellPart use it directly, so
    /// AnalyzeObject must have run on a part before either of them is called.
    /// </summary>
    public PartObject       selectedPart;
    public ContentBoxObject contentMark;

    /// <summary>
    /// BodyObject and WeaponObject index these arrays with level - 1, so each array needs one
    /// sprite per level those parts can reach.
    /// </summary>
    public Sprite[] spaceshipSprite;
    public Sprite[] bodySprite;
    public Sprite[] guidedSprite;
    public Sprite[] normalSprite;
    public Sprite[] splashSprite;
    public Sprite[] lightningSprite;
    public Sprite[] spikeSprite;



    /// <summary>
    /// Price labels. A price of zero is shown as N/A, and a part at level 7 or higher shows the
    /// localised max label instead of an upgrade price.
    /// </summary>
    public TextMesh upgradePrice;
    public TextMesh sellPriceText;

    /// <summary>
    /// 선택한 파츠(무기 또는 몸체)를 셀렉터에 반영하여 표시
    /// 무기인 경우 무기 셀렉터, 몸체인 경우 몸체 셀렉터에 표시
    /// </summary>
    /// <param name="part">고려할 파츠 오브젝트 </param>
    /// <param name="type">파츠 타입(무기 또는 몸체)</param>
    public void selectPart(PartObject part, PartData.PartType type)
    {
        // If the part or either selector is missing, the selection is cleared, the upgrade-select
        // flag is dropped and the information panel is closed instead of placing a selector.
        if (part == null || WeaponSelector == null || BodySelector == null)
        {
            InactiveSelector();

            IngameUIManager.isUpgradeSelect = false;
            UIInventoryInformation.instance.closeInformation();
            return;
        }

        // Only one selector is shown at a time; the other is parked far away. The selector's first
        // child takes the rotation of the part's parent, so the frame turns with the structure the
        // part hangs on.
        switch (type)
        {
            case PartData.PartType.Body:
                WeaponSelector.localPosition = new Vector3(9999, 9999, 9999);
                BodySelector.position = part.cachedTransform.position;
                BodySelector.GetChild(0).rotation = part.cachedTransform.parent.rotation;
                break;

            case PartData.PartType.Weapon:
                BodySelector.localPosition = new Vector3(9999, 9999, 9999);
                WeaponSelector.position = part.cachedTransform.position;
                WeaponSelector.GetChild(0).rotation = part.cachedTransform.parent.rotation;
                break;
        }
    }
    
    /// <summary>
    /// 파츠 분석 기능 수행
    /// 선택한 파츠의 타입에 따른 셀렉터 활성화와 업그레이드 및 판매 비용 표시
    /// </summary>
    /// <param name="part">분석 대상 파츠 오브젝트</param>
    /// <param name="selectPos">선택된 화면 상 위치</param>
    /// <param name="isTarget">타겟 여부 플래그</param>
    public void AnalyzeObject( PartObject part, Vector3 selectPos, bool isTarget = false )
    {
        // Uses the same guard as selectPart. Because this path returns early, selectedPart keeps
        // whatever part it held before.
        if (part == null || WeaponSelector == null || BodySelector == null)
        {
            InactiveSelector();
            
            IngameUIManager.isUpgradeSelect = false;
            UIInventoryInformation.instance.closeInformation();
            return;
        }

        // The information panel opens with the part before the price labels are filled in.
        UIInventoryInformation.instance.openWithInformation(part, false);
        switch (part.partData.type)
        {
            case PartData.PartType.Weapon:
                // Selecting a weapon also advances the upgrade tutorial step; selecting a body
                // does not.
                TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Upgrade, 1f);
                BodySelector.localPosition = new Vector3(9999, 9999, 9999);
                WeaponSelector.position = part.cachedTransform.position;
                WeaponSelector.GetChild(0).rotation = part.cachedTransform.parent.rotation;
                
                WeaponObject        weaponObject    = part.GetComponent<WeaponObject>();
                // From level 7 upward no upgrade price is shown, only the max label.
                if (weaponObject.level >= 7)
                {
                    upgradePrice.text = I18NTexts.Get("UPGRADE_MAX");
                }
                else
                {
                    // When BonusDisCount is 1, the discount is truncated to an int before it is
                    // subtracted. For example, a 500G price at a rate of 0.1 shows 450G, and a
                    // 333G price at the same rate drops (int)33.3 = 33 and shows 300G.
                    if (PlayerPrefs.GetInt("BonusDisCount") == 1)
                    {
                        if (weaponObject.upgradePrice == 0)
                        {
                            upgradePrice.text = "N/A";
                        }
                        else
                        {
                            upgradePrice.text = weaponObject.upgradePrice - (int) (weaponObject.upgradePrice * ArtifactManager.m_disCountUpgrade) + "G";
                        }                                                  
                    }
                    else if (PlayerPrefs.GetInt("BonusDisCount") != 1)
                    {
                        if (weaponObject.upgradePrice == 0)
                        {
                            upgradePrice.text = "N/A";
                        }
                        else
                        {
                            upgradePrice.text = weaponObject.upgradePrice + "G";
                        }
                    }
                }

                // Computed even when the upgrade label shows max. SellPart later pays the value
                // stored here.
                sellPrice = GameManager.getSellPrice(weaponObject.upgradePrice, weaponObject.level);
                
                if (sellPrice == 0)
                {
                    sellPriceText.text = "N/A";
                }
                else
                {
                    sellPriceText.text = sellPrice + "G";
                }

                break;

            // Mirrors the weapon branch with the body selector and BodyObject stats, and triggers
            // no tutorial step.
            case PartData.PartType.Body:
                WeaponSelector.localPosition = new Vector3(9999, 9999, 9999);
                BodySelector.position = part.cachedTransform.position;
                BodySelector.GetChild(0).rotation = part.cachedTransform.parent.rotation;
                
                BodyObject  bodyObject      = part.GetComponent<BodyObject>();
                if (bodyObject.level >= 7)
                {
                    upgradePrice.text = I18NTexts.Get("UPGRADE_MAX");
                }
                else
                {
                    if (PlayerPrefs.GetInt("BonusDisCount") == 1)
                    {
                        if (bodyObject.upgradePrice == 0)
                        {
                            upgradePrice.text = "N/A";
                        }
                        else
                        {
                            upgradePrice.text = bodyObject.upgradePrice - (int)(bodyObject.upgradePrice * ArtifactManager.m_disCountUpgrade) + "G";
                        }
                        
                    }
                    else if(PlayerPrefs.GetInt("BonusDisCount") != 1)
                    {
                        if (bodyObject.upgradePrice == 0)
                        {
                            upgradePrice.text = "N/A";
                        }
                        else
                        {
                            upgradePrice.text = bodyObject.upgradePrice + "G";
                        }
                    }
                }

                sellPrice = GameManager.getSellPrice(bodyObject.upgradePrice, bodyObject.level);
                
                if (sellPrice == 0)
                {
                    sellPriceText.text = "N/A";
                }
                else
                {
                    sellPriceText.text = sellPrice + "G";
                }

                break;
        }

        // Stored only after a successful analysis. UpgradePart and SellPart act on this part
        // afterwards.
        selectedPart = part;
    }

    /// <summary>
    /// 선택된 파츠의 업그레이드 수행
    /// 골드 충분 시 업그레이드 진행 후 새로운 스프라이트 및 업그레이드 비용을 갱신
    /// 무기 파츠와 몸체 파츠 타입하는 경우 별도 로직 처리
    /// </summary>
    public void UpgradePart()
    {
        // Acts on the part chosen by the last AnalyzeObject. A part already at level 7 or higher
        // falls through to the re-analysis at the end without any change.
        switch (selectedPart.partData.type)
        {
            case PartData.PartType.Weapon:
                WeaponObject  weaponObject = selectedPart.GetComponent<WeaponObject>();
                if (weaponObject.level < 7)
                {
                    // The cost is the price minus BonusDisCount times the truncated discount, so a
                    // stored value of 0 charges the full price. For example, 500G at a rate of 0.1
                    // with the value at 1 costs 450G. If there is not enough gold, nothing is
                    // charged or upgraded, but the labels below are still refreshed.
                    if (GameManager.currentGold >= weaponObject.upgradePrice - PlayerPrefs.GetInt("BonusDisCount") * (int)(weaponObject.upgradePrice * ArtifactManager.m_disCountUpgrade))
                    {
                        // Gold is deducted with a negative DisplayGold amount before Upgrade runs,
                        // because Upgrade replaces upgradePrice with the next level's price and
                        // the charge must use the current one.
                        IngameUIManager.Instance.DisplayGold(-(weaponObject.upgradePrice - PlayerPrefs.GetInt("BonusDisCount") * (int)(weaponObject.upgradePrice * ArtifactManager.m_disCountUpgrade)));
                        TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Upgrade2, 1f);
                        // The analytics action name is built from the weapon type, for example
                        // "Weapon_" followed by the type name, and turned into an ActionType
                        // through Util.Parse.
                        AnalyzeManager.retention(AnalyzeManager.CategoryType.UpgradeParts,
                            Util.Parse<AnalyzeManager.ActionType>("Weapon_" + weaponObject.type.ToString()));
                        GameManager.upgradePart ++;
                        weaponObject.Upgrade();
                    }

                    // These labels show the new price without the discount. The AnalyzeObject call
                    // at the end writes them again from the same part.
                    if (weaponObject.level >= 7)
                    {
                        upgradePrice.text = I18NTexts.Get("UPGRADE_MAX");
                    }
                    else
                    {
                        if (weaponObject.upgradePrice == 0)
                        {
                            upgradePrice.text = "N/A";
                        }
                        else
                        {
                            upgradePrice.text = weaponObject.upgradePrice + "G";
                        }
                    }
                    
                    // The sell value is recalculated from the new price and level so that SellPart
                    // pays for the upgraded part.
                    sellPrice = GameManager.getSellPrice(weaponObject.upgradePrice, weaponObject.level);

                    if (sellPrice == 0)
                    {
                        sellPriceText.text = "N/A";
                    }
                    else
                    {
                        sellPriceText.text = sellPrice + "G";
                    }
                } 
                break;

            case PartData.PartType.Body:
                BodyObject bodyObject = selectedPart.GetComponent<BodyObject>();
                // The body branch follows the same order: check the cost, charge, log, count, then
                // upgrade. It has no tutorial step.
                if (bodyObject.level < 7)
                {
                    if (GameManager.currentGold >= bodyObject.upgradePrice - PlayerPrefs.GetInt("BonusDisCount") * (int)(bodyObject.upgradePrice * ArtifactManager.m_disCountUpgrade))
                    {
                        IngameUIManager.Instance.DisplayGold( -(bodyObject.upgradePrice - PlayerPrefs.GetInt("BonusDisCount") * (int)(bodyObject.upgradePrice * ArtifactManager.m_disCountUpgrade)));
                        AnalyzeManager.retention(AnalyzeManager.CategoryType.UpgradeParts,
                            Util.Parse<AnalyzeManager.ActionType>("Body_" + bodyObject.type.ToString()));
                        GameManager.upgradePart ++;
                        bodyObject.Upgrade();
                    }

                    if (bodyObject.level >= 7)
                    {
                        upgradePrice.text = I18NTexts.Get("UPGRADE_MAX");
                    }
                    else
                    {
                        if (bodyObject.upgradePrice == 0)
                        {
                            upgradePrice.text = "N/A";
                        }
                        else
                        {
                            upgradePrice.text = bodyObject.upgradePrice + "G";
                        }
                    }
                    
                    sellPrice = GameManager.getSellPrice(bodyObject.upgradePrice, bodyObject.level);
                    
                    if (sellPrice == 0)
                    {
                        sellPriceText.text = "N/A";
                    }
                    else
                    {
                        sellPriceText.text = sellPrice + "G";
                    }
                } 
                break;
        }
        // Analyses the same part again so that the selector, the information panel and both labels
        // match its new level and price.
        AnalyzeObject(selectedPart, Vector2.zero, true);
    }
    
    /// <summary>
    /// 선택해제
    /// </summary>
    public void InactiveSelector()
    {
        // Both selectors and the content mark are sent to the same far position to hide them.
        // Zeroing sellPrice means a SellPart call without a new analysis pays nothing.
        Vector3 pos = new Vector3(9999, 9999, 9999);
        WeaponSelector.localPosition = pos;
        BodySelector.localPosition = pos;
        contentMark.Set(string.Empty, pos, false);

        sellPrice = 0;
    }

    int sellPrice = 0;
    /// <summary>
    /// 인벤토리에서 선택된 아이템을 판매하고 판매 대금을 지급
    /// 무기, 몸체 등 인벤토리에 따라 적합한 처리를 수행
    /// </summary>
    public void sellinventoryItem()
    {
        // Nothing happens when no inventory entry is selected.
        InventoryObject  select = InventoryManager.Instance.selectedInventoryObject;
        InventoryWeaponObject iWeapon = null;
        InventoryBodyObject iBody = null;
        int iCount = 0;
        
        if (select != null)
        {
            // Any selected entry that is not a weapon entry is treated as a body entry.
            if (select is InventoryWeaponObject)
            {
                iWeapon = select as InventoryWeaponObject;
                // The number of copies left after this sale. When it reaches 0 or below, the
                // information panel is closed further down.
                iCount = iWeapon.item.count - 1;
                AnalyzeManager.retention(AnalyzeManager.CategoryType.SellParts, "Weapon_" + iWeapon.item.weaponType.ToString());
                // The payout is looked up fresh from the item's type and stored level; it does not
                // use the sellPrice field, which belongs to parts on the ship.
                IngameUIManager.Instance.DisplayGold( GameManager.getSellPrice( GameManager.getWeaponUpgradePrice( iWeapon.item.weaponType, iWeapon.item.level), iWeapon.item.level ));
                InventoryManager.Instance.DeleteInventory( iWeapon.item.number, true );
            }
            else
            {
                iBody = select as InventoryBodyObject;
                iCount = iBody.item.count - 1;
                AnalyzeManager.retention(AnalyzeManager.CategoryType.SellParts, "Body_" + iBody.item.bodyType.ToString());
                IngameUIManager.Instance.DisplayGold( GameManager.getSellPrice( GameManager.getBodyUpgradePrice(iBody.item.level), iBody.item.level ) );
                InventoryManager.Instance.DeleteInventory( iBody.item.number, true );
            }
            
            GameManager.sellPart ++;
            
            if (iCount <= 0)
            {
                UIInventoryInformation.instance.closeInformation();
            }
        }
    }
    
    /// <summary>
    /// 선택된 파츠의 판매 수행
    /// 파츠의 부착을 해제하고, 부모 연결 정보 및 슬롯 정보를 초기화한 후 오브젝트 제거
    /// </summary>
    public void SellPart()
    {
        // Pays the sellPrice stored by the last analysis or upgrade before the part is torn down.
        IngameUIManager.Instance.DisplayGold( sellPrice );

        if (selectedPart.partType == PartData.PartType.Body)
            AnalyzeManager.retention(AnalyzeManager.CategoryType.SellParts, "Body_" + selectedPart.GetComponent<BodyObject>().type.ToString());
        else if (selectedPart.partType == PartData.PartType.Weapon)
            AnalyzeManager.retention(AnalyzeManager.CategoryType.SellParts, "Weapon_" + selectedPart.GetComponent<WeaponObject>().type.ToString());

        // The part is unparented first so that it no longer moves with the ship's hierarchy during
        // the cleanup below.
        selectedPart.isDetach = false;
        selectedPart.cachedTransform.parent = null;

        // A part attached to a parent frees its slot in two places: on the parent's attach point
        // and in the parent's part data. It then releases its grid cells, one cell if the part has
        // no attach points of its own and two otherwise.
        if (selectedPart.parentData != null)
        {
            // The grid coordinates are read before the links are cleared, because parentData is
            // set to null a few lines later.
            PartPoint point = selectedPart.parentPart.attachPoint[selectedPart.parentData.attachedId].pointInfo;
            selectedPart.parentPart.attachPoint[selectedPart.parentData.attachedId].attachedPart = null;
            selectedPart.parentData.partData.attachedPart[selectedPart.parentData.attachedId] = null;
            selectedPart.parentData = null;
            
            if (selectedPart.attachPoint.Count == 0)
            {
                PartManager.Instance.SetPointArray(point.firstX, point.firstY, false);
            }
            else
            {
                PartManager.Instance.SetPointArray(point.firstX,       point.firstY, false);
                PartManager.Instance.SetPointArray(point.secondX, point.secondY, false);
            }
        }

        ObjectManager.Instance.DetachObject();
        
        // Any part still parented under one of this part's attach points is detached at that
        // point's position before this part is destroyed.
        foreach (AttachPointObject apoint in selectedPart.attachPoint)
        {
            if (apoint.cachedTransform.childCount != 0)
            {
                apoint.DetachPart(apoint.cachedTransform.position, apoint, false);
            }
        }

        // Removed from the manager's part list so that later passes over the ship no longer
        // include it.
        PartManager.Instance.parts.Remove(selectedPart);

        if (selectedPart.partType == PartData.PartType.Body)
        {
            // Only untyped bodies that are not at level 8 lower the normal body count.
            if (selectedPart.partData.bodyType == PartData.BodyType.None && selectedPart.partData.level != 8)
            {
                ObjectManager.increaseNormalBodyCount(-1);
            }
        }
        
        // Unity destroys the object at the end of the frame, so selectedPart is still valid for
        // the calls that follow.
        Destroy(selectedPart.gameObject);

        // Saves the ship without the sold part; the parts that fell off it go to the inventory.
        ObjectManager.Instance.SendInventory();

        // Hides the selectors and resets sellPrice, so selling again without a new analysis pays
        // nothing.
        InactiveSelector();

        GameManager.sellPart ++; // 매각 횟수가 ++됨.
    }
}
