// The scenes, built in code since scene files are not written: scene 0 holds the boot loader; scene 1 holds one
// object per script the scene holds, the prefabs the code instantiates, and a blank placeholder of the field's
// type for every other reference a script holds. UI lives around the UI camera at x = -1000, the flight world
// around the origin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	static readonly Vector3 UIOrigin = new Vector3(-1000, 0, 0);
	static Dictionary<string, Component> named;
	static List<Component> filled;
	static int slot;

	public static void BuildBoot()
	{
		BootLoader boot = new GameObject("BootLoader").AddComponent<BootLoader>();
		boot.i18nTable = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "I18N.tsv"));
	}

	public static IEnumerable<UI2DTouchSensor> Sensors()
	{
		return EngineHost.Objects.Select(o => o.GetComponent<UI2DTouchSensor>()).Where(s => s != null && s.enabled && s.gameObject.activeInHierarchy).Distinct();
	}

	// The handler a touch at this world point reaches, as the touch sensor picks it.
	public static GameObject Topmost(Vector2 world)
	{
		Collider2D best = null;
		foreach (Collider2D c in Physics2D.OverlapPointAll(world))
		{
			if (c.GetComponent<UITouchEventHandler>() == null)
				continue;
			if (best == null || c.transform.position.z < best.transform.position.z ||
				(c.transform.position.z == best.transform.position.z && Area(c) < Area(best)))
				best = c;
		}
		return best == null ? null : best.gameObject;
	}

	static float Area(Collider2D c)
	{
		return c.bounds.size.x * c.bounds.size.y;
	}

	public static void BuildGame()
	{
		named = new Dictionary<string, Component>();
		filled = new List<Component>();
		slot = 0;
		Assembly game = typeof(GameManager).Assembly;

		// Cameras: the UI camera carries the UI manager and its touch sensor; the game camera follows the ship.
		GameObject uiCamera = Make("UICamera", null, typeof(Camera), typeof(IngameUIManager), typeof(UI2DTouchSensor));
		uiCamera.transform.position = UIOrigin + new Vector3(0, 0, -10);
		uiCamera.GetComponent<Camera>().orthographicSize = 3.6f;

		GameObject player = Make("PlayerObject", null, typeof(PlayerObject), typeof(PlayerController), typeof(PlayerTrigger), typeof(CircleCollider2D));
		player.tag = "Player";
		player.GetComponent<CircleCollider2D>().radius = 0.5f;
		player.GetComponent<CircleCollider2D>().isTrigger = true;
		GameObject playerCamera = Make("PlayerCamera", player.transform, typeof(Camera), typeof(PlayerCamera), typeof(CameraManager), typeof(UI2DTouchSensor), typeof(ShakeCamera));
		playerCamera.transform.localPosition = new Vector3(0, 0, -10);
		playerCamera.GetComponent<Camera>().orthographicSize = 3f;
		GameObject ship = Make("SpaceShip", player.transform, typeof(SpaceShip));
		Transform spaceship = Make("spaceship", ship.transform).transform;
		Transform pivot = Make("spaceShipCenterPivot", spaceship).transform;
		PlayerObject po = player.GetComponent<PlayerObject>();
		po.spaceship = spaceship;
		po.spaceShipCenterPivot = pivot;
		ship.GetComponent<SpaceShip>().ingameCamera = playerCamera.GetComponent<Camera>();
		// The scene holds the teleport button, so the ship's teleport is on.
		po.isTeleportOn = true;

		IngameUIManager ui = uiCamera.GetComponent<IngameUIManager>();
		UI2DTouchSensor uiSensor = uiCamera.GetComponent<UI2DTouchSensor>();
		uiSensor.cachedCamera = uiCamera.GetComponent<Camera>();
		playerCamera.GetComponent<UI2DTouchSensor>().cachedCamera = playerCamera.GetComponent<Camera>();
		ui.gameSensor = uiSensor;
		ui.storeSensor = uiSensor;

		// Scripts that stand several times carry their setting in the name.
		for (int i = 0; i <= 12; i++)
			Button<UIButtonForOption>("UIButtonForOption" + i).option = i;
		ReviewPopup review = Make("ReviewPopup", null, typeof(ReviewPopup)).GetComponent<ReviewPopup>();
		review.ratingstar = new UIButtonForRating[5];
		for (int i = 0; i < 5; i++)
		{
			UIButtonForRating star = Button<UIButtonForRating>("UIButtonForRating" + (i + 1));
			star.StarIdx = i;
			star.review = review;
			review.ratingstar[i] = star;
		}
		ui.editTypeButton = new UIButtonForInventoryState[3];
		for (int i = 0; i < 3; i++)
			(ui.editTypeButton[i] = Button<UIButtonForInventoryState>("UIButtonForInventoryState" + i)).idx = i;
		ui.moveSwitchButton = ui.editTypeButton[1];
		ui.rotateSwitchButton = ui.editTypeButton[2];
		Button<UIButtonForShowCoinShop>("UIButtonForShowCoinShopOpen").show = true;
		ui.closeCoinShopButton = Button<UIButtonForShowCoinShop>("UIButtonForShowCoinShopClose");
		ui.storeMenu = Make("StoreMenu", null, typeof(UIStoreMenu)).GetComponent<UIStoreMenu>();
		ui.uniqueStoreMenu = Make("UniqueStoreMenu", null, typeof(UIStoreMenu)).GetComponent<UIStoreMenu>();
		for (int i = 0; i < 3; i++)
			ui.uniqueStoreMenu.BuyButton[i] = Button<UIButtonForBuyUnique>("UIButtonForBuyUnique" + (i + 1));

		// Plain buttons start the public methods that no script calls.
		Plain("StartButton", ui, "startGame");
		Plain("ShopButton", ui, "openShop");

		// One object per remaining script the scene holds.
		foreach (Type t in game.GetTypes().Where(IsSceneScript).OrderBy(t => t.Name))
		{
			if (!named.Values.Any(c => c.GetType() == t))
				Make(t.Name, null, t);
		}
		Plain("SellButton", Find<UpgradeManager>(), "SellPart");
		Plain("SellInventoryButton", Find<UpgradeManager>(), "sellinventoryItem");
		Plain("DetachYes", Find<UIDetachCheck>(), "yesClick");
		Plain("DetachNo", Find<UIDetachCheck>(), "noClick");
		Plain("CreditsButton", Find<UIEndScreen>(), "Show");
		Hangar(ui);
		Meta(ui);

		Camera uiCam = uiCamera.GetComponent<Camera>(), gameCam = playerCamera.GetComponent<Camera>();
		Find<ObjectManager>().uiCamera = uiCam;
		Find<ObjectManager>().playerCamera = gameCam;
		Find<UIButtonForControl>().mainCamera = gameCam;

		// The ship: the mothership is the root part, with the base gun on its left (cell 24,25).
		PartObject mother = Part("Mothership", pivot, true, typeof(BodyObject), typeof(UIButtonForMotherInformation));
		mother.gameObject.name = "UIButtonForMotherInformation";
		mother.transform.localPosition = Vector3.zero;
		named["UIButtonForMotherInformation/UIButtonForMotherInformation"] = mother.GetComponent<UIButtonForMotherInformation>();
		mother.GetComponent<UIButtonForMotherInformation>().cachedPartObject = mother;
		GameObject baseGun = Make("BaseGun", mother.transform, typeof(WeaponObject));
		baseGun.transform.localPosition = new Vector3(-Cell, 0, 0);
		baseGun.transform.localEulerAngles = new Vector3(0, 0, 180);
		po.baseGun = baseGun.GetComponent<WeaponObject>();
		po.baseGun.isMotherWeapon = true;
		po.baseGun.type = PartData.WeaponType.Laser;
		Muzzle(po.baseGun);
		po.baseBody = mother.GetComponent<BodyObject>();
		Find<PartManager>().parts = new List<PartObject> { mother };

		// Prefabs the code instantiates.
		List<GameObject> prefabs = new List<GameObject>();
		PartObject weapon = Part("WeaponPart", null, false, typeof(WeaponObject));
		Muzzle(weapon.GetComponent<WeaponObject>());
		PartObject body = Part("BodyPart", null, false, typeof(BodyObject));
		Find<ObjectManager>().weaponGameObject = weapon.gameObject;
		Find<ObjectManager>().bodyGameObject = body.gameObject;
		prefabs.Add(weapon.gameObject);
		prefabs.Add(body.gameObject);

		GameObject meteor = Make("Meteor", null, typeof(MeteorObject), typeof(CircleCollider2D));
		meteor.GetComponent<CircleCollider2D>().radius = 0.3f;
		meteor.GetComponent<CircleCollider2D>().isTrigger = true;
		Find<MeteorManager>().meteorGameObject = meteor;
		prefabs.Add(meteor);

		MissileManager missiles = Find<MissileManager>();
		// The laser pool's clones are "NormalMissile"s; the splash pool's "LaserMissile"s spin their missile
		// (a placeholder child) and end in a blast.
		prefabs.Add(missiles.laserMissileGameObject = Missile("LaserMissile", typeof(NormalMissileObject), "LaserGun"));
		prefabs.Add(missiles.guideMissileGameObject = Missile("GuideMissile", typeof(GuidedMissileObject), "GuidedGun"));
		prefabs.Add(missiles.splashMissileGameObject = Missile("SplashMissile", typeof(LaserMissileObject), "SplashGun"));
		prefabs.Add(missiles.lightingMissileGameObject = Missile("LightningMissile", typeof(LightingMissileObject), "Lighting"));

		GameObject fuel = Make("BonusFuel", null, typeof(BonusFuelObject), typeof(CircleCollider2D));
		fuel.GetComponent<CircleCollider2D>().radius = 0.3f;
		fuel.GetComponent<CircleCollider2D>().isTrigger = true;
		prefabs.Add(Find<BonusFuelManager>().bonusGameObject = fuel);

		GameObject bonus = Make("BonusShip", null, typeof(BonusObject));
		UIButton touch = bonus.AddComponent<UIButton>();
		touch.target = bonus.GetComponent<BonusObject>();
		touch.method = "Touch";
		bonus.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		prefabs.Add(Find<BonusManager>().bonusGameObject = bonus);

		prefabs.Add(Find<InventoryManager>().weapon = Make("weaponItem", null, typeof(InventoryWeaponObject), typeof(UIButtonForInventoryWeapon)));
		prefabs.Add(Find<InventoryManager>().body = Make("bodyItem", null, typeof(InventoryBodyObject), typeof(UIButtonForInventoryBody)));
		prefabs.Add(Find<PartManager>().prefabAvailMark = Make("AttachMark", null, typeof(SpriteRenderer)));

		// Every other reference becomes a blank placeholder of the field's type.
		for (int i = 0; i < filled.Count; i++)
			Fill(filled[i]);
		HangarAfterFill();
		MetaAfterFill();
		FlightAfterFill(ui);
		Panels(ui);
		Texts();
		ui.promotionPopup.SetActive(false);
		foreach (GameObject prefab in prefabs)
		{
			prefab.transform.position = new Vector3(-5000, 0, 0);
			EngineHost.MakePrefab(prefab);
		}
	}

	// The hangar: the inventory strip along the bottom of the UI screen (slots 1 unit apart, scrolling once
	// more than 12 fit), the strip's open/close buttons (open under close; each hides itself and shows the
	// other), the parts dictionary's panel and buttons, the artifact dictionary (starts closed) and its close
	// button, the information panel and detach dialog, and the regular store: a level-1 guided gun, laser,
	// splash gun and body for 100 gold each (the tutorial's buy step tops gold up to 100), the body under the
	// object the sold-out mark replaces.
	static void Hangar(IngameUIManager ui)
	{
		InventoryScroll scroll = Find<InventoryScroll>();
		scroll.transform.position = UIOrigin + new Vector3(-5.8f, -3.1f, 0);
		scroll.gameObject.layer = LayerMask.NameToLayer("InventoryScroll");
		BoxCollider2D strip = scroll.gameObject.AddComponent<BoxCollider2D>();
		strip.size = new Vector2(13f, 0.8f);
		strip.offset = new Vector2(6f, 0);
		scroll.interval = 1f;
		scroll.contents = Make("contents", scroll.transform).transform;
		scroll.bottomRightTransform = Make("bottomRight", scroll.transform).transform;
		scroll.bottomRightTransform.localPosition = new Vector3(6.2f, 0, 0);

		UIButtonForInventoryOpen open = Find<UIButtonForInventoryOpen>();
		UIButtonForInventoryClose close = Find<UIButtonForInventoryClose>();
		UIButtonForPartsOpenButton partsOpen = Find<UIButtonForPartsOpenButton>();
		UIButtonForPartsCloseButton partsClose = Find<UIButtonForPartsCloseButton>();
		open.UIButtonForInventoryClose = partsOpen.closeinventoryButton = partsClose.closeinventoryButton = close.gameObject.AddComponent<ObjectBase>();
		close.UIButtonForInventoryOpen = partsOpen.openinvetoryButton = partsClose.openinvetoryButton = open.gameObject.AddComponent<ObjectBase>();
		open.openAnim = close.closeAnim = partsOpen.closeInventory = partsClose.openInventory = scroll.GetComponent<Animation>();
		open.transform.position = close.transform.position + new Vector3(0, 0, 1);
		partsOpen.isInventory = true;
		partsOpen.openPartsDictionary = partsClose.closePartsDictionary = Make("partsDictionary", null, typeof(Animation)).GetComponent<Animation>();
		partsOpen.partsCloseButton = partsClose;
		partsOpen.closePartsButton = partsClose.gameObject.AddComponent<ObjectBase>();
		partsClose.openPartsButton = partsOpen.gameObject.AddComponent<ObjectBase>();

		UIButtonForArtifactOpenButton artifact = Find<UIButtonForArtifactOpenButton>();
		artifact.openArtifactDictionary = Make("artifactDictionary", null, typeof(Animation)).GetComponent<Animation>();
		artifact.openArtifactDictionary.gameObject.SetActive(false);
		ui.openArtifactButton = artifact;
		Plain("ArtifactCloseButton", artifact, "UIArtifactClose");
		ui.closeArtifactButton = (UIButton)named["ArtifactCloseButton/UIButton"];
		// The store bar's inventory tab leaves the store: it is the store's close button.
		ui.closeStoreMenuButton = Find<UIButtonForInventoryButton>();

		ui.nonSoldOutObject = Make("nonSoldOutObject", ui.storeMenu.transform);
		ui.soldOutMark = Make("soldOutMark", ui.storeMenu.transform);
		string[] items = { "Weapon Guided", "Weapon Laser", "Weapon Splash", "Body None" };
		ui.storeMenu.BuyButton = new UIButtonForBuyUnique[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			string[] item = items[i].Split(' ');
			string name = "UIButtonForBuyUnique" + (item[0] == "Body" ? "Body" : item[1]);
			UIButtonForBuyUnique buy = Make(name, item[0] == "Body" ? ui.nonSoldOutObject.transform : ui.storeMenu.transform, typeof(UIButtonForBuyUnique)).GetComponent<UIButtonForBuyUnique>();
			buy.transform.position = UIOrigin + new Vector3(-2f + i, -1f, 0);
			buy.SetItemData(item[0], item[1], 100, false);
			ui.storeMenu.BuyButton[i] = buy;
		}
		Find<TutorialManager>().buyButton = ui.storeMenu.BuyButton[0].transform;
		Find<UIInventoryInformation>().gameObject.AddComponent<Animation>();
		Find<UIDetachCheck>().gameObject.AddComponent<Animation>();
	}

	// The upgrade button's not-enough-gold message is scene text, hidden until the code shows it.
	static void HangarAfterFill()
	{
		UIButtonForUpgradeCheck upgrade = Find<UIButtonForUpgradeCheck>();
		upgrade.notEnoughMoneyText.text = "Not enough gold";
		upgrade.notEnoughMoneyText.color = Color.clear;
		// An inventory item's sell price and sell button sit in the panel's inventory part.
		UIInventoryInformation info = Find<UIInventoryInformation>();
		info.inventorySellPriceText.transform.SetParent(info.inventoryInformation.transform);
		named["SellInventoryButton/UIButton"].transform.SetParent(info.inventoryInformation.transform);
	}

	// Meta: the quest popup's buttons are the quest button scripts (the quest state shows them); the review's
	// second popup (thanks with OK, or the Play Store with Yes and No, its No and OK closing it); the no-ads
	// button a purchase hides; the option menu's close button; the coin shop's five gold tiers.
	static void Meta(IngameUIManager ui)
	{
		QuestManager quest = Find<QuestManager>();
		quest.ButtonSee = Find<UIButtonForQuestSee>().gameObject;
		quest.ButtonAccept = Find<UIButtonForQuestAccept>().gameObject;
		quest.ButtonReject = Find<UIButtonForQuestReject>().gameObject;
		quest.ButtonReward = Find<UIButtonForQuestReward>().gameObject;

		ReviewPopup next = Make("ReviewPopupNext", null, typeof(ReviewPopup)).GetComponent<ReviewPopup>();
		ui.reviewpopup = (ReviewPopup)named["ReviewPopup/ReviewPopup"];
		next.ratingstar = ui.reviewpopup.ratingstar;
		Find<UIButtonForRateReview>().reviewpopup = ui.reviewpopup;
		Find<UIButtonForRateReview>().Nextreviewpopup = next;
		(next.YesButton = Find<UIButtonForRateAppstore>().gameObject).GetComponent<UIButtonForRateAppstore>().reviewpopup = next;

		// The credits stand below the UI screen and rise across it. They come first among the end screen's
		// children, which the code counts.
		Find<UIEndScreen>().credits = Make("credits", Find<UIEndScreen>().transform).transform;
		Find<UIEndScreen>().credits.localPosition = new Vector3(0, -5, 0);

		ui.noAdsButton = Find<UIButtonForNoAds>().gameObject;
		(ui.closeOptionMenuButton = Button<UIButtonForOptionMenu>("UIButtonForOptionMenuClose")).GetComponent<UIButtonForOptionMenu>().show = false;
		for (int i = 1; i <= 5; i++)
		{
			Plain("GoldTier" + i, Find<PaymentManager>(), "purchase");
			((UIButton)named["GoldTier" + i + "/UIButton"]).argument = "goldtier" + i;
		}
	}

	// The quest caption wraps its text at the popup's width. The second review popup's buttons start hidden;
	// its No and OK close it (no popup follows), made after the fill so that stays empty.
	static void MetaAfterFill()
	{
		Find<QuestManager>().QuestCaption.gameObject.AddComponent<TextWrapper>();
		Find<QuestManager>().QuestCaption.characterSize = 0.2f;
		// The store bar holds the store tab, the inventory tab and the start button (the tutorial points at it).
		Transform storeBar = Find<IngameUIManager>().storeBar.transform;
		foreach (string name in new[] { "ShopButton/UIButton", "UIButtonForInventoryButton/UIButtonForInventoryButton", "StartButton/UIButton" })
			named[name].transform.SetParent(storeBar);
		// The store menu's fourth child is its item list (after the sold-out mark, background and title); the
		// tutorial points at the list's fourth item, the body's slot.
		UIStoreMenu store = Find<IngameUIManager>().storeMenu;
		Make("background", store.transform);
		Make("title", store.transform);
		Transform items = Make("items", store.transform).transform;
		foreach (UIButtonForBuyUnique buy in store.BuyButton)
			(buy.transform.parent == store.transform ? buy.transform : buy.transform.parent).SetParent(items);
		ReviewPopup next = (ReviewPopup)named["ReviewPopupNext/ReviewPopup"];
		(next.NoButton = Button<UIButtonForRateReview>("UIButtonForRateReviewNo").gameObject).GetComponent<UIButtonForRateReview>().reviewpopup = next;
		(next.OKButton = Button<UIButtonForRateReview>("UIButtonForRateReviewOK").gameObject).GetComponent<UIButtonForRateReview>().reviewpopup = next;
		next.YesButton.SetActive(false);
		next.NoButton.SetActive(false);
		next.OKButton.SetActive(false);
		// The credits' skip button is the skip script, shown while credits roll.
		(Find<UIEndScreen>().skipButton = Find<UIButtonForCreditSkip>().transform).gameObject.SetActive(false);
	}

	// Flight: the give-up button stands on the UI screen and gives up the run; the ad reward's text is in its
	// message, both hidden until the reward; the unique store stands in the flight world, parked where the
	// code parks it, and touching it there enters it. Texts stand in what the game moves and hides: the kill
	// counter in the mission, the next-point caption in the next point, the fuel in the flight display, the
	// hint in the tutorial's message box. The joystick's marker stands where its local position is a world one.
	static void FlightAfterFill(IngameUIManager ui)
	{
		ui.giveupButton.transform.position = UIOrigin + new Vector3(5.5f, -2.2f, 0);
		ui.giveupButton.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		UIButton giveUp = ui.giveupButton.gameObject.AddComponent<UIButton>();
		giveUp.target = ui;
		giveUp.method = "GiveUp";
		ui.totalDestroyCountText.transform.SetParent(ui.totalMission, false);
		ui.nextPointText.transform.SetParent(ui.nextPoint, false);
		ui.nextPoint.localPosition = ui.inactivePos;
		ui.nextPointText.GetComponent<TextMesh>().text = "Reach the destination!";
		ui.curFuelText.transform.SetParent(ui.fuelObject.transform, false);
		TutorialManager tutorial = Find<TutorialManager>();
		tutorial.tutorialText.transform.SetParent(tutorial.tutorialMessage.transform, false);
		Find<UIButtonForControl>().firstPoint.SetParent(null);
		ui.adrewardText.transform.SetParent(ui.adrewardMessage.transform, false);
		ui.adrewardMessage.SetActive(false);
		ui.adrewardBackground.SetActive(false);
		ui.UniqueStoreObject.transform.SetParent(null, false);
		ui.UniqueStoreObject.transform.localPosition = ui.inactivePos;
		ui.UniqueStoreObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
		UIButton enter = ui.UniqueStoreObject.AddComponent<UIButton>();
		enter.target = ui;
		enter.method = "ControlUniqueStore";
	}

	// Where a closed panel stands, from its open place: out of every camera's view, and beyond the back key's
	// checks (a closed store at x > 2, a closed coin shop or option menu at y < -2).
	static readonly Vector3 Away = new Vector3(2000, -10, 0);

	// The panels the game opens and closes by clips, with the buttons that stand in them: the title (the code
	// parks it), the stores, the option menu, the coin shop, the quit dialog, the review popups, the information
	// panel (Sell and Upgrade in its part view), the detach dialog, the inventory strip, the give-up button and
	// the store bar (its buttons are in it); the skill buttons stand in the flight display. Each starts where the
	// game starts it: the strip open, the rest closed.
	static void Panels(IngameUIManager ui)
	{
		Transform title = Find<UIButtonForMainStart>().mainScreen.transform;
		title.SetParent(null);
		title.position = UIOrigin;
		Find<UIButtonForMainStart>().transform.SetParent(title);
		Find<UIButtonForMainScreen>().transform.SetParent(title);

		Panel(ui.storeMenu, "OpenStore", "CloseStore");
		Panel(ui.uniqueStoreMenu, "OpenStore", "CloseStore", ui.uniqueStoreMenu.BuyButton);
		Panel(Find<UIOptionMenu>(), "OpenOptionMenu", "CloseOptionMenu", Enumerable.Range(0, 13).Select(i => named["UIButtonForOption" + i + "/UIButtonForOption"]).Append(ui.closeOptionMenuButton).ToArray());
		Panel(ui.coinShop.transform, "OpenOptionMenu", "CloseOptionMenu", Enumerable.Range(1, 5).Select(i => named["GoldTier" + i + "/UIButton"]).Append(ui.closeCoinShopButton).ToArray());
		Panel(ui.QuitGameUI, "OpenOptionMenu", "CloseOptionMenu", Find<UIButtonForQuitGame>(), Find<UIButtonForReturn>());
		Panel(ui.reviewpopup, "OpenOptionMenu", "CloseOptionMenu", ui.reviewpopup.ratingstar.Append<Component>(Find<UIButtonForRateReview>()).ToArray());
		ReviewPopup next = (ReviewPopup)named["ReviewPopupNext/ReviewPopup"];
		Panel(next, "OpenOptionMenu", "CloseOptionMenu", next.YesButton.transform, next.NoButton.transform, next.OKButton.transform);
		UIInventoryInformation info = Find<UIInventoryInformation>();
		foreach (string button in new[] { "SellButton/UIButton", "UIButtonForUpgradeCheck/UIButtonForUpgradeCheck" })
			named[button].transform.SetParent(info.partInformation.transform);
		Panel(info, "OpenStore", "CloseStore");
		Animation infoClips = info.GetComponent<Animation>();
		infoClips.places["ChangeInformation"] = infoClips.places["OpenStore"];
		Panel(Find<UIDetachCheck>(), "OpenCheckSell", "CloseCheckSell", named["DetachYes/UIButton"], named["DetachNo/UIButton"]);
		Transform strip = Find<InventoryScroll>().transform;
		Vector3 open = strip.localPosition;
		Panel(strip, "ButtonOpenInventory", "ButtonCloseInventory");
		strip.localPosition = open;
		Panel(ui.giveupButton, "OpenGiveUpButton", "CloseGiveUpButton");
		Panel(ui.storeBar, "OpenStoreBar", "CloseStoreBar");
		Find<UIButtonForWeaponSkill2>().transform.SetParent(ui.fuelObject.transform);
		Find<UIButtonForWeaponSkill3>().transform.SetParent(ui.fuelObject.transform);
	}

	// Texts stand on the UI screen in what shows them: the reward's in its box (which starts where the code
	// hides it), the quest's in its popup and compass, the upgrade's in the information panel's part view, the
	// inventory's page on the strip, the tutorial's message box in the middle.
	static void Texts()
	{
		RewardManager reward = Find<RewardManager>();
		reward.transform.position = UIOrigin;
		reward.missionCompleteText.transform.SetParent(reward.missionComplete, false);
		reward.rewardExplain.transform.SetParent(reward.missionComplete, false);
		reward.missionComplete.localPosition = new Vector3(999, 999, 999);
		QuestManager quest = Find<QuestManager>();
		quest.questPopup.transform.position = quest.questCompass.transform.position = UIOrigin;
		foreach (TextMesh text in new[] { quest.QuestCaption, quest.QuestTitle, quest.QuestText })
			text.transform.SetParent(quest.questPopup.transform, false);
		quest.distanceText.transform.SetParent(quest.questCompass.transform, false);
		foreach (TextMesh text in new[] { Find<UpgradeManager>().upgradePrice, Find<UpgradeManager>().sellPriceText })
			text.transform.SetParent(Find<UIInventoryInformation>().partInformation.transform, false);
		Find<InventoryManager>().pageText.transform.SetParent(Find<InventoryScroll>().transform, false);
		Find<TutorialManager>().tutorialMessage.transform.position = UIOrigin;
	}

	// Gives the panel its open place (where it stands) and its closed place, puts the buttons in it and closes it.
	static void Panel(Component panel, string open, string close, params Component[] buttons)
	{
		foreach (Component button in buttons)
			button.transform.SetParent(panel.transform);
		Animation clips = panel.GetComponent<Animation>();
		clips.places[open] = panel.transform.localPosition;
		clips.places[close] = panel.transform.localPosition + Away;
		panel.transform.localPosition = clips.places[close];
	}

	// The ship's grid step in world units.
	const float Cell = 0.5f;

	// A part: its origin and "Body/Body" sprite at its centre (the upgrade selector is put on a part's position),
	// its base point at the joint end, a collider over its cells, and (bodies) attach points 0 and 4 beside the
	// first cell, 1 and 3 beside the second, 2 at its end, as PartManager numbers them.
	static PartObject Part(string name, Transform parent, bool root, params Type[] kind)
	{
		GameObject go = Make(name, parent, new[] { typeof(PartObject) }.Concat(kind).ToArray());
		if (!root)
			go.AddComponent<UIDragForPartObject>();
		PartObject part = go.GetComponent<PartObject>();
		bool isBody = kind.Contains(typeof(BodyObject));
		part.partType = isBody ? PartData.PartType.Body : PartData.PartType.Weapon;
		int cells = root ? 1 : isBody ? 2 : 1;
		float from = -cells * Cell / 2;
		Make("Body", go.transform).transform.localPosition = Vector3.zero;
		Make("Body", go.transform.GetChild(go.transform.childCount - 1), typeof(SpriteRenderer));
		part.basePoint = Make("BasePoint", go.transform, typeof(BasePointObject)).GetComponent<BasePointObject>();
		part.basePoint.transform.localPosition = new Vector3(root ? 0 : from, 0, 0);
		BoxCollider2D box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(cells * Cell, Cell);
		if (isBody)
		{
			Vector3[] points = root
				? new[] { new Vector3(Cell / 2, 0, 0), new Vector3(0, Cell / 2, 90), new Vector3(-Cell / 2, 0, 180), new Vector3(0, -Cell / 2, -90), new Vector3(0, 0, 0) }
				: new[] { new Vector3(-Cell / 2, Cell / 2, 90), new Vector3(Cell / 2, Cell / 2, 90), new Vector3(Cell, 0, 0), new Vector3(Cell / 2, -Cell / 2, -90), new Vector3(-Cell / 2, -Cell / 2, -90) };
			for (int i = 0; i < (root ? 4 : 5); i++)
			{
				AttachPointObject ap = Make("AttachPoint" + i, go.transform, typeof(AttachPointObject)).GetComponent<AttachPointObject>();
				ap.pointId = i;
				ap.pointInfo = new PartPoint();
				ap.transform.localPosition = new Vector3(points[i].x, points[i].y, 0);
				ap.transform.localEulerAngles = new Vector3(0, 0, points[i].z);
				part.attachPoint.Add(ap);
			}
		}
		return part;
	}

	// A gun fires from its point, one cell ahead.
	static void Muzzle(WeaponObject gun)
	{
		gun.point = Make("point", gun.transform, typeof(TransformObject)).GetComponent<TransformObject>();
		gun.point.transform.localPosition = new Vector3(Cell, 0, 0);
	}

	// A missile flies toward its Direction child; its trigger, collider and the tag the meteor reads are on the
	// missile itself, where the trigger looks for it first.
	static GameObject Missile(string name, Type kind, string tag)
	{
		GameObject go = Make(name, null, kind, typeof(MissileTrigger), typeof(CircleCollider2D));
		MissileObject missile = (MissileObject)go.GetComponent(kind);
		go.tag = tag;
		go.GetComponent<CircleCollider2D>().radius = 0.15f;
		go.GetComponent<CircleCollider2D>().isTrigger = true;
		missile.missileObj = go.GetComponent<MissileTrigger>();
		missile.Direction = Make("Direction", go.transform).transform;
		missile.Direction.localPosition = new Vector3(1, 0, 0);
		return go;
	}

	static readonly HashSet<string> PrefabOnly = new HashSet<string>
	{
		"AttachPointObject", "BasePointObject", "BodyObject", "BonusFuelObject", "BonusObject", "EnergyBarObject",
		"InventoryObject", "InventoryBodyObject", "InventoryWeaponObject", "MainScreenMeteor", "MapPieceObject",
		"MeteorObject", "MissileObject", "GuidedMissileObject", "LaserMissileObject", "LightingMissileObject",
		"NormalMissileObject", "MissileTrigger", "PartObject", "TransformObject", "UIDragForPartObject", "WeaponBodyObject",
		"WeaponObject", "UIButtonForInventoryBody", "UIButtonForInventoryWeapon", "AudioObject", "BootLoader",
		"UII18NLabel", "UISorter", "TextWrapper", "SpriteFade", "SpriteAnimaton", "AutoRotation", "ObjectBase",
		"UITouchEventHandler", "UIButton", "UI2DTouchSensor", "UIButtonForBuyUnique", "SavePacketData",
		"UIDropdownInventoryCheck", "HoldOnIconAlign", "UIButtonForMotherInformation",
	};

	static bool IsSceneScript(Type t)
	{
		return typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !PrefabOnly.Contains(t.Name);
	}

	static T Find<T>() where T : Component
	{
		return (T)named.Values.First(c => c is T);
	}

	// A new object with these components; a touch handler gets a collider and a free spot on the UI screen.
	static bool placeholder;

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		foreach (Type t in components)
		{
			Component c = go.AddComponent(t);
			if (c is MonoBehaviour)
			{
				if (!placeholder)
					named[name + "/" + t.Name] = c;
				filled.Add(c);
			}
		}
		if (components.Any(t => typeof(UITouchEventHandler).IsAssignableFrom(t)))
		{
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			if (parent == null)
				go.transform.position = UIOrigin + new Vector3(-6f + (slot % 20) * 0.6f, 3.2f - (slot / 20) * 0.6f, 0);
			slot++;
		}
		else if (parent == null && components.Any(t => t.Name.StartsWith("UI") || t.Name.EndsWith("Popup") || t.Name.EndsWith("Menu")))
			go.transform.position = UIOrigin;
		if (components.Any(t => typeof(ObjectBase).IsAssignableFrom(t)))
		{
			if (go.GetComponent<Animation>() == null) go.AddComponent<Animation>();
			if (go.GetComponent<SpriteRenderer>() == null) go.AddComponent<SpriteRenderer>();
		}
		return go;
	}

	static T Button<T>(string name) where T : Component
	{
		return Make(name, null, typeof(T)).GetComponent<T>();
	}

	static void Plain(string name, MonoBehaviour target, string method)
	{
		UIButton b = Button<UIButton>(name);
		b.target = target;
		b.method = method;
	}

	static IEnumerable<FieldInfo> Fields(Type t)
	{
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
					yield return f;
			}
		}
	}

	// Fills each empty reference of c: a scene script of that name or type, else a blank placeholder child.
	static void Fill(Component c)
	{
		foreach (FieldInfo f in Fields(c.GetType()))
		{
			Type ft = f.FieldType;
			if (ft == typeof(AnimationCurve) && f.GetValue(c) == null)
				f.SetValue(c, new AnimationCurve());
			if (ft.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(ft.GetElementType()) && !SetAtRunTime.Contains(ft.GetElementType().Name))
			{
				Array a = (Array)f.GetValue(c);
				if (a == null || a.Length == 0)
					a = Array.CreateInstance(ft.GetElementType(), Length(c, f));
				for (int i = 0; i < a.Length; i++)
				{
					if ((UnityEngine.Object)a.GetValue(i) == null)
						a.SetValue(Placeholder(ft.GetElementType(), f.Name + i, c.transform), i);
				}
				f.SetValue(c, a);
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && (UnityEngine.Object)f.GetValue(c) == null && ft != typeof(MonoBehaviour) && !SetAtRunTime.Contains(ft.Name))
			{
				if ((ft == typeof(Camera) || typeof(Collider2D).IsAssignableFrom(ft) || ft == typeof(UI2DTouchSensor)) && c.GetComponent(ft) != null)
				{
					f.SetValue(c, c.GetComponent(ft));
					continue;
				}
				Component[] same = named.Values.Where(s => ft.IsInstanceOfType(s)).ToArray();
				Component byName = same.FirstOrDefault(s => s.name == f.Name);
				Component[] byType = same.Where(s => s.GetType() == ft).ToArray();
				if (byName != null || byType.Length == 1)
					f.SetValue(c, byName ?? byType[0]);
				else
					f.SetValue(c, Placeholder(ft, f.Name, c.transform));
			}
		}
	}

	// References the code sets itself while it runs; the scene leaves them empty.
	static readonly HashSet<string> SetAtRunTime = new HashSet<string>
	{
		"PartObject", "AttachPointObject", "WeaponObject", "BodyObject", "MeteorObject", "UIDragForPartObject", "InventoryObject", "AudioObject",
	};

	// Array lengths the code's indexes need.
	static int Length(Component c, FieldInfo f)
	{
		switch (f.Name)
		{
			case "mapObjects": return 9;
			case "sfxList": return Enum.GetValues(typeof(AudioManager.SFXType)).Length;
			case "meteor": return 3;
			case "background": return 2;
			default: return 16;
		}
	}

	static object Placeholder(Type t, string name, Transform parent)
	{
		if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
			return Activator.CreateInstance(t);
		Type component = t == typeof(Collider2D) ? typeof(BoxCollider2D) : t == typeof(Renderer) ? typeof(SpriteRenderer) : t;
		placeholder = true;
		GameObject go = Make(name, parent, t == typeof(GameObject) || t == typeof(Transform) ? new Type[0] : new[] { component });
		placeholder = false;
		if (t == typeof(GameObject) || t == typeof(Transform))
		{
			go.AddComponent<Animation>();
			new GameObject("0").transform.SetParent(go.transform, false);
		}
		if (t == typeof(ObjectBase))
			go.AddComponent<TextMesh>();
		if (t == typeof(GameObject))
			return go;
		return go.GetComponent(component) ?? (object)go.transform;
	}
}
