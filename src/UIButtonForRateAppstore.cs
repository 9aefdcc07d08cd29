/*
 * On press, closes the review popup and opens the app's store rating page through the native
 * Android utility. It then clears the popup and UI-object flags and hides the black screen.
 */
using UnityEngine;

public class UIButtonForRateAppstore : UIButton {

	public ReviewPopup reviewpopup;

	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);	
		if(press)
		{				
			reviewpopup.cachedAnimation.Play("CloseOptionMenu");
			AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.example.spacegame");
			IngameUIManager.onPopup = false;
			IngameUIManager.onUIObject = false;
			IngameUIManager.Instance.blackScreen.SetActive(false);
		}
	}
}
