using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen touch area: steers the ship in Play mode and pans, pinches or centres the build view
/// in UI mode.
/// </summary>
public class UIButtonForControl : UIButton
{
	private Vector3 firstPos;
    private Vector3 secondPos;
    public float dSpeed;
    public float doubleConsumed;
    public float m_distance;
    public bool isMoved;
	
	private Vector2 m_mousePos = Vector3.zero;
	private Vector2 centerPos = Vector2.zero;

	public Camera mainCamera;
	public Transform firstPoint;
	public Transform secondPoint;

	public float orthoZoomSpeed;
	private float m_size;
	private bool isCentering;
	private Vector2 m_leftClickMovePos;
	private Vector2 current;

	// Use this for initialization
	void Start () 
	{
		m_size = mainCamera.orthographicSize;
	}
	
	/// <summary>
	/// Any open panel or selection blocks the press, and the release too, so the release branch
	/// does not run in that case.
	/// </summary>
	public override void OnPress(bool press, Vector2 start)
	{ 
		if(IngameUIManager.Instance.partsCurrentState) return;
		if(IngameUIManager.Instance.artifactCurrentState) return;
		if(IngameUIManager.Instance.isUISelect) return;
		if(IngameUIManager.Instance.isSelect) return;
		if(IngameUIManager.onUIObject) return;
		
		base.OnPress(press, start);
		
		if (press)
		{
			firstPos = start;
			IngameUIManager.Instance.isSelect = false;
			
			// Branching on touchCount at press time tells steering apart from a two-finger
			// gesture.
			switch (Input.touchCount) 
			{
				case 1:
				
					if(GameManager.gameMode == GameManager.GameMode.Play)
					{
						if(press) 
						{
							isMoved = true;
							firstPoint.localPosition = firstPos;
						}
					} else if(GameManager.gameMode == GameManager.GameMode.UI)
					{
						if(press) 
						{
							isMoved = true;
						}
							
						PlayerObject.Instance.currentAngle = 0;
						
						IngameUIManager.Instance.spaceShipState(true, false);
						PlayerObject.Instance.ControlPress(press);
						PlayerObject.isFirstRotSet = true;
					}		             
		             						
					break;
										
				case 2:
				
					if(GameManager.gameMode == GameManager.GameMode.Play)
					{
						// The second finger only sets the joystick origin when no first finger has
						// already placed it (9999,9999 means hidden); else the first finger's stays.
						if(press && firstPoint.localPosition == new Vector3(9999,9999,0)) 
						{
							isMoved = true;
							firstPoint.localPosition = firstPos;
						}
						else
						{
							firstPos = firstPoint.position;
						}
					}
					
					if(GameManager.gameMode == GameManager.GameMode.UI)
					{
						if(press) 
						{
							isMoved = true;
						}
					}
					
					IngameUIManager.Instance.spaceShipState(false, true);
	             	
					break;
			}
		}
		else 
		{
			SpaceShip.Instance.canMove = false;
			isMoved = false;
            // 9999 parks both joystick markers off screen; other branches test for this value.
            firstPoint.localPosition = new Vector3(9999, 9999, 0);
            secondPoint.localPosition = new Vector3(9999, 9999, 0);
				
			PlayerObject.Instance.ControlPress(press);
			IngameUIManager.Instance.spaceShipState(false, false);
			
			if(GameManager.gameMode == GameManager.GameMode.UI)
			{
            	// Folds the drag rotation into the stored angle so the next drag starts where this
            	// one ended.
            	PlayerObject.Instance.prevSpaceShipAngle += PlayerObject.Instance.currentAngle;
            	PlayerObject.Instance.currentAngle = 0;
			}
        	isCentering = false;
		} 

		

		IngameUIManager.Instance.TouchMovedOn(isMoved);
	}

