/*
 * Lays out inventory item transforms in a horizontal row under a content transform and lets the
 * player drag that row sideways with the mouse, with easing, inertia and clamping at the ends.
 * refreshList deactivates every body and weapon item and empties the row; addList then appends
 * items one interval apart and recomputes how far left the row may travel. Update starts a press
 * on the InventoryScroll physics layer, eases the content toward the dragged target, and glides it
 * with the last drag delta when not dragging. The static flags are shared by all instances, and
 * isItemMoving turns off drag and glide handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryScroll : ObjectBase
{
	public static bool isScrolling;
	public static bool isItemMoving;
	/// <summary>
	/// Set by calculateClampPosition: true only while there are more items than fit in the visible
	/// width.
	/// </summary>
	public static bool isCanScrolling;

	public Transform contents;
	public float interval = 0.1f;
	public Transform bottomRightTransform;

	bool m_isPressed;
	Vector2 m_originPosition;
	Vector2 m_targetContentPosition;
	Vector2 m_tempMousePosition;
	List<Transform> m_transformList;
	Camera m_uiCamera;

	float m_minClampXPos;
	float m_prevDeltaX;
	/// <summary>
	/// Total absolute horizontal mouse travel since the press; scrolling starts only once it
	/// reaches 0.08, so tiny movements do not move the row.
	/// </summary>
	float m_stackedDeltaX;


	#region MonoBehaviours
	protected override void Awake ()
	{
		base.Awake ();
		m_isPressed = false;
		m_transformList = new List<Transform>();
		m_originPosition = Vector2.zero;
	}

	void Start ()
	{
		m_uiCamera = IngameUIManager.Instance.uiCamera;
		m_targetContentPosition = contents.position;
	}
	#endregion

	#region Methods
	void calculateClampPosition()
	{
		// Visible width is twice the right-edge local x; e.g. x 0.375 and interval 0.1 give width
		// 0.75 and about 7.5 item slots, fraction 0.5.
		float bottomRightLocalPosition = bottomRightTransform.localPosition.x * 2;
		float maxViewCount = bottomRightLocalPosition / interval;
		float maxViewCountFraction = maxViewCount - (int)maxViewCount;

		// Offset that lets the last item scroll fully past the partial slot; with fraction 0.5 it
		// is 0.1 - 0.05 + 0.02 = 0.07.
		float clampShadowingOffset = interval - interval * maxViewCountFraction + 0.02f;

		if(m_transformList.Count > (int)maxViewCount)
		{
			isCanScrolling = true;
			// With 10 items and 7 whole slots: -(0.07 + 0.1 * (10 - 1 - 7)) = -0.27, the furthest
			// left the content may move.
			m_minClampXPos = -(clampShadowingOffset + interval * Mathf.Max(m_transformList.Count - 1 - (int)maxViewCount, 0));
		}
		else
		{
			isCanScrolling = false;
			m_minClampXPos = 0;
		}
	}

	public void refreshList()
	{
		for(int i = 0; i < InventoryManager.Instance.bodyItem.Count; i++)
		{
			InventoryBodyObject bodyObj = InventoryManager.Instance.bodyItem[i];
			bodyObj.SetState(ObjectBase.ObjectState.Inactive);
		}
		for(int i = 0; i < InventoryManager.Instance.weaponItem.Count; i++)
		{
			InventoryWeaponObject weaponObj = InventoryManager.Instance.weaponItem[i];
			weaponObj.SetState(ObjectBase.ObjectState.Inactive);
		}

		// Reset the layout cursor so the next addList places its item at x = 0 again; callers
		// re-add items after this.
		m_originPosition = Vector2.zero;
		m_transformList.Clear();
	}

	public void addList(Transform targetTransform)
	{
		m_transformList.Add(targetTransform);

		targetTransform.SetParent(contents);
		// Each item goes at the current cursor, then the cursor advances by interval, so items sit
		// at 0, interval, 2*interval and so on.
		targetTransform.localPosition = m_originPosition;
		m_originPosition.x += interval;

		calculateClampPosition();
	}
	#endregion

	void Update () 
	{
		if(IngameUIManager.Instance.artifactCurrentState || IngameUIManager.Instance.currentType == IngameUIManager.UIType.Play)
		{
			return;
		}


        if (!isItemMoving)
        {
            // A press counts only in UI game mode and when the pointer hits a collider on the
            // InventoryScroll layer; it resets accumulated motion and syncs the target to the
            // current content x.
            if (Input.GetMouseButtonDown(0) && GameManager.gameMode == GameManager.GameMode.UI && Physics2D.Raycast(IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, 1 << LayerMask.NameToLayer("InventoryScroll")))                
            {
				AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);
				m_stackedDeltaX = 0;
				m_prevDeltaX = 0;
				m_targetContentPosition.x = contents.localPosition.x;
                m_tempMousePosition = IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
			
                m_isPressed = true;

            }

            if (m_isPressed && !isItemMoving && isCanScrolling)
            {
                if (m_tempMousePosition != (Vector2)IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition))
                {
                    float deltaX = IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition).x - m_tempMousePosition.x;
                    m_stackedDeltaX += Mathf.Abs(deltaX);
                    m_tempMousePosition = IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);


                    // Once past the threshold every later move scrolls, since m_stackedDeltaX is
                    // only reset on a new press.
                    if (m_stackedDeltaX >= 0.08)
                    {
                        isScrolling = true;
                        m_prevDeltaX = deltaX;
                        m_targetContentPosition.x += deltaX;

                        Vector2 getPosition = contents.localPosition;
                        // Eases toward the target at rate 15 per second, then clamps to
                        // [m_minClampXPos, 0] so the row stays within its ends.
                        getPosition.x = Mathf.Lerp(getPosition.x, m_targetContentPosition.x, Time.deltaTime * 15.0f);
                        getPosition.x = Mathf.Clamp(getPosition.x, m_minClampXPos, 0f);
                        contents.localPosition = getPosition;
                    }
                }
            }
            else
            {
                //관성
                Vector2 getPosition = contents.localPosition;
                // Inertia: drifts toward ten times the last drag delta and decays that delta each
                // frame, so a released flick slows to a stop; also runs while pressed if scrolling
                // is not possible.
                getPosition.x = Mathf.Lerp(getPosition.x, getPosition.x + (m_prevDeltaX * 10), Time.deltaTime * 5.0f);
                getPosition.x = Mathf.Clamp(getPosition.x, m_minClampXPos, 0f);
                contents.localPosition = getPosition;

                m_prevDeltaX = Mathf.Lerp(m_prevDeltaX, 0, Time.deltaTime * 9.0f);
            }
        }

		// Release is handled even when isItemMoving is set, so a press never stays stuck on.
		if (Input.GetMouseButtonUp (0))
		{
			m_isPressed = false;
			isScrolling = false;
		}
	}
}
