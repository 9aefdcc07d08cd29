/*
 * Drives the hangar in two ways. Most cases start a separate host process on a save built by
 * HostRun, feed it text commands and read back what it prints. Hangar puts the title tap before
 * each command list, Shows cuts the output at each `show`, and Tappable asks whether a name is on
 * that screen's tap line. Cases that change the ship, gold or inventory replay the same save file
 * in a fresh process to see that the change was written. The rule cases call EngineHost.Reset and
 * build bare engine objects in this process, which the Engine collection keeps from running
 * alongside other cases of that collection.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static HostRun;
using static PartData;

// The hangar jobs (J18-J25) as a person works the hangar after the tutorial, each checked again after a
// restart where it changes the ship or the inventory, and the rules they rest on. The ship's parts are seen
// by the player camera (size 2 in the hangar, 1.8 UI units to its unit); the inventory strip runs along the
// bottom of the UI screen, its first slot 580 px left of the centre.
[Collection("Engine")]
public class HangarTests
{
	/// <summary>
	/// The kind number is cast into both the weapon and the body type, so one helper serves either
	/// part type; objectType decides which of the two counts.
	/// </summary>
	static InventoryItem Item(PartType type, int kind, int level = 1, int count = 1)
	{
		return new InventoryItem { objectType = type, weaponType = (WeaponType)kind, bodyType = (BodyType)kind, level = level, count = count, partVersion = 1 };
	}

	static string[] Hangar(params string[] commands)
	{
		return new[] { "tap UIButtonForMainStart", "wait 1" }.Concat(commands).ToArray();
	}

	// What each `show` printed, in order.
	static string[] Shows(string output)
	{
		// Splitting on the echoed "> show" leaves the text before the first show at index 0, which
		// Skip(1) drops, so index i holds the i-th show's screen.
		return output.Split("> show").Skip(1).ToArray();
	}

	/// <summary>
	/// Uses the first line starting with "  tap:" and matches whole space-separated words, so
	/// weaponItem1 does not match weaponItem14; First throws if a screen has no such line.
	/// </summary>
	static bool Tappable(string show, string name)
	{
		return show.Split('\n').First(l => l.StartsWith("  tap:")).Split(' ').Contains(name);
	}

	[Fact]
	public void InventoryStripOpensClosesScrollsSwitchesToTheStoreZoomsAndPans()
	{
		// The kind cycles 1 to 5 and the level rises every five items: i = 0..4 give level 1, 5..9
		// level 2 and 10..13 level 3; the fourteenth item is not tappable until the strip is
		// scrolled.
		InventoryItem[] guns = Enumerable.Range(0, 14).Select(i => Item(PartType.Weapon, new[] { 1, 2, 3, 4, 5 }[i % 5], 1 + i / 5)).ToArray();
		// Nine screens: the start, the strip closed, reopened, scrolled, the store open, the store
		// closed by the inventory button, after the state switch and control drag, after the
		// next-button drag, and after Escape on a reopened store.
		string[] s = Shows(HostRun.Play(Save(0, Ship(), guns), Hangar("show", "tap UIButtonForInventoryClose", "show", "tap UIButtonForInventoryOpen", "show",
			"drag weaponItem1 -2 0 1 0", "show", "tap ShopButton", "show", "tap UIButtonForInventoryButton", "show",
			"tap UIButtonForInventoryState1", "drag UIButtonForControl 7.5 0", "show", "drag UIButtonForInventoryNextButton 0 0 1", "show",
			"tap ShopButton", "key Escape", "show")));
		Assert.True(Tappable(s[0], "weaponItem1") && !Tappable(s[0], "weaponItem14") && !Tappable(s[0], "UIButtonForInventoryOpen"));
		Assert.False(Tappable(s[0], "UIButtonForBuyUniqueGuided"));
		Assert.Contains("InventoryScroll playing ButtonCloseInventory", s[1]);
		Assert.True(Tappable(s[1], "UIButtonForInventoryOpen") && !Tappable(s[1], "UIButtonForInventoryClose") && !Tappable(s[1], "weaponItem1"));
		Assert.Contains("InventoryScroll playing ButtonOpenInventory", s[2]);
		Assert.True(Tappable(s[3], "weaponItem14") && !Tappable(s[3], "weaponItem1"));
		Assert.Contains("StoreMenu playing OpenStore", s[4]);
		Assert.True(Tappable(s[4], "UIButtonForBuyUniqueGuided"));
		Assert.Contains("StoreMenu playing CloseStore", s[5]);
		Assert.False(Tappable(s[5], "UIButtonForBuyUniqueGuided"));
		Assert.False(Tappable(s[6], "UIButtonForMotherInformation"));
		Assert.True(Tappable(s[7], "UIButtonForMotherInformation"));
		// The back key closes the open store.
		Assert.Contains("StoreMenu playing CloseStore", s[8]);
		Assert.False(Tappable(s[8], "UIButtonForBuyUniqueGuided") || Tappable(s[8], "UIButtonForQuitGame"));
	}

	[Fact]
	public void InformationShowsASlotAPartAndTheMothership()
	{
		// A guided gun on the mothership's point 0 and a level-3 body of kind 0 in the inventory;
		// s[0] is the body item, s[1] the gun, s[2] the mothership.
		string[] s = Shows(HostRun.Play(Save(0, Ship(Gun(WeaponType.Guided)), Item(PartType.Body, 0, 3)),
			Hangar("tap bodyItem1", "show", "tap WeaponGuided", "show", "tap UIButtonForMotherInformation", "show")));
		Assert.Contains("nameText: Body <color=yellow><size=30>lv.3</size></color>", s[0]);
		// This follows the price rule at the end: a body upgrade costs 500 x 3^2 = 4500, a tenth
		// of that is 450, and times level 3 gives 1350.
		Assert.Contains("inventorySellPriceText: 1350G", s[0]);
		Assert.Contains("nameText: Guided Missile <color=yellow><size=30>lv.1</size></color>", s[1]);
		Assert.Contains("attributeText: Power : <color=white>0.08</color>", s[1]);
		Assert.Contains("upgradePrice: 200G", s[1]);
		Assert.Contains("nameText: Mothership", s[2]);
	}

	[Fact]
	public void AttachingAPartFromTheInventorySnapsItOnAndSavesIt()
	{
		// Gold 100, a bare mothership and one guided gun in slot 0; the file is replayed below to
		// see that the attach was saved.
		string save = Save(100, Ship(), Item(PartType.Weapon, (int)WeaponType.Guided));
		string[] s = Shows(HostRun.Play(save, Hangar("drag weaponItem1 6.7 2.1", "wait 1", "show")));
		Assert.True(Tappable(s[0], "WeaponGuided") && !Tappable(s[0], "weaponItem1"));
		Assert.Contains("nameText: Guided Missile", s[0]);
		s = Shows(HostRun.Play(save, Hangar("show")));
		Assert.True(Tappable(s[0], "WeaponGuided") && !Tappable(s[0], "weaponItem1"));
	}

	[Fact]
	public void PartsSwapPlacesAndAPartWithChildrenAsksBeforeItAndTheyGoToTheInventory()
	{
		// A body on the right with a guided gun at its end, a laser below the mothership.
		string save = Save(0, Ship(Body(BodyType.None, 1, null, null, Gun(WeaponType.Guided)), null, null, Gun(WeaponType.Laser)));
		// Dropping the laser on the guided gun's place swaps them, so the laser ends at the body's
		// end. Dragging the body then asks first. No (s[2]) keeps both parts on the ship. Yes
		// sends the body and the laser on it to the inventory, while the guided gun stays on the
		// ship.
		string[] s = Shows(HostRun.Play(save, Hangar("drag WeaponLaser 1.375 -0.05", "wait 1", "tap WeaponGuided", "show",
			"drag BodyNone 0 -1.5", "show", "tap DetachNo", "show", "drag BodyNone 0 -1.5", "tap DetachYes", "wait 2", "show")));
		Assert.Contains("nameText: Guided Missile", s[0]);
		Assert.Contains("UIDetachCheck playing OpenCheckSell", s[1]);
		Assert.True(Tappable(s[2], "BodyNone") && Tappable(s[2], "WeaponLaser"));
		Assert.Contains("UIDetachCheck playing CloseCheckSell", s[3]);
		Assert.True(Tappable(s[3], "bodyItem1") && Tappable(s[3], "weaponItem1") && Tappable(s[3], "WeaponGuided"));
		Assert.False(Tappable(s[3], "BodyNone") || Tappable(s[3], "WeaponLaser"));
		s = Shows(HostRun.Play(save, Hangar("tap weaponItem1", "show")));
		Assert.True(Tappable(s[0], "bodyItem1") && Tappable(s[0], "WeaponGuided") && !Tappable(s[0], "BodyNone"));
		Assert.Contains("nameText: Laser", s[0]);
	}

	[Fact]
	public void SellingAPartOrAnItemPaysItsPriceAndTheyStayGone()
	{
		// Gold 1000, a guided gun on the ship and a laser in the inventory; the first two screens
		// have nothing chosen and the mothership chosen.
		string save = Save(1000, Ship(Gun(WeaponType.Guided)), Item(PartType.Weapon, (int)WeaponType.Laser));
		string[] s = Shows(HostRun.Play(save, Hangar("show", "tap WeaponGuided", "tap UIButtonForMotherInformation", "show",
			"tap weaponItem1", "tap SellInventoryButton", "show", "tap WeaponGuided", "tap SellButton", "wait 1", "show")));
		// With nothing chosen, or the mothership, there is nothing to sell or upgrade.
		foreach (string shown in s.Take(2))
			Assert.False(Tappable(shown, "SellButton") || Tappable(shown, "UIButtonForUpgradeCheck"));
		s = s.Skip(2).ToArray();
		// The level-1 laser item sells for 25: 1000 + 25.
		Assert.Contains("goldText: 1025", s[0]);
		Assert.False(Tappable(s[0], "weaponItem1"));
		// The level-1 guided gun sells for a tenth of its 200 upgrade price times level 1, so 1025
		// + 20 = 1045.
		Assert.Contains("goldText: 1045", s[1]);
		Assert.False(Tappable(s[1], "WeaponGuided"));
		s = Shows(HostRun.Play(save, Hangar("show")));
		Assert.Contains("goldText: 1045", s[0]);
		Assert.False(Tappable(s[0], "WeaponGuided") || Tappable(s[0], "weaponItem1"));
	}

	[Fact]
	public void UpgradingPaysItsPriceNeedsTheGoldAndStopsAtLevelSeven()
	{
		// Gold 1000, a level-1 guided gun on point 0 and a level-7 laser on point 1. The first
		// upgrade costs 200, leaving 800. The next costs 900, more than is left, so the second tap
		// only shows the shortage; one second later the message is gone.
		string save = Save(1000, Ship(Gun(WeaponType.Guided), Gun(WeaponType.Laser, 7)));
		string[] s = Shows(HostRun.Play(save, Hangar("tap WeaponGuided", "tap UIButtonForUpgradeCheck", "show", "tap UIButtonForUpgradeCheck", "show",
			"wait 1", "show", "tap WeaponLaser", "tap UIButtonForUpgradeCheck", "show")));
		Assert.Contains("goldText: 800", s[0]);
		Assert.Contains("lv.2</size>", s[0]);
		Assert.Contains("upgradePrice: 900G", s[0]);
		Assert.Contains("notEnoughMoneyText: Not enough gold", s[1]);
		Assert.Contains("goldText: 800", s[1]);
		Assert.DoesNotContain("notEnoughMoneyText", s[2]);
		Assert.Contains("lv.7</size>", s[3]);
		Assert.Contains("upgradePrice: MAX", s[3]);
		Assert.Contains("goldText: 800", s[3]);
		s = Shows(HostRun.Play(save, Hangar("tap WeaponGuided", "show")));
		Assert.Contains("lv.2</size>", s[0]);
	}

	[Fact]
	public void TheStoreSellsForItsPriceAndMarksBodiesSoldOutAtTheLimit()
	{
		// Gold 350 and a stack of nine level-1 bodies. Buying one body takes 100 (350 to 250) and
		// fills the stack to 10, after which the body button is withdrawn. Three guided taps end
		// at 50 gold and a count of 2.
		string save = Save(350, Ship(), Item(PartType.Body, 0, 1, 9));
		string[] s = Shows(HostRun.Play(save, Hangar("tap ShopButton", "show", "tap UIButtonForBuyUniqueBody", "show",
			"tap UIButtonForBuyUniqueGuided", "tap UIButtonForBuyUniqueGuided", "tap UIButtonForBuyUniqueGuided", "show")));
		Assert.True(Tappable(s[0], "UIButtonForBuyUniqueBody"));
		Assert.Contains("goldText: 250", s[1]);
		Assert.Contains("countText: 10", s[1]);
		Assert.False(Tappable(s[1], "UIButtonForBuyUniqueBody"));
		Assert.Contains("goldText: 50", s[2]);
		Assert.Contains("countText: 2", s[2]);
		s = Shows(HostRun.Play(save, Hangar("tap ShopButton", "show")));
		Assert.Contains("goldText: 50", s[0]);
		Assert.False(Tappable(s[0], "UIButtonForBuyUniqueBody"));
	}

	[Fact]
	public void PartsAndArtifactDictionariesOpenAndClose()
	{
		string[] s = Shows(HostRun.Play(Save(0, Ship()), Hangar("tap UIButtonForPartsOpenButton", "show", "tap UIButtonForPartsCloseButton", "show",
			"tap UIButtonForArtifactOpenButton", "show", "tap ArtifactCloseButton", "show")));
		Assert.Contains("partsDictionary playing ArtifactDictionaryOpen", s[0]);
		Assert.Contains("partsDictionary playing ArtifactDictionaryClose", s[1]);
		Assert.Contains("artifactDictionary playing ArtifactDictionaryOpen", s[2]);
		Assert.DoesNotContain("artifactDictionary", s[3]);
	}

	// A reward waiting in the save joins the saved inventory at the start, each body kept to its own type, and is saved.
	[Fact]
	public void APendingRewardJoinsTheSavedInventoryWithItsBodyType()
	{
		// The reward holds a level-3 Teleport body and a level-2 laser; the save already has a
		// level-3 BodyFuelUp body, the same level but another body type.
		InventoryData reward = new InventoryData();
		reward.items[0] = Item(PartType.Body, (int)BodyType.Teleport, 3);
		reward.items[1] = Item(PartType.Weapon, (int)WeaponType.Laser, 2);
		string save = Save(0, Ship(), Item(PartType.Body, (int)BodyType.BodyFuelUp, 3));
		// This line is written straight to the file, so its key, type and value are joined by tabs
		// here instead of by HostRun.Save's space-to-tab step.
		System.IO.File.AppendAllLines(save, new[] { "rewarddata\tstring\t" + Data(reward) });
		HostRun.Play(save, "wait 1");
		InventoryData saved = (InventoryData)NCLibrary.Util.DeserializeFromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(Saved(save, "invendata"))));
		// Each filled slot is printed as its type, the kind that counts for that type, its level
		// and its count, then sorted so slot order does not matter.
		string[] items = saved.items.Where(i => i != null).Select(i => i.objectType + " " + (i.objectType == PartType.Body ? i.bodyType.ToString() : i.weaponType.ToString()) + " " + i.level + " x" + i.count).OrderBy(i => i).ToArray();
		Assert.Equal(new[] { "Body BodyFuelUp 3 x1", "Body Teleport 3 x1", "Weapon Laser 2 x1" }, items);
		Assert.Equal("", Saved(save, "rewarddata"));
	}

	// A part knocked off the ship flies three times its offset out and stops there, wherever its new parent stands.
	[Fact]
	public void ADetachedPartStopsAtItsTargetUnderAMovedParent()
	{
		// Parent at (5, 2), part at (6, 2), point passed to SetDetach at (5.5, 2). The part is 0.5
		// out from that point and flies three times as far again, 1.5, so it stops at (7.5, 2) in
		// world space even though its parent is off the origin.
		EngineHost.Reset();
		Transform parent = new GameObject("ObjectManager").transform;
		parent.position = new Vector3(5, 2, 0);
		GameObject go = new GameObject("part");
		new GameObject("Body").transform.SetParent(go.transform);
		new GameObject("Body").AddComponent<SpriteRenderer>().transform.SetParent(go.transform.GetChild(0));
		go.transform.SetParent(parent);
		go.transform.position = new Vector3(6, 2, 0);
		PartObject part = go.AddComponent<PartObject>();
		part.SetDetach(new Vector2(5.5f, 2));
		for (int i = 0; i < 600 && part.isDetach; i++)
			EngineHost.Frame();
		Assert.False(part.isDetach);
		Assert.True(Vector2.Distance(go.transform.position, new Vector2(7.5f, 2)) < 0.01f, go.transform.position.ToString());
	}

	// Rules: same type and level stack; the list runs by level down, bodies before weapons, types down.
	[Fact]
	public void InventoryStacksTheSamePartAndSortsByLevelThenKind()
	{
		EngineHost.Reset();
		// Part builds a weapon part with only the type and level set; AddInventory returns the
		// slot the part went to.
		InventoryManager inventory = new GameObject("InventoryManager").AddComponent<InventoryManager>();
		PartObject Part(WeaponType type, int level)
		{
			GameObject go = new GameObject("part");
			new GameObject("Body").transform.SetParent(go.transform);
			new GameObject("Body").AddComponent<SpriteRenderer>().transform.SetParent(go.transform.GetChild(0));
			PartObject part = go.AddComponent<PartObject>();
			part.partData.type = PartType.Weapon;
			WeaponObject gun = go.AddComponent<WeaponObject>();
			gun.type = type;
			gun.level = level;
			return part;
		}
		// A second guided level 1 stacks into slot 0 with count 2, while a new level or a new type
		// takes the next free slot.
		Assert.Equal(0, inventory.AddInventory(Part(WeaponType.Guided, 1)));
		Assert.Equal(0, inventory.AddInventory(Part(WeaponType.Guided, 1)));
		Assert.Equal(1, inventory.AddInventory(Part(WeaponType.Guided, 2)));
		Assert.Equal(2, inventory.AddInventory(Part(WeaponType.Laser, 1)));
		// A level-1 body is put by hand into slot 3; its weaponType prints as Normal because Item
		// casts kind 0 into both type fields.
		inventory.inventoryData.items[3] = Item(PartType.Body, 0);
		inventory.sortInventory();
		string[] order = inventory.inventoryData.items.Where(i => i != null).Select(i => i.objectType + " " + i.weaponType + " " + i.level + " x" + i.count).ToArray();
		// Level 2 comes first; among level 1 the body comes before the weapons, and the laser
		// before the guided gun.
		Assert.Equal(new[] { "Weapon Guided 2 x1", "Body Normal 1 x1", "Weapon Laser 1 x1", "Weapon Guided 1 x2" }, order);
	}

	// A point's cells follow its direction; a cell is free inside the 4..46 band until a part takes it.
	[Theory]
	[InlineData(0, 0, 26, 25, 27, 25)]
	[InlineData(270, 0, 25, 24, 25, 23)]
	[InlineData(90, 90, 24, 25, 23, 25)]
	[InlineData(270, 180, 25, 26, 25, 27)]
	public void AttachPointsTakeTheCellsAlongTheirDirection(int rot, int parentRot, int firstX, int firstY, int secondX, int secondY)
	{
		// From cell (25, 25) the first cell lies one step along rot + parentRot and the second
		// lies two steps. 0 goes +x and 270 goes -y. 90 + 90 = 180 goes -x, and 270 + 180 = 450,
		// the same as 90, goes +y.
		PartPoint point = new PartPoint();
		point.Set(rot, parentRot, 25, 25);
		Assert.Equal(new[] { firstX, firstY, secondX, secondY }, new[] { point.firstX, point.firstY, point.secondX, point.secondY });
	}

	[Fact]
	public void FreeCellsAreThoseNoPartTakesInsideTheBand()
	{
		EngineHost.Reset();
		// On a new PartManager the centre cell (25, 25) is already taken. A pair is free only if
		// both cells lie inside 4..46 on each axis and are untaken: 4 and 46 pass, 3 and 47 fail.
		// SetPointArray marks a cell taken, and with false frees it.
		PartManager ship = new GameObject("PartManager").AddComponent<PartManager>();
		Assert.False(ship.CheckPointArray(25, 25));
		Assert.True(ship.CheckPointArray(26, 25, 27, 25));
		Assert.True(ship.CheckPointArray(4, 46));
		Assert.False(ship.CheckPointArray(3, 25));
		Assert.False(ship.CheckPointArray(26, 25, 26, 47));
		ship.SetPointArray(27, 25);
		Assert.False(ship.CheckPointArray(26, 25, 27, 25));
		ship.SetPointArray(27, 25, false);
		Assert.True(ship.CheckPointArray(26, 25, 27, 25));
	}

	// Upgrading costs base + change x (level - 1)^2 (bodies 500 x level^2); selling pays a tenth of the
	// upgrade price times the level.
	[Theory]
	[InlineData(WeaponType.Guided, 1, 200, 20)]
	[InlineData(WeaponType.Guided, 2, 900, 180)]
	[InlineData(WeaponType.Splash, 1, 300, 30)]
	[InlineData(WeaponType.Spike, 1, 1000, 100)]
	public void UpgradeAndSellPricesFollowTypeAndLevel(WeaponType type, int level, int upgrade, int sell)
	{
		// Selling pays upgrade / 10 x level; Guided level 2 gives 900 / 10 x 2 = 180.
		Assert.Equal(upgrade, GameManager.getWeaponUpgradePrice(type, level));
		Assert.Equal(sell, GameManager.getSellPrice(upgrade, level));
		// A body upgrade costs 500 x level^2, so a sale pays 500 x level^2 / 10 x level = 50 x
		// level^3; level 2 gives 400.
		Assert.Equal(50 * level * level * level, GameManager.getSellPrice(GameManager.getBodyUpgradePrice(level), level));
	}
}
