using UnityEngine;

/// <summary>
/// The give-up button shown in flight. Touching it while it is active gives up the run, as the
/// back key does.
/// </summary>
public class ButtonObject : ObjectBase
{
	/// <summary>
	/// The open and close clips show and hide the button where it stands, so it keeps its place.
	/// </summary>
	public override void SetState(ObjectState state)
	{
		Vector3 pos = cachedTransform.localPosition;
		base.SetState(state);
		cachedTransform.localPosition = pos;
	}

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
