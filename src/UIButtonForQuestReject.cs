/*
 * Reject button. On press, it plays the button sound and sets the quest back to the Waiting state.
 */
using UnityEngine;

public class UIButtonForQuestReject : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if(press)
		{
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
			QuestManager.Instance.NextState(QuestManager.QuestState.Waiting);
		}
	}
	
	public override void OnClick()
	{
	}
}
