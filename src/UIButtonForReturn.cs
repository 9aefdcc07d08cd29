/*
 * On click, plays the button sound and closes the quit-game prompt; the press does only the base
 * handling.
 */
using UnityEngine;

public class UIButtonForReturn : UIButton {
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);	
	}
	
	public override void OnClick()
	{	
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
		IngameUIManager.Instance.CloseGameQuitUI();
	}
}