	/// <summary>
	/// Arrow-key steering: a fake joystick with a fixed origin and a 0.1 offset, reusing the touch
	/// steering path.
	/// </summary>
	IEnumerator keyBoardControlUpdate()
	{
		Vector2 start = new Vector2(-1.37f, -0.2233f);
		Vector2 deltaPos = new Vector2(0,0);
		while(true)
		{
			if(Input.GetKey(KeyCode.UpArrow))
			{
				secondPos = new Vector3(start.x, start.y + 0.1f, 0);
			} 
			
			if(Input.GetKey(KeyCode.DownArrow))
			{
				secondPos = new Vector3(start.x, start.y - 0.1f, 0);
			} 
			
			if(Input.GetKey(KeyCode.LeftArrow))
			{
				secondPos = new Vector3(start.x - 0.1f, start.y, 0);
			} 
			
			if(Input.GetKey(KeyCode.RightArrow))
			{
				secondPos = new Vector3(start.x + 0.1f, start.y, 0);
			} 
			
			// If several arrows are held, the last one checked wins (Right over Left over Down
			// over Up).
			if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
			{
				if(GameManager.gameMode == GameManager.GameMode.Play)
				{
					firstPos = start;
					firstPoint.localPosition = firstPos;
					secondPoint.position = secondPos;
					deltaPos = (Vector2)(secondPos - firstPos);
					isMoved = true;
					
					m_distance = Vector3.Distance(firstPos, secondPos);
					// Offset is exactly 0.1, so this passes whenever a key is held, apart from
					// float rounding.
					if(m_distance >= 0.1f)
					{
						IngameUIManager.Instance.spaceShipState(true, false);
						PlayerObject.Instance.ControlPress(true);
					
						dSpeed = 1.5f;
						doubleConsumed = 1f;
					}
				}
				PlayerObject.Instance.DragControl(deltaPos, dSpeed);
			} 
			else
			{
				// Release only when neither mouse nor touch is active, so keys do not cancel a
				// touch drag.
				if(!Input.GetMouseButton(0) && Input.touchCount == 0)
				{
					
					firstPoint.localPosition = new Vector3(9999, 9999, 0);
					secondPoint.localPosition = new Vector3(9999, 9999, 0);
					IngameUIManager.Instance.spaceShipState(false, false);
					secondPos = Vector3.zero;
					PlayerObject.Instance.ControlPress(false);
					isMoved = false;
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// secondPos is the current touch point; dragDelta, measured from the press origin, drives steering
	/// and panning.
	/// </summary>
	public override void OnDrag(Vector3 delta, Vector2 current)
	{
		
		if(IngameUIManager.Instance.partsCurrentState) return;
		if(IngameUIManager.Instance.artifactCurrentState) return;
		if(IngameUIManager.Instance.isUISelect) return;
		if(IngameUIManager.Instance.isSelect) return;
		if(IngameUIManager.onUIObject) return;


		base.OnDrag(delta, current);

		secondPos = current;
		
		TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Control, Time.deltaTime);

		Vector3 dragDelta = secondPos - firstPos;

		Vector3 uiDeltaPos = secondPos - PlayerObject.Instance.spaceship.position;

		m_distance = Vector3.Distance(firstPos, secondPos);

		dSpeed = 1f;
		
		if(GameManager.gameMode == GameManager.GameMode.Play)
		{
			// Speed grows with stick distance and caps at 1.5 once the finger is 0.3 away.
			dSpeed = Mathf.Clamp(m_distance * 5, 0, 1.5f);
			doubleConsumed = Mathf.Clamp(m_distance * 5, 0, 1.5f);
			IngameUIManager.Instance.spaceShipState(true, false);
			PlayerObject.Instance.ControlPress(true);

		    if (IngameUIManager.isFixController)
		    {
		        // A fixed controller keeps the origin put and leaves the origin marker alone.
		        secondPoint.position = firstPos + Vector3.Normalize(dragDelta) * m_distance;
		    }
		    else
		    {
		        // A floating controller pulls the origin behind the finger so they stay about 0.31
		        // apart; a 0.5 drag moves the origin 0.19 toward the finger.
		        if (m_distance >= 0.3f)
		        {
		            firstPos = firstPos + (Vector3.Normalize(dragDelta) * (m_distance - 0.31f));
		        }

		        firstPoint.position = firstPos;
		        secondPoint.position = secondPos;
		    }

		    PlayerObject.Instance.DragControl(dragDelta, dSpeed);
		}

		if(GameManager.gameMode == GameManager.GameMode.UI)
		{
			if(IngameUIManager.isUpgradeSelect && !IngameUIManager.Instance.isUISelect)
			{
				UpgradeManager.Instance.InactiveSelector();
				IngameUIManager.isUpgradeSelect = false;
				UIInventoryInformation.instance.closeInformation();
			}
			
			// inventoryEditType comes from UIButtonForInventoryState.idx: 0 pinch zoom, 1 pan, 2
			// centre and rotate.
			switch(IngameUIManager.Instance.inventoryEditType)
			{
				case (int)IngameUIManager.InventoryEditType.EitherPart:
				if(Input.touchCount == 2)
				{
				   	   
					firstPoint.localPosition = new Vector3(9999, 9999, 0);
                    secondPoint.localPosition = new Vector3(9999, 9999, 0);
					
					IngameUIManager.Instance.spaceShipState(false, true);
					
					Pinch();
				}
				
				break;	
				
				case 1:
					SpaceShip.Instance.DragControl();
					// The camera pans at a fifth of the finger offset so panning stays gentle.
					PlayerCamera.Instance.DragControl(dragDelta/5f);

					IngameUIManager.Instance.spaceShipState(false, true);	
				break;
				case 2:
				dSpeed = 1;
				Vector3 prevPos = PlayerObject.Instance.spaceShipCenterPivot.localPosition;
				

					// Bounds are measured once per press; isCentering is cleared on release.
					if(IngameUIManager.Instance.inventoryEditType == 2 && !isCentering)
					{
						isCentering = true;
						
						Quaternion preRot = PlayerObject.Instance.spaceship.localRotation;
						// Pivot and rotation are zeroed so part offsets are read in the unrotated
						// frame, then rotation is restored.
						PlayerObject.Instance.spaceShipCenterPivot.localPosition = Vector2.zero;
						PlayerObject.Instance.spaceship.localRotation = Quaternion.identity;
						centerPos = Vector2.zero;
						float min_x = 0;
						float max_x = 0;
						float min_y = 0;
						float max_y = 0;
						
						for(int i = 0 ; i < PartManager.Instance.parts.Count; ++ i)
						{
					        // Index 0 is skipped and only Body parts count; the box always holds
					        // the origin because the bounds start at 0.
					        if(i != 0)
					        {
								PartObject p = PartManager.Instance.parts[i];
					
					            if (p.partData.type == PartData.PartType.Body)
					            {
					
					                Vector2 partPos = p.cachedTransform.position - PlayerObject.Instance.spaceship.position;
					
									if (partPos.x > max_x)
					                {
					                    max_x = partPos.x;
					
					                }
					                else if (partPos.x < min_x)
					                {
					                    min_x = partPos.x;
					                }
					
					                if (partPos.y > max_y)
					                {
					                  max_y = partPos.y;
					                }
					                else if (partPos.y < min_y)
					                {
					                    min_y = partPos.y;
					                }
					             
					            }
					        }
					    }
						
						
					    PlayerObject.Instance.spaceship.localRotation = preRot;
						
						// Negated midpoint: parts spanning x from -1 to 3 give centre x of -1,
						// moving the ship back over the pivot.
						centerPos = new Vector2(-(min_x + max_x) / 2f, -(min_y + max_y) / 2f);
					}
				firstPoint.localPosition =  new Vector3(9999, 9999, 0);
                secondPoint.localPosition = new Vector3(9999, 9999, 0);

				PlayerObject.Instance.spaceShipCenterPivot.localPosition = Vector2.Lerp(prevPos,centerPos,Time.deltaTime*5f);
				
				
				PlayerObject.Instance.DragControl(uiDeltaPos, dSpeed);			
				
				IngameUIManager.Instance.spaceShipState(true, false);
				break;
			}
				
			if(IngameUIManager.Instance.currentType == IngameUIManager.UIType.Inventory && !IngameUIManager.Instance.inventoryCurrentState)
			{
				IngameUIManager.Instance.ChangeInventoryState(true);
			}
			
		}
			
			IngameUIManager.Instance.DragDoubleSpeed(doubleConsumed);
		}
	
	/// <summary>
	/// Pinch zoom for the inventory or unique store only; needs two touches, because GetTouch(1) is
	/// read.
	/// </summary>
	public void Pinch()
	{
		if(IngameUIManager.Instance.currentType == IngameUIManager.UIType.Inventory ||
			IngameUIManager.Instance.currentType == IngameUIManager.UIType.UniqueStore)
		{
	        float preDeltaDistance = 0;
	        float deltaDistance = 0;
	        float changeDistance = 0;
	
			isMoved = true;
			
	        Touch firstTouch = Input.GetTouch(0);
	        Touch secondTouch = Input.GetTouch(1);
			
			
			
			Vector2 prevFirst = firstTouch.position - firstTouch.deltaPosition;
	        Vector2 prevSecond = secondTouch.position - secondTouch.deltaPosition;
			
	        preDeltaDistance = Vector2.Distance(prevFirst, prevSecond);
	        deltaDistance = Vector2.Distance(firstTouch.position, secondTouch.position);
				
			// Fingers closing gives a positive change and a larger orthographicSize (zoom out),
			// kept between 1 and 3.
			changeDistance = preDeltaDistance - deltaDistance;
			
			mainCamera.orthographicSize += changeDistance * orthoZoomSpeed;
			mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, 1, 3);
		}
	}
}
