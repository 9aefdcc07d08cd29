using UnityEngine;

/// <summary>
/// A meteor's HP bar: its width is the HP ratio.
/// </summary>
public class EnergyBarObject : ObjectBase
{
	public void Set(float ratio)
	{
		Vector3 scale = cachedTransform.localScale;
		cachedTransform.localScale = new Vector3(ratio, scale.y, scale.z);
	}
}
