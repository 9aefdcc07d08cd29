/*
 * Opens the inventory, mirroring the close button. It acts only while inventoryCurrentState is
 * true, plays the open animation, activates the paired close button, sets the state to false and
 * hides itself.
 */
using UnityEngine;

// Attached : InventoryOpenButton
// Function : Touch Event Function

public class UIButtonForInventoryOpen : UIButton {

	public ObjectBase UIButtonForInventoryClose;
	public Animation openAnim;
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		// Requires the true state that the close button sets, so presses alternate between the two
		// buttons.
		if(!IngameUIManager.Instance.inventoryCurrentState)return;
		if(IngameUIManager.Instance.artifactCurrentState)return;
		if(IngameUIManager.Instance.partsCurrentState)return;
		if(IngameUIManager.onQuitButton) return;
		base.OnPress(press, startPos);
		
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);	
		openAnim.Play("ButtonOpenInventory");
	
		UIButtonForInventoryClose.cachedTransform.gameObject.SetActive(true);
		IngameUIManager.Instance.ChangeInventoryState(false);
		
		gameObject.SetActive(false);
	}
}
