using UnityEngine;

/// <summary>
/// Slot that swaps between the manager's pressed and unpressed sprites.
/// </summary>
public class InventoryObject : ObjectBase
{
	public SpriteRenderer buttonSpriterenderer;
	
	public void refreshButton()
	{
		buttonSpriterenderer.sprite = InventoryManager.Instance.nonClickSprite;
	}
	
	public void clickSlot()
	{
		buttonSpriterenderer.sprite = InventoryManager.Instance.clickSprite;
	}
}
