/*
 * Reward button. On press, it sets the quest back to Waiting and then calls GetReward, in that
 * order.
 */
using UnityEngine;

public class UIButtonForQuestReward : UIButton {

	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);
		if(press)
		{
			QuestManager.Instance.NextState(QuestManager.QuestState.Waiting);
			QuestManager.Instance.GetReward();

		}
	}
	
	public override void OnClick()
	{
	}
}
