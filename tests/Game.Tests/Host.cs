using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

// Runs the built Player as a user does: the commands on standard input, the saves in PERSISTENT_DATA_PATH.
internal static class Host
{
	// A save as the first play leaves it: tutorial done, 100 G, the machine idle, mission 0 open. More saved
	// values can be given as JSON members, e.g. ints "\"FactoryData_grade\":1", strings "\"X\":\"1\"".
	const string AfterTutorial = "{\"int\":{\"UserData_money\":MONEY,\"MachineData_fuel\":-1,\"MachineData_material1\":-1,"
		+ "\"MachineData_material2\":-1,\"MachineData_material3\":-1,\"MachineData_feverCount\":25,\"MissionData_current\":-1INTS},"
		+ "\"string\":{\"IsTutorialCompleted\":\"1\",\"MissionData_states\":\"2\"STRINGS}}";

	internal static string NewSave(int money = 100, string ints = "", string strings = "")
	{
		string dir = Directory.CreateTempSubdirectory("game-save").FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), AfterTutorial.Replace("MONEY", money.ToString())
			.Replace("INTS", ints == "" ? "" : "," + ints).Replace("STRINGS", strings == "" ? "" : "," + strings));
		return dir;
	}

	internal static string Run(string save, params string[] commands)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
		};
		info.Environment["PERSISTENT_DATA_PATH"] = save;
		using Process p = Process.Start(info);
		p.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	// The output from the last line that starts with marker on.
	internal static string After(string output, string marker)
	{
		return output.Substring(output.LastIndexOf(marker, StringComparison.Ordinal));
	}

	// The output from the first line that starts with from, up to the next line that starts with to.
	internal static string Between(string output, string from, string to)
	{
		int start = output.IndexOf(from, StringComparison.Ordinal);
		return output.Substring(start, output.IndexOf(to, start, StringComparison.Ordinal) - start);
	}

	// The number a label shows, e.g. Number(output, "UI/InfomationPanel/Money") for its first "UI/InfomationPanel/Money: \"50\"".
	internal static int Number(string output, string path)
	{
		return int.Parse(Regex.Match(output, Regex.Escape(path) + ": \"(\\d+)\"").Groups[1].Value);
	}

	// The save file as Player left it.
	internal static string Saved(string save)
	{
		return File.ReadAllText(Path.Combine(save, "PlayerPrefs.json"));
	}

	// Title's start button, then the machine set up with firewood and clay (fuel 0, material 0).
	internal static readonly string[] StartMachine = {
		"tap UI/StartButton", "tap Machine1(Clone)",
		"tap UI/YRSettingWindow(Clone)/FuelButton", "tap UI/YRSelectFuelView(Clone)/Contents/0",
		"tap UI/YRSettingWindow(Clone)/Material1", "tap UI/YRSelectMaterialView(Clone)/Contents/0",
		"show", "tap UI/YRSettingWindow(Clone)/StartButton",
	};
}
