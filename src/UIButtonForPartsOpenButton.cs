/*
 * Opens the parts dictionary from either the inventory or the upgrade view. A press is ignored
 * while another UI object, a selection, or the parts or artifact panel is active. In UI game mode
 * it shows the black overlay and plays the open animation. It then swaps the buttons for the
 * source view, records that view on the close button, and marks the parts panel open in
 * IngameUIManager.
 */
using UnityEngine;

public class UIButtonForPartsOpenButton : UIButton {

	public Animation openPartsDictionary;
	public Animation closeInventory;

	public ObjectBase openinvetoryButton;
	public ObjectBase closeinventoryButton;

	public ObjectBase closePartsButton;

	public UIButtonForPartsCloseButton partsCloseButton;

	public Animation dictionaryButton;

	public GameObject blackScreen;

	public bool isInventory;
	public bool isUpgrade;

	public override void OnPress (bool press, Vector2 startPos)
	{
		// These guards return before base.OnPress, so a blocked press gets no base handling and no
		// UIButtonSelected call, on press-down or release.
		if (IngameUIManager.onUIObject) {
			return;
		}

		if (IngameUIManager.Instance.isSelect) {
			return;
		}
			
		if (IngameUIManager.Instance.isSelecting) {
			return;
		}
			
		if (IngameUIManager.Instance.partsCurrentState) {
			return;
		}

		if (IngameUIManager.Instance.artifactCurrentState) {
			return;
		}

		base.OnPress (press, startPos);

		if (press) {

			if (GameManager.gameMode == GameManager.GameMode.UI) {

				blackScreen.SetActive (true);

				AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);

				openPartsDictionary.Play("ArtifactDictionaryOpen");

				if (isInventory) {

					if (!IngameUIManager.Instance.inventoryCurrentState) {
					closeInventory.Play("ButtonCloseInventory");
					}
				
					openinvetoryButton.cachedTransform.gameObject.SetActive(true);
					closeinventoryButton.cachedTransform.gameObject.SetActive(false);

					IngameUIManager.Instance.ChangeInventoryState(true);

					// This class only sets this flag and never clears it.
					partsCloseButton.isInventory = true;

				}
				else if (isUpgrade) {

					dictionaryButton.Play("CloseDictionary");

					// Stop cuts off any clip already running on the button so the close clip
					// starts from its beginning.
					IngameUIManager.Instance.upgradeButton.Stop();
					IngameUIManager.Instance.upgradeButton.Play("CloseUpgrade");

					IngameUIManager.Instance.sellButton.Stop();
					IngameUIManager.Instance.sellButton.Play("CloseSell");

					partsCloseButton.isUpgrade = true;
				}
				

				closePartsButton.cachedTransform.gameObject.SetActive(true);

				IngameUIManager.Instance.ChangePartsState(true);

			}

			// Press-down and release both report to UIButtonSelected, even outside UI mode.
			IngameUIManager.Instance.UIButtonSelected (press);
		} else {

			IngameUIManager.Instance.UIButtonSelected (press);
		}

	}
}
