using System.IO;
using System.Linq;
using Xunit;

// The first play, run through Player: the three tutorial scenes from the title to the saved flag, then the next start.
public class TutorialJobTests
{
	const string Box = "tap Tutorial/MessagePanel/Box", Win = "tap UI/YRSettingWindow(Clone)/", Menu = "tap UI/Left/YRMenuView(Clone)/Panel/";
	// Tutorial_Main through to Tutorial_Design's indicator on the first robot.
	const string ToDesign = "tap UI/StartButton|show|box 1|show|box 3|show|tap Machine1(Clone)|box 2"
		+ "|" + Win + "FuelButton|show|tap UI/YRSelectFuelView(Clone)/Contents/0|box 2"
		+ "|" + Win + "Material1|tap UI/YRSelectMaterialView(Clone)/Contents/0|box 2|" + Win + "StartButton|wait 2|box 3"
		+ "|tap UI/ShippingButton|box 2|tilt -1 0|wait 3|tilt 0 0|box 3|show|tap Nejiko|box 2|" + Menu + "Design|box 4|show";

	// Commands split by '|'; "box n" is n taps on the message box (a first tap finishes the text, the next goes on).
	static string[] Script(string s)
	{
		return s.Split('|').SelectMany(c => c.StartsWith("box ") ? Enumerable.Repeat(Box, int.Parse(c.Substring(4))) : new[] { c }).ToArray();
	}

	[Fact]
	public void TheFirstPlayLeadsThroughMainDesignAndMissionThenSavesTheFlagAndTheNextStartGoesToMain()
	{
		string save = Directory.CreateTempSubdirectory("game-save").FullName;
		string output = Host.Run(save, Script(ToDesign
			+ "|tap UI/Carrusel/ScrollView/YRDesignIndexPanel(Clone)/0|box 4|wait 1|show|tap UI/MenuButton|box 2|" + Menu + "Mission"
			+ "|box 4|tap List/Grid/200|box 2|tap UI/YRMissionDetailWindow(Clone)/OK|box 4|show"));
		string[] shows = output.Split("> show").Skip(1).ToArray();
		// The message types out; the first tap shows it whole with the next icon.
		Assert.Contains("Tutorial/MessagePanel/Box/Text: \"よ\"", shows[0]);
		Assert.DoesNotContain("icon_next", shows[0]);
		Assert.Contains("Tutorial/MessagePanel/Box/Text: \"ようこそ！ここはロボット工場だよ。\"", shows[1]);
		Assert.Contains("Tutorial/MessagePanel/Box/Next: sprite=icon_next", shows[1]);
		Assert.Contains("Tutorial/Machine/IndicatorDown(Clone)", shows[2]);
		Assert.Contains("UI/ShippingButton: [off]", shows[2]);
		Assert.Contains("Tutorial/FireWoodButton/IndicatorNormal(Clone)", shows[3]);
		Assert.DoesNotContain("Tutorial/FuelButton/Indicator", shows[3]);
		// One robot made for 50 G and shipped for 10 G.
		Assert.Contains("Tutorial/Nejiko/IndicatorNoTap(Clone)", shows[4]);
		Assert.Contains("UI/InfomationPanel/Money: \"60\"", shows[4]);
		Assert.Contains("Tutorial/Robo/IndicatorNormal(Clone)", shows[5]);
		Assert.Contains("Tutorial/Menu/IndicatorDown(Clone)", shows[6]);
		Assert.Contains("UI/MenuButton: [on]", shows[6]);
		string before = output.Substring(0, output.IndexOf("tutorial completed"));
		Assert.Contains("Flurry Mission Start {mission_id=0}", before);
		Assert.Contains("save ignored", before);
		Assert.DoesNotContain("save UserData", before);
		// Tutorial_Main plays Main's sounds: a robot made, the gate, a shipment.
		foreach (string sound in new[] { "Spawn", "Gate", "Shipping" }) Assert.Contains("PlaySound Sound/" + sound, before);
		Assert.Contains("Machine1(Clone): clip=make", shows[7]);
		Assert.DoesNotContain("Tutorial/", shows[7]);
		string saved = Host.Saved(save);
		Assert.Contains("\"IsTutorialCompleted\":\"1\"", saved);
		Assert.Contains("\"UserData_money\":60", saved);

		output = Host.Run(save, "tap UI/StartButton", "show");
		Assert.DoesNotContain("Tutorial", output);
		Assert.Contains("UI/InfomationPanel/Money: \"60\"", output);
		Assert.Contains("UI/MissionStatePanel/ShowDetail/Label: \"挑戦中\"", output);
	}

	// A tutorial sheet imported while Tutorial_Design waits for the robot tap: the step after it shows the menu's indicator.
	[Fact]
	public void TheNextStepsIndicatorStaysWhenAStepIsDone()
	{
		string book = Directory.CreateTempSubdirectory("tutorial").FullName;
		File.WriteAllText(Path.Combine(book, "Tutorial.csv"), "event,parameter\n" + string.Concat(Enumerable.Repeat("Stop,\n", 7)) + "ShowIndicator,Menu\nStop,\n");
		string output = Host.Run(Directory.CreateTempSubdirectory("game-save").FullName, Script(ToDesign
			+ "|import tutorial " + book + "|tap UI/Carrusel/ScrollView/YRDesignIndexPanel(Clone)/0|show"));
		string shown = Host.After(output, "> show");
		Assert.Contains("Tutorial/Menu/IndicatorDown(Clone)", shown);
		Assert.DoesNotContain("Tutorial/Robo/Indicator", shown);
	}

	[Fact]
	public void LeavingDuringTheTutorialSavesNothingAndTheNextStartPlaysItAgain()
	{
		string save = Directory.CreateTempSubdirectory("game-save").FullName;
		string output = Host.Run(save, Script("tap UI/StartButton|box 4|tap Machine1(Clone)"));
		Assert.Contains("save ignored", output);
		Assert.False(File.Exists(Path.Combine(save, "PlayerPrefs.json")));
		output = Host.Run(save, "tap UI/StartButton", "show");
		Assert.Contains("Flurry Tutorial Start", output);
		Assert.Contains("Tutorial/MessagePanel/Box/Text", output);
	}
}
