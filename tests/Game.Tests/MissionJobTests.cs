using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The mission jobs, run through Player: the Mission screen, the mission state panel in Main, a mission from start to reward.
public class MissionJobTests
{
	[Fact]
	public void AShipMissionStartedInTheMissionScreenCompletesInMainAndPaysItsRewardOnce()
	{
		string save = Host.NewSave();
		string[] toMission = { "tap UI/MenuButton", "tap UI/Left/YRMenuView(Clone)/Panel/Mission" };
		string output = Host.Run(save, new[] { "tap UI/StartButton" }.Concat(toMission).Concat(new[] {
			"show", "tap List/Grid/200", "tap UI/YRMissionDetailWindow(Clone)/OK", "key escape" })
			.Concat(Host.StartMachine.Skip(1)).Concat(new[] {
			"wait 7", "tap UI/ShippingButton", "tilt -1 0", "wait 3", "show", "tap UI/MissionStatePanel/ShowDetail", "show", "wait 8", "show" }).ToArray());
		string list = Host.Between(output, "> show", "> tap List");
		Assert.Equal(45, Regex.Matches(list, @"List/Grid/\d+/No").Count);
		Assert.Contains("List/Grid/200/Title: \"はじめての出荷\"", list);
		Assert.Contains("List/Grid/501/Lock: sprite=mission_lock", list);
		Assert.Contains("Flurry Mission Start {mission_id=0}", output);
		Assert.Contains("PlaySound Sound/Challenge", Host.Between(output, "> tap UI/YRMissionDetailWindow(Clone)/OK", "> key escape"));
		string main = Host.Between(output, "> wait 3", "> tap UI/MissionStatePanel");
		Assert.Contains("Flurry Mission Complete {mission_id=0}", main);
		Assert.Contains("UI/YRNotificationPanel(Clone)/Message: \"ミッション1を達成した！\"", main);
		Assert.Contains("UI/MissionStatePanel/ShowDetail/Label: \"達成\"", main);
		string reward = Host.After(output, "> tap UI/MissionStatePanel");
		Assert.Contains("UI/YRMissionCompleteWindow(Clone)/Title: \"はじめての出荷\"", reward);
		Assert.Contains("UI/YRReceipt(Clone)/Body/Label: \"ミッション報酬 100G\"", reward);
		Assert.Contains("PlaySound Sound/Register", reward);
		Assert.Contains("UI/InfomationPanel/Money: \"160\"", Host.After(reward, "> show"));
		Assert.Contains("List/Grid/100/State: \"達成\"", Host.After(reward, "> show"));

		output = Host.Run(save, new[] { "tap UI/StartButton" }.Concat(toMission).Concat(new[] { "tap List/Grid/400", "wait 8", "show" }).ToArray());
		Assert.Contains("UI/YRMissionCompleteWindow(Clone)/Title: \"はじめての出荷\"", output);
		Assert.DoesNotContain("ミッション報酬", output);
		Assert.Contains("UI/InfomationPanel/Money: \"160\"", output);
	}
}
