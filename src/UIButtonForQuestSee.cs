/*
 * Plays a quest ad on press and logs a seeAdsVideo retention event under the Advertisement
 * category.
 */
using UnityEngine;

public class UIButtonForQuestSee : UIButton {

	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if(press)
		{
			QuestManager.Instance.PlayAds();
			AnalyzeManager.retention(AnalyzeManager.CategoryType.Advertisement, AnalyzeManager.ActionType.seeAdsVideo);
		}
	}
	
	public override void OnClick()
	{
	}
}
