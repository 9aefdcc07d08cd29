/*
 * Restore button. A press swaps in the on sprite and calls PaymentManager.Restore; a release swaps
 * the sprite back. Both are skipped during the quit prompt or the credits.
 */
using UnityEngine;

public class UIButtonForRestore : UIButton {
	
	public SpriteRenderer buttonSpriteRenderer;
	public Sprite offSprite, onSprite;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		if(IngameUIManager.onQuitButton) return;
		if(UIEndScreen.Instance.isCrediShow) return;
		base.OnPress(press, startPos);
		if(press)
		{	
			buttonSpriteRenderer.sprite = onSprite;
			PaymentManager.Restore();
		}
		else
		{
			buttonSpriteRenderer.sprite = offSprite;
		}
	}
}
