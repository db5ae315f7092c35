/*
 * Plays the shipping flow through Host.Run on saves seeded with held robots, shipped counts and
 * report days. It reads stages of the echoed output by slicing at command echoes, then checks the
 * stored JSON with Host.Saved. Money, the shipped total and the robot counter come from show
 * output, and the per-day report arrays are checked after the run.
 */
using System;
using Xunit;

// The shipping jobs, run through Player: ship robots through the gate, badges, the daily report, dragging a robot.
public class ShippingJobTests
{
	[Fact]
	public void TiltedRobotsLeaveThroughTheOpenGateAndArePaid()
	{
		// The save holds two robots of each of the first two kinds, matching the saved shipped
		// counts "2,2,0," checked at the end.
		string save = Host.NewSave(strings: "\"FactoryData_robots\":\"2,2\"");
		string output = Host.Run(save, "tap UI/StartButton", "tap Factory1(Clone)/Gate", "show", "tilt -1 0", "wait 1", "show",
			"wait 6", "show", "tap UI/ShippingButton", "show");
		// The gate tap alone switches the button to its close label and plays the gate sound,
		// before any tilt.
		string opened = output.Substring(0, output.IndexOf("> tilt"));
		Assert.Contains("UI/ShippingButton/Label: \"とじる\"", opened);
		Assert.Contains("PlaySound Sound/Gate", opened);
		string shipping = output.Substring(output.IndexOf("> wait 1"));
		Assert.Contains("PlaySound Sound/Shipping", shipping);
		Assert.Contains("exit shipping mode", shipping);
		// Two robots are paid 10 G and two are paid 15 G: 2 x 10 + 2 x 15 = 50, which is the money
		// the day's report records.
		Assert.Contains("UI/YRReceipt(Clone)/Body/Label: \"ネンドン 10G\"", shipping);
		Assert.Contains("UI/YRReceipt(Clone)/Body/Label: \"モクタ 15G\"", shipping);
		string shipped = output.Substring(output.IndexOf("> wait 6"));
		Assert.Contains("UI/InfomationPanel/Money: \"150\"", shipped);
		Assert.Contains("UI/InfomationPanel/Total: \"4\"", shipped);
		Assert.Contains("UI/RobotCounter: \"0/10\"", shipped);
		// With no robot left the gate only flashes.
		string empty = Host.After(output, "> tap UI/ShippingButton");
		Assert.DoesNotContain("enter shipping mode", empty);
		Assert.Contains("UI/ShippingButton/Label: \"出荷\"", empty);
		string saved = Host.Saved(save);
		Assert.Contains("\"DesignData_shippedQuantites\":\"2,2,0,", saved);
		Assert.Contains("\"UserData_reportMoney\":\"50,0,", saved);
		Assert.Contains("\"UserData_reportShip\":\"4,0,", saved);
	}

	// Three held at once earn the unify badge at the start (10 G -> 15 G); the tenth shipped earns the shipping
	// badge (-> 20 G). The day's report gets what was paid.
	[Fact]
	public void BadgesRaiseTheValueOfTheRobotsShippedAfterThem()
	{
		// The save holds three robots of the first kind with nine already shipped, so the first of
		// the three to leave is the tenth shipped.
		string save = Host.NewSave(strings: "\"FactoryData_robots\":\"3\",\"DesignData_shippedQuantites\":\"9\"");
		string output = Host.Run(save, "tap UI/StartButton", "tap UI/ShippingButton", "tilt -1 0", "wait 1", "show", "wait 6", "show");
		string receipts = output.Substring(output.IndexOf("> wait 1"));
		Assert.Contains("UI/YRReceipt(Clone)/Body/Label: \"ネンドン 15G\"", receipts);
		Assert.Contains("UI/YRReceipt(Clone)/Body/Label: \"ネンドン 20G\"", receipts);
		// 15 + 20 + 20 = 55 paid: the tenth robot goes at 15 G and earns the badge, and the other
		// two go at 20 G. The same 55 is saved as the report's money.
		Assert.Contains("UI/InfomationPanel/Money: \"155\"", Host.After(output, "> show"));
		string saved = Host.Saved(save);
		Assert.Contains("\"DesignData_shippingBadge\":\"1000", saved);
		Assert.Contains("\"DesignData_unifyBadge\":\"1000", saved);
		Assert.Contains("\"UserData_reportMoney\":\"55,0,", saved);
	}

	[Fact]
	public void TheFirstStartOnANewDayShowsYesterdaysReport()
	{
		string yesterday = DateTime.Today.AddDays(-1).ToString();
		// Slot 0 of each report array belongs to the saved day, yesterday, so the window shows 4
		// robots and 55 G.
		string save = Host.NewSave(strings: "\"UserData_today\":\"" + yesterday + "\",\"UserData_reportShip\":\"4,1\",\"UserData_reportMoney\":\"55,10\"");
		string output = Host.Run(save, "tap UI/StartButton", "show", "tap UI/YRReportWindow(Clone)/Close", "show");
		string report = output.Substring(output.IndexOf("> show"));
		Assert.Contains("UI/YRReportWindow(Clone)/Value: \"55\"", report);
		Assert.Contains("UI/YRReportWindow(Clone)/Shipping: \"4\"", report);
		Assert.Contains("UI/MenuButton: [off]", report);
		string closed = Host.After(output, "> show");
		Assert.DoesNotContain("YRReportWindow", closed);
		Assert.Contains("UI/MenuButton: [on]", closed);
		string saved = Host.Saved(save);
		// On the new day each array shifts one slot: today's zero goes first, yesterday's values
		// move to slots 1 and 2, and the list is padded to seven days.
		Assert.Contains("\"UserData_reportShip\":\"0,4,1,0,0,0,0\"", saved);
		Assert.Contains("\"UserData_today\":\"" + DateTime.Today.ToString() + "\"", saved);
	}

	// Robots tilted into the corner (-4.6, -5.6); one is dragged from there to the ship through the open gate, then
	// another against the closed gate, which stops it.
	[Fact]
	public void AFingerDragsARobotAndTheClosedGateStopsIt()
	{
		string output = Host.Run(Host.NewSave(strings: "\"FactoryData_robots\":\"3\""), "tap UI/StartButton", "tap UI/ShippingButton",
			"tilt 1 -1", "wait 2", "finger down 82 121", "finger move 320 929", "wait 1", "finger up 320 929", "wait 3", "show",
			"tap UI/ShippingButton", "finger down 82 328", "finger move 320 929", "wait 1", "finger up 320 929", "wait 3", "show");
		// The tap sound after the finger goes down at 82,121 shows that the finger caught a robot
		// in the corner.
		Assert.Contains("PlaySound Sound/RobotTap", output.Substring(output.IndexOf("> finger down 82 121")));
		string dragged = output.Substring(output.IndexOf("> show"));
		Assert.Contains("UI/InfomationPanel/Total: \"1\"", dragged);
		Assert.Contains("UI/RobotCounter: \"2/10\"", dragged);
		// The shipping button was tapped again, so the gate is closed. The second robot is caught,
		// but the counter and the total stay as they were after the first drag.
		string closed = Host.After(output, "> finger down 82 328");
		Assert.Contains("PlaySound Sound/RobotTap", closed);
		Assert.Contains("UI/RobotCounter: \"2/10\"", closed);
		Assert.Contains("UI/InfomationPanel/Total: \"1\"", closed);
	}
}
