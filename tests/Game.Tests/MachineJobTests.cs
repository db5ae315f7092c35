using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The jobs of the first screens, run through Player: start the game, make robots, production while away, save and load.
public class MachineJobTests
{
	static int Robots(string output)
	{
		return int.Parse(Regex.Match(output, "UI/RobotCounter: \"(\\d+)/10\"").Groups[1].Value);
	}

	[Fact]
	public void TitleStartsTheSavedGameInMain()
	{
		string output = Host.Run(Host.NewSave(), "show", "tap UI/StartButton", "show");
		Assert.Contains("UI/StartButton: [on]", output.Substring(0, output.IndexOf("> tap")));
		string main = Host.After(output, "> show");
		Assert.Contains("UI/RobotCounter: \"0/10\"", main);
		Assert.Contains("UI/InfomationPanel/Money: \"100\"", main);
		Assert.Contains("UI/ShippingButton/Label: \"出荷\"", main);
	}

	[Fact]
	public void TheMachineTakesItsCostMakesRobotsAndStopsWhenTheFuelIsOut()
	{
		string output = Host.Run(Host.NewSave(), Host.StartMachine.Concat(new[] { "wait 7", "show", "wait 180", "show" }).ToArray());
		Assert.Contains("UI/YRSettingWindow(Clone)/Cost: \"50G\"", output);
		string running = output.Substring(output.IndexOf("> wait 7"), output.IndexOf("> wait 180") - output.IndexOf("> wait 7"));
		Assert.Contains("UI/InfomationPanel/Money: \"50\"", running);
		Assert.Equal(1, Robots(running));
		Assert.Contains("Machine1(Clone): clip=make", running);
		Assert.Contains("YRNotificationPanel(Clone)/Message: \"新しいロボット「ネンドン」ができた！\"", running);
		string stopped = Host.After(output, "> show");
		Assert.Equal(10, Robots(stopped));
		Assert.Contains("Machine1(Clone): clip=idle", stopped);
		// The setting window, the machine's start, its make animation and a robot made each play their sound.
		foreach (string sound in new[] { "Popup", "Boot", "Kankan", "Spawn" }) Assert.Contains("PlaySound Sound/" + sound, output);
	}

	[Fact]
	public void TheStartIsRefusedWithoutEnoughMoney()
	{
		string output = Host.Run(Host.NewSave(40), Host.StartMachine.Concat(new[] { "show" }).ToArray());
		Assert.Contains("UI/YRSettingWindow(Clone)/StartButton: [off]", output);
		Assert.Contains("? not tappable UI/YRSettingWindow(Clone)/StartButton", output);
		Assert.Contains("UI/InfomationPanel/Money: \"40\"", Host.After(output, "> show"));
	}

	[Fact]
	public void RobotsMadeWhilePausedAppearOnResume()
	{
		string output = Host.Run(Host.NewSave(), Host.StartMachine.Concat(new[] { "pause", "wait 7", "resume", "show" }).ToArray());
		Assert.Matches("Suspended Span: [78]s", output);
		Assert.Equal(1, Robots(Host.After(output, "> show")));
	}

	[Fact]
	public void MoneyRobotsAndTheMachineSurviveARestart()
	{
		string save = Host.NewSave();
		Host.Run(save, Host.StartMachine.Concat(new[] { "wait 20" }).ToArray());
		string output = Host.After(Host.Run(save, "tap UI/StartButton", "show"), "> show");
		Assert.Contains("UI/InfomationPanel/Money: \"50\"", output);
		Assert.InRange(Robots(output), 3, 4);
		Assert.Contains("Machine1(Clone): clip=make", output);
	}
}
