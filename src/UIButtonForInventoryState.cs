using UnityEngine;

public class UIButtonForInventoryState : UIButton
{
	public int idx;
	public SpriteRenderer buttonImage;
    public SpriteRenderer icon;
    	
	/// <summary>
	/// Sets the drag mode UIButtonForControl reads: 0 pinch, 1 pan, 2 centre.
	/// </summary>
	public override void OnPress(bool press, Vector2 startPos)
	{ 
		if(IngameUIManager.Instance.artifactCurrentState) return;
		
		IngameUIManager.Instance.inventoryEditType = idx;
	}
}
