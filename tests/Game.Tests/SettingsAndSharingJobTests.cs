/*
 * Drives the game through Host.Run and splits the echoed output at "> show", so shows[i] holds the
 * i-th show plus the commands run before the next one. The settings test runs the same save folder
 * a second time to see which toggles were kept. The sharing tests post from the daily report and
 * from the robot detail window, then check the posted text and what follows it.
 */
using System;
using Xunit;

// The jobs of issue 14, run through Player: the settings screen, sharing a text, sharing an image.
public class SettingsAndSharingJobTests
{
	static readonly string[] ToSetting = { "tap UI/StartButton", "tap UI/MenuButton", "tap UI/Left/YRMenuView(Clone)/Panel/Setting" };

	[Fact]
	public void TwitterLogsInAndOutAndTheMutedBgmAndSeStayMutedAfterARestart()
	{
		string save = Host.NewSave();
		string output = Host.Run(save, ToSetting[0], ToSetting[1], ToSetting[2], "show", "tap UI/Twitter", "show",
			"tap UI/Twitter", "show", "tap YRAlertDialog(Clone)/OK", "show", "tap UI/BGM", "tap UI/SE",
			"tap UI/MenuButton", "tap UI/Left/YRMenuView(Clone)/Panel/Main", "tap Machine1(Clone)", "show");
		string[] shows = output.Split("> show");
		// shows[1] is the untouched settings screen. Each later index follows one more Twitter
		// step: the login, then the logout question, then its OK.
		Assert.Contains("UI/Twitter/Check: sprite=Button_chkOFF", shows[1]);
		Assert.Contains("UI/BGM/Check: sprite=Button_chkON", shows[1]);
		Assert.Contains("UI/Twitter/Check: sprite=Button_chkON", shows[2]);
		Assert.Contains("UI/YRNotificationPanel(Clone)/Message: \"ログインしました\"", shows[2]);
		Assert.Contains("YRAlertDialog(Clone)/Message: \"つぶやき用のアカウントからログアウトしますか？\"", shows[3]);
		Assert.Contains("UI/Twitter/Check: sprite=Button_chkOFF", shows[4]);
		Assert.DoesNotContain("YRAlertDialog", shows[4]);
		// With SE off, opening the setting window in Main plays no sound.
		Assert.Contains("UI/YRSettingWindow(Clone)", shows[5]);
		// Only the output after the SE tap is searched, and that output covers returning to Main
		// and opening the machine's window.
		Assert.DoesNotContain("PlaySound", Host.After(output, "> tap UI/SE"));

		// Nejiko's tap opens the menu silently, as the saved SE setting is read at the start.
		string again = Host.Run(save, ToSetting[0], "tap Nejiko", ToSetting[2], "show");
		// This run reads the same save folder, so the missing Factory1 BGM shows that the BGM mute
		// was stored as well.
		Assert.DoesNotContain("BGM Factory1", again);
		Assert.DoesNotContain("PlaySound", again);
		Assert.Contains("UI/BGM/Check: sprite=Button_chkOFF", Host.After(again, "> show"));
		Assert.Contains("UI/SE/Check: sprite=Button_chkOFF", Host.After(again, "> show"));
	}

	[Fact]
	public void TheMenusGrayOutGoesWithTheMenuAfterALoginBehindIt()
	{
		string output = Host.Run(Host.NewSave(), ToSetting[0], ToSetting[1], ToSetting[2], "tap UI/MenuButton", "tap UI/Twitter",
			"tap UI/MenuButton", "wait 1", "tap UI/YRGrayOutView(Clone)");
		// The menu was opened over the settings screen, Twitter was tapped behind it, and the menu
		// was closed. The gray-out tap must then find no object, which shows that closing the menu
		// removed its gray-out.
		Assert.Contains("? no object UI/YRGrayOutView(Clone)", output);
	}

	[Fact]
	public void TheDailyReportIsTweetedAfterALoginAndCompletesTheSnsMission()
	{
		// Yesterday 40 robots for 600 G; the current mission is the SNS one (mission 5).
		string save = Host.NewSave(ints: "\"MissionData_current\":4", strings: "\"MissionData_states\":\"5,5,5,5,3\",\"UserData_today\":\""
			+ DateTime.Today.AddDays(-1) + "\",\"UserData_reportMoney\":\"600,0,0,0,0,0,0\",\"UserData_reportShip\":\"40,0,0,0,0,0,0\"");
		string window = "UI/YRMessagePostWindow(Clone)/Contents/";
		string output = Host.Run(save, "tap UI/StartButton", "tap UI/YRReportWindow(Clone)/Twitter", "show", "tap " + window + "OK",
			"show", "wait 2.5", "show", "wait 2.5", "show");
		string[] shows = output.Split("> show");
		Assert.Contains(window + "Title: \"つぶやく\"", shows[1]);
		Assert.Contains(window + "Message: \"今日は40体出荷して600Gかせいだ！ ロボ工場 スマホ版\"", shows[1]);
		// shows[1] also holds the output of the OK tap, so the post itself and the mission
		// completion appear in this segment.
		Assert.Contains("Twitter post: 今日は40体出荷して600Gかせいだ！ ロボ工場 スマホ版 #ロボ工場 http://example.com/robo/", shows[1]);
		// The saved MissionData_current of 4 is logged as mission_id=4, while the player is told
		// it is mission 5.
		Assert.Contains("Flurry Mission Complete {mission_id=4}", shows[1]);
		Assert.DoesNotContain("YRMessagePostWindow", shows[2]);
		Assert.Contains("UI/YRReportWindow(Clone)/Twitter: [on]", shows[2]);
		Assert.Contains("ミッション5を達成した！", shows[3]);
		Assert.Contains("UI/YRNotificationPanel(Clone)/Message: \"投稿しました\"", shows[4]);
	}

	[Fact]
	public void TheRobotDetailWindowPostsItsScreenshotOnFacebookAndCancelPostsNothing()
	{
		string save = Host.NewSave(ints: "\"DesignData_totalShippedQuantity\":1", strings: "\"DesignData_possessions\":\"11\",\"DesignData_checkDesign\":\"11\"");
		string detail = "UI/YRRobotDetailWindow(Clone)/", window = "UI/YRImagePostWindow(Clone)/Contents/";
		string output = Host.Run(save, "tap UI/StartButton", "tap UI/MenuButton", "tap UI/Left/YRMenuView(Clone)/Panel/Design",
			"tap UI/Carrusel/ScrollView/YRDesignIndexPanel(Clone)/1", "tap " + detail + "Facebook", "show", "tap " + window + "OK",
			"tap " + detail + "Twitter", "show", "tap " + window + "Cancel", "show");
		string[] shows = output.Split("> show");
		Assert.Contains(window + "Title: \"投稿する\"", shows[1]);
		Assert.Contains(window + "Message: \"モクタができた！ ロボ工場 スマホ版\"", shows[1]);
		// The byte count must be a positive number with no leading zero, so an empty image makes
		// this fail.
		Assert.Matches("Facebook post with image \\([1-9]\\d* bytes\\): モクタができた！ ロボ工場 スマホ版\n", shows[1]);
		// The Twitter button reuses the same image window with the tweet title. Cancel then closes
		// it without posting anything.
		Assert.Contains(window + "Title: \"つぶやく\"", shows[2]);
		Assert.DoesNotContain("YRImagePostWindow", shows[3]);
		Assert.Contains(detail + "Close: [on]", shows[3]);
		Assert.DoesNotContain("Twitter post", output);
	}
}
