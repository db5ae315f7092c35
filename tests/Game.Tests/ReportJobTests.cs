using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The weekly report screen, run through Player: a week with shipments on two days, graphed, dated and summed.
public class ReportJobTests
{
	[Fact]
	public void TheReportShowsTodayAndAnEarlierDayInTheWeekAndNejikoAnswersTaps()
	{
		// Two days ago 40 robots for 600 G; Main's start shifts them two slots back, then today's shipment.
		string save = Host.NewSave(strings: "\"UserData_today\":\"" + DateTime.Today.AddDays(-2)
			+ "\",\"UserData_reportMoney\":\"600,0,0,0,0,0,0\",\"UserData_reportShip\":\"40,0,0,0,0,0,0\"");
		string[] shows = Host.Run(save, Host.StartMachine.Concat(new[] { "wait 20", "show", "tap UI/ShippingButton", "tilt -1 0",
			"wait 10", "show", "tap UI/MenuButton", "tap UI/Left/YRMenuView(Clone)/Panel/Report", "show", "tap Nejiko", "show" })
			.Concat(Enumerable.Repeat("tap Nejiko", 99)).Append("show").ToArray()).Split("> show");
		int money = Host.Number(shows[^4], "UI/InfomationPanel/Money") - Host.Number(shows[^5], "UI/InfomationPanel/Money");
		int ships = Host.Number(shows[^4], "UI/InfomationPanel/Total");
		Assert.InRange(ships, 1, 10);
		string report = shows[^3];
		Assert.Equal(money, Host.Number(report, "UI/Graph/MoneyLabel"));
		Assert.Equal(ships, Host.Number(report, "UI/Graph/ShipLabel"));
		// The scales come from the earlier day's values: 600 rounds to 650, 40 x 1.5 to 65.
		Assert.Contains("UI/Graph/MoneyScale: \"650\"", report);
		Assert.Contains("UI/Graph/ShipScale: \"65\"", report);
		Assert.Equal(7, Regex.Matches(report, "MoneyVertex\\(Clone\\)").Count);
		Assert.Equal(6, Regex.Matches(report, "ShipLine\\(Clone\\)").Count);
		Assert.Equal(Enumerable.Range(-6, 7).Select(d => DateTime.Today.AddDays(d).Day + "日"),
			Regex.Matches(report, "DateLabel\\(Clone\\): \"(.*)\"").Select(m => m.Groups[1].Value));
		string summary = "UI/NejikoComment: \"この1週間で" + (40 + ships) + "体出荷して" + (600 + money) + "Gかせいだね。\"";
		Assert.Contains(summary, report);
		Assert.Contains("Nejiko: clip=idle", report);
		Assert.Contains(summary, shows[^2]);
		Assert.Contains("UI/NejikoComment: \"ここだけのひみつだよ。\"", shows[^1]);
		Assert.DoesNotContain("could not be played", shows[^1]);
	}
}
