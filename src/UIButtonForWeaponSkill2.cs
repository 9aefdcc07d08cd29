/*
 * A click casts the weapon skill through CastManual without calling base.OnClick; a press only
 * runs the base behavior.
 */
using UnityEngine;

public class UIButtonForWeaponSkill2 : UIButton {



	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);
	}

	public override void OnClick()
	{
		PlayerObject.Instance.WeaponSkill.CastManual ();
	}




}
