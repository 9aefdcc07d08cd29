using UnityEngine;

/// <summary>
/// Leaves the shop or unique store back to the inventory in UI mode.
/// </summary>
public class UIButtonForInventoryButton : UIButton 
{
    public ObjectBase UIButtonForInventoryOpen, UIButtonForInventoryClose;
    
	public SpriteRenderer buttonSpriteRenderer;
	public Sprite offSprite;
	public Sprite onSprite;	

	public override void OnPress(bool press, Vector2 startPos)
	{ 
		// Blocked by any selection, open panel or the credits, both for the press highlight and
		// the click.
		if(IngameUIManager.onUIObject) return;
		if (IngameUIManager.Instance.isSelect) return;
		if (IngameUIManager.Instance.isSelecting) return;
		if (IngameUIManager.Instance.artifactCurrentState) return;
		if(IngameUIManager.Instance.partsCurrentState) return;
		if(UIEndScreen.Instance.isCrediShow) return;
		
		base.OnPress(press, startPos);
		
		if(press)
		{
			if(buttonSpriteRenderer != null)
			{
				buttonSpriteRenderer.sprite = onSprite;
			}
			
			IngameUIManager.Instance.UIButtonSelected(press);
		} else
		{
			if(buttonSpriteRenderer != null)
			{
				buttonSpriteRenderer.sprite = offSprite;
			}
			
			IngameUIManager.Instance.UIButtonSelected(press);
		}
	}
	
	public override void OnClick()
	{
		if(IngameUIManager.onUIObject)
			return;
		if (IngameUIManager.Instance.isSelect) return;
		if (IngameUIManager.Instance.isSelecting) return;
		if(IngameUIManager.Instance.artifactCurrentState) return;
		if(IngameUIManager.Instance.partsCurrentState) return;
		if(UIEndScreen.Instance.isCrediShow) return;
		
		if (IngameUIManager.Instance.currentType == IngameUIManager.UIType.Shop ||
			IngameUIManager.Instance.currentType == IngameUIManager.UIType.UniqueStore)
		{
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);
			
			if(GameManager.gameMode == GameManager.GameMode.UI)
			{
				IngameUIManager.Instance.ChangeInventoryState(false);
				IngameUIManager.Instance.ControlInventory();
			}
		}
		
		// Base click runs even outside the shop or store, after the inventory switch.
		base.OnClick();
	}
}
