using UnityEngine;

/// <summary>
/// The player's fuel bar: its width is the fuel ratio.
/// </summary>
public class CurrentEnergyBar : MonoBehaviour
{
	public void Set(float ratio)
	{
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(ratio, scale.y, scale.z);
	}
}
