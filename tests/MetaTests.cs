using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The meta jobs (J26-J36) as a person runs them, and the rules they rest on. Jobs that must react to what
// happens (or own a product) run the host in this process.
[Collection("Engine")]
public class MetaTests : IDisposable
{
	const string PastTutorial = "tutorial int 28";
	readonly TextWriter console = Console.Out;
	StringWriter output;
	readonly HashSet<string> hints = new HashSet<string>();

	public void Dispose()
	{
		Console.SetOut(console);
	}

	// The host in this process, on a new save of these lines, past the title.
	void Start(params string[] save)
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = HostRun.Save(save);
		Console.SetOut(output = new StringWriter());
		Program.Start();
		Run("tap UIButtonForMainStart", "wait 2");
	}

	void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Run(command);
			hints.Add(TutorialManager.Instance.tutorialText.text);
		}
	}

	// Plays on (launching from the hangar when a run ends) until done, at most the given game seconds.
	void Until(Func<bool> done, float seconds, Action each = null)
	{
		for (float t = 0; t < seconds && !done(); t += 1 / 30f)
		{
			if (GameManager.isGamePause && IngameUIManager.Instance.currentType != IngameUIManager.UIType.Play && GameManager.tutorial != 19)
				Run("tap StartButton");
			each?.Invoke();
			EngineHost.Frame();
			hints.Add(TutorialManager.Instance.tutorialText.text);
		}
		Assert.True(done());
	}

	static GameObject Obj(string name)
	{
		return EngineHost.Objects.First(o => o.name == name);
	}

	// Drags the control stick (or an item) toward a point of the flight world.
	string DragToward(string name, Vector3 world, float seconds)
	{
		Camera game = Obj("PlayerCamera").GetComponent<Camera>(), ui = Obj("UICamera").GetComponent<Camera>();
		Vector3 from = Obj(name).transform.position, to = ui.ScreenToWorldPoint(game.WorldToScreenPoint(world));
		return FormattableString.Invariant($"drag {name} {to.x - from.x} {to.y - from.y} {seconds}");
	}

	[Fact]
	public void QuestOffersComeInFlightAndAreRejectedOrSeenAcceptedAndShowProgress()
	{
		Start(PastTutorial);
		QuestManager quest = QuestManager.Instance;
		Until(() => quest.ButtonSee.activeSelf, 200);
		Assert.Equal("Watch an ad and get a reward!", quest.QuestCaption.text);
		Run("tap UIButtonForQuestSee", "tap UIButtonForQuestReject");
		Assert.Contains("[Ads] shown questAccept", output.ToString());
		Assert.False(quest.ButtonAccept.activeSelf);

		Until(() => quest.ButtonSee.activeSelf, 200);
		Run("tap UIButtonForQuestSee");
		Assert.Equal(QuestManager.QuestState.Accepted, quest.currentQuestState);
		Run("tap UIButtonForQuestAccept");
		Assert.Equal(QuestManager.QuestState.Questing, quest.currentQuestState);
		Assert.True(quest.QuestText.gameObject.activeSelf);
		Assert.Matches("^(0/\\d+|\\d+km|\\d+ sec|Find the target point!)$", quest.QuestText.text);
	}

	[Theory]
	[InlineData(QuestManager.QuestType.DestMeteor, 1, 50)]
	[InlineData(QuestManager.QuestType.TouchShip, 2, 10)]
	[InlineData(QuestManager.QuestType.GetFuel, 3, 7)]
	public void QuestGoalGrowsWithLevelAndTheClaimedRewardPaysByLevel(QuestManager.QuestType type, int level, int goal)
	{
		Start(PastTutorial, "level int " + level);
		QuestManager quest = QuestManager.Instance;
		quest.currentQuestType = type;
		quest.NextState(QuestManager.QuestState.Questing);
		Assert.Equal("0/" + goal, quest.QuestText.text);
		quest.ReportProgresss(type, goal - 1);
		Assert.Equal(QuestManager.QuestState.Questing, quest.currentQuestState);
		quest.ReportProgresss(type);
		Assert.True(quest.ButtonReward.activeSelf);
		long gold = GameManager.currentGold;
		Run("tap UIButtonForQuestReward", "wait 1");
		Assert.Equal(gold + 1000 + level * 1000, GameManager.currentGold);
		Assert.Equal(QuestManager.QuestState.Waiting, quest.currentQuestState);
	}

	[Fact]
	public void EveryThirdRunEndsWithTheAdAndItsGoldReward()
	{
		string save = HostRun.Save(PastTutorial, "gold int 0");
		string run = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap StartButton", "wait 12", "tap StartButton", "wait 12",
			"tap StartButton", "wait 12", "show");
		Assert.Contains("[Ads] shown endGame", run);
		Assert.Contains("adrewardText: Thanks for watching!\\nYou got 1000 gold.", run);
		Assert.True(int.Parse(HostRun.Saved(save, "gold")) >= 1000);
	}

	[Fact]
	public void PurchasesAndRestoreComeBackUnpaidAndGrantNothing()
	{
		string save = HostRun.Save(PastTutorial);
		string run = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap UIButtonForNoAds", "tap UIButtonForOption2",
			"tap GoldTier1", "tap GoldTier5", "tap UIButtonForRestore", "show");
		foreach (string sku in new[] { "remove_ads", "speed_play", "goldtier1", "goldtier5" })
			Assert.Contains("[Billing] purchase " + sku + " -> not paid", run);
		Assert.Equal(4, run.Split("[Dialog] Purchase failed: The purchase could not be completed.").Length - 1);
		Assert.Contains("[Dialog] Restore purchases: Restore failed: no purchases found.", run);
		Assert.Contains("goldText: 200", run);
		Assert.Null(HostRun.Saved(save, "RemoveAds"));
		Assert.Null(HostRun.Saved(save, "SpeedPlay"));
	}

	[Theory]
	[InlineData("remove_ads", "UIButtonForNoAds", "RemoveAds", 1)]
	[InlineData("speed_play", "UIButtonForOption2", "SpeedPlay", 1)]
	[InlineData("goldtier1", "GoldTier1", "gold", 200200)]
	[InlineData("goldtier3", "GoldTier3", "gold", 1500200)]
	[InlineData("goldtier5", "GoldTier5", "gold", 5000200)]
	public void AnOwnedProductIsGranted(string sku, string button, string key, int value)
	{
		Start(PastTutorial);
		AndroidInAppPurchaseManager.MarkOwnedForTest(sku);
		Run("tap " + button, "wait 1");
		Assert.Equal(value, PlayerPrefs.GetInt(key));
		Assert.Contains("[Billing] purchase " + sku + " -> paid", output.ToString());
		if (sku == "remove_ads")
		{
			Assert.False(Obj("UIButtonForNoAds").activeSelf);
			Run("tap UIButtonForRestore");
			Assert.Contains("Your purchases have been restored.", output.ToString());
		}
		if (sku == "speed_play")
			Assert.Equal(1.5f, Time.timeScale);
	}

	[Fact]
	public void OptionsToggleAndPersistTheLanguageRetranslatesAndStatsSpeedAndRecordingRun()
	{
		string save = HostRun.Save(PastTutorial);
		string run = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap UIButtonForOptionMenu", "tap UIButtonForOption3",
			"tap UIButtonForOption4", "tap UIButtonForOption5", "tap UIButtonForOption6", "tap UIButtonForOption9", "tap UIButtonForOption2",
			"tap UIButtonForOption12", "tap UIButtonForOption0", "tap UIButtonForOption7", "show", "tap closeOptionMenuButton", "show");
		string[] shows = run.Split("> show");
		Assert.Contains("UIOptionMenu playing OpenOptionMenu", shows[1]);
		Assert.Contains("levelText: 레벨 1-1", shows[1]);
		Assert.Contains("tabText3: 0h 0m 0s\\n0\\n", shows[1]);
		Assert.Contains("UIOptionMenu playing CloseOptionMenu", shows[2]);
		Assert.Contains("[Quality] 1", shows[0]);
		Assert.Contains("[Billing] purchase speed_play -> not paid", shows[0]);
		Assert.Contains("[Everyplay] start recording", shows[0]);
		foreach (string key in new[] { "music 1", "sound 1", "vibration 1", "fixcontroller 0", "lowquality 0", "Language 1" })
			Assert.Equal(key.Split(' ')[1], HostRun.Saved(save, key.Split(' ')[0]));

		string again = HostRun.Play(save, "show");
		Assert.Contains("[Quality] 1", again);
		Assert.Contains("tutorialText: 튜토리얼 완료!", again);
	}

	[Theory]
	[InlineData(3, "music")]
	[InlineData(4, "sound")]
	[InlineData(5, "vibration")]
	[InlineData(6, "fixcontroller")]
	public void AnOptionSavedOffStartsOffAndItsButtonTurnsItOnAndSavesIt(int option, string key)
	{
		Start(PastTutorial, key + " int 1");
		SpriteRenderer check = UIOptionMenu.Instance.checkButton[option - 1];
		Assert.Equal(Color.black, check.color);
		Run("tap UIButtonForOption" + option);
		Assert.Equal(0, PlayerPrefs.GetInt(key));
		Assert.Equal(Color.yellow, check.color);
	}
}
