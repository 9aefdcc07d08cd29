using UnityEngine;

using GooglePlayGames;

/// <summary>
/// Opens or closes the option menu, with show choosing which one ControlOption is asked to do. Both
/// handlers ignore input during the quit prompt or the credits, or before tutorial step 21. The
/// press only swaps sprites; the click does the work.
/// </summary>
public class UIButtonForOptionMenu : UIButton {
	
	public SpriteRenderer buttonSpriteRenderer;
	public Sprite offSprite, onSprite;
	public bool show = true;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		// Base handling runs before the guards, so it happens even when the sprite is left
		// unchanged.
		base.OnPress(press, startPos);
		if(IngameUIManager.onQuitButton) return;
		if(UIEndScreen.Instance.isCrediShow) return;
		if(GameManager.tutorial < 21)return;
		// When show is false, the onUIObject and artifact checks are skipped, so this button still
		// works while another UI object is open.
		if(show && IngameUIManager.onUIObject) return;
		if(press)
		{
			buttonSpriteRenderer.sprite = onSprite;
		}
		else
		{	
			buttonSpriteRenderer.sprite = offSprite;
		}
	}
	
	public override void OnClick()
	{
		if(IngameUIManager.onQuitButton) return;
		if(UIEndScreen.Instance.isCrediShow) return;
		if(GameManager.tutorial < 21)return;
		if(show && IngameUIManager.Instance.artifactCurrentState)return;
		if(show && IngameUIManager.onUIObject) return;
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
		IngameUIManager.Instance.ControlOption(show);
	}
}
