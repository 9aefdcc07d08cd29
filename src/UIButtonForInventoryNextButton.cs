/*
 * Zoom button that widens the camera each frame while it is held and shows the zoom level on a
 * scale bar. OnPress only records the held state and reports it to IngameUIManager; Update does
 * the zooming, swaps the sprites and places the bar.
 */
using UnityEngine;

// Attached : InventoryNext

public class UIButtonForInventoryNextButton : UIButton {

	public SpriteRenderer buttonImage;
	public SpriteRenderer icon;

	private bool isPress;
	/// <summary>
	/// cameraExpend minus 4, clamped to 0..2. This makes the maximum orthographic size 4 to 6.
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
			// Clears PartManager's dragPt when zooming starts.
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

			// Grows by 3.5 units per second, clamped between 1 and 4 + m_expendApply. For example,
			// with cameraExpend 5 the cap is 5.
			CameraManager.Instance.cachedCamera.orthographicSize = Mathf.Clamp(CameraManager.Instance.cachedCamera.orthographicSize + Time.deltaTime*3.5f,1,4 + m_expendApply);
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

		// Maps a size in the range 1..max onto -1..1 and scales it by -0.45. Example: size 2.5
		// with max 4 gives 1.5*2/3 - 1 = 0, the middle of the bar; size 1 gives y 0.45.
		IngameUIManager.Instance.inventoryEditScaleBar.localPosition = 
				new Vector2(0,((CameraManager.Instance.cachedCamera.orthographicSize - 1)*2/(4+m_expendApply-1) -1) * -0.45f);
	}
}
