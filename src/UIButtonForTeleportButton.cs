/*
 * On click, teleports the player to the current destination, but only while the player's teleport
 * flag is on; a press only runs the base behavior.
 */
using UnityEngine;

public class UIButtonForTeleportButton : UIButton {



	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);
	}

	public override void OnClick()
	{
		base.OnClick ();

		if (PlayerObject.Instance.isTeleportOn) {

			PlayerObject.Instance.Teleport(PlayerObject.Instance.cachedTransform, DestinationManager.Instance.destinationObject.cachedTransform);
		}
	}
}
