/*
 * Accept button. On press, it plays the button sound and moves the quest to Questing; the empty
 * OnClick replaces base click handling.
 */
using UnityEngine;

public class UIButtonForQuestAccept : UIButton {

	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if(press)
		{
	
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
			QuestManager.Instance.NextState(QuestManager.QuestState.Questing);
		}
	}
	
	public override void OnClick()
	{
	}
}
