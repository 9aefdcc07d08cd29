using UnityEngine;

// Attached : QuitGame
// Function : Click to Quit Game

public class UIButtonForQuitGame : UIButton {

	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);	
	}
	
	/// <summary>
	/// Quits on click, not on press.
	/// </summary>
	public override void OnClick()
	{	
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
		Application.Quit();
	}
}
