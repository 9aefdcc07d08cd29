/*
 * Moves the camera by setting its local position. While the game is paused, a two-finger touch
 * eases the camera toward an offset from where the gesture began. The touch counts only with the
 * UI moved, the either-part edit type and the inventory, shop or unique store open. Without two
 * touches the gesture origin is reset. When unpaused, the camera eases back to the origin at z =
 * -10. DragControl supplies the offset.
 */
using UnityEngine;

public class PlayerCamera : ObjectBase
{
    private static PlayerCamera m_instance;

    private Vector3 targetMovePos;
    private Vector3 startPos;

    public static PlayerCamera Instance
    {
        get { return m_instance; }
    }

    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }

	void Update ()
    {
        if (GameManager.isGamePause)
        {
            if (Input.touchCount == 2)
            {
                if (IngameUIManager.isMoved)
                {
                    if (IngameUIManager.Instance.inventoryEditType == (int)IngameUIManager.InventoryEditType.EitherPart)
                    {
                        if (IngameUIManager.Instance.currentType == IngameUIManager.UIType.Inventory ||
                            IngameUIManager.Instance.currentType == IngameUIManager.UIType.Shop ||
                            IngameUIManager.Instance.currentType == IngameUIManager.UIType.UniqueStore)
                        {
                            _UpdateMove();
                        }
                    }
                }
            }
            else
            {
                // Recording the position on every frame without two touches makes startPos the
                // point where the next two-finger gesture begins.
                startPos = cachedTransform.localPosition;
                targetMovePos = Vector3.zero;
            }
        }
        else
        {
            if (Mathf.Abs(cachedTransform.localPosition.x) >= 0.0f)
            {
                cachedTransform.localPosition = Vector3.Lerp(cachedTransform.localPosition, Vector3.zero + Vector3.back * 10, Time.deltaTime * 3.0f);
                startPos = Vector3.zero;
                targetMovePos = Vector3.zero;
            }
        }
	}

    private void _UpdateMove()
    {
        // Only 15% of the drag delta is applied, e.g. delta (2, -4) targets startPos + (0.3, -0.6)
        // at z -10.
        cachedTransform.localPosition = Vector3.Lerp(cachedTransform.localPosition, 
            new Vector3(startPos.x + targetMovePos.x * 0.15f, startPos.y + targetMovePos.y * 0.15f, -10.0f), Time.deltaTime * 8.0f);
    }

    public void DragControl(Vector3 delta)
    {
        targetMovePos = delta;
    }
}
