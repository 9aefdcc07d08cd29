using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static PartData;

// The flight jobs (J4-J17) as a person plays them from the hangar, and the rules they rest on. Most run the
// host as a new process; steering toward what only the screen shows (a pickup, the store, the destination's
// pointer) runs the host in this process, where the test can look where the person looks.
[Collection("Engine")]
public class FlightTests
{
	// Parts of a saved ship: the mothership's points are 0 right, 1 up, 2 left (the base gun's cell), 3 down;
	// a body's 0 and 4 beside its first cell, 1 and 3 beside its second, 2 at its end.
	static PartData Gun(WeaponType type, int level = 1)
	{
		return new PartData { type = PartType.Weapon, weaponType = type, level = level, partVersion = 1 };
	}

	static PartData Body(int level = 8, params PartData[] parts)
	{
		PartData body = new PartData { bodyType = BodyType.BodyFuelUp, level = level, partVersion = 1 };
		parts.CopyTo(body.attachedPart, 0);
		return body;
	}

	static PartData Ship(params PartData[] parts)
	{
		PartData root = new PartData();
		parts.CopyTo(root.attachedPart, 0);
		return root;
	}

	// 36 level-8 chain bombs on eight fuel bodies: the mission's kills come fast.
	static PartData Fleet()
	{
		PartData Arm() => Body(8, Gun(WeaponType.Lightning, 8), Gun(WeaponType.Lightning, 8), Body(8, Enumerable.Range(0, 5).Select(i => Gun(WeaponType.Lightning, 8)).ToArray()), Gun(WeaponType.Lightning, 8), Gun(WeaponType.Lightning, 8));
		return Ship(Arm(), Arm(), Arm(), Arm());
	}

	// A save past the tutorial with this ship.
	static string Save(PartData ship, params string[] lines)
	{
		string data = Convert.ToBase64String(NCLibrary.Util.SerializeToStream(ship).ToArray());
		return HostRun.Save(new[] { "tutorial int 28", "isNewVersionForShip int 1", "gamedata string " + data }.Concat(lines).ToArray());
	}

	static readonly string[] Launch = { "tap UIButtonForMainStart", "wait 3", "tap StartButton" };

	static string Play(string save, params string[] commands)
	{
		return HostRun.Play(save, Launch.Concat(commands).ToArray());
	}

