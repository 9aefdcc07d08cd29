/*
 * Turns a press, hold and drag on an inventory body entry into a body part in the scene. OnPress
 * stores where the touch began and resets the hold timer. Update adds to that timer only while the
 * pointer stays within 0.12 world units of the start, and opens the hold information panel once
 * the pointer has moved 0.23 units vertically. The first drag after 0.3 seconds of holding creates
 * the body, deletes the inventory entry and sets the shared InventoryManager.isCreated flag, and
 * later drags reuse the created part. A release within 0.06 units of the start counts as a click
 * and shows the item's information.
 */
using UnityEngine;

// Attached : In Body UIInventory
// Function : When Hold Player's Body and Move To Screen, Create Player, And Delete Inventory

public class UIButtonForInventoryBody : UIButton {

	private InventoryBodyObject inventoryBody;

	/// <summary>
	/// Seconds the press has been held near its start point. OnDrag needs at least 0.3 before it
	/// creates a body, and scrolling or a long vertical move sets it back to 0.
	/// </summary>
	private float m_clickTimer = 0;
	private bool m_pressed = false;
	/// <summary>
	/// Keeps the hold information panel from being opened more than once per press.
	/// </summary>
	private bool m_isOpenInformation = false;
	private Vector2 m_pressedPosition;
	/// <summary>
	/// Part returned by CreateBody on the first qualifying drag. Later drags use it to start its
	/// drag handling.
	/// </summary>
	private PartObject m_createdPart;

	void Awake () 
	{
		inventoryBody = GetComponent<InventoryBodyObject>();
	}
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		// Presses are ignored while the UI is in Play mode or while another UI object has input.
		if(IngameUIManager.Instance.currentType == IngameUIManager.UIType.Play)return;
		if(IngameUIManager.onUIObject)return;
		
		base.OnPress(press, startPos);
		m_pressed = press;
		if(press)
		{
			m_isOpenInformation = false; 

			// The start point is kept in UI-camera world units, so the 0.06, 0.12 and 0.23
			// thresholds are all measured in that space.
			m_pressedPosition = IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
			m_clickTimer = 0;
		}
		else if(!press)
		{
			// Clears the moving flag that OnDrag raised when the body was created.
			InventoryScroll.isItemMoving = false;
			// Check Click Object
			if(Vector2.Distance(m_pressedPosition ,(Vector2)IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition)) < 0.06f)
			{
				// Example: pressing at (0,0) and releasing at (0.05,0) is a click and shows the
				// information; releasing at (0.1,0) closes it instead.
				InventoryManager.Instance.showInformation(inventoryBody);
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
		// While the inventory list scrolls, the hold restarts, so a scroll gesture never turns
		// into a pulled-out part.
		if(InventoryScroll.isScrolling)
		{
			m_clickTimer = 0;
			return;
		}
		// Example: dragging after 0.2 s of holding does nothing; after 0.3 s of near-still
		// holding, the drag creates the body.
		if(!IngameUIManager.Instance.isSelecting && m_clickTimer >= 0.3f)
		{	
			Vector2 defaultPos = ObjectManager.Instance.uiCamera.WorldToScreenPoint(current);
			
			// Show Object	
			if(!InventoryManager.isCreated)	
			{ 
			 	InventoryManager.Instance.selectInventory(inventoryBody);
				// isCreated is static and shared with weapon entries, so while it is set, no other
				// entry creates a part.
				InventoryManager.isCreated = true;
				UIInventoryInformation.instance.closeInformation();
				// The drag point goes from UI world to screen to player-camera world, so the new
				// body appears under the pointer.
				m_createdPart = ObjectManager.Instance.CreateBody(inventoryBody.item.bodyType,inventoryBody.item.level ,(Vector2)ObjectManager.Instance.playerCamera.ScreenToWorldPoint(defaultPos));
				// The entry is deleted right after the part exists, so the item leaves the
				// inventory as it enters the scene.
				InventoryManager.Instance.DeleteInventory(inventoryBody.item.number);
				IngameUIManager.Instance.ChangeInventoryState(true);
				InventoryScroll.isItemMoving = true;
			}
			// selectSetting is called on each drag event until the part reports that it is moving.
			if (m_createdPart != null && !m_createdPart.cachedDrag.isMoving)
			{
				m_createdPart.cachedDrag.selectSetting();
			}
			
			IngameUIManager.Instance.storeSensor.isInventoryHover = true;
		}
	}
	
	void Update()
	{
		// The timer only grows while the pointer stays within 0.12 units of where the press began.
		if(m_pressed && (Vector2.Distance(m_pressedPosition ,(Vector2)IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition)) < 0.12f))
		{
			m_clickTimer += Time.deltaTime;	
		}
		else if(m_pressed && !IngameUIManager.Instance.isSelecting)
		{
			// Once the pointer is outside the 0.12 radius, a vertical move of 0.23 or more opens
			// the panel and holds the timer at 0, below the 0.3 creation threshold.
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
