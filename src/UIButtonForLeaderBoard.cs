/*
 * Leaderboard button using Unity's Social API. A press shows the leaderboard if the local user is
 * signed in; otherwise it starts sign-in and, on success, sets the achievement and leaderboard
 * buttons to white. Release restores the off sprite.
 */
using UnityEngine;

using GooglePlayGames;

public class UIButtonForLeaderBoard : UIButton {

	public SpriteRenderer buttonSpriteRenderer;
	public Sprite offSprite, onSprite;
		
	public override void OnPress(bool press, Vector2 startPos)
	{
		if(IngameUIManager.onQuitButton) return;
		if(UIEndScreen.Instance.isCrediShow) return;
		base.OnPress(press, startPos);
		
		if(press)
		{
			buttonSpriteRenderer.sprite = onSprite;
			if(Social.localUser.authenticated)
			{
				Social.ShowLeaderboardUI();
			}
			else
			{
				// After a successful sign-in the board is not shown, so a second press is needed
				// to open it.
				Social.localUser.Authenticate((bool success) => {
						if (success) {
						IngameUIManager.Instance.achievementButton.color = Color.white;
						IngameUIManager.Instance.leaderboardButton.color = Color.white;
						} else {
							Debug.Log ("Authentication failed");
					}
				});
			}
		}
		else
		{	
			buttonSpriteRenderer.sprite = offSprite;
		}
	}
}
