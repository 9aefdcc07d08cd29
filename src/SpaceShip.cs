using UnityEngine;

/// <summary>
/// Singleton ship the player drags around the build view while the inventory, shop or unique store
/// is open; outside pause it eases back to the origin.
/// </summary>
public class SpaceShip : ObjectBase
{
    private static SpaceShip m_instance;
    public static SpaceShip Instance
    {
        get
        {
            return m_instance;
        }
    }

    public Vector3 targetMovePos;
    public Vector3 startPos;

    public Camera ingameCamera;

    public bool canMove = false;

    private Vector2 m_prevMousePosition;
    private Vector2 m_deltaPosition;
    private Vector2 m_lastDeltaPosition;

    /// <summary>
    /// The last instance to wake becomes Instance, so only one ship should exist in a scene.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }


    private void FixedUpdate()
    {
        if (GameManager.isGamePause)
        {
            // While paused, the ship only follows drags under these three UI types; other paused
            // screens leave it where it is.
            if (IngameUIManager.Instance.currentType == IngameUIManager.UIType.Inventory ||
                IngameUIManager.Instance.currentType == IngameUIManager.UIType.Shop ||
                IngameUIManager.Instance.currentType == IngameUIManager.UIType.UniqueStore)
            {
                _UpdateMove();
            }
        }
        else
        {
			// Unpaused, any drag state is dropped and the ship lerps 3x deltaTime of the way home
			// each step, so it slows as it nears the origin.
			canMove = false;
			if (cachedTransform.localPosition == Vector3.zero) return;
			
			if (Mathf.Abs(cachedTransform.localPosition.x) >= 0)
			{
				cachedTransform.localPosition = Vector3.Lerp(cachedTransform.localPosition, Vector3.zero, Time.deltaTime * 3f);
			
				// Reset so the next drag starts from the recentred position rather than an old
				// target.
				startPos = Vector3.zero;
				targetMovePos = Vector3.zero;
			}
        }

    }

    private void _UpdateMove()
    {
        Vector2 position = cachedTransform.localPosition;

        if (canMove)
        {
            position = targetMovePos;
        }

        // Horizontal bounds are asymmetric: with orthographicSize 2, x stays in [-2.8, 4] and y in
        // [-2, 2].
        position.x = Mathf.Clamp(position.x, -ingameCamera.orthographicSize + (-0.4f * ingameCamera.orthographicSize), ingameCamera.orthographicSize * 2);
        position.y = Mathf.Clamp(position.y, -ingameCamera.orthographicSize, ingameCamera.orthographicSize);
        cachedTransform.localPosition = position;
    }

    

    /// <summary>
    /// Call once per drag frame; the first call after canMove is cleared anchors the target and the
    /// previous mouse point, so the first delta is zero.
    /// </summary>
    public void DragControl()
    {
		if (!canMove) 
		{
			canMove = true;
			
			targetMovePos = cachedTransform.localPosition;
			
			m_prevMousePosition = ObjectManager.Instance.playerCamera.ScreenToWorldPoint (Input.mousePosition);
		}
        
        Vector2 mousePos = ObjectManager.Instance.playerCamera.ScreenToWorldPoint(Input.mousePosition);

        if (m_prevMousePosition != mousePos)
        {
            m_deltaPosition = mousePos - m_prevMousePosition;
            m_lastDeltaPosition = m_deltaPosition;
            m_prevMousePosition = mousePos;
        }

        // The delta is consumed at once, so a frame with an unchanged mouse adds nothing to the
        // target.
        targetMovePos += (Vector3)m_deltaPosition;

        m_deltaPosition = Vector2.zero;        
    }
}
