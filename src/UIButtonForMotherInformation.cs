/*
 * Tap handler that selects a part for upgrade. A press stores the start point and marks an object
 * as selected. A release clears the selection and, if the pointer moved at most 0.06 units,
 * selects the part as a weapon. OnClick selects it again and opens the mother information panel.
 */
using UnityEngine;

public class UIButtonForMotherInformation : UIButton {

	public PartObject cachedPartObject;
	private Vector2 m_startPos;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);

		// Selection is cleared on every release before the guards run, so an early return cannot
		// leave ObjectSelected on.
		if(!press)IngameUIManager.Instance.ObjectSelected(false);
		if(GameManager.gameMode != GameManager.GameMode.UI)return;
		if(IngameUIManager.Instance.partsCurrentState)return;
		if(IngameUIManager.Instance.artifactCurrentState)return;
		if(IngameUIManager.Instance.isToched)return;
		if(IngameUIManager.onUIObject)return;
		if(IngameUIManager.Instance.isUISelect)return;
		// Acts only while the game is paused and in UI mode.
		if(!GameManager.isGamePause)return;


		if(!press)
		{
			IngameUIManager.Instance.ObjectSelecting(false);
			IngameUIManager.Instance.ObjectSelected(false);

			// Example: a release 0.05 units from the press point counts as a tap; at 0.07 units
			// only the selection is cleared.
			if(Vector2.Distance(IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition) , m_startPos) <= 0.06f)
			{
				IngameUIManager.isUpgradeSelect = true;
				AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
				UpgradeManager.Instance.selectPart(cachedPartObject, PartData.PartType.Weapon);
			}
		}

		if(press)
		{
			m_startPos = IngameUIManager.Instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
			// isUpgradeSelect is already set on press, before it is known whether the touch will
			// be a tap.
			IngameUIManager.isUpgradeSelect = true;
			IngameUIManager.Instance.ObjectSelected(true);
			IngameUIManager.Instance.ObjectSelecting(true);
		}
	}
	
	public override void OnClick()
	{
		base.OnClick();
		// OnClick checks the same guards as OnPress, except isUISelect and isGamePause.
		if(GameManager.gameMode != GameManager.GameMode.UI)return;
		if(IngameUIManager.Instance.partsCurrentState)return;
		if(IngameUIManager.Instance.artifactCurrentState)return;
		if(IngameUIManager.Instance.isToched)return;
		if(IngameUIManager.onUIObject)return;
		
		UpgradeManager.Instance.selectPart(cachedPartObject, PartData.PartType.Weapon);
		UIInventoryInformation.instance.openMotherInformation();
	}
}
