using Xunit;

// The jobs of issue 9, run through Player: the menu, notifications, the back key, viewing mode, help, more games.
public class NavigationJobTests
{
	const string Menu = "UI/Left/YRMenuView(Clone)/Panel/";

	[Fact]
	public void NejikoOpensTheMenuWithCautionsAndItMovesToHelpWhereThePageLoads()
	{
		// A design not yet looked at, and mission 2 unlocked at the start (not yet checked).
		string save = Host.NewSave(ints: "\"DesignData_totalShippedQuantity\":1", strings: "\"DesignData_possessions\":\"1\"");
		string output = Host.Run(save, "tap UI/StartButton", "tap Nejiko", "show", "tap " + Menu + "Help", "show");
		string menu = output.Substring(output.IndexOf("> show"), output.IndexOf("> tap " + Menu) - output.IndexOf("> show"));
		Assert.Contains(Menu + "Design/CautionIcon(Clone): sprite=icon_caution", menu);
		Assert.Contains(Menu + "Mission/CautionIcon(Clone): sprite=icon_caution", menu);
		Assert.DoesNotContain(Menu + "Main/CautionIcon", menu);
		Assert.Contains("UI/MenuButton/Label: \"とじる\"", menu);
		Assert.Contains("PlaySound Sound/NejikoTap", Host.Between(output, "> tap Nejiko", "> show"));
		Assert.Contains("WebView load file:///android_asset/Help/index.html", output);
		Assert.DoesNotContain("WebView: no page", output);
		string help = Host.After(output, "> show");
		Assert.Contains("UI/WebView: url=file:///android_asset/Help/index.html (visible)", help);
		Assert.DoesNotContain("Machine1(Clone)", help);
	}

	[Fact]
	public void HelpHidesThePageUnderItsMenuAndGoesBackToMain()
	{
		string output = Host.Run(Host.NewSave(), "tap UI/StartButton", "tap UI/MenuButton", "tap " + Menu + "Help",
			"tap UI/MenuButton", "show", "tap UI/MenuButton", "wait 0.5", "show", "key escape", "show");
		string open = output.Substring(output.IndexOf("> show"), output.IndexOf("> wait") - output.IndexOf("> show"));
		Assert.Contains("(hidden)", open);
		Assert.Contains(Menu + "Main: [on]", open);
		string closed = output.Substring(output.IndexOf("> wait"), output.IndexOf("> key") - output.IndexOf("> wait"));
		Assert.Contains("(visible)", closed);
		Assert.DoesNotContain("YRMenuView", closed);
		Assert.Contains("UI/RobotCounter: \"0/10\"", Host.After(output, "> show"));
	}

	[Fact]
	public void EscapeClosesTheMenuThenAsksToExit()
	{
		string output = Host.Run(Host.NewSave(), "tap UI/StartButton", "tap UI/MenuButton", "key escape", "show",
			"key escape", "show", "tap YRAlertDialog(Clone)/OK");
		string closed = output.Substring(output.IndexOf("> show"), output.LastIndexOf("> key") - output.IndexOf("> show"));
		Assert.DoesNotContain("YRMenuView", closed);
		Assert.DoesNotContain("YRAlertDialog", closed);
		Assert.Contains("UI/MenuButton/Label: \"メニュー\"", closed);
		string alert = Host.After(output, "> key escape");
		Assert.Contains("YRAlertDialog(Clone)/Message: \"ゲームを終了しますか？\"", alert);
		Assert.Contains("UI/MenuButton: [off]", alert);
		Assert.Contains("Quit", Host.After(output, "> tap YRAlertDialog"));
	}

	[Fact]
	public void NotificationsShowOneAtATime()
	{
		// Missions 2 and 3 unlock together when Main starts.
		string save = Host.NewSave(ints: "\"DesignData_totalShippedQuantity\":3", strings: "\"DesignData_possessions\":\"1\"");
		string output = Host.Run(save, "tap UI/StartButton", "show", "wait 2.5", "show");
		string first = output.Substring(output.IndexOf("> show"), output.IndexOf("> wait") - output.IndexOf("> show"));
		Assert.Contains("YRNotificationPanel(Clone)/Message: \"ミッション2が出てきた！\"", first);
		Assert.DoesNotContain("ミッション3", first);
		Assert.Contains("YRNotificationPanel(Clone)/Message: \"ミッション3が出てきた！\"", Host.After(output, "> show"));
	}

	[Fact]
	public void ADragTurnsTheFactoryAndTheResetButtonBringsItBack()
	{
		// The current mission is the View one (mission 8): it completes after more than a full turn.
		string save = Host.NewSave(ints: "\"MissionData_current\":7", strings: "\"MissionData_states\":\"5,5,5,5,5,5,5,3\"");
		string output = Host.Run(save, "tap UI/StartButton", "finger down 100 300", "finger move 800 300", "show",
			"finger move 900 300", "finger up 900 300", "tap UI/ResetButton", "wait 1", "show");
		string turning = output.Substring(output.IndexOf("> show"), output.IndexOf("> finger move 900") - output.IndexOf("> show"));
		Assert.Contains("UI/ResetButton: [on]", turning);
		Assert.DoesNotContain("Mission Complete", turning);
		Assert.Contains("Flurry Mission Complete {mission_id=7}", output);
		Assert.DoesNotContain("UI/ResetButton", Host.After(output, "> show"));
	}

	[Fact]
	public void MoreGamesOpensTheStoreAndTheOldBannerIsGone()
	{
		string output = Host.Run(Host.NewSave(), "tap UI/Banner", "tap UI/MoreGamesButton");
		Assert.Contains("? no object UI/Banner", output);
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer", output);
	}
}
