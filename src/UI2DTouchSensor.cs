using UnityEngine;

/// <summary>
/// Turns the first touch, or else the mouse, into press, drag and click events on the
/// UITouchEventHandler under it as seen by cachedCamera. The topmost handler wins: smallest z,
/// then the smallest collider. Drags and the release go to the pressed handler wherever the finger
/// is; the click only when released over that same handler. Disabled, it sends nothing.
/// </summary>
public class UI2DTouchSensor : MonoBehaviour
{
	public Camera cachedCamera;

	/// <summary>
	/// Set by the inventory slots while a part is dragged out of the inventory; cleared when a
	/// touch begins and when it ends.
	/// </summary>
	public bool isInventoryHover;

	/// <summary>
	/// The touch (or mouse) in cachedCamera's world space, updated every frame.
	/// </summary>
	public Vector2 touchScreenPosition;

	private UITouchEventHandler m_pressedHandler;
	private Vector2 m_lastPosition;

	void Update()
	{
		Vector2 screenPosition;
		bool isDown;
		bool isUp;
		bool isHeld;

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			screenPosition = touch.position;
			isDown = touch.phase == TouchPhase.Began;
			isUp = touch.phase == TouchPhase.Ended;
			isHeld = true;
		}
		else
		{
			screenPosition = Input.mousePosition;
			isDown = Input.GetMouseButtonDown(0);
			isUp = Input.GetMouseButtonUp(0);
			isHeld = Input.GetMouseButton(0);
		}

		Vector2 current = cachedCamera.ScreenToWorldPoint(screenPosition);
		touchScreenPosition = current;

		if (isDown)
		{
			isInventoryHover = false;
			m_lastPosition = current;
			m_pressedHandler = FindHandler(current);
			if (m_pressedHandler != null)
			{
				m_pressedHandler.OnPress(true, current);
			}
		}
		else if (isUp || (m_pressedHandler != null && !isHeld))
		{
			// A release missed while the sensor was off is delivered now, without a click.
			UITouchEventHandler pressed = m_pressedHandler;
			m_pressedHandler = null;
			isInventoryHover = false;
			if (pressed != null)
			{
				pressed.OnPress(false, current);
				if (isUp && FindHandler(current) == pressed)
				{
					pressed.OnClick();
				}
			}
		}
		else if (m_pressedHandler != null && current != m_lastPosition)
		{
			Vector3 delta = current - m_lastPosition;
			m_lastPosition = current;
			m_pressedHandler.OnDrag(delta, current);
		}
	}

	/// <summary>
	/// The topmost handler whose collider holds the point, or null.
	/// </summary>
	private UITouchEventHandler FindHandler(Vector2 point)
	{
		UITouchEventHandler found = null;
		float foundZ = 0;
		float foundSize = 0;

		Collider2D[] colliders = Physics2D.OverlapPointAll(point);
		for (int i = 0; i < colliders.Length; i++)
		{
			UITouchEventHandler handler = colliders[i].GetComponent<UITouchEventHandler>();
			if (handler == null)
				continue;

			float z = colliders[i].transform.position.z;
			Vector3 size = colliders[i].bounds.max - colliders[i].bounds.min;
			float area = size.x * size.y;

			if (found == null || z < foundZ || (z == foundZ && area < foundSize))
			{
				found = handler;
				foundZ = z;
				foundSize = area;
			}
		}
		return found;
	}
}
