/*
 * Closes the inventory on press. It plays the close animation, activates the paired open button,
 * sets the inventory state to true and hides this button, so the two buttons swap places.
 */
using UnityEngine;

// Attached : InventoryCloseButton
// Function : Touch Event Function

public class UIButtonForInventoryClose : UIButton {
	
	public ObjectBase UIButtonForInventoryOpen;
	public Animation closeAnim;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		// Acts only while inventoryCurrentState is false, and not while the artifact or parts
		// panels are active or the quit prompt is up.
		if(IngameUIManager.Instance.inventoryCurrentState)return;
		if(IngameUIManager.Instance.artifactCurrentState)return;
		if(IngameUIManager.Instance.partsCurrentState)return;
		if(IngameUIManager.onQuitButton) return;
		base.OnPress(press, startPos);
		
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
		closeAnim.Play("ButtonCloseInventory");
		
		UIButtonForInventoryOpen.cachedTransform.gameObject.SetActive(true);
		IngameUIManager.Instance.ChangeInventoryState(true);
		
		gameObject.SetActive(false);
	}
}
