using UnityEngine;

/// <summary>
/// A text box placed at a position and shown or hidden (UpgradeManager's mark).
/// </summary>
public class ContentBoxObject : ObjectBase
{
	public void Set(string text, Vector3 pos, bool show)
	{
		if (cachedTextMesh != null)
		{
			cachedTextMesh.text = text;
		}
		cachedTransform.localPosition = pos;
		cachedGameObject.SetActive(show);
	}
}
