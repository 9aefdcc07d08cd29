/*
 * Pulls a weapon out of the inventory list by press, hold and drag. A press stores its start
 * point. Update counts hold time while the pointer stays within 0.12 units, and opens the hold
 * information panel after a vertical move of 0.23 units. The first drag after 0.3 seconds of
 * holding creates the weapon under the pointer, removes the inventory entry and sets the shared
 * isCreated flag; further drags reuse m_createdPart. A release within 0.06 units of the start
 * shows the item's information.
 */
using UnityEngine;

// Attached : In Weapon UIInventory
// Function : When Hold Weapon and Move To Screen, Create Weapon, And Delete Inventory

public class UIButtonForInventoryWeapon : UIButton {

	private InventoryWeaponObject inventoryWeapon;
	
	/// <summary>
	/// Hold time in seconds, compared with 0.3 in OnDrag and reset by scrolling or a long vertical
	/// move.
	/// </summary>
	private float m_clickTimer = 0;
	private bool m_pressed = false;
	private bool m_isOpenInformation = false;
	private Vector2 m_pressedPosition;
	/// <summary>
	/// Weapon created from this entry, kept so later drag events can start its drag.
	/// </summary>
	private PartObject m_createdPart;
	
	void Awake () 
	{
		inventoryWeapon = GetComponent<InventoryWeaponObject>();
	}
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		if(IngameUIManager.Instance.currentType == IngameUIManager.UIType.Play)return;
		// Ignored while another UI object has input, and in Play mode.
		if(IngameUIManager.onUIObject)return;
		
		base.OnPress(press, startPos);
		m_pressed = press;
		if(press)
		{
			m_isOpenInformation = false;

			// Stored in UI-camera world units to match the distances measured on release and in
			// Update.
			m_pressedPosition = IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
			m_clickTimer = 0;
		}
		else if(!press)
		{
			// Clears the moving flag that OnDrag raised.
			InventoryScroll.isItemMoving = false;
			// Check Click Object
			if(Vector2.Distance(m_pressedPosition ,(Vector2)IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition)) < 0.06f)
			{
				// A release within 0.06 units is a click; anything farther closes the information
				// panel.
				InventoryManager.Instance.showInformation(inventoryWeapon);
			}
			else
			{
				UIInventoryInformation.instance.closeInformation();
			}

			// Clean PartObject's availPoint
			PartManager.Instance.availPointCleanUp();
		}
	}
	
	public override void OnDrag (Vector3 delta, Vector2 current)
	{
		if(IngameUIManager.Instance.currentType == IngameUIManager.UIType.Play)return;
		if(IngameUIManager.onUIObject)return;	
		// A scrolling list resets the hold, so scrolling never spawns a weapon.
		if(InventoryScroll.isScrolling)
		{
			m_clickTimer = 0;
			return;
		}
		if(!IngameUIManager.Instance.isSelecting && m_clickTimer >= 0.3f)
		{	
			Vector2 defaultPos = ObjectManager.Instance.uiCamera.WorldToScreenPoint(current);

			// Show Object
			if(!InventoryManager.isCreated)	
			{ 
				InventoryManager.Instance.selectInventory(inventoryWeapon);
				// isCreated is shared with body entries, so only one part is pulled out while it
				// is set.
				InventoryManager.isCreated = true;
				InventoryScroll.isItemMoving = true;
				UIInventoryInformation.instance.closeInformation();
				// Uses the same UI world, screen and player world conversion as body entries to
				// place the weapon under the pointer.
				m_createdPart = ObjectManager.Instance.CreateWeapon(inventoryWeapon.item.weaponType, inventoryWeapon.item.level, 
				                                                  (Vector2)ObjectManager.Instance.playerCamera.ScreenToWorldPoint(defaultPos));
				InventoryManager.Instance.DeleteInventory(inventoryWeapon.item.number);
				IngameUIManager.Instance.ChangeInventoryState(true);
			}
			// selectSetting runs on each drag until the part reports that it is moving.
			if (m_createdPart != null && !m_createdPart.cachedDrag.isMoving)
			{
				m_createdPart.cachedDrag.selectSetting();
			}
			IngameUIManager.Instance.storeSensor.isInventoryHover = true;
		}
	}
	
	void Update()
	{
		// Example: a pointer that drifts 0.1 units keeps the timer running; at 0.15 units the
		// timer stops.
		if(m_pressed && (Vector2.Distance(m_pressedPosition ,(Vector2)IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition)) < 0.12f))
		{
			m_clickTimer += Time.deltaTime;	
		}
		else if(m_pressed && !IngameUIManager.Instance.isSelecting)
		{
			// A vertical move of 0.23 or more opens the hold panel once per press and keeps the
			// timer at 0.
			if(Mathf.Abs(m_pressedPosition.y - IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition).y) >= 0.23f)
			{
				if(!m_isOpenInformation)
				{
					m_isOpenInformation = true;
					HoldInformation.instance.openHoldInformation();
				}
				m_clickTimer = 0;
			}
		}
	}
}
