/*
 * Confirmation dialog that plays open and close animations and runs a stored callback when the
 * player says yes. Opening sets IngameUIManager.onUIObject, which the upgrade button checks to
 * ignore input. Closing clears that flag, turns off the upgrade selector if it is on, closes the
 * inventory information and clears the dragged part.
 */
using UnityEngine;
using System;

public class UIDetachCheck : MonoBehaviour
{
    public static UIDetachCheck instance;

    private Animation m_cachedAnimation;
    private bool m_isOpen;
    private Action m_okClickCallBack;

    void Awake()
    {
        instance = this;
        m_cachedAnimation = GetComponent<Animation>();
    }

    public void yesClick()
    {
        // The callback runs before closing because closeCheckDetachUI sets it to null.
        if (m_okClickCallBack != null)
            m_okClickCallBack();

        closeCheckDetachUI();
    }

    public void noClick()
    {
        closeCheckDetachUI();
    }

    public void openCheckDetachUI(Action callback)
    {
        // An open request while the dialog is already showing is ignored, so the first callback is
        // kept.
        if (!m_isOpen)
        {
            IngameUIManager.onUIObject = true;
            m_isOpen = true;
            m_cachedAnimation.Play("OpenCheckSell");
            m_okClickCallBack = callback;
        }
    }

    public void closeCheckDetachUI()
    {
        if (m_isOpen)
        {
            //Selector Off
            if (IngameUIManager.isUpgradeSelect == true)
            {
                UpgradeManager.Instance.InactiveSelector();
                IngameUIManager.isUpgradeSelect = false;
            }

            //close inventory
            UIInventoryInformation.instance.closeInformation();


            IngameUIManager.onUIObject = false;
            m_isOpen = false;
            m_okClickCallBack = null;
            m_cachedAnimation.Play("CloseCheckSell");

            PartManager.Instance.dragPt = null;
        }
    }

}
