/*
 * Shows an information panel with the name, description and stats of the subject the player picks:
 * a placed part, an inventory item, or the MOTHER entry. Each open method records which subject it
 * shows and fills the TextMesh fields with localized strings from I18NTexts. It then closes the
 * shop, activates the panel, and plays "OpenStore", or "ChangeInformation" when the panel was
 * already open. The recorded subject lets a language change rebuild the same text. Stats for
 * placed parts come from their components' fields, while inventory items and the MOTHER entry
 * compute them through GameManager from type and level. Update closes the panel on any frame in
 * which the game is not paused.
 */
using UnityEngine;

public class UIInventoryInformation : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last awakened instance is the one stored.
    /// </summary>
    public static UIInventoryInformation instance;

    public TextMesh nameText;
    public TextMesh discription;
    public TextMesh inventorySellPriceText;
    public TextMesh attributeText;
    public GameObject partInformation;
    public GameObject inventoryInformation;

    private Animation m_cachedAnimation;
    private GameObject m_cachedGameObject;
    private Transform m_cachedTransform;
    /// <summary>
    /// m_isOpen marks the panel as showing. m_isMotherInformation, m_cachedPartObject and
    /// m_cachedInventoryObject record which single subject it shows; each open method sets one of
    /// them and clears the others.
    /// </summary>
    private bool m_isOpen;
    private PartObject m_cachedPartObject;
    private InventoryObject m_cachedInventoryObject;
    private bool m_isMotherInformation;

    void Awake ()
    {
        m_cachedTransform = this.transform;
        m_cachedGameObject = this.gameObject;
        m_cachedAnimation = this.GetComponent<Animation> ();

        m_isOpen = false;
        instance = this;
    }

    void Start ()
    {
        // Subscribes to the static language event so that open text is rebuilt in the new
        // language.
        UII18NLabel.changeLanguageNotification += changeLanguageNotification;
    }

    /// <summary>
    /// Rebuilds the panel only if it is open, checking the mother flag first, then the cached part,
    /// then the cached inventory item. Because m_isOpen is still true, the open method treats this
    /// as a change and plays "ChangeInformation" rather than "OpenStore".
    /// </summary>
    public void changeLanguageNotification ()
    {
        if (m_isOpen)
        {
            if (m_isMotherInformation)
            {
                openMotherInformation ();
            }
            else if (m_cachedPartObject != null)
            {
                openWithInformation (m_cachedPartObject);
            }
            else if (m_cachedInventoryObject != null)
            {
                openWithInformation (m_cachedInventoryObject);
            }
        }
    }

    /// <summary>
    /// When open, marks the panel closed, refreshes the inventory buttons and plays "CloseStore";
    /// the object itself stays active here. When already closed, the call goes to
    /// closeDisableInformation.
    /// </summary>
    public void closeInformation ()
    {
        if (m_isOpen)
        {
            m_isOpen = false;
            InventoryManager.Instance.refreshButtons ();
            m_cachedAnimation.Stop ();
            m_cachedAnimation.Play ("CloseStore");
        }
        else
        {
            closeDisableInformation ();
        }
    }

    /// <summary>
    /// Turns a delay between shots into shots per second as 1 / delay, formatted with two decimals
    /// in the current culture. A delay of 0.25 gives "4.00" and 0.3 gives "3.33"; a delay of zero
    /// yields positive infinity.
    /// </summary>
    public static string getCalculatedAttackSpeed (float originSpeed)
    {
        float speed = Mathf.Pow (originSpeed, -1);

        return speed.ToString ("f2");
    }

    /// <summary>
    /// Clears the cached subject, rechecks the player's special body weapons, refreshes the
    /// inventory buttons and deactivates the object, but only while m_isOpen is true; otherwise it
    /// does nothing.
    /// </summary>
    void closeDisableInformation ()
    {
        if (m_isOpen)
        {
            m_cachedPartObject = null;
            m_cachedInventoryObject = null;

            m_isOpen = false;
            PlayerObject.Instance.checkSpecialBodyWeapons ();
            InventoryManager.Instance.refreshButtons ();
            m_cachedGameObject.SetActive (false);
        }
    }


    public void openMotherInformation ()
    {
        // Captured before m_isOpen is set, so the animation choice below reflects the state on
        // entry.
        bool wasOpen = m_isOpen;

        m_isOpen = true;
        m_isMotherInformation = true;
        m_cachedPartObject = null;
        m_cachedInventoryObject = null;

        // The mother entry uses neither sub-panel, so both are hidden.
        partInformation.SetActive (false);
        inventoryInformation.SetActive (false);

        // GetInt returns 0 when the key is absent. Clamping to 1..8 turns 0 into 1 and 12 into 8,
        // and the result is used as the Guided weapon level for all three stats.
        int curGameClearCount = PlayerPrefs.GetInt ("GameClearCount");
        curGameClearCount = Mathf.Clamp (curGameClearCount, 1, 8);

        // Cleared first because the lines below append with +=.
        attributeText.text = string.Empty;
        nameText.text = I18NTexts.Get("MOTHER_NAME");
        discription.text = I18NTexts.Get("MOTHER_DISCRIPTION");
        attributeText.text += I18NTexts.Get("UPGRADE_POWER") + " : <color=white>" + GameManager.getWeaponDamage (PartData.WeaponType.Guided, curGameClearCount) + "</color>";
        attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (GameManager.getWeaponDelay (PartData.WeaponType.Guided, curGameClearCount)) + "/s</color>";
        attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RANGE") + " : <color=white>" + GameManager.getWeaponRange (PartData.WeaponType.Guided, curGameClearCount) + "</color>";

        // The panel is activated before its clip is played, since an inactive object's Animation
        // component does not play.
        IngameUIManager.Instance.closeShop ();
        m_cachedGameObject.SetActive (true);

        if (!wasOpen)
        {
            m_cachedAnimation.Stop ();
            m_cachedAnimation.Play ("OpenStore");
        }
        else
        {
            // When an already open panel switches subjects, its position is reset to (-0.1, 0) and
            // "ChangeInformation" is played instead of the opening clip.
            m_cachedTransform.localPosition = new Vector2 (-0.1f, 0);
            m_cachedAnimation.Stop ();
            m_cachedAnimation.Play ("ChangeInformation");
        }
    }

    /// <summary>
    /// Fills the panel from a placed part's component fields. Even when the caller passes false for
    /// forceOpen, the change animation is used if the panel is already open, because forceOpen is
    /// overwritten to true.
    /// </summary>
    public void openWithInformation (PartObject partObject, bool forceOpen = false)
    {
        if (m_isOpen)
            forceOpen = true;

        m_isMotherInformation = false;
        m_cachedPartObject = partObject;
        m_cachedInventoryObject = null;

        m_isOpen = true;
        // m_isOpen is set before these calls, so checkSpecialBodyWeapons and refreshButtons run
        // with the panel already counted as open.
        PlayerObject.Instance.checkSpecialBodyWeapons ();
        partInformation.SetActive (true);
        inventoryInformation.SetActive (false);

        InventoryManager.Instance.refreshButtons ();

        attributeText.text = string.Empty;

        // Body parts always list fuel from totalEnergy first; the switch then picks the name, the
        // description and any bonus line by body type.
        if (partObject.partType == PartData.PartType.Body)
        {
            BodyObject bodyObject = partObject.GetComponent <BodyObject> ();

            attributeText.text += I18NTexts.Get("UPGRADE_FUEL") + " : <color=white>" + bodyObject.totalEnergy + "</color>";

            switch (bodyObject.type)
            {
                case PartData.BodyType.BodyFuelUp:

                    nameText.text = I18NTexts.Get("BODY_FUEL");
                    discription.text = I18NTexts.Get("SPECIAL_FUEL_BODY_INFO_DISCRIPTION");
                    break;

                case PartData.BodyType.WeaponDamageUp:

                    nameText.text = I18NTexts.Get("BODY_WEAPONDAMAGE");
                    discription.text = I18NTexts.Get("SPECIAL_DAMAGE_BODY_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_DAMAGE") + " + <color=white>" + bodyObject.damage + "%</color>";
                    break;

                case PartData.BodyType.WeaponDelayDown:

                    nameText.text = I18NTexts.Get("BODY_WEAPONDELAY");
                    discription.text = I18NTexts.Get("SPECIAL_SPEED_BODY_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_ATTACK_SPEED") + " + <color=white>" + bodyObject.delay + "%</color>";
                    break;

                case PartData.BodyType.None:

                    nameText.text = I18NTexts.Get("BODY");
                    discription.text = I18NTexts.Get("BODY_INFO_DISCRIPTION");

                    // Level 8 is the top tier. A plain body at that level also lists its damage
                    // and delay bonuses, and the name gets "Unique" instead of "lv.N".
                    if (bodyObject.level == 8)
                    {
                        attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_DAMAGE") + " + <color=white>" + bodyObject.damage + "%</color>";
                        attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_ATTACK_SPEED") + " + <color=white>" + bodyObject.delay + "%</color>";
                    }
                    break;
            }

            // Every body, whatever its type, gets the same fixed speed line.
            attributeText.text += "\n" + I18NTexts.Get("BODY_SPEED") + "<color=white> + 0.3</color>";

            if (bodyObject.level != 8)
				nameText.text += " <color=yellow><size=30>lv." + bodyObject.level + "</size></color>";
            else
				nameText.text += " <color=yellow><size=30>Unique</size></color>";
        }
        else if (partObject.partType == PartData.PartType.Weapon)
        {
            WeaponObject weaponObject = partObject.GetComponent <WeaponObject> ();

            // Weapons list damage first. Guided, laser and splash then add rate and range,
            // lightning adds chain count instead of range, and spike shows only minusHealth.
            attributeText.text += I18NTexts.Get("UPGRADE_POWER") + " : <color=white>" + weaponObject.damage + "</color>";

            switch (weaponObject.type)
            {
                case PartData.WeaponType.Guided:

                    nameText.text = I18NTexts.Get("WEAPON_GUIDED");
                    discription.text = I18NTexts.Get("MISSILE_INFO_DISCRIPTION");
                    // The rate is derived from the weapon's delay; for example, a delay of 0.5
                    // shows "2.00/s".
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (weaponObject.delay) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RANGE") + " : <color=white>" + weaponObject.range + "</color>";
                    break;

                case PartData.WeaponType.Laser:

                    nameText.text = I18NTexts.Get("WEAPON_LASER");
                    discription.text = I18NTexts.Get("LASER_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (weaponObject.delay) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RANGE") + " : <color=white>" + weaponObject.range + "</color>";
                    break;

                case PartData.WeaponType.Splash:

                    nameText.text = I18NTexts.Get("WEAPON_SPLASH");
                    discription.text = I18NTexts.Get("SPLASH_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (weaponObject.delay) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RANGE") + " : <color=white>" + weaponObject.range + "</color>";
                    break;

                case PartData.WeaponType.Lightning:

                    nameText.text = I18NTexts.Get("WEAPON_CHAINBOMB");
                    discription.text = I18NTexts.Get("LIGHTNING_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (weaponObject.delay) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_CHAINCOUNT") + " : <color=white>" + weaponObject.chainCount + "</color>";
                    break;

                case PartData.WeaponType.Spike:

                    nameText.text = I18NTexts.Get("WEAPON_SPIKE");
                    discription.text = I18NTexts.Get("SPIKE_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_MINUS") + " : <color=white>" + weaponObject.minusHealth + "</color>";
                    break;
            }

            if (weaponObject.level != 8)
				nameText.text += " <color=yellow><size=30>lv." + weaponObject.level + "</size></color>";
            else
				nameText.text += " <color=yellow><size=30>Unique</size></color>";
        }

        IngameUIManager.Instance.closeShop ();
        m_cachedGameObject.SetActive (true);

        if (!forceOpen)
        {
            m_cachedAnimation.Stop ();
            m_cachedAnimation.Play ("OpenStore");
        }
        else
        {
            m_cachedTransform.localPosition = new Vector2 (-0.1f, 0);
            m_cachedAnimation.Stop ();
            m_cachedAnimation.Play ("ChangeInformation");
        }
    }

    /// <summary>
    /// Same layout as the part overload, but every value is computed through GameManager from the
    /// item's type and level rather than read from a live component. The inventory sub-panel, which
    /// holds the sell price, is shown.
    /// </summary>
    public void openWithInformation (InventoryObject inventoryObject, bool forceOpen = false)
    {
        if (m_isOpen)
            forceOpen = true;

        m_isMotherInformation = false;
        m_cachedPartObject = null;
        m_cachedInventoryObject = inventoryObject;

        m_isOpen = true;
        PlayerObject.Instance.checkSpecialBodyWeapons ();
        partInformation.SetActive (false);
        inventoryInformation.SetActive (true);

        InventoryWeaponObject weaponObject = null;
        InventoryBodyObject bodyObject = null;

        attributeText.text = string.Empty;

        // The is check selects the weapon cast, and anything else is tried as a body. If that cast
        // fails too, both references stay null, so only the empty attribute text appears and the
        // name and description keep their previous values.
        if (inventoryObject is InventoryWeaponObject)
            weaponObject = inventoryObject as InventoryWeaponObject;
        else
            bodyObject = inventoryObject as InventoryBodyObject;

        if (weaponObject != null)
        {
            attributeText.text += I18NTexts.Get("UPGRADE_POWER") + " : <color=white>" + GameManager.getWeaponDamage (weaponObject.item.weaponType, weaponObject.item.level) + "</color>";

            switch (weaponObject.item.weaponType)
            {
                case PartData.WeaponType.Guided:

                    nameText.text = I18NTexts.Get("WEAPON_GUIDED");
                    discription.text = I18NTexts.Get("MISSILE_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (GameManager.getWeaponDelay (weaponObject.item.weaponType, weaponObject.item.level)) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RANGE") + " : <color=white>" + GameManager.getWeaponRange (weaponObject.item.weaponType, weaponObject.item.level) + "</color>";
                    break;

                case PartData.WeaponType.Laser:

                    nameText.text = I18NTexts.Get("WEAPON_LASER");
                    discription.text = I18NTexts.Get("LASER_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (GameManager.getWeaponDelay (weaponObject.item.weaponType, weaponObject.item.level)) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RANGE") + " : <color=white>" + GameManager.getWeaponRange (weaponObject.item.weaponType, weaponObject.item.level) + "</color>";
                    break;

                case PartData.WeaponType.Splash:

                    nameText.text = I18NTexts.Get("WEAPON_SPLASH");
                    discription.text = I18NTexts.Get("SPLASH_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (GameManager.getWeaponDelay (weaponObject.item.weaponType, weaponObject.item.level)) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RANGE") + " : <color=white>" + GameManager.getWeaponRange (weaponObject.item.weaponType, weaponObject.item.level) + "</color>";
                    break;

                case PartData.WeaponType.Lightning:

                    nameText.text = I18NTexts.Get("WEAPON_CHAINBOMB");
                    discription.text = I18NTexts.Get("LIGHTNING_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_RATE") + " : <color=white>" + getCalculatedAttackSpeed (GameManager.getWeaponDelay (weaponObject.item.weaponType, weaponObject.item.level)) + "/s</color>";
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_CHAINCOUNT") + " : <color=white>" + GameManager.getchainCount (weaponObject.item.level) + "</color>";
                    break;

                case PartData.WeaponType.Spike:

                    nameText.text = I18NTexts.Get("WEAPON_SPIKE");
                    discription.text = I18NTexts.Get("SPIKE_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_MINUS") + " : <color=white>" + GameManager.getSpikeMinusHealth (weaponObject.item.level) + "</color>";
                    break;
            }

            // The sell price is derived from the upgrade price for the same type and level, then
            // suffixed with "G".
            inventorySellPriceText.text = GameManager.getSellPrice (GameManager.getWeaponUpgradePrice (weaponObject.item.weaponType, weaponObject.item.level), weaponObject.item.level) + "G";

            if (weaponObject.item.level != 8)
				nameText.text += " <color=yellow><size=30>lv." + weaponObject.item.level + "</size></color>";
            else
				nameText.text += " <color=yellow><size=30>Unique</size></color>";
        }
        else if (bodyObject != null)
        {
            // Fuel is looked up with the second argument true only for BodyFuelUp bodies.
            if (bodyObject.item.bodyType != PartData.BodyType.BodyFuelUp)
                attributeText.text += I18NTexts.Get("UPGRADE_FUEL") + " : <color=white>" + GameManager.getBodyFuel (bodyObject.item.level, false) + "</color>";
            else
                attributeText.text += I18NTexts.Get("UPGRADE_FUEL") + " : <color=white>" + GameManager.getBodyFuel (bodyObject.item.level, true) + "</color>";

            switch (bodyObject.item.bodyType)
            {
                case PartData.BodyType.BodyFuelUp:

                    nameText.text = I18NTexts.Get("BODY_FUEL");
                    discription.text = I18NTexts.Get("SPECIAL_FUEL_BODY_INFO_DISCRIPTION");
                    break;

                case PartData.BodyType.WeaponDamageUp:

                    nameText.text = I18NTexts.Get("BODY_WEAPONDAMAGE");
                    discription.text = I18NTexts.Get("SPECIAL_DAMAGE_BODY_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_DAMAGE") + " + <color=white>" + GameManager.getBodyDamage (bodyObject.item.level) + "%</color>";
                    break;

                case PartData.BodyType.WeaponDelayDown:

                    nameText.text = I18NTexts.Get("BODY_WEAPONDELAY");
                    discription.text = I18NTexts.Get("SPECIAL_SPEED_BODY_INFO_DISCRIPTION");
                    attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_ATTACK_SPEED") + " + <color=white>" + GameManager.getBodyAttackSpeed (bodyObject.item.level) + "%</color>";
                    break;

                case PartData.BodyType.None:

                    nameText.text = I18NTexts.Get("BODY");
                    discription.text = I18NTexts.Get("BODY_INFO_DISCRIPTION");

                    // A level-8 plain body shows the bonuses computed for level 1, not for level
                    // 8.
                    if (bodyObject.item.level == 8)
                    {
                        attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_DAMAGE") + " + <color=white>" + GameManager.getBodyDamage (1) + "%</color>";
                        attributeText.text += "\n" + I18NTexts.Get("UPGRADE_BODY_ATTACK_SPEED") + " + <color=white>" + GameManager.getBodyAttackSpeed (1) + "%</color>";
                    }
                    break;
            }

            inventorySellPriceText.text = GameManager.getSellPrice (GameManager.getBodyUpgradePrice (bodyObject.item.level), bodyObject.item.level) + "G";
            attributeText.text += "\n" + I18NTexts.Get("BODY_SPEED") + "<color=white> + 0.3</color>";

            if (bodyObject.item.level != 8)
				nameText.text += " <color=yellow><size=30>lv." + bodyObject.item.level + "</size></color>";
            else
				nameText.text += " <color=yellow><size=30>Unique</size></color>";
        }

        IngameUIManager.Instance.closeShop ();
        m_cachedGameObject.SetActive (true);

        // forceOpen is true here whenever the panel was already open, whatever the caller passed.
        if (!forceOpen)
        {
            m_cachedAnimation.Stop ();
            m_cachedAnimation.Play ("OpenStore");
        }
        else
        {
            m_cachedTransform.localPosition = new Vector2 (-0.1f, 0);
            m_cachedAnimation.Stop ();
            m_cachedAnimation.Play ("ChangeInformation");
        }
    }

	// Update is called once per frame
	void Update ()
    {
        // While the game runs unpaused, an open panel is closed on the next frame, so the panel
        // stays up only while GameManager.isGamePause is true. Once m_isOpen is false, this check
        // skips further close calls.
        if (!GameManager.isGamePause)
        {
            if (m_isOpen)
            {
                closeInformation ();
            }
        }
	}

}
