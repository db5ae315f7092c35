using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

// Shared set-up, built in code (no scene): saves go to a temp folder; one SelreriaManager with a
// master book of 30 recipes "R0".."R29" (robotId = index), a MissionManager and a Localization.
internal static class World
{
	[ModuleInitializer]
	internal static void Init()
	{
		string saves = Directory.CreateTempSubdirectory("game-tests").FullName;
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saves);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(saves, true);
		var go = new GameObject("SelreriaManager");
		go.SetActive(false);	// Awake runs Init at once: set the fields first
		var manager = (SelreriaManager)go.AddComponent(typeof(SelreriaManager));
		manager.localization = new GameObject("Localization");
		manager.localization.AddComponent(typeof(Localization));
		manager.missionManager = new GameObject("MissionManager");
		manager.missionManager.AddComponent(typeof(MissionManager));
		manager.masterRecipeBook = Book(Enumerable.Range(0, 30).Select(i => Recipe("R" + i, 1, 0)).ToArray());
		go.SetActive(true);
	}

	internal static Recipe Recipe(string id, double probability, int machineGrade, params int[] materials)
	{
		var r = new Recipe { robotResourceId = id, probability = probability, machineGrade = machineGrade };
		materials.CopyTo(r.materials, 0);
		return r;
	}

	internal static RecipeBook Book(params Recipe[] recipes)
	{
		var book = (RecipeBook)new GameObject("RecipeBook").AddComponent(typeof(RecipeBook));
		for (int i = 0; i < recipes.Length; i++) recipes[i].robotId = i;
		book.recipes = recipes;
		book.Init();
		return book;
	}

	internal static FactoryData Factory() { var d = new FactoryData(); FactoryDataManager.GetInstance().SetData(d); return d; }
	internal static MachineData Machine() { var d = new MachineData(); MachineDataManager.GetInstance().SetData(d); return d; }
	internal static DesignData Design() { var d = new DesignData(); DesignDataManager.GetInstance().SetData(d); return d; }
	internal static MissionData Missions() { var d = new MissionData(); MissionDataManager.GetInstance().SetData(d); return d; }

	// Three slots, as the spreadsheet gives; the unused ones empty.
	internal static RobotRequirement[] Reqs(params (string id, int n)[] reqs)
	{
		var r = new RobotRequirement[3];
		for (int i = 0; i < 3; i++)
			r[i] = i < reqs.Length ? new RobotRequirement { robotResourceId = reqs[i].id, quantity = reqs[i].n } : new RobotRequirement();
		return r;
	}

	internal static Mission Mission(MissionType type, params (string, int)[] reqs)
	{
		return new Mission {
			missionType = type,
			completeRequirement = new CompleteRequirement { robotRequirements = Reqs(reqs) },
			unlockRequirement = new UnlockRequirement { robotRequirements = Reqs() },
		};
	}

	// The one mission of that type, running (fresh MissionData, mission 0 started).
	internal static MissionManager Begin(MissionType type, params (string, int)[] reqs)
	{
		MissionManager mm = MissionManager.GetInstance();
		mm.missions = new[] { Mission(type, reqs) };
		Missions().Start(0);
		return mm;
	}
}
