using UnityEngine;

/// <summary>
/// Opens or closes the coin shop depending on show; one instance per direction.
/// </summary>
public class UIButtonForShowCoinShop : UIButton
{
	public bool show;
	public SpriteRenderer buttonSpriteRenderer;
	public Sprite offSprite;
	public Sprite onSprite;
	
    private Animation m_coinShopAnimation;
    
    
    void Start() 
	{        
        m_coinShopAnimation = IngameUIManager.Instance.coinShop.GetComponent<Animation>();
    }
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		// Ignored while quitting, during credits, or before tutorial step 21.
		if(IngameUIManager.onQuitButton)
			return;
		if(UIEndScreen.Instance.isCrediShow) return;

        if (GameManager.tutorial < 21)
            return;
		
		// Only the opening button is blocked by an open artifact panel or another UI object, so
		// the close button still works.
		if(show && IngameUIManager.Instance.artifactCurrentState) return;
		if(show && IngameUIManager.onUIObject) return;
			
		if(buttonSpriteRenderer != null)
		{
			if(press)
			{
				buttonSpriteRenderer.sprite = onSprite;
			} else
			{	
				buttonSpriteRenderer.sprite = offSprite;
			}
		}
	}
	
	public override void OnClick()
	{  
		if(IngameUIManager.onQuitButton)
			return;
		if(UIEndScreen.Instance.isCrediShow) return;

        if (GameManager.tutorial < 21)
            return;
		
		if(show && IngameUIManager.Instance.artifactCurrentState) return;
		if(show && IngameUIManager.onUIObject) return;
		
		// Pausing only applies from Play, and the control pad is released so the ship stops
		// steering under the shop.
		if (IngameUIManager.Instance.currentType == IngameUIManager.UIType.Play)
		{
			GameManager.isGamePause = show;
			IngameUIManager.Instance.controller.OnPress(false, Vector2.zero);
		}	
		
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);
		
		if(show)
		{	
			m_coinShopAnimation.Play("OpenOptionMenu");
		} else
		{	
			m_coinShopAnimation.Play("CloseOptionMenu");
		}
						
		// onUIObject blocks the other controls until the shop is closed again.
		IngameUIManager.onUIObject = show;
		IngameUIManager.Instance.blackScreen.SetActive(show);
		
		IngameUIManager.Instance.ChangeArtifactState(show);
	}
}
