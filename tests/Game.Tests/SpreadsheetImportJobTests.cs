/*
 * Loads the workbook copied beside the test binaries into the game in two ways. One goes through
 * Player's import commands on a running game; the other calls each table's UpdateSpreadsheet
 * directly on components made in the test process. The direct test checks that every column lands
 * in its field, and the screenshot test checks the name of the capture file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The editor's tools: Player's spreadsheet import of the workbook in Workbook/, the columns each table reads, and the screenshot.
public class SpreadsheetImportJobTests
{
	static string Book(string table) { return Path.Combine(AppContext.BaseDirectory, "Workbook", table); }

	[Fact]
	public void PlayerImportsTheTablesIntoTheRunningGameAndPrintsTheCounts()
	{
		string output = Host.Run(Host.NewSave(), "import recipes " + Book("Recipes"), "import missions " + Book("Missions"),
			"import tutorial " + Book("Tutorial"));
		// Each import's count is printed on the line right after its echoed command.
		Assert.Contains("> import recipes " + Book("Recipes") + "\n2 recipes create", output);
		Assert.Contains("> import missions " + Book("Missions") + "\n2 missions create", output);
		// Only the tutorial import is refused, because the run never leaves the title scene.
		Assert.Contains("? no tutorial in this scene", output);
	}

	[Fact]
	public void TheScreenshotInMainIsWrittenToTheSaveFolder()
	{
		string save = Host.NewSave();
		Host.Run(save, "tap UI/StartButton", "send Capture CaptureScreenShot");
		// Exactly one file must exist, named by date and time as eight digits, a dash and six
		// digits.
		Assert.Matches(@"Screenshots[/\\]\d{8}-\d{6}\.png$", Assert.Single(Directory.GetFiles(Path.Combine(save, "Screenshots"))));
	}

	[Fact]
	public void EachTableTakesEveryColumnIntoItsField()
	{
		var book = (RecipeBook)new GameObject("RecipeBook").AddComponent(typeof(RecipeBook));
		book.UpdateSpreadsheet(new SpreadsheetWorkbook(Book("Recipes")));
		Recipe r = book.recipes[1];
		// recipes[1] is the workbook's second recipe row.
		Assert.Equal(("Robot07", 1, 0.25, 4, 105, 106), (r.robotResourceId, r.robotId, r.probability, r.machineGrade, r.sBadgeRequirement, r.uBadgeRequirement));
		Assert.Equal(new[] { 101, 102, 103 }, r.robotValue);
		Assert.Equal(new[] { 1, 2, 3, 5, 6, 7 }, r.materials);

		MissionManager mm = MissionManager.GetInstance();
		// The missions are kept and put back before any assert runs. A failing check then cannot
		// leave the shared MissionManager holding the workbook's missions for other tests.
		Mission[] kept = mm.missions;
		mm.UpdateSpreadsheet(new SpreadsheetWorkbook(Book("Missions")));
		Mission m = mm.missions[1];
		mm.missions = kept;
		Assert.Equal((1, "m02", MissionType.ShipExt, "Ship, ship", "Ship them", 500), (m.missionId, m.localizeId, m.missionType, m.title, m.description, m.compensation));
		Assert.Equal(new[] { ("Robot02", 21), ("Robot03", 22), ("Robot04", 23) }, m.unlockRequirement.robotRequirements.Select(q => (q.robotResourceId, q.quantity)));
		Assert.Equal((50, 6, 2), (m.unlockRequirement.totalShippedQuantity, m.unlockRequirement.machineGrade, m.unlockRequirement.factoryGrade));
		Assert.Equal(new[] { ("Robot05", 31), ("Robot06", 32), ("Robot07", 33) }, m.completeRequirement.robotRequirements.Select(q => (q.robotResourceId, q.quantity)));

		var go = new GameObject("Tutorial");
		go.SetActive(false);	// no Awake: it would become the running tutorial
		var tutorial = (TutorialController)go.AddComponent(typeof(TutorialController));
		tutorial.UpdateSpreadsheet(new SpreadsheetWorkbook(Book("Tutorial")));
		Assert.Equal(new[] { (TutorialEvent.Event.ShowMessage, "tutorial_1"), (TutorialEvent.Event.CallFunction, "Machine") },
			tutorial.tutorialData.Select(e => (e.eventType, e.parameter)));
	}
}
