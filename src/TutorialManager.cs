/*
 * Runs a linear tutorial whose progress is the integer GameManager.tutorial, read as a
 * TutorialType value. Gameplay code reports work through TutorialStep, and only reports for the
 * current step count. They add up in tutorialVal until that step's goal is met. The counter then
 * advances and SetTutorial applies the new step's entry effects: pausing or resuming play,
 * reparenting and scaling the single shared arrow, toggling UI buttons and calling DisplayGold.
 * Instance is assigned in Awake and is null before that runs.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {

	private static TutorialManager m_instance;

	/// <summary>
	/// The numeric values are compared directly with GameManager.tutorial, so order and numbering
	/// define the sequence. Inserting or renumbering a member changes which step every stored
	/// counter value means.
	/// </summary>
	public enum TutorialType
	{
		Hello = 0,
		Control=1,
		WaitShip =2,
		Discover=3,
		Plunder=4,

		MorePlunder=5,

		BuyParts=6,
		
		Moving=7,
		
		MeteorDest=8,
		
		FastMeteor=9,
		FastMeteor2=10,
		FastMeteor3=11,
		
		FuelItem=12,
		FuelItem2=13,
		Rest=14,
		
		Upgrade=15,
		Upgrade2=16,
		Start=17,
		Mission=18,
		Mission2=19,
		Mission3=20,
		Die=21,
		Wait=22,
		ClearMission=23,
		ClearMission2=24,
		ClearMission3=25,
		Complete=26,
		Reward=27,
		End=28
	}

	public GameObject tutorialMessage;
	public GameObject tutorialArrow;

	public bool isMissionState = false;
	public bool isMissionClear = false;

	/// <summary>
	/// Reassigned from the switch on every TutorialStep call, so it only needs to be right for the
	/// step being reported.
	/// </summary>
	private float tutorialGoal;
	/// <summary>
	/// Progress inside the current step; it resets to 0 each time the counter advances.
	/// </summary>
	private float tutorialVal=0f;

	/// <summary>
	/// Also controls the TutorialArrow coroutine, whose loop runs only while this equals Moving.
	/// </summary>
	public TutorialType curTutorial;

	//buttonPartsForTutorial
	public Transform buyButton;
	public TextMesh tutorialText;

	public static TutorialManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// Shows the hint for whatever step was saved in GameManager.tutorial, so a resumed
		// tutorial picks up mid-way; note SetTutorial is not called here, so step-entry effects
		// are not replayed.
		tutorialMessage.SetActive(false);
		SetTutorialText(GameManager.tutorial);
		tutorialArrow.SetActive(false);

		tutorialVal = 0;
	}

	/// <summary>
	/// Example at Discover (3), whose goal is 3: three calls with the default step give tutorialVal
	/// 1, 2 and 3. The third satisfies 3 &lt;= 3, so the counter moves to Plunder (4). Calls naming
	/// any other step return early and add nothing, so events reported out of order are ignored.
	/// </summary>
	public void TutorialStep(TutorialType currentTut, float tutorialStep = 1)
	{
		// Once the counter reaches End (28), every report is ignored.
		if(GameManager.tutorial>=(int)TutorialType.End)
			return;

		if((int)currentTut!=GameManager.tutorial)
			return;

		curTutorial = currentTut;

		switch(currentTut)
		{
		case TutorialType.Hello : 

			tutorialGoal = 5;

			break;		


		case TutorialType.Control : 
			
			tutorialGoal = 5;
			
			break;		

		case TutorialType.WaitShip : 
			
			tutorialGoal = 1;
			
			break;		


		case TutorialType.Discover : 

			tutorialGoal = 3;

			break;		
		
		case TutorialType.Plunder : 
			
			tutorialGoal = 1;
			
			break;		
			
		case TutorialType.MorePlunder : 
			
			tutorialGoal = 1;
			
			break;		
			
		

		case TutorialType.BuyParts : 
			
			tutorialGoal = 1;
			
			break;		

		case TutorialType.Moving : 
			
			tutorialGoal = 1;
			
			break;
			

		case TutorialType.MeteorDest : 
			
			tutorialGoal = 1;
			
			break;
			
		case TutorialType.FastMeteor : 
			
			tutorialGoal = 1;
			
			break;
			
		case TutorialType.FastMeteor2 : 
			
			tutorialGoal = 3;
			
			break;
			
		case TutorialType.FastMeteor3 : 
			
			tutorialGoal = 1;
			
			break;
			

		case TutorialType.FuelItem : 
			
			tutorialGoal = 3;
			
			break;

		case TutorialType.FuelItem2 : 
			
			tutorialGoal = 1;
			
			break;
		
		case TutorialType.Mission : 
			
			tutorialGoal = 5;
			
			break;

		case TutorialType.Mission2 : 
			
			tutorialGoal = 5;
			
			break;

		case TutorialType.Mission3 : 
			
			tutorialGoal = 1;
			
			break;

		case TutorialType.Rest : 
			
			tutorialGoal = 1;
			
			break;
			
		case TutorialType.Upgrade : 
			
			tutorialGoal = 1;
			
			break;
			

		case TutorialType.Upgrade2 : 
			
			tutorialGoal = 1;
			
			break;
			
		case TutorialType.Start : 
			
			tutorialGoal = 1;

			break;

		case TutorialType.Wait :

			tutorialGoal = 1;

			break;

		case TutorialType.Die :

			tutorialGoal = 1;

			break;
			
		case TutorialType.ClearMission : 
			
			tutorialGoal = 5;
			
			break;
		

		case TutorialType.ClearMission2 : 
			
			
			tutorialGoal = 5;
			
			break;

		case TutorialType.ClearMission3 : 
			
			tutorialGoal = 1;
			
			break;

		case TutorialType.Complete : 
			
			tutorialGoal = 5;
			
			break;

		case TutorialType.Reward : 
			
			tutorialGoal = 3;
			
			break;
			
		
		default : 
			
			tutorialGoal = 1;
			
			break;
		}

		tutorialVal += tutorialStep;

		// Because the test is <=, an oversized step (for example 5 against a goal of 3) still
		// advances exactly one step. The surplus is discarded by the reset to 0.
		if(tutorialGoal <= tutorialVal)
		{
			GameManager.tutorial++;
			tutorialVal=0;
			tutorialStep=0;	

			SetTutorial(GameManager.tutorial);
		}
	}

	/// <summary>
	/// Applies the entry effects for a step index without touching GameManager.tutorial or
	/// tutorialVal, so a direct call changes what is shown but not the progress.
	/// </summary>
	public void SetTutorial(int currentTut)
	{
		// Steps after Die (Wait onward) show the settings and coin shop buttons, and Die and every
		// earlier step hide them.
		if(currentTut>(int)TutorialType.Die)
		{
			IngameUIManager.Instance.settingButton.SetActive(true);
			IngameUIManager.Instance.coinshopButton.SetActive(true);
		}
		else
		{
			IngameUIManager.Instance.settingButton.SetActive(false);
			IngameUIManager.Instance.coinshopButton.SetActive(false);
		}

		SetTutorialText(currentTut);

		// Assigned before the switch so a running TutorialArrow coroutine sees the new step and
		// stops on its next frame after leaving Moving.
		curTutorial = (TutorialType)currentTut;

		switch((TutorialType)currentTut)
		{
		case TutorialType.Hello : 

			tutorialArrow.SetActive(false);
		
			break;		


		case TutorialType.Control : 
			
			break;		

		case TutorialType.WaitShip : 
			
			tutorialGoal = 1;
			
			break;		


		// Discover and Plunder pause the game, and MorePlunder resumes it.
		case TutorialType.Discover : 
			
			GameManager.isGamePause = true;

			break;		
		
		case TutorialType.Plunder : 
			
			GameManager.isGamePause = true;
			
			break;		
			
		case TutorialType.MorePlunder : 
			
			GameManager.isGamePause = false;
			
			break;		
			
		

		case TutorialType.BuyParts : 
			
			tutorialArrow.SetActive(true);
			tutorialArrow.transform.parent = buyButton;
			// Subtracting (0,-0.05,0) from zero gives (0,0.05,0), so the arrow sits 0.05 above the
			// buy button's origin.
			tutorialArrow.transform.localPosition = Vector3.zero - new Vector3(0,-0.05f,0);
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
			
			PlayerObject.Instance.checkSpecialBodyWeapons();
			IngameUIManager.Instance.restGame();
			WarningManager.Instance.WarningReset();
			
			break;

		case TutorialType.Moving : 
			
			tutorialArrow.SetActive(true);
			tutorialArrow.transform.parent = IngameUIManager.Instance.transform;
			tutorialArrow.transform.localPosition = Vector3.zero;
			tutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,47));
				
			// Started by name. It keeps running only while curTutorial stays Moving.
			StartCoroutine("TutorialArrow");

			IngameUIManager.Instance.ControlInventory();

			break;
			

		case TutorialType.MeteorDest : 
			
			tutorialArrow.SetActive(false);

			IngameUIManager.Instance.startGame();
			
			PlayerObject.Instance.addtionalAngle = 0;

			break;
			
		case TutorialType.FastMeteor : 
			
			// Uses the first inactive meteor in the pool, placed 10 units to the player's right at
			// the same height and switched on as a Fast meteor with both energy values set to
			// 9999. If no meteor is inactive, nothing is spawned and the arrow stays where it was.
			for(int i=0; i<MeteorManager.Instance.meteorObjects.Count; i++)
			{
				MeteorObject meteorObject = MeteorManager.Instance.meteorObjects[i];
				if(meteorObject.currentState==ObjectBase.ObjectState.Inactive)
				{
					
					Vector2 playerPos = PlayerObject.Instance.cachedTransform.localPosition;
					Vector3 meteorPos=new Vector3(playerPos.x+10,playerPos.y,0);
					float meteorSize=Util.RandFloat(0,1);
					
					meteorObject.meteorType = MeteorManager.MeteorType.Fast;
					meteorObject.cachedTransform.localPosition = meteorPos;
					meteorObject.SetState(ObjectBase.ObjectState.Active,true);
					meteorObject.currentEnergy = meteorObject.totalEnergy = 9999;
					tutorialArrow.transform.parent = meteorObject.transform;
					tutorialArrow.transform.localPosition = Vector3.zero;
					tutorialArrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
					tutorialArrow.transform.GetChild(0).gameObject.layer = 0;
					// Exits only the loop; the break after it leaves the switch.
					break;
				}
			}
			
			break;
			
		case TutorialType.FastMeteor2 : 
			
			tutorialArrow.SetActive(true);
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
			
			GameManager.isGamePause = true;
			
			break;
			
		case TutorialType.FastMeteor3 : 
			
			tutorialArrow.SetActive(false);
			
			GameManager.isGamePause = false;
			
			break;
			
		case TutorialType.FuelItem : 

			
			tutorialArrow.SetActive(true);

			GameManager.isGamePause = true;

			// Sets the player's energy to 30, then makes sure the first fuel bonus is active,
			// attaches the arrow to it and moves it 2 units to the player's left.
			PlayerObject.Instance.currentEnergy = 30;

			if(BonusFuelManager.Instance.bonusObjects[0].currentState == ObjectBase.ObjectState.Inactive )
			{
				BonusFuelManager.Instance.bonusObjects[0].SetState(ObjectBase.ObjectState.Active);
			}

			tutorialArrow.transform.parent = BonusFuelManager.Instance.bonusObjects[0].cachedTransform;
			tutorialArrow.transform.localPosition = Vector3.zero;
			
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");

			BonusFuelManager.Instance.bonusObjects[0].cachedTransform.localPosition = new Vector3( PlayerObject.Instance.cachedTransform.position.x-2 ,  PlayerObject.Instance.cachedTransform.position.y,0);
			
			break;

		case TutorialType.FuelItem2 : 
			
			GameManager.isGamePause = false;

			break;
		

		case TutorialType.Mission : 

			isMissionState = true;
			
			break;
		

		case TutorialType.Mission2 : 
			
			GameManager.isGamePause = true;

			tutorialArrow.SetActive(true);
			tutorialArrow.transform.parent = IngameUIManager.Instance.totalDestroyCountText.cachedTransform;
			tutorialArrow.transform.localPosition = Vector3.zero;
			tutorialArrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
		
			IngameUIManager.Instance.levelTextAnimation.Play("OpenLevelUI");

			break;

		case TutorialType.Mission3 : 

			GameManager.isGamePause = false;

			tutorialArrow.SetActive(false);

			isMissionState = false;

			break;
		

		case TutorialType.Rest : 

			tutorialArrow.SetActive(true);
			// Layer 5 is Unity's built-in UI layer. The arrow's scale check below reads it, so
			// this step gets scale 1 instead of the world-object enlargement.
			tutorialArrow.transform.GetChild(0).gameObject.layer = 5;
			tutorialArrow.transform.parent = IngameUIManager.Instance.giveupButton.cachedTransform;
			tutorialArrow.transform.localPosition = new Vector2(0.2f,-0.2f);

			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");

			IngameUIManager.Instance.giveupButton.SetState(ObjectBase.ObjectState.Active);
			IngameUIManager.Instance.giveupButton.cachedAnimation.Play("OpenGiveUpButton");

			break;

		case TutorialType.Die : 
			
			tutorialArrow.SetActive(true);
			// Depends on the store menu's child order: the fourth child of its fourth child.
			// Reordering that hierarchy moves the arrow.
			tutorialArrow.transform.parent = IngameUIManager.Instance.storeMenu.cachedTransform.GetChild(3).GetChild(3);
			
			tutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
			tutorialArrow.transform.localPosition = Vector3.zero;
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
			
			// DisplayGold(100) is called only when currentGold is below 100; at 100 or more the
			// gold is left untouched.
			if(GameManager.currentGold<100)
			{
				IngameUIManager.Instance.DisplayGold(100);
			}
			
			break;

		case TutorialType.Wait : 
			
			IngameUIManager.Instance.ControlInventory();
			
			tutorialArrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
			tutorialArrow.SetActive(false);
			
			break;
			
		case TutorialType.Upgrade : 
			PlayerObject.Instance.checkSpecialBodyWeapons();
			
			tutorialArrow.SetActive(true);
			tutorialArrow.transform.GetChild(0).gameObject.layer = 0;
			tutorialArrow.transform.parent = PartManager.Instance.parts[1].cachedTransform;
			tutorialArrow.transform.localPosition = Vector3.zero;
			tutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
						
			IngameUIManager.Instance.TutorialControlUpgrade();
			WarningManager.Instance.WarningReset();
			
			break;
			

		case TutorialType.Upgrade2 : 
		{
			PlayerObject.Instance.checkSpecialBodyWeapons();

			tutorialArrow.SetActive(true);
			tutorialArrow.transform.GetChild(0).gameObject.layer = 5;
			tutorialArrow.transform.parent = UIButtonForUpgradeCheck.Instance.transform;
			tutorialArrow.transform.localPosition = Vector3.zero;
			
			tutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
			
			IngameUIManager.Instance.TutorialControlUpgrade();
			WarningManager.Instance.WarningReset();
			
			// Same pattern with 200 for this step.
			if(GameManager.currentGold<200)
			{
				IngameUIManager.Instance.DisplayGold(200);
			}
			
		}
			break;
		
		case TutorialType.Start : 
			
			tutorialArrow.SetActive(true);
			// Depends on storeBar's third child, so its hierarchy order matters here too.
			tutorialArrow.transform.parent = IngameUIManager.Instance.storeBar.transform.GetChild(2);
			tutorialArrow.transform.localPosition = new Vector2(0f,-0.38f);
			
			tutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,47));
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
			
			IngameUIManager.Instance.storeBar.Stop();
			IngameUIManager.Instance.storeBar.Play("OpenStoreBar");
			
			break;
		

		case TutorialType.ClearMission :
			
			GameManager.isGamePause = true;
			isMissionClear = true;
			
			tutorialArrow.transform.GetChild(0).gameObject.layer = 0;
			tutorialArrow.SetActive(true);
			tutorialArrow.transform.parent = DestinationManager.Instance.destinationPointer;
			tutorialArrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
			tutorialArrow.transform.localPosition = new Vector2(3,-0);
			
			tutorialArrow.GetComponent<Animation>().Play("TutorialArrow");
			
			break;
		

		case TutorialType.ClearMission2 :
			
			break;
		

		case TutorialType.ClearMission3 :
			
			GameManager.isGamePause = false;

			tutorialArrow.SetActive(false);

			isMissionClear = false;

			break;
			
		case TutorialType.Complete : 
			
			break;
			
		case TutorialType.Reward : 
			
			// Runs on every entry to Reward, so calling SetTutorial with this index again repeats
			// the DisplayGold(3000) call and the achievement report.
			IngameUIManager.Instance.DisplayGold(3000);
			NS_GameCenterManager.Instance.ReportProgress(NS_GameCenterManager.AchievementType.Rookie);
			
			break;
			
		case TutorialType.End : 
			
			break;
		
		
		
		default : break;
		}

		// Scale follows the layer last set on the arrow's first child, and that layer carries over
		// between steps that don't set it. Layer 0 gives 2x at Upgrade and 4x everywhere else, and
		// any other layer gives 1x.
		if(tutorialArrow.transform.GetChild(0).gameObject.layer==0)
		{

			if(curTutorial==TutorialType.Upgrade)
			{
				tutorialArrow.transform.localScale = Vector3.one*2;
			}
			else
			{
				tutorialArrow.transform.localScale = Vector3.one*4;
			}
			
		}
		else
		{
			tutorialArrow.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Yields one two-second wait and does nothing else.
	/// </summary>
	IEnumerator WaitingText()
	{
		yield return new WaitForSeconds(2);
	}
	
	void SetTutorialText( int currentTut)
	{
		// The key is built from the step index; for example, step 3 looks up "TUTORIAL3". A null
		// or empty result hides the message box.
		string s = I18NTexts.Get("TUTORIAL"+currentTut);
		
		if(string.IsNullOrEmpty(s))
		{
			tutorialMessage.SetActive(false);
		}
		else
		{
			tutorialMessage.SetActive(true);
			tutorialText.text = I18NTexts.Get("TUTORIAL"+currentTut);
		}
	}

	/// <summary>
	/// Slides the arrow in world space from the inventory scroll's position toward the world origin
	/// at 2 units per second. Within 0.1 of the origin it jumps back to the scroll and repeats. For
	/// example, a scroll at (3,-4) is 5 units away, so each pass takes about 2.5 seconds.
	/// </summary>
	IEnumerator TutorialArrow()
	{
		tutorialArrow.transform.localPosition = Vector3.zero;

		while(curTutorial==TutorialType.Moving)
		{

			// Vector2.Distance drops z, so only the x and y offset from the origin counts.
			float dist = Vector2.Distance(Vector3.zero,tutorialArrow.transform.position);

			if(dist<0.1f)
			{
				tutorialArrow.transform.position = InventoryManager.Instance.inventoryScroll.cachedTransform.position;
			}
			else
			{
				tutorialArrow.transform.position = Vector2.MoveTowards(tutorialArrow.transform.position, Vector3.zero,Time.deltaTime*2);
			}

			yield return null;
		}


	}


}
