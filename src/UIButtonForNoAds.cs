/*
 * Buys ad removal. When no UI object, selection, artifact or parts panel, or credits screen is
 * active, a press plays the button sound and starts the remove_ads purchase through
 * PaymentManager.
 */
using UnityEngine;

public class UIButtonForNoAds : UIButton {

	public SpriteRenderer buttonSpriteRenderer;
	public Sprite offSprite, onSprite;

	public override void OnPress(bool press, Vector2 startPos)
	{
		if(IngameUIManager.onUIObject) return;
		if(IngameUIManager.Instance.isSelect) return;
		if(IngameUIManager.Instance.isSelecting) return;
		if(IngameUIManager.Instance.artifactCurrentState)return;
		if(IngameUIManager.Instance.partsCurrentState)return;
		if(UIEndScreen.Instance.isCrediShow) return;
		
		base.OnPress(press, startPos);

		// The purchase starts on press, not on release, so each press that passes the guards calls
		// purchase once.
		if(press) 
		{
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);

			PaymentManager.purchase(PaymentManager.SKU.remove_ads);
		}
	}
}
