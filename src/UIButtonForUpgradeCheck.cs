/*
 * Upgrade button for the selected part, reachable through a static instance set in Awake.
 * GetLevel, GetMoney and GetPartObject give it the part's level, cost and object before it is
 * pressed. On release it checks the level cap and gold, then upgrades through UpgradeManager and
 * saves the ship and inventory. After that it resets the revert data and either analyzes the part
 * again or closes the selector. A timed message shows when the cap or gold blocks the upgrade.
 */
using UnityEngine;
using System.Collections;

public class UIButtonForUpgradeCheck : UIButton
{
    private static UIButtonForUpgradeCheck m_instance;

    private PartObject m_partObject;
    private Vector3 m_startPos;

    public TextMesh notEnoughMoneyText;
    public TextMesh UpgradeMaxText;

    public int partsLevel;
    public int partsMoney;

    public SpriteRenderer buttonSpriteRenderer;
    public Sprite offSprite;
    public Sprite onSprite;

    public static UIButtonForUpgradeCheck Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        // Ignores input while another UI object is active, e.g. while UIDetachCheck's dialog is
        // open.
        if (IngameUIManager.onUIObject == true)
        {
            return;
        }

        base.OnPress(press, startPos);

        if (press)
        {
            // A press only marks the button selected and shows the on sprite; the upgrade itself
            // waits for the release.
            IngameUIManager.Instance.UIButtonSelected(press);
            buttonSpriteRenderer.sprite = onSprite;
        }
        else
        {
            //only for button-up  
            if (IngameUIManager.Instance.isUISelect == true)
            {
                // The release is handled only while isUISelect is true. The selection and sprite
                // are reset before any check below can return.
                IngameUIManager.Instance.UIButtonSelected(press);
                buttonSpriteRenderer.sprite = offSprite;


                if (UpgradeManager.Instance.selectedPart == null)
                {
                    return;
                }
                else if (IngameUIManager.onUIObject == true || IngameUIManager.isUpgradeSelect == false)
                {
                    return;
                }
                else
                {
                    // Levels 7 and above show the max-level text for 2 seconds and stop here.
                    if (partsLevel >= 7) // 최대 7레벨
                    {
                        UpgradeMaxText.color = Color.white;
                        StartCoroutine(HideTextUpgrade());
                        return;
                    }
                    else
                    {
                        // The cost check is strict: with 500 gold, a cost of 500 passes, while 501
                        // shows the not-enough text for 1 second.
                        if (partsMoney > GameManager.currentGold)
                        {
                            notEnoughMoneyText.color = Color.white;
                            StartCoroutine(HideTextMoney());
                            return;
                        }
                        else
                        {
                            // UIObjectSelected(true) surrounds UpgradePart and is set back to
                            // false right after it.
                            IngameUIManager.Instance.UIObjectSelected(true);
                            //----- Upgrade Object ----
                            if (UpgradeManager.Instance.selectedPart != null)
                            {
                                UpgradeManager.Instance.UpgradePart();
                                //---------------------
                                IngameUIManager.Instance.UIObjectSelected(false);

                                //--------- SAVE DATA -----------//
                                PartManager.Instance.SaveSpaceShip();
                                ObjectManager.Instance.SendInventory();
                                //------------------------------//

                                ////-------------- REVERT CLASS CALL
                                RevertManager.instance.clearAlldata();
                                // The revert data is cleared and saved again only after the
                                // upgrade and both saves have run.
                                RevertManager.instance.saveOriginData();
                                ////-------------------------------

                                if (GameManager.tutorial > 21)
                                {
                                    // Past tutorial step 21, the part set by GetPartObject is
                                    // analyzed again at its stored start position. Earlier in the
                                    // tutorial, the selector and info panel close instead.
                                    UpgradeManager.Instance.AnalyzeObject(m_partObject, m_startPos, true);
                                }
                                else
                                {
                                    UpgradeManager.Instance.InactiveSelector();
                                    IngameUIManager.isUpgradeSelect = false;

                                    //close inventoryinfo object
                                    UIInventoryInformation.instance.closeInformation();
                                }
                            }
                        }
                    }
                }
            }
        }

        // Runs after a press, after a release with isUISelect false, and after a finished upgrade;
        // each early return above skips it.
        if (UpgradeManager.Instance.selectedPart != null)
        {
            UpgradeManager.Instance.selectedPart.GetComponent<UIDragForPartObject>().UpgradeObject();
        }
    }

    IEnumerator HideTextMoney()
    {
        // Each blocked tap starts its own coroutine, so overlapping taps can clear the text
        // earlier than the full delay.
        yield return new WaitForSeconds(1);
        notEnoughMoneyText.color = Color.clear;
    }

    IEnumerator HideTextUpgrade()
    {
        yield return new WaitForSeconds(2);
        UpgradeMaxText.color = Color.clear;
    }

    public void GetLevel(int selectPartsLevel)
    {
        partsLevel = selectPartsLevel;
    }

    public void GetMoney(int selectPartsMoney)
    {
        partsMoney = selectPartsMoney;
    }

    public void GetPartObject(PartObject partManagerObject, Vector3 startPos)
    {
        m_partObject = partManagerObject;
        m_startPos = startPos;
    }
}
