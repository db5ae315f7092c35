using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The design catalogue with its detail and badge windows, and the completion screen, run through Player.
public class DesignAndCompleteTests
{
	const string Panel = "UI/Carrusel/ScrollView/YRDesignIndexPanel(Clone)", Window = "UI/YRRobotDetailWindow(Clone)";
	static readonly string All = new string('1', 30);
	static readonly string[] ToDesign = { "tap UI/StartButton", "tap UI/MenuButton", "tap UI/Left/YRMenuView(Clone)/Panel/Design" };

	[Fact]
	public void TheCatalogueListsOwnedAndUnknownDesignsAndOpensADetailWindow()
	{
		// Robots 0 and 1 owned, 1 not yet seen; robot 0 shipped 12 times, its shipping badge earned and not yet seen.
		string save = Host.NewSave(strings: "\"DesignData_possessions\":\"11\",\"DesignData_checkDesign\":\"1\","
			+ "\"DesignData_shippingBadge\":\"1\",\"DesignData_shippedQuantites\":\"12,3\"");
		string output = Host.Run(save, ToDesign.Concat(new[] { "show", "tap " + Panel + "/2", "tap " + Panel + "/0", "show",
			"tap " + Window + "/Badges/SBadge", "show", "key escape", "tap " + Window + "/Badges/UBadge", "show",
			"send " + Window + "/RobotView OnPress", "show" }).ToArray());
		string index = Host.Between(output, "> show", "> tap");
		Assert.Equal(28, Regex.Matches(index, "/Name: \"Unknown\"").Count);
		Assert.Contains(Panel + "/0/Name: \"ネンドン\"", index);
		Assert.Contains(Panel + "/0/SBadge: sprite=icon_BadgeS", index);
		Assert.Contains(Panel + "/0/CautionIcon(Clone)", index);
		Assert.Contains(Panel + "/1/NewIcon(Clone)", index);
		Assert.Contains(Panel + "/5/Type: \"Type.30\"", index);
		Assert.Contains("? not tappable " + Panel + "/2", output);
		string detail = Host.Between(output, "> tap " + Panel + "/0", "> tap " + Window);
		Assert.Contains(Window + "/Value: \"15\"", detail);	// level 1: one badge
		Assert.Contains(Window + "/Shipping: \"12\"", detail);
		Assert.Contains(Window + "/Badges/SBadge/Icon: sprite=icon_BadgeS_true", detail);
		Assert.Contains(Window + "/Badges/UBadge/Icon: sprite=icon_BadgeU_false", detail);
		Assert.Contains(Window + "/Badges/CautionIcon(Clone)", detail);
		string attained = Host.Between(output, "> tap " + Window + "/Badges/SBadge", "> key");
		Assert.Contains("save DesignData", attained);
		Assert.Contains("YRBadgeAttainmentWindow(Clone)/Contents/Message: \"ネンドンを10体出荷した！\"", attained);
		Assert.DoesNotContain("CautionIcon", attained);
		Assert.Contains("YRBadgeDetailWindow(Clone)/Contents/Message: \"ネンドンを工場に3体ならべる\"", Host.Between(output, "> tap " + Window + "/Badges/UBadge", "> send"));
		Assert.Contains(Window + "/RobotView/Container/Offset/Robot01(Clone): clip=action", Host.After(output, "> show"));
		Assert.DoesNotContain("Error", output);
	}

	[Fact]
	public void TheCompletionScreenSavesItsImageOnceAndThenReportsItAlreadyThere()
	{
		string save = Host.NewSave(strings: "\"DesignData_possessions\":\"" + All + "\",\"DesignData_checkDesign\":\"" + All + "\"");
		string[] saveImage = { "tap UI/GUI/Save", "show", "tap YRAlertDialog(Clone)/OK", "show" };
		string first = Host.Run(save, ToDesign.Concat(saveImage).Concat(new[] { "tap UI/GUI/OK", "show" }).ToArray());
		Assert.Contains("Flurry All Design Complete", first);
		Assert.Contains("UI/GUI/Message: \"すべてのロボットを作った！\"", first);
		Assert.Contains("YRAlertDialog(Clone)/Message: \"画像を" + save + "/Gallery/RoboFactory/design.pngに保存しますか？\"", first);
		Assert.Contains("UI/YRNotificationPanel(Clone)/Message: \"画像を保存しました\"", first);
		Assert.True(File.Exists(Path.Combine(save, "Gallery", "RoboFactory", "design.png")));
		Assert.Contains("UI/CompleteButton: [on]", Host.After(first, "> show"));

		// The flag is saved: the menu now opens the catalogue, whose Complete button leads back without a second log.
		string second = Host.Run(save, ToDesign.Concat(new[] { "tap UI/CompleteButton" }).Concat(saveImage).ToArray());
		Assert.DoesNotContain("Flurry All Design Complete", second);
		Assert.Contains("UI/YRNotificationPanel(Clone)/Message: \"画像はもう保存されています\"", Host.After(second, "> show"));
	}

	[Fact]
	public void TheRobotViewDropsTheOldModelWhenGivenANewOne()
	{
		var view = new GameObject("View");
		view.SetActive(false);
		var swivable = (YRSwivableRobotView)view.AddComponent(typeof(YRSwivableRobotView));
		swivable.robotOffset = view.transform;
		GameObject old = new GameObject("Old"), model = new GameObject("New");
		swivable.AddRobot(old.transform);
		swivable.AddRobot(model.transform);
		Engine.Frame();
		Assert.True(old == null);
		Assert.Equal(view.transform, model.transform.parent);
	}
}
