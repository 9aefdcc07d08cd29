/*
 * Handles presses and drags on a part object in UI mode while the game is paused. A press records
 * the start point and makes this PartManager's drag target. A release within 0.06 units of that
 * point hands the part to the upgrade check; any other release closes the information panel.
 * selectSetting lifts the part out so Update can make it follow the touch, and a release reparents
 * it under ObjectManager and calls SendInventory; sureDetach runs that whole cycle at once.
 */
using UnityEngine;

public class UIDragForPartObject : UIButton
{
    /// <summary>
    /// Each Awake overwrites this, so Instance is the most recently awakened handler.
    /// </summary>
    private static UIDragForPartObject m_instance;

    public PartObject cachedPartObject;
    public BodyObject cachedBodyObject;
    public WeaponObject cahedWeaponObject;
    public GameObject arm;

    private Vector3 firstPos;
    private Vector3 secondPos;
    public Vector2 partColliderMin;
    public Vector2 partColliderMax;
    private float m_distance = 0;
    public bool isSelected = false;

    public bool isAbleToSelectObject;
    public bool isMoving = false;

    /// <summary>
    /// Press point in the UI camera's world space, compared with the release point to tell a tap
    /// from a drag.
    /// </summary>
    private Vector2 m_startPos;

    /// <summary>
    /// Extra upward offset for the dragged part, taken at drop time as cameraExpend - 4 clamped to
    /// 0..2 and used by the next drag. cameraExpend 5.5 gives 1.5, so the part rides 0.55 + 0.3 =
    /// 0.85 above the touch.
    /// </summary>
    private float m_expendApply = 0;


    public static UIDragForPartObject Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;

