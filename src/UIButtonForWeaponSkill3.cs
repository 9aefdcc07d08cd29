/*
 * A click casts the weapon skill through Cast and skips base.OnClick; a press only runs the base
 * behavior.
 */
using UnityEngine;

public class UIButtonForWeaponSkill3 : UIButton {


	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);
	}

	public override void OnClick()
	{
		PlayerObject.Instance.WeaponSkill.Cast ();
	}


}
