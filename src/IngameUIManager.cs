/*
 * Drives the in-game HUD and the hangar screens of a ship game. It switches between flight (Play)
 * and the paused hangar views (Inventory, Shop, UniqueStore) while keeping pause state, camera
 * zoom, fuel, gold and option settings in step. restGame, openShop, ControlUniqueStore and
 * ControlInventory enter the hangar through UIMode(true), and startGame leaves it through
 * UIMode(false); each sets currentType before ChangeUI closes the panel of previousType. Update
 * drains fuel on every unpaused frame, and when SetEnergy sees it reach zero it runs the breakdown
 * flow, rolls for a temporary unique store and returns to the hangar. Options persist in
 * PlayerPrefs with 0 meaning on, and static flags such as onUIObject and onPopup gate the Escape
 * key and GiveUp.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.Advertisements;
using Util = NCLibrary.Util;

/// <summary>
/// One scene instance is expected: Awake overwrites m_instance, so the last one to wake is the one
/// Instance returns.
/// </summary>
public class IngameUIManager : MonoBehaviour
{
	/// <summary>
	/// The screen the UI is showing; Play means flight and the others are paused hangar views, with
	/// currentType holding the present one and previousType the one ChangeUI last synced to.
	/// </summary>
	public enum UIType
	{
		Main,
		Play,
		Shop,
		Inventory,
		Upgrade,
		UniqueStore
	}

	// inventoryEditType 0 (pinch zoom): the mode in which two fingers move the camera.
	public enum InventoryEditType
	{
		EitherPart
	}

	static private IngameUIManager m_instance = null;

	public Transform moveButton;
	public Transform rotationButton;
	public Transform revertButton;
	public GameManager gameManager;
	public GameObject otherGamesButton;
	public GameObject freeCoinButton;
	public GameObject doubleCoinObject;
	public Animation questPopupAnimation;
	public GameObject recordMark;
	public GameObject settingButton;
	public GameObject coinshopButton;
	//open button black panel
	public UIButton closeOptionMenuButton;
	public UIButton closeStoreMenuButton;
	public UIButtonForArtifactOpenButton openArtifactButton;
	public UIButton closeArtifactButton;
	public UIButtonForShowCoinShop closeCoinShopButton;
	public UIButton closeCreditButton;
	public UIButton closeNewGamesButton;

	public Camera uiCamera;

	public UIButtonForControl controller;

	public Transform totalMission;
	public Transform oneMission;
	public Transform nextPoint;

	public TextMesh goldText;
	public TextMesh levelText;
	public TextMesh IdText;
	public Animation questCompassAnimation;
	public UIStoreMenu storeMenu;
	public UI2DTouchSensor storeSensor;
	public UI2DTouchSensor gameSensor;
	public Animation storeBarButtonAnimation;

	public ButtonObject giveupButton;

	public GameObject noAdsButton;
	public Transform offerwallButton;

	public SpriteRenderer leaderboardButton;
	public SpriteRenderer achievementButton;

	public Animation artifactButtonAnimation;

	public UIStoreMenu uniqueStoreMenu;

	public GameObject uniqueStoreTimer;
	public TextMesh uniqueStoreTimerText;

	public GameObject UniqueStoreObject;
	public Transform storePointer;
	public TextMesh distanceText;
	public Transform distanceMark;

	public GameObject coinShop;

	/// <summary>
	/// Seconds the unique store has been open; _UpdateTimer adds scaled Time.deltaTime only while
	/// unpaused and resets it to 0 once storeInterval (60 s) has passed.
	/// </summary>
	public float storeTimer;
	private float storeInterval = 60f;


	/// <summary>
	/// Off-screen spot used to hide objects by moving them rather than deactivating them, e.g. the
	/// unique store and the mission counters.
	/// </summary>
	public Vector2 inactivePos = new Vector2(999, 999);
	public Animation storeBar;
	public bool isGiveup;
	public bool isDied;
	/// <summary>
	/// True while a rolled unique store is on the map; SetEnergy sets it on a successful roll and
	/// _UpdateTimer clears it when the countdown ends.
	/// </summary>
	public bool isEnableStore;
	public bool isUniqueStore;
	public bool isStoreIn;
	public GameObject soldOutMark;
	public GameObject nonSoldOutObject;

	public Animation levelTextAnimation;
	//Animation for Close, Open
	public Animation minimapAnimation;
	public Animation blockPanel;
	public GameObject ForceBlock;

	public ParticleSystem detroyParticle;
	public Animation inventoryMenu;
	public UIButtonForInventoryButton invenButton;

	public UIButtonForInventoryState[] editTypeButton;
	public Transform inventoryEditScaleBar;
	/// <summary>
	/// Only the values 1 and 2 are acted on, by Update: 1 highlights the move switch and 2 the
	/// rotate switch.
	/// </summary>
	public int inventoryEditType;
	public bool inventoryCurrentState;
	public bool artifactCurrentState;
	public bool partsCurrentState;

	public Animation upgradeBarButton;
	public Animation upgradeButton;
	public Animation sellButton;
	public GameObject dictionaryButton;

	public Animation optionBarButtonAnimation;
	public static bool isUpgradeSelect;
	/// <summary>
	/// These option flags are static and mirror PlayerPrefs, where each setting is stored inverted:
	/// 0 means on and 1 means off.
	/// </summary>
	private static bool isFastGame;
	private static bool isSetting = true;
	private static bool isVibration = true;
	private static bool isMusic = true;
	private static bool isSound = true;
	public static bool isFixController;
	public static bool isLimitMissiles = true;
	public static bool isLowQuality;
	public static bool isRecordPlay;

	public Sprite[] buttonState;
	public SpriteRenderer[] optionButton;

	public static int sortingOnLayer = 1;

	public TextMesh langText;

	/// <summary>
	/// Ticks of DateTime.Now when the current stretch of play began; UIMode(true) and
	/// ControlOption(true) add the elapsed ticks to GameManager.playTime.
	/// </summary>
	public long gameStartTime;

	public CurrentEnergyBar playerCurrentEnergyBar;
	public Transform playerTotalEnergyBar;

	public bool isEnergyAlert;
	public Transform TcircleOutLine;
	public Animation circleOutLine;
	public ParticleSystem cloud;
	public TextMesh curFuelText;

	public GameObject promotionPopup;
	public Animation promotionAnim;

	public GameObject adrewardBackground;
	public GameObject adrewardMessage;
	public TextMesh adrewardText;

	public GameObject fuelObject;

	public UIButtonForInventoryState moveSwitchButton;
	public UIButtonForInventoryState rotateSwitchButton;

	public static IngameUIManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	public UIType currentType = UIType.Play;
	/// <summary>
	/// Both types start at Play, so the first ChangeUI after entering the hangar has no panel to
	/// close.
	/// </summary>
	private UIType previousType = UIType.Play;

	/// <summary>
	/// Multiplier on fuel drain; _UpdateFuel multiplies Time.deltaTime by it each frame.
	/// </summary>
	public float doubleConsumed;
	public bool isToched;
	public bool isUISelect;
	public bool isSelect;
	public bool isSelecting;

	public static bool isRotated;
	public static bool isMoved;
	private float prevDist;
	private float minute, second;
	public SpriteRenderer playerObject;
	public Animation QuitGameUI;
	/// <summary>
	/// Static gates shared with other UI scripts: onUIObject, onQuitButton and onPopup steer
	/// UpdateQuit and GiveUp, and onPopup also suppresses the end-of-run ad.
	/// </summary>
	public static bool onUIObject = false;
	public static bool onSellButton = false;
	public static bool onQuitButton = false;
	public static bool onPopup = false;
	public static bool onQuitTitle = false;
	public GameObject blackScreen;
	public ObjectBase totalDestroyCountText, oneDestroyCountText, nextPointText;
	public SpriteRenderer missionMeteor;

	public UIEndScreen endScreen;
	public ReviewPopup reviewpopup;

	private void Awake()
	{
		// Set first, because the lines below already go through Instance.
		m_instance = this;
		// With ads removed, the double-coin object shows, the no-ads button hides and the move,
		// rotate and revert buttons shift to new local positions; otherwise the double-coin object
		// stays hidden.
		if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
		{
			doubleCoinObject.SetActive(true);
			Instance.noAdsButton.SetActive(false);
			Instance.moveButton.localPosition = new Vector2(-1.3153f, -0.423f);
			Instance.rotationButton.localPosition = new Vector2(-1.119f, -0.423f);
			Instance.revertButton.localPosition = new Vector2(-0.923f, -0.423f);
		}
		else 
		{
			doubleCoinObject.SetActive(false);
			Instance.noAdsButton.SetActive(true);
		}

		uiCamera = GetComponent<Camera>();
		// Gold starts at 200 when nothing is saved; DisplayGold(0) then only refreshes the label
		// and rewrites the saved value, with no sound and no change to totalGold.
		GameManager.currentGold = PlayerPrefs.GetInt("gold", 200);
		DisplayGold(0);
		gameManager.SetMission();

		if (Social.localUser.authenticated)
		{
			achievementButton.color = Color.white;
			leaderboardButton.color = Color.white;
		}

		// Starts the play-time clock that UIMode(true) and ControlOption(true) later read.
		gameStartTime = DateTime.Now.Ticks;
	}

	/// <summary>
	/// Runs after Awake, so the loaded gold and the mission set there are already in place when the
	/// part lists are rebuilt and the saved options are applied.
	/// </summary>
	private void Start()
	{
		Instance.refreshShipChild();
		PlayerObject.Instance.checkSpecialBodyWeapons();
		questPopupAnimation.Play("HideQuestPopupAnimation");
		PlayerSprite();
		GetOption();
	}

	public void displayGoldOnlyText(int gold)
	{
		if (GameManager.currentGold > 0)
		{
			goldText.text = gold.ToString();
		}
		else
		{
			goldText.text = "0";
		}
	}

	/// <summary>
	/// Applies a gold change and persists it. A positive amount plays the coin sound and also
	/// counts toward GameManager.totalGold, a negative one plays the buy sound, and zero only
	/// refreshes. The label shows 0 for a zero or negative balance: with 50 gold, DisplayGold(-80)
	/// stores -30 but shows 0.
	/// </summary>
	public void DisplayGold(int addGold)
	{
		if (addGold > 0)
		{
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.Coin);
			GameManager.totalGold += addGold;
		}
		else if (addGold < 0)
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.Buy);

		GameManager.currentGold += addGold;

		if (GameManager.currentGold > 0)
		{
			goldText.text = GameManager.currentGold.ToString();
		}
		else
		{
			goldText.text = "0";
		}

		PlayerPrefs.SetInt("gold", (int)GameManager.currentGold);
	}

	/// <summary>
	/// Enters the hangar after a breakdown or give-up. When already in Inventory it only refreshes
	/// the sold-out mark; from Play it first pauses through UIMode(true). During the BuyParts and
	/// Die tutorial steps it lands on the shop instead of the plain inventory.
	/// </summary>
	public void restGame()
	{
		if (currentType != UIType.Inventory)
		{
			if (currentType == UIType.Play)
			{
				UIMode(true);
			}

			if (TutorialManager.Instance.curTutorial == TutorialManager.TutorialType.BuyParts ||
				TutorialManager.Instance.curTutorial == TutorialManager.TutorialType.Die)
			{
				currentType = UIType.Shop;
				storeMenu.cachedAnimation.Play("OpenStore");
				storeBarButtonAnimation.Play("SelectedButton");
			}
			else
			{
				currentType = UIType.Inventory;
				storeBarButtonAnimation.Play("UnselectedButton");

			}

			questCompassAnimation.Play("CloseQuestCompass");
			questPopupAnimation.Play("HideQuestPopupAnimation");
			// Clears the revert history and saves a fresh baseline for this hangar visit.
			RevertManager.instance.clearAlldata();
			RevertManager.instance.saveOriginData();
			fuelObject.SetActive(false);

			InventoryManager.Instance.ShowInventory(true);
			inventoryMenu.Stop();
			inventoryMenu.Play("OpenInventory");

			UIInventoryInformation.instance.closeInformation();

			// ChangeUI runs after currentType is set so that it closes the previous screen's
			// panel.
			ChangeUI();

			Instance.refreshShipChild();
			PlayerObject.Instance.checkSpecialBodyWeapons();

			// The artifact button only appears once the tutorial is past Mission3.
			if(GameManager.tutorial > (int)TutorialManager.TutorialType.Mission3)
				artifactButtonAnimation.Play("ArtifactButtonHideOpen");
			// The flag is written as 1 on both branches, so from this path the ending reward
			// coroutine starts at most once, and only if a game has already been cleared the first
			// time this check runs.
			if (PlayerPrefs.GetInt("EndingUpdateReward") == 0 && GameManager.clearGame > 0)
			{
				RewardManager.Instance.StartCoroutine("endingUpdateReward");
				PlayerPrefs.SetInt("EndingUpdateReward", 1);
			}
			else
				PlayerPrefs.SetInt("EndingUpdateReward", 1);

			// Looks for a stored push payload and starts its reward.
			RefreshPush();
		}

		// Body purchases show as sold out once totalNormalBodyCount reaches limitBodyCount; this
		// runs even when the screen did not change.
		if (ObjectManager.totalNormalBodyCount < ObjectManager.limitBodyCount)
		{
			soldOutMark.SetActive(false);
			nonSoldOutObject.SetActive(true);
		}
		else
		{
			soldOutMark.SetActive(true);
			nonSoldOutObject.SetActive(false);
		}
	}

	/// <summary>
	/// Follows the same entry path as restGame but always lands on the Shop panel and drops any
	/// upgrade selection; it leaves the revert history, the inventory menu animation and the quest
	/// widgets untouched.
	/// </summary>
	public void openShop()
	{
		if (currentType != UIType.Shop)
		{
			if (currentType == UIType.Play)
			{
				UIMode(true);
			}

			if (isUpgradeSelect)
			{
				UpgradeManager.Instance.InactiveSelector();
				isUpgradeSelect = false;
			}

			UIInventoryInformation.instance.closeInformation();

			fuelObject.SetActive(false);

			currentType = UIType.Shop;
			InventoryManager.Instance.ShowInventory(true);

			storeBarButtonAnimation.Stop();
			storeBarButtonAnimation.Play("SelectedButton");
			storeMenu.cachedAnimation.Stop();
			storeMenu.cachedAnimation.Play("OpenStore");

			ChangeUI();

			if (PlayerPrefs.GetInt("EndingUpdateReward") == 0 && GameManager.clearGame > 0)
			{
				RewardManager.Instance.StartCoroutine("endingUpdateReward");
				PlayerPrefs.SetInt("EndingUpdateReward", 1);
			}
			else
				PlayerPrefs.SetInt("EndingUpdateReward", 1);


			RefreshPush();
		}


		if (ObjectManager.totalNormalBodyCount < ObjectManager.limitBodyCount)
		{
			soldOutMark.SetActive(false);
			nonSoldOutObject.SetActive(true);
		}
		else
		{
			soldOutMark.SetActive(true);
			nonSoldOutObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the unique store panel; only when coming from Play does it also play the inventory
	/// opening and hide the quest compass and popup.
	/// </summary>
	public void ControlUniqueStore()
	{
		if (currentType != UIType.UniqueStore)
		{
			if (currentType == UIType.Play)
			{
				UIMode(true);
				inventoryMenu.Stop();
				inventoryMenu.Play("OpenInventory");

				questCompassAnimation.Play("CloseQuestCompass");
				questPopupAnimation.Play("HideQuestPopupAnimation");
			}

			fuelObject.SetActive(false);

			currentType = UIType.UniqueStore;

			UIInventoryInformation.instance.closeInformation();
			InventoryManager.Instance.ShowInventory(true);
			if (isUpgradeSelect)
			{
				UpgradeManager.Instance.InactiveSelector();
				isUpgradeSelect = false;
			}
			storeBarButtonAnimation.Play("SelectedButton");
			uniqueStoreMenu.cachedAnimation.Play("OpenStore");

			ChangeUI();
		}

		if (ObjectManager.totalNormalBodyCount < ObjectManager.limitBodyCount)
		{
			soldOutMark.SetActive(false);
			nonSoldOutObject.SetActive(true);
		}
		else
		{
			soldOutMark.SetActive(true);
			nonSoldOutObject.SetActive(false);
		}
	}


	/// <summary>
	/// Switches between flight and hangar. true pauses the game, zooms the camera to the hangar
	/// view, hides the give-up button, charges play time and unloads unused assets. false sets
	/// gameMode to Play, zooms back and rebuilds the part lists, but does not clear isGamePause.
	/// </summary>
	public void UIMode(bool isOpen)
	{
		// The offerwall button sits lower while the no-ads button is shown and higher when it is
		// hidden.
		if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
		{
			noAdsButton.SetActive(true);
			offerwallButton.localPosition = new Vector3(0.257f, -1.1300f, 0f);
		}
		else
		{
			noAdsButton.SetActive(false);
			offerwallButton.localPosition = new Vector3(0.257f, -0.7500f, 0f);
		}

		QuestManager.Instance.CheckQuest(isOpen);

		// The destination pointer's first child shows only in flight.
		DestinationManager.Instance.destinationPointer.GetChild(0).gameObject.SetActive(!isOpen);

		if (isOpen)
		{
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.StartGame);
			levelTextAnimation.Play("CloseLevelUI");
			GameManager.SetLevel();
			GameManager.ManageLevel();
			// Recentring first matters because it recomputes cameraExpend, which CameraAanim reads
			// once when it starts.
			MoveCenterPosition();
			MissileManager.Instance.InActiveMissile();

			if (GameManager.tutorial >= (int)TutorialManager.TutorialType.Start)
			{
				storeBar.Stop();
				storeBar.Play("OpenStoreBar");
			}

			GameManager.isGamePause = true;

			// A coroutine started by name can be stopped by that name, so stopping first keeps two
			// zoom runs from fighting over orthographicSize.
			StopCoroutine("CameraAanim");
			StartCoroutine ("CameraAanim", false);

			GameManager.gameMode = GameManager.GameMode.UI;
			if (giveupButton.currentState == ButtonObject.ObjectState.Active)
			{
				giveupButton.SetState(ButtonObject.ObjectState.Inactive);
				giveupButton.cachedAnimation.Play("CloseGiveUpButton");
			}

			// Adds the ticks since gameStartTime to playTime and restarts the clock.
			GameManager.playTime += DateTime.Now.Ticks - gameStartTime;
			gameStartTime = DateTime.Now.Ticks;
			NS_GameCenterManager.Instance.SaveAchievement();

			//Timer
			if (isEnableStore)
			{
				// The timer animates only when it is not already resting at that side's x
				// position: 2 when closed, -0.19 when open.
				if (uniqueStoreTimer.transform.localPosition.x != 2f)
					uniqueStoreTimer.GetComponent<Animation>().Play("CloseTimer");
			}

			Resources.UnloadUnusedAssets();

		}
		else
		{
			AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.resumeGame);

			if (GameManager.tutorial >= (int)TutorialManager.TutorialType.Start)
			{
				storeBar.Stop();
				storeBar.Play("CloseStoreBar");
			}
			MoveCenterPosition();

			StopCoroutine("CameraAanim");
			StartCoroutine ("CameraAanim", true);

			GameManager.gameMode = GameManager.GameMode.Play;
			refreshShipChild();
			MeteorManager.Instance.SearchNearMeteor();

			if (GameManager.tutorial >= (int)TutorialManager.TutorialType.Mission3)
				levelTextAnimation.Play("OpenLevelUI");

			if (isEnableStore)
			{
				if (uniqueStoreTimer.transform.localPosition.x != -0.19f)
					uniqueStoreTimer.GetComponent<Animation>().Play("OpenTimer");
			}

			isUniqueStore = false;

		}
	}

	/// <summary>
	/// Rebuilds PlayerObject's guns and bodys from PartManager.parts. The base gun goes first when
	/// CheckBaseGun allows it, then each weapon and body part in list order, and null entries are
	/// skipped. gunCount therefore includes the base gun: a base gun plus two weapon parts gives 3.
	/// </summary>
	public void refreshShipChild()
	{

		PlayerObject.Instance.guns.Clear();
		if (PartManager.Instance.CheckBaseGun())
		{
			PlayerObject.Instance.guns.Add(PlayerObject.Instance.baseGun);
		}
		PlayerObject.Instance.bodys.Clear();
		for (int i = 0; i < PartManager.Instance.parts.Count; i++)
		{
			PartObject Part = PartManager.Instance.parts[i];
			if (Part != null)
			{
				if (Part.partData.type == PartData.PartType.Weapon)
				{
					PlayerObject.Instance.guns.Add(Part.GetComponent<WeaponObject>());
				}
				else if (Part.partData.type == PartData.PartType.Body)
				{
					PlayerObject.Instance.bodys.Add(Part.GetComponent<BodyObject>());
				}
			}
		}

		PlayerObject.Instance.gunCount = PlayerObject.Instance.guns.Count;

		PlayerObject.Instance.CalculateBodySpeed();
	}

	/// <summary>
	/// Centres the ship's body parts on its pivot and measures their spread for the camera zoom.
	/// Rotation is zeroed while measuring, so offsets are taken in the unrotated frame, and is
	/// restored afterwards.
	/// </summary>
	public void MoveCenterPosition()
	{
		Quaternion rot = PlayerObject.Instance.spaceship.localRotation;
		PlayerObject.Instance.spaceShipCenterPivot.localPosition = Vector2.zero;
		PlayerObject.Instance.spaceship.localRotation = Quaternion.identity;

		Vector2 pos = Vector2.zero;
		float xmin = 0;
		float xmax = 0;
		float ymin = 0;
		float ymax = 0;

		// Skips the part at index 0 and counts only Body parts; the bounds start at 0, so the box
		// always contains the ship's own origin.
		for(int i = 0; i < PartManager.Instance.parts.Count; i++)
		{
			if (i != 0) {
				PartObject part = PartManager.Instance.parts[i];

				if (part.partData.type == PartData.PartType.Body) {
					Vector2 dif = part.cachedTransform.position - PlayerObject.Instance.spaceship.position;
					
					if (dif.x > xmax)
					{
						xmax = dif.x;
					}
					else if (dif.x < xmin)
					{
						xmin = dif.x;
					}
					
					if (dif.y > ymax)
					{
						ymax = dif.y;
					}
					else if (dif.y < ymin)
					{
						ymin = dif.y;
					}
				}
			}
		}

		// Example: body offsets at x -1 and 2 and y 0 and 1 give a cameraExpend of 3 + 1 = 4 and
		// move the pivot to (-0.5, -0.5).
		cameraExpend = (xmax - xmin) + (ymax - ymin); 

		PlayerObject.Instance.spaceship.localRotation = rot;
		pos = new Vector2(-(xmin + xmax) / 2f, -(ymin + ymax) / 2f);
		PlayerObject.Instance.spaceShipCenterPivot.localPosition = pos;
	}

	/// <summary>
	/// With isDestroy set, unpausing is delayed by the DestroyParticle coroutine. Otherwise it is
	/// immediate, and the give-up button appears only after tutorial step 14.
	/// </summary>
	public void ResumeGame(bool isDestroy = false)
	{
		PlayerObject.Instance.checkSpecialBodyWeapons();
		if (isDestroy)
		{
			StartCoroutine("DestroyParticle");
			MissileManager.Instance.ChangeLightningOn(false);
		}
		else
		{
			MissileManager.Instance.ChangeLightningOn(false);
			if (giveupButton.currentState == ButtonObject.ObjectState.Inactive && GameManager.tutorial >= (int)TutorialManager.TutorialType.Rest)
			{
				giveupButton.SetState(ButtonObject.ObjectState.Active);
				giveupButton.cachedAnimation.Play("OpenGiveUpButton");
			}
			GameManager.isGamePause = false;
		}
	}

	/// <summary>
	/// Runs half a second after ResumeGame(true). Unless giving up, it plays the destroy burst and
	/// clears meteors near the ship, then unpauses. It re-shows the give-up button without the
	/// tutorial check of ResumeGame's immediate path and resets the crash, give-up and died flags.
	/// </summary>
	IEnumerator DestroyParticle()
	{
		yield return new WaitForSeconds (0.5f);
		if (!isGiveup)
		{
			detroyParticle.Play ();
			MeteorManager.Instance.DestroyNearMeteor (isGiveup);
		}
		if (isGiveup || PlayerObject.Instance.isCrash)
		{
			isGiveup = true;
		}
		else
		{
			isGiveup = false;
		}
		GameManager.isGamePause = false;
		if (giveupButton.currentState == ButtonObject.ObjectState.Inactive)
		{
			giveupButton.SetState(ButtonObject.ObjectState.Active);
			giveupButton.cachedAnimation.Play("OpenGiveUpButton");
		}
		PlayerObject.Instance.isCrash = false;
		isGiveup = false;
		isDied = false;
	}

	/// <summary>
	/// Closes the panel belonging to previousType when currentType differs, then records
	/// currentType as previous, so callers must set currentType first. Leaving Shop or UniqueStore
	/// for Play keeps the store-bar button as it is, and each close clears isSelect; leaving Play,
	/// Main or Upgrade closes nothing.
	/// </summary>
	public void ChangeUI()
	{
		if (currentType != previousType)
		{
			switch (previousType)
			{
				case UIType.Shop:
					if (currentType != UIType.Play)
					{
						storeBarButtonAnimation.Stop();
						storeBarButtonAnimation.Play("UnselectedButton");
					}

					storeMenu.cachedAnimation.Stop();

					storeMenu.cachedAnimation.Play("CloseStore");
					isSelect = false;
					break;
				case UIType.Inventory:
					isSelect = false;
					break;
				case UIType.UniqueStore:
					if (currentType != UIType.Play)
					{
						storeBarButtonAnimation.Stop();
						storeBarButtonAnimation.Play("UnselectedButton");
					}

					UIInventoryInformation.instance.closeInformation();
					uniqueStoreMenu.cachedAnimation.Stop();

					uniqueStoreMenu.cachedAnimation.Play("CloseStore");
					isSelect = false;
					break;

				default:
					break;
			}
			previousType = currentType;
		}
	}

	/// <summary>
	/// Enters or returns to the plain inventory view and does nothing if it is already showing.
	/// </summary>
	public void ControlInventory()
	{
		if (currentType != UIType.Inventory)
		{
			if (currentType == UIType.Play)
			{
				UIMode(true);
			}

			InventoryManager.Instance.ShowInventory(true);
			storeBarButtonAnimation.Play("SelectedButton");

			currentType = UIType.Inventory;
			ChangeUI();
		}
	}

	public void ChangeInventoryState(bool state)
	{
		inventoryCurrentState = state;
	}

	public void ChangeArtifactState(bool state)
	{
		artifactCurrentState = state;
	}

	public void ChangePartsState(bool state)
	{
		partsCurrentState = state;
	}

	public void TutorialControlUpgrade()
	{
	}
	/// <summary>
	/// Opens or closes the option menu. In flight the game stays paused while the menu is open, and
	/// the controller is released so no held input carries over. Play time is charged on open and
	/// the clock restarts on close, so time spent in the menu is left out.
	/// </summary>
	public void ControlOption(bool show)
	{
		if (Instance.currentType == UIType.Play)
		{
			GameManager.isGamePause = show;
			Instance.controller.OnPress(false, Vector2.zero);
		}

		if (show)
		{
			GameManager.playTime += DateTime.Now.Ticks - gameStartTime;
			optionBarButtonAnimation.Stop();
			optionBarButtonAnimation.Play("SelectedButton");
			UIOptionMenu.Instance.cachedAnimation.Stop();
			UIOptionMenu.Instance.cachedAnimation.Play("OpenOptionMenu");
			promotionAnim.Play("OpenMoreGame");
			isSetting = true;
			// UIOptionMenu.Set takes an option index and 0 for the on sprite or 1 for the off
			// sprite.
			UIOptionMenu.Instance.Set(0, 0);
		}
		else
		{
			gameStartTime = DateTime.Now.Ticks;
			optionBarButtonAnimation.Stop();
			optionBarButtonAnimation.Play("UnselectedButton");
			UIOptionMenu.Instance.cachedAnimation.Stop();
			UIOptionMenu.Instance.cachedAnimation.Play("CloseOptionMenu");
			promotionAnim.Play("CloseMoreGame");
		}

		onUIObject = show;
		blackScreen.SetActive(show);
		ChangeArtifactState(show);
	}

	public void OptionSpriteSet(int option, int active)
	{
	}

	/// <summary>
	/// Loads each saved option, applies its effect and syncs the menu sprites. Because values are
	/// stored inverted, the defaults leave fast game, fixed controller and low quality off, and
	/// music, sound, vibration and the missile limit on.
	/// </summary>
	public void GetOption()
	{
		isSetting = true;
		UIOptionMenu.Instance.Set(0, isSetting ? 0 : 1);

		isFastGame = PlayerPrefs.GetInt("fastgame", 1) == 0 ? true : false;
		// Fast game speeds the whole game clock to 1.5x through Time.timeScale.
		Time.timeScale = isFastGame ? 1.5f : 1f;
		UIOptionMenu.Instance.Set(2, isFastGame ? 0 : 1);

		isMusic = PlayerPrefs.GetInt("music", 0) == 0 ? true : false;
		UIOptionMenu.Instance.Set(3, isMusic ? 0 : 1);

		isSound = PlayerPrefs.GetInt("sound", 0) == 0 ? true : false;
		UIOptionMenu.Instance.Set(4, isSound ? 0 : 1);

		isVibration = PlayerPrefs.GetInt("vibration", 0) == 0 ? true : false;
		UIOptionMenu.Instance.Set(5, isVibration ? 0 : 1);

		isFixController = PlayerPrefs.GetInt("fixcontroller", 1) == 0 ? true : false;
		UIOptionMenu.Instance.Set(6, isFixController ? 0 : 1);

		isLowQuality = PlayerPrefs.GetInt("lowquality", 1) == 0 ? true : false;
		isLimitMissiles = PlayerPrefs.GetInt("InsaneMode", 0) == 0 ? true : false;

		// Indices 9 to 11 form three exclusive presets: 9 is low quality with limited missiles, 10
		// is normal quality with limited missiles and 11 is normal quality without the limit. A
		// saved combination of low quality without the limit lights none of them.
		UIOptionMenu.Instance.Set(9, isLowQuality && isLimitMissiles ? 0 : 1);
		UIOptionMenu.Instance.Set(10, !isLowQuality && isLimitMissiles ? 0 : 1);
		UIOptionMenu.Instance.Set(11, !isLowQuality && !isLimitMissiles ? 0 : 1);

		// Quality level 1 means low and 0 normal; limiting missiles also raises fixedDeltaTime
		// from 0.02 to 0.04 s, cutting physics steps from 50 to 25 per second.
		if (isLowQuality)
		{
			QualitySettings.SetQualityLevel(1, true);
		}
		else
		{
			QualitySettings.SetQualityLevel(0, true);
		}

		if (isLimitMissiles)
		{
			Time.fixedDeltaTime = 0.04f;
		}
		else
		{
			Time.fixedDeltaTime = 0.02f;
		}

		// A recording never carries over from an earlier session; RecordingStopped is hooked so
		// that a stopped recording opens the sharing dialog.
		Everyplay.RecordingStopped += RecordingStopped;
		isRecordPlay = false;
		UIOptionMenu.Instance.Set(12, isRecordPlay ? 0 : 1);
	}

	/// <summary>
	/// Toggles or sets one option by menu index, applies its effect, saves it inverted and updates
	/// its sprite. 7 and 8 step the language down and up, 9 to 11 pick a preset and 12 toggles
	/// recording; any other index only sets its sprite to on.
	/// </summary>
	public void SetOption(int option)
	{
		bool isOn = true;
		switch (option)
		{
			case 0:
				isSetting = !isSetting;
				isOn = isSetting;
				break;
			case 2:
				isFastGame = !isFastGame;
				isOn = isFastGame;

				Time.timeScale = isFastGame ? 1.5f : 1f;
				PlayerPrefs.SetInt("fastgame", isFastGame ? 0 : 1);
				break;
			case 3:
				isMusic = !isMusic;
				isOn = isMusic;
				if (isMusic)
				{
					AudioManager.Instance.PlayMusic();
				}
				else
				{
					AudioManager.Instance.MuteMusic();
				}

				PlayerPrefs.SetInt("music", isMusic ? 0 : 1);
				break;
			case 4:
				isSound = !isSound;
				isOn = isSound;
				if (isSound)
				{
					AudioManager.Instance.Play();
				}
				else
				{
					AudioManager.Instance.Mute();
				}

				PlayerPrefs.SetInt("sound", isSound ? 0 : 1);
				break;
			case 5:
				isVibration = !isVibration;
				isOn = isVibration;
				PlayerPrefs.SetInt("vibration", isVibration ? 0 : 1);
				break;
			case 6:
				isFixController = !isFixController;
				isOn = isFixController;

				PlayerPrefs.SetInt("fixcontroller", isFixController ? 0 : 1);
				break;
			case 7:
				// Language stepping wraps from Korean down to Japanese and from Japanese up to
				// Korean, which relies on those two being the ends of the I18NLanguage order.
				// Labels, level text and quest text are refreshed before the choice is saved.
				if (I18NTexts.currentLanguage == I18NLanguage.Korean)
				{
					I18NTexts.currentLanguage = I18NLanguage.Japanese;
				}
				else
				{
					I18NTexts.currentLanguage -= 1;
				}
				UII18NLabel.NotifyAll();
				GameManager.SetLevel();
				QuestManager.Instance.StartCoroutine(QuestManager.Instance.QuestCal(true));
				QuestManager.Instance.ReportProgress(QuestManager.Instance.currentQuestType, 0);
				PlayerPrefs.SetInt("Language", (int)I18NTexts.currentLanguage);
				break;
			case 8:
				if (I18NTexts.currentLanguage == I18NLanguage.Japanese)
				{
					I18NTexts.currentLanguage = I18NLanguage.Korean;
				}
				else
				{
					I18NTexts.currentLanguage += 1;
				}
				UII18NLabel.NotifyAll();
				GameManager.SetLevel();
				QuestManager.Instance.StartCoroutine(QuestManager.Instance.QuestCal(true));
				QuestManager.Instance.ReportProgress(QuestManager.Instance.currentQuestType, 0);
				PlayerPrefs.SetInt("Language", (int)I18NTexts.currentLanguage);
				break;
			case 9:
			case 10:
			case 11:
				// MissileManager's Start is rerun as a coroutine after the quality and physics
				// settings change.
				isLowQuality = option == 9;
				isLimitMissiles = option == 9 || option == 10;
				if (isLowQuality)
				{
					QualitySettings.SetQualityLevel(1, true);
				}
				else
				{
					QualitySettings.SetQualityLevel(0, true);
				}

				if (isLimitMissiles)
				{
					Time.fixedDeltaTime = 0.04f;
				}
				else
				{
					Time.fixedDeltaTime = 0.02f;
				}

				isOn = true;
				PlayerPrefs.SetInt("lowquality", isLowQuality ? 0 : 1);
				PlayerPrefs.SetInt("InsaneMode", isLimitMissiles ? 0 : 1);

				MissileManager.Instance.StartCoroutine("Start");

				break;
			case 12:
				isRecordPlay = !isRecordPlay;
				isOn = isRecordPlay;
				recordMark.SetActive(isOn);
				if (isOn)
				{
					Everyplay.StartRecording();
					// Recording is capped at three minutes. The deadline is saved as ticks, Update
					// calls SetOption(12) to stop once it passes, and stopping writes 0 back.
					PlayerPrefs.SetString("RecordLimitTimer", DateTime.Now.AddMinutes(3).Ticks.ToString());
				}
				else
				{
					Everyplay.StopRecording();
					PlayerPrefs.SetString("RecordLimitTimer", "0");
				}
				break;
			default:
				break;
		}

		// A preset refreshes all three sprites so only the chosen one shows as on; the language
		// steps update no sprite.
		if (option == 9 || option == 10 || option == 11)
		{
			UIOptionMenu.Instance.Set(9, option == 9 ? 0 : 1);
			UIOptionMenu.Instance.Set(10, option == 10 ? 0 : 1);
			UIOptionMenu.Instance.Set(11, option == 11 ? 0 : 1);
		}
		else if (option != 7 && option != 8)
		{
			UIOptionMenu.Instance.Set(option, isOn ? 0 : 1);
		}
	}

	/// <summary>
	/// Names the clip clear count plus one, a dash, then the level: clearGame 1 at level 4 gives
	/// 2-4.
	/// </summary>
	void RecordingStopped()
	{
		Everyplay.SetMetadata("level_name", (GameManager.clearGame + 1) + "-" + GameManager.level);
		Everyplay.ShowSharingModal();
	}

	/// <summary>
	/// Leaves the hangar for flight. The ship layout is saved and the inventory sent before
	/// currentType becomes Play; UIMode(false) then restores the flight camera and ChangeUI closes
	/// whatever panel was open. isGamePause is not cleared here.
	/// </summary>
	public void startGame()
	{
		if (currentType != UIType.Play)
		{
			UpgradeManager.Instance.InactiveSelector();
			isUpgradeSelect = false;

			questCompassAnimation.Play("OpenQuestCompass");
			questPopupAnimation.Play("HideToOpenQuestPopup");
			RevertManager.instance.clearAlldata();
			fuelObject.SetActive(true);

			storeBarButtonAnimation.Play("SelectedButton");
			inventoryMenu.Stop();
			inventoryMenu.Play("CloseInventory");

			artifactButtonAnimation.Play("ArtifactButtonHide");

			PartManager.Instance.SaveSpaceShip();
			ObjectManager.Instance.SendInventory();
			currentType = UIType.Play;
			Instance.DragDoubleSpeed(1f);
			UIMode(false);
			UIInventoryInformation.instance.closeInformation();
			ChangeUI();
			TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Start);

		}
	}

	/// <summary>
	/// Drops from the store back to the plain inventory; from Play it does nothing.
	/// </summary>
	public void closeShop()
	{
		if (currentType != UIType.Play)
		{
			currentType = UIType.Inventory;
			ChangeUI();
		}
	}

	public void OpenUI(UIType type)
	{
		switch (type)
		{
			case UIType.Shop:
				break;
			case UIType.Inventory:
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Shows the fuel level and runs the breakdown once it reaches zero. During the tutorial fuel
	/// is pinned to 30 at FuelItem2 and to 100 at any step before Upgrade, so it cannot run dry
	/// there.
	/// </summary>
	public void SetEnergy(float current, float total)
	{
		if (GameManager.tutorial == (int)TutorialManager.TutorialType.FuelItem2)
		{
			PlayerObject.Instance.currentEnergy = 30;
			current = 30;
		}
		else if (GameManager.tutorial < (int)TutorialManager.TutorialType.Upgrade)
		{
			PlayerObject.Instance.currentEnergy = 100;
			current = 100;
		}

		// Breakdown: counts a play and resets mission progress unless the next point is unlocked,
		// then plays the signal and cloud effects.
		if (current <= 0)
		{
			curFuelText.text = "0/" + (int)total;
			GameManager.playCount++;
			TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Mission3);
			if (!GameManager.isNextPoint)
			{
				GameManager.destroyCount = 0;
				GameManager.isMissionClear = false;
				GameManager.isDestinationUnLock = false;
				GameManager.ManageLevel();
			}

			PlayerObject.Instance.checkSpecialBodyWeapons();
			circleOutLine.Play("Signal");
			cloud.Play();
			WarningManager.Instance.WarningReset();
			isGiveup = false;
			isDied = true;


			// The unique-store roll passes when Util.Rand(0, 100) falls below 20 plus the artifact
			// bonus. A store already on the map keeps its position and list, while a new one is
			// placed up to 20 units from the ship on each axis. storeTimer is not reset here, so
			// an open store keeps counting down.
			if (Util.Rand(0, 100) < 20 + ArtifactManager.m_UniqueStorePersentUp)
			{
				if (!isEnableStore)
				{
					Vector2 pos = PlayerObject.Instance.spaceship.position;

					float x = pos.x + Util.RandFloat(-20f, 20f);
					float y = pos.y + Util.RandFloat(-20f, 20f);

					UniqueStoreObject.transform.localPosition = new Vector3(x, y, 0);
					uniqueStoreMenu.SetUniqueStoreList();
				}
				isEnableStore = true;

			}

			AudioManager.Instance.PlaySFX(AudioManager.SFXType.Breakdown);
			// restGame runs first, then fuel is recalculated and filled to the full total for the
			// next flight.
			restGame();
			PlayerObject.Instance.CalculateEnergy();
			PlayerObject.Instance.currentEnergy = PlayerObject.Instance.totalEnergy;
			playerCurrentEnergyBar.Set(1f);
			isEnergyAlert = false;

			// From level 3 on the review popup may open; it sets onPopup, which skips the ad check
			// below.
			if(GameManager.level > 2)
				ShowReview();

			if (onPopup == false && PlayerPrefs.GetInt("RemoveAds", 0) == 0)
			{ 
				AnalyzeManager.retention(AnalyzeManager.CategoryType.Advertisement, AnalyzeManager.ActionType.seeAdsVideo);

				// An ad plays on every third breakdown, e.g. playCount 3, 6 and 9.
				if (GameManager.playCount % 3 == 0)
				{
					AdsPlay();
				}
			}



		}
		else
		{
			// While fuel remains, the effects are cleared and whole units shown: 45.6 of 100 shows
			// 45/100 with the bar at 0.456.
			circleOutLine.Stop("Signal");
			if (cloud.isPlaying)
			{
				cloud.Stop();
			}
			isSelect = false;
			TcircleOutLine.localScale = Vector3.zero;
			curFuelText.text = (int)current + "/" + (int)total;
			playerCurrentEnergyBar.Set(current / total);
		}
	}

	/// <summary>
	/// Shows the endGame placement only when it is ready, and starts the reward only when the
	/// viewer finishes it, not when it is skipped or fails.
	/// </summary>
	private void AdsPlay()
	{
		if (Advertisement.isReady("endGame"))
			Advertisement.Show("endGame", new ShowOptions
			{
				pause = true,
				resultCallback = result =>
				{
					if (result == ShowResult.Finished)
					{
						StartCoroutine(AdReward());
					}
				}
			});
	}

	/// <summary>
	/// Shows the thanks message and a coin burst, then pays (level + clearGame * 7) * 1000 gold two
	/// seconds later: level 3 with clearGame 1 gives 10000. onUIObject stays true meanwhile, which
	/// blocks GiveUp and the Escape quit path, and the revert baseline is retaken after payment.
	/// </summary>
	public IEnumerator AdReward(int reward = 300, string textID = "UI_ADS_THANKS")
	{
		yield return new WaitForSeconds(0.5f);
		adrewardMessage.SetActive(true);
		adrewardBackground.SetActive(true);
		onUIObject = true;

		CoinManager.Instance.SetCoin(PlayerObject.Instance.cachedTransform.position, 30, true);

		adrewardText.text = I18NTexts.Get(adrewardText, textID, (GameManager.level + GameManager.clearGame * 7) * 1000);

		yield return new WaitForSeconds(2f);
		onUIObject = false;
		DisplayGold((GameManager.level + GameManager.clearGame * 7) * 1000);
		RevertManager.instance.clearAlldata();
		RevertManager.instance.saveOriginData();
		adrewardBackground.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		adrewardMessage.SetActive(false);
	}

	/// <summary>
	/// Inspector context-menu entry; it fills the item list first because ControlUniqueStore only
	/// opens the panel.
	/// </summary>
	[ContextMenu("OpenUniqueShop")]
	public void ForceOpenUniqueStore()
	{
		uniqueStoreMenu.SetUniqueStoreList();
		ControlUniqueStore();
	}

	void Update()
	{
		if (currentType != UIType.Play)
		{
			// Highlights the switch that matches inventoryEditType and gives the other one the
			// unclicked sprite and a blue icon.
			if (inventoryEditType == 1)
			{
				moveSwitchButton.buttonImage.sprite = ResourcesManager.instance.zoomClick;
				rotateSwitchButton.buttonImage.sprite = ResourcesManager.instance.zoomNonClick;
				moveSwitchButton.icon.color = Color.white;
				rotateSwitchButton.icon.color = new Color(0f / 255f, 155f / 255f, 254f / 255f);
			}
			else if(inventoryEditType == 2)
			{
				rotateSwitchButton.buttonImage.sprite = ResourcesManager.instance.zoomClick;
				moveSwitchButton.buttonImage.sprite = ResourcesManager.instance.zoomNonClick;
				rotateSwitchButton.icon.color = Color.white;
				moveSwitchButton.icon.color = new Color(0f / 255f, 155f / 255f, 254f / 255f);
			}
		}

		// Artifacts and the unique-store countdown advance only while unpaused, and the fuel
		// readout hides during pause.
		if (GameManager.isGamePause)
		{
			fuelObject.SetActive(false);
		}
		else
		{
			ArtifactManager.Instance.ActiveArtifact();
			fuelObject.SetActive(true);
			_UpdateTimer();
		}

		// _UpdateFuel returns at once while paused; UpdateQuit checks the Escape key every frame.
		_UpdateFuel();
		UpdateQuit();

		// Stops a recording once its saved three-minute deadline has passed.
		if (Everyplay.IsRecording())
		{
			if (Int64.Parse(PlayerPrefs.GetString("RecordLimitTimer", "0")) <= DateTime.Now.Ticks)
			{
				SetOption(12);
			}
		}
	}

	public void spaceShipState(bool rotate, bool move)
	{
		isRotated = rotate;
		isMoved = move;

	}

	public void DragDoubleSpeed(float consume)
	{
		doubleConsumed = 1f;
	}

	public void ObjectSelecting(bool isSelect)
	{

		isSelecting = isSelect;

	}

	public void ObjectSelected(bool isSelected)
	{
		isSelect = isSelected;
	}

	public void UIButtonSelected(bool isSelected)
	{
		isUISelect = isSelected;
	}

	public void TouchMovedOn(bool isTouch)
	{
		isToched = isTouch;
	}

	/// <summary>
	/// Counts down the unique store. After storeInterval seconds it closes the timer and parks the
	/// store at inactivePos. Otherwise it rewrites the minutes:seconds label: storeTimer 15.3
	/// leaves 44.7 and shows 0:45, because the two-digit format rounds.
	/// </summary>
	void _UpdateTimer()
	{
		if (!isEnableStore)
		{
			return;
		}

		storeTimer += Time.deltaTime;
		if(storeTimer > storeInterval)
		{
			storeTimer = 0f;
			isEnableStore = false;
			uniqueStoreTimer.GetComponent<Animation>().Play("CloseTimer");
			UniqueStoreObject.transform.localPosition = inactivePos;

		}
		else if((storeInterval - storeTimer)%60 != second)
		{
			minute = (storeInterval - storeTimer) / 60;
			second = (storeInterval - storeTimer)%60;
			uniqueStoreTimerText.text = string.Format("{0:0}:{1:00}", (int)minute, Mathf.Clamp(second, 0, 59));

			Vector2 dif = UniqueStoreObject.transform.position - PlayerObject.Instance.cachedTransform.position;
			float dist = Vector2.Distance(PlayerObject.Instance.cachedTransform.position, UniqueStoreObject.transform.position);


			// Within 4 units the pointer is left as it is. Farther away it turns toward the store
			// while distanceMark counter-rotates to stay level: an offset of (3, 4) gives 53.13
			// degrees and 5.0km.
			if (dist >= 4)
			{
				isStoreIn = false;
				float atan = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;

				storePointer.localRotation = Quaternion.Euler(new Vector3(0, 0, atan));
				distanceMark.localRotation = Quaternion.Euler(new Vector3(0, 0, -atan));

				float currentDist = Vector2.Distance(PlayerObject.Instance.cachedTransform.position, UniqueStoreObject.transform.position);

				if(prevDist != currentDist)
				{
					prevDist = currentDist;
					distanceText.text = string.Format("{0:F1}km", currentDist);

				}

			}
		}

	}

	/// <summary>
	/// Picks the ship sprite by the saved clear count: counts 0 to 6 use the matching index and any
	/// higher count uses index 7.
	/// </summary>
	public void PlayerSprite()
	{
		switch (PlayerPrefs.GetInt("GameClearCount", 0))
		{
			case 0:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[0];
				break;
			case 1:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[1];
				break;
			case 2:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[2];
				break;
			case 3:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[3];
				break;
			case 4:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[4];
				break;
			case 5:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[5];
				break;
			case 6:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[6];
				break;
			default:
				playerObject.sprite = UpgradeManager.Instance.spaceshipSprite[7];
				break;
		}
	}

	/// <summary>
	/// Drains fuel by Time.deltaTime * doubleConsumed per frame, one unit per scaled second at a
	/// multiplier of 1. The warning fires at 10% or less, checked before this frame's drain (10 of
	/// 100 warns), and SetEnergy then handles the display and the breakdown.
	/// </summary>
	void _UpdateFuel()
	{
		if (GameManager.isGamePause || PlayerObject.Instance == null)
			return;

		if (PlayerObject.Instance.currentEnergy >= PlayerObject.Instance.totalEnergy)
		{
			PlayerObject.Instance.currentEnergy = PlayerObject.Instance.totalEnergy;
		}

		if (PlayerObject.Instance.currentEnergy / PlayerObject.Instance.totalEnergy <= 0.1f)
		{
			WarningManager.Instance.EnergyWarning();
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.FuelWarning, false);
		}
		else
		{
			WarningManager.Instance.WarningReset();
		}

		PlayerObject.Instance.currentEnergy -= Time.deltaTime * doubleConsumed;

		SetEnergy(PlayerObject.Instance.currentEnergy, PlayerObject.Instance.totalEnergy);
	}

	/// <summary>
	/// Handles the Escape key only while onQuitTitle is set, isSelecting is false and no popup is
	/// up. It closes the topmost layer first: credits, the new-games popup, the coin shop, the
	/// store, the artifact dictionary, then the option menu. Panels count as open by their slid-in
	/// positions: the coin shop and option menu above y -2, the store left of x 2. With nothing
	/// open, Escape opens the quit dialog when paused or gives up in flight; a second press closes
	/// the dialog.
	/// </summary>
	public void UpdateQuit()
	{
		if (onQuitTitle == false)
		{
			return;
		}

		if (isSelecting == true)
		{
			return;
		}

		if (onPopup == true)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (UIEndScreen.Instance.isCrediShow)
			{
				UIEndScreen.Instance.CreditShowSkip();
			}
			else if (promotionPopup.activeSelf)
			{
				closeNewGamesButton.OnClick();
			}
			else if (coinShop.transform.position.y > -2f)
			{
				closeCoinShopButton.OnClick();
			}
			else if (storeMenu.transform.position.x < 2f)
			{
				closeStoreMenuButton.OnClick();
			}
			else if (openArtifactButton.openArtifactDictionary.gameObject.activeSelf && artifactCurrentState == true)
			{
				closeArtifactButton.OnClick();
			}
			else if (UIOptionMenu.Instance.transform.position.y > -2f)
			{
				ControlOption(false);
			}
			else if (onUIObject == false && onQuitButton == false && onPopup == false)
			{
				if (partsCurrentState == false && artifactCurrentState == false)
				{
					if (GameManager.isGamePause == true)
					{
						QuitGameUI.Play("OpenOptionMenu");
						blackScreen.SetActive(true);
						UIObjectSelected(true);
						UIQuitSelected(true);
					}
					else if (GameManager.isGamePause == false)
					{
						GiveUp();
					}
				}
			}
			else if (onUIObject == true && onQuitButton == true && onPopup == false && partsCurrentState == false && artifactCurrentState == false)
			{
				CloseGameQuitUI();
				UIObjectSelected(false);
				UIQuitSelected(false);
			}
			else if (partsCurrentState == true)
			{
				UIButtonForPartsCloseButton.Instance.UIPartsClose();
			}
		}
	}

	/// <summary>
	/// Gives up the run and opens the hangar (the back key in flight, the give-up button); nothing
	/// happens while paused, on a UI object, during a reward or a tutorial mission.
	/// </summary>
	public void GiveUp()
	{
		if (GameManager.isGamePause == true)
		{
			return;
		}
		else if (onUIObject == true)
		{
			return;
		}
		else if (RewardManager.Instance.isReward == true)
		{
			return;
		}
		else if (TutorialManager.Instance.isMissionState == true)
		{
			return;
		}
		else if (TutorialManager.Instance.isMissionClear == true)
		{
			return;
		}

		PlayerObject.Instance.checkSpecialBodyWeapons();

		Instance.restGame();
		WarningManager.Instance.WarningReset();
		Instance.isEnergyAlert = false;
		// isGiveup makes DestroyParticle skip the meteor burst on the next ResumeGame(true).
		Instance.isGiveup = true;
		TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Rest);
	}

	public void CloseGameQuitUI()
	{
		QuitGameUI.Play("CloseOptionMenu");
		blackScreen.SetActive(false);
		UIObjectSelected(false);
		UIQuitSelected(false);
	}

	public void UIObjectSelected(bool select)
	{
		onUIObject = select;
	}

	public void UISellSelected(bool sellButtonSelect)
	{
		onSellButton = sellButtonSelect;
	}

	public void UIQuitSelected(bool quitButtonSelect)
	{
		onQuitButton = quitButtonSelect;
	}

	/// <summary>
	/// The Home key jumps to the shop and redraws the energy bar as full without changing
	/// currentEnergy.
	/// </summary>
	public void _UpdateTestMode()
	{
		if(Input.GetKeyDown(KeyCode.Home))
		{
			openShop();
			playerCurrentEnergyBar.Set(1f);
			isEnergyAlert = false;
		}
	}

	/// <summary>
	/// On clear, advances three tutorial steps and swaps the mission counter for the next-point
	/// marker; otherwise shows count against a target of level * 200, e.g. 150/600 at level 3.
	/// </summary>
	public void SetDestroyCount(int count, bool isClear)
	{

		if(isClear)
		{
			TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Mission3);
			TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Die);
			TutorialManager.Instance.TutorialStep(TutorialManager.TutorialType.Wait);
			nextPoint.localPosition = Vector2.zero;
			totalMission.localPosition = inactivePos;
		}
		else
		{
			nextPoint.localPosition = inactivePos;
			totalDestroyCountText.cachedTextMesh.text = I18NTexts.Get(totalDestroyCountText.cachedTextMesh, "UI_DESTROY", count + "/" + (GameManager.level * 200));
		}
	}

	private void SetMinimap(bool isOpen)
	{
		if(!isMusic)
		{
			return;
		}

		if(isOpen)
		{
			minimapAnimation.Stop();
			minimapAnimation.Play("OpenMinimap");

		}
		else
		{
			minimapAnimation.Stop();
			minimapAnimation.Play("CloseMinimap");
		}
	}

	/// <summary>
	/// Opens the review popup unless the saved review flag is 1; setting onPopup and onUIObject
	/// blocks Escape handling, GiveUp and the end-of-run ad.
	/// </summary>
	public void ShowReview()
	{
		if (PlayerPrefs.GetInt("review", 0) == 1)
		{
			return;
		}

		onPopup = true;
		onUIObject = true;
		blackScreen.SetActive(true);

		reviewpopup.cachedAnimation.Play("OpenOptionMenu");
    }

		/// <summary>
		/// curve shapes the zoom over CameraAanim's run.
		/// </summary>
		public AnimationCurve curve;
		public AnimationCurve curve2;
		/// <summary>
		/// cameraExpend is the body spread measured by MoveCenterPosition; expendApply is the extra
		/// zoom CameraAanim derives from it.
		/// </summary>
		public float cameraExpend = 0;
		public float expendApply = 0;
		private float cameraAniTime = 0;
		/// <summary>
		/// Animates the flight camera's orthographicSize over about half a second of scaled time;
		/// open is true when returning to flight. Spread above 4 adds up to 2 units, so
		/// cameraExpend 5.5 gives 1.5 and 7 or more gives 2. With the curve at 0 and 1.5 extra,
		/// flight uses 4.5 and the hangar (4.5 + 1) / 2 = 2.75.
		/// </summary>
		IEnumerator CameraAanim(bool open)
		{
			if (cameraExpend > 4)
			{
				expendApply = Mathf.Clamp(cameraExpend - 4f, 0f, 2f);
			}
			else
				expendApply = 0;
				
			cameraAniTime = 0;
			while (cameraAniTime < 1)
			{
				cameraAniTime += Time.deltaTime*2;
				if (open)
				{
					SpaceShip.Instance.ingameCamera.orthographicSize = 3f + curve.Evaluate (cameraAniTime) + expendApply;
				}
				else
				{
					SpaceShip.Instance.ingameCamera.orthographicSize = (3f + curve.Evaluate (cameraAniTime) + expendApply + 1f) / 2;

				}
				yield return null;

			}
		}

	/// <summary>
	/// Reads the last stored push payload from a Java helper through Unity's Android bridge and
	/// starts RewardManager's pushReward coroutine for a coin value and for a part value when
	/// present; failures to start are swallowed.
	/// </summary>
	private void RefreshPush()
	{

		#region Push cache polling
		//Push cache polling
		string prevPush;
		AndroidJavaObject obj = new AndroidJavaObject("com.calnotix.AN_PushFixer");
		prevPush = obj.CallStatic<string>("GetPrevPush");
		obj.Dispose();

		string alert = getField("alert", prevPush);
		string title = getField("title", prevPush);
		string coin = getField("coin", prevPush);
		string part = getField("part", prevPush);

		if (coin != null)
		{
			try
			{
				RewardManager.Instance.StartCoroutine("pushReward", coin);
			}
			catch
			{
			}
		}

		if (part != null)
		{
			try
			{
				RewardManager.Instance.StartCoroutine("pushReward", part);
			}
			catch { };

		}
		#endregion
	}

	/// <summary>
	/// Pulls a string value out of JSON-like text with a case-insensitive regex that captures up to
	/// the next double quote: type coin on {"coin":"500"} returns 500. It returns null when nothing
	/// matches.
	/// </summary>
	public string getField(string type, string bundle)
	{
		Regex rex = new Regex("\""+type+"\":\"([^\"]+)", RegexOptions.IgnoreCase);
		Match m = rex.Match(bundle);
		if (m.Success)
		{
			return m.Groups[1].Value;
		}
		return null;
	}
	
}