        cachedPartObject = GetComponent<PartObject>();
        if(GetComponent<BodyObject>() != null)
        {
            cachedBodyObject = GetComponent<BodyObject>();
        }
        if(GetComponent<WeaponObject>() != null)
        {
            cahedWeaponObject = GetComponent<WeaponObject>();
        }
    }

    public override void OnPress(bool press, Vector2 startPos)
    {
        base.OnPress(press, startPos);

        // Runs before the guards, so releasing an unselected part clears the selection even when a
        // check below bails out.
        if (press == false && isSelected == false)
            IngameUIManager.Instance.ObjectSelected(false);


        // Every guard below must pass: UI game mode, no parts or artifact panel, no touch or UI
        // object in the way, part not new, and game paused.
        if (GameManager.gameMode != GameManager.GameMode.UI)
            return;
        if (IngameUIManager.Instance.partsCurrentState)
            return;
        if (IngameUIManager.Instance.artifactCurrentState)
            return;
        if (IngameUIManager.Instance.isToched)
            return;
        if (IngameUIManager.onUIObject)
            return;

        if (IngameUIManager.Instance.isUISelect)
            return;
        if (cachedPartObject.isNew == true)
            return;
        if (!GameManager.isGamePause)
            return;


        if (press == false)
        {
            PartManager.Instance.availPointCleanUp();
            IngameUIManager.Instance.ObjectSelecting(false);

            isMoving = false;
            // A release within 0.06 units of the press on an unselected part counts as a tap and
            // passes the part to UIButtonForUpgradeCheck and UpgradeManager.
            if (Vector2.Distance(IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition), m_startPos) <= 0.06f && isSelected == false)
            {
                isAbleToSelectObject = false;
                IngameUIManager.isUpgradeSelect = true;

                AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);
                UIButtonForUpgradeCheck.Instance.GetPartObject(cachedPartObject, m_startPos);
                UpgradeManager.Instance.AnalyzeObject(cachedPartObject, m_startPos, false);
            }
            else
            {
                UIInventoryInformation.instance.closeInformation();
            }

            PartManager.Instance.dragPt = null;
        }

        if (press)
        {
            m_startPos = IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
            isAbleToSelectObject = true;

            cachedPartObject.isOn = true;
            IngameUIManager.Instance.ObjectSelected(true);

            PartManager.Instance.dragPt = this;
            Bounds bb = GetComponent<BoxCollider2D>().bounds;
            partColliderMin = CameraManager.Instance.cachedCamera.ScreenToWorldPoint(bb.min);
            partColliderMax = CameraManager.Instance.cachedCamera.ScreenToWorldPoint(bb.max);
        }
        else if(isSelected == false)          
        {
            IngameUIManager.Instance.ObjectSelected(false);
            cachedPartObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        // A second finger cancels the selection on both press and release.
        if (Input.touchCount == 2)
        {
            IngameUIManager.Instance.ObjectSelected(false);
        }

        switch (IngameUIManager.Instance.currentType)
        {
            case IngameUIManager.UIType.Shop:
            case IngameUIManager.UIType.Inventory:
            case IngameUIManager.UIType.UniqueStore:
                // Stores the press point as a fraction of the screen resolution, only in the shop,
                // inventory and unique store views.
                firstPos = new Vector3(startPos.x/Screen.currentResolution.width, startPos.y/Screen.currentResolution.height, 0);
                break;
        }	
    }
	
    /// <summary>
    /// Does a detach and a drop in one call: it closes an open upgrade selector and pulls the part
    /// out through selectSetting. It then at once reparents the part under ObjectManager, calls
    /// SendInventory and clears the selection and the drag target.
    /// </summary>
    public void sureDetach()
    {
        if(IngameUIManager.isUpgradeSelect)
        {
            UpgradeManager.Instance.InactiveSelector();
            IngameUIManager.isUpgradeSelect = false;
        }

        isMoving = true;
        selectSetting();

        isAbleToSelectObject = false;
        cachedPartObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        IngameUIManager.Instance.UIButtonSelected(false);


        cachedPartObject.cachedTransform.parent = ObjectManager.Instance.cachedTransform;
        cachedPartObject.BodyObject.localPosition = Vector2.zero;

        PartManager.Instance.UnSelectPart();
        IngameUIManager.Instance.ObjectSelecting(false);
        IngameUIManager.Instance.ObjectSelected(false);
        InventoryManager.isCreated = false;

        ObjectManager.Instance.SendInventory();

        m_expendApply = Mathf.Clamp(IngameUIManager.Instance.cameraExpend - 4 , 0 , 2);
        isSelected = false;
        PartManager.Instance.availPointCleanUp();
        PartManager.Instance.dragPt = null;
    }

	/// <summary>
	/// Applies most of OnPress's guards, then cancels any open upgrade selector; hovering the
	/// inventory or a second finger forces a release through OnPress(false, current).
	/// </summary>
	public override void OnDrag(Vector3 delta, Vector2 current)
	{
        if (IngameUIManager.Instance.partsCurrentState)
            return;
        if (IngameUIManager.Instance.artifactCurrentState)
            return;
        if (IngameUIManager.Instance.isUISelect)
            return;
        if (IngameUIManager.Instance.isToched)
            return;
        if (!GameManager.isGamePause)
            return;
        if (IngameUIManager.onUIObject)
            return;

	    base.OnDrag(delta, current);

        if (IngameUIManager.isUpgradeSelect)
        {
            UpgradeManager.Instance.InactiveSelector();
            IngameUIManager.isUpgradeSelect = false;
        }
        if (IngameUIManager.Instance.gameSensor.isInventoryHover)
        {
            OnPress(false, current);
        }
        if (Input.touchCount == 2)
        {
            OnPress(false, current);
        }

	}

    

    /// <summary>
    /// Lifts the part out of the assembly. It unlinks the part from its parent's attach point on
    /// both sides and clears the parent point entries, the first pair only when this part has no
    /// attach points and both pairs otherwise. It then detaches every attached child, removes the
    /// part from PartManager.parts and selects it so drawAvailPoints can show where its partType
    /// may go.
    /// </summary>
    public void selectSetting(){

        isSelected = true;
        ObjectManager.Instance.StopNewObject();
        cachedPartObject.isDetach = false;
        cachedPartObject.cachedTransform.parent = null;
        if(cachedPartObject.parentData != null)
        {
            PartPoint rp = cachedPartObject.parentPart.attachPoint[cachedPartObject.parentData.attachedId].pointInfo;
            cachedPartObject.parentPart.attachPoint[cachedPartObject.parentData.attachedId].attachedPart = null;
            cachedPartObject.parentData.partData.attachedPart[cachedPartObject.parentData.attachedId] = null;
            cachedPartObject.parentData = null;
            if (cachedPartObject.attachPoint.Count == 0)
                PartManager.Instance.SetPointArray(rp.firstX, rp.firstY, false);
            else
            {
                PartManager.Instance.SetPointArray(rp.firstX, rp.firstY, false);
                PartManager.Instance.SetPointArray(rp.secondX, rp.secondY, false);
            }
        }
        // Weapons at level 8 keep their glow; for every other weapon it is hidden.
        if (GetComponent<WeaponObject>() != null && GetComponent<WeaponObject>().level != 8)
            GetComponent<WeaponObject>().glowEffect.gameObject.SetActive(false);
        ObjectManager.Instance.DetachObject();
        for (int i = 0; i < cachedPartObject.attachPoint.Count; i++)
        {
            AttachPointObject tmp = cachedPartObject.attachPoint[i];
            if (tmp.attachedPart != null)
                tmp.DetachPart(tmp.cachedTransform.position, tmp, false);
        }

        PartManager.Instance.parts.Remove(cachedPartObject);
        PartManager.Instance.SelectPart(cachedPartObject);
        IngameUIManager.Instance.ObjectSelected(true);
        IngameUIManager.Instance.ObjectSelecting(true);
        PartManager.Instance.drawAvailPoints(GetComponent<PartObject>().partType);
    }

    /// <summary>
    /// Body data wins when both components exist. Price = upgradePrice - BonusDisCount ×
    /// (int)(upgradePrice × m_disCountUpgrade): with price 100, rate 0.1 and BonusDisCount 1 that
    /// is 100 - 10 = 90, and an unset BonusDisCount reads as 0, which gives the full price.
    /// </summary>
    public void UpgradeObject()
    {
        if (cachedBodyObject != null)
        {
            UIButtonForUpgradeCheck.Instance.GetLevel(cachedBodyObject.level);
            UIButtonForUpgradeCheck.Instance.GetMoney(cachedBodyObject.upgradePrice - PlayerPrefs.GetInt("BonusDisCount") 
                * (int)(cachedBodyObject.upgradePrice * ArtifactManager.m_disCountUpgrade));
        }
        else if (cahedWeaponObject != null)
        {
            UIButtonForUpgradeCheck.Instance.GetLevel(cahedWeaponObject.level);
            UIButtonForUpgradeCheck.Instance.GetMoney(cahedWeaponObject.upgradePrice - PlayerPrefs.GetInt("BonusDisCount")
                * (int)(cahedWeaponObject.upgradePrice * ArtifactManager.m_disCountUpgrade));
        }
    }

    void Update()
    {
        if (isSelected)
        {
            // Eases the part toward the touch point plus the upward offset, closing 18 × deltaTime
            // of the gap each frame.
            cachedPartObject.cachedTransform.localPosition = Vector2.Lerp(cachedPartObject.cachedTransform.localPosition
                , CameraManager.Instance.cachedTouchSensor.touchScreenPosition + new Vector2(0, 0.55f + m_expendApply * 0.2f), Time.deltaTime * 18);

            // By operator precedence this reads: one touch that just ended, or exactly two
            // touches, or no touches with the left mouse button released this frame.
            if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended || (Input.touchCount == 2 || Input.touchCount == 0 && Input.GetMouseButtonUp(0)))
            {
                cachedPartObject.cachedTransform.parent = ObjectManager.Instance.cachedTransform;
                cachedPartObject.BodyObject.localPosition = Vector2.zero;
                PartManager.Instance.UnSelectPart();
                IngameUIManager.Instance.ObjectSelecting(false);
                IngameUIManager.Instance.ObjectSelected(false);
                InventoryManager.isCreated = false;

                ObjectManager.Instance.SendInventory();

                m_expendApply = Mathf.Clamp(IngameUIManager.Instance.cameraExpend - 4, 0, 2);
                isSelected = false;
                PartManager.Instance.availPointCleanUp();
            }
        }
    }
}
