/*
 * Runs the game's meta features either in a separate host process driven by text commands or
 * inside this process. The process cases are checked on their printed log and on the keys left in
 * the save. The in-process cases go through Start, which sends console output to a StringWriter,
 * attaches a HintRecorder and leaves the title, then step frame by frame so they can read and set
 * game statics between commands. Until and Repeat advance play until a condition holds, quoting
 * Tail on failure, and Dispose puts the real console back. Statics that one case changes, such as
 * clearGame, the language and the text table, are restored in finally blocks.
 */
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
	/// <summary>
	/// Tutorial steps seen so far, filled by the HintRecorder that Start attaches.
	/// </summary>
	readonly HashSet<int> hints = new HashSet<int>();
	StringWriter output;

	public void Dispose() => Console.SetOut(console);

	// The host in this process, on a new save of these lines, past the title.
	void Start(params string[] save)
	{
		// Output is redirected before HostRun.Start, so the host's start-up lines are captured
		// too; the recorder is added before any frame runs.
		Console.SetOut(output = new StringWriter());
		HostRun.Start(HostRun.Save(save));
		Obj("TutorialManager").AddComponent<HintRecorder>().hints = hints;
		Run("tap UIButtonForMainStart", "wait 2");
	}

	// Notes on every frame the tutorial step whose hint shows (a stray touch may change the language); steps
	// the game passes within one frame (a bonus ship met as it is awaited) count as shown.
	class HintRecorder : MonoBehaviour
	{
		public HashSet<int> hints;
		int step;

		void LateUpdate()
		{
			// When the step jumps by more than one between frames, every step in between counts as
			// shown: going from 3 to 6 adds 4 and 5. The new step itself counts only when the
			// tutorial text equals its translated hint.
			while (step < GameManager.tutorial - 1)
				hints.Add(++step);
			step = GameManager.tutorial;
			if (TutorialManager.Instance.tutorialText.text == I18NTexts.Get("TUTORIAL" + step))
				hints.Add(step);
		}
	}

	static void Run(params string[] commands) => Array.ForEach(commands, c => Program.Run(c));

	// Plays on (launching from the hangar when a run ends) until done, at most the given game seconds.
	void Until(Func<bool> done, float seconds, Action each = null)
	{
		// Each frame advances 1/30 s, so 200 seconds is at most 6000 frames. Being paused outside
		// the play screen is taken as back in the hangar, so StartButton is tapped; each runs
		// before every frame.
		for (float t = 0; t < seconds && !done(); t += 1 / 30f)
		{
			if (GameManager.isGamePause && IngameUIManager.Instance.currentType != IngameUIManager.UIType.Play)
				Run("tap StartButton");
			each?.Invoke();
			EngineHost.Frame();
		}
		Assert.True(done(), Tail());
	}

	// Repeats the commands until done, at most the given times.
	void Repeat(Func<bool> done, int times, params Func<string>[] commands)
	{
		// The commands are functions, so each round builds its text again from positions that may
		// have moved since the last round.
		for (int i = 0; i < times && !done(); i++)
			Array.ForEach(commands, c => Program.Run(c()));
		Assert.True(done(), Tail());
	}

	// The tutorial step and the end of what the game printed, for a failure.
	string Tail() => "step " + GameManager.tutorial + ": " + output.ToString()[Math.Max(0, output.ToString().Length - 3000)..];

	/// <summary>
	/// Active objects sort first, because false sorts before true for !activeInHierarchy, so an
	/// active object wins over an inactive namesake; First throws when no object has the name.
	/// </summary>
	static GameObject Obj(string name) => EngineHost.Objects.OrderBy(o => !o.activeInHierarchy).First(o => o.name == name);

	// Drags an item of the hangar onto a point of the ship.
	static string DragOnto(string item, Vector3 world)
	{
		Camera game = Obj("PlayerCamera").GetComponent<Camera>(), ui = Obj("UICamera").GetComponent<Camera>();
		// The world point goes through the game camera to screen pixels and through the UI camera
		// back to UI units; the drag is the offset from the item's place, formatted invariantly so
		// the decimal point is a dot.
		Vector3 from = Obj(item).transform.position, to = ui.ScreenToWorldPoint(game.WorldToScreenPoint(world));
		return FormattableString.Invariant($"drag {item} {to.x - from.x} {to.y - from.y}");
	}

	// Steers the ship toward a point of the flight world for a while.
	static string Steer(Vector3 world, float seconds)
	{
		// Only the unit direction toward the target is sent, so the ship is steered toward it but
		// not placed there.
		Vector3 d = (world - PlayerObject.Instance.cachedTransform.position).normalized;
		return FormattableString.Invariant($"drag UIButtonForControl {d.x} {d.y} {seconds}");
	}

	[Fact]
	public void QuestOffersAreRejectedOrSeenAndAcceptedWithProgress()
	{
		// Waits up to 200 game seconds for an offer. See plays an ad and moves the offer to
		// Accepted; Reject returns it to Waiting with the accept button hidden.
		Start(PastTutorial);
		QuestManager quest = QuestManager.Instance;
		Until(() => quest.ButtonSee.activeSelf, 200);
		Assert.Equal("Watch an ad and get a reward!", quest.QuestCaption.text);
		Repeat(() => quest.currentQuestState == QuestManager.QuestState.Accepted, 3, () => "tap UIButtonForQuestSee");
		Assert.Contains("[Ads] shown questAccept", output.ToString());
		Repeat(() => quest.currentQuestState == QuestManager.QuestState.Waiting, 3, () => "tap UIButtonForQuestReject");
		Assert.False(quest.ButtonAccept.activeSelf);

		Until(() => quest.ButtonSee.activeSelf, 200);
		Repeat(() => quest.currentQuestState == QuestManager.QuestState.Accepted, 3, () => "tap UIButtonForQuestSee");
		Repeat(() => quest.currentQuestState == QuestManager.QuestState.Questing, 3, () => "tap UIButtonForQuestAccept");
		Assert.True(quest.QuestText.gameObject.activeSelf);
		Assert.Matches("^(\\d+/\\d+|\\d+km|\\d+ sec|Find the target point!)$", quest.QuestText.text);
	}

	[Theory]
	[InlineData(QuestManager.QuestType.DestMeteor, 1, 50)]
	[InlineData(QuestManager.QuestType.TouchShip, 2, 10)]
	[InlineData(QuestManager.QuestType.GetFuel, 3, 7)]
	public void QuestGoalsAndRewardsGrowWithLevel(QuestManager.QuestType type, int level, int goal)
	{
		// The level comes from the save, and the quest type and state are set directly, so no
		// offer is needed; goal - 1 reports keep the quest running and one more completes it.
		Start(PastTutorial, "level int " + level);
		QuestManager quest = QuestManager.Instance;
		quest.currentQuestType = type;
		quest.NextState(QuestManager.QuestState.Questing);
		Assert.Equal("0/" + goal, quest.QuestText.text);
		quest.ReportProgress(type, goal - 1);
		Assert.Equal(QuestManager.QuestState.Questing, quest.currentQuestState);
		quest.ReportProgress(type);
		Assert.True(quest.ButtonReward.activeSelf);
		long gold = GameManager.currentGold;
		Run("tap UIButtonForQuestReward", "wait 1");
		// The reward is 1000 + (level + clearGame x 7) x 1000; with clearGame 0 and level 2 that
		// is 3000 gold.
		Assert.Equal(gold + 1000 + (level + GameManager.clearGame * 7) * 1000, GameManager.currentGold);
		Assert.Equal(QuestManager.QuestState.Waiting, quest.currentQuestState);
	}

	// The meteor kind a quest offer names is the one the accepted quest counts.
	[Fact]
	public void AnAcceptedMeteorKindQuestCountsTheKindItsOfferNamed()
	{
		Start(PastTutorial, "level int 3");
		QuestManager quest = QuestManager.Instance;
		quest.currentQuestType = QuestManager.QuestType.DestMeteorType;
		for (int i = 0; i < 10; i++)
		{
			// Each round offers kind 0, 1 or 2 and enters Questing; the kind must still be the
			// offered one afterward.
			GameManager.missionMeteorType = (MeteorManager.MeteorType)(i % 3);
			quest.NextState(QuestManager.QuestState.Questing);
			Assert.Equal((MeteorManager.MeteorType)(i % 3), GameManager.missionMeteorType);
		}
	}

	// Rules of texts: a wrapped text of one word shows whole; a label's size in a language given none is its own.
	[Fact]
	public void AOneWordTextShowsAndALabelKeepsItsOwnSizeInALanguageWithoutOne()
	{
		Start(PastTutorial);
		TextMesh caption = QuestManager.Instance.QuestCaption;
		caption.GetComponent<TextWrapper>().Set("Two words");
		Run("wait 0.1");
		caption.GetComponent<TextWrapper>().Set("One");
		Run("wait 0.1");
		Assert.Equal("One", caption.text);

		// The fonts a label takes come from the FontHelper resource.
		FontHelper fonts = new GameObject("FontHelper").AddComponent<FontHelper>();
		fonts.fontEnglish = fonts.fontKorean = fonts.fontKoreanTitle = new Font();
		EngineHost.RegisterResource("FontHelper", fonts.gameObject);
		GameObject go = new GameObject("label");
		// The label stays inactive while its mesh, id and sizes are set; it is activated under
		// English, which has 50, against the mesh's own 30.
		go.SetActive(false);
		UII18NLabel label = go.AddComponent<UII18NLabel>();
		label.label = go.AddComponent<TextMesh>();
		label.label.fontSize = 30;
		label.id = "MOTHER_NAME";
		label.isUseFontSizeSetter = true;
		label.fontSize[(int)I18NLanguage.English] = 50;
		I18NTexts.currentLanguage = I18NLanguage.English;
		UII18NLabel.NotifyAll();
		go.SetActive(true);
		Assert.Equal(50, label.label.fontSize);
		// Korean has no size set, so the label falls back to the mesh's 30. The finally block
		// restores English, a static other cases read.
		try
		{
			I18NTexts.currentLanguage = I18NLanguage.Korean;
			UII18NLabel.NotifyAll();
			Assert.Equal(30, label.label.fontSize);
		}
		finally
		{
			I18NTexts.currentLanguage = I18NLanguage.English;
			UII18NLabel.NotifyAll();
		}
	}

	[Fact]
	public void PurchasesAndRestoreComeBackUnpaid()
	{
		string save = HostRun.Save(PastTutorial);
		// Buys all four products and then restores with nothing owned. Each purchase reports not
		// paid with a failure dialog, the restore finds nothing, gold stays 200, and neither
		// ownership key is saved.
		string run = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap UIButtonForNoAds", "tap UIButtonForOptionMenu", "tap UIButtonForOption2",
			"tap UIButtonForOptionMenuClose", "tap UIButtonForShowCoinShopOpen", "tap GoldTier1", "tap GoldTier5", "tap UIButtonForShowCoinShopClose",
			"tap UIButtonForRestore", "show");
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
	[InlineData("speed_play", "UIButtonForOptionMenu UIButtonForOption2", "SpeedPlay", 1)]
	[InlineData("goldtier1", "UIButtonForShowCoinShopOpen GoldTier1", "gold", 200200)]
	public void AnOwnedProductIsGranted(string sku, string buttons, string key, int value)
	{
		Start(PastTutorial);
		// The product is marked owned before the buttons are tapped, so the purchase grants it and
		// the key holds the given value.
		AndroidInAppPurchaseManager.MarkOwnedForTest(sku);
		Run(buttons.Split(' ').Select(button => "tap " + button).Append("wait 1").ToArray());
		Assert.Equal(value, PlayerPrefs.GetInt(key));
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
	public void OptionsToggleAndPersistAndTheLanguageRetranslates()
	{
		string save = HostRun.Save(PastTutorial);
		string run = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap UIButtonForMotherInformation", "tap UIButtonForOptionMenu",
			"tap UIButtonForOption3", "tap UIButtonForOption4", "tap UIButtonForOption5", "tap UIButtonForOption6", "tap UIButtonForOption9",
			"tap UIButtonForOption12", "tap UIButtonForOption0", "tap UIButtonForOption7", "show",
			"tap UIButtonForOptionMenuClose", "show", "tap UIButtonForOptionMenu", "key Escape", "show", "tap UIButtonForShowCoinShopOpen", "key Escape", "show");
		// Unlike Shows, index 0 here is the text before the first show, which holds the recording
		// start; shows[1] is the open option menu.
		string[] shows = run.Split("> show");
		Assert.Contains("UIOptionMenu playing OpenOptionMenu", shows[1]);
		// The option taps switched the language to Korean, so these texts come out in Korean.
		Assert.Contains("levelText: 레벨 1-1", shows[1]);
		Assert.Contains("nameText: 모선", shows[1]);
		Assert.Matches("tabText3: 0h 0m \\d+s\\\\n0\\\\n", shows[1]);
		Assert.Contains("UIOptionMenu playing CloseOptionMenu", shows[2]);
		// The back key closes the open options and the open coin shop, not the game.
		Assert.DoesNotMatch("tap: .*UIButtonForOption3", shows[3]);
		Assert.Contains("coinShop playing CloseOptionMenu", shows[4]);
		Assert.DoesNotMatch("tap: .*GoldTier1", shows[4]);
		Assert.DoesNotContain("QuitGameUI", shows[3] + shows[4]);
		Assert.Contains("[Everyplay] start recording", shows[0]);
		foreach (string key in new[] { "music 1", "sound 1", "vibration 1", "fixcontroller 0", "lowquality 0", "Language 1" })
			Assert.Equal(key.Split(' ')[1], HostRun.Saved(save, key.Split(' ')[0]));

		// A fresh process on the same save starts in Korean.
		Assert.Contains("tutorialText: 튜토리얼 완료", HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "show"));
	}

	[Fact]
	public void AchievementsInTheHangarAndEndingScoresOnTheLeaderboard()
	{
		// Progress goes in percent of each goal: 50 crashes of 100.
		string half = HostRun.Play(HostRun.Save(PastTutorial, "achievementData string " + HostRun.Data(new AchievementData { crash = 50 })), "tap UIButtonForMainStart", "wait 2");
		Assert.Contains("[Social] achievement YOUR_ACHIEVEMENT_ID_01 progress 50", half);

		// Level 7 with review already 1; signing in and the achievement report happen as the game
		// starts.
		Start(PastTutorial, "level int 7", "review int 1");
		Assert.Contains("[Social] signed in", output.ToString());
		Assert.Contains("[Social] achievement YOUR_ACHIEVEMENT_ID_13 progress 0", output.ToString());
		try
		{
			// A pilot who has destroyed the level's 1400 meteors reaches the destination.
			Until(() => GameManager.isMissionClear, 100, () => GameManager.destroyCount = Math.Max(GameManager.destroyCount, 1400));
			// Up to ten tries to reach the destination: start, teleport, then steer toward it for
			// 3 seconds, stopping once the reward is up.
			for (int i = 0; i < 10 && !RewardManager.Instance.isReward; i++)
			{
				Run("tap StartButton", "tap UIButtonForTeleportButton");
				Run(Steer(DestinationManager.Instance.destinationObject.cachedTransform.position, 3));
			}
			Run("wait 8");
			Assert.True(RewardManager.Instance.isReward, Tail());
			Assert.Matches("\\[Social\\] score \\d+ on YOUR_LEADERBOARD_ID_PLAYTIME", output.ToString());
			Run("tap UIButtonForCreditSkip", "wait 7", "tap UIButtonForLeaderBoard");
			Assert.Matches("\\[Social\\]   YOUR_LEADERBOARD_ID_PLAYTIME \\d+", output.ToString().Split("> tap UIButtonForLeaderBoard")[1]);
		}
		finally
		{
			// clearGame is a static that the quest reward formula reads, so it is reset for later
			// cases.
			GameManager.clearGame = 0;
		}
	}

	[Fact]
	public void ReviewThanksOrOpensTheStoreAndIsNotAskedAgain()
	{
		string save = HostRun.Save(PastTutorial, "level int 3");
		// Rating 4 gets a thanks, a Play Store prompt and an opened rating page. review is saved
		// as 1, so a later run shows the ad video after 14 s and no review popup.
		string[] high = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap StartButton", "wait 1", "show", "tap UIButtonForRating4",
			"tap UIButtonForRateReview", "show", "tap UIButtonForRateAppstore").Split("> show");
		Assert.Contains("ReviewPopup playing OpenOptionMenu", high[1]);
		Assert.Contains("ReviewText: Thank you!\\nWould you rate us on the Play Store too?", high[2]);
		Assert.Contains("[Store] open rating page market://", high[2]);
		Assert.Equal("1", HostRun.Saved(save, "review"));
		string again = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap StartButton", "wait 14", "show");
		Assert.Contains("seeAdsVideo", again);
		Assert.DoesNotContain("ReviewPopup playing OpenOptionMenu", again);

		// Rating 1 gets a plain thanks; after OK the option menu opens, so the popup no longer
		// blocks it.
		string low = HostRun.Play(HostRun.Save(PastTutorial, "level int 3"), "tap UIButtonForMainStart", "wait 2", "tap StartButton", "wait 1",
			"tap UIButtonForRating1", "tap UIButtonForRateReview", "show", "tap UIButtonForRateReviewOK", "tap UIButtonForOptionMenu", "show");
		Assert.Contains("ReviewText: Thank you for your rating!", low);
		Assert.Contains("UIOptionMenu playing OpenOptionMenu", low);
	}

	[Fact]
	public void TheTutorialShowsEveryHintToTheEndThenQuestsStart()
	{
		// With no save lines the tutorial starts at step 0. Each stage either waits or repeats the
		// needed action until the next step: driving, tapping bonuses, buying and placing a guided
		// gun, collecting fuel, Escape, choosing and upgrading, buying a body, clearing meteors
		// and flying to the destination.
		Start();
		Until(() => GameManager.tutorial == 1, 10);
		Run("drag UIButtonForControl 1 0 6");
		Until(() => GameManager.tutorial == 4, 20);
		Repeat(() => GameManager.tutorial == 6, 20, () => "tap Bonus1", () => "wait 1");
		Repeat(() => GameManager.tutorial == 7, 3, () => "tap UIButtonForBuyUniqueGuided");
		Repeat(() => GameManager.tutorial == 8, 3,
			() => DragOnto("weaponItem1", PlayerObject.Instance.baseBody.transform.position + Vector3.right * 0.5f));
		Until(() => GameManager.tutorial == 13, 60);
		Repeat(() => GameManager.tutorial == 14, 10, () => Steer(BonusFuelManager.Instance.bonusObjects[0].transform.position, 1));
		Repeat(() => GameManager.tutorial == 15, 3, () => "key Escape");
		Repeat(() => GameManager.tutorial == 16, 3, () => "tap WeaponGuided");
		Repeat(() => GameManager.tutorial == 17, 3, () => "tap UIButtonForUpgradeCheck");
		Until(() => GameManager.tutorial == 21, 60);
		Repeat(() => GameManager.tutorial == 22, 3, () => "tap UIButtonForBuyUniqueBody");
		// A pilot clears the mission's 200 meteors, then flies to the destination.
		Until(() => GameManager.tutorial == 25, 60, () => GameManager.destroyCount = Math.Max(GameManager.destroyCount, 200));
		Repeat(() => GameManager.tutorial > 25, 10, () => "tap StartButton", () => "tap UIButtonForTeleportButton",
			() => Steer(DestinationManager.Instance.destinationObject.cachedTransform.position, 3));
		Until(() => GameManager.tutorial == 28, 20);
		Assert.Equal(Enumerable.Range(0, 29), hints.OrderBy(i => i));
		Assert.Contains("[Social] achievement YOUR_ACHIEVEMENT_ID_17 progress 100", output.ToString());
		Until(() => QuestManager.Instance.ButtonSee.activeSelf, 200);
	}

	// A pilot who stopped mid-way sees the saved step's hint as the game starts.
	[Fact]
	public void AResumedTutorialShowsTheSavedStepsHint()
	{
		Assert.Contains("tutorialText: Touch the give-up button", HostRun.Play(HostRun.Save("tutorial int 14"), "show"));
	}

	[Fact]
	public void TheGameSurvivesARestart()
	{
		string save = HostRun.Save(PastTutorial, "gold int 1000", "level int 2");
		// Buys a guided gun and a body for 100 each (1000 - 200 = 800), attaches the gun and
		// toggles an option. A second process checks the gold, level 2 shown as LEVEL 1-2, the gun
		// on the ship, the body in the inventory and the stats tab.
		HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap ShopButton", "tap UIButtonForBuyUniqueGuided", "wait 1", "drag weaponItem1 6.5 3.1",
			"wait 1", "tap ShopButton", "tap UIButtonForBuyUniqueBody", "tap UIButtonForOptionMenu", "tap UIButtonForOption5", "tap UIButtonForOption0");
		string again = HostRun.Play(save, "tap UIButtonForMainStart", "wait 2", "tap UIButtonForOptionMenu", "tap UIButtonForOption0", "show");
		Assert.Contains("goldText: 800", again);
		Assert.Contains("levelText: LEVEL 1-2", again);
		Assert.Contains("tutorialText: Tutorial complete.", again);
		Assert.Matches("tap: .* WeaponGuided", again);
		Assert.Matches("tap: .* bodyItem1", again);
		Assert.Matches("tabText3: \\d+h \\d+m \\d+s\\\\n1\\\\n0 G\\\\n0\\\\n0\\\\n0\\\\n2\\\\n", again);
		Assert.Equal("1", HostRun.Saved(save, "vibration"));
	}

	[Fact]
	public void TheDeviceRegistersAndShowsItsId()
	{
		string save = HostRun.Save();
		string run = HostRun.Play(save, "show");
		// The installation id is read from the Parse log line; the same id must be shown and saved
		// as ObjectId.
		string id = System.Text.RegularExpressions.Regex.Match(run, "\\[Parse\\] installation created \\{\"objectId\":\"(\\w+)\"").Groups[1].Value;
		Assert.NotEmpty(id);
		Assert.Contains("IdText: ID : " + id, run);
		Assert.Equal(id, HostRun.Saved(save, "ObjectId"));
	}

	[Fact]
	public void APushedCoinOrPartIsGrantedOnceInTheHangar()
	{
		string save = HostRun.Save(PastTutorial);
		// The coin push lands before the hangar, so 200 + 500 = 700 gold comes with a gift screen.
		// The part push during a flight gives a level-2 laser, which then shows as weaponItem1.
		string[] run = HostRun.Play(save, "push {\"alert\":\"Gift\",\"coin\":\"500\"}", "tap UIButtonForMainStart", "wait 3", "show", "wait 6",
			"tap StartButton", "wait 2", "push {\"part\":\"Weapon|Laser|2\"}", "tap StartButton", "wait 12", "show", "wait 6",
			"show").Split("> show");
		Assert.Contains("goldText: 700", run[1]);
		Assert.Contains("missionCompleteText: GIFT ARRIVED", run[1]);
		Assert.Contains("rewardExplain: 500G", run[1]);
		Assert.Contains("rewardExplain: You got a Laser weapon.", run[2]);
		Assert.Matches("tap: .* weaponItem1", run[3]);
		Assert.Contains("levelText: lv.2", run[3]);
		Assert.InRange(int.Parse(HostRun.Saved(save, "gold")), 700, 1199);
	}

	[Fact]
	public void CreditsRollAcrossTheScreenAndBlockButtonsUntilSkipped()
	{
		Start(PastTutorial);
		Camera ui = Obj("UICamera").GetComponent<Camera>();
		// Tapping the option menu while credits roll must not open it; HostRun.Screen reads the
		// in-process screen.
		Run("tap CreditsButton", "tap UIButtonForOptionMenu");
		string rolling = HostRun.Screen();
		// The credits rise from below the UI camera's view into it.
		float below = ui.WorldToScreenPoint(UIEndScreen.Instance.credits.position).y;
		Run("wait 4");
		float shown = ui.WorldToScreenPoint(UIEndScreen.Instance.credits.position).y;
		Run("tap UIButtonForCreditSkip", "wait 2", "tap UIButtonForOptionMenu");
		string skipped = HostRun.Screen();
		// Skipped credits are put away; the next roll starts below the screen again.
		Run("tap UIButtonForOptionMenuClose", "tap CreditsButton");
		float again = ui.WorldToScreenPoint(UIEndScreen.Instance.credits.position).y;
		Assert.Contains("block playing BlackAlphaOn1.0", rolling);
		Assert.DoesNotContain("UIOptionMenu playing OpenOptionMenu", rolling);
		Assert.Matches("tap: .* UIButtonForCreditSkip", rolling);
		Assert.True(below < 0 && shown > 0 && shown < Screen.height && again < 0, below + " " + shown + " " + again);
		Assert.Contains("block playing BlackAlphaOff1.0", skipped);
		Assert.Contains("UIOptionMenu playing OpenOptionMenu", skipped);
		Assert.DoesNotMatch("tap: .* UIButtonForCreditSkip", skipped);
	}

	[Fact]
	public void TheTableParserReadsElevenLanguagesAndLineBreaks()
	{
		string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "I18N.tsv"));
		I18NLanguage language = I18NTexts.currentLanguage;
		try
		{
			// A header row with id A and eleven language columns (ko, en, zh, tr, fr, es, de, pt,
			// ru, pl, ja), then row B numbered 1 to 11. A ^ in a cell becomes a line break, and
			// nothing counts as loaded until Load is called.
			I18NCSVParser.SetCSV("A\tko^2\ten\tzh\ttr\tfr\tes\tde\tpt\tru\tpl\tja {0}\nB\t1\t2\t3\t4\t5\t6\t7\t8\t9\t10\t11\n");
			Assert.False(I18NCSVParser.IsLoad);
			I18NCSVParser.Instance.Load();
			Assert.Equal("ko\n2", I18NCSVParser.LanguageBag["A"].korean);
			Assert.Equal("11", I18NCSVParser.LanguageBag["B"].japanese);
			I18NTexts.currentLanguage = I18NLanguage.Japanese;
			Assert.Equal("ja {0}", I18NTexts.Get("A"));
			// A missing key gives an empty text.
			Assert.Equal("", I18NTexts.Get("C"));
		}
		finally
		{
			// Puts back the shipped table and the language, both static and read by other cases.
			I18NCSVParser.SetCSV(shipped);
			I18NCSVParser.Instance.Load();
			I18NTexts.currentLanguage = language;
		}
	}
}
