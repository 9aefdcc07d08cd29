using UnityEngine;

/// <summary>
/// Opens the artifact dictionary in UI mode; the close button's action is UIArtifactClose.
/// </summary>
public class UIButtonForArtifactOpenButton : UIButton {

	public Animation openArtifactDictionary;

	public GameObject blackScreen;

	/// <summary>
	/// Press and release always mark the UI button state, so a release is never lost; only the
	/// press opens, and not over another panel or selection.
	/// </summary>
	public override void OnPress (bool press, Vector2 startPos)
	{
		base.OnPress (press, startPos);

		IngameUIManager.Instance.UIButtonSelected (press);

		if (!press) {
			return;
		}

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

		if (GameManager.gameMode == GameManager.GameMode.UI) {

			blackScreen.SetActive (true);

			AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);

			openArtifactDictionary.gameObject.SetActive (true);
			openArtifactDictionary.Play("ArtifactDictionaryOpen");

			IngameUIManager.Instance.ChangeArtifactState(true);
		}
	}

	/// <summary>
	/// Hides the dictionary; the back key reaches it through the close button as well.
	/// </summary>
	public void UIArtifactClose()
	{
		blackScreen.SetActive (false);
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn, true);
		openArtifactDictionary.Play("ArtifactDictionaryClose");
		openArtifactDictionary.gameObject.SetActive (false);
		IngameUIManager.Instance.ChangeArtifactState(false);
	}
}
