/*
 * Plays scripted sessions through the host from a built save and checks the printed screen text.
 * HostRun.Save builds a save from the given entries, Play runs the commands in order and returns
 * the output, and Saved reads one value back from the save afterwards.
 */
using Xunit;

// The title jobs (J1-J3) through the host, as a person starts the game.
public class StartTests
{
	/// <summary>
	/// Save entry that sends the start tap into the hangar instead of the first hint.
	/// </summary>
	const string PastTutorial = "tutorial int 28";

	[Fact]
	public void BootLoadsTheTableAppliesTheSavedLanguageAndOpensTheTitle()
	{
		string title = HostRun.Play(HostRun.Save(), "show");
		// The start button is listed as tappable on the title.
		Assert.Matches("tap: .* UIButtonForMainStart ", title);

		// The first hint, once the title has gone.
		string korean = HostRun.Play(HostRun.Save("Language int 1"), "tap UIButtonForMainStart", "wait 3", "show");
		Assert.Contains("tutorialText: 환영합니다, 파일럿!", korean);
	}

	[Fact]
	public void StartFliesANewSaveOpensTheHangarPastTheTutorialAndRunsAPendingCloudLoad()
	{
		string fresh = HostRun.Play(HostRun.Save(), "tap UIButtonForMainStart", "wait 3", "show");
		Assert.Contains("levelText: LEVEL 1-1", fresh);
		Assert.Contains("tutorialText: Welcome, pilot!", fresh);
		Assert.DoesNotContain("inventoryMenu playing OpenInventory", fresh);
		// Once started, the title button is no longer tappable.
		Assert.DoesNotMatch("tap: .*UIButtonForMainStart", fresh);

		string hangar = HostRun.Play(HostRun.Save(PastTutorial), "tap UIButtonForMainStart", "wait 3", "show");
		Assert.Contains("inventoryMenu playing OpenInventory", hangar);

		// A pending cloud load reaches the hangar with no start tap, and the flag is reset to 0.
		string save = HostRun.Save(PastTutorial, "cloudLoad int 1");
		Assert.Contains("inventoryMenu playing OpenInventory", HostRun.Play(save, "wait 3", "show"));
		Assert.Equal("0", HostRun.Saved(save, "cloudLoad"));
	}

	[Fact]
	public void EscapeQuitsFromTheTitleAndOpensTheQuitDialogInTheHangar()
	{
		string title = HostRun.Play(HostRun.Save(), "key Escape", "show");
		Assert.Contains("[App] Quit", title);
		// The quit ends the run, so the later show is never echoed.
		Assert.DoesNotContain("> show", title);

		string hangar = HostRun.Play(HostRun.Save(PastTutorial), "tap UIButtonForMainStart", "wait 3", "key Escape", "show", "tap UIButtonForReturn", "show", "key Escape", "tap UIButtonForQuitGame", "show");
		string[] shows = hangar.Split("> show");
		Assert.Contains("QuitGameUI playing OpenOptionMenu", shows[1]);
		Assert.Contains("QuitGameUI playing CloseOptionMenu", shows[2]);
		Assert.DoesNotMatch("tap: .*UIButtonForQuitGame", shows[2]);
		Assert.Contains("[App] Quit", shows[2]);
		// Three pieces, not four: the second Escape reopens the dialog, and quitting ends the run
		// before the last show.
		Assert.Equal(3, shows.Length);
	}
}
