/*
 * Opens the quest popup on press, but only while the quest is not Waiting and the game is not
 * paused.
 */
using UnityEngine;

public class UIButtonForQuestPopup : UIButton {
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if(press && QuestManager.Instance.currentQuestState != QuestManager.QuestState.Waiting && !GameManager.isGamePause)
		{
			QuestManager.Instance.Popup();
		}
	}
	
	public override void OnClick()
	{
	}
}