	// The numbers a label shows in each `show`, in order (e.g. "totalDestroyCountText" gives the kills).
	static int[] Shown(string output, string label)
	{
		return Regex.Matches(output, "  " + label + ": (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
	}

	// The host in this process, started as a new process would be (the game's statics fresh).
	static void Start(string save)
	{
		PlayerPrefs.FilePath = save;
		EngineHost.Reset();
		GameManager.isNextPoint = GameManager.isDestinaitonUnLock = false;
		GameManager.playCount = 0;
		IngameUIManager.onUIObject = IngameUIManager.onPopup = IngameUIManager.onQuitButton = false;
		Program.Start();
		Run(Launch);
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	// A person steers toward what they see: drag the stick that way for the time the distance takes.
	static void SteerTo(Vector3 target, float seconds = 0)
	{
		Vector2 d = target - PlayerObject.Instance.transform.position;
		Run(FormattableString.Invariant($"drag UIButtonForControl {d.normalized.x} {d.normalized.y} {(seconds > 0 ? seconds : d.magnitude / 1.4f)}"));
	}

	static float Fuel()
	{
		return float.Parse(IngameUIManager.Instance.curFuelText.text.Split('/')[0]);
	}

	[Fact]
	public void J4_DragTurnsAndFliesTheShipWhileTheFingerIsDown()
	{
		Start(Save(Ship(Body())));
		Run("drag UIButtonForControl 0 1 2");
		Vector3 up = PlayerObject.Instance.transform.position;
		Run("wait 1");
		Assert.InRange(up.y, 2f, 3f);
		Assert.Equal(up, PlayerObject.Instance.transform.position);
		Assert.InRange(PlayerObject.Instance.spaceship.localEulerAngles.z, 85f, 95f);
	}

	[Theory]
	[InlineData(WeaponType.Laser)]
	[InlineData(WeaponType.Guided)]
	[InlineData(WeaponType.Splash)]
	[InlineData(WeaponType.Lightning)]
	[InlineData(WeaponType.Spike)]
	public void J5_EachGunKindDestroysMeteorsOnItsOwn(WeaponType kind)
	{
		// The gun on the base gun's cell is the ship's only gun.
		string output = Play(Save(Ship(null, Body(), Gun(kind, 8))), "wait 25", "show");
		Assert.True(Shown(output, "totalDestroyCountText").Last() > 0, output);
	}

	[Fact]
	public void J6_MeteorsDieWithCoinsAndTheCounterShowsKillsOfTheLevelsTarget()
	{
		string output = Play(Save(Ship(Body()), "level int 2"), "wait 25", "show");
		Assert.Matches("totalDestroyCountText: [1-9]\\d*/400", output);
		Assert.True(Shown(output, "goldText").Last() > 200, output);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void J7_ACrashCostsTwentyPlusTenAClearAndVibratesWhenOn(int vibrationOff)
	{
		string output = Play(Save(Ship(Body()), "GameClearCount int 1", "vibration int " + vibrationOff), "wait 30", "show");
		// 30 s drain 120 to 90; a crash takes 30 more.
		Assert.True(Shown(output, "curFuelText").Last() <= 60, output);
		Assert.Equal(vibrationOff == 0, output.Contains("[Vibrate]"));
	}

	[Fact]
	public void J8_FuelDrainsAndAPickupAddsTwenty()
	{
		Start(Save(Ship(Body())));
		Run("wait 30");
		float before = Fuel();
		Assert.InRange(before, 1, 90);
		BonusFuelObject pickup = BonusFuelManager.Instance.bonusObjects.OrderBy(b => Vector2.Distance(b.transform.position, PlayerObject.Instance.transform.position)).First();
		float flight = Vector2.Distance(pickup.transform.position, PlayerObject.Instance.transform.position) / 1.4f;
		SteerTo(pickup.transform.position);
		Assert.InRange(Fuel(), before - flight - 2 + 20, before + 20);
	}

	[Fact]
	public void J9_BreakdownOpensTheHangarFullWithTheReviewAtLevel3AndTheAdRewardEveryThirdTime()
	{
		string[] run = { "tap StartButton", "wait 12" };
		string output = Play(Save(Ship()), "wait 12", run[0], run[1], run[0], run[1], "wait 3", "show", "tap StartButton", "wait 1", "show");
		string[] shows = output.Split("> show");
		Assert.Contains("inventoryMenu playing OpenInventory", shows[1]);
		Assert.Contains("adrewardText: Thanks for watching!\\nYou got 1000 gold.", shows[1]);
		Assert.True(Shown(output, "goldText")[0] >= 1200, output);
		Assert.True(Shown(shows[2], "curFuelText")[0] >= 8, output);

		string review = Play(Save(Ship(), "level int 3"), "wait 12", "show");
		Assert.Contains("ReviewPopup playing OpenOptionMenu", review);
	}

	[Fact]
	public void J10_TheGiveUpButtonAndEscapeReturnToTheHangarWithoutRefuelling()
	{
		string output = Play(Save(Ship()), "wait 2", "tap ButtonObject", "show", "tap StartButton", "wait 2", "key Escape", "show");
		string[] shows = output.Split("> show");
		Assert.Contains("inventoryMenu playing OpenInventory", shows[1]);
		Assert.Contains("inventoryMenu playing OpenInventory", shows[2]);
		Assert.True(Shown(shows[2], "curFuelText")[0] <= 6, output);
		Assert.DoesNotContain("seeAdsVideo", output);
	}

	[Fact]
	public void J11_TouchingTheBonusShipPaysItsBonus()
	{
		string output = Play(Save(Ship(Body())), "wait 10", "show", "tap Bonus1", "show");
		int[] gold = Shown(output, "goldText");
		Assert.DoesNotContain("cannot tap", output);
		Assert.True(gold[1] >= gold[0] + 10, output);
	}

	[Fact]
	public void J12_ReachingTheDestinationPastTheTargetCompletesTheMissionForAPartAndTheNextLevel()
	{
		string save = Save(Fleet());
		Start(save);
		Run("wait 50");
		Assert.True(GameManager.isNextPoint);
		// The pointer around the ship turns toward the destination; follow it until there.
		for (int i = 0; i < 30 && !GameManager.isGamePause; i++)
		{
			SteerTo(PlayerObject.Instance.transform.position + DestinationManager.Instance.destinationPointer.rotation * Vector3.right, 1.5f);
		}
		Assert.Equal("MISSION COMPLETE", RewardManager.Instance.missionCompleteText.text);
		Assert.Matches("lv.2|Unique", RewardManager.Instance.rewardExplain.text);
		Assert.Equal(1, InventoryManager.Instance.inventoryData.items.Count(item => item != null));
		Assert.Equal("2", HostRun.Saved(save, "level"));
	}

	[Fact]
	public void J13_AfterTheMissionTheTeleportPutsTheShipBesideTheDestination()
	{
		string output = Play(Save(Fleet()), "wait 50", "tap UIButtonForTeleportButton", "drag UIButtonForControl -1 0 3", "wait 1", "show");
		Assert.Contains("missionCompleteText: MISSION COMPLETE", output);
	}

	[Fact]
	public void J15_ClearingLevel7GivesTheEndingRewardCreditsAndARestartAtLevel1WithAClear()
	{
		string save = Save(Fleet(), "level int 7");
		string output = Play(save, "wait 140", "tap UIButtonForTeleportButton", "drag UIButtonForControl -1 0 3", "wait 1", "show", "wait 7", "show", "tap UIButtonForCreditSkip", "wait 7", "tap UIButtonForMainStart", "wait 3", "show");
		string[] shows = output.Split("> show");
		Assert.Contains("missionCompleteText: MISSION COMPLETE", shows[1]);
		Assert.Matches("rewardExplain: .*(Unique|Artifact)", shows[1]);
		Assert.Contains("block playing BlackAlphaOn1.0", shows[2]);
		Assert.Contains("levelText: LEVEL 2-1", shows[3]);
		Assert.Equal("1", HostRun.Saved(save, "level"));
		Assert.Equal("1", HostRun.Saved(save, "GameClearCount"));
	}

	[Fact]
	public void J16_TheUniqueStoreAppearsOnABreakdownAndSellsAUniquePartFor5000()
	{
		string save = Save(Ship(), "gold int 6000", "ArtifactAssistanceFuel int 1", "ArtifactFortuneCookie int 1");
		Start(save);
		for (int i = 0; i < 30 && !IngameUIManager.Instance.isEnableStore; i++)
		{
			Run("tap StartButton");
			for (int s = 0; s < 200 && !GameManager.isGamePause; s++)
				Run("wait 1");
		}
		Run("tap StartButton", "wait 1");
		Assert.Equal("0:59", IngameUIManager.Instance.uniqueStoreTimerText.text);
		SteerTo(IngameUIManager.Instance.UniqueStoreObject.transform.position);
		Run("tap UniqueStoreObject");
		Assert.Equal(IngameUIManager.UIType.UniqueStore, IngameUIManager.Instance.currentType);
		int gold = int.Parse(HostRun.Saved(save, "gold"));
		Run("tap UIButtonForBuyUnique1");
		Assert.Equal(gold - 5000, int.Parse(HostRun.Saved(save, "gold")));
		Assert.Equal(1, InventoryManager.Instance.inventoryData.items.Count(item => item != null));
	}

	[Fact]
	public void J17_LaunchingFromTheHangarBlastsTheMeteorsNearTheShip()
	{
		// The first flight breaks down within the tank's 10 s; the meteors around stay for the launch.
		string output = Play(Save(Ship()), "wait 12", "show", "tap StartButton", "wait 0.4", "show");
		int[] kills = Shown(output, "totalDestroyCountText");
		Assert.Equal(0, kills[0]);
		Assert.True(kills[1] > 0, output);
	}

	[Theory]
	[InlineData("key Space")]
	[InlineData("tap UIButtonForWeaponSkill2")]
	[InlineData("tap UIButtonForWeaponSkill3")]
	public void J5_J14_SpaceAndBothSkillButtonsFireTheGuns(string fire)
	{
		// In the hangar nothing fires by itself; the meteors around the ship wait there.
		string output = Play(Save(Fleet()), "wait 10", "key Escape", "wait 2", "show", fire, "wait 3", "show");
		int[] kills = Shown(output, "totalDestroyCountText");
		Assert.True(kills[1] > kills[0], output);
	}
}
