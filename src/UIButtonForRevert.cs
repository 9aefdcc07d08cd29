/*
 * Undo button driven by RevertManager's state. checkRevertState dims the button and blocks reverts
 * when there is nothing to undo, and a press while it is enabled calls revert. The static instance
 * holds the most recently awakened button.
 */
using UnityEngine;

public class UIButtonForRevert : UIButton {

	public static UIButtonForRevert instance;

	public SpriteRenderer iconRenderer;
	public SpriteRenderer buttonRenderer;
	public Sprite onSprite;
	public Sprite offSprite;

	/// <summary>
	/// Set only by checkRevertState. It is false until that method first runs, so presses do
	/// nothing before then.
	/// </summary>
	private bool m_isOn;

	void Awake()
	{
		instance = this;
	}

	public void checkRevertState()
	{
		// The button turns off when at most one entry is stored and originData is among the stored
		// data.
		if(RevertManager.instance.revertDataList.Count <= 1 
			&& RevertManager.instance.containData(RevertManager.instance.originData))
		{
			buttonRenderer.sprite = offSprite;

			buttonRenderer.color = new Color(1,1,1,0.5f);
			iconRenderer.color = new Color(1,1,1,0.5f);

			m_isOn = false;
		}
		else
		{
			buttonRenderer.sprite = onSprite;
			buttonRenderer.color = new Color(1,1,1,1);
			iconRenderer.color = new Color(1,1,1,1);
			
			m_isOn = true;
		}
	}

	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);

		// Presses are ignored while a selection is in progress, so UIButtonSelected and revert are
		// not reached.
		if(IngameUIManager.Instance.isSelecting) return;
		IngameUIManager.Instance.UIButtonSelected(press);

		if(press && m_isOn)
		{
			RevertManager.instance.revert();
		}
	}
}
