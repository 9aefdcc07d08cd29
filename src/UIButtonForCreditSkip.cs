/*
 * On press-down this button tells the end screen to skip the credits; a click only runs the base
 * behavior.
 */
using UnityEngine;

public class UIButtonForCreditSkip : UIButton {


	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);

		if (press) {

			UIEndScreen.Instance.CreditShowSkip ();

		}
	}

	public override void OnClick()
	{
		base.OnClick ();


	}
}
