/*
 * Builds the player's ship from parts on a 50×50 occupancy grid, and keeps that grid, the scene
 * hierarchy and the saved part-data tree in step. SelectPart starts a per-frame search in Update
 * for the body and attach point nearest the dragged part, and draws a link line to it.
 * UnSelectPart then attaches the part there, swapping out any same-type occupant, and AttachPart
 * re-hangs parts moved by a swap. The ship is saved as a base64 PartData tree rooted at the core
 * part in parts[0]. Loading destroys every other part, migrates old enum values and rebuilds the
 * tree recursively.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class PartManager : ObjectBase
{
	/// <summary>
	/// Set in Awake; Instance returns null before then.
	/// </summary>
	private static PartManager m_instance;
	public List<PartData> partDatas = new List<PartData>();
	/// <summary>
	/// Every part placed on the ship. Index 0 must be the core part: Start seeds its attach points,
	/// its partData is the root of the save tree, and LoadSavedShip keeps only this entry.
	/// </summary>
	public List<PartObject> parts = new List<PartObject>();

	private AttachPointObject selectAp = null;
	private bool isSelectedAp = false;
	private bool isSelectedPart = false;
	private bool isSearch = false;

	/// <summary>
	/// Occupancy grid indexed [x, y], where 1 marks a cell taken by a part and 0 a free one. Only
	/// cells with both coordinates in 4..46 can hold 1 or count as free. The core sits at (25, 25).
	/// </summary>
	private int[,] partArray = new int[50, 50];
	/// <summary>
	/// Angle and length of the link line, recomputed each frame that a point is selected.
	/// </summary>
	private float targetAngle = 0;
	private float m_Distance = 0;

	/// <summary>
	/// Indicator marker and stretched link line shown at the chosen attach point; moving them to
	/// inactivePos hides them.
	/// </summary>
	public Transform selectPoint;
	public Transform selectLine;

	/// <summary>
	/// Part currently pressed by the pointer, set from outside; DragPartObject does nothing while
	/// it is null.
	/// </summary>
	public UIDragForPartObject dragPt = null;

	private Dictionary<string, object> spaceshipDic = new Dictionary<string, object>();
	private string makeShip = string.Empty;
	/// <summary>
	/// Body nearest the dragged part, as found by the last Update; UnSelectPart writes the new
	/// child into its partData.
	/// </summary>
	private PartObject selectPt = null;


	/// <summary>
	/// Marks spawned by drawAvailPoints; null when none are shown.
	/// </summary>
	public GameObject[] tempAvailMarkArray;
	public GameObject prefabAvailMark;

	/// <summary>
	/// Part being dragged and its base point, set by SelectPart and cleared by UnSelectPart. Update
	/// compares base points to skip the dragged part in its own search.
	/// </summary>
	private BasePointObject activePartPoint;
	private PartObject activePart;


	public static PartManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// Marks the core's cell (25, 25) as occupied before any placement check runs.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_instance = this;
		SetPointArray(25, 25);

	}

	// Use this for initialization
	private IEnumerator Start()
	{
		// After one frame, gives each core attach point rotation 0 at cell (25, 25), then rebuilds
		// the saved ship on top of the core.
		yield return null;
		for (int i = 0; i < parts[0].attachPoint.Count; i++)
		{
			parts[0].attachPoint[i].SetPoint(0, 25, 25);
		}
		LoadSavedShip();

		yield return null;
	}


	/// <summary>
	/// Destroys every mark made by drawAvailPoints and stops the linker sound; with no marks shown
	/// it does nothing.
	/// </summary>
	public void availPointCleanUp()
	{
		if (tempAvailMarkArray != null)
		{
			for (int i = 0; i < tempAvailMarkArray.Length; ++i)
			{
				DestroyImmediate(tempAvailMarkArray[i].gameObject);
			}

			AudioManager.Instance.StopSFX(AudioManager.SFXType.Linker);
			tempAvailMarkArray = null;
		}
	}

	/// <summary>
	/// Places a mark on each spot where a part of partType could go. An empty attach point (one
	/// with no child transform) qualifies when its grid cells are free: a body needs both cells,
	/// any other type only the first. Body-to-body swap spots are then added based on activePart,
	/// so SelectPart must have set it before this runs while any body is on the ship. Earlier marks
	/// are removed first, so repeated calls never stack.
	/// </summary>
	public void drawAvailPoints(PartData.PartType partType)
	{
		availPointCleanUp();

		AttachPointObject[] attachPointObjectArray = this.GetComponentsInChildren<AttachPointObject>();
		PartObject[] partObjectArray = this.GetComponentsInChildren<PartObject>();

		List<GameObject> temp = new List<GameObject>();

		for (int i = 0; i < attachPointObjectArray.Length; ++i)
		{
			Transform tempTransform = attachPointObjectArray[i].GetComponent<Transform>();
			bool isChecked = false;
			if (tempTransform.childCount == 0)
			{
				if (partType == PartData.PartType.Body)
				{
					isChecked = CheckPointArray(attachPointObjectArray[i].pointInfo.firstX, attachPointObjectArray[i].pointInfo.firstY,
						attachPointObjectArray[i].pointInfo.secondX, attachPointObjectArray[i].pointInfo.secondY);
				}
				else
				{
					isChecked = CheckPointArray(attachPointObjectArray[i].pointInfo.firstX, attachPointObjectArray[i].pointInfo.firstY);
				}
			}

			if (isChecked)
			{
				GameObject markObject = (GameObject)Instantiate(prefabAvailMark);
				temp.Add(markObject);
				markObject.transform.parent = tempTransform;
				markObject.transform.localPosition = Vector3.zero;
				markObject.transform.localScale = Vector3.one * 0.4f;
			}
		}

		for (int i = 0; i < partObjectArray.Length; ++i)
		{
			// When both this part and an attached active part are bodies, marks this body's base point;
			// a body not yet attached marks the bodies it can swap with instead.
			if (partObjectArray[i].partType == PartData.PartType.Body &&
				activePart.partType == PartData.PartType.Body &&
				activePart.prevApo != null)
			{
				GameObject markObject = (GameObject)Instantiate(prefabAvailMark);
				temp.Add(markObject);
				markObject.transform.parent = partObjectArray[i].basePoint.cachedTransform;
				markObject.transform.localPosition = Vector3.zero;
				markObject.transform.localScale = Vector3.one * 0.4f;
			}
			else if (partObjectArray[i].partType == PartData.PartType.Body &&
				activePart.partType == PartData.PartType.Body &&
				activePart.prevApo == null)
			{
				for (int j = 0; j < partObjectArray[i].attachPoint.Count; j++)
				{
					if (partObjectArray[i].attachPoint[j].attachedPart != null &&
						partObjectArray[i].attachPoint[j].attachedPart.partType == PartData.PartType.Body)
					{
						GameObject markObject = (GameObject)Instantiate(prefabAvailMark);
						temp.Add(markObject);
						markObject.transform.parent = partObjectArray[i].attachPoint[j].cachedTransform;
						markObject.transform.localPosition = Vector3.zero;
						markObject.transform.localScale = Vector3.one * 0.4f;
					}
				}
			}
		}

		tempAvailMarkArray = temp.ToArray();
	}

	// Update is called once per frame
	private void Update()
	{
		// Drag start is handled every frame; the rest of Update runs only between SelectPart and
		// UnSelectPart.
		DragPartObject();

		if (isSearch == false)
		{
			return;
		}
		// Finds the nearest body, other than the dragged part, within 1 world unit of the dragged
		// part's body. The start value of 1 acts as the search radius, so a body 1.2 away is never
		// picked.
		float selectPtDist = 1;
		bool isFindAround = false;
		for (int i = 0; i < parts.Count; i++)
		{
			PartObject tempPt = parts[i];
			if (tempPt.basePoint != activePartPoint &&
				tempPt.partType == PartData.PartType.Body)
			{
				float tempPointDist = Vector2.Distance(tempPt.cachedTransform.position, activePart.BodyObject.position);
				if (tempPointDist < selectPtDist)
				{
					selectPtDist = tempPointDist;
					selectPt = tempPt;
					isFindAround = true;
				}
			}
		}

		if (!isFindAround)
		{
			selectPt = null;
		}

		if (selectPt != null)
		{
			isSelectedPart = true;
			// Among that body's attach points within 1 unit, keeps the closest one that can take
			// the part. selectApDist shrinks only on an accepted point, so a nearer blocked point
			// does not hide a farther usable one. With a blocked point at 0.3 and usable ones at
			// 0.6 and then 0.4, the point at 0.4 wins.
			float selectApDist = 1;
			for (int i = 0; i < selectPt.attachPoint.Count; i++)
			{
				AttachPointObject tempAp = selectPt.attachPoint[i];
				float tempApDist = Vector2.Distance(tempAp.cachedTransform.position, activePart.BodyObject.position);
				if (tempApDist < selectApDist)
				{
					bool isAble = false;
					switch (activePart.partType)
					{
						case PartData.PartType.Body:
						isAble = CheckPointArray(tempAp.pointInfo.firstX, tempAp.pointInfo.firstY,
							tempAp.pointInfo.secondX, tempAp.pointInfo.secondY);
						break;
						case PartData.PartType.Weapon:
						isAble = CheckPointArray(tempAp.pointInfo.firstX, tempAp.pointInfo.firstY);
						break;
					}

					// A blocked point still qualifies when a part of the same type sits on it,
					// which UnSelectPart turns into a swap. For bodies this holds only while the
					// dragged body has not yet been attached anywhere (prevApo is null).
					if (!isAble &&
						tempAp.attachedPart != null &&
						tempAp.attachedPart.partType == activePart.partType)
					{
						if (activePart.partType == PartData.PartType.Body)
						{
							if (activePart.prevApo == null)
							{
								isAble = true;
							}
						}
						else
						{
							isAble = true;
						}
					}

					
					if (isAble)
					{
						isSelectedAp = true;
						selectApDist = tempApDist;
						// Restores full colour on the previously chosen point's part before
						// switching, so only one part is faded at a time.
						if (selectAp != null &&
							selectAp.cachedTransform.childCount > 0 &&
							selectAp.cachedTransform.GetChild(0).GetComponent<PartObject>() != null)
						{
							selectAp.cachedTransform.GetChild(0).GetComponent<PartObject>().bodySprite.color = Color.white;
						}
						selectAp = tempAp;
					}
				}
			}

			// Moves the indicators to the chosen point, half-fades its current occupant and aims
			// the line at the dragged part's base point. An offset of (1, 1) gives an Atan2 angle
			// of 45°, and the line's x scale is the distance times 2.2.
			if (isSelectedAp)
			{
				for (int i = 0; i < selectPt.attachPoint.Count; i++)
				{
					AttachPointObject tempAp = selectPt.attachPoint[i];
					if (tempAp == selectAp)
					{
						selectPoint.position = tempAp.cachedTransform.position;
						selectLine.position = tempAp.cachedTransform.position;
						if (selectAp.attachedPart != null)
						{
							selectAp.attachedPart.bodySprite.color = new Color(1, 1, 1, 0.5f);
						}
						Transform target = activePart.basePoint.transform;
						Vector2 targetVec = target.position - selectLine.position;
						targetAngle = Mathf.Atan2(targetVec.y, targetVec.x) * Mathf.Rad2Deg;
						selectLine.localRotation = Quaternion.Euler(Vector3.forward * targetAngle);
						m_Distance = Vector2.Distance(selectLine.position, target.position);
						selectLine.localScale = new Vector3(m_Distance * 2.2f, 1, 0);

						AudioManager.Instance.PlaySFX(AudioManager.SFXType.Linker, false);




						// Turns the dragged body toward the direction from the point to the body.
						// Lerp with a factor of deltaTime × 5 spreads the turn over several
						// frames.
						Vector2 targetVec2 = activePart.BodyObject.position - tempAp.cachedTransform.position;
						float targetAngle2 = Mathf.Atan2(targetVec2.y, targetVec2.x) * Mathf.Rad2Deg;
						Quaternion targetRotation = Quaternion.Euler(Vector3.forward * targetAngle2);
						activePart.BodyObject.transform.localRotation = Quaternion.Lerp(activePart.BodyObject.transform.localRotation, targetRotation, Time.deltaTime * 5f);
					}
				}

			}
			else
			{
				// No usable point this frame, so the highlight is undone and the indicators are
				// hidden.
				if (selectAp != null &&
					selectAp.cachedTransform.childCount > 0 &&
					selectAp.cachedTransform.GetChild(0).GetComponent<PartObject>() != null)
				{
					selectAp.cachedTransform.GetChild(0).GetComponent<PartObject>().bodySprite.color = Color.white;
				}
				selectAp = null;
				selectPoint.localPosition = inactivePos;
				selectLine.localPosition = inactivePos;

				AudioManager.Instance.StopSFX(AudioManager.SFXType.Linker);
			}
			// Cleared every frame, so the next frame must find a point again.
			isSelectedAp = false;
		}

		// No body within range, so the same reset as above runs.
		if (isSelectedPart == false)
		{
			if (selectAp != null &&
					selectAp.cachedTransform.childCount > 0 &&
					selectAp.cachedTransform.GetChild(0).GetComponent<PartObject>() != null)
			{
				selectAp.cachedTransform.GetChild(0).GetComponent<PartObject>().bodySprite.color = Color.white;
			}
			selectAp = null;
			selectPoint.localPosition = inactivePos;
			selectLine.localPosition = inactivePos;

			AudioManager.Instance.StopSFX(AudioManager.SFXType.Linker);
		}
		isSelectedPart = false;
	}

	/// <summary>
	/// Starts the per-frame search in Update for the given part and drops any point chosen for an
	/// earlier part.
	/// </summary>
	public void SelectPart(PartObject selectedPart)
	{
		isSearch = true;
		selectAp = null;
		activePartPoint = selectedPart.basePoint;
		activePart = selectedPart;
	}

	/// <summary>
	/// Ends the search and, when Update left a chosen point, attaches the dragged part to it. The
	/// part is placed, its grid cells are marked, any same-type occupant is swapped out, the save
	/// tree and parent links are updated, and the UI, tutorial and inventory are refreshed. Whether
	/// or not the part attached, the indicators are hidden and the active part is cleared.
	/// </summary>
	public void UnSelectPart()
	{
		isSearch = false;
		if (selectAp != null)
		{
			activePart.cachedTransform.parent = selectAp.cachedTransform;
			// Subtracting the base point's local position puts the base point, not the pivot, on
			// the attach point.
			activePart.cachedTransform.localPosition = Vector3.zero - activePartPoint.cachedTransform.localPosition;
			activePart.cachedTransform.localRotation = Quaternion.identity;
			activePart.objectNumber = ObjectManager.Instance.GetObjectNumber();
			// A part without attach points takes the point's first cell. A body takes both cells,
			// and each of its own attach points inherits the target's rotation, with the first
			// cell for pointId 0 or 4 and the second cell for the rest.
			if(activePart.attachPoint.Count == 0)
			{
				SetPointArray(selectAp.pointInfo.firstX, selectAp.pointInfo.firstY, true);
			}
			else
			{
				SetPointArray(selectAp.pointInfo.firstX, selectAp.pointInfo.firstY, true);
				SetPointArray(selectAp.pointInfo.secondX, selectAp.pointInfo.secondY, true);
				for (int i = 0; i < activePart.attachPoint.Count; i++)
				{
					if (activePart.attachPoint[i].pointId == 0 ||
						activePart.attachPoint[i].pointId == 4)
					{
						activePart.attachPoint[i].SetPoint(selectAp.pointInfo.currentRot, selectAp.pointInfo.firstX, selectAp.pointInfo.firstY);
					}
					else
					{
						activePart.attachPoint[i].SetPoint(selectAp.pointInfo.currentRot, selectAp.pointInfo.secondX, selectAp.pointInfo.secondY);
					}
				}
			}

			// Swap: each child of the replaced part is detached and re-hung on the dragged body's
			// attach point with the same pointId. This indexes the list by pointId, so a body's
			// attach point list must be stored in pointId order.
			if(selectAp.attachedPart != null)
			{
				PartObject selectedPart = selectAp.attachedPart;
				foreach (var item in selectedPart.attachPoint)
				{
					if(item.cachedTransform.childCount != 0)
					{
						PartObject swapPart = item.attachedPart;
						item.DetachPart(item.cachedTransform.position, item);
						if(swapPart != null)
						{
							AttachPart(activePart.attachPoint[item.pointId], activePart, swapPart);
						}	
					}
				}

				// If the dragged part came off another part, the replaced part moves into its old
				// slot. parentPart and prevApo still refer to that old place here because they are
				// overwritten only below.
				if(activePart.parentPart != null)
				{
					selectAp.DetachPart(selectAp.cachedTransform.position, selectAp);
					AttachPart(activePart.parentPart.attachPoint[activePart.prevApo.pointId], activePart.parentPart, selectedPart);
				}
				else
				{
					selectAp.DetachPart(selectAp.cachedTransform.position, selectAp, false);
				}				
			}
			
			{
				// Links the part into both the scene and the save tree, so SaveSpaceShip includes
				// it under selectPt's data at this point's index.
				selectAp.attachedPart = activePart;
				activePart.bodySprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				selectPt.partData.attachedPart[selectAp.pointId] = activePart.partData;
				activePart.parentPart = selectPt;
				activePart.parentData = new ParentData(selectPt.partData, selectAp.pointId);
				activePart.bodySprite.sortingOrder = 1;

				// A weapon on a body gets a glow from the body's type: red for WeaponDamageUp,
				// yellow-green for WeaponDelayDown, and for other types purple at level 8 and none
				// otherwise.
				if (selectPt.GetComponent<BodyObject>() != null &&
					activePart.GetComponent<WeaponObject>() != null)
				{
					var weaponObject = activePart.GetComponent<WeaponObject>();
					switch (selectPt.GetComponent<BodyObject>().type)
					{
						case PartData.BodyType.WeaponDamageUp:
						weaponObject.glowEffect.gameObject.SetActive(true);
						weaponObject.glowEffect.color = new Color(240.0f / 255.0f, 19.0f / 255.0f, 19.0f / 255.0f);
						break;
						case PartData.BodyType.WeaponDelayDown:
						weaponObject.glowEffect.gameObject.SetActive(true);
						weaponObject.glowEffect.color = new Color(228.0f / 255.0f, 1.0f, 58.0f / 255.0f);
						break;
						default:
						if (selectPt.GetComponent<BodyObject>().level == 8) {
							weaponObject.glowEffect.gameObject.SetActive(true);
							weaponObject.glowEffect.color = new Color(130.0f / 255.0f, 70.0f / 255.0f, 240.0f / 255.0f);
						} else {
							weaponObject.glowEffect.gameObject.SetActive(false);
							weaponObject.glowEffect.color = Color.white;
						}
						break;
					}
				}
				
				if(activePart)
					TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Moving);
			}
			if (activePart.attachPoint.Count == 0)
			{
				SetPointArray(selectAp.pointInfo.firstX, selectAp.pointInfo.firstY);
			}
			else
			{
				SetPointArray(selectAp.pointInfo.firstX, selectAp.pointInfo.firstY);
				SetPointArray(selectAp.pointInfo.secondX, selectAp.pointInfo.secondY);
				for (int i = 0; i < activePart.attachPoint.Count; i++)
				{
					if (activePart.attachPoint[i].pointId == 0 ||
						activePart.attachPoint[i].pointId == 4)
					{
						activePart.attachPoint[i].SetPoint(selectAp.pointInfo.currentRot, selectAp.pointInfo.firstX, selectAp.pointInfo.firstY);
					}
					else
					{
						activePart.attachPoint[i].SetPoint(selectAp.pointInfo.currentRot, selectAp.pointInfo.secondX, selectAp.pointInfo.secondY);
					}
				}
			}
			parts.Add(activePart);
			// Recorded as the part's current slot; Update and the swap above read prevApo to tell
			// a placed part from one not yet attached.
			activePart.prevApo = selectAp;
			selectAp = null;
			IngameUIManager.Instance.refreshShipChild();
            PlayerObject.Instance.checkSpecialBodyWeapons();

			// The info and upgrade panels are skipped during the MeteorDest tutorial step.
			if(TutorialManager.Instance.curTutorial != TutorialManager.TutorialType.MeteorDest)
			{
                UIInventoryInformation.instance.openWithInformation(activePart);
                IngameUIManager.isUpgradeSelect = true;
                UIButtonForUpgradeCheck.Instance.GetPartObject(activePart, Vector2.zero);
                UpgradeManager.Instance.AnalyzeObject(activePart, Vector2.zero, false);
            }

            InventoryManager.Instance.cleanInventory();
        }
        // Runs even when no point was chosen, which also resets the tilt that Update gave the
        // part.
        if (activePart != null) {
            selectPoint.localPosition = inactivePos;
            selectLine.localPosition = inactivePos;
            AudioManager.Instance.StopSFX(AudioManager.SFXType.Linker);
            activePart.BodyObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
            activePart = null;
			activePartPoint = null;
        }
    }

	/// <summary>
	/// Hangs activept on attachPoint of selectpt without a search, as UnSelectPart does for parts
	/// moved by a swap, and also ends any running search. It repeats UnSelectPart's placement, grid
	/// marking, linking and glow steps and opens the info panel with its second argument true, but
	/// leaves out the upgrade and inventory steps. activept is read after the attachPoint check as
	/// well, so it must not be null.
	/// </summary>
	public void AttachPart(AttachPointObject attachPoint, PartObject selectpt, PartObject activept)
	{
		isSearch = false;
		if (attachPoint != null)
		{
			// The part was just detached (drifting away); it stays on its new point.
			activept.isDetach = false;
			activept.cachedTransform.parent = attachPoint.cachedTransform;
			activept.cachedTransform.localPosition = Vector3.zero - activept.basePoint.cachedTransform.localPosition;
			activept.cachedTransform.localRotation = Quaternion.identity;
			activept.objectNumber = ObjectManager.Instance.GetObjectNumber();
			attachPoint.attachedPart = activept;
			activept.bodySprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			selectpt.partData.attachedPart[attachPoint.pointId] = activept.partData;
			activept.parentPart = selectpt;
			activept.parentData = new ParentData(selectpt.partData, attachPoint.pointId);
			activept.bodySprite.sortingOrder = 1;

			if (selectpt.GetComponent<BodyObject>() != null &&
				activept.GetComponent<WeaponObject>() != null)
			{
				var weaponObject = activept.GetComponent<WeaponObject>();
				switch (selectpt.GetComponent<BodyObject>().type)
				{
					case PartData.BodyType.WeaponDamageUp:
					weaponObject.glowEffect.gameObject.SetActive(true);
					weaponObject.glowEffect.color = new Color(240.0f / 255.0f, 19.0f / 255.0f, 19.0f / 255.0f);
					break;
					case PartData.BodyType.WeaponDelayDown:
					weaponObject.glowEffect.gameObject.SetActive(true);
					weaponObject.glowEffect.color = new Color(228.0f / 255.0f, 1.0f, 58.0f / 255.0f);
					break;
					default:
					if (selectpt.GetComponent<BodyObject>().level == 8) {
						weaponObject.glowEffect.gameObject.SetActive(true);
						weaponObject.glowEffect.color = new Color(130.0f / 255.0f, 70.0f / 255.0f, 240.0f / 255.0f);
					} else {
						weaponObject.glowEffect.gameObject.SetActive(false);
						weaponObject.glowEffect.color = Color.white;
					}
					break;
				}
			}
			
			if(activept)
				TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Moving);

			if (activept.attachPoint.Count == 0)
			{
				SetPointArray(attachPoint.pointInfo.firstX, attachPoint.pointInfo.firstY);
			}
			else
			{
				SetPointArray(attachPoint.pointInfo.firstX, attachPoint.pointInfo.firstY);
				SetPointArray(attachPoint.pointInfo.secondX, attachPoint.pointInfo.secondY);
				for (int i = 0; i < activept.attachPoint.Count; i++)
				{
					if (activept.attachPoint[i].pointId == 0 ||
						activept.attachPoint[i].pointId == 4)
					{
						activept.attachPoint[i].SetPoint(attachPoint.pointInfo.currentRot, attachPoint.pointInfo.firstX, attachPoint.pointInfo.firstY);
					}
					else
					{
						activept.attachPoint[i].SetPoint(attachPoint.pointInfo.currentRot, attachPoint.pointInfo.secondX, attachPoint.pointInfo.secondY);
					}
				}
			}
			parts.Add(activept);
			activept.prevApo = attachPoint;
			attachPoint = null;
			IngameUIManager.Instance.refreshShipChild();
            PlayerObject.Instance.checkSpecialBodyWeapons();

            UIInventoryInformation.instance.openWithInformation(activept, true);
        }
		activept.BodyObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		activept = null;
    }

	//Serialize& Deserialize

	public void SaveSpaceShip()
	{
		// Serializes the core's PartData, whose attachedPart arrays hold the tree of linked parts,
		// to base64 under the "gamedata" key. It then refreshes the ship UI and recomputes energy.
		PartData serializeObj = parts[0].partData;
		byte[] bytes = Util.SerializeToStream(serializeObj).ToArray();
		string dataString = System.Convert.ToBase64String(bytes);
		PlayerPrefs.SetString("gamedata", dataString);

		IngameUIManager.Instance.refreshShipChild();
		PlayerObject.Instance.CalculateEnergy();
	}

	void checkPrevVersion()
	{
		// One-time migration, run while the "isNewVersionForShip" flag is still 0.
		if (PlayerPrefs.GetInt("isNewVersionForShip", 0) == 0)
		{
			// Breadth-first walk that collects every non-null descendant of the root; the root
			// itself is not included. index trails the list: with root children A and B and A's
			// child C, the list grows to A, B, C and the loop stops when index reaches 3.
			List<PartData> cDatas = new List<PartData>();
			int index = 0;
			PartData current = parts[0].partData;
			while (true)
			{
				foreach (PartData pData in current.attachedPart)
				{
					if (pData != null)
						cDatas.Add(pData);
				}

				if (index >= cDatas.Count)
					break;

				current = cDatas[index];
				index++;
			}

			// Each part whose version differs gets the new version, and its stored enum value is
			// remapped by member name from the Prev enum to the current one. A value with no
			// listed name keeps its number.
			for (int i = 0; i < cDatas.Count; ++i)
			{
				PartData data = cDatas[i];
				if (data != null)
				{
					if (data.partVersion != GameManager.partNewVersion)
					{
						data.partVersion = GameManager.partNewVersion;
						switch (data.type)
						{
							case PartData.PartType.Weapon:
							PartData.PrevWeaponType weaponType = (PartData.PrevWeaponType)data.weaponType;
							switch (weaponType)
							{
								case PartData.PrevWeaponType.Guided:
								data.weaponType = PartData.WeaponType.Guided;
								break;
								case PartData.PrevWeaponType.Laser:
								data.weaponType = PartData.WeaponType.Laser;
								break;
								case PartData.PrevWeaponType.Normal:
								data.weaponType = PartData.WeaponType.Normal;
								break;
								case PartData.PrevWeaponType.Spike:
								data.weaponType = PartData.WeaponType.Spike;
								break;
								case PartData.PrevWeaponType.Splash:
								data.weaponType = PartData.WeaponType.Splash;
								break;
								case PartData.PrevWeaponType.Lightning:
								data.weaponType = PartData.WeaponType.Lightning;
								break;
							}
							break;
							case PartData.PartType.Body:
							PartData.PrevBodyType bodyType = (PartData.PrevBodyType)data.bodyType;
							switch (bodyType)
							{
								case PartData.PrevBodyType.None:
								data.bodyType = PartData.BodyType.None;
								break;
								case PartData.PrevBodyType.Teleport:
								data.bodyType = PartData.BodyType.Teleport;
								break;
								case PartData.PrevBodyType.WeaponDamageUp:
								data.bodyType = PartData.BodyType.WeaponDamageUp;
								break;
								case PartData.PrevBodyType.WeaponDelayDown:
								data.bodyType = PartData.BodyType.WeaponDelayDown;
								break;
								case PartData.PrevBodyType.BodyFuelUp:
								data.bodyType = PartData.BodyType.BodyFuelUp;
								break;
							}
							break;
						}
					}
				}
			}

			// Setting the flag and saving makes later loads skip the migration.
			PlayerPrefs.SetInt("isNewVersionForShip", GameManager.partNewVersion);

			SaveSpaceShip();
		}
	}

	public void CreateSavedSpaceShip()
	{
		// Builds objects for each saved child of the core, where index i of pointDatas matches the
		// core's attach point i. Each part is created by type and level, its cells are marked (one
		// for a weapon, two for a body, whose points are seeded as in UnSelectPart), and it is
		// placed and linked. CreateChild then builds its subtree depth-first.
		PartData[] pointDatas = parts[0].partData.attachedPart;

		for (int i = 0; i < pointDatas.Length; i++)
		{
			if (pointDatas[i] != null)
			{
				PartObject newObject = null;
				PartPoint point = parts[0].attachPoint[i].pointInfo;
				switch (pointDatas[i].type)
				{
					case PartData.PartType.Body:
						newObject = ObjectManager.Instance.CreateBody(pointDatas[i].bodyType, pointDatas[i].level);
						SetPointArray(point.firstX, point.firstY);
						SetPointArray(point.secondX, point.secondY);
						for (int j = 0; j < newObject.attachPoint.Count; j++)
						{
							if (newObject.attachPoint[j].pointId == 0 ||
								newObject.attachPoint[j].pointId == 4)
							{
								newObject.attachPoint[j].SetPoint(point.currentRot, point.firstX, point.firstY);
							}
							else
							{
								newObject.attachPoint[j].SetPoint(point.currentRot, point.secondX, point.secondY);
							}
						}
						break;
					case PartData.PartType.Weapon:
						newObject = ObjectManager.Instance.CreateWeapon(pointDatas[i].weaponType, pointDatas[i].level);
						SetPointArray(point.firstX, point.firstY);
						break;
				}

				newObject.cachedTransform.parent = parts[0].attachPoint[i].cachedTransform;
				newObject.cachedTransform.localPosition = Vector3.zero - newObject.basePoint.cachedTransform.localPosition;
				newObject.cachedTransform.localRotation = Quaternion.identity;
				parts[0].attachPoint[i].attachedPart = newObject;
				newObject.prevApo = parts[0].attachPoint[i];
				newObject.parentPart = parts[0];
				newObject.parentData = new ParentData(parts[0].partData, i);
				// Replaces the factory's data with the loaded data, so later saves write the
				// loaded object and its children.
				newObject.partData = pointDatas[i];
				parts.Add(newObject);
				CreateChild(newObject);
			}
		}

		IngameUIManager.Instance.refreshShipChild();
        PlayerObject.Instance.checkSpecialBodyWeapons();
    }

	private void CreateChild(PartObject part)
	{
		// Does the same steps as CreateSavedSpaceShip for one part's children, recursing
		// depth-first. It also sets each weapon's glow from the parent body's type and level.
		PartData[] pointDatas = part.partData.attachedPart;
		for (int i = 0; i < pointDatas.Length; i++)
		{
			if (pointDatas[i] != null)
			{
				PartObject newObject = null;
				PartPoint point = part.attachPoint[i].pointInfo;
				switch (pointDatas[i].type)
				{
					case PartData.PartType.Body:
						newObject = ObjectManager.Instance.CreateBody(pointDatas[i].bodyType, pointDatas[i].level);
						SetPointArray(point.firstX, point.firstY);
						SetPointArray(point.secondX, point.secondY);
						for (int j = 0; j < newObject.attachPoint.Count; j++)
						{
							if (newObject.attachPoint[j].pointId == 0 ||
								newObject.attachPoint[j].pointId == 4)
							{
								newObject.attachPoint[j].SetPoint(point.currentRot, point.firstX, point.firstY);
							}
							else
							{
								newObject.attachPoint[j].SetPoint(point.currentRot, point.secondX, point.secondY);
							}
						}
						break;
					case PartData.PartType.Weapon:
						newObject = ObjectManager.Instance.CreateWeapon(pointDatas[i].weaponType, pointDatas[i].level);
						SetPointArray(point.firstX, point.firstY);
						if (part.GetComponent<BodyObject>() != null &&
							newObject.GetComponent<WeaponObject>() != null)
						{
							switch (part.GetComponent<BodyObject>().type)
							{
								case PartData.BodyType.WeaponDamageUp:
								newObject.GetComponent<WeaponObject>().glowEffect.gameObject.SetActive(true);
								newObject.GetComponent<WeaponObject>().glowEffect.color = new Color(240.0f / 255.0f, 19.0f / 255.0f, 19.0f / 255.0f);
								break;
								case PartData.BodyType.WeaponDelayDown:
								newObject.GetComponent<WeaponObject>().glowEffect.gameObject.SetActive(true);
								newObject.GetComponent<WeaponObject>().glowEffect.color = new Color(228.0f / 255.0f, 1.0f, 58.0f / 255.0f);
								break;

								default:
								if (part.GetComponent<BodyObject>().level == 8) {
									newObject.GetComponent<WeaponObject>().glowEffect.gameObject.SetActive(true);
									newObject.GetComponent<WeaponObject>().glowEffect.color = new Color(130.0f / 255.0f, 70.0f / 255.0f, 240.0f / 255.0f);
								} else {
									newObject.GetComponent<WeaponObject>().glowEffect.gameObject.SetActive(false);
									newObject.GetComponent<WeaponObject>().glowEffect.color = Color.white;
								}
								break;
							}
						}
						break;
				}

				newObject.cachedTransform.parent = part.attachPoint[i].cachedTransform;
				newObject.cachedTransform.localPosition = Vector3.zero - newObject.basePoint.cachedTransform.localPosition;
				newObject.cachedTransform.localRotation = Quaternion.identity;
				part.attachPoint[i].attachedPart = newObject;
				newObject.prevApo = part.attachPoint[i];
				newObject.parentPart = part;
				newObject.partData = pointDatas[i];
				part.partData.attachedPart[i] = newObject.partData;
				newObject.parentData = new ParentData(part.partData, i);
				parts.Add(newObject);
				CreateChild(newObject);
			}
		}

	}

	public void LoadSavedShip()
	{
		// Rebuilds the ship from the saved string. With no save it only sets the version flag, so
		// a save written later is never migrated.
		string dataString = PlayerPrefs.GetString("gamedata", string.Empty);
		if (dataString != string.Empty)
		{
			// Clears the grid, the normal body count and every part except the core before
			// rebuilding.
			partArray = new int[50, 50];
			ObjectManager.totalNormalBodyCount = 0;
			PartObject saveSpaceship = parts[0];
			for (int i = 1; i < parts.Count; ++i)
			{
				if (parts[i] != null)
					DestroyImmediate(parts[i].cachedGameObject);
			}

			for (int i = 0; i < saveSpaceship.attachPoint.Count; ++i)
			{
				saveSpaceship.attachPoint[i].DetachPart(saveSpaceship.attachPoint[i].cachedTransform.position, saveSpaceship.attachPoint[i], true);
			}
			parts.Clear();
			parts.Add(saveSpaceship);

			// checkPrevVersion must run after the root data is replaced and before objects are
			// built, so the objects are made from migrated types.
			byte[] bytes = System.Convert.FromBase64String(dataString);

			var loadedData = Util.DeserializeFromStream(new MemoryStream(bytes));
			this.parts[0].partData = null;
			this.parts[0].partData = (PartData)loadedData;

			checkPrevVersion();

			CreateSavedSpaceShip();

			// Refills the current energy to the new total.
			PlayerObject.Instance.CalculateEnergy();
			PlayerObject.Instance.currentEnergy = PlayerObject.Instance.totalEnergy;
		}
		else
		{
			PlayerPrefs.SetInt("isNewVersionForShip", GameManager.partNewVersion);
		}
	}

	public void SetPointArray(int x, int y, bool isAttach = true)
	{
		// Writes 1 when isAttach is true and 0 otherwise. Outside 4..46 on either axis the cell is
		// set to 0, so border cells never read as taken.
		if (3 < x && x < 47 &&
			3 < y && y < 47)
		{
			partArray[x, y] = isAttach ? 1 : 0;
		}
		else
		{
			partArray[x, y] = 0;
		}

	}

	public bool CheckPointArray(int fX, int fY)
	{
		// True when the cell is inside 4..46 on both axes and free. A free cell (4, 10) gives
		// true; (3, 10) gives false whatever it holds.
		if (3 < fX && fX < 47 &&
			3 < fY && fY < 47)
		{
			return partArray[fX, fY] == 0;
		}
		else
		{
			return false;
		}
		
	}

	public bool CheckPointArray(int fX, int fY, int sX, int sY)
	{
		// Two-cell version used for bodies: both cells must be inside the range and free.
		if (3 < fX && fX < 47 &&
			3 < fY && fY < 47 &&
			3 < sX && sX < 47 &&
			3 < sY && sY < 47)
		{
			return partArray[fX, fY] == 0 && partArray[sX, sY] == 0;
		}
		else
		{
			return false;
		}

	}

	public bool CheckBaseGun()
	{
		// True unless cell (24, 25), next to the core's cell, is marked occupied.
		bool isBaseGun = true;
		if (partArray[24, 25] == 1)
		{
			isBaseGun = false;
		}

		return isBaseGun;
	}

	public void DragPartObject()
	{
		// Acts on a press on dragPt once the pointer leaves the part's collider bounds while one
		// touch or the left mouse button is held and the UI is not selecting. A part with anything
		// attached opens a detach prompt, whose confirm calls sureDetach, and shows the upgrade
		// analysis at the pointer. A part with nothing attached starts moving, and dragPt is
		// cleared.
		if (dragPt == null)
			return;
		// The mouse position passes through ScreenToWorldPoint twice, as the collider bounds it is
		// tested against passed through it once when the part was pressed.
		var touchPos = CameraManager.Instance.cachedCamera.ScreenToWorldPoint(
				CameraManager.Instance.cachedCamera.ScreenToWorldPoint(Input.mousePosition));

		if (dragPt.partColliderMin.x > touchPos.x || dragPt.partColliderMin.y > touchPos.y ||
			dragPt.partColliderMax.x < touchPos.x || dragPt.partColliderMax.y < touchPos.y)
		{
			if (dragPt.isAbleToSelectObject)
			{
				// A touch count of 0 with GetMouseButton(0) lets the mouse stand in for a single
				// touch.
				if ((Input.touchCount == 1) || (Input.touchCount == 0 && Input.GetMouseButton(0)))
				{
					if (IngameUIManager.Instance.isSelecting == false)
					{
						bool isSelectedUpgradeMainUI = false;
						for (int i = 0; i < dragPt.cachedPartObject.attachPoint.Count; ++i)
						{
							if (dragPt.cachedPartObject.attachPoint[i].attachedPart != null)
							{
								isSelectedUpgradeMainUI = true;
								UIDetachCheck.instance.openCheckDetachUI(
									() =>
									{
										dragPt.sureDetach();

									}
								);
								break;
							}
						}

						if (isSelectedUpgradeMainUI)
						{
							UpgradeManager.Instance.AnalyzeObject(dragPt.cachedPartObject, IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition), false);
							IngameUIManager.isUpgradeSelect = true;
						}
						else
						{
							// Closes any open upgrade selector before the part starts moving.
							if (IngameUIManager.isUpgradeSelect)
							{
								UpgradeManager.Instance.InactiveSelector();
								IngameUIManager.isUpgradeSelect = false;
							}
							dragPt.isMoving = true;
							dragPt.selectSetting();
							dragPt.isAbleToSelectObject = false;
							dragPt.cachedPartObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
							IngameUIManager.Instance.UIButtonSelected(false);
							dragPt = null;
						}
					}

				}
			}
		}

	}

	public enum DirectionType
	{
		Up,
		Down,
		Right,
		Left
	}

}
