/*
 * Closes the parts dictionary and puts back the panel that was showing before it opened. A press
 * is ignored while another UI object is active or a selection is under way. In UI game mode, a
 * press runs UIPartsClose. Both press and release are passed on to
 * IngameUIManager.UIButtonSelected.
 */
using UnityEngine;

public class UIButtonForPartsCloseButton : UIButton
{
    private static UIButtonForPartsCloseButton m_instance;
    public static UIButtonForPartsCloseButton Instance
    {
        get
        {
            return m_instance;
        }
    }
    public Animation closePartsDictionary;
    public Animation openInventory;
    public ObjectBase openinvetoryButton;
    public ObjectBase closeinventoryButton;
    public ObjectBase openPartsButton;
    public Animation dictionaryButton;
    public GameObject blackScreen;
    /// <summary>
    /// isInventory and isUpgrade are read by UIPartsClose to decide which panel to reopen, and both
    /// are cleared when it finishes.
    /// </summary>
    public bool isInventory = false;
    public bool isUpgrade = false;
    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// The guards return before base.OnPress, so the base button also never sees a press that is
    /// blocked here.
    /// </summary>
    public override void OnPress(bool press, Vector2 startPos)
    {
        if(IngameUIManager.onUIObject == true)
        {
            return;
        }
        if (IngameUIManager.Instance.isSelect == true)
        {
            return;
        }
        if (IngameUIManager.Instance.isSelecting == true)
        {
            return;
        }

        base.OnPress(press, startPos);

        if (press == true)
        {

            if (GameManager.gameMode == GameManager.GameMode.UI)
            {
                UIPartsClose();
            }
            IngameUIManager.Instance.UIButtonSelected(press);
        }
        else
        {
            IngameUIManager.Instance.UIButtonSelected(press);
        }

    }

    public void UIPartsClose()
    {
        blackScreen.SetActive(false);
        AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);
        closePartsDictionary.Play("ArtifactDictionaryClose");
        // Inventory is checked first, so if both flags are set, only the inventory is reopened.
        if (isInventory == true)
        {
            openInventory.Play("ButtonOpenInventory");
            // The open and close inventory buttons are swapped so that the close button is the one
            // showing once the inventory is open again.
            openinvetoryButton.cachedTransform.gameObject.SetActive(false);
            closeinventoryButton.cachedTransform.gameObject.SetActive(true);
        }
        else if (isUpgrade == true)
        {
            dictionaryButton.Play("OpenDictionary");
            // Stop comes before each Play so that the opening animation restarts from its first
            // frame even if it is already playing.
            IngameUIManager.Instance.upgradeButton.Stop();
            IngameUIManager.Instance.upgradeButton.Play("OpenUpgrade");
            IngameUIManager.Instance.sellButton.Stop();
            IngameUIManager.Instance.sellButton.Play("OpenSell");

        }
        openPartsButton.cachedTransform.gameObject.SetActive(true);
        IngameUIManager.Instance.ChangeInventoryState(false);
        IngameUIManager.Instance.ChangePartsState(false);
        // Both flags are cleared so that a later close does not reopen a panel a second time.
        isInventory = false;
        isUpgrade = false;
    }
}
