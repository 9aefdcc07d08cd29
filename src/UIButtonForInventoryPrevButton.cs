/*
 * Zoom-in button. While it is held, Update shrinks the camera's orthographic size and swaps the
 * button art. OnPress only records the held state and reports it to IngameUIManager. Unlike the
 * zoom-out button, it does not move the scale bar.
 */
using UnityEngine;

// Attached : dfInventoryPrev

public class UIButtonForInventoryPrevButton : UIButton {

	public SpriteRenderer buttonImage;
	public SpriteRenderer icon;
	
	private bool isPress;	
	/// <summary>
	/// cameraExpend minus 4, clamped to 0..2. It only sets the upper bound of the size clamp.
	/// </summary>
	private float m_expendApply;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		if(IngameUIManager.Instance.artifactCurrentState)return;
		if(IngameUIManager.Instance.partsCurrentState)return;
		if(IngameUIManager.onQuitButton) return;
		base.OnPress(press, startPos);
		
		isPress = press;
		if(press)
		{
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
			IngameUIManager.Instance.UIButtonSelected(press);
			PartManager.Instance.dragPt = null;
		}
		else
		{
			IngameUIManager.Instance.UIButtonSelected(press);	
		}
	}

	void Update()
	{
		m_expendApply = Mathf.Clamp(IngameUIManager.Instance.cameraExpend - 4,0,2);

		if(isPress)
		{
			
			// Shrinks by 3.5 units per second down to a floor of 1. Example: starting from 4,
			// about 0.86 s of holding reaches the floor.
			CameraManager.Instance.cachedCamera.orthographicSize = Mathf.Clamp(CameraManager.Instance.cachedCamera.orthographicSize - Time.deltaTime*3.5f,1,4 +m_expendApply);
			if(buttonImage.sprite != ResourcesManager.instance.zoomClick)
				buttonImage.sprite = ResourcesManager.instance.zoomClick;
			icon.color = Color.white;
		}
		else 
		{
			if(buttonImage.sprite != ResourcesManager.instance.zoomNonClick)
				buttonImage.sprite = ResourcesManager.instance.zoomNonClick;
			icon.color = new Color(0,155/255f,254/255f);
		}
	}
}
