using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostRun;
using static PartData;

// The flight jobs (J4-J17) as a person plays them from the hangar, and the rules they rest on. Steering toward
// what only the screen shows (a pickup, the bonus ship, the store, the destination's pointer) runs the host in
// this process, where the test looks where the person looks; the rest run it as a new process.
[Collection("Engine")]
public class FlightTests
{
	// Level-8 chain bombs around four bodies (with a fifth on each when deep): no meteor gets through, and
	// with deep fuel bodies the mission's kills come fast.
	static PartData Fleet(bool deep = true)
	{
		PartData L() => Gun(WeaponType.Lightning, 8);
		PartData Arm() => deep ? Body(BodyType.BodyFuelUp, 8, L(), L(), Body(BodyType.BodyFuelUp, 8, L(), L(), L(), L(), L()), L(), L()) : Body(BodyType.None, 1, L(), L(), null, L(), L());
		return Ship(Arm(), Arm(), Arm(), Arm());
	}

	static readonly string[] Launch = { "tap UIButtonForMainStart", "wait 3", "tap StartButton" };

	static string Play(string save, params string[] commands) => HostRun.Play(save, Launch.Concat(commands).ToArray());

	// The numbers a label shows in each `show`, in order (e.g. "totalDestroyCountText" gives the kills).
	static int[] Shown(string output, string label) => Regex.Matches(output, "  " + label + ": (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	// A person steers toward what they see, a stretch at a time, until there.
	static void SteerTo(Func<Vector3> target, Func<bool> there)
	{
		for (int i = 0; i < 40 && !there(); i++)
		{
			Vector2 d = target() - PlayerObject.Instance.transform.position;
			Run(FormattableString.Invariant($"drag UIButtonForControl {d.normalized.x} {d.normalized.y} {Mathf.Clamp(d.magnitude / 1.5f, 0.3f, 2f)}"));
		}
	}

	// Flies the ship to just above a thing in the flight world and taps it: there it shows below the ship, clear
	// of the ship's parts and of the UI buttons along the top of the screen.
	static void TapFromAbove(Transform thing)
	{
		Func<Vector3> above = () => thing.position + new Vector3(0, 2.2f, 0);
		SteerTo(above, () => Vector2.Distance(above(), PlayerObject.Instance.transform.position) < 0.5f);
		Run("tap " + thing.name);
	}

	// The fuel the screen shows.
	static float Fuel() => Shown(Screen(), "curFuelText").Single();

	[Fact]
	public void J4_DragTurnsAndFliesTheShipWhileTheFingerIsDown()
	{
		Start(Save(Ship(Body())));
		Run(Launch);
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
		// The ship's only guns: three around the mothership, seven on a body with a second body; its missiles
		// still hit after a minute of flight.
		PartData G() => Gun(kind, 8);
		string output = Play(Save(Ship(G(), Body(BodyType.BodyFuelUp, 8, G(), G(), Body(BodyType.BodyFuelUp, 8, G(), G(), G(), G(), G()), G(), G()), G(), G())),
			"wait 30", "show", "wait 40", "show");
		int[] gold = Shown(output, "goldText");
		Assert.True(gold[0] > 200 && gold[1] > gold[0], output);
	}

	[Fact]
	public void J6_MeteorsDieWithCoinsAndTheCounterShowsKillsOfTheLevelsTarget()
	{
		string output = Play(Save(Ship(Gun(WeaponType.Lightning, 8), Body()), "level int 2"), "wait 12", "show");
		Assert.Matches("totalDestroyCountText: [1-9]\\d*/400", output);
		Assert.True(Shown(output, "goldText").Last() > 200, output);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void J7_ACrashCostsTwentyPlusTenAClearAndVibratesWhenOn(int vibrationOff)
	{
		Start(Save(Ship(Body()), "GameClearCount int 1", "vibration int " + vibrationOff));
		Run(Launch);
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		// Flies until the fuel falls by more than its drain in a frame: the first crash (or crashes at once).
		float fuel = PlayerObject.Instance.currentEnergy;
		for (int i = 0; i < 1800 && PlayerObject.Instance.currentEnergy > fuel - 5; i++)
		{
			fuel = PlayerObject.Instance.currentEnergy;
			EngineHost.Frame();
		}
		Console.SetOut(console);
		float lost = fuel - PlayerObject.Instance.currentEnergy;
		Assert.True(lost > 29.9f && Mathf.Abs(lost - Mathf.Round(lost / 30) * 30) < 0.1f, "lost " + lost);
		Assert.Equal(vibrationOff == 0, printed.ToString().Contains("[Vibrate]"));
	}

	[Fact]
	public void J8_FuelDrainsAndAPickupAddsTwenty()
	{
		Start(Save(Fleet()));
		Run(Launch);
		// The low-fuel warning repeats until it is stopped.
		Assert.True(AudioManager.Instance.sfxObjectList[(int)AudioManager.SFXType.FuelWarning].source.loop);
		Run("wait 25");
		float before = Fuel();
		Assert.InRange(before, 860, 866);
		BonusFuelObject pickup = BonusFuelManager.Instance.bonusObjects.OrderBy(b => Vector2.Distance(b.transform.position, PlayerObject.Instance.transform.position)).First();
		Vector3 spot = pickup.transform.position;
		float start = Time.time;
		SteerTo(() => spot, () => pickup.transform.position != spot);
		float flight = Time.time - start;
		Assert.InRange(Fuel(), before - flight + 18, before - flight + 21);
		// The fuel shows in flight only.
		Run("tap ButtonObject");
		Assert.DoesNotContain("curFuelText", Screen());
	}

	[Fact]
	public void J9_BreakdownOpensTheHangarFullWithTheReviewAtLevel3AndTheAdRewardEveryThirdTime()
	{
		string output = Play(Save(Ship()), "wait 12", "tap StartButton", "wait 12", "tap StartButton", "wait 15", "show", "tap StartButton", "wait 1", "show");
		string[] shows = output.Split("> show");
		Assert.Contains("inventoryMenu playing OpenInventory", shows[1]);
		Assert.Contains("[Ads] shown endGame", output);
		Assert.True(Shown(output, "goldText")[0] >= 1200, output);
		Assert.True(Shown(shows[2], "curFuelText")[0] >= 8, output);

		string review = Play(Save(Ship(), "level int 3"), "wait 12", "show");
		Assert.Contains("ReviewPopup playing OpenOptionMenu", review);
	}

	[Fact]
	public void J10_TheGiveUpButtonAndEscapeReturnToTheHangarWithoutRefuelling()
	{
		string output = Play(Save(Ship()), "wait 2", "tap ButtonObject", "show", "tap StartButton", "wait 2", "key Escape", "show", "tap StartButton", "show");
		string[] shows = output.Split("> show");
		Assert.Contains("inventoryMenu playing OpenInventory", shows[1]);
		Assert.Contains("inventoryMenu playing OpenInventory", shows[2]);
		Assert.True(Shown(shows[3], "curFuelText")[0] <= 6, output);
		Assert.DoesNotContain("seeAdsVideo", output);
	}

	[Fact]
	public void J11_TouchingTheBonusShipPaysItsBonus()
	{
		Start(Save(Ship(Body())));
		Run(Launch);
		BonusObject bonus = BonusManager.Instance.bonusObjects[0];
		for (int i = 0; i < 20 && bonus.currentState != ObjectBase.ObjectState.Active; i++)
			Run("wait 1");
		int clicks = GameManager.bonusClick;
		TapFromAbove(bonus.transform);
		Assert.Equal(clicks + 1, GameManager.bonusClick);
		Assert.True(int.Parse(IngameUIManager.Instance.goldText.text) >= 210);
	}

	[Fact]
	public void J12_ReachingTheDestinationPastTheTargetCompletesTheMissionForAPartAndTheNextLevel()
	{
		string save = Save(Fleet());
		Start(save);
		Run(Launch);
		Run("wait 50");
		Assert.True(GameManager.isNextPoint);
		// The next point's caption shows in place of the kill counter.
		string screen = Screen();
		Assert.Contains("nextPointText: ", screen);
		Assert.DoesNotContain("totalDestroyCountText", screen);
		// The pointer around the ship turns toward the destination; follow it until there.
		SteerTo(() => PlayerObject.Instance.transform.position + DestinationManager.Instance.destinationPointer.rotation * Vector3.right * 3, () => GameManager.isGamePause);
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

	// An artifact the pilot owns rolls the ending reward again, and only the new roll goes on; a full inventory
	// leaves no room for a unique part, and the reward still ends.
	[Fact]
	public void J15_AnOwnedArtifactRollsTheEndingRewardAgainAndAFullInventoryStillEndsIt()
	{
		InventoryItem[] full = Enumerable.Range(0, 100).Select(i => new InventoryItem { objectType = PartType.Weapon, weaponType = WeaponType.Laser, level = 1, count = 1, partVersion = 1 }).ToArray();
		Start(Save(0, Ship(), full));
		Run("tap UIButtonForMainStart", "wait 3");
		foreach (string artifact in new[] { "ArtifactChargeFuel", "ArtifactShockWave", "ArtifactMoveSpeedUp", "ArtifactAssistanceFuel", "ArtifactDiscountUpgrade", "ArtifactFortuneCookie", "FullThrottle", "GalaxyStrike" })
			PlayerPrefs.SetInt(artifact, 1);
		long playTime = GameManager.playTime;
		GameManager.playTime = TimeSpan.TicksPerSecond;
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			// Each reward reports the play time once; a roll left running would report it again.
			for (int i = 1; i <= 10; i++)
			{
				RewardManager.Instance.StartCoroutine("endingreward");
				Run("wait 1");
				RewardManager.Instance.StopAllCoroutines();
				Assert.Equal(i, Regex.Matches(printed.ToString(), "on YOUR_LEADERBOARD_ID_PLAYTIME").Count);
			}
		}
		finally
		{
			Console.SetOut(console);
			GameManager.playTime = playTime;
		}
	}

	[Fact]
	public void J16_TheUniqueStoreAppearsOnABreakdownAndSellsAUniquePartFor5000()
	{
		string save = Save(Fleet(false), "gold int 6000", "ArtifactFortuneCookie int 1");
		Start(save);
		Run(Launch);
		// Flights break down until the store is up with most of its minute left (a rare kill also opens it).
		IngameUIManager ui = IngameUIManager.Instance;
		for (int i = 0; i < 30 && !(ui.isEnableStore && ui.storeTimer < 20); i++)
		{
			Run("wait 1", "tap StartButton");
			for (int s = 0; s < 200 && !GameManager.isGamePause; s++)
				Run("wait 1");
		}
		Run("wait 1", "tap StartButton", "wait 1");
		Assert.Matches("^0:[2-5][0-9]$", ui.uniqueStoreTimerText.text);
		// Its items are for sale only inside.
		Assert.DoesNotContain(" UIButtonForBuyUnique1", Screen());
		TapFromAbove(ui.UniqueStoreObject.transform);
		Assert.Equal(IngameUIManager.UIType.UniqueStore, ui.currentType);
		int gold = int.Parse(HostRun.Saved(save, "gold"));
		Run("tap UIButtonForBuyUnique1");
		Assert.Equal(gold - 5000, int.Parse(HostRun.Saved(save, "gold")));
		Assert.Equal(1, InventoryManager.Instance.inventoryData.items.Count(item => item != null));
	}

	[Fact]
	public void J17_LaunchingFromTheHangarBlastsTheMeteorsNearTheShip()
	{
		// The first meteors to arrive break the 20-fuel ship down; the others around stay for the launch.
		string output = Play(Save(Ship(Body(BodyType.None, 1))), "wait 25", "show", "tap StartButton", "wait 0.4", "show");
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
		Start(Save(Ship(Gun(WeaponType.Lightning), Body(), Gun(WeaponType.Lightning))));
		Run(Launch);
		Run("wait 1");
		// In flight with the clock held (nothing fires by itself) and every gun ready, the key or a skill fires them.
		Time.timeScale = 0;
		foreach (WeaponObject gun in PlayerObject.Instance.guns)
			gun.shotTime = Time.time - gun.delay - 1;
		Run(fire);
		Time.timeScale = 1;
		Assert.All(PlayerObject.Instance.guns, gun => Assert.Equal(Time.time, gun.shotTime));
	}

	// Rules the flight jobs rest on.

	[Theory]
	[InlineData(600, false, false, "600/600")]
	[InlineData(601, false, true, null)]
	[InlineData(601, true, false, "0/800")]
	public void ManageLevelClearsTheMissionPastLevelTimes200KillsAndRewardsAtTheUnlockedDestination(int kills, bool unlocked, bool nextPoint, string counter)
	{
		Start(Save(Ship(), "level int 3"));
		GameManager.destroyCount = kills;
		GameManager.isDestinationUnLock = unlocked;
		GameManager.ManageLevel();
		Assert.Equal(nextPoint, GameManager.isMissionClear);
		Assert.Equal(nextPoint, GameManager.isNextPoint);
		Assert.Equal(unlocked ? 4 : 3, GameManager.level);
		if (counter != null)
			Assert.Equal(counter, IngameUIManager.Instance.totalDestroyCountText.cachedTextMesh.text);
	}

	[Theory]
	[InlineData(WeaponType.Laser, 3, 1.2f, 0.56f, 0.4f, 3450)]
	[InlineData(WeaponType.Guided, 8, 8.18f, 0.35f, 0.95f, 34500)]
	[InlineData(WeaponType.Splash, 2, 0.6f, 0.98f, 1.1f, 1300)]
	[InlineData(WeaponType.Lightning, 2, 0.5f, 2.42f, 0f, 2500)]
	[InlineData(WeaponType.Spike, 5, 10000f, 0f, 0f, 17000)]
	public void WeaponStatsGrowWithTheSquareOfTheLevelAndLevel8CountsAs10(WeaponType type, int level, float damage, float delay, float range, int price)
	{
		PlayerPrefs.FilePath = HostRun.Save();
		EngineHost.Reset();
		Assert.Equal(damage, GameManager.getWeaponDamage(type, level), 3);
		Assert.Equal(delay, GameManager.getWeaponDelay(type, level), 3);
		Assert.Equal(range, GameManager.getWeaponRange(type, level), 3);
		Assert.Equal(price, GameManager.getWeaponUpgradePrice(type, level));
	}

	[Fact]
	public void BodyChainSpikeAndSellFormulasAndTheStrikeAndThrottleArtifacts()
	{
		PlayerPrefs.FilePath = HostRun.Save("GalaxyStrike int 1", "FullThrottle int 1");
		EngineHost.Reset();
		Assert.Equal(0.48f, GameManager.getWeaponDamage(WeaponType.Laser, 1), 3);
		Assert.Equal(0.48f, GameManager.getWeaponDelay(WeaponType.Laser, 1), 3);
		Assert.Equal(new[] { 10, 55, 110 }, new[] { GameManager.getBodyFuel(1), GameManager.getBodyFuel(8), GameManager.getBodyFuel(8, true) });
		Assert.Equal(new[] { 20f, 34f, 20f }, new[] { GameManager.getBodyDamage(1), GameManager.getBodyDamage(8), GameManager.getBodyAttackSpeed(9) });
		Assert.Equal(new[] { 500, 8000, 45 }, new[] { GameManager.getBodyUpgradePrice(1), GameManager.getBodyUpgradePrice(4), GameManager.getSellPrice(150, 3) });
		Assert.Equal(11, GameManager.getchainCount(8));
		Assert.Equal(3.8f, GameManager.getSpikeMinusHealth(3), 3);
	}

	[Theory]
	[InlineData(1, MeteorManager.MeteorType.Normal)]
	[InlineData(3, MeteorManager.MeteorType.Big)]
	[InlineData(5, MeteorManager.MeteorType.Fast)]
	[InlineData(6, MeteorManager.MeteorType.Division)]
	public void TheLevelSetsTheMeteorKindsThatCome(int level, MeteorManager.MeteorType hardest)
	{
		Start(Save(Ship(), "level int " + level));
		Run(Launch);
		Run("wait 5");
		Assert.Equal(hardest, MeteorManager.Instance.meteorObjects.Where(m => m.currentState == ObjectBase.ObjectState.Active).Max(m => m.meteorType));
	}

	// A spike takes its own toll, not 20 plus 10 a clear (J7 checks a plain crash's cost).
	[Fact]
	public void ACrashCosts20Plus10AClearAndASpikeItsOwnToll()
	{
		Start(Save(Ship(), "GameClearCount int 2"));
		PlayerObject.Instance.currentEnergy = 100;
		PlayerObject.Instance.Crash(MeteorManager.MeteorType.Normal, true, GameManager.getSpikeMinusHealth(3));
		Assert.Equal(96.2f, PlayerObject.Instance.currentEnergy, 3);
	}
}
