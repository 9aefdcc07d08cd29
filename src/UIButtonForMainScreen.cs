/*
 * Main screen button that adds nothing to the base UIButton press handling.
 */
using UnityEngine;

// Attached : MainScreen

public class UIButtonForMainScreen : UIButton {

	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);	
	}
}
