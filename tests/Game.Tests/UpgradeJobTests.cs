/*
 * Buys machine and factory upgrades through Host.Run, starting from a save with a given amount of
 * money. It checks the shop labels, the upgrade effect, Main after the grade change and the result
 * window. Host.Between and Host.After cut the output at command echoes, so each check reads a
 * single stage.
 */
using System.Linq;
using Xunit;

// The upgrade jobs, run through Player: the machine and factory shops, the grade-change screen, the result window in Main.
public class UpgradeJobTests
{
	const string Shop = "UI/Carrusel/ScrollView/";

	/// <summary>
	/// Returns the three taps from the title to the named shop; a test may use only some of them.
	/// </summary>
	static string[] OpenShop(string name)
	{
		return new[] { "tap UI/StartButton", "tap UI/MenuButton", "tap UI/Left/YRMenuView(Clone)/Panel/" + name };
	}

	[Fact]
	public void AMachineUpgradeTakesItsPriceAndIsShownInMain()
	{
		string item = Shop + "YRMachineIndexPanel(Clone)/Item1/";
		string[] open = OpenShop("MachineUpgrade");
		string output = Host.Run(Host.NewSave(1000), open[0], open[1], open[2], "show", "tap " + item + "Buy", "show",
			"wait 9", "wait 2", "show", "tap UI/YRUpdateResultWindow(Clone)/Close", "show");
		string shop = Host.Between(output, "> show", "> tap " + item);
		Assert.Contains(Shop + "YRMachineIndexPanel(Clone)/Item0/Buy/Label: \"使用中\"", shop);
		Assert.Contains(item + "Value: \"300G\"", shop);
		Assert.Contains(item + "Buy/Label: \"買う\"", shop);
		Assert.Contains("Flurry Machine Upgrade {grade=1}", output);
		// Between the buy tap and the first wait, the effect plays while Machine1 is still in
		// place. The grade change shows only after the waits.
		string effect = Host.Between(output, "> tap " + item, "> wait 9");
		Assert.Contains("Effects/MachineUpgrade1: clip=cheer", effect);
		Assert.DoesNotContain("Effects/FactoryUpgrade1", effect);
		Assert.Contains("Machine1(Clone)", effect);
		string main = Host.Between(output, "> wait 2", "> tap UI/YRUpdateResultWindow");
		// 1000 - 300 = 700 remains after the purchase, and the machine has become Machine2.
		Assert.Contains("UI/InfomationPanel/Money: \"700\"", main);
		Assert.Contains("Machine2(Clone)", main);
		Assert.Contains("UI/YRUpdateResultWindow(Clone)/Message: \"マシンがちいさなマシンになった！\"", main);
		Assert.Contains("UI/MenuButton: [off]", main);
		string closed = Host.After(output, "> show");
		Assert.DoesNotContain("YRUpdateResultWindow", closed);
		Assert.Contains("UI/MenuButton: [on]", closed);
	}

	// The fever count reaches 0 while the menu is open, so the fever waits for the result window to close.
	[Fact]
	public void AFeverDueWhenTheResultWindowClosesKeepsTheButtonsLocked()
	{
		string[] open = OpenShop("MachineUpgrade");
		// Only the menu and shop taps from OpenShop follow the machine start. The 8-second wait
		// holds the menu open while the saved fever count of 1 runs down.
		string output = Host.Run(Host.NewSave(1000, "\"MachineData_feverCount\":1"), Host.StartMachine.Concat(new[] { open[1], "wait 8", open[2],
			"tap " + Shop + "YRMachineIndexPanel(Clone)/Item1/Buy", "wait 9", "wait 2", "tap UI/YRUpdateResultWindow(Clone)/Close", "show" }).ToArray());
		string closed = Host.After(output, "> show");
		Assert.Contains("UI/MenuButton: [off]", closed);
		Assert.Contains("UI/ShippingButton: [off]", closed);
	}

	[Fact]
	public void AFactoryUpgradeRaisesTheRobotLimit()
	{
		string[] open = OpenShop("FactoryUpgrade");
		string output = Host.Run(Host.NewSave(6000), open[0], open[1], open[2], "tap UI/Carrusel/Pagers/1",
			"tap " + Shop + "YRFactoryIndexPanel(Clone)[1]/Item/Buy", "show", "wait 9", "wait 2", "show");
		string effect = Host.Between(output, "> show", "> wait 9");
		Assert.Contains("Effects/FactoryUpgrade1: clip=cheer", effect);
		Assert.DoesNotContain("Effects/MachineUpgrade1", effect);
		Assert.Contains("BGM Factory2", output);
		string main = Host.After(output, "> show");
		// The robot limit goes from 10 to 20.
		Assert.Contains("UI/RobotCounter: \"0/20\"", main);
		// 6000 - 1000 = 5000 is the price of the factory on the carousel page at index 1.
		Assert.Contains("UI/InfomationPanel/Money: \"1000\"", main);
		Assert.Contains("UI/YRUpdateResultWindow(Clone)/Message: \"工場が中くらいの工場になった！\"", main);
	}

	[Fact]
	public void AnUpgradeIsRefusedWithoutEnoughMoney()
	{
		string item = Shop + "YRMachineIndexPanel(Clone)/Item1/Buy";
		string[] open = OpenShop("MachineUpgrade");
		// 299 is one below Item1's 300 G price, so its buy button is off and the tap is refused;
		// the escape key then leaves the shop.
		string output = Host.Run(Host.NewSave(299), open[0], open[1], open[2], "show", "tap " + item, "key escape", "show");
		Assert.Contains(item + ": [off]", output);
		Assert.Contains(item + "/Label: \"お金が足りない\"", output);
		Assert.Contains("? not tappable " + item, output);
		string main = Host.After(output, "> show");
		Assert.Contains("UI/InfomationPanel/Money: \"299\"", main);
		Assert.Contains("Machine1(Clone)", main);
	}
}
