/*
 * Option button. Option 2 starts the speed_play purchase while the SpeedPlay preference is 0;
 * every other case goes to SetOption.
 */
using UnityEngine;

public class UIButtonForOption : UIButton {

	public int option;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		if(IngameUIManager.onQuitButton) return;
		if(UIEndScreen.Instance.isCrediShow) return;
		base.OnPress(press, startPos);
		if(press)
		{
			if(option == 2 && PlayerPrefs.GetInt("SpeedPlay",0) == 0)
			{
				PaymentManager.purchase(PaymentManager.SKU.speed_play);
			}
			else
			{
				IngameUIManager.Instance.SetOption(option);
			}
		}
	}
	
	/// <summary>
	/// Empty override that replaces the base OnClick; the action happens on press.
	/// </summary>
	public override void OnClick()
	{
	}
}
