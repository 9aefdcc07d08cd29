using UnityEngine;

/// <summary>
/// The give-up button shown in flight; its touch gives up the run (IngameUIManager.GiveUp), as the
/// back key does.
/// </summary>
public class ButtonObject : ObjectBase
{
	/// <summary>
	/// Keeps the button where it stands; the open and close clips show and hide it.
	/// </summary>
	public override void SetState(ObjectState state)
	{
		Vector3 pos = cachedTransform.localPosition;
		base.SetState(state);
		cachedTransform.localPosition = pos;
	}
}
