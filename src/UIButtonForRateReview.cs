/*
 * Submits a review rating. It closes the current popup and sets the review preference to 1. If a
 * follow-up popup is linked, it opens that popup and chooses its buttons and text from the rating;
 * with none, it clears the popup flags and hides the black screen.
 */
using UnityEngine;

public class UIButtonForRateReview : UIButton {

	public ReviewPopup reviewpopup;
	public ReviewPopup Nextreviewpopup;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);	
		if(press)
		{				
			reviewpopup.cachedAnimation.Play("CloseOptionMenu");
			PlayerPrefs.SetInt("review", 1);
			if(Nextreviewpopup != null)
			{
				Nextreviewpopup.cachedAnimation.Play("OpenOptionMenu");
				// Example: rating 1 shows the thank-you text with only OK; rating 2 shows the
				// store prompt with Yes and No.
				if(reviewpopup.rating < 2)//Under 3
				{
					Nextreviewpopup.OKButton.SetActive(true);
					Nextreviewpopup.YesButton.SetActive(false);
					Nextreviewpopup.NoButton.SetActive(false);
					Nextreviewpopup.ReviewText.text = I18NTexts.Get("UI_REVIEW_THANK");
				}
				else
				{
					Nextreviewpopup.OKButton.SetActive(false);
					Nextreviewpopup.YesButton.SetActive(true);
					Nextreviewpopup.NoButton.SetActive(true);
					Nextreviewpopup.ReviewText.text = I18NTexts.Get("UI_REVIEW_PLAYSTORE");
				}
			}
			else
			{
				// Without a follow-up popup, the flags are cleared here so input is no longer held
				// by the popup.
				IngameUIManager.onPopup = false;
				IngameUIManager.onUIObject = false;
				IngameUIManager.Instance.blackScreen.SetActive(false);
			}
		}
	}
}
