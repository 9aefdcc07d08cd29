/*
 * Start button on the title screen. A click, or a cloudLoad flag found in Start, runs the
 * StartScene coroutine. The coroutine animates the title away, parks it at 999, and then either
 * starts play or enters UI mode, depending on tutorial progress. Until the title is parked, Escape
 * quits the app.
 */
using UnityEngine;
using System.Collections;

// Attached : MainStart
// Function : Click Start Button to Destroy MainScreen and Start Game

public class UIButtonForMainStart : UIButton {
	
	public ObjectBase mainScreen;
	public MainScreenMeteor[] meteor;
	public SpriteRenderer title;
	
	public SpriteRenderer spritelogo;
	public Sprite[] spritelogoList;

	public SpriteRenderer[] background;

	void Awake()
	{
		spritelogo.sprite = spritelogoList[0];
	}

	void Start()
	{
		// A cloudLoad value of 1 starts the scene at once with the backgrounds raised. The flag is
		// reset to 0, so it takes effect only once.
		if(PlayerPrefs.GetInt("cloudLoad",0) == 1)
		{
			StartCoroutine("StartScene",true);
			PlayerPrefs.SetInt("cloudLoad",0);
		}
	}

	public void Update()
	{
		// StartScene moves the title to y 999, so Escape quits only while the title screen is
		// showing.
		if(mainScreen.transform.localPosition.y < 999 && Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	public override void OnPress(bool press, Vector2 startPos)
	{
		base.OnPress(press, startPos);
		
		if(press)
		{
			// Shrinks the button to 85% while it is held as press feedback.
			transform.localScale = new Vector3(0.85f,0.85f,0.85f);
		}
		else 
		{
			transform.localScale = new Vector3(1f,1f,1f);
		}
	}

	public override void OnClick()
	{
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonPressOn);
		Resources.UnloadUnusedAssets();
		StartCoroutine("StartScene",false);
	}
	/// <summary>
	/// loadGame is true only when the start comes from the cloudLoad flag.
	/// </summary>
	IEnumerator StartScene(bool loadGame)
	{	
		AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay,AnalyzeManager.ActionType.startGame);
		GameManager.gameMode = GameManager.GameMode.Block;

		//cloud load
		if(loadGame)
		{
			// A cloud load raises both backgrounds to sorting order 99; a normal start keeps them
			// at 0.
			background[0].sortingOrder = 99;
			background[1].sortingOrder = 99;
		}
		else
		{
			background[0].sortingOrder = 0;
			background[1].sortingOrder = 0;
		}

		mainScreen.cachedAnimation.Play("MainScreen");
		IngameUIManager.Instance.blockPanel.Play("NavyAlphaOn1.0");
		
		// Waits one second for the title and panel animations before stopping the meteors and
		// parking the title.
		yield return new WaitForSeconds(1.0f);
		
		for(int i =0; i< meteor.Length; i++)
		{
			meteor[i].Stop();
		}
		
		mainScreen.cachedTransform.localPosition = new Vector3(999,999,999);

		// Tutorial steps 0, 1, 2, 4, 5 and 8 open the shop, set and manage the level, close the
		// shop and start play. Any other value enters UI mode with the Play UI type and calls
		// restGame.
		switch(GameManager.tutorial)
		{
			case 0:
			case 1:
			case 2:
			case 4:
			case 5:
			case 8:
		IngameUIManager.Instance.openShop();
		GameManager.SetLevel();
		GameManager.ManageLevel();
		IngameUIManager.Instance.closeShop();
		IngameUIManager.Instance.startGame();
				break;
			default:
		GameManager.gameMode = GameManager.GameMode.UI;
		IngameUIManager.Instance.currentType = IngameUIManager.UIType.Play;
		IngameUIManager.Instance.restGame();
		break;
		}

		// Runs after either branch, so the tutorial matches the step that chose the branch.
		TutorialManager.Instance.SetTutorial(GameManager.tutorial);
	
		yield return new WaitForSeconds(0.1f);
		IngameUIManager.Instance.blockPanel.Play("NavyAlphaOff1.0");
		// The block panel fades out after a 0.1 s pause, and the title sprite is cleared.
		IngameUIManager.onQuitTitle = true;
		title.sprite = null;
	}
}
