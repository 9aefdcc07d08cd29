using UnityEngine;

/// <summary>
/// The give-up button shown in flight. Touching it while it is active gives up the run, as the
/// back key does.
/// </summary>
public class ButtonObject : ObjectBase
{
	void Update()
	{
		if (currentState != ObjectState.Active)
			return;

		if (!Input.GetMouseButtonDown(0))
			return;

		Collider2D[] colliders = Physics2D.OverlapPointAll(IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition));
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i] == cachedCollider2D)
			{
				IngameUIManager.Instance.GiveUp();
				return;
			}
		}
	}
}
